/*
 * Sends an empty request and reads the enemy guild's id and name, then a counted list of battle
 * info records, handing all three to the guild battle manager.
 */
using System;
using Lidgren.Network;
using server;
using System.Collections.Generic;

public class GuildBattleInfoProtocol : GameProtocol
{
	public const int PROTOCOL	= 185;

	private long _EnemyGuildIdx;
	private string _EnemyGuildName;
	private List<GuildBattleInfo> _GuildBattleInfos;
	
	public GuildBattleInfoProtocol() : base(PROTOCOL, true)
	{
	}
	
	public override void Convert(NetOutgoingMessage msg)
	{
	}
	
	public override void Parse(NetIncomingMessage msg)
	{
		_EnemyGuildIdx = msg.ReadInt64();
		_EnemyGuildName = msg.ReadString();
		int count = msg.ReadInt32();
		// A count of zero gives an empty list rather than null.
		_GuildBattleInfos = new List<GuildBattleInfo>(count);
		for (int i = 0; i < count; i++)
		{
			GuildBattleInfo info = new GuildBattleInfo();
			msg.ReadAllProperties(info);
			_GuildBattleInfos.Add(info);
		}
	}
	
	public override void OnComplete()
	{
		GuildBattleManager.Instance.ConvertFromServer(_EnemyGuildIdx, _EnemyGuildName, _GuildBattleInfos);
	}
}
