/*
 * Sends a target pet id and a material pet id, reads back the gold balance and the target pet's
 * full server record, and then applies the result. It plays a sound, sets gold, refreshes the
 * target pet from that record and removes the material pet from the inventory. It then adds
 * mission progress, with one more mission step when the pet's class value is 5.
 */
using System;


using Lidgren.Network;

public class ComposePetProtocol : GameProtocol
{
	public const Int32 PROTOCOL = 116;

	private Int32 _CurrentGold;

	private server.PetItem _ReceivedPet;

	public ComposePetProtocol() : base(PROTOCOL, true)
	{
	}

	public Int64 TargetID
	{
		get;
		set;
	}

	public Int64 MaterialID
	{
		get;
		set;
	}

	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(TargetID);
		msg.Write(MaterialID);
	}

	public override void Parse(NetIncomingMessage msg)
	{
		// The gold value comes before the pet properties, so this read order has to match the
		// order the server writes them in.
		_CurrentGold = msg.ReadInt32();
		_ReceivedPet = new server.PetItem();
		msg.ReadAllProperties(_ReceivedPet);
	}

	public override void OnComplete()
	{
		Singleton<SoundManager>.Instance.Sound_Play(107, true);
		Inventory instance = Inventory.Instance;
		instance.SetApplyGold(_CurrentGold);
		CPetInfo pet = instance.GetPet(TargetID);
		pet.ConvertFromServer(_ReceivedPet);
		instance.RemovePet(MaterialID);
		BroadObtainManager.Check(3, pet);
		Singleton<MissionManager>.Instance.AddMission(26, 1, true);
		if (pet.prClass.GetValue() == 5)
		{
			Singleton<MissionManager>.Instance.AddMission(36, 1, false);
		}
	}
}
