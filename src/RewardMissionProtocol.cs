/*
 * Claims a mission reward by code. The reply has a body, a next code, only when Util.GetType of
 * the code is 4. OnComplete marks the mission as received, and depending on that type and on
 * DataUtil.GetInfo(Code, 6), adds progress to another mission.
 */
using System;


using Lidgren.Network;

public class RewardMissionProtocol : GameProtocol
{
	public const Int32 PROTOCOL = 167;

	public RewardMissionProtocol() : base(PROTOCOL, true)
	{
	}

	public Int32 Code
	{
		get;
		set;
	}

	private Int32 _NextCode
	{
		get;
		set;
	}

	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(Code);
	}

	public override void Parse(NetIncomingMessage msg)
	{
		// Parse and OnComplete both derive the type from Code, so Code must stay unchanged between
		// sending and the reply.
		Int32 type = Util.GetType(Code);
		if (type == 4)
		{
			_NextCode = msg.ReadInt32();
		}
	}

	public override void OnComplete()
	{
		Int32 _type = Util.GetType(Code);
		Int32 _info = DataUtil.GetInfo(Code, 6);
		switch (_type)
		{
		case 0:
			Singleton<MissionManager>.Instance.ReceivedMission(Code, 0);
			Singleton<MissionManager>.Instance.AddMission(25, 1, false);
			break;
		case 1:
			Singleton<MissionManager>.Instance.ReceivedMission(Code, 0);
			if (_info == 0)
			{
				Singleton<MissionManager>.Instance.AddMission(38, 1, false);
			}
			else
			{
				Singleton<MissionManager>.Instance.AddMission(34, 1, false);
			}
			break;
		case 2:
			Singleton<MissionManager>.Instance.ReceivedMission(Code, 0);
			if (_info == 0)
			{
				Singleton<MissionManager>.Instance.AddMission(39, 1, false);
			}
			else
			{
				Singleton<MissionManager>.Instance.AddMission(35, 1, false);
			}
			break;
		case 3:
			Singleton<MissionManager>.Instance.ReceivedMission(Code, 0);
			if (_info == 0)
			{
				Singleton<MissionManager>.Instance.AddMission(40, 1, false);
			}
			break;
		// Only type 4 passes a next code; the other types pass 0, and types outside 0 to 4 do
		// nothing.
		case 4:
			Singleton<MissionManager>.Instance.ReceivedMission(Code, _NextCode);
			break;
		}
	}
}
