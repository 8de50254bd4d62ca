/*
 * Sends an item ID to toggle whether it is equipped. The reply carries no data. On completion the
 * local item is released if it is equipped and equipped if it is not, and then a character info
 * update is sent.
 */
using UnityEngine;

using Lidgren.Network;
using server;

public class EquipItemProtocol : GameProtocol
{
    public const int PROTOCOL = 109;

    //server send
    public EquipItemProtocol() : base(PROTOCOL, true)
    {
        
    }
    public long ItemID { get; set; }
    #region interface

    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(ItemID);
    }

    public override void Parse(NetIncomingMessage msg)
    {

    }

    public override void OnComplete()
    {       
        Inventory pIven         = Inventory.Instance;
        CItem pItem             = pIven.GetItem(ItemID);

        // The toggle direction comes from local state, not from the reply.
        if (pItem.bIsEquip)
        {
            pIven.ReleaseItem(ItemID);
        }
        else
        {
            pIven.EquipItem(ItemID);
        }

        // The follow-up request is built through the factory with code 101 and sent on both
        // branches.
        UpdateCharInfoProtocol pCip = (UpdateCharInfoProtocol)ProtocolFactory.Create(101);
        pCip.Type           = 2;
        Singleton<GameNetwork>.Instance.SendProtocol(pCip);
    }

    #endregion
}
