/*
 * Handles the boss-dungeon room messages. Each protocol writes its request in Convert, reads the
 * reply in Parse, and then applies the reply to game state in OnComplete, which reads only fields
 * that Parse filled. CreateRoomProtocol and EnterRoomProtocol store the dungeon code and owner
 * flag on RealTimeDungeonManager before sending. On success, both open the same wait menu with the
 * room number, dungeon code and owner flag. RoomStatusProtocol reports leave, ready, start, play
 * and room-break events and acts on each one, while WaitMembersProtocol replaces the manager's
 * wait member list and redraws the view.
 */
using Lidgren.Network;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 보스 던전 방 생성 프로토콜 입니다
/// </summary>
public class CreateRoomProtocol : GameProtocol
{
    public const int PROTOCOL = 1003;

    /// <summary>
    /// Set only from a successful reply and left at 0 otherwise; OnComplete reads it only when
    /// Result is 0.
    /// </summary>
    int _RoomNumber = 0;

    public CreateRoomProtocol()
        : base(PROTOCOL, true)
    {
    }

    public int DungeonCode { get; set; }

    public override void Convert(NetOutgoingMessage msg)
    {
        // These are written to the manager while the request is built, before any reply, so they
        // stay set even if the server rejects the request. OnComplete later reads the dungeon code
        // from the manager, not from this property.
        RealTimeDungeonManager.Instance.DungeonCode = DungeonCode;
        RealTimeDungeonManager.Instance.IsOwener = true;

        // Request layout is account ID, dungeon code, then the hero's total HP. EnterRoomProtocol
        // writes the same three fields in the same order.
        msg.Write(CAccountInfo.CurrentID);
        msg.Write(DungeonCode);
        msg.Write(Hero.Instance.m_pHero.pAbility.TotalHP);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        Result = msg.ReadInt32();
        // The reply carries a room number only when Result is 0, so it is read only in that case.
        if (Result == 0)
        {
            _RoomNumber = msg.ReadInt32();
        }
    }

    public override void OnComplete()
    {
        if (Result == 0)
        {
            // Wait menu data slots: 0 holds the room number, 1 the dungeon code, and 2 the owner
            // flag, which is true here and false in EnterRoomProtocol.
            ChangeMenuInfo info = new ChangeMenuInfo(1, "prefabs/menu/dungeon/boss/boss_dungeon_wait_menu");
            info.PutData(0, _RoomNumber);
            info.PutData(1, RealTimeDungeonManager.Instance.DungeonCode);
            info.PutData(2, true);
            
            Singleton<SceneController>.Instance.AppendMenu(info);
        }
    }
}

public class EndDungeonProtocol : GameProtocol
{
    public const int PROTOCOL = 1012;

    public EndDungeonProtocol()
        : base(PROTOCOL, true)
    {
    }

    public override void Convert(NetOutgoingMessage msg)
    {
       
    }

    public override void Parse(NetIncomingMessage msg)
    {
        
    }
}

/// <summary>
/// 보스 던전 방 입장 프로토콜 입니다
/// </summary>
public class EnterRoomProtocol : GameProtocol
{
    public const int PROTOCOL = 1004;

    int _RoomNumber = 0;

    public EnterRoomProtocol()
        : base(PROTOCOL, true)
    {
    }

    public int DungeonCode { get; set; }

    public override void Convert(NetOutgoingMessage msg)
    {
        RealTimeDungeonManager.Instance.DungeonCode = DungeonCode;
        // Joining clears the owner flag, unlike CreateRoomProtocol, which sets it.
        RealTimeDungeonManager.Instance.IsOwener = false;

        msg.Write(CAccountInfo.CurrentID);
        msg.Write(DungeonCode);
        msg.Write(Hero.Instance.m_pHero.pAbility.TotalHP);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        Result = msg.ReadInt32();
        if (Result == 0)
        {
            _RoomNumber = msg.ReadInt32();
        }
    }

    public override void OnComplete()
    {
        if (Result == 0)
        {
            ChangeMenuInfo info = new ChangeMenuInfo(1, "prefabs/menu/dungeon/boss/boss_dungeon_wait_menu");
            info.PutData(0, _RoomNumber);
            info.PutData(1, RealTimeDungeonManager.Instance.DungeonCode);
            info.PutData(2, false);

            Singleton<SceneController>.Instance.AppendMenu(info);
        }
        else
        {
            // A failed join shows a localized toast, while a failed room creation shows nothing.
            Singleton<ToastManager>.Instance.ShowMessage(Lean.LeanLocalization.GetText("TOAST_064", true));
        }
    }

}

public class RoomStatusProtocol : GameProtocol
{
    public const int PROTOCOL = 1005;

    public const int MAX_USER_COUNT = 4;
    public const int TYPE_LEAVE = 0;
    public const int TYPE_START = 1;
    public const int TYPE_READY = 2;
    public const int TYPE_UNREADY = 3;
    public const int TYPE_LOAD_COMPLETE = 5;
    public const int TYPE_PLAY = 6;
    public const int TYPE_BREAK_ROOM = 100;

    /// <summary>
    /// Filled only by a TYPE_START reply and stays null for every other type.
    /// </summary>
    List<CDungeonPlayUser> _UsersInfo;
    /// <summary>
    /// Holds the user that a leave, ready, unready or break-room event refers to.
    /// </summary>
    long _UserID = 0L;

    public RoomStatusProtocol()
        : base(PROTOCOL, true)
    {
    }

    /// <summary>
    /// Sent in Convert and then overwritten by a successful reply in Parse, so after Parse it names
    /// the event the server reported rather than the one requested.
    /// </summary>
    public int Type { get; set; }

    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(Type);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        Result = msg.ReadInt32();
        // On a nonzero Result nothing more is read, and Type keeps the value that was sent.
        if (Result != 0)
        {
            return;
        }

        Type = msg.ReadInt32();
        // Only START carries a member list. LEAVE, READY, UNREADY and BREAK_ROOM each carry one
        // 64-bit user ID, and every other type carries nothing after the type.
        switch (Type)
        {
            case TYPE_START:
                {
                    int memberCount = msg.ReadInt32();
                    _UsersInfo = new List<CDungeonPlayUser>(memberCount);

                    for (int i = 0; i < memberCount; i++)
                    {
                        CDungeonPlayUser user = new CDungeonPlayUser();
                        user.Parse(msg);

                        _UsersInfo.Add(user);
                    }
                }
                break;
            case TYPE_LEAVE:
            case TYPE_READY:
            case TYPE_UNREADY:
            case TYPE_BREAK_ROOM:
                _UserID = msg.ReadInt64();
                break;
        }
    }

    public override void OnComplete()
    {
        if (Result != 0)
		{
			// Any error other than 10002 drops the real-time connection; 10002 returns without
			// disconnecting.
			if (Result != 10002)
				Singleton<RealTimeNetwork>.Instance.Disconnect(false);

			return;
		}

        switch (Type)
        {
            case TYPE_START:
                // Battle info is reset first, then each member other than the local account takes
                // one battle object. For example, a full room of four members fills three objects.
                BattleChar.Instance.Battle_InfoInit();
                for (int i = 0; i < _UsersInfo.Count; i++)
                {
                    if (_UsersInfo[i].DBID == CAccountInfo.CurrentID)
                        continue;

                    CBattleObj battle = BattleChar.Instance.GetBattleObj();
                    // Returning here leaves OnComplete entirely, so the remaining members are not
                    // set up and the boss map entrance below does not run.
                    if (battle == null)
                        return; // ERROR

                    CCharInfo charInfo = battle.pCharInfo;
                    charInfo.Initilize();
                    charInfo.ConvertFromServer(_UsersInfo[i]);
                }

                // Map info is looked up from the dungeon code that was stored on the manager when
                // the room was created or entered.
                DungeonBossManager.Instance.BossMap_Entrance(DataUtil.GetInfo(RealTimeDungeonManager.Instance.DungeonCode, 0));
                break;
            case TYPE_PLAY:
                Singleton<RealTimeNetwork>.Instance.MapEntrance = 1;
                Hero.Instance.m_pHero.bDieSend = false;
                break;
            case TYPE_READY:
            case TYPE_UNREADY:
                // READY maps to MemberStatus.Ready and UNREADY to MemberStatus.Play, and the view
                // is then redrawn to show the change.
                RealTimeDungeonManager.Instance.ChangReadyType(_UserID, Type == TYPE_READY ? MemberStatus.Ready : MemberStatus.Play);
                Singleton<SceneController>.Instance.RefreshView();
                break;
            case TYPE_BREAK_ROOM:
                {
                    // Only the other members get the view closed and toast 68; the account that
                    // broke the room takes no action here.
                    if (_UserID != CAccountInfo.CurrentID)
                    {
                        Singleton<SceneController>.Instance.CloseView();
                        Singleton<ToastManager>.Instance.ShowMessage(68);
                    }
                }
                break;
            case TYPE_LEAVE:
                {
                    // When the leaver is the local account the connection is dropped; otherwise
                    // only that user is removed from the manager's room state.
                    if (_UserID == CAccountInfo.CurrentID)
                    {
                        Singleton<RealTimeNetwork>.Instance.Disconnect(false);
                    }
                    else
                    {
                        RealTimeDungeonManager.Instance.LeaveUser(_UserID);
                    }
                }
                break;
        }
    }
}

/// <summary>
/// 대기 중인 멤버들의 정보 요청 하기 위한 프로토콜 입니다 
/// </summary>
public class WaitMembersProtocol : GameProtocol
{
    public const int PROTOCOL = 1011;

    /// <summary>
    /// Parse appends to this list. OnComplete clears the manager's list before copying into it, so
    /// the manager holds exactly the members from this reply.
    /// </summary>
    List<CDungeonWaitUser> _WaitMembers = new List<CDungeonWaitUser>();

    public WaitMembersProtocol()
        : base(PROTOCOL, true)
    {
    }

    public override void Convert(NetOutgoingMessage msg)
    {
    }

    public override void Parse(NetIncomingMessage msg)
    {
        Result = msg.ReadInt32();
        if (Result != 0)
        {
            return;
        }
        // After Result, the reply carries a dungeon code, a member count, and then for each
        // member: status, ID, name, class, level, attack and defence, in that order.
        int dungeonCode = msg.ReadInt32();
        int memCnt = msg.ReadInt32();

        for (int i = 0; i < memCnt; ++i)
        {
            CDungeonWaitUser data = new CDungeonWaitUser();
            data.Status = msg.ReadInt32();
            data.DBID = msg.ReadInt64();
            data.Name = msg.ReadString();
            data.Class = msg.ReadInt32();
            data.Level = msg.ReadInt32();
            data.Attack = msg.ReadInt32();
            data.Defence = msg.ReadInt32();

            _WaitMembers.Add(data);
        }
    }

    public override void OnComplete()
    {
        if (Result == 0)
        {
            RealTimeDungeonManager.Instance.WaitMembers.Clear();
            RealTimeDungeonManager.Instance.WaitMembers.AddRange(_WaitMembers);

            Singleton<SceneController>.Instance.RefreshView();
        }
    }
}
