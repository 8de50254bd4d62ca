/*
 * Sends an empty request and applies the seed balance read from the reply to the inventory.
 */
using System;
using Lidgren.Network;

public class ReviveSeedProtocol : GameProtocol
{
	public const int PROTOCOL = 148;
	
	private int _CurrentSeed;
	
	public ReviveSeedProtocol() : base(PROTOCOL, true)
	{
	}
	
	public override void Convert(NetOutgoingMessage msg)
	{
		
	}
	
	public override void Parse(NetIncomingMessage msg)
	{
		_CurrentSeed = msg.ReadInt32();
	}
	
	public override void OnComplete()
	{
		Inventory.Instance.SetApplySeed(_CurrentSeed);
	}
}
