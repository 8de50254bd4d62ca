/*
 * Sends a dungeon code and receives the new seed balance plus one pet, whose index is exposed as
 * ResultID right after parsing; completion applies the seed and adds the pet to the inventory.
 */
using System;
using Lidgren.Network;
using server;

public class OneMorePetProtocol : GameProtocol
{
	public const int PROTOCOL = 163;
	
	private int _CurrentSeed;
	private PetItem _Pet;
	
	public OneMorePetProtocol() : base(PROTOCOL, true)
	{
	}
	
	public int DungeonCode { get; set; }
	public long ResultID { get; private set; }
	
	
	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(DungeonCode);
	}
	
	public override void Parse(NetIncomingMessage msg)
	{
		_CurrentSeed = msg.ReadInt32();
		
		_Pet = new PetItem();
		msg.ReadAllProperties(_Pet);
		ResultID = _Pet.Idx;
	}
	
	public override void OnComplete()
	{
		Inventory iv = Inventory.Instance;
		
		iv.SetApplySeed(_CurrentSeed);
		CPetInfo pet = iv.GetNewPet();
		pet.ConvertFromServer(_Pet);
		iv.AddPet(pet, true);
		_Pet = null;
	}
}
