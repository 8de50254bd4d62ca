/*
 * Fetches the event ranking list and passes it to GameEventManager; the request has no body. Parse
 * reads a user count followed by one fixed-layout record per user.
 */
using Lidgren.Network;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 이벤트 랭킹 프로토콜
/// </summary>
public class EventUserRankListProtocol : GameProtocol
{

	public const int PROTOCOL = 183;

	List<CUserInfo> _Users;

	public EventUserRankListProtocol()
		: base(PROTOCOL, true)
	{
	}

	public override void Convert(NetOutgoingMessage msg)
	{
	}

	public override void Parse(NetIncomingMessage msg)
	{
		// Unlike the room protocols, no result code comes before the count, and a count of 0
		// produces an empty list.
		int userCount = msg.ReadInt32();
		_Users = new List<CUserInfo>(userCount);
		for (int i = 0; i < userCount; i++)
		{
			CUserInfo userInfo = new CUserInfo();
			userInfo.DBID = msg.ReadInt64();
			userInfo.Name = msg.ReadString();
			userInfo.Connect = Util.ConvertConnectTime(msg.ReadInt32());
			userInfo.Level = msg.ReadInt32();
			userInfo.Class = msg.ReadInt32();
			userInfo.Attack = msg.ReadInt32();
			userInfo.Defence = msg.ReadInt32();
			userInfo.Flag = msg.ReadInt32();
            userInfo.PvpGrade = msg.ReadInt32();
            userInfo.PetBattleGrade = msg.ReadInt32();
			// The type of this 64-bit value depends on the entry's class, as the existing comment
			// says.
			userInfo.LongValue = msg.ReadInt64(); // 클래스에 따라서 전투력 혹은 최대 콤보
			_Users.Add(userInfo);
		}
	}

	public override void OnComplete()
	{
		GameEventManager.Instance.ChangeRankInfo(_Users);
    }
}
