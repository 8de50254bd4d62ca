/*
 * Sends an item code to use. The reply starts with a type int, and only a positive type is
 * followed by equipment data. In that case OnComplete creates a new inventory item from the data,
 * adds it and opens an obtain popup for it.
 */
using UnityEngine;

using Lidgren.Network;

using server;


public class UseItemProtocol : GameProtocol
{
    public const int PROTOCOL = 143;

    //server send
    public UseItemProtocol() : base(PROTOCOL, true)
    {
        
    }

    public int                      Code            { get; set; }

    int                             _ReceiveType;
    EquipItem                       _EquipItem;

    #region interface

    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(Code);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        _ReceiveType                = msg.ReadInt32();

        // For zero or negative types no item data follows, so _EquipItem stays null and OnComplete
        // does nothing.
        if( _ReceiveType > 0 )
        {
            _EquipItem              = new server.EquipItem();
            msg.ReadAllProperties(_EquipItem);
        }
    }

    public override void OnComplete()
    {
        if( _ReceiveType > 0  && _EquipItem != null)
        {
            CItem item              = Inventory.Instance.GetNewItem();
            item.ConvertFromServer(_EquipItem);

            Inventory.Instance.AddItem(item, true);

            // The popup is loaded by its resource path, cast to ObtainPopup and given only the new
            // item's database ID.
            ObtainPopup pPopup      = (ObtainPopup)PopupController.Instance.AppendPopup("prefabs/popup/info/obtain_popup");
            pPopup.PutItem(item.nDBID);
        }
    }

    #endregion
}
