/*
 * Sends a count-prefixed list of item database IDs to break down and reads back a count-prefixed
 * list of resulting items. Each returned item is added to the inventory by code and quantity, and
 * then every sent item is removed.
 */
using UnityEngine;

using System.Collections.Generic;

using Lidgren.Network;
using server;
/*
 * @brief  : 탈/분리 프로토콜
 */
public class DisassembleItemsProtocol : GameProtocol 
{
    public const int PROTOCOL = 173;

    /// <summary>
    /// Filled only by Parse, so it stays null until a reply is parsed.
    /// </summary>
    public List<FuncItem>		ReceivedItems;

    public DisassembleItemsProtocol() : base(PROTOCOL, true)
    {
        
    }

    #region Properties
    public List<long>			DBIDs			    { get; set; }
    #endregion

    #region interface

    public override void Convert( NetOutgoingMessage msg )
    {
        // The count comes before the IDs, so two IDs are written as the int 2 followed by two
        // longs. DBIDs must be set before sending.
        msg.Write(DBIDs.Count);
        for( var i = 0; i < DBIDs.Count; ++i )
            msg.Write(DBIDs[i]);
    }

    public override void Parse( NetIncomingMessage msg )
    {
        int Count			= msg.ReadInt32();

        // The list is sized from the received count, and each entry is read with
        // ReadAllProperties.
        ReceivedItems       = new List<server.FuncItem>(Count);
        for( var i = 0; i < Count; ++i )
        {
        	FuncItem item	= new FuncItem();
        	msg.ReadAllProperties(item);

            ReceivedItems.Add(item);
        }
    }

    public override void OnComplete()
    {
        Inventory pIven     = Inventory.Instance;
        
        for( var i = 0; i < ReceivedItems.Count; ++i )
		    pIven.AddFuncItem(ReceivedItems[i].Code, ReceivedItems[i].cnt);

		// This is the same list that was sent, so it must not change between sending and
		// completion.
		for( var i = 0; i < DBIDs.Count; ++i )
			pIven.RemoveItem(DBIDs[i]);
    }

    #endregion
}
