/*
 * Sends an action code and target user id, then applies the returned gold and seed balances and,
 * for cheering or greeting, advances a mission by one.
 */
using System;
using Lidgren.Network;

public class FriendModProtocol : GameProtocol
{
	public const int PROTOCOL	= 108;

	public const int MOD_REQUEST = 1;
	public const int MOD_ACCEPT = 2;
	public const int MOD_REMOVE_FRIEND = 3;
	public const int MOD_CHEERING = 4;
	public const int MOD_REMOVE_RECEIVE = 5;
	public const int MOD_GREETING = 6;
	
	private int _CurrentGold, _CurrentSeed;

	public FriendModProtocol() : base(PROTOCOL, true)
	{
		
	}
	
	public int Mod {get;set; }
	public long DBID {get;set; }

	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(Mod);
		msg.Write(DBID);
	}
	
	public override void Parse(NetIncomingMessage msg)
	{
		_CurrentGold = msg.ReadInt32();
		_CurrentSeed = msg.ReadInt32();
	}

	public override void OnComplete()
	{
		Inventory.Instance.SetApplyGold(_CurrentGold);
		Inventory.Instance.SetApplySeed(_CurrentSeed);

		// Only cheering and greeting count toward missions, under ids 21 and 22; other actions
		// only update balances.
		switch(Mod)
		{
		case MOD_CHEERING:
			MissionManager.Instance.AddMission(21, 1, true);
			break;
		case MOD_GREETING:
			MissionManager.Instance.AddMission(22, 1, true);
			break;
		}
	}
}
