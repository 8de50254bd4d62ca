/*
 * Requests a change to one additional option slot of an item and stores the returned option value
 * in that slot of the local item.
 */
using UnityEngine;

using Lidgren.Network;

using server;

public class ChangeOptionProtocol : GameProtocol
{
    public const int PROTOCOL = 170;

    //server send
    public ChangeOptionProtocol() : base(PROTOCOL, true)
    {
        
    }

    public long                     ItemID          { get; set; }
    public int                      Index           { get; set; }

    private int                     _Opt;

    #region interface

    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(ItemID);
        msg.Write(Index);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        _Opt                        = msg.ReadInt32();
    }


    public override void OnComplete()
    {
        CItem pItem                 = Inventory.Instance.GetItem(ItemID);
        // Index is the same value sent in Convert, so it must be a valid index into nAddOpt.
        pItem.nAddOpt[Index]        = _Opt;
    }

    #endregion
}
