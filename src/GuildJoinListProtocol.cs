/*
 * Sends an empty request and reads a count-prefixed list of guilds. Each guild is converted to a
 * CGuildInfo, and the list is passed to the join manager under State. State is never sent; it only
 * tags the result locally.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

using Lidgren.Network;

using server;

public class GuildJoinListProtocol : GameProtocol
{
    public const int PROTOCOL = 154;

    /// <summary>
    /// Must be set before completion, because it is passed through to GuildJoinManager.InputInfo.
    /// </summary>
    public int              State           { get; set; }

    List<server.Guild>      _Guilds;

    //server send
    public GuildJoinListProtocol() : base(PROTOCOL, true)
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
        for (var i  = 0; i < nCount; i++)
        {
            var pGuild  = new server.Guild();
            msg.ReadAllProperties(pGuild);

            _Guilds.Add(pGuild);
        }
    }

    public override void OnComplete()
    {
        // Guilds are converted in received order, so the i-th entry of aGuilds matches the i-th
        // guild read.
        var aGuilds         = new List<CGuildInfo>(_Guilds.Count);
        for (var i          = 0; i < _Guilds.Count; i++)
        {
            var pInfo       = new CGuildInfo(0);
            pInfo.ConvertFromServer(_Guilds[i]);

            aGuilds.Add(pInfo);
        }

        GuildJoinManager.Instance.InputInfo(State, aGuilds);
    }

    #endregion
}
