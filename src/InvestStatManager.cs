/*
 * Lets the player stage stat points in five temporary slots before committing them to the invested
 * stats held in the slot info. Plus and minus presses move points between the unspent pool and the
 * staging slots: the staged total cannot exceed the pool, and no slot can go below zero.
 * SetInvestApply adds the staged values to the invested stats, subtracts them from the pool and
 * clears the staging. SetStatInit zeroes all invested stats and sets a new pool and reset count,
 * and INIT_SEED gives the cost of each reset.
 */
using UnityEngine;


public class InvestStatManager {
	
	// ==== 초기화 씨앗 ====
	public static readonly int[] INIT_SEED = {30, 30, 30, 50, 50, 50, 100};
	
	//=================================================================
	//	Player Data
	//=================================================================
	private Protect[] prInvestStat;
	private Protect prStatPoint;
	private Protect prStatInit;
	
	//=================================================================
	//	temp value
	//=================================================================
	private Protect[] prTemp;

	//=================================================================
	//	instance
	//=================================================================
	private static InvestStatManager _instance;
	//-----------------------------------------------------------------
	public static InvestStatManager Instance {
		get {
			if (_instance == null) {
				_instance = new InvestStatManager();
			}
			return _instance;
		}
	}

	//-----------------------------------------------------------------
	private InvestStatManager() {

		//=================================================================
		//	temp value
		//=================================================================
		prTemp = new Protect[5]{ 
			new Protect(0), new Protect(0), new Protect(0), new Protect(0), new Protect(0)
		};

		//=================================================================
		//	Player Data
		//=================================================================
		prInvestStat = GameGlobal.m_pSlotInfo.prInvestStat;
		// prInvestStat and these point fields are read from the slot info once, on the first
		// access to Instance.
		prStatPoint = GameGlobal.m_pSlotInfo.prStatPoint;
		prStatInit = GameGlobal.m_pSlotInfo.prStatInit;
	}

	//-----------------------------------------------------------------
	// 템프 값을 포인트의 상태로 돌려놓는다.
	public void Initialize() {

		// Only the staging slots are cleared; the invested stats and the point pool stay as they
		// are.
		for (int i = 0; i < 5; i++) {
			prTemp[i].SetValue(0);
		}
	}
	
	//-----------------------------------------------------------------
	// 현재 포인트의 합을 얻는다.
	public int GetTempInvests() {
		// Sum of all five staged values.
		int ttl = 0;
		
		for (int i = 0; i < 5; i++) {
			ttl += prTemp[i].GetValue();
		}
		
		return ttl;
	}
	
	//-----------------------------------------------------------------
	//	최초 값
	//-----------------------------------------------------------------
	// player
	public int GetTempInvest(int kind) {
		return prTemp[kind].GetValue();
	}

	//-----------------------------------------------------------------
	//	플레이어 속성
	//-----------------------------------------------------------------
	// Temp가 플레이어 포인트와 같으면 최대치임.
	public bool IsPlus() {
		// Example: with 3 unspent points and staged {1, 1, 0, 0, 0} the sum is 2, so one more
		// point may be added; once the sum reaches 3 this returns false.
		return (GetTempInvests() < prStatPoint.GetValue());
	}

	//-----------------------------------------------------------------
	// 템프 값이 0보다 크면 -가 된 상태임.
	public bool IsMinus(int kind) {
		// A slot can only be lowered while it holds staged points, so it never goes below zero.
		return (prTemp[kind].GetValue() > 0);
	}

	//-----------------------------------------------------------------
	// 템프 값을 + 시킨다.
	public void SetTempPlus(int kind) {
		// kind must be 0 to 4 to index the staging array.
		if (!IsPlus()) { return; }
		
		prTemp[kind].AddValue(1);
	}

	//-----------------------------------------------------------------
	// 템프 값을 - 시킨다.
	public void SetTempMinus(int kind) {
		if (!IsMinus(kind)) { return; }
		
		prTemp[kind].AddValue(-1);
	}
	
	//-----------------------------------------------------------------
	// 템프에 +된 값이 있으면 true 리턴
	public bool IsApply() {
		for (int i = 0; i < 5; i++) {
			// Returns at the first slot that holds a staged point.
			if (prTemp[i].GetValue() > 0) { return true; }
		}
		return false;
	}
	
	//-----------------------------------------------------------------
	// 저장된 값이 있어서 초기화가 가능을 리턴 != 템프에 변경된 값을 체크하지만 초기화 = 템프에도 체크해야함
	public bool IsInit() {
		int ttl = 0;
		
		for (int i = 0; i < 5; i++) {
			ttl += prInvestStat[i].GetValue();
		}
		// True only when some points are invested and nothing is staged, so a reset cannot run
		// over pending changes.
		return ((ttl > 0) && !IsApply());
	}
	
	//-----------------------------------------------------------------
	// 초기화 시 필요한 다이아 씨앗 리턴
	public int GetInitSeed(int init) {
		// Example: GetInitSeed(3) gives 50, and GetInitSeed(10) is clamped to index 6 and gives
		// 100.
		if (init >= INIT_SEED.Length) { init = INIT_SEED.Length - 1; }
		
		return INIT_SEED[init];
	}
	
	//-----------------------------------------------------------------
	public void SetInvestApply() {
		for (int i = 0; i < 5; i++) {
			// Example: with 3 points in the pool and staged {2, 1, 0, 0, 0}, the first two stats
			// rise by 2 and 1 and the pool ends at 0.
			prInvestStat[i].AddValue(prTemp[i].GetValue());
		}
		prStatPoint.AddValue(-GetTempInvests());
		Initialize();
	}
	
	//-----------------------------------------------------------------
	public void SetStatInit(int stat, int init) {
		for (int i = 0; i < 5; i++) {
			prInvestStat[i].SetValue(0);
		}
		// The pool is set to stat as given; the zeroed stats add nothing to it here.
		prStatPoint.SetValue(stat);	
		prStatInit.SetValue(init);
		Initialize();

		// The notification is raised only when the new pool holds points; a pool of 0 leaves it
		// unchanged.
		if (prStatPoint.GetValue() > 0) {
			NotificationManager.ChangeStatus(SEnum.Notification.StatInvestment, true);
		}
	}
	
	//-----------------------------------------------------------------
	public void GiveStatPoint(int point) {
		prStatPoint.AddValue(point);
		// Raised on every call, whatever the value of point.
		NotificationManager.ChangeStatus(SEnum.Notification.StatInvestment, true);
	}
}
