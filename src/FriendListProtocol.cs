/*
 * Requests one user list chosen by State and parses each user record from the reply. The parsed
 * list is then handed to the friend manager together with that same State.
 */
using System;
using Lidgren.Network;
using System.Collections.Generic;

public class FriendListProtocol : GameProtocol
{
	public const int PROTOCOL	= 106;
	
	private List<CUserInfo> _Users;
	
	public FriendListProtocol() : base(PROTOCOL, true)
	{
	}

	public int State { get;set; }

	public override void Convert(NetOutgoingMessage msg)
	{
		// Maps State to the wire value: 0→2, 1→1, 2→3, 3→4; any other State sends 0.
		int convertType = 0;
		switch(State)
		{
		case 0:convertType = 2;break;
		case 1:convertType = 1;break;
		case 2:convertType = 3;break;
		case 3:convertType = 4;break;
		}
		msg.Write(convertType);
	}
	
	public override void Parse(NetIncomingMessage msg)
	{
		int count = msg.ReadInt32();
		_Users = new List<CUserInfo>(count);
		for (int i = 0; i < count; i++)
		{
			CUserInfo user = new CUserInfo();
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
			
			// Only the State 0 list carries an extra integer per user, so State must not change
			// between Convert and Parse or the fields shift.
			if(State == 0)
			{
				user.Value1 = msg.ReadInt32();
			}
			
			_Users.Add(user);
		}
	}

	public override void OnComplete()
	{
		FriendManager.Instance.InputInfo(State, _Users);
	}
}
