/*
 * Builds the event reward table from data table 19 when the singleton is first created, grouping
 * rows by event type and completion condition. ConvertFromServer loads the server's day and reward
 * counters and sets a claimable flag per type. _PutReceive passes each flag to a notification
 * status through NOTI_EVENT_TYPE. ReceiveEventReward asks the server to claim a reward and, on
 * success, clears the flag and updates the matching counter or bitmask locally. SetEventNoti and
 * the Check methods raise badges for unclaimed rewards.
 */
using System;
using System.Collections.Generic;
using data;
using server;

public class CGameEventData
{
	/// <summary>
	/// Stays -1 until _LoadData assigns the row's condition.
	/// </summary>
	public int CompleteCondition { get; set; }
	public int Code;
	public List<CGameEventItem> Items = new List<CGameEventItem>();

	public CGameEventData()
	{
		CompleteCondition = -1;
	}
}

public class CGameEventItem
{
	public int Code { get; set; }
	public int Count { get; set; }

	public CGameEventItem()
	{

	}
}

/**
 * 10레벨마다 이벤트 보상
 * */
public class GameEventManager
{
	public const int TYPE_AMOUNT_10 = 0;
	public const int TYPE_DAILY = 1;
    public const int TYPE_LEVEL = 2;
	public const int TYPE_VIP_DISCOUNT = 3;
	public const int TYPE_BOSS_PET = 4;
	public const int TYPE_AMOUNT_30 = 5;
	public const int TYPE_AMOUNT_50 = 6;
	public const int TYPE_SECRET_NORMAL = 7;
	public const int TYPE_SECRET_SPECIAL = 8;
	public const int TYPE_SECRET_LUXURY = 9;
	public const int TYPE_LIMITED_COSTUME_NORMAL = 10;
	public const int TYPE_LIMITED_COSTUME_SPECIAL = 11;
	public const int TYPE_LIMITED_COSTUME_LUXURY = 12;
	public const int TYPE_GLOBAL_ATTEND = 13;
	
	Dictionary<int, List<CGameEventData>> _EventData;
	Dictionary<int, int> _MaxData;
	Dictionary<int, bool> _IsReceive;
	int _CashStoreCode;

    public List<CUserInfo> m_pRanks = new List<CUserInfo>();

	
	/// <summary>
	/// Indexed by event type 0 to 13 to give a notification status id. The -1 entries, for
	/// TYPE_VIP_DISCOUNT and TYPE_BOSS_PET, mean no status is changed. A type outside 0 to 13
	/// throws.
	/// </summary>
	private int[] NOTI_EVENT_TYPE = new int[]{
		12,
		13,
		14,
		-1,
		-1,
		18,
		19,
		20,
		21,
		22,
		23,
		24,
		25,
		26
	};

	private GameEventManager()
	{
		_LoadData();
	}
	
	private static GameEventManager _instance = null;
	
	public static GameEventManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new GameEventManager();
			}
			return _instance;
		}
	}
	
	void _LoadData()
	{
		_EventData = new Dictionary<int, List<CGameEventData>>();
		_MaxData = new Dictionary<int, int>();
		_IsReceive = new Dictionary<int, bool>();
		_EventData.Clear();
		int cnt = DataUtil.GetCount(19, 0);
		CGameEventData prev = null;
		// Rows are grouped in order. A new group starts when a type is first seen or when the
		// condition differs from the previous group's, so rows merge only when adjacent. Example:
		// rows (2, 10, a), (2, 10, b), (2, 20, c) give groups {10: a, b} and {20: c}, and
		// _MaxData[2] is 20.
		for (int i = 0; i < cnt; i++)
		{
			int type = DataUtil.GetInfo(19, 0, i, 0);
			if (!_EventData.ContainsKey(type))
			{
				_EventData.Add(type, new List<CGameEventData>());
				prev = null;
			}
			int comCond = DataUtil.GetInfo(19, 0, i, 1);
			if (prev == null || prev.CompleteCondition != comCond)
			{
				prev = new CGameEventData();
				prev.Code = Util.GetCode(19, 0, i);
				prev.CompleteCondition = comCond;
				_EventData[type].Add(prev);
				if (!_MaxData.ContainsKey(type))
				{
					_MaxData.Add(type, comCond);
				}
				else if (_MaxData[type] < comCond)
				{
					_MaxData[type] = comCond;
				}
			}
			CGameEventItem item = new CGameEventItem();
			item.Code = DataUtil.GetInfo(19, 0, i, 2);
			item.Count = DataUtil.GetInfo(19, 0, i, 3);
			prev.Items.Add(item);

		}
	}

	/// <summary>
	/// Returns null for a type with no rows, where GetDataCount returns 0.
	/// </summary>
	public List<CGameEventData> GetData(int type)
	{
		if (!_EventData.ContainsKey(type))
		{
			return null;
		}
		return _EventData[type];
	}

	public int GetDataCount(int type)
	{
		if (!_EventData.ContainsKey(type))
		{
			return 0;
		}
		return _EventData[type].Count;
	}

    /// <summary>
    /// 0 before LoadInfo, 1 while waiting and 2 after a successful reply. A failed reply leaves it
    /// at 1.
    /// </summary>
    public int Loaded { get; private set; }
    public int Today { get; private set; }
    public int LastReward { get; private set; }
    public int CurrentLevel { get; private set; }

    /// <summary>
    /// 캐쉬 구입으로 얻은 보상을 받았는지 여부
    /// </summary>
    public bool IsAmount { get; set; }

	/// <summary>
	/// 오늘 저장한 보스펫 보상 수
	/// </summary>
	public int BossPetToday { get; set; }

	/// <summary>
	/// 보스펫 보상 정보
	/// </summary>
	public int BossPetLastReward { get; set; }

	/// <summary>
	/// amount 30에서 얻은 보상을 받았는지 여부
	/// </summary>
	public bool IsAmount2 { get; set; }

	/// <summary>
	/// amount 50에서 얻은 보상을 받았는지 여부
	/// </summary>
	public bool IsAmount3 { get; set; }
	
	public int SecretToday1 { get; set; }
	public int SecretLastReward1 { get; set; }
	public int SecretToday2 { get; set; }
	public int SecretLastReward2 { get; set; }
	public int SecretToday3 { get; set; }
	public int SecretLastReward3 { get; set; }
	
	public int LimitedToday1 { get; set; }
	public int LimitedLastReward1 { get; set; }
	public int LimitedToday2 { get; set; }
	public int LimitedLastReward2 { get; set; }
	public int LimitedToday3 { get; set; }
	public int LimitedLastReward3 { get; set; }

	public int GlobalToday { get; private set; }
	public int GlobalReward { get; private set; }

    public int LoadedRank { get; set; }

    public void Initilize()
    {
        Loaded = 0;
    }

    public void LoadInfo()
    {
        Loaded = 1;
        GameEventInfoProtocol protocol = (GameEventInfoProtocol)ProtocolFactory.Create(149);
        protocol.SetListener(delegate
        {
            if (protocol.Result == 0)
            {
                Loaded = 2;
                Singleton<SceneController>.Instance.RefreshView();
            }
        });

        Singleton<GameNetwork>.Instance.SendProtocol(protocol);
    }

    public void ConvertFromServer(server.Reward eventItem)
    {
        Today = eventItem.Today;
        LastReward = eventItem.LastReward;
        CurrentLevel = eventItem.Lev;
        IsAmount = eventItem.IsAmount == 1;
        _PutReceive(TYPE_AMOUNT_10, eventItem.IsAmountReward == 1);
		BossPetToday = eventItem.BossPetToday;
		BossPetLastReward = eventItem.BossPetLastReward;
		// Boss pet, secret shop and limited costume rewards are claimable while the day counter
		// differs from the last claimed one. Claiming copies the day into the last-reward field.
		_PutReceive(TYPE_BOSS_PET, BossPetToday != BossPetLastReward);
		IsAmount2 = eventItem.IsAmount2 == 1;
		_PutReceive(TYPE_AMOUNT_30, eventItem.IsAmountReward2 == 1);
		IsAmount3 = eventItem.IsAmount3 == 1;
		_PutReceive(TYPE_AMOUNT_50, eventItem.IsAmountReward3 == 1);
		
		SecretToday1 = eventItem.SecretToday1;
		SecretLastReward1 = eventItem.SecretLastReward1;
		_PutReceive(TYPE_SECRET_NORMAL, SecretToday1 != SecretLastReward1);
		SecretToday2 = eventItem.SecretToday2;
		SecretLastReward2 = eventItem.SecretLastReward2;
		_PutReceive(TYPE_SECRET_SPECIAL, SecretToday2 != SecretLastReward2);
		SecretToday3 = eventItem.SecretToday3;
		SecretLastReward3 = eventItem.SecretLastReward3;
		_PutReceive(TYPE_SECRET_LUXURY, SecretToday3 != SecretLastReward3);
		
		LimitedToday1 = eventItem.LimitedToday1;
		LimitedLastReward1 = eventItem.LimitedLastReward1;
		_PutReceive(TYPE_LIMITED_COSTUME_NORMAL, LimitedToday1 != LimitedLastReward1);
		LimitedToday2 = eventItem.LimitedToday2;
		LimitedLastReward2 = eventItem.LimitedLastReward2;
		_PutReceive(TYPE_LIMITED_COSTUME_SPECIAL, LimitedToday2 != LimitedLastReward2);
		LimitedToday3 = eventItem.LimitedToday3;
		LimitedLastReward3 = eventItem.LimitedLastReward3;
		_PutReceive(TYPE_LIMITED_COSTUME_LUXURY, LimitedToday3 != LimitedLastReward3);

		// GlobalToday is stored 10 above the server value and used directly as a bit index into
		// GlobalReward. For example, server value 3 checks bit 13.
		GlobalToday = eventItem.GlobalToday + 10;
		GlobalReward = eventItem.GlobalReward;

	}

    public void SetEventNoti()
    {
        bool IsVip = PaymentManager.m_pVipInfo.nPresent == 1;

        // LastReward is a bitmask of claimed days. Bit Today is today's reward, and VIP players
        // also have bit Today - 1 checked. Example: Today 5 and LastReward 0b11111 leave bit 5
        // clear, so status 13 is raised. Both checks only ever pass true.
        if (IsVip && (LastReward >> (Today - 1)) % 2 == 0)
        {
            NotificationManager.ChangeStatus(13, true);
        }

        if ((LastReward >> Today) % 2 == 0)
        {
            NotificationManager.ChangeStatus(13, true);
        }

        CheckEventLevel();
		CheckEventBossPet();
		CheckEventSecretShop();
		CheckEventLimitedCostume();
		CheckEventGlobalAttend();
    }

    public void CheckEventLevel()
    {
        // Requires TYPE_LEVEL rows in the table, since GetData returns null otherwise.
        List<CGameEventData> list = GetData(TYPE_LEVEL);
        int level = GameGlobal.m_pSlotInfo.prLevel.GetValue();

        // Conditions at or below CurrentLevel are already claimed. The first condition the
        // player's level has reached raises status 14. Example: CurrentLevel 20, level 35 and
        // conditions 10, 20, 30, 40 stop at 30.
        for (int i = 0; i < list.Count; i++)
        {
            int compareLevel = list[i].CompleteCondition;

            if (compareLevel <= CurrentLevel)
            {
                continue;
            }

            if (compareLevel <= level)
            {
                NotificationManager.ChangeStatus(14, true);
                return;
            }
        }
    }

    /// <summary>
    /// cashCode로 구입한 상점의 타입을 찾아서 저장
    /// </summary>
    public void SetAmount(int cashCode)
	{
		// Column 2 of the cash item's data picks the amount event. Values other than 10, 30 and 50
		// change nothing.
		int type = DataUtil.GetInfo(cashCode, 2);
		
		if(type == 10)
		{
			IsAmount = true;
			_PutReceive(TYPE_AMOUNT_10, IsAmount);
		}
		else if(type == 30)
		{
			IsAmount2 = true;
			_PutReceive(TYPE_AMOUNT_30, true);
		}
		else if(type == 50)
		{
			IsAmount3 = true;
			_PutReceive(TYPE_AMOUNT_50, true);
		}
    }


    public bool IsReceive(int type)
    {
        // Types the server never reported count as not claimable.
        if (!_IsReceive.ContainsKey(type))
        {
            return false;
        }
        return _IsReceive[type];
    }

    void _PutReceive(int type, bool isReceive)
    {
        if (_IsReceive.ContainsKey(type))
        {
            _IsReceive[type] = isReceive;
        }
        else
        {
            _IsReceive.Add(type, isReceive);
        }
        // The flag's value is passed to the type's notification status whenever it is stored.
        int noti = NOTI_EVENT_TYPE[type];
        if (noti < 0)
        {
            return;
        }
        NotificationManager.ChangeStatus(noti, isReceive);
    }

    public void ReceiveEventReward(int type, int code, int index = -1)
    {
        ReceiveGameEventProtocol protocol = (ReceiveGameEventProtocol)ProtocolFactory.Create(150);
        protocol.Type = type;
        protocol.Code = code;
        protocol.Index = index;
        protocol.SetListener(delegate
        {
            // State changes only on Result 0; a failed claim leaves flags and counters as they
            // were.
            if (protocol.Result == 0)
            {
                // 성공
                _PutReceive(type, false);

                switch (type)
                {
                    case TYPE_DAILY:
                        // 보상 받음
                        if (index == 0)
                        {
                            // Index 0 claims bit Today and index 1 claims bit Today - 1, the same
                            // two bits SetEventNoti tests.
                            LastReward |= 1 << (Today % 32);
                        }
                        else if (index == 1)
                        {
                            LastReward |= 1 << ((Today - 1) % 32);
                        }
                        break;
                    case TYPE_LEVEL:
                        // CurrentLevel becomes column 1 of the claimed code, which CheckEventLevel
                        // then uses as its floor.
                        CurrentLevel = DataUtil.GetInfo(code, 1);
                        break;
                    case TYPE_BOSS_PET:
                        BossPetLastReward = BossPetToday;
                        break;
					case TYPE_SECRET_NORMAL:
						SecretLastReward1 = SecretToday1;
						break;
					case TYPE_SECRET_SPECIAL:
						SecretLastReward2 = SecretToday2;
						break;
					case TYPE_SECRET_LUXURY:
						SecretLastReward3 = SecretToday3;
						break;
					case TYPE_LIMITED_COSTUME_NORMAL:
						LimitedLastReward1 = LimitedToday1;
						break;
					case TYPE_LIMITED_COSTUME_SPECIAL:
						LimitedLastReward2 = LimitedToday2;
						break;
					case TYPE_LIMITED_COSTUME_LUXURY:
						LimitedLastReward3 = LimitedToday3;
						break;
					case TYPE_GLOBAL_ATTEND:
						GlobalReward |= 1 << (GlobalToday % 32);
						break;
                }
                Singleton<SceneController>.Instance.RefreshView();
                Singleton<ToastManager>.Instance.ShowMessage(47);

                // Status 3 is raised after every successful claim, whatever the type.
                NotificationManager.ChangeStatus(3, true); // 상위 단게
            }
        });

        Singleton<GameNetwork>.Instance.SendProtocol(protocol);
    }

    /// <summary>
    /// 서버에 랭킹 정보를 요청한다.
    /// </summary>
    public void LoadRank()
    {
        LoadedRank = 1;
        // Cleared before the request, so no old ranks remain while LoadedRank is 1.
        m_pRanks.Clear();
        EventUserRankListProtocol protocol = (EventUserRankListProtocol)ProtocolFactory.Create(183);
        protocol.SetListener(delegate
        {
            LoadedRank = 2;
            Singleton<SceneController>.Instance.RefreshView();
        });
        Singleton<GameNetwork>.Instance.SendProtocol(protocol);
    }

    /// <summary>
    /// 받아온 랭킹 정보를 저장한다.
    /// </summary>
    public void ChangeRankInfo(List<CUserInfo> users)
    {
        m_pRanks.Clear();

        if (users == null || users.Count == 0)
        {
            return;
        }

        m_pRanks.AddRange(users);
    }
	
	public void CheckEventBossPet()
	{
	}

	/// <summary>
	/// Marks the boss pet reward as claimed locally without a server request, matching the success
	/// branch of ReceiveEventReward.
	/// </summary>
	public void SetBossPetReward()
	{
		_PutReceive(TYPE_BOSS_PET, false);
		BossPetLastReward = BossPetToday;
	}
	
	public void CheckEventSecretShop()
	{
		// Raises statuses 20 to 22, the same ids NOTI_EVENT_TYPE gives the three secret types.
		if(SecretToday1 != SecretLastReward1)
		{
			NotificationManager.ChangeStatus(20, true);
		}
		if(SecretToday2 != SecretLastReward2)
		{
			NotificationManager.ChangeStatus(21, true);
		}
		if(SecretToday3 != SecretLastReward3)
		{
			NotificationManager.ChangeStatus(22, true);
		}
	}

	public void SetSecretShopReward(int cashCode)
	{
		int type = DataUtil.GetInfo(cashCode, 2);
		// Column 2 of the cash item's data picks the tier: 1 or 6 is normal, 2 or 12 special, 4 or
		// 24 luxury. Other values change nothing.
		if (type == 1 || type == 6)
		{
			_PutReceive(TYPE_SECRET_NORMAL, false);
			SecretLastReward1 = SecretToday1;
		}
		else if (type == 2 || type == 12)
		{
			_PutReceive(TYPE_SECRET_SPECIAL, false);
			SecretLastReward2 = SecretToday2;
		}
		else if (type == 4 || type == 24)
		{
			_PutReceive(TYPE_SECRET_LUXURY, false);
			SecretLastReward3 = SecretToday3;
		}

	}
	
	public void CheckEventLimitedCostume()
	{
		// Statuses 23 to 25 match the three limited costume types in NOTI_EVENT_TYPE.
		if(LimitedToday1 != LimitedLastReward1)
		{
			NotificationManager.ChangeStatus(23, true);
		}
		if(LimitedToday2 != LimitedLastReward2)
		{
			NotificationManager.ChangeStatus(24, true);
		}
		if(LimitedToday3 != LimitedLastReward3)
		{
			NotificationManager.ChangeStatus(25, true);
		}
	}

	public void SetLimitedCostumeReward(int cashCode)
	{
		int type = DataUtil.GetInfo(cashCode, 2);
		// Uses the same column and tier values as SetSecretShopReward, applied to the limited
		// costume counters.
		if (type == 1 || type == 6)
		{
			_PutReceive(TYPE_LIMITED_COSTUME_NORMAL, false);
			LimitedLastReward1 = LimitedToday1;
		}
		else if (type == 2 || type == 12)
		{
			_PutReceive(TYPE_LIMITED_COSTUME_SPECIAL, false);
			LimitedLastReward2 = LimitedToday2;
		}
		else if (type == 4 || type == 24)
		{
			_PutReceive(TYPE_LIMITED_COSTUME_LUXURY, false);
			LimitedLastReward3 = LimitedToday3;
		}
	}

	public void CheckEventGlobalAttend()
	{
		// Raises status 26 only while GlobalToday is at most 21 and today's bit in GlobalReward is
		// clear. After the +10 offset, that means a server day of 11 or less.
		if (GlobalToday <= 21 && (GlobalReward >> GlobalToday) % 2 == 0)
		{
			NotificationManager.ChangeStatus(26, true);
		}
	}
}
