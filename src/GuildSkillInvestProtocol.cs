/*
 * Sends a skill code to invest in and reads back the guild's new medal total and its full
 * count-prefixed skill list. Both are applied to the guild manager, and then a history entry is
 * posted.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

using Lidgren.Network;

using server;

public class GuildSkillInvestProtocol : GameProtocol
{
    public const int PROTOCOL = 194;

    int                             _CurrentMedal;
    List<CGuildSkill>               _Skills;

    //server send
    public GuildSkillInvestProtocol() : base(PROTOCOL, true)
    {
        
    }

    public int                      Skill           { get; set; }

    #region interface

    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(Skill);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        // The medal total comes before the skill count on the wire.
        _CurrentMedal = msg.ReadInt32();

        // Each skill entry is two ints, code then level, so a count of 3 reads 6 ints.
        var nCount = msg.ReadInt32();

        _Skills = new List<CGuildSkill>(nCount);
        for (var i = 0; i < nCount; i++)
        {
            var pSkill = new CGuildSkill();
            pSkill.nSkillCode = msg.ReadInt32();
            pSkill.nSkillLevel = msg.ReadInt32();
            _Skills.Add(pSkill);
        }
    }

    public override void OnComplete()
    {
        //길드 메달
        GuildManager.Instance.SetApplyGuildMedal(_CurrentMedal);

        //길드 스킬 정보
        GuildManager.Instance.m_pMyGuild.ConvertFromServer(_Skills);

        // The history entry is posted only after the medal and skill data have been applied.
        ChattingManager.Instance.SendGuildHistory(DataOffset.GUILD_REWARD_SKILL, 1);
    }

    #endregion
}
