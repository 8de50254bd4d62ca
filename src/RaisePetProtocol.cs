/*
 * Feeds a pet by sending pet id, food code and count. It reads back the pet's level, exp and
 * remaining food count and applies them.
 */
using System;


using Lidgren.Network;

public class RaisePetProtocol : GameProtocol
{
	public const Int32 PROTOCOL = 164;

	private Int32 _PetLevel;

	private Int32 _PetExp;

	private Int32 _FoodCount;

	public RaisePetProtocol() : base(PROTOCOL, true)
	{
	}

	public Int64 DBID
	{
		get;
		set;
	}

	public Int32 Code
	{
		get;
		set;
	}

	public Int32 Count
	{
		get;
		set;
	}

	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(DBID);
		msg.Write(Code);
		msg.Write(Count);
	}

	public override void Parse(NetIncomingMessage msg)
	{
		_PetLevel = msg.ReadInt32();
		_PetExp = msg.ReadInt32();
		_FoodCount = msg.ReadInt32();
	}

	public override void OnComplete()
	{
		Inventory instance = Inventory.Instance;
		CPetInfo pet = instance.GetPet(DBID);
		CItem food = instance.GetFood(Code);
		pet.prLevel.SetValue(_PetLevel);
		pet.prCurExp.SetValue(_PetExp);
		// The pet's level and exp are updated even when the food code is not found in the
		// inventory; only the food count update is skipped.
		if (food == null)
		{
			return;
		}
		food.prBundle.SetValue(_FoodCount);
	}
}
