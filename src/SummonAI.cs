/// <summary>
/// Lazily created single instance that moves a summon's AI state using data tables; Initialize must
/// run first to cache the map. SummonAI_Init stores the AI code from the summon's data and resets
/// the state to 0, and SetSummonAI_Check counts down a cooldown while the summon is in state 0 with
/// its gauge inside a data range.
/// </summary>
public class SummonAI
{
	private static SummonAI _instance = null;

	private Map cMap;

	public static SummonAI Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new SummonAI();
			}
			return _instance;
		}
	}

	public void Initialize()
	{
		cMap = Map.Instance;
	}

	public void SummonAI_Init(CSummonObj pSummon)
	{
		int info = DataUtil.GetInfo(pSummon.nCode, 10);
		if (info != 0)
		{
			pSummon.pSummonAI.nCoolTime = 0;
		}
		pSummon.pSummonAI.nCode = info;
		Summon_SetAIState(pSummon, 0);
	}

	public void Summon_SetAIState(CSummonObj pSummon, int nAIState)
	{
		pSummon.nAIState = nAIState;
	}

	public void SetSummonAI_Check(CSummonObj pSummon)
	{
		CMonsterAI pSummonAI = pSummon.pSummonAI;
		int info = DataUtil.GetInfo(pSummonAI.nCode, 0);
		int info2 = DataUtil.GetInfo(pSummonAI.nCode, 1);
		int info3 = DataUtil.GetInfo(pSummonAI.nCode, 2);
		int info4 = DataUtil.GetInfo(pSummonAI.nCode, 3);
		int num = 0;
		int num2 = Util.Rand(0, 99);
		int info5 = DataUtil.GetInfo(pSummonAI.nCode, 5);
		if (info2 == 0)
		{
			// Gauge as a whole HP percent, e.g. 30 of 120 HP gives 25.
			num = pSummon.nCurHP * 100 / pSummon.nMaxHP;
		}
		else if (info2 == 1)
		{
			num = cMap.m_nMapCurTime;
		}
		if (pSummon.nAIState != 0)
		{
			return;
		}
		if (num < info3 || num > info4)
		{
			return;
		}
		pSummonAI.nCoolTime--;
		if (pSummonAI.nCoolTime <= 0)
		{
			// The cooldown reloads from field 5 whether or not this roll succeeds.
			if (info > num2)
			{
				int info6 = DataUtil.GetInfo(pSummonAI.nCode, 6);
				if (info6 == 1)
				{
					Summon_SetAIState(pSummon, 1);
				}
			}
			pSummonAI.nCoolTime = info5;
		}
	}

	public void SummonAI_Proc()
	{
	}
}
