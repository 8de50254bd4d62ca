/*
 * Sends the target and material item IDs and reads the new gold total and the composed item's
 * data. It then updates gold, rewrites the target item, removes the material item and records a
 * compose mission. No remaining count is read, so the material is removed whole.
 */
using UnityEngine;

using Lidgren.Network;

using server;

public class ComposeItemProtocol : GameProtocol
{
    public const int PROTOCOL = 112;

    //server send
    public ComposeItemProtocol() : base(PROTOCOL, true)
    {
        
    }

    public long                     TargetID            { get; set; }
    public long                     MaterialID          { get; set; }

    int                             _CurrentGold;

    EquipItem                       _ReceivedItem;

    #region interface

    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(TargetID);
        msg.Write(MaterialID);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        _CurrentGold                = msg.ReadInt32();

        _ReceivedItem               = new server.EquipItem();
        msg.ReadAllProperties(_ReceivedItem);
    }

    public override void OnComplete()
    {
		Singleton<SoundManager>.Instance.Sound_Play(107, true);

        Inventory pIven             = Inventory.Instance;

        pIven.SetApplyGold(_CurrentGold);

        // TargetID and MaterialID must stay as they were when sent, because OnComplete finds the
        // local items by these IDs.
        CItem pItem                 = pIven.GetItem(TargetID);
        pItem.ConvertFromServer(_ReceivedItem);

        pIven.RemoveItem(MaterialID);

        // The check receives the item after it is rewritten.
        BroadObtainManager.Check(BroadObtainManager.TYPE_COMPOSE, pItem);

        Singleton<MissionManager>.Instance.AddMission(MissionManager.TYPE_COMPOSE_EQUIP);
    }

    #endregion
}
