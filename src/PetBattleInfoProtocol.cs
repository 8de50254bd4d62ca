/*
 * Fetches the player's pet-battle status with an empty request. It reads a battle summary record,
 * a recovery value and a counted list of user entries. OnComplete copies the summary into
 * PetBattleManager's m_pMyPvpInfo and passes the users to PutResultItems.
 */
using System;
using System.Collections.Generic;


using Lidgren.Network;

public class PetBattleInfoProtocol : GameProtocol
{
	public const Int32 PROTOCOL = 129;

	private List<CUserInfo> _Users;

	private server.BattlePet _BattleInfo;

	public PetBattleInfoProtocol() : base(PROTOCOL, true)
	{
	}

	public override void Convert(NetOutgoingMessage msg)
	{
	}

	public override void Parse(NetIncomingMessage msg)
	{
		_BattleInfo = new server.BattlePet();
		msg.ReadAllProperties(_BattleInfo);
		// The recovery value is stored during Parse rather than in OnComplete, and is multiplied
		// by 30, so a received 4 becomes 120.
		PetBattleManager.Instance.m_pMyPvpInfo.nRecovery = msg.ReadInt32() * 30;
		Int32 num = msg.ReadInt32();
		_Users = new List<CUserInfo>(num);
		// Entries are read field by field in a fixed order that must match the server; each entry
		// here ends with Value2.
		for (Int32 i = 0; i < num; i++)
		{
			CUserInfo cuserInfo = new CUserInfo();
			cuserInfo.DBID = msg.ReadInt64();
			cuserInfo.Name = msg.ReadString();
			cuserInfo.Connect = Util.ConvertConnectTime(msg.ReadInt32());
			cuserInfo.Level = msg.ReadInt32();
			cuserInfo.Class = msg.ReadInt32();
			cuserInfo.Attack = msg.ReadInt32();
			cuserInfo.Defence = msg.ReadInt32();
			cuserInfo.Flag = msg.ReadInt32();
			cuserInfo.PvpGrade = msg.ReadInt32();
			cuserInfo.PetBattleGrade = msg.ReadInt32();
			cuserInfo.Value1 = msg.ReadInt32();
			cuserInfo.Value2 = msg.ReadInt32();
			_Users.Add(cuserInfo);
		}
	}

	public override void OnComplete()
	{
		// Parse always creates _BattleInfo, so the summary is copied whenever Parse has run.
		if (_BattleInfo != null)
		{
			CMyPvpInfo cmyPvpInfo = PetBattleManager.Instance.m_pMyPvpInfo;
			cmyPvpInfo.nScore = _BattleInfo.Score;
			cmyPvpInfo.nGrade = _BattleInfo.Grade;
			cmyPvpInfo.nRanking = _BattleInfo.Rank;
			cmyPvpInfo.nTotalPersons = _BattleInfo.Total;
			cmyPvpInfo.nCurWin = _BattleInfo.CWin;
			cmyPvpInfo.nCurLose = _BattleInfo.CLose;
			cmyPvpInfo.nContinueWin = _BattleInfo.ConW;
			cmyPvpInfo.nPossible = _BattleInfo.Token;
			cmyPvpInfo.nRewardCount = _BattleInfo.RCount;
			cmyPvpInfo.nRewardGrade = _BattleInfo.RGrade;
		}
		PetBattleManager.Instance.PutResultItems(_Users);
	}
}
