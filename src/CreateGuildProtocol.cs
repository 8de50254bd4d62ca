/*
 * Sends the chosen guild name, then reads back the created guild record and the current gold and,
 * on completion, copies the guild into the local guild state and applies the gold to the
 * inventory.
 */
using System;
using Lidgren.Network;
using server;

public class CreateGuildProtocol : GameProtocol
{
	public const int PROTOCOL	= 151;
	private server.Guild _GuildInfo;
	private int _CurrentGold;
	
	public CreateGuildProtocol() : base(PROTOCOL, true)
	{
		
	}

	public string GuildName { get;set; }

	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(GuildName);
	}
	
	public override void Parse(NetIncomingMessage msg)
	{
		_GuildInfo = new server.Guild();
		msg.ReadAllProperties(_GuildInfo);
		_CurrentGold = msg.ReadInt32();
	}

	public override void OnComplete()
	{
		GuildManager.Instance.m_pMyGuild.ConvertFromServer(_GuildInfo);
		Inventory.Instance.SetApplyGold(_CurrentGold);
	}
}
