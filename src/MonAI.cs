/*
 * Decides, for one AI slot of a monster at a time, whether the monster leaves its normal AI state
 * for a skill, summon, angry, help or escape state. A singleton created on first use holds the
 * Monster and Map singletons, so Initialize must run before either check method, because those
 * methods read max HP and map time through them. MonAI_Init loads a monster's five slot codes and
 * resets its state. SetMonAI_Check handles every action type except escape, and SetMonAI_Escape
 * handles only escape.
 */
using UnityEngine;

public class MonAI 
{
	static MonAI _instance = null;
	public static MonAI Instance
	{ 
		get{
			if (_instance == null) {
				_instance = new MonAI();
			}
			
			return _instance;
		}
	}

	Monster cMonster;
	Map cMap;

	//상태
	public const int MONAI_STATE_NORMAL			= 0;
	public const int MONAI_STATE_SKILL_FIRST	= 1;
	public const int MONAI_STATE_SKILL_SECOND	= 2;
	public const int MONAI_STATE_SKILL_THIRD	= 3;
	public const int MONAI_STATE_ESCAPE			= 4;
	public const int MONAI_STATE_SUMMON			= 5;
	public const int MONAI_STATE_ANGRY			= 6;
	public const int MONAI_STATE_HELP			= 7;

	/// <summary>
	/// Aliases of the MONAI_STATE values, except STONE (8), which has no MONAI_STATE counterpart.
	/// </summary>
	public const int AI_STATE_IDLE				= MONAI_STATE_NORMAL;
	public const int AI_STATE_SKILL_01			= MONAI_STATE_SKILL_FIRST;
	public const int AI_STATE_SKILL_03			= MONAI_STATE_SKILL_THIRD;
	public const int AI_STATE_SUMMON			= MONAI_STATE_SUMMON;
	public const int AI_STATE_ANGRY				= MONAI_STATE_ANGRY;
	public const int AI_STATE_ALLFOLLOW			= MONAI_STATE_HELP;
	public const int AI_STATE_STONE				= 8;
	//발동조건 %
	public const int MONAI_PAGE_TYPE_HP			= 0;
	public const int MONAI_PAGE_TYPE_TIME		= 1;
	public const int MONAI_PAGE_TYPE_DAMAGE		= 2;
	//발동조건 초
	public const int MONAI_CONDITION_TYPE_TIME	= 0;
	public const int MONAI_CONDITION_TYPE_SKILL	= 1;
	//행동조건
	public const int MONAI_ACTION_TYPE_ATTACK 	= 0;
	public const int MONAI_ACTION_TYPE_SKILL_FIRST	= 1;
	public const int MONAI_ACTION_TYPE_SKILL_SECOND	= 2;
	public const int MONAI_ACTION_TYPE_SKILL_THIRD	= 3;
	public const int MONAI_ACTION_TYPE_SKILL_RANDOM	= 4;
	public const int MONAI_ACTION_TYPE_ESCAPE	= 5;
	public const int MONAI_ACTION_TYPE_SUMMON	= 6;
	public const int MONAI_ACTION_TYPE_ANGRY	= 9;
	public const int MONAI_ACTION_TYPE_HELP		= 10;

	public void Initialize()
	{
		cMonster = Monster.Instance;
		cMap = Map.Instance;
	}

	public void MonAI_Init(CMonObj pMon)
	{
		// Expects pMon.pMonAI to hold at least five slots. Cooldown is cleared only for non-zero
		// codes, but the code is copied into all five, so an empty slot keeps its old cooldown
		// with code 0.
		int[] nAIData = DataUtil.GetInfoArray( pMon.nCode, 32, 5);

		for( int i=0; i<5; i++)
		{
			if( nAIData[i] != 0)
				pMon.pMonAI[i].nCoolTime = 0;

			pMon.pMonAI[i].nCode = nAIData[i];
		}

		pMon.nAIMove = 0;
		Monster_SetAIState(pMon, 0);
	}

	public void Monster_SetAIState(CMonObj pMon, int nAIState)
	{
		pMon.nAIState = nAIState;
	}
	
	#region 몹 AI 발동조건 체크
	public void SetMonAI_Check(CMonObj pMon, int nIndex)
	{
		CMonsterAI pMonAI = pMon.pMonAI[nIndex];

		//발동될 확률
		int nRand = DataUtil.GetInfo(pMonAI.nCode, 0);
		//타입 시간 / HP비율
		int nPageType = DataUtil.GetInfo(pMonAI.nCode, 1);
		//발동 시간 /HP비율 MIN
		int nPageMin = DataUtil.GetInfo(pMonAI.nCode, 2);
		//발동 시간 /HP비율 MAX
		int nPageMax = DataUtil.GetInfo(pMonAI.nCode, 3);
		int nCurPageNum = 0;
		// Compared as nRand > roll, so with nRand 30 a roll of 29 triggers and a roll of 30 does
		// not.
		int nAiRand = Util.Rand(0, 99);
		//쿨타임
		int nAiCoollTime = DataUtil.GetInfo(pMonAI.nCode, 5);
		//행동타입
		int nAiType = DataUtil.GetInfo(pMonAI.nCode, 6);
		int nIdx;
		int nHp = cMonster.GetAbilityValue(pMon, 7);

		if (nPageType == MONAI_PAGE_TYPE_HP)
		{
			// Integer percentage of max HP: 450 of 1000 gives 45. Damage pages leave the value at
			// 0.
			nCurPageNum = pMon.nCurHP * 100 / nHp;
		}
		else if (nPageType == MONAI_PAGE_TYPE_TIME)
		{
			nCurPageNum = cMap.m_nMapCurTime;
		}

		//몬스터가 일반상태고 상태 조건이 충족 되었고 쿨타임이 지났는가
		if( (pMon.nAIState != 0) || (nCurPageNum < nPageMin) || (nCurPageNum > nPageMax) || ( --pMonAI.nCoolTime > 0 ))
			return;

		// Because of short-circuiting, the cooldown above is decremented only when the state and
		// page range checks pass. Escape slots return here, before the cooldown reset below.
		if( (int)nAiType == MONAI_ACTION_TYPE_ESCAPE)
			return;
		
		//몬스터 어그로 확률
		if( nRand > nAiRand )
		{
			// Action types 1 to 3 map directly onto skill states 1 to 3.
			if( nAiType >= 1 && nAiType <= 3)
			{
				nIdx = nAiType - 1;
				Monster_SetAIState( pMon, 1+nIdx);
			}
			else if( nAiType == MONAI_ACTION_TYPE_SKILL_RANDOM)
			{	
				// Picks a skill index from 0 to count-1, which becomes state 1 to count.
				nIdx = Util.Rand( 0, cMonster.Get_SkillCount(pMon) - 1); 		
				Monster_SetAIState( pMon, 1+nIdx);
			}
			else if( nAiType == MONAI_ACTION_TYPE_SUMMON)
			{
				// Returning here also skips the cooldown reset, so the summon is tried again on
				// the next check.
				if( pMon.nState != Monster.MONSTER_STATE_FOLLOW)
					return;

				pMon.nSummonMon		= DataUtil.GetInfo( pMonAI.nCode, 7);
				pMon.nSummonCount	= DataUtil.GetInfo( pMonAI.nCode, 8);
				Monster_SetAIState( pMon, MONAI_STATE_SUMMON);
			}
			else if( nAiType == MONAI_ACTION_TYPE_ANGRY)
			{
				Monster_SetAIState( pMon, MONAI_STATE_ANGRY);
			}
			else if( nAiType == MONAI_ACTION_TYPE_HELP)
			{
				Monster_SetAIState( pMon, MONAI_STATE_HELP);
			}  
		}

		// The cooldown restarts after every roll that passed the gates, whether or not the action
		// fired.
		pMonAI.nCoolTime	= nAiCoollTime;
	}
	#endregion

	#region 몹 AI 도망체크
	public void SetMonAI_Escape(CMonObj pMon, int nIndex)
	{
		CMonsterAI pMonAI = pMon.pMonAI[nIndex];
		int n_Rand = DataUtil.GetInfo(pMonAI.nCode, 0);
		//타입 시간 / HP비율
		int n_PageType	= DataUtil.GetInfo( pMonAI.nCode, 1);
		//발동 시간 /HP비율 MIN
		int n_PageMin	= DataUtil.GetInfo( pMonAI.nCode, 2);
		//발동 시간 /HP비율 MAX
		int n_PageMax	= DataUtil.GetInfo( pMonAI.nCode, 3);
		int n_CurPageNum	= 0;
		int n_AiRand		= Util.Rand( 0, 99);
		//쿨타임
		int n_AiCoollTime	= DataUtil.GetInfo( pMonAI.nCode, 5);
		int nAiType			= DataUtil.GetInfo( pMonAI.nCode, 6);
		
		// Only escape slots go on, which mirrors the escape skip in SetMonAI_Check.
		if( nAiType != MONAI_ACTION_TYPE_ESCAPE)
			return;

		if( n_PageType == MONAI_PAGE_TYPE_HP)
		{
			// The HP percentage here uses a MonsterHelper value as max HP, not ability 7.
			n_CurPageNum = pMon.nCurHP * 100 / MonsterHelper.GetMonInfo( pMon.nCode, 11, 0, 0);
		}
		else if( n_PageType == MONAI_PAGE_TYPE_TIME)
		{
			n_CurPageNum = cMap.m_nMapCurTime;
		}

		if( (pMon.nAIState != 0 ) || ( n_CurPageNum < n_PageMin) || ( n_CurPageNum > n_PageMax) || ( pMonAI.nCoolTime > 0 ))
			return;

		// The cooldown is only read in this method, never decremented.
		if( n_Rand > n_AiRand )
		{
			pMon.nAIMove	= DataUtil.GetInfo( pMonAI.nCode, 8);
			Monster_SetAIState( pMon, MONAI_STATE_ESCAPE);
		}
		pMonAI.nCoolTime = n_AiCoollTime;
	}
	#endregion
}
