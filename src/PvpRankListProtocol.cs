/*
 * Requests the PvP ranking with an empty body, reads a counted list of user records, and hands
 * that list to PvpManager.ChangeRankInfo.
 */
using UnityEngine;
using Lidgren.Network;
using System.Collections.Generic;

/// <summary>
/// 랭킹 리스트
/// </summary>
public class PvpRankListProtocol : GameProtocol
{
	public const int PROTOCOL = 141;

    private List<CUserInfo> _Users;

    public PvpRankListProtocol()
		: base(PROTOCOL, true)
	{ 
	}
	public override void Convert(NetOutgoingMessage msg)
    {
	}
	public override void Parse(NetIncomingMessage msg)
    {
		int iCnt = msg.ReadInt32();
        _Users = new List<CUserInfo>(iCnt);

        for(int i = 0; i < iCnt; ++i)
		{
			CUserInfo user = new CUserInfo();

			// Each record is eleven fields in this fixed order and ends at Value1, and the
			// connection time is converted from an integer before it is stored.
			user.DBID = msg.ReadInt64();
			user.Name = msg.ReadString();
			user.Connect = Util.ConvertConnectTime(msg.ReadInt32());
			user.Level = msg.ReadInt32();
			user.Class = msg.ReadInt32();
			user.Attack = msg.ReadInt32();
			user.Defence = msg.ReadInt32();
			user.Flag = msg.ReadInt32();
			user.PvpGrade = msg.ReadInt32();
            user.PetBattleGrade = msg.ReadInt32();
            user.Value1 = msg.ReadInt32();

            _Users.Add(user);
		}
	}
    public override void OnComplete()
    {
        PvpManager.Instance.ChangeRankInfo(_Users);
	}
}
