/*
 * Sends a guild ID to join and sets IsSuccess to whether the reply int equals 1; any other value
 * gives false. No local state changes here.
 */
using UnityEngine;
using System;

using Lidgren.Network;

using server;

public class JoinGuildProtocol : GameProtocol
{
    public const int PROTOCOL = 152;

    //server send
    public JoinGuildProtocol() : base(PROTOCOL, true)
    {
        
    }

    public long             GuildID         { get; set; }
    public bool             IsSuccess       { get; private set; }


    #region interface

    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(GuildID);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        IsSuccess = msg.ReadInt32() == 1;
    }

    #endregion
}
