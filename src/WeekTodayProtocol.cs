/*
 * Sends an empty request and stores the integer from the reply as the inventory's WeekToday value.
 */
using System;
using Lidgren.Network;

public class WeekTodayProtocol : GameProtocol
{
	public const int PROTOCOL = 169;
	
	private int _WeekToday;
	
	public WeekTodayProtocol() : base(PROTOCOL, true)
	{
	}
	
	public override void Convert(NetOutgoingMessage msg)
	{
		
	}
	
	public override void Parse(NetIncomingMessage msg)
	{
		_WeekToday = msg.ReadInt32();
	}
	
	public override void OnComplete()
	{
		Inventory.Instance.WeekToday = _WeekToday;
	}
}
