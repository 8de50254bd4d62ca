/*
 * Reads a ranking where each guild record is followed by its battle score, keeping both in
 * parallel lists, then builds guild info objects carrying the score and submits them as rank list
 * 1.
 */
using System;
using Lidgren.Network;
using server;
using System.Collections.Generic;

public class GuildBattleRankListProtocol : GameProtocol
{
	public const int PROTOCOL	= 188;

	List<server.Guild> _Guilds;	
	List<int> _Scores;
	
	public GuildBattleRankListProtocol() : base(PROTOCOL, true)
	{
	}
	
	public override void Convert(NetOutgoingMessage msg)
	{
	}
	
	public override void Parse(NetIncomingMessage msg)
	{
		int count = msg.ReadInt32();
		_Guilds = new List<server.Guild>(count);
		_Scores = new List<int>(count);
		for (int i = 0; i < count; i++)
		{
			server.Guild g = new server.Guild();
			msg.ReadAllProperties(g);
			_Guilds.Add(g);
			// The score follows each guild record, so reading it in the same pass keeps the two
			// lists index-paired.
			_Scores.Add(msg.ReadInt32());
		}
	}
	
	public override void OnComplete()
	{
		List<CGuildInfo> guilds = new List<CGuildInfo>(_Guilds.Count);
		for(int i = 0; i < _Guilds.Count; i++)
		{
			CGuildInfo info = new CGuildInfo(0);
			info.ConvertFromServer(_Guilds[i]);
			info.nBattleScore = _Scores[i];
			guilds.Add(info);
		}
		GuildManager.Instance.InputRankInfo(1, guilds);
	}
}
