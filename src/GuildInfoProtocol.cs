/*
 * Requests guild info with a Type. For TYPE_CREATE_CHECK nothing is parsed or applied. For other
 * types, Parse reads the guild record, rank, score, battle rank, battle score, the attendance
 * value, and then four count-prefixed lists: history, themes, furniture and skills. OnComplete
 * copies these into the player's guild record, hands the history to the manager and turns the
 * skill buff on or off based on attendance.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

using Lidgren.Network;

using server;


public class GuildInfoProtocol : GameProtocol
{
    public const int PROTOCOL = 153;

    /// <summary>
    /// These values are sent as Type, and Parse and OnComplete check Type too, so it must stay
    /// unchanged from sending to completion.
    /// </summary>
    public const int TYPE_CREATE_CHECK  = 0;
    public const int TYPE_ROOM_ENTER    = 1;
    public const int TYPE_MENU_ENTER    = 2;

    public int Type;

    server.Guild                        _GuildInfo;
    int                                 _Score;
    int                                 _Rank;

    int                                 _BattleScore;
    int                                 _BattleRank;

    int                                 _Attend;

    List<CGuildHistory>                 _GuildHistory;
    List<CGuildTheme>                   _Themes;
    List<CGuildFurniture>               _Furnitures;
    List<CGuildSkill>                   _Skills;

    //server
    public GuildInfoProtocol() : base(PROTOCOL, true)
    {
        
    }

    #region interface

    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(Type);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        // With TYPE_CREATE_CHECK nothing is read from the reply.
        if (Type == TYPE_CREATE_CHECK) return;

        _GuildInfo = new server.Guild();
        msg.ReadAllProperties(_GuildInfo);
        
        // Rank is read before score, although the fields are declared the other way round. The
        // read order must match the wire layout.
        _Rank                       = msg.ReadInt32();
        _Score                      = msg.ReadInt32();

        _BattleRank                 = msg.ReadInt32();
        _BattleScore                = msg.ReadInt32();

        _Attend                     = msg.ReadInt32();

        // Each list has its own count in front, and nCount is reused for all four. For example, 2
        // history rows read two sets of string, int, int before the theme count is read.
        int nCount                  = msg.ReadInt32();

        _GuildHistory               = new List<CGuildHistory>(nCount);
        for (var i = 0; i < nCount; i++)
        {
            var pHistory            = new CGuildHistory();
            pHistory.pName          = msg.ReadString();
            pHistory.nType          = msg.ReadInt32();
            pHistory.nCount         = msg.ReadInt32();

            _GuildHistory.Add(pHistory);
        }

        nCount = msg.ReadInt32();

        _Themes = new List<CGuildTheme>(nCount);
        for (var i = 0; i < nCount; i++)
        {
            var pTheme          = new CGuildTheme();
            pTheme.nTheme       = msg.ReadInt32();
            pTheme.nState       = msg.ReadInt32();

            _Themes.Add(pTheme);
        }

        nCount = msg.ReadInt32();

        _Furnitures = new List<CGuildFurniture>(nCount);
        for (var i = 0; i < nCount; i++)
        {
            var pFurn = new CGuildFurniture();
            pFurn.nFurniture = msg.ReadInt32();
            pFurn.nState = msg.ReadInt32();

            _Furnitures.Add(pFurn);
        }

        nCount = msg.ReadInt32();

        _Skills = new List<CGuildSkill>(nCount);
        for (var i = 0; i < nCount; i++)
        {
            var pSkill = new CGuildSkill();
            pSkill.nSkillCode       = msg.ReadInt32();
            pSkill.nSkillLevel      = msg.ReadInt32();

            _Skills.Add(pSkill);
        }
    }

    public override void OnComplete()
    {
        // This matches the early return in Parse. In that case no lists were filled, so applying
        // them would pass null.
        if (Type == TYPE_CREATE_CHECK) return;

        CGuildInfo pInfo        = GuildManager.Instance.m_pMyGuild;

        pInfo.ConvertFromServer(_GuildInfo);
        pInfo.nRanking          = _Rank;
        pInfo.nPower            = _Score;
        pInfo.nBattleRanking    = _BattleRank;
        pInfo.nBattleScore      = _BattleScore;
        pInfo.nAttend           = _Attend;

        GuildManager.Instance.InputGuildHistory(_GuildHistory);
        pInfo.ConvertFromServer(_Themes);
        pInfo.ConvertFromServer(_Furnitures);
        pInfo.ConvertFromServer(_Skills);

        // Attendance 1 turns the buff on, and any other value passes false.
        GuildSkillManager.Instance.Set_SkillBuff(_Attend == 1);

        // A history entry is posted only when _Attend is exactly 1.
        if (_Attend == 1)
        {
            ChattingManager.Instance.SendGuildHistory(DataOffset.GUILD_REWARD_ATTEND, 1); //길드 히스토리
        }
    }
    #endregion
}
