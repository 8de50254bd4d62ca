/*
 * Handles town presence. TownLoginProtocol sends the map code, account ID and guild ID, and
 * reports the entered map to TownNetwork while still parsing the reply. TownMessageProtocol sends
 * either an entrance or an info update for the local user and applies other users' messages to
 * TownUser, and TownLeaveProtocol removes a user who left. Both the message and leave protocols
 * ignore messages about the local account.
 */
using Lidgren.Network;
using server;
using System;
using UnityEngine;

public class TownLeaveProtocol : GameProtocol
{
    public const int PROTOCOL = 3003;

    long _RecvUserID = 0L;

    public TownLeaveProtocol()
        : base(PROTOCOL, true)
    {
    }

    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(CAccountInfo.CurrentID);
    }

    public override void Parse(NetIncomingMessage msg)
    {

        _RecvUserID = msg.ReadInt64();
    }

    public override void OnComplete()
    {
        // A leave message about the local account is ignored, so only other users are removed from
        // the town.
        if (_RecvUserID != CAccountInfo.CurrentID)
        {
            TownUser.Instance.TownUser_Exit(_RecvUserID);
        }
    }
}

public class TownLoginProtocol : GameProtocol
{
    public const int PROTOCOL = 3001;
    public TownLoginProtocol()
        : base(PROTOCOL, true)
    {
    }
    public int MapCode { get; set; }
    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(MapCode);
        long id = CAccountInfo.CurrentID;
        // GuildManager's m_pMyGuild must be non-null when this request is written.
        long guildID = GuildManager.Instance.m_pMyGuild.nGuildDBID;
        msg.Write(id);
        msg.Write(guildID);

    }

    public override void Parse(NetIncomingMessage msg)
    {
        // The reply starts with a count, followed by the map code. The map code overwrites MapCode
        // and is reported during Parse, before OnComplete runs.
        int count = msg.ReadInt32();
        MapCode = msg.ReadInt32();
        Singleton<TownNetwork>.Instance.SuccessEnterTown(MapCode);
    }
}

public class TownMessageProtocol : GameProtocol
{
    public const int PROTOCOL = 3002;

    public TownUserEntrance m_pTownUserEntrance;
    public TownUserInfo m_pTownUserInfo;

    long _RecvUserIdx = 0L;
    long _RecvMessageType = 0L;
    TownUserEntrance _pTownUserEntrance;
    TownUserInfo _pTownUserInfo;

    public TownMessageProtocol()
        : base(PROTOCOL, true)
    {
    }

    public int MessageType { get; set; }

    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(CAccountInfo.CurrentID);
        msg.Write(MessageType);

        // MessageType 0 sends the entrance data and 1 sends the user info. Any other value sends
        // only the ID and the type.
        if (MessageType == 0)
            msg.WriteAllProperties(m_pTownUserEntrance);
        else if (MessageType == 1)
			msg.WriteAllProperties(m_pTownUserInfo);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        _RecvUserIdx = msg.ReadInt64();

        // For the local account's own message, Parse stops right after the ID, and OnComplete
        // repeats the check so that it does nothing.
        if (_RecvUserIdx == CAccountInfo.CurrentID)
            return;

        // The type is read as a 32-bit int to match the int written in Convert, then stored in a
        // long field.
        _RecvMessageType = msg.ReadInt32();

        if (_RecvMessageType == 0)
        {
            //타운에 누군가 입장 (타운입장시 송신)
            _pTownUserEntrance = new TownUserEntrance();

            msg.ReadAllProperties(_pTownUserEntrance);
        }
        else if (_RecvMessageType == 1)
        {
            //타운에 누군가 정보가 업데이트
            _pTownUserInfo = new TownUserInfo();

            msg.ReadAllProperties(_pTownUserInfo);
        }
    }

    public override void OnComplete()
    {
        if (_RecvUserIdx == CAccountInfo.CurrentID)
            return;

        if (_RecvMessageType == 0)
        {
            //타운에 누군가 입장 (타운입장시 송신)

            TownUser.Instance.TownUserInfo_Load(_RecvUserIdx, _pTownUserEntrance);
        }
        else if (_RecvMessageType == 1)
        {
            //타운에 누군가 정보가 업데이트

            TownUser.Instance.SetTownUserInfo(_RecvUserIdx, _pTownUserInfo);
        }
    }
}
