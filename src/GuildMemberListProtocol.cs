/*
 * Requests a guild member list for a Type, reads count-prefixed member records and passes them to
 * the guild manager under the same Type.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

using Lidgren.Network;

using server;


public class GuildMemberListProtocol : GameProtocol
{
    public const int PROTOCOL = 156;

    List<CUserInfo> _Users;

    public int      Type            { get; set; }

    //server send
    public GuildMemberListProtocol() : base(PROTOCOL, true)
    {
        
    }

    #region interface

    public override void Convert(NetOutgoingMessage msg)
    {
        // The value on the wire is Type plus one, so Type 0 is sent as 1. The unmodified Type is
        // used when parsing and in the manager call.
        msg.Write(Type + 1);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        int nCount  = msg.ReadInt32();

        _Users      = new List<CUserInfo>(nCount);
        for (var i  = 0; i < nCount; i++)
        {
            var info        = new CUserInfo();
            info.DBID       = msg.ReadInt64();
            info.Name       = msg.ReadString();
            // The connect value arrives as an int and is stored only after Util.ConvertConnectTime
            // converts it.
            info.Connect    = Util.ConvertConnectTime(msg.ReadInt32());
            info.Level      = msg.ReadInt32();
            info.Class      = msg.ReadInt32();
            info.Attack     = msg.ReadInt32();
            info.Defence    = msg.ReadInt32();
            info.Flag       = msg.ReadInt32();
            info.PvpGrade   = msg.ReadInt32();
            info.PetBattleGrade = msg.ReadInt32();
            // Only Type 0 records carry an extra int, which is stored in Value1. Reading it for
            // other types would shift every record after it.
            if( Type == 0 )
                info.Value1 = msg.ReadInt32();  //Position

            _Users.Add(info);
        }
    }

    public override void OnComplete()
    {
        GuildManager.Instance.InputInfo(Type, _Users);
    }

    #endregion
}
