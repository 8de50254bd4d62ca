/*
 * Equips or releases a pet in a combat or battle slot. It sends type, slot and pet id, reads
 * nothing back, mirrors the change in the inventory, and then sends an UpdateCharInfoProtocol of
 * type 2.
 */
using System;


using Lidgren.Network;

public class EquipPetProtocol : GameProtocol
{
	public const Int32 PROTOCOL = 110;

	public const Int32 TYPE_COMBAT = 0;

	public const Int32 TYPE_BATTLE = 1;

	public EquipPetProtocol() : base(PROTOCOL, true)
	{
	}

	public Int32 Type
	{
		get;
		set;
	}

	public Int32 Slot
	{
		get;
		set;
	}

	public Int64 DBID
	{
		get;
		set;
	}

	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(Type);
		msg.Write(Slot);
		msg.Write(DBID);
	}

	public override void Parse(NetIncomingMessage msg)
	{
	}

	public override void OnComplete()
	{
		Inventory instance = Inventory.Instance;
		switch (Type)
		{
		case TYPE_COMBAT:
			// A negative slot means release. The pet's currently recorded combat slot is looked up
			// first and passed to ReleasePet.
			if (Slot < 0)
			{
				CPetInfo pet2 = instance.GetPet(DBID);
				instance.ReleasePet(DBID, pet2.nEquipCombat, 0);
			}
			else
			{
				instance.EquipPet(DBID, Slot, 0, false);
			}
			break;
		case TYPE_BATTLE:
			if (Slot < 0)
			{
				CPetInfo pet = instance.GetPet(DBID);
				instance.ReleasePet(DBID, pet.nEquipBattle, 1);
			}
			else
			{
				instance.EquipPet(DBID, Slot, 1, false);
			}
			break;
		}
		// A Type other than combat or battle skips the inventory change but still sends this
		// update.
		UpdateCharInfoProtocol updateCharInfoProtocol = (UpdateCharInfoProtocol)ProtocolFactory.Create(101);
		updateCharInfoProtocol.Type = 2;
		Singleton<GameNetwork>.Instance.SendProtocol(updateCharInfoProtocol);
	}
}
