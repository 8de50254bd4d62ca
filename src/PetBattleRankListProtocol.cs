/*
 * Requests the pet-battle ranking with an empty body. It reads a count and that many user entries
 * field by field, then hands the list to PetBattleManager.ChangeRankInfo.
 */
using System;
using System.Collections.Generic;


using Lidgren.Network;

public class PetBattleRankListProtocol : GameProtocol
{
	public const Int32 PROTOCOL = 142;

	private List<CUserInfo> _Users;

	public PetBattleRankListProtocol() : base(PROTOCOL, true)
	{
	}

	public override void Convert(NetOutgoingMessage msg)
	{
	}

	public override void Parse(NetIncomingMessage msg)
	{
		Int32 num = msg.ReadInt32();
		_Users = new List<CUserInfo>(num);
		// This layout matches the entries in the battle info reply except that no Value2 is read,
		// so the two readers are not interchangeable.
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
			_Users.Add(cuserInfo);
		}
	}

	public override void OnComplete()
	{
		PetBattleManager.Instance.ChangeRankInfo(_Users);
	}
}
