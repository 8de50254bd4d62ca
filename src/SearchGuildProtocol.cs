/*
 * Sends a guild name and reads back a single guild record, which is converted and passed to the
 * join manager with 0 in the slot that GuildJoinListProtocol fills with State.
 */
using UnityEngine;
using System;

using Lidgren.Network;

using server;

public class SearchGuildProtocol : GameProtocol
{
    public const int PROTOCOL = 155;

    public string           Name            { get; set; }

    /// <summary>
    /// Set only by Parse, which always reads one record whatever the name matched.
    /// </summary>
    server.Guild            _GuildInfo;

    //server send
    public SearchGuildProtocol() : base(PROTOCOL, true)
    {
        
    }

    #region interface

    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(Name);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        _GuildInfo  = new server.Guild();
        msg.ReadAllProperties(_GuildInfo);
    }

    public override void OnComplete()
    {
        var pInfo   = new CGuildInfo(0);
        pInfo.ConvertFromServer(_GuildInfo);

        GuildJoinManager.Instance.InputInfo(0, pInfo);
    }

    #endregion
}
