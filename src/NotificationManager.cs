/// <summary>
/// Holds one static on or off flag per notification type plus a shared changed flag. Initialize
/// must run first, creating flags 0 to 31 all false; until then ChangeStatus ignores every type and
/// GetStatus returns false. Any accepted ChangeStatus sets the changed flag, which stays set until
/// a caller clears it with SetChange(false) after reading GetChange.
/// </summary>
public class NotificationManager : Singleton<NotificationManager> {
	public const int TYPE_INFO_STAT = 0;
	public const int TYPE_FULL_ITEM_INVEN = 1;
	public const int TYPE_FULL_PET_INVEN = 2;
	public const int TYPE_NEW_POST	= 3;
	public const int TYPE_EXPIRATION_ITEM = 4;
	public const int TYPE_RECOMMEND_EQUIP = 5;
	public const int TYPE_DAILY_ACHIEVE = 6;
	public const int TYPE_WEEKLY_ACHIEVE = 7;
	public const int TYPE_MONTHLY_ACHIEVE = 8;
	public const int TYPE_HONOR_ACHIEVE = 9;
	public const int TYPE_EVENT_MISSION	= 10;
	public const int TYPE_VIP_MENU	= 11;
	public const int TYPE_EVENT_AMOUNT_10	= 12;
	public const int TYPE_EVENT_DAILY		= 13;
	public const int TYPE_EVENT_LEVEL	= 14;
	public const int TYPE_PET_BONUS		= 15;
	public const int TYPE_EVENT_BOSS_PET = 16;
	public const int TYPE_SPECIAL_STORE		= 17;
	public const int TYPE_EVENT_AMOUNT_30	= 18;
	public const int TYPE_EVENT_AMOUNT_50	= 19;
	public const int TYPE_EVENT_SECRET_NORMAL	= 20;
	public const int TYPE_EVENT_SECRET_SPECIAL	= 21;
	public const int TYPE_EVENT_SECRET_LUXURY	= 22;
	public const int TYPE_EVENT_LIMITED_COSTUME_NORMAL	= 23;
	public const int TYPE_EVENT_LIMITED_COSTUME_SPECIAL	= 24;
	public const int TYPE_EVENT_LIMITED_COSTUME_LUXURY	= 25;
	public const int TYPE_EVENT_GLOBAL_ATTEND = 26;
	public const int TYPE_INVEN_FOODS = 27;
	public const int TYPE_EVENT_RULLET = 28;
	public const int TYPE_WEEKLY_BOSS_RANKING = 29;
	public const int TYPE_FRIEND_RECOMMAND = 30;
	public const int TYPE_SHORTCUT_BUTTON = 31;
	/// <summary>
	/// Number of flags Initialize creates; a TYPE_ value at or above it is ignored by ChangeStatus
	/// and read as false by GetStatus.
	/// </summary>
	public const int MAX_TYPE_COUNT = 32;

	// 메뉴에서 쓰는 이름 (같은 TYPE_ 값)
	public const int ID_RECOMMENDEQUIPS = TYPE_RECOMMEND_EQUIP;
	public const int NOTI_INVEN_PET = TYPE_FULL_PET_INVEN;
	public const int NOTI_INVEN_FOODS = TYPE_INVEN_FOODS;
	public const int NOTI_TYPE_POST = TYPE_NEW_POST;
	public const int NOTI_TYPE_MISSION_DAY = TYPE_DAILY_ACHIEVE;
	public const int NOTI_TYPE_MISSION_WEK = TYPE_WEEKLY_ACHIEVE;
	public const int NOTI_TYPE_MISSION_MON = TYPE_MONTHLY_ACHIEVE;
	public const int NOTI_TYPE_ACHIEVE = TYPE_HONOR_ACHIEVE;
	public const int NOTI_TYPE_MISSION_EVE = TYPE_EVENT_MISSION;
	public const int NOTI_TYPE_EVENT_REWARD = TYPE_EVENT_DAILY;
	public const int NOTI_TYPE_LEVELUP_EVENT = TYPE_EVENT_LEVEL;
	public const int NOTI_TYPE_LAUNCHING_EVENT1 = TYPE_EVENT_AMOUNT_10;
	public const int NOTI_TYPE_LAUNCHING_EVENT2 = TYPE_EVENT_AMOUNT_30;
	public const int NOTI_TYPE_LAUNCHING_EVENT3 = TYPE_EVENT_AMOUNT_50;
	public const int NOTI_TYPE_LAUNCHING_EVENT4 = TYPE_EVENT_BOSS_PET;
	public const int NOTI_TYPE_EVENT_RULLET = TYPE_EVENT_RULLET;
	public const int NOTI_TYPE_WEEKLY_BOSS_RANKING = TYPE_WEEKLY_BOSS_RANKING;
	public const int NOTI_TYPE_FRIEND_RECOMMAND = TYPE_FRIEND_RECOMMAND;
	
	/// <summary>
	/// Static, so every caller shares the same flags, and Initialize resets all of them.
	/// </summary>
	private static System.Collections.Generic.Dictionary<int, bool> _StatusData = new System.Collections.Generic.Dictionary<int, bool>();
	
	/// <summary>
	/// Set by every accepted ChangeStatus even when the value did not change, so pollers also see a
	/// repeated true as a change.
	/// </summary>
	private static bool _IsChange = false;

	private NotificationManager () {
	}

	public static void Initialize () {
		_StatusData.Clear();
		
		// Keys run 0 to MAX_TYPE_COUNT - 1, matching the TYPE_ constants.
		for ( int i = 0; i < MAX_TYPE_COUNT; i++ ) {
			_StatusData.Add(i, false);
		}
	}

	/// <summary>
	/// Unknown types read as false.
	/// </summary>
	public static bool GetStatus ( int type ) {
		if ( !_StatusData.ContainsKey(type) ) {
			return false;
		}
		
		return _StatusData[type];
	}

	/// <summary>
	/// Types outside the initialized range are dropped without setting the changed flag.
	/// </summary>
	public static void ChangeStatus ( int type, bool status ) {
		if ( !_StatusData.ContainsKey(type) ) {
			return;
		}
		
		_StatusData[type] = status;
		_IsChange = true;
	}

	public static void SetChange ( bool change ) {
		_IsChange = change;
	}

	public static bool GetChange () {
		return _IsChange;
	}
}
