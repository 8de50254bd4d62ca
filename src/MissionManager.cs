/// <summary>
/// Tracks mission progress on the client and reports changes to the server in batches.
/// ConvertFromServer rebuilds every list from server data, filing each mission into one category
/// list by Util.GetType and into _MissionsForType by DataUtil.GetInfo field 1, so both views share
/// the same CMissionInfo objects. Game code reports events through AddMission, ApplyMission or
/// ApplyMaxMission with a TYPE_ key. Each changed mission is queued once and flushed by a coroutine
/// that runs while the object is active. Reaching a mission's target raises a NotificationManager
/// flag, and reward replies come back through ReceiveReward and ReceivedMission.
/// </summary>
public class MissionManager : Singleton<MissionManager> {
	public const int TYPE_KILL_NORMAL_MONSTER = 1;
	public const int TYPE_KILL_BOSS_MONSTER	= 2;
	public const int TYPE_ENCHANT_EQUIP = 3;
	public const int TYPE_ENCHANT_PET = 4;
	public const int TYPE_USE_POTION = 5;
	public const int TYPE_USE_SEED = 6;
	public const int TYPE_USE_GOLD = 7;
	public const int TYPE_ENTER_TIME_DUNGEON = 8;
	public const int TYPE_QUEST_COMPLETE = 9;
	public const int TYPE_LOTTERY_EQUIP = 10;
	public const int TYPE_LOTTERY_PET = 11;
	public const int TYPE_PET_COLLECT = 12;
	public const int TYPE_COMPOSE_EQUIP = 13;
	public const int TYPE_USE_PURE_ENGINE = 14;
	public const int TYPE_MAX_COMBO = 15;
	public const int TYPE_WIN_PVP = 16;
	public const int TYPE_TRANSCEND_EQUIP = 17;
	public const int TYPE_TRANSCEND_PET = 18;
	public const int TYPE_CHAPTER_CLEAR = 19;
	public const int TYPE_COMPLETE_INFINITE = 20;
	public const int TYPE_CHEERUP_FRIEND = 21;
	public const int TYPE_GREETING_FRIEND = 22;
	public const int TYPE_LEVELUP = 23;
	public const int TYPE_ENTER_PETISLAND = 24;
	public const int TYPE_COMPLETE_EVENT_MISSION = 25;
	public const int TYPE_COMPOSE_PET	= 26;
	public const int TYPE_ENCHANT_WEAPON = 27;
	public const int TYPE_BUY_GOLD		= 28;
	public const int TYPE_LOTTERY_TRESURE = 29;
	public const int TYPE_CONNECT_LUNCH	= 30;
	public const int TYPE_HELLO_CHAT	= 31;
	public const int TYPE_ENTER_PETBATTLE = 32;
	public const int TYPE_ENTER_PVP		= 33;
	public const int TYPE_ALL_DAILY_MISSION = 34;
	public const int TYPE_ALL_WEEK_MISSION = 35;
	public const int TYPE_COMPOSE_PET_6 = 36;
	public const int TYPE_LOTTERY_EQUIP_5 = 37;
	public const int TYPE_COMPLETE_DAILY_MISSION = 38;
	public const int TYPE_COMPLETE_WEEK_MISSION	= 39;
	public const int TYPE_COMPLETE_MONTH_MISSION = 40;

	public const int FACE_NUMBER	= 66;

	public const int CHECK_TIME = 1;

	/// <summary>
	/// Missions whose counts changed and are waiting to be sent; the Contains checks before each
	/// Enqueue keep at most one entry per mission until the next flush.
	/// </summary>
	private Lidgren.Network.NetQueue<CMissionInfo> _SendQueue = new Lidgren.Network.NetQueue<CMissionInfo>();

	public System.Collections.Generic.List<CMissionInfo> DailyItems { get; private set; }
	public System.Collections.Generic.List<CMissionInfo> WeekItems { get; private set; }
	public System.Collections.Generic.List<CMissionInfo> MonthItems { get; private set; }
	public System.Collections.Generic.List<CMissionInfo> EventItems { get; private set; }
	public System.Collections.Generic.List<CMissionInfo> HonorItems { get; private set; }

	/// <summary>
	/// Maps a TYPE_ key to every mission counting that event; a key with no missions is absent, so
	/// the update methods return early for it.
	/// </summary>
	public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<CMissionInfo>> _MissionsForType { get; private set; }

	private bool _IsCheck;

	protected MissionManager () {
		DailyItems = new System.Collections.Generic.List<CMissionInfo>();
		WeekItems = new System.Collections.Generic.List<CMissionInfo>();
		MonthItems = new System.Collections.Generic.List<CMissionInfo>();
		EventItems = new System.Collections.Generic.List<CMissionInfo>();
		HonorItems = new System.Collections.Generic.List<CMissionInfo>();
		_MissionsForType = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<CMissionInfo>>();

		_IsCheck = false;
	}

	public void Enable () {
		gameObject.SetActive(true);
	}
	public void Disable () {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Starts a fresh flush loop each time the object becomes active, so Disable followed by Enable
	/// resumes sending whatever stayed queued.
	/// </summary>
	void OnEnable () {
		_IsCheck = true;
		StartCoroutine(_OnProcess());
	}

	void OnDisable () {
		_IsCheck = false;
	}

	/// <summary>
	/// Once per GameGlobal.MissionSecond wait, packs every queued mission into one update protocol
	/// and sends it; nothing is sent while the queue is empty.
	/// </summary>
	private System.Collections.IEnumerator _OnProcess () {
		while ( _IsCheck ) {
			int count = _SendQueue.Count;
			if ( count > 0 ) {
				UpdateMissionProtocol protocol = ProtocolFactory.Create(166) as UpdateMissionProtocol;
				for ( int i = 0; i < count; i++ ) {
					CMissionInfo info = _SendQueue.Dequeue();
					protocol.InputData(info);
				}
				
				GameNetwork.Instance.SendProtocol(protocol);
			}
			yield return GameGlobal.MissionSecond;
		}
	}

	/// <summary>
	/// Adds count to the progress of every unrewarded mission of this type, and ignores zero or
	/// negative counts. With send false the local value still changes and the notification check
	/// still runs, but the mission is not queued.
	/// </summary>
	public void AddMission ( int type, int count = 1, bool send = true ) {
		if ( !_MissionsForType.ContainsKey(type) || count <= 0 ) {
			return;
		}
		int max = _MissionsForType[type].Count;
		for ( int i = 0; i < max; i++ ) {
			CMissionInfo info = _MissionsForType[type][i];
			// 이미 보상을 받았으면 리턴
			if ( info.IsReward ) {
				continue;
			}
			info.prCount.AddValue(count);
			// 요청 보내기.
			if ( !_SendQueue.Contains(info) && send ) {
				_SendQueue.Enqueue(info);
			}

			_CheckNewNoti(info);
		}
	}

	/// <summary>
	/// Overwrites progress with an absolute value.
	/// </summary>
	public void ApplyMission ( int type, int count ) {
		if ( !_MissionsForType.ContainsKey(type) ) {
			return;
		}
		int max = _MissionsForType[type].Count;
		for ( int i = 0; i < max; i++ ) {
			CMissionInfo info = _MissionsForType[type][i];
			// 이미 보상을 받았으면 리턴
			if ( info.IsReward ) {
				continue;
			}
			// 값이 다르면.
			int  check = info.prCount.GetValue();
			// A mission already holding exactly this value is skipped, so repeating a call with
			// the same number queues nothing.
			if ( check == count ) {
				continue;
			}
			info.prCount.SetValue(count);
			// 요청 보내기.
			if ( !_SendQueue.Contains(info) ) {
				_SendQueue.Enqueue(info);
			}

			_CheckNewNoti(info);
		}
	}

	/// <summary>
	/// Like ApplyMission but only raises progress: with a stored 7, a call with 5 or 7 is skipped,
	/// and a call with 9 sets 9 and queues the mission.
	/// </summary>
	public void ApplyMaxMission ( int type, int count ) {
		if ( !_MissionsForType.ContainsKey(type) ) {
			return;
		}
		int max = _MissionsForType[type].Count;
		for ( int i = 0; i < max; i++ ) {
			CMissionInfo info = _MissionsForType[type][i];
			// 이미 보상을 받았으면 리턴
			if ( info.IsReward ) {
				continue;
			}
			int  check = info.prCount.GetValue();
			if ( check >= count ) {
				continue;
			}
			info.prCount.SetValue(count);
			// 요청 보내기.
			if ( !_SendQueue.Contains(info) ) {
				_SendQueue.Enqueue(info);
			}

			_CheckNewNoti(info);
		}
	}

	/// <summary>
	/// Raises the category's notification flag once progress reaches DataUtil.GetInfo field 2 and
	/// the reward is not taken. The category comes from Util.GetType with the same 0 to 4 mapping
	/// as ConvertFromServer, and this method only ever sets flags to true.
	/// </summary>
	private void _CheckNewNoti ( CMissionInfo info ) {
		int maxOut = DataUtil.GetInfo(info.Code, 2);
		if ( !info.IsReward && info.prCount.GetValue() >= maxOut ) {
			int type = Util.GetType(info.Code);
			switch ( type ) {
			case 0:		NotificationManager.ChangeStatus(NotificationManager.TYPE_EVENT_MISSION, true); break;
			case 1:		NotificationManager.ChangeStatus(NotificationManager.TYPE_DAILY_ACHIEVE, true); break;
			case 2:		NotificationManager.ChangeStatus(NotificationManager.TYPE_WEEKLY_ACHIEVE, true); break;
			case 3: 	NotificationManager.ChangeStatus(NotificationManager.TYPE_MONTHLY_ACHIEVE, true); break;
			case 4:		NotificationManager.ChangeStatus(NotificationManager.TYPE_HONOR_ACHIEVE, true); break;
			}
		}
	}

	/// <summary>
	/// Asks the server to grant one mission's reward. On a zero result the listener shows a toast,
	/// raises TYPE_NEW_POST and refreshes the view; it does not touch the CMissionInfo itself.
	/// </summary>
	public void ReceiveReward ( CMissionInfo info ) {
		RewardMissionProtocol protocol = ProtocolFactory.Create(167) as RewardMissionProtocol;
		protocol.Code = info.Code;
		protocol.SetListener(
			() => {
				if ( protocol.Result == 0 ) {
					ToastManager.Instance.ShowMessage(47);
					NotificationManager.ChangeStatus(NotificationManager.TYPE_NEW_POST, true);
					SceneController.Instance.RefreshView();
				}
			}
		);
		GameNetwork.Instance.SendProtocol(protocol);
	}

	/// <summary>
	/// Advances a mission after its reward, finding the list by field 1 of the old code.
	/// </summary>
	public void ReceivedMission ( int code, int nextCode = 0 ) {
		int type = DataUtil.GetInfo(code, 1);
		if ( !_MissionsForType.ContainsKey(type) ) {
			return;
		}
		int max = _MissionsForType[type].Count;
		for ( int i = 0; i < max; i++ ) {
			CMissionInfo info = _MissionsForType[type][i];
			if ( info.Code != code ) {
				continue;
			}
			// 마지막 단계.
			if ( nextCode == 0 ) {
				info.IsReward = true;
			} else {
				// Otherwise the mission takes nextCode as its new step and becomes countable
				// again, keeping its current progress and its place in the same type list; with
				// nextCode 0 every update method skips it from then on.
				info.IsReward = false;
				info.Code = nextCode;
			}
		}
	}

	/// <summary>
	/// Replaces all local mission state with the server's list; a null or empty list leaves every
	/// collection empty.
	/// </summary>
	public void ConvertFromServer ( System.Collections.Generic.Dictionary<int, server.Mission> missionList ) {
		
		DailyItems.Clear();
		WeekItems.Clear();
		MonthItems.Clear();
		EventItems.Clear();
		HonorItems.Clear();
		_MissionsForType.Clear();

		if ( missionList == null || missionList.Count == 0 ) {
			return;
		}

		foreach ( System.Collections.Generic.KeyValuePair<int, server.Mission> list in missionList ) {
			CMissionInfo info = new CMissionInfo();
			info.ConvertFromServer(list.Value);			
			int type = Util.GetType(info.Code);
			int check = DataUtil.GetInfo(info.Code, 1);
			// Codes whose Util.GetType falls outside 0 to 4 are kept only in _MissionsForType.
			switch ( type ) {
			case 1:		DailyItems.Add(info); break;
			case 2:		WeekItems.Add(info); break;
			case 3: 	MonthItems.Add(info); break;
			case 0:		EventItems.Add(info); break;
			case 4:		HonorItems.Add(info); break;
			}

			if ( !_MissionsForType.ContainsKey(check) ) {
				_MissionsForType.Add(check, new System.Collections.Generic.List<CMissionInfo>());
			}
			_MissionsForType[check].Add(info);
			_CheckNewNoti(info);
		}
	}
}
