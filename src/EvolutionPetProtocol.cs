/*
 * Evolves one pet using another pet as material, sending both IDs and reading back a gold value
 * and the evolved pet's full record. OnComplete overwrites the target pet in place with that
 * record, removes the material pet from the inventory, and passes the target to the broadcast
 * check.
 */
using UnityEngine;
using server;
using Lidgren.Network;

/// <summary>
/// 진화(펫)
/// </summary>
public class EvolutionPetProtocol : GameProtocol
{
    public const int PROTOCOL = 117;
    public long TargetID { get; set; }
    public long MaterialID { get; set; }

    private int _CurrentGold;
    private int _CurrentMaterialCount;
    private PetItem _ReceivedPet;

    public EvolutionPetProtocol()
        : base(PROTOCOL, true)
    { 
    }
    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(TargetID);
        msg.Write(MaterialID);
    }
    public override void Parse(NetIncomingMessage msg)
    {
        _CurrentGold = msg.ReadInt32();

        _ReceivedPet = new PetItem();
        msg.ReadAllProperties(_ReceivedPet);
    }
    public override void OnComplete()
    {
        Singleton<SoundManager>.Instance.Sound_Play(107, true);

        Inventory inventory = Inventory.Instance;

        inventory.SetApplyGold(_CurrentGold);

        CPetInfo target = inventory.GetPet(TargetID);

        target.ConvertFromServer(_ReceivedPet);
        inventory.RemovePet(MaterialID);

        BroadObtainManager.Check(BroadObtainManager.TYPE_EVOLUTION, target);
    }
}
