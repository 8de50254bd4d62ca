/*
 * Carries raid real-time traffic: a death message with no payload, HP updates, and per-unit info
 * updates. RaidHPProtocol and RaidInfoProtocol each clear their list, read a one-byte record
 * count, and in OnComplete route each record by its kind field. RaidInfoProtocol writes
 * pSendUserInfo in Convert, so that field must be set before the request is sent.
 */
using Lidgren.Network;
using server;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 1008_Req_Raid_Die
/// </summary>
public class RaidDieProtocol : GameProtocol
{
    public const int PROTOCOL = 1008;

    public RaidDieProtocol()
        : base(PROTOCOL, true)
    {
    }

	public override void Convert(NetOutgoingMessage msg)
    {
    }

	public override void Parse(NetIncomingMessage msg)
    {
    }

    public override void OnComplete()
    {
    }
}

/// <summary>
/// 1016_Req_Raid_HP
/// </summary>
public class RaidHPProtocol : GameProtocol
{
    public const int PROTOCOL = 1016;

    List<RaidHPInfo> _RecvHPInfo = new List<RaidHPInfo>();


    public RaidHPProtocol()
        : base(PROTOCOL, true)
    {
    }
	public override void Convert(NetOutgoingMessage msg)
    {
    }

	public override void Parse(NetIncomingMessage msg)
    {
        _ParseAll(msg);
    }

	void _ParseAll(NetIncomingMessage msg)
	{
		_RecvHPInfo.Clear();

		// The count is a single byte, so one message holds at most 255 records.
		int userCount = msg.ReadByte();
		for (int i = 0; i < userCount; i++)
		{
			RaidHPInfo hpInfo = new RaidHPInfo();
			msg.ReadAllProperties(hpInfo);
			_RecvHPInfo.Add(hpInfo);
		}
	}

    public override void OnComplete()
    {
        base.OnComplete();

        int count = _RecvHPInfo.Count;

        for (int i = 0; i < count; i++)
        {
            var hpInfo = _RecvHPInfo[i];

			int targetKind = hpInfo.TargetKind;

			// Kind 0 records are skipped and kind 1 updates the monster's HP. Any other kind is
			// left unhandled.
			if (targetKind == 0)
			{
				continue;
			}

			if (targetKind == 1)
			{
				Monster.Instance.SetMonsterHPInfo(hpInfo);
			}
        }

    }

}

/// <summary>
/// 1007_Req_Raid_Move
/// </summary>
public class RaidInfoProtocol : GameProtocol
{
	public const int PROTOCOL = 1007;

    public RaidUserInfo pSendUserInfo;

	List<RaidUserInfo> _RecvUserInfo = new List<RaidUserInfo>();


    public RaidInfoProtocol()
        : base(PROTOCOL, true)
    {
    }

	public override void Convert(NetOutgoingMessage msg)
	{
		pSendUserInfo.InfoWrite(msg);
	}

	public override void Parse(NetIncomingMessage msg)
	{
		_ParseAll(msg);
	}

	void _ParseAll(NetIncomingMessage msg)
	{
		_RecvUserInfo.Clear();

		int userCount = msg.ReadByte();
		for (int i = 0; i < userCount; i++)
		{
			RaidUserInfo userInfo = new RaidUserInfo();
			userInfo.InfoRead(msg);

			int kind = userInfo.UserKind;
			long userID = userInfo.UserID;

			// 나 제외하고 추가
			if ((kind == 0) && (userID == CAccountInfo.CurrentID))
				continue;

			_RecvUserInfo.Add(userInfo);
		}
	}

	public override void OnComplete()
	{
		base.OnComplete();

		int count = _RecvUserInfo.Count;

		for(int i=0; i<count; i++)
		{
			var userInfo = _RecvUserInfo[i];

			int kind = userInfo.UserKind; 
			
			// Kind 0 goes to BattleChar and kind 1 to Monster. Every other value is treated as a
			// summon.
			if (kind == 0)
			{
				BattleChar.Instance.SetBattleInfo(userInfo);
				continue;
			}

			if (kind == 1)
			{
				Monster.Instance.SetMonsterInfo(userInfo);
				continue;
			}

			CharSummon.Instance.SetSummonInfo(userInfo);
		}

	}


}
