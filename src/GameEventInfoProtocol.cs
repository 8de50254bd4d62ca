/*
 * Sends an empty request, reads a reward record field by field through ReadAllProperties, and
 * passes it to the game event manager on completion.
 */
using System;
using Lidgren.Network;
using server;

public class GameEventInfoProtocol : GameProtocol
{
	public const int PROTOCOL	= 149;

	private Reward _RewardInfo;
	
	public GameEventInfoProtocol() : base(PROTOCOL, true)
	{
		
	}

	public override void Convert(NetOutgoingMessage msg)
	{

	}
	
	public override void Parse(NetIncomingMessage msg)
	{
		_RewardInfo = new Reward();
		msg.ReadAllProperties(_RewardInfo);
	}

	public override void OnComplete()
	{
		GameEventManager.Instance.ConvertFromServer(_RewardInfo);
	}
}
