/*
 * Pet version of the item enchant exchange. It sends a target pet id, a count and the material pet
 * ids, and reads back gold, enchant level and enchant exp. It applies these to the target pet,
 * removes each listed material pet, and adds mission progress equal to the number of materials.
 */
using System;
using System.Collections.Generic;


using Lidgren.Network;

public class EnchantPetProtocol : GameProtocol
{
	public const Int32 PROTOCOL = 115;

	private Int32 _CurrentGold;

	private Int32 _CurrentEnchant;

	private Int32 _CurrentExp;

	public List<Int64> MaterialIDS = new List<Int64>();

	public EnchantPetProtocol() : base(PROTOCOL, true)
	{
	}

	public Int64 TargetID
	{
		get;
		set;
	}

	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(TargetID);
		Int32 _count = MaterialIDS.Count;
		msg.Write(_count);
		for (Int32 i = 0; i < _count; i++)
		{
			msg.Write(MaterialIDS[i]);
		}
	}

	public override void Parse(NetIncomingMessage msg)
	{
		_CurrentGold = msg.ReadInt32();
		_CurrentEnchant = msg.ReadInt32();
		_CurrentExp = msg.ReadInt32();
	}

	public override void OnComplete()
	{
		Inventory instance = Inventory.Instance;
		instance.SetApplyGold(_CurrentGold);
		CPetInfo pet = instance.GetPet(TargetID);
		pet.prEnchant.SetValue(_CurrentEnchant);
		pet.nEnchantExp = _CurrentExp;
		Int32 count = MaterialIDS.Count;
		for (Int32 i = 0; i < MaterialIDS.Count; i++)
		{
			instance.RemovePet(MaterialIDS[i]);
		}
		Singleton<MissionManager>.Instance.AddMission(4, count, true);
	}
}
