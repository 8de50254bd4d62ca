/*
 * Builds guild change requests. Mod is written first, followed by at most one payload chosen by
 * Mod. No reply data is read.
 */
using UnityEngine;
using System;

using Lidgren.Network;

using server;


public class GuildModProtocol : GameProtocol
{
    public const int PROTOCOL = 158;

    public const int MOD_NOTICE     = 1;
    public const int MOD_JOINTYPE   = 2;
    public const int MOD_ACCEPT     = 4;
    public const int MOD_DELETE     = 5;
    public const int MOD_BAN        = 6;
    public const int MOD_MASTER     = 7;
    public const int MOD_LEAVE      = 8;

    /// <summary>
    /// Only the property that Mod selects is written, so the others can be left unset.
    /// </summary>
    public int      Mod             { get; set; }
    public long     TargetID        { get; set; }
    public int      Value           { get; set; }
    public string   Notice          { get; set; }

    //server send
    public GuildModProtocol() : base(PROTOCOL, true)
    {
        
    }

    #region interface

    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(Mod);

        // MOD_NOTICE writes Notice, MOD_JOINTYPE writes Value, and the four member actions write
        // TargetID. MOD_LEAVE and any value without a case send only Mod.
        switch( Mod )
        {
            case MOD_NOTICE:
                msg.Write(Notice);
                break;
            case MOD_JOINTYPE:
                msg.Write(Value);
                break;
            case MOD_ACCEPT:
            case MOD_DELETE:
            case MOD_BAN:
            case MOD_MASTER:
                msg.Write(TargetID);
                break;
        }
    }

    public override void Parse(NetIncomingMessage msg)
    {
        
    }

    #endregion
}
