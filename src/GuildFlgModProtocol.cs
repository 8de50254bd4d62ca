/*
 * Sends a guild flag value and reads back the guild's medal total and flag. Both are applied to
 * the guild manager, and then a guild history entry is posted.
 */
using UnityEngine;
using System;

using Lidgren.Network;

using server;


public class GuildFlgModProtocol : GameProtocol
{
    public const int PROTOCOL = 157;

    int                         _CurrentMedal;
    int                         _CurrentFlag;

    public int Flag { get; set; }

    //server send
    public GuildFlgModProtocol() : base(PROTOCOL, true)
    {
        
    }

    #region interface

    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(Flag);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        // The medal is read before the flag, matching the reply layout.
        _CurrentMedal = msg.ReadInt32();
        _CurrentFlag = msg.ReadInt32();
    }

    public override void OnComplete()
    {
        GuildManager gManager = GuildManager.Instance;

        //길드 메달
        gManager.SetApplyGuildMedal(_CurrentMedal);

        //길드 정보
        gManager.m_pMyGuild.ConvertFromServer(_CurrentFlag);

        // The history entry is posted after the local guild data has been updated.
        ChattingManager.Instance.SendGuildHistory(DataOffset.GUILD_REWARD_FLAG, 1);
    }

    #endregion
}
