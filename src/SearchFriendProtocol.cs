/*
 * Sends a name to look up and reads one user record in the same field order as a friend list
 * entry, passing it to the friend manager under list state 2.
 */
using System;
using Lidgren.Network;

public class SearchFriendProtocol : GameProtocol
{
	public const int PROTOCOL	= 107;

	private CUserInfo _User;

	public SearchFriendProtocol() : base(PROTOCOL, true)
	{
		
	}

	public string Name {get;set; }

	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(Name);
	}
	
	public override void Parse(NetIncomingMessage msg)
	{
		_User = new CUserInfo();
		_User.DBID = msg.ReadInt64();
		_User.Name = msg.ReadString();
		_User.Connect = Util.ConvertConnectTime(msg.ReadInt32());
		_User.Level = msg.ReadInt32();
		_User.Class = msg.ReadInt32();
		_User.Attack = msg.ReadInt32();
		_User.Defence = msg.ReadInt32();
		_User.Flag = msg.ReadInt32();
		_User.PvpGrade = msg.ReadInt32();
		_User.PetBattleGrade = msg.ReadInt32();
	}

	public override void OnComplete()
	{
		FriendManager.Instance.InputInfo(2, _User);
	}
}
