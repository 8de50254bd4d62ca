/*
 * Sends an action Type and a furniture code, then reads the guild level, experience, medal total
 * and a count-prefixed furniture list and applies them to the guild record. Type 0 posts a guild
 * history entry tagged with the furniture's HOUSE_FURNITURE_TYPE value from the data tables. Any
 * other Type sets Map.Instance.m_nCurMap to -1.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

using Lidgren.Network;

using server;


public class ModFurnitureProtocol : GameProtocol
{
    public const int PROTOCOL = 192;

    List<CGuildFurniture> _Furnitures;
    int _GuildLevel;
    int _GuildExp;
    int _CurrentMedal;

    /// <summary>
    /// Any value other than 0 takes the non-install branch in OnComplete, not only 1.
    /// </summary>
    public int              Type            { get; set; }       // 0 = 설치, 1 = 파괴
    public int              Furniture       { get; set; }       // furniture code

    //server send
    public ModFurnitureProtocol() : base(PROTOCOL, true)
    {

    }

    #region interface

    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(Type);
        msg.Write(Furniture);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        // The read order is level, experience, medal, and then furniture entries of two ints each.
        _GuildLevel = msg.ReadInt32();
        _GuildExp = msg.ReadInt32();
        _CurrentMedal = msg.ReadInt32();

        var nCount = msg.ReadInt32();

        _Furnitures = new List<CGuildFurniture>(nCount);
        for (var i = 0; i < nCount; i++)
        {
            var pFurn = new CGuildFurniture();
            pFurn.nFurniture = msg.ReadInt32();
            pFurn.nState = msg.ReadInt32();

            _Furnitures.Add(pFurn);
        }

    }

    public override void OnComplete()
    {
        GuildManager gManager = GuildManager.Instance;

        //길드 메달
        gManager.SetApplyGuildMedal(_CurrentMedal);

        //길드 정보
        gManager.m_pMyGuild.ConvertFromServer(_GuildLevel, _GuildExp);

        //테마 정보
        gManager.m_pMyGuild.ConvertFromServer(_Furnitures);

        if (Type == 0)
        {
            // DataUtil.GetInfo reads the HOUSE_FURNITURE_TYPE field for this furniture code, and
            // the result is sent as the history value in place of a fixed 1.
            int nTheme = DataUtil.GetInfo(Furniture, DataOffset.HOUSE_FURNITURE_TYPE);
            ChattingManager.Instance.SendGuildHistory(DataOffset.GUILD_REWARD_FURNITURE, nTheme); //길드 히스토리
        }
        else
            Map.Instance.m_nCurMap = -1;
    }

    #endregion
}
