/*
 * Logs in by sending login type, id, email, package name, version, signature and DataUtil.VERSION.
 * It reads the maximum character slots and a counted list of character records. It then gives
 * LoginManager the slot limit and one CSlotInfo per character.
 */
using System;
using System.Collections.Generic;


using Lidgren.Network;

public class GlobalLoginProtocol : GameProtocol
{
	public const Int32 PROTOCOL = 11;

	private Int32 _MaxSlot;

	private String _GuestID;

	private String _GuestEmail;

	private List<server.CharInfo> _CharsInfo;

	public GlobalLoginProtocol() : base(PROTOCOL, true)
	{
	}

	public Int32 LoginType
	{
		get;
		set;
	}

	public String ID
	{
		get;
		set;
	}

	public String Email
	{
		get;
		set;
	}

	public String PackageName
	{
		get;
		set;
	}

	public String Version
	{
		get;
		set;
	}

	public String Signature
	{
		get;
		set;
	}

	public Int32 CharCount
	{
		get;
		private set;
	}

	public Int32 Country
	{
		get;
		set;
	}

	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(LoginType);
		msg.Write(ID);
		msg.Write(Email);
		msg.Write(PackageName);
		msg.Write(Version);
		msg.Write(Signature);
		msg.Write(DataUtil.VERSION);
	}

	public override void Parse(NetIncomingMessage msg)
	{
		_MaxSlot = msg.ReadInt32();
		// CharCount sets both the list capacity and the loop bound. A count of 0 leads to an empty
		// list being handed to LoginManager.
		CharCount = msg.ReadInt32();
		_CharsInfo = new List<server.CharInfo>(CharCount);
		for (Int32 i = 0; i < CharCount; i++)
		{
			server.CharInfo charInfo = new server.CharInfo();
			msg.ReadAllProperties(charInfo);
			_CharsInfo.Add(charInfo);
		}
	}

	public override void OnComplete()
	{
		Singleton<LoginManager>.Instance.MaxSlot = _MaxSlot;
		List<CSlotInfo> list = new List<CSlotInfo>(_CharsInfo.Count);
		for (Int32 i = 0; i < _CharsInfo.Count; i++)
		{
			// Each slot is created with the character's CharIdx before the rest of its record is
			// copied in.
			CSlotInfo cslotInfo = new CSlotInfo(_CharsInfo[i].CharIdx);
			cslotInfo.ConvertFromServer(_CharsInfo[i]);
			list.Add(cslotInfo);
		}
		Singleton<LoginManager>.Instance.InputList(list);
	}
}
