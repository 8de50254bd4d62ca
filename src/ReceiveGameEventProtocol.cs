/*
 * Sends the event type, code and index in that order; no reply data is read.
 */
using System;
using Lidgren.Network;
using server;

public class ReceiveGameEventProtocol : GameProtocol
{
	public const int PROTOCOL	= 150;

	public ReceiveGameEventProtocol() : base(PROTOCOL, true)
	{
		
	}

	public int Type { get; set; }
	public int Code { get; set; }
	public int Index { get; set; }

	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(Type);
		msg.Write(Code);
		msg.Write(Index);
	}
	
	public override void Parse(NetIncomingMessage msg)
	{
		
	}
}
