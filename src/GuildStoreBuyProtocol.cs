/*
 * Sends an item code to buy from the guild store and applies the emerald and guild medal values
 * returned in the reply.
 */
using UnityEngine;
using System;

using Lidgren.Network;

using server;

public class GuildStoreBuyProtocol : GameProtocol
{
    public const int PROTOCOL = 193;

    //server send
    public GuildStoreBuyProtocol() : base(PROTOCOL, true)
    {
        
    }

    #region Properties

    public int          Code        { get; set; }
    #endregion

    #region Member Variables

    private int         _CurrentEmerald;
    private int         _CurrentMedal;
    #endregion


    #region interface

    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(Code);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        // Emerald is read before medal, and each is passed to its own setter in OnComplete.
        _CurrentEmerald                 = msg.ReadInt32();
        _CurrentMedal                   = msg.ReadInt32();
    }

    public override void OnComplete()
    {
        Inventory.Instance.SetApplyEmerald(_CurrentEmerald);
        GuildManager.Instance.SetApplyGuildMedal(_CurrentMedal);
    }

    #endregion
}
