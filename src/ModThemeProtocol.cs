/*
 * Sends an action Type and a theme code, reads the guild's medal total and a count-prefixed theme
 * list, and applies both to the guild record. Type 0 posts a theme history entry. Any other Type
 * sets Map.Instance.m_nCurMap to -1.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

using Lidgren.Network;

using server;



public class ModThemeProtocol : GameProtocol
{
    public const int PROTOCOL = 191;

    List<CGuildTheme> _Themes;
    int _CurrentMedal;

    public int              Type            { get; set; }       // 0 = 설치, 1 = 파괴
    public int              Theme           { get; set; }       // theme code

    //server send
    public ModThemeProtocol() : base(PROTOCOL, true)
    {
        
    }

    #region interface

    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(Type);
        msg.Write(Theme);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        _CurrentMedal = msg.ReadInt32();

        // Each theme entry is two ints, theme then state, so a count of 2 reads 4 ints.
        var nCount = msg.ReadInt32();

        _Themes = new List<CGuildTheme>(nCount);
        for (var i = 0; i < nCount; i++)
        {
            var pTheme = new CGuildTheme();
            pTheme.nTheme = msg.ReadInt32();
            pTheme.nState = msg.ReadInt32();

            _Themes.Add(pTheme);
        }
    }

    public override void OnComplete()
    {
        //길드 메달
        GuildManager.Instance.SetApplyGuildMedal(_CurrentMedal);

        //길드 테마
        GuildManager.Instance.m_pMyGuild.ConvertFromServer(_Themes);


        // Any non-zero Type takes the else branch, not only 1.
        if (Type == 0)
            ChattingManager.Instance.SendGuildHistory(DataOffset.GUILD_REWARD_THEME, 1); //길드 히스토리
        else
            Map.Instance.m_nCurMap = -1;
    }

    #endregion
}
