/*
 * Sends an empty request, reads the seed, emerald and guild medal balances and applies them,
 * keeping the values returned for seed and emerald as ChangeSeed and ChangeEmerald.
 */
using System;
using Lidgren.Network;

public class RefreshSeedProtocol : GameProtocol
{
	public const int PROTOCOL = 180;
	private int _CurrentSeed;
	private int _CurrentEmerald;
	private int _CurrentMedal;
	
	public RefreshSeedProtocol() : base(PROTOCOL, false)
	{
	}
	
	public int ChangeSeed { get; private set; }
	public int ChangeEmerald { get; private set; }
	
	public override void Convert(NetOutgoingMessage msg)
	{
	}
	
	public override void Parse(NetIncomingMessage msg)
	{
		_CurrentSeed = msg.ReadInt32();
		_CurrentEmerald = msg.ReadInt32();
		_CurrentMedal = msg.ReadInt32();
	}
	
	public override void OnComplete()
	{
		ChangeSeed = Inventory.Instance.SetApplySeed(_CurrentSeed);
		ChangeEmerald = Inventory.Instance.SetApplyEmerald(_CurrentEmerald);
		GuildManager.Instance.SetApplyGuildMedal(_CurrentMedal);
	}
}
