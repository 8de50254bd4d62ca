/*
 * Requests the player's PvP status with an empty body and reads back battle statistics, a recovery
 * value and a list of users. Parse writes the recovery value straight into PvpManager's own PvP
 * info. OnComplete then copies the battle statistics field by field into that same object and
 * passes the user list to PutResultItems.
 */
using UnityEngine;
using Lidgren.Network;
using server;
using System.Collections.Generic;

public class PvpInfoProtocol : GameProtocol
{
	public const int PROTOCOL = 125;

    private server.Battle _BattleInfo;
    private List<CUserInfo> _Users;

    public PvpInfoProtocol()
		: base(PROTOCOL, true)
	{ 
	}
	public override void Convert(NetOutgoingMessage msg)
    {
	}
	public override void Parse(NetIncomingMessage msg)
    {
        _BattleInfo = new server.Battle();
        msg.ReadAllProperties(_BattleInfo);

        // The received integer is multiplied by 30 before it is stored, so a read of 2 stores 60.
        PvpManager.Instance.m_pMyPvpInfo.nRecovery = msg.ReadInt32() * 30;

        int iCnt = msg.ReadInt32();

        _Users = new List<CUserInfo>(iCnt);
		for(int i = 0; i < iCnt; ++i)
		{
			CUserInfo user = new CUserInfo();

			// Each user record is twelve fields in a fixed order and ends with Value2, a field the
			// rank-list reply does not carry.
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
            user.Value2 = msg.ReadInt32();

            _Users.Add(user);
		}
	}
	public override void OnComplete()
    {
        if(_BattleInfo != null)
        {
            CMyPvpInfo pvpinfo = PvpManager.Instance.m_pMyPvpInfo;

            pvpinfo.nScore = _BattleInfo.Score;
            pvpinfo.nGrade = _BattleInfo.Grade;
            pvpinfo.nRanking = _BattleInfo.Rank;
            pvpinfo.nTotalPersons = _BattleInfo.Total;
            pvpinfo.nCurWin = _BattleInfo.CWin;
            pvpinfo.nCurLose = _BattleInfo.CLose;
            pvpinfo.nContinueWin = _BattleInfo.ConW;
            pvpinfo.nPossible = _BattleInfo.Token;
            pvpinfo.nRewardCount = _BattleInfo.RCount;
            pvpinfo.nRewardGrade = _BattleInfo.RGrade;
        }
        PvpManager.Instance.PutResultItems(_Users);
    }
}
