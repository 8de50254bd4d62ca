/*
 * Sends the ID of an item to advance. The reply gives the new gold total, the remaining material
 * count and the item's updated data, and these are applied to the inventory. Parse fills private
 * fields that OnComplete reads, so OnComplete must run after Parse. MaterialID is not written to
 * the message; the caller sets it so that OnComplete can find the material entry locally.
 */
using UnityEngine;

using Lidgren.Network;

using server;

public class AdvanceItemProtocol : GameProtocol
{
    public const int PROTOCOL = 176;

    //server send
    public AdvanceItemProtocol() : base(PROTOCOL, true)
    {
        
    }

    public long                     TargetID            { get; set; }
    public long                     MaterialID          { get; set; }

    int                             _CurrentGold;
    int                             _CurrentMaterialCount;

    EquipItem                       _ReceivedItem;

    #region interface

    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(TargetID);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        // Read order follows the reply layout: gold, then material count, then the item's
        // properties.
        _CurrentGold                = msg.ReadInt32();
        _CurrentMaterialCount       = msg.ReadInt32();

        _ReceivedItem               = new server.EquipItem();
        msg.ReadAllProperties(_ReceivedItem);        
    }

    public override void OnComplete()
    {
		Singleton<SoundManager>.Instance.Sound_Play(107, true);

        Inventory pIven             = Inventory.Instance;

        pIven.SetApplyGold(_CurrentGold);

        CItem pItem                 = pIven.GetItem(TargetID);
        pItem.ConvertFromServer(_ReceivedItem);

        // A count of zero removes the material entry. Any other value overwrites its bundle count,
        // so a reply of 3 sets the stack to 3.
        if( _CurrentMaterialCount == 0 )
            pIven.RemoveItem(MaterialID);
        else
        {
            CItem pMaterial         = pIven.GetItem(MaterialID);
            pMaterial.prBundle.SetValue(_CurrentMaterialCount);
        }

        // The check receives the item after ConvertFromServer, so it sees the advanced state.
        BroadObtainManager.Check(BroadObtainManager.TYPE_ADVANCE, pItem);
    }

    #endregion
}
