/// <summary>
/// Builds VIP level tables from the DataUtil entries reached through Util.GetCode(32, n, i) and
/// applies benefits when a purchase raises the level. Initialize must run before the other methods:
/// it groups benefit, first-reward and daily-reward codes by level and collects the payment
/// thresholds. AddPaymentLevel adds a purchase to the total and climbs levels while the total
/// reaches the next threshold. It applies each new level's benefits to the shared static m_pVipInfo
/// and records a first purchase.
/// </summary>
public class PaymentManager {
	public const int TYPE_MOVE_SCROLL			= 1;
	public const int TYPE_PVP_EXPAND			= 2;
	public const int TYPE_PETBATTLE_EXPAND		= 3;
	public const int TYPE_BOSS_DUNGEON_FREE		= 4;
	public const int TYPE_PRESENT_CHECK			= 5;
	public const int TYPE_SEEDSHOP_DISCOUNT		= 6;
	public const int TYPE_EVENT_DUNGEON_FREE	= 8;
	public const int TYPE_ANCIENT_FREE			= 9;
	public const int TYPE_GOLD_DROP				= 10;
	public const int TYPE_SKILL_COOLTIME		= 11;
	public const int TYPE_TIME_DUNGEON_FREE		= 12;
	public const int TYPE_INFINITE_FREE			= 14;
	public const int TYPE_PVP_TIME				= 15;
	public const int TYPE_PETBATTLE_TIME		= 16;
	public const int TYPE_PETISLAND_REWARD		= 17;
	public const int TYPE_EVENT_DUNGEON_REWARD	= 18;
	public const int TYPE_ANCIENT_REWARD		= 19;
	public const int TYPE_BOSS_DUNGEON_REWARD	= 20;
	public const int TYPE_BUY_BLESSING			= 22;

	/// <summary>
	/// Set by Initialize from the last group 0 row with a nonzero field 4 and the matching benefit
	/// type; each keeps its previous value, 0 at start, when no such row exists.
	/// </summary>
	public static int BOSSDUNGEON_REWARD;
	public static int PETISLAND_REWARD;

	private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> _AddBenefit;	// <레벨, <benefit코드>>
	private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> _FirstReward;	// <레벨, <benefit코드>>
	private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> _DailyReward;	// <레벨, <benefit코드>>
	/// <summary>
	/// Distinct field 1 values of group 0 in first-seen order; AddPaymentLevel compares index i
	/// against the total to go from level i to level i + 1.
	/// </summary>
	private System.Collections.Generic.List<int> _LevelPayment;
	
	private PaymentManager () {
		_AddBenefit = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>>();
		_FirstReward = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>>();
		_DailyReward = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>>();
		_LevelPayment = new System.Collections.Generic.List<int>();

	}

	public static CVipInfo m_pVipInfo = new CVipInfo();

	private static PaymentManager _instance = null;
	public static PaymentManager Instance {
		get {
			if ( _instance == null ) {
				_instance = new PaymentManager();
			}
			return _instance;
		}
	}

	public void Initialize () {
		_AddBenefit.Clear();
		_FirstReward.Clear();
		_DailyReward.Clear();
		_LevelPayment.Clear();

		int count = DataUtil.GetCount(32, 0);
		for ( int i = 0; i < count; i++ ) {
			int code = Util.GetCode(32, 0, i);
			int level = DataUtil.GetInfo(code, 0);
			int payment = DataUtil.GetInfo(code, 1);
			if ( !_AddBenefit.ContainsKey(level) ) {
				_AddBenefit.Add(level, new System.Collections.Generic.List<int>());
			}
			_AddBenefit[level].Add(code);
			// IndexOf keeps one entry per distinct amount, so rows sharing an amount add one
			// threshold.
			if ( _LevelPayment.IndexOf(payment) < 0 ) {
				_LevelPayment.Add(payment);
			}
		}
		count = DataUtil.GetCount(32, 1);
		for ( int i = 0; i < count; i++ ) {
			int code = Util.GetCode(32, 1, i);
			int level = DataUtil.GetInfo(code, 0);
			if ( !_FirstReward.ContainsKey(level) ) {
				_FirstReward.Add(level, new System.Collections.Generic.List<int>());
			}
			_FirstReward[level].Add(code);
		}
		count = DataUtil.GetCount(32, 2);
		for ( int i = 0; i < count; i++ ) {
			int code = Util.GetCode(32, 2, i);
			int level = DataUtil.GetInfo(code, 0);
			if ( !_DailyReward.ContainsKey(level) ) {
				_DailyReward.Add(level, new System.Collections.Generic.List<int>());
			}
			_DailyReward[level].Add(code);
		}

		// Second pass over group 0 picks the two reward values; rows with field 4 equal to 0 are
		// skipped, and a later matching row overwrites an earlier one.
		count = DataUtil.GetCount(32, 0);
		for ( int i = 0; i < count; i++ ) {
			int code = Util.GetCode(32, 0, i);
			int value = DataUtil.GetInfo(code, 4);
			if ( value == 0 ) {
				continue;
			}
			int type = DataUtil.GetInfo(code, 2);
			if ( type == TYPE_PETISLAND_REWARD ) {
				PETISLAND_REWARD = value;
			}
			else if ( type == TYPE_BOSS_DUNGEON_REWARD ) {
				BOSSDUNGEON_REWARD = value;
			}
		}
	}

	/// <summary>
	/// Replaces the boss dungeon list with 14 copies of value.
	/// </summary>
	private void _SetBossDungeonValue ( int value ) {
		m_pVipInfo.pBossDungeonFree.Clear();
		
		for ( int i = 0, max = 14; i < max; i++ ) {
			m_pVipInfo.pBossDungeonFree.Add(value);
		}
	}

	/// <summary>
	/// Rebuilds the three time dungeon entries as value plus Util.MIN of the old entry and field 5
	/// of the first group 72 code; the list must hold at least three entries beforehand.
	/// </summary>
	private void _SetTimeDungeonValue ( int value ) {
		int code = Util.GetCode(72, 0, 0);
		int check = DataUtil.GetInfo(code, 5);
		
		int[] count = new int[3];
		for ( int i = 0; i < 3; i++ ) {
			count[i] = m_pVipInfo.pTimeDungeonFree[i];
		}
		
		m_pVipInfo.pTimeDungeonFree.Clear();
		for ( int i = 0; i < 3; i++ ) {
			int max = Util.MIN(count[i], check);
			m_pVipInfo.pTimeDungeonFree.Add(value + max);
		}
	}

	/// <summary>
	/// Returns Util.GetMultiplyValue of the stored first-payment value for the slot Util.GetNo
	/// picks from field 0 of the product code; AddPaymentLevel treats 0 as no earlier purchase in
	/// that slot.
	/// </summary>
	public int CheckFirstPayment ( int code ) {
		int current = m_pVipInfo.prFirstPayment.GetValue();
		int value = DataUtil.GetInfo(code, 0);
		int check = Util.GetNo(value);
		int mul = Util.GetMultiplyValue(current, check);
		return mul;
	}

	private void SetFirstPayment ( int code ) {
		int current = m_pVipInfo.prFirstPayment.GetValue();
		int value = DataUtil.GetInfo(code, 0);
		int check = Util.GetNo(value);
		int mul = Util.GetMultiplyValue(current, check);
		// Adds Util.GetMultiply of the slot only while the slot's value is below 9.
		if ( mul < 9 ) {
			m_pVipInfo.prFirstPayment.AddValue(Util.GetMultiply(check));
		}
	}

	/// <summary>
	/// Walks levels upward from the current VIP level. With thresholds 100, 500, 1000, level 0,
	/// total 0 and a 600 purchase, 600 reaches 100 and 500 but not 1000, so the level becomes 2.
	/// The benefits of levels 1 and 2 are applied in that order. The loop stops at 15, so reaching
	/// it needs at least 15 thresholds.
	/// </summary>
	public void AddPaymentLevel ( int code ) {
		int payment = DataUtil.GetInfo(code, 1);
		int totalPayment = m_pVipInfo.prTotalPayment.GetValue() + payment;
		int levelCheck = m_pVipInfo.prVipLevel.GetValue();

		while ( true ) {
			if ( levelCheck >= 15 || totalPayment < _LevelPayment[levelCheck] ) {
				break;
			}

			++levelCheck;
			// Set again on every level gained.
			m_pVipInfo.VipDisCount = 10;

			System.Collections.Generic.List<int> list = GetAddBenefit(levelCheck);
			for ( int i = 0; i < list.Count; i++ ) {
				int type = DataUtil.GetInfo(list[i], 2);
				int value = DataUtil.GetInfo(list[i], 3);
				int check = DataUtil.GetInfo(list[i], 4);
				// Benefit rows with field 4 equal to 0 are not applied here.
				if ( check == 0 ) {
					continue;
				}
				_SetBenefitValue(type, value);
			}
		}

		m_pVipInfo.prVipLevel.SetValue(levelCheck);
		m_pVipInfo.prTotalPayment.SetValue(totalPayment);

		// 첫 과금이면
		if ( CheckFirstPayment(code) == 0 ) {
			SetFirstPayment(code);
		}
		// Reports the purchase amount only after the new level and total are stored.
		ChattingManager.Instance.SendGuildHistory(0, payment);
	}

	/// <summary>
	/// Counts thresholds strictly below payment: with 100, 500, 1000, a payment of 600 gives 2 and
	/// exactly 500 gives 1, while AddPaymentLevel already counts a total equal to a threshold.
	/// </summary>
	public int GetPaymentLevel ( int payment ) {
		int lv = 0;
		for ( int i = 0, max = _LevelPayment.Count; i < max; i++ ) {
			if ( payment > _LevelPayment[i] ) {
				lv = i + 1;
			}
		}
		return lv;
	}

	/// <summary>
	/// level is 1-based; 0 or a level past the table throws.
	/// </summary>
	public int GetLevelPayment ( int level ) {
		return _LevelPayment[level - 1];
	}

	/// <summary>
	/// Returns a copy; a level of 0 or less gives null, and a positive level missing from the table
	/// throws.
	/// </summary>
	public System.Collections.Generic.List<int> GetAddBenefit ( int level ) {
		if ( level <= 0 ) {
			return null;
		}
		System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
		for ( int i = 0, max = _AddBenefit[level].Count; i < max; i++ ) {
			list.Add(_AddBenefit[level][i]);
		}
		return list;
	}

	/// <summary>
	/// Returns field 3 of the first benefit row at this level whose field 2 equals type, or 0 when
	/// none matches.
	/// </summary>
	public int GetAddBenefit ( int level, int type ) {
		if ( level <= 0 ) {
			return 0;
		}

		for ( int i = 0, max = _AddBenefit[level].Count; i < max; i++ ) {
			int code = _AddBenefit[level][i];
			int check = DataUtil.GetInfo(code, 2);
			if ( check == type ) {
				return DataUtil.GetInfo(code, 3);
			}
		}
		return 0;
	}

	public System.Collections.Generic.List<int> GetFirstReward ( int level ) {
		if ( level <= 0 ) {
			return null;
		}
		System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
		for ( int i = 0, max = _FirstReward[level].Count; i < max; i++ ) {
			list.Add(_FirstReward[level][i]);
		}
		return list;
	}
	
	/// <summary>
	/// Returns an empty list rather than null or an exception for unknown or non-positive levels.
	/// </summary>
	public System.Collections.Generic.List<int> GetDailyReward ( int level ) {
		System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
		if ( level <= 0 || !_DailyReward.ContainsKey(level) ) {
			return list;
		}
		for ( int i = 0, max = _DailyReward[level].Count; i < max; i++ ) {
			list.Add(_DailyReward[level][i]);
		}
		return list;
	}

	/// <summary>
	/// Any other TYPE_ value falls through and changes nothing.
	/// </summary>
	private void _SetBenefitValue ( int type, int value ) {
		switch ( type ) {
		case TYPE_MOVE_SCROLL:		m_pVipInfo.prMoveScroll.SetValue(value); break;
		case TYPE_BOSS_DUNGEON_FREE:	_SetBossDungeonValue(value); break;
		case TYPE_PRESENT_CHECK:	m_pVipInfo.nPresent = value; break;
		case TYPE_SEEDSHOP_DISCOUNT:	m_pVipInfo.nSeedShop = value; break;
		case TYPE_EVENT_DUNGEON_FREE:	m_pVipInfo.nEventDungeonFree = value; break;
		case TYPE_ANCIENT_FREE:		m_pVipInfo.nAncientFree = value; break;
		case TYPE_TIME_DUNGEON_FREE:	_SetTimeDungeonValue(value); break;
		case TYPE_BUY_BLESSING:		BlessingManager.Instance.SetBuyBlessingValue(value); break;
		}
	}
}
