/*
 * Sends an empty request and reads a count-prefixed list in which each entry is a guild record
 * followed by its score int. OnComplete pairs each guild with its score and passes the ranking
 * list to the guild manager.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

using Lidgren.Network;

using server;



public class GuildRankListProtocol : GameProtocol
{
    public const int PROTOCOL = 159;

    List<server.Guild>      _Guilds;
    List<int>               _Scores;

    //server send
    public GuildRankListProtocol() : base(PROTOCOL, true)
    {
        
    }

    #region interface

    public override void Convert(NetOutgoingMessage msg)
    {
        
    }

    public override void Parse(NetIncomingMessage msg)
    {
        var nCount  = msg.ReadInt32();

        _Guilds     = new List<server.Guild>(nCount);
        // _Guilds and _Scores are parallel lists filled in the same loop, so index i in one
        // belongs to index i in the other.
        _Scores     = new List<int>(nCount);
        for (var i  = 0; i < nCount; i++)
        {
            var pGuild  = new server.Guild();
            msg.ReadAllProperties(pGuild);

            _Guilds.Add(pGuild);
            // The score is read right after its guild record, so the order is guild, score, guild,
            // score.
            _Scores.Add(msg.ReadInt32());
        }
    }

    public override void OnComplete()
    {
        var aGuilds         = new List<CGuildInfo>(_Guilds.Count);
        for (var i          = 0; i < _Guilds.Count; i++)
        {
            var pInfo       = new CGuildInfo(0);
            pInfo.ConvertFromServer(_Guilds[i]);
            // The score is stored in nPower, the same field that GuildInfoProtocol fills with the
            // guild's own score.
            pInfo.nPower    = _Scores[i];

            aGuilds.Add(pInfo);
        }

        GuildManager.Instance.InputRankInfo(0, aGuilds);
    }

    #endregion
}
