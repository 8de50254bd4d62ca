/*
 * Transcends one pet using another pet as material, sending both IDs and reading back a gold value
 * and the target's new transcend value. OnComplete sets that value on the target, removes the
 * material pet, runs the broadcast check, and counts a mission only when the target's class equals
 * MONSTER_ELEMENTS_PLANTS.
 */
using UnityEngine;
using server;
using Lidgren.Network;

/// <summary>
/// 초월
/// </summary>
public class TranscendPetProtocol : GameProtocol
{
    public const int PROTOCOL = 118;
    public long TargetID { get; set; }
    public long MaterialID { get; set; }

    private int _CurrentGold;
    private int _ReceivedTrans;

    public TranscendPetProtocol()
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
        _ReceivedTrans = msg.ReadInt32();
    }
    public override void OnComplete()
    {
        Singleton<SoundManager>.Instance.Sound_Play(107, true);

        Inventory inventory = Inventory.Instance;

        inventory.SetApplyGold(_CurrentGold);

        CPetInfo target = inventory.GetPet(TargetID);

        target.prTranscend.SetValue(_ReceivedTrans);
        inventory.RemovePet(MaterialID);

        BroadObtainManager.Check(BroadObtainManager.TYPE_TRANSCEND, target);

        // Unlike the other missions in these handlers, this one is added with false as its last
        // argument.
        if(target.prClass.GetValue() == Define.MONSTER_ELEMENTS_PLANTS)
            Singleton<MissionManager>.Instance.AddMission(MissionManager.TYPE_TRANSCEND_PET, 1, false);
    }
}
