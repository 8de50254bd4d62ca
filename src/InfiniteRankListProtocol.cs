/*
 * Sends an empty request, reads a count-prefixed list of ranked users and passes it to
 * InfiniteManager.ChangeRankInfo.
 */
using System.Collections.Generic;
using UnityEngine;
using Lidgren.Network;
using server;
/*
 * @brief  : Infinite 도전모드 랭킹 정보 요청 프로토콜
 */
public class InfiniteRankListProtocol : GameProtocol {
    public const int PROTOCOL = 138;

    #region Member Variables
    private List<CUserInfo>     _Users			= null;
    #endregion

    public InfiniteRankListProtocol() : base(PROTOCOL, true) {
	}

	#region interface

	public override void Convert( NetOutgoingMessage msg )
	{
	}

	public override void Parse( NetIncomingMessage msg )
	{
		// A count of zero gives an empty list, not null, so ChangeRankInfo always receives a list
		// once Parse has run.
		int usersCount		= msg.ReadInt32();

		_Users				= new List<CUserInfo>(usersCount);
		for( int i = 0; i < usersCount; ++i )
		{
			var info		= new CUserInfo();
			// Same per-user layout as guild member records, except that Value1 is always present
			// here. That makes eleven fields per record.
			info.DBID       = msg.ReadInt64();
            info.Name       = msg.ReadString();
            info.Connect    = Util.ConvertConnectTime(msg.ReadInt32());
            info.Level      = msg.ReadInt32();
            info.Class      = msg.ReadInt32();
            info.Attack     = msg.ReadInt32();
            info.Defence    = msg.ReadInt32();
            info.Flag       = msg.ReadInt32();
            info.PvpGrade   = msg.ReadInt32();
            info.PetBattleGrade = msg.ReadInt32();
            info.Value1 	= msg.ReadInt32(); 

			_Users.Add(info);
		}
	}

	public override void OnComplete()
	{
		InfiniteManager.Instance.ChangeRankInfo(_Users);
	}

	#endregion
}
