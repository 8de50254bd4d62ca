/*
 * Sends a single name string to the server; the reply is neither parsed nor acted on.
 */
using System;
using Lidgren.Network;
using server;

public class HackUserProtocol : GameProtocol
{
	public const int PROTOCOL	= 20001;

	public HackUserProtocol() : base(PROTOCOL, false)
	{
		
	}
	
	public string HackName { get; set; }

	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(HackName);
	}
	
	public override void Parse(NetIncomingMessage msg)
	{
		
	}

	public override void OnComplete()
	{
		
	}
}
