/*
 * Dispatches boss monster skills: SetBossSkill maps a monster number, taken from the monster's
 * code, to one per-boss routine, and that routine picks its behaviour from the attack's skill
 * number. Each routine ends in one of four paths: a range or box check that adds the hero to the
 * map's target list; a projectile request to Monster or Distance; an effect request to
 * MonSkillEffect; or a claim on a free map skill-target slot, which a SetSkill_* builder then
 * fills with timed damage waves. The pActionValue, ptMove, ptEffect and pGuideInfo fields are
 * shared scratch state that every call overwrites. Initialize must run before any skill call.
 */
using UnityEngine;

/// <summary>
/// Stateless apart from cached singleton references and scratch objects, so one shared instance
/// serves every monster.
/// </summary>
public class MonSkill
{
	// Reference-----------------------------------------------
	private Util			cUtil;
	/// <summary>
	/// Cached by Initialize; these stay null until it runs, and any skill call made before then
	/// fails on first use.
	/// </summary>
	private ForceSprite		cSprite;
	private Map				cMap;
	private Hero			cHero;
	private BattleChar		cBattleChar;
	private Monster			cMonster;
	private MonSkillEffect	cMonSkillEffect;
	private Distance		cDistance;
	//---------------------------------------------------------

	private CPoint			ptEffect		= new CPoint();
	private CPoint			ptMove			= new CPoint();
	private CActionValue	pActionValue	= new CActionValue();
	private CGuideInfo		pGuideInfo		= new CGuideInfo();


	public MonSkill()   // constructor start
	{
	}   // constructor end


	// single-tone 
	private static MonSkill _instance = null;
	/// <summary>
	/// Creates the instance lazily on first access and returns the same object afterwards.
	/// </summary>
	public static MonSkill Instance
	{
		get 
		{
			if( _instance == null )
			{
				_instance = new MonSkill();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Reads the other singletons' Instance properties, so it must run after they can be created
	/// and before any skill method is called.
	/// </summary>
	public void Initialize()
	{
		cUtil 			= Util.Instance;
		cSprite 		= ForceSprite.Instance;
		cMap 			= Map.Instance;
		cHero			= Hero.Instance;
		cBattleChar		= BattleChar.Instance;
		cMonster		= Monster.Instance;
		cMonSkillEffect	= MonSkillEffect.Instance;
		cDistance		= Distance.Instance;
	}

	//==============================================================================================================
	//	함수
	//==============================================================================================================
	public void SetBossSkill(CMonObj pMon, CAttackInfo pAttackInfo, int nRange, int nRangeAngle)	
	{
		// The switch below keys on this number, not on the full monster code, so several codes
		// sharing a number get the same skill.
		int nMonNo = Util.GetNo(pMon.nCode);
		// Clears the shared action values up front so knock, blow or special settings left by the
		// previous boss do not leak into this attack. Branches such as the 175 and 176 cases in
		// Infinite_BossSkill_Normal then add their own.
		Util.ActionValue_Init(pActionValue);
		//===========================================
		// 불의 벌판 보스
		//===========================================
		switch(nMonNo)
		{
		case 247:
		case 254:
		case 261:
		case 268:
		case 89:
			FirstBossSkill(pMon, pAttackInfo);
			break;
		case 248:
		case 255:
		case 262:
		case 269:
		case 90:
			SecondBossSkill(pMon, pAttackInfo);
			break;
		case 249:
		case 256:
		case 263:
		case 270:
		case 91:
			ThirdBossSkill(pMon, pAttackInfo);
			break;
		case 250:
		case 257:
		case 264:
		case 271:
		case 92:
			FourthBossSkill(pMon, pAttackInfo);
			break;
		case 251:
		case 258:
		case 265:
		case 272:
		case 94:
			FifthBossSkill(pMon, pAttackInfo);
			break;
		case 252:
		case 259:
		case 266:
		case 273:
		case 95:
			SixthBossSkill(pMon, pAttackInfo);
			break;
		case 253:
		case 260:
		case 267:
		case 274:
		case 99:
			SeventhBossSkill(pMon, pAttackInfo);
			break;
		case 156:
			IntroBossSkill(pMon, pAttackInfo, nRange, nRangeAngle);
			break;
		case 88:
			MatinaBossSkill(pMon, pAttackInfo, nRange, nRangeAngle);
			break;
		case 93:
			FauriBossSkill(pMon, pAttackInfo, nRange, nRangeAngle);
			break;
		case 97:
			LaminiaBossSkill(pMon, pAttackInfo, nRange, nRangeAngle);
			break;
		case 98:
			Laminia2BossSkill(pMon, pAttackInfo, nRange, nRangeAngle);
			break;
		case 171:
			Ancient_FirstBossSkill(pMon, pAttackInfo, nRange, nRangeAngle);
			break;
		case 217:
		case 172:
		case 173:
		case 175:
		case 176:
		case 179:
		case 182:
		case 184:
			Infinite_BossSkill_Normal(pMon, pAttackInfo, nRange, nRangeAngle, nMonNo);
			break;
		case 174:
			Infinite_3BossSkill(pMon, pAttackInfo, nRange, nRangeAngle);
			break;
		case 177:
			Infinite_7BossSkill(pMon, pAttackInfo, nRange, nRangeAngle);
			break;
		case 178:
			Infinite_8BossSkill(pMon, pAttackInfo, nRange, nRangeAngle);
			break;
		case 180:
			Infinite_11BossSkill(pMon, pAttackInfo, nRange, nRangeAngle);
			break;
		case 181:
			Infinite_12BossSkill(pMon, pAttackInfo, nRange, nRangeAngle);
			break;
		case 219:
			Infinite_14BossSkill(pMon, pAttackInfo, nRange, nRangeAngle);
			break;
		case 218:
		case 183:
			Infinite_BossSkill_AnimalMove(pMon, pAttackInfo, nRange, nRangeAngle);
			break;
		}
		// Applies after whichever boss routine ran: any boss using skill 2 also gets a blow hit in
		// a 300-range, 180-degree arc in front of it. A routine that returned early still falls
		// through to here.
		if(pAttackInfo.nSkillNo == 2)
		{
			pActionValue.nBlow = 1;
			Set_SkillTarget_Check(pMon, pAttackInfo, 300, 180);
		}
	}

	//============================================================================
	// 몬스터 스킬
	//============================================================================
	public void Set_SkillTarget_Check(CMonObj pMon, CAttackInfo pAttackInfo, int nRange, int nRangeAngle)
	{
		// The hero can be hit only if alive and not in the death action; in range, the hero goes
		// into the map target list with the shared pActionValue as it stands now.
		CHeroObj pHero = cHero.m_pHero;
		if(pHero.bLive && pHero.nAction != Define.ACTION_DIE)
		{
			if(Util.Check_AttackRange(nRange, nRangeAngle, pMon.nAngle, pMon.ptMon, pHero.ptHero))
			{
				cMap.Set_TargetList(Define.ATTACKER_MONSTER, pMon.nMonIndex,
										pAttackInfo, 1, 0, (int)pMon.nAngle, pActionValue);
			}
		}
	}
	/// <summary>
	/// Skill 0 is a poison effect plus a 300/180 frontal hit check; skill 1 turns the monster
	/// toward its target and fires one projectile at it, aimed using the hero's height.
	/// </summary>
	public void FirstBossSkill(CMonObj pMon, CAttackInfo pAttackInfo)
	{
		CPoint		ptTargetPos;
		int			nCalcAngle;
		int			nHeight		= 0;


		ptTargetPos = cMonster.GetTargetPos(pMon);
		nCalcAngle	= Util.Get_CalcuAngle(pMon.ptMon, ptTargetPos, pMon.nAngle);
		nHeight		= cHero.Get_Hero_Height(false);

		// Any other skill number does nothing here; only SetBossSkill's skill-2 branch can still
		// act on it.
		if(pAttackInfo.nSkillNo == 0)
		{
			cMonSkillEffect.Set_Poison_SkillEffect(Define.ATTACKER_MONSTER, pMon.nMonIndex);
			Set_SkillTarget_Check(pMon, pAttackInfo, 300, 180);
		}
		else if(pAttackInfo.nSkillNo == 1)
		{
			cMonster.Monster_SetAngle(pMon, nCalcAngle);
			cMonster.Set_SkillDistance(pMon, ptTargetPos, 400, 12, 30, 90, nHeight, 0, null, 0, 0);
		}
	}
	public void SecondBossSkill(CMonObj pMon, CAttackInfo pAttackInfo)
	{
		CPoint		ptTargetPos;
		int			nCalcAngle;
		int			nHeight		= 0;


		ptTargetPos = cMonster.GetTargetPos(pMon);
		nCalcAngle	= Util.Get_CalcuAngle(pMon.ptMon, ptTargetPos, pMon.nAngle);
		nHeight		= cHero.Get_Hero_Height(false);

		if(pAttackInfo.nSkillNo == 0)
		{
			// The trap effect is set up only when nCurAttack is 1, while the hit check below runs
			// on every attack step.
			if(pAttackInfo.nCurAttack == 1)
			{
				cMonSkillEffect.Set_AITrap_SkillEffect(Define.ATTACKER_MONSTER, pMon.nMonIndex, 1, 40, 100, 200);
			}
			Set_SkillTarget_Check(pMon, pAttackInfo, 400, 180);
		}
		else if(pAttackInfo.nSkillNo == 1)
		{
			// The four calls are identical except for the eighth argument, stepped by 90, giving
			// four projectiles from one cast.
			cMonster.Monster_SetAngle(pMon, nCalcAngle);
			cMonster.Set_SkillDistance(pMon, ptTargetPos, 500, 15, 100, 90, nHeight, 0, null, 0, 0);
			cMonster.Set_SkillDistance(pMon, ptTargetPos, 500, 15, 100, 90, nHeight, 90, null, 0, 0);
			cMonster.Set_SkillDistance(pMon, ptTargetPos, 500, 15, 100, 90, nHeight, 180, null, 0, 0);
			cMonster.Set_SkillDistance(pMon, ptTargetPos, 500, 15, 100, 90, nHeight, 270, null, 0, 0);
		}
	}
	/// <summary>
	/// Skill 0 adds a frozen effect and checks a narrower 90-degree arc at range 400; skill 1 hands
	/// the whole attack to the glacier orb effect centred on the monster.
	/// </summary>
	public void ThirdBossSkill(CMonObj pMon, CAttackInfo pAttackInfo)
	{
		if(pAttackInfo.nSkillNo == 0)
		{
			cMonSkillEffect.Set_Frozen_SkillEffect(Define.ATTACKER_MONSTER, pMon.nMonIndex);
			Set_SkillTarget_Check(pMon, pAttackInfo, 400, 90);
		}
		else if(pAttackInfo.nSkillNo == 1)
		{
			cMonSkillEffect.Set_GlacierOrb_SkillEffect(Define.ATTACKER_MONSTER, pMon.nMonIndex, pAttackInfo, pMon.ptMon, 400);
		}
	}
	public void FourthBossSkill(CMonObj pMon, CAttackInfo pAttackInfo)
	{
		CPoint			ptTargetPos;
		CSkillTarget	pSkillTarget;
		int				i;


		ptTargetPos = cMonster.GetTargetPos(pMon);

		if(pAttackInfo.nSkillNo == 0)
		{
			// Claims the first of the five map skill-target slots whose attacker is ATTACKER_NONE.
			// If all five are busy the earthquake is silently skipped.
			for(i = 0 ; i < 5 ; i++)
			{
				pSkillTarget = cMap.m_pSkillTarget[i];
				if(pSkillTarget.nAttacker != Define.ATTACKER_NONE)
					continue;

				pSkillTarget.pSpr				= pMon.pEffectSpr;
				pSkillTarget.nAttacker			= Define.ATTACKER_MONSTER;
				pSkillTarget.nAttackerIndex		= pMon.nMonIndex;
				// The earthquake is anchored at the monster's current position; its damage waves
				// are later placed relative to this point.
				Util.SetPoint(pSkillTarget.ptPos, pMon.ptMon);
				pSkillTarget.nCurFrame			= -1;
				Util.SetAttackInfo(pSkillTarget.pAttackInfo, pAttackInfo);
				SetSkill_Earthquake(Define.ATTACKER_MONSTER, pMon.nMonIndex, pSkillTarget);
				break;
			}
		}
		else if(pAttackInfo.nSkillNo == 1)
		{
			// The trap effect starts only on the first attack step, but the appointed strike at
			// the target is issued on every step.
			if(pAttackInfo.nCurAttack == 1)
			{
				cMonSkillEffect.Set_AITrap_SkillEffect(Define.ATTACKER_MONSTER, pMon.nMonIndex, 2, 70, 100, 100);
			}
			cMonster.Set_Appoint(pMon, pMon.pEffectSpr, 9, ptTargetPos, 0, 150, 100, 0);

		}
	}
	/// <summary>
	/// Skill 0 fires a guided projectile at the target; skill 1 is a plain 300/180 frontal hit
	/// check.
	/// </summary>
	public void FifthBossSkill(CMonObj pMon, CAttackInfo pAttackInfo)
	{
		CPoint		ptTargetPos;
		int			nHeight = 0;
		int			nDir;
		

		ptTargetPos = cMonster.GetTargetPos(pMon);
		nHeight = cHero.Get_Hero_Height(false);
		nDir	= Util.Get_AngleToDir(pMon.nAngle);
		if(pAttackInfo.nSkillNo == 0)
		{
			// The guide value depends on facing. For example nDir 1 gives 1>>1 = 0, so 270; nDir 2
			// gives 2>>1 = 1, so 270-180 = 90; nDir 3 also gives 90.
			cDistance.Set_GuideInfo(pGuideInfo, 1, 270-(nDir>>1)*180, 10, 5.0f, 0.3f, 8);
			cMonster.Set_SkillDistance(pMon, ptTargetPos, 600, 8, 40, -1, nHeight, 0, pGuideInfo, 0, 0);
		}
		else if(pAttackInfo.nSkillNo == 1)
		{
			Set_SkillTarget_Check(pMon, pAttackInfo, 300, 180);
		}
	}
	/// <summary>
	/// Skill 0 shows an effect at the target point, then issues an appointed strike at the same
	/// point; skill 1 is a 300/180 frontal check.
	/// </summary>
	public void SixthBossSkill(CMonObj pMon, CAttackInfo pAttackInfo)
	{
		CPoint		ptTargetPos;

		ptTargetPos = cMonster.GetTargetPos(pMon);
		if(pAttackInfo.nSkillNo == 0)
		{
			cMonSkillEffect.Set_SkillEffect(Define.ATTACKER_MONSTER, pMon.nMonIndex, ptTargetPos, 2);
			cMonster.Set_Appoint(pMon, pMon.pEffectSpr, 7, ptTargetPos, -40, 100, 100, 1);
		}
		else if(pAttackInfo.nSkillNo == 1)
		{
			Set_SkillTarget_Check(pMon, pAttackInfo, 300, 180);
		}
	}
	/// <summary>
	/// Skill 0 is a glacier orb of range 400; skill 1 claims a free skill-target slot for a meteor
	/// shower.
	/// </summary>
	public void SeventhBossSkill(CMonObj pMon, CAttackInfo pAttackInfo)
	{
		CSkillTarget	pSkillTarget;
		int				i;


		if(pAttackInfo.nSkillNo == 0)
		{
			cMonSkillEffect.Set_GlacierOrb_SkillEffect(Define.ATTACKER_MONSTER, pMon.nMonIndex, pAttackInfo, pMon.ptMon, 400);
		}
		else if(pAttackInfo.nSkillNo == 1)
		{
			// Same slot search as the earthquake: first free of five, nothing happens when all are
			// taken.
			for(i = 0 ; i < 5 ; i++)
			{
				pSkillTarget = cMap.m_pSkillTarget[i];
				if(pSkillTarget.nAttacker != Define.ATTACKER_NONE)
					continue;

				pSkillTarget.pSpr				= pMon.pEffectSpr;
				pSkillTarget.nAttacker			= Define.ATTACKER_MONSTER;
				pSkillTarget.nAttackerIndex		= pMon.nMonIndex;
				Util.SetPoint(pSkillTarget.ptPos, pMon.ptMon);
				pSkillTarget.nCurFrame			= -1;

				Util.SetAttackInfo(pSkillTarget.pAttackInfo, pAttackInfo);
				SetSkill_Meteo(Define.ATTACKER_MONSTER, pMon.nMonIndex, pSkillTarget);
				break;
			}
		}
	}
	//============================================================================
	public void IntroBossSkill(CMonObj pMon, CAttackInfo pAttackInfo, int nRange, int nRangeAngle)
	{
		// Only skill 1 acts; skill 0 and other numbers fall through with no effect from this
		// routine.
		CHeroObj		pHero;

		pHero = cHero.m_pHero;
		if(pAttackInfo.nSkillNo == 1)
		{
			//Hero가 죽었는지를 판단해서 넘겨준다.
			if(!pHero.bLive || pHero.nAction == Define.ACTION_DIE)
			return;

			// The range values passed in are ignored and replaced by a fixed 300 range and
			// 180-degree arc.
			nRange		= 300;
			nRangeAngle	= 180;
			if(Util.Check_AttackRange(nRange, nRangeAngle, pMon.nAngle, pMon.ptMon, pHero.ptHero))
			{
				cMap.Set_TargetList(	Define.ATTACKER_MONSTER, pMon.nMonIndex,
										pAttackInfo, 1, 0, (int)pMon.nAngle, pActionValue);
			}
		}		
	}
	/// <summary>
	/// Skill 0 tests a box in front of the monster instead of an arc; skill 1 starts an earthquake
	/// from a free skill-target slot.
	/// </summary>
	public void MatinaBossSkill(CMonObj pMon, CAttackInfo pAttackInfo, int nRange, int nRangeAngle)
	{
		int				i;
		CHeroObj		pHero;
		CSkillTarget	pSkillTarget;


		pHero		= cHero.m_pHero;

		if(pAttackInfo.nSkillNo == 0)
		{
			//Hero가 죽었는지를 판단해서 넘겨준다.
			if(!pHero.bLive || pHero.nAction == Define.ACTION_DIE)
				return;

			int halfBoxW = 300;
			int nBoxH = 500;

			nRangeAngle = 90;

			// Box test with half-width 300 and depth 500 along the monster's facing; nRangeAngle
			// set above is not passed here.
			if(Util.Get_CalcuCollision(pMon.ptMon, 180, halfBoxW, nBoxH, (int)pMon.nAngle, pHero.ptHero) == true)
			{
				cMap.Set_TargetList(	Define.ATTACKER_MONSTER, pMon.nMonIndex,
										pAttackInfo, 1, 0, (int)pMon.nAngle, pActionValue);
			}
		}
		else if(pAttackInfo.nSkillNo == 1)
		{
			// First free slot of five; when none is free the earthquake does not start.
			for(i = 0 ; i < 5 ; i++)
			{
				pSkillTarget = cMap.m_pSkillTarget[i];
				if(pSkillTarget.nAttacker != Define.ATTACKER_NONE)
					continue;

				pSkillTarget.pSpr				= pMon.pEffectSpr;
				pSkillTarget.nAttacker			= Define.ATTACKER_MONSTER;
				pSkillTarget.nAttackerIndex		= pMon.nMonIndex;
				Util.SetPoint(pSkillTarget.ptPos, pMon.ptMon);
				pSkillTarget.nCurFrame			= -1;

				Util.SetAttackInfo(pSkillTarget.pAttackInfo, pAttackInfo);
				SetSkill_Earthquake(Define.ATTACKER_MONSTER, pMon.nMonIndex, pSkillTarget);

				break;
			}
		}
	}
	public void FauriBossSkill(CMonObj pMon, CAttackInfo pAttackInfo, int nRange, int nRangeAngle)
	{
		CHeroObj		pHero;
		
		// Only skill 0 acts: an effect at the hero's current position and an appointed strike at
		// that same spot.
		pHero = cHero.m_pHero;
		if(pAttackInfo.nSkillNo == 0)
		{
			cMonSkillEffect.Set_SkillEffect(Define.ATTACKER_MONSTER, pMon.nMonIndex, pHero.ptHero, 2);
			cMonster.Set_Appoint(pMon, pMon.pEffectSpr, 4, pHero.ptHero, -40, 130, 100, 0);
		}		
	}
	public void LaminiaBossSkill(CMonObj pMon, CAttackInfo pAttackInfo, int nRange, int nRangeAngle)
	{
		CHeroObj		pHero;
		CSkillTarget	pSkillTarget;
		int				i;

		// Skill 0 starts a blizzard from a free slot; skill 1 is the same 300 by 500 box check
		// used by MatinaBossSkill.
		pHero = cHero.m_pHero;
		if(pAttackInfo.nSkillNo == 0)
		{
			// First free of five slots; the blizzard is anchored at the monster, with its 20
			// strikes scattered around that point.
			for(i = 0 ; i < 5 ; i++)
			{
				pSkillTarget = cMap.m_pSkillTarget[i];
				if(pSkillTarget.nAttacker != Define.ATTACKER_NONE)
					continue;

				pSkillTarget.pSpr				= pMon.pEffectSpr;
				pSkillTarget.nAttacker			= Define.ATTACKER_MONSTER;
				pSkillTarget.nAttackerIndex		= pMon.nMonIndex;
				Util.SetPoint(pSkillTarget.ptPos, pMon.ptMon);
				pSkillTarget.nCurFrame			= -1;

				Util.SetAttackInfo(pSkillTarget.pAttackInfo, pAttackInfo);
				SetSkill_Blizzard(Define.ATTACKER_MONSTER, pMon.nMonIndex, pSkillTarget);
				break;
			}
		}
		else if(pAttackInfo.nSkillNo == 1)
		{
			//Hero가 죽었는지를 판단해서 넘겨준다.
			if(!pHero.bLive || pHero.nAction == Define.ACTION_DIE)
				return;

			int halfBoxW = 300;
			int nBoxH = 500;

			// The hero's live check happens before this, so a dead hero is never re-added to the
			// target list.
			if(Util.Get_CalcuCollision(pMon.ptMon, 180, halfBoxW, nBoxH, (int)pMon.nAngle, pHero.ptHero) == true)
			{
				cMap.Set_TargetList(	Define.ATTACKER_MONSTER, pMon.nMonIndex,
										pAttackInfo, 1, 0, (int)pMon.nAngle, pActionValue);
			}
			
		}
	}
	/// <summary>
	/// Skill 0 fires a guided projectile at the hero; skill 1 starts a thunderstorm from a free
	/// skill-target slot.
	/// </summary>
	public void Laminia2BossSkill(CMonObj pMon, CAttackInfo pAttackInfo, int nRange, int nRangeAngle)
	{
		CHeroObj		pHero;
		CSkillTarget	pSkillTarget;
		int				nHeight;
		int				nDir;
		int				i;


		pHero	= cHero.m_pHero;
		nHeight = cHero.Get_Hero_Height(false);
		nDir	= Util.Get_AngleToDir(pMon.nAngle);

		if(pAttackInfo.nSkillNo == 0)
		{
			// Same facing rule as FifthBossSkill, giving 270 or 90 from nDir.
			cDistance.Set_GuideInfo(pGuideInfo, 1, 270-(nDir>>1)*180, 10, 5.0f, 0.3f, 8);
			cMonster.Set_SkillDistance(pMon, pHero.ptHero, 600, 10, 50, -1, nHeight, 0, pGuideInfo, 0, 0);
		}
		else if(pAttackInfo.nSkillNo == 1)
		{
			// First free of five slots; if none is free the thunderstorm is skipped.
			for(i = 0 ; i < 5 ; i++)
			{
				pSkillTarget = cMap.m_pSkillTarget[i];
				if(pSkillTarget.nAttacker != Define.ATTACKER_NONE)
					continue;
				pSkillTarget.pSpr				= pMon.pEffectSpr;
				pSkillTarget.nAttacker			= Define.ATTACKER_MONSTER;
				pSkillTarget.nAttackerIndex		= pMon.nMonIndex;
				Util.SetPoint(pSkillTarget.ptPos, pMon.ptMon);
				pSkillTarget.nCurFrame			= -1;

				Util.SetAttackInfo(pSkillTarget.pAttackInfo, pAttackInfo);
				SetSkill_ThunderStorm(Define.ATTACKER_MONSTER, pMon.nMonIndex, pSkillTarget);
				break;
			}
		}
	}

	/// <summary>
	/// Skill 0 is a 400-range, 180-degree frontal hit; skill 1 launches feathers from the monster
	/// with range 1000.
	/// </summary>
	public void Ancient_FirstBossSkill(CMonObj pMon, CAttackInfo pAttackInfo, int nRange, int nRangeAngle)
	{
		CHeroObj		pHero;

		pHero = cHero.m_pHero;
		if(pAttackInfo.nSkillNo == 0)
		{
			//Hero가 죽었는지를 판단해서 넘겨준다.
			if(!pHero.bLive || pHero.nAction == Define.ACTION_DIE)
				return;

			// Passed-in values are overwritten, so callers cannot widen or narrow this attack.
			nRange		= 400;
			nRangeAngle	= 180;
			if(Util.Check_AttackRange(nRange, nRangeAngle, pMon.nAngle, pMon.ptMon, pHero.ptHero))
			{
				cMap.Set_TargetList(	Define.ATTACKER_MONSTER, pMon.nMonIndex,
										pAttackInfo, 1, 0, (int)pMon.nAngle, pActionValue);
			}
		}
		else if(pAttackInfo.nSkillNo == 1)
		{
			nRange = 1000;
			cMonSkillEffect.Set_Feather_SkillEffect(	Define.ATTACKER_MONSTER, pMon.nMonIndex,
														pAttackInfo,
														pMon.ptMon, nRange);
		}
	}

	// 놀의 탑 보스 스킬
	public void Infinite_BossSkill_Normal(CMonObj pMon, CAttackInfo pAttackInfo, int nRange, int nRangeAngle, int nMonNo)
	{							
		// Shared melee routine for several bosses: only skill 0 acts, and range and arc come from
		// the monster number.
		CHeroObj		pHero;

		if(pAttackInfo.nSkillNo != 0)
			return;

		pHero		= cHero.m_pHero;
		//Hero가 죽었는지를 판단해서 넘겨준다.
		if(!pHero.bLive || pHero.nAction == Define.ACTION_DIE)
			return;
		
		// Default arc is 90 degrees; cases that need a half circle override it. A number with no
		// case keeps the caller's nRange.
		nRangeAngle = 90;
		switch(nMonNo)
		{
			case 172:
				nRange = 150;
				break;
			case 173:
				nRange = 250;
				break;
			case 175:
				nRange		= 350;
				nRangeAngle	= 180;
				// Besides range, some cases add extras to the shared action values, which
				// SetBossSkill already reset: here special action 1 lasting 30.
				pActionValue.nSpecialAction = 1;
				pActionValue.nSpecialTime = 30;
				break;
			case 176:
				nRange = 400;
				pActionValue.nBlow = 1;
				break;
			case 179:
				nRange		= 200;
				nRangeAngle	= 180;
				break;
			case 182:
				nRange		= 250;
				nRangeAngle	= 180;
				break;
			case 219:
				nRange		= 300;
				nRangeAngle	= 180;							
				break;
			case 217:
				nRange = 200;
				break;
			case 184:
				// Widest case: range 1000 with a 180 arc, and special action 5 lasting 150.
				nRange		= 1000;
				nRangeAngle	= 180;
				pActionValue.nSpecialAction = 5;
				pActionValue.nSpecialTime	= 150;			
				break;
			case 185:
				nRange		= 300;
				nRangeAngle	= 180;							
				break;
		}
		// One range check covers every case above; on a hit the hero is added once, with whatever
		// action values the case set.
		if(Util.Check_AttackRange(nRange, nRangeAngle, pMon.nAngle, pMon.ptMon, pHero.ptHero))
		{
			cMap.Set_TargetList(	Define.ATTACKER_MONSTER, pMon.nMonIndex,
									pAttackInfo, 1, 0, (int)pMon.nAngle, pActionValue);
		}		
	}
	public void Infinite_3BossSkill(CMonObj pMon, CAttackInfo pAttackInfo, int nRange, int nRangeAngle)
	{
		int				i;
		CHeroObj		pHero;
		CSkillTarget	pSkillTarget;

		if(pAttackInfo.nSkillNo != 0)
			return;

		// Only skill 0 acts; unlike the other slot users, the knife rain is anchored at the hero's
		// position.
		pHero = cHero.m_pHero;
		for(i = 0 ; i < 5 ; i++)
		{
			pSkillTarget = cMap.m_pSkillTarget[i];
			if(pSkillTarget.nAttacker != Define.ATTACKER_NONE)
				continue;

			pSkillTarget.pSpr				= pMon.pEffectSpr;
			pSkillTarget.nAttacker			= Define.ATTACKER_MONSTER;
			pSkillTarget.nAttackerIndex		= pMon.nMonIndex;
			// Anchoring at the hero, not the monster, puts the damage waves around where the hero
			// stood at cast time.
			Util.SetPoint(pSkillTarget.ptPos, pHero.ptHero);
			pSkillTarget.nCurFrame			= -1;

			Util.SetAttackInfo(pSkillTarget.pAttackInfo, pAttackInfo);
			SetSkill_KnifeRain(Define.ATTACKER_MONSTER, pMon.nMonIndex, pSkillTarget);
			break;
		}		
	}
	public void Infinite_7BossSkill(CMonObj pMon, CAttackInfo pAttackInfo, int nRange, int nRangeAngle)
	{
		CHeroObj		pHero;
		int				nHeight;
		int				nDir;

		if(pAttackInfo.nSkillNo != 0)
			return;
		
		// Only skill 0 acts: one guided projectile at the hero's current position.
		pHero	= cHero.m_pHero;
		nHeight = cHero.Get_Hero_Height(false);
		nDir	= Util.Get_AngleToDir(pMon.nAngle);
		cDistance.Set_GuideInfo(pGuideInfo, 1, 270-(nDir>>1)*180, 10, 5.0f, 0.3f, 8);
		// Differs from Infinite_12BossSkill only in the last two arguments, 4 and 140 instead of 0
		// and 0.
		cMonster.Set_SkillDistance(pMon, pHero.ptHero, 500, 8, 50, -1, nHeight, 0, pGuideInfo, 4, 140);
	}
	public void Infinite_8BossSkill(CMonObj pMon, CAttackInfo pAttackInfo, int nRange, int nRangeAngle)
	{
		CHeroObj		pHero;

		if(pAttackInfo.nSkillNo != 0)
			return;

		pHero	= cHero.m_pHero;

		// Only skill 0 acts; box with half-width 300 and depth 400. This routine does not check
		// whether the hero is alive.
		int halfBoxW = 300;
		int nBoxH = 400;

		if(Util.Get_CalcuCollision(pMon.ptMon, 180, halfBoxW, nBoxH, (int)pMon.nAngle, pHero.ptHero) == true)
		{
			cMap.Set_TargetList(	Define.ATTACKER_MONSTER, pMon.nMonIndex,
									pAttackInfo, 1, 0, (int)pMon.nAngle, pActionValue);
		}
	}
	public void Infinite_11BossSkill(CMonObj pMon, CAttackInfo pAttackInfo, int nRange, int nRangeAngle)
	{
		CHeroObj		pHero;

		if(pAttackInfo.nSkillNo != 0)
			return;

		pHero	= cHero.m_pHero;

		// Effect and appointed strike both use the hero's position at this moment.
		cMonSkillEffect.Set_SkillEffect(Define.ATTACKER_MONSTER, pMon.nMonIndex, pHero.ptHero, 2);
		cMonster.Set_Appoint(pMon, pMon.pEffectSpr, 5, pHero.ptHero, -40, 150, 100, 0);
	}
	public void Infinite_12BossSkill(CMonObj pMon, CAttackInfo pAttackInfo, int nRange, int nRangeAngle)
	{
		CHeroObj		pHero;
		int				nHeight;
		int				nDir;


		if(pAttackInfo.nSkillNo != 0)
			return;

		pHero	= cHero.m_pHero;
		nHeight = cHero.Get_Hero_Height(false);
		nDir	= Util.Get_AngleToDir(pMon.nAngle);
		// Same guided shot as Infinite_7BossSkill but with 0 and 0 for the last two arguments.
		cDistance.Set_GuideInfo(pGuideInfo, 1, 270-(nDir>>1)*180, 10, 5.0f, 0.3f, 8);
		cMonster.Set_SkillDistance(pMon, pHero.ptHero, 500, 8, 50, -1, nHeight, 0, pGuideInfo, 0, 0);
	}
	public void Infinite_14BossSkill(CMonObj pMon, CAttackInfo pAttackInfo, int nRange, int nRangeAngle)
	{
		// Only skill 1 acts here, unlike most Infinite routines; it launches a glacier orb of
		// range 400 from the monster.
		if(pAttackInfo.nSkillNo != 1)
			return;

		nRange = 400;
		cMonSkillEffect.Set_GlacierOrb_SkillEffect(Define.ATTACKER_MONSTER, pMon.nMonIndex, pAttackInfo, pMon.ptMon, nRange);
	}
	public void Infinite_BossSkill_AnimalMove(CMonObj pMon, CAttackInfo pAttackInfo, int nRange, int nRangeAngle)
	{
		CHeroObj		pHero;
		int				nCalcAngle;

		if(pAttackInfo.nSkillNo != 0)
			return;

		pHero		= cHero.m_pHero;
		// The angle from monster to hero becomes the shot direction for the herd of moving
		// projectiles.
		nCalcAngle	= Util.Get_CalcuAngle(pMon.ptMon, pHero.ptHero, pMon.nAngle);
		SetSkill_AnimalMove(Define.ATTACKER_MONSTER, pMon.nMonIndex, pAttackInfo, pMon.ptMon, nCalcAngle);
	}

	public void Infinite_22BossSkill(CMonObj pMon, CAttackInfo pAttackInfo, int nRange, int nRangeAngle)
	{
		CHeroObj		pHero;
		int				nHeight;
		int				nDir;

		if(pAttackInfo.nSkillNo != 0)
			return;
		
		pHero	= cHero.m_pHero;
		nHeight = cHero.Get_Hero_Height(false);
		nDir	= Util.Get_AngleToDir(pMon.nAngle);
		// Same guided shot pattern, with a size argument of 40 and 1 and 60 in the last two
		// arguments.
		cDistance.Set_GuideInfo(pGuideInfo, 1, 270-(nDir>>1)*180, 10, 5.0f, 0.3f, 8);
		cMonster.Set_SkillDistance(pMon, pHero.ptHero, 500, 8, 40, -1, nHeight, 0, pGuideInfo, 1, 60);
	}

	//==============================================================================================================
	//	함수
	//==============================================================================================================
	//===========================================
	// 땅이 갈라지기
	//===========================================
	public void SetSkill_Earthquake(int nAttacker, int nAttackerIndex, CSkillTarget pSkillTarget)
	{
		int		i;
		// Four expanding waves: frame 8 hits 200 wide and 120 high, frame 15 300 by 180, frame 22
		// 400 by 240, frame 29 500 by 300. Each wave uses knock 60, and only the last carries
		// blow.
		int		nAniCount								= 60;
		int		nCount;
		int		[]nDmgFrame								= {8,15,22,29};
		int		[]nDmgSize								= {200, 300, 400, 500};
		int		[]nDmgAngle								= {120, 180, 240, 300};
		int		[]nAtkType								= {0, 0, 0, 1};

		// The skill target gets a zero move, so the earthquake stays where it was placed.
		Util.SetPoint(ptMove, 0, 0);

//땅이 갈라지기
		SetSkillTarget(eSkillType.Circle, 40, pSkillTarget);

		// SetSkillTarget has already reset pActionValue, so the knock and blow set in the loop are
		// the only values each damage entry receives.
		cMonSkillEffect.Set_Earthquake_SkillEffect(nAttacker, nAttackerIndex, pSkillTarget);
		nCount = nDmgFrame.Length;
		// One damage entry per frame, filling pDamage[0] through pDamage[3].
		for(i = 0 ; i < nCount ; i++)
		{
			pActionValue.nKnock 	= nAniCount;
			pActionValue.nBlow		= nAtkType[i];
			SetSkillDamage(pSkillTarget.pDamage[i], nDmgFrame[i], 0, 360, nDmgSize[i], nDmgAngle[i], pActionValue);
		}
	}
	//============================================================================
	//===========================================
	// 블리자드
	//===========================================
	public void SetSkill_Blizzard(int nAttacker, int nAttackerIndex, CSkillTarget pSkillTarget)
	{
		// Twenty random strikes, each 150 wide and 100 high, with blow and no knock, over an
		// animation of 20*8+5 = 165 frames.
		int			i;
		int			nCount				= 20;
		int			nDmgSize			= 150;
		int			nDmgAngle			= 100;

		// Zero move keeps the skill area fixed at its anchor.
		Util.SetPoint(ptMove, 0, 0);
//솟구치기
		SetSkillTarget(eSkillType.Circle, 20*8 +5, pSkillTarget);
		// Each pass sets one damage entry and its matching visual at the same offset, so the hit
		// and the effect line up.
		for(i = 0 ; i < nCount ; i++)
		{
			pActionValue.nKnock		= 0;
			pActionValue.nBlow		= 1;
			// Offsets are Rand results shifted down by 500 and 300, scattering strikes to both
			// sides of the anchor.
			ptEffect.x				= Util.Rand(0, 1000)-500;
			ptEffect.y				= Util.Rand(0, 600)-300;
			// Strikes land 6 frames apart from frame 17: i = 0 gives 17, i = 1 gives 23, i = 19
			// gives 131, all within the 165-frame animation.
			SetSkillDamage(pSkillTarget.pDamage[i], 6*i+10+7, 0, 360, nDmgSize, nDmgAngle, pActionValue, ptEffect);

			cMonSkillEffect.Set_Blizzard_SkillEffect(nAttacker, nAttackerIndex, pSkillTarget, i, ptEffect);
		}
	}
	//============================================================================
	//===========================================
	// 썬더스톰
	//===========================================
	public void SetSkill_ThunderStorm(int nAttacker, int nAttackerIndex, CSkillTarget pSkillTarget)
	{
		// Five hits 9 frames apart at 38, 47, 56, 65 and 74, each 340 by 200 with knock 40; only
		// the fifth carries blow.
		int		i;
		int		nCount;
		int		[]nDmgFrame								= {38, 47, 56, 65, 74};										
		int		nDmgSize								= 340;
		int		nDmgAngle								= 200;
		int		nKnock									= 40;
		int		[]nAtkType								= {0, 0, 0, 0, 1};
		
		Util.SetPoint(ptMove, 0, 0);
		// Animation count 91 outlasts the last hit at frame 74.
		SetSkillTarget(eSkillType.Circle, 91, pSkillTarget);	// 좀 오바지만..

		cMonSkillEffect.Set_ThunderStorm_SkillEffect(nAttacker, nAttackerIndex, pSkillTarget);
		nCount = nDmgFrame.Length;
		// Knock is set again on each pass, since SetSkillTarget cleared the shared action values
		// just before.
		for(i = 0 ; i < nCount ; i++)
		{
			pActionValue.nKnock 	= nKnock;
			pActionValue.nBlow		= nAtkType[i];
			SetSkillDamage(pSkillTarget.pDamage[i], nDmgFrame[i], 0, 360, nDmgSize, nDmgAngle, pActionValue);
		}
	}
	//============================================================================
	public void SetSkill_Meteo(int nAttacker, int nAttackerIndex, CSkillTarget pSkillTarget)
	{
		// Same timing and scatter as the blizzard (20 strikes, frames 17 to 131, 150 by 100), but
		// paired with the meteor effect.
		int			i;
		int			nCount				= 20;
		int			nDmgSize			= 150;
		int			nDmgAngle			= 100;

		Util.SetPoint(ptMove, 0, 0);
//솟구치기
		SetSkillTarget(eSkillType.Circle, 20*8 +5, pSkillTarget);
		// Damage entry and effect are set together with the same random offset so each meteor hits
		// where it is drawn.
		for(i = 0 ; i < nCount ; i++)
		{
			pActionValue.nKnock		= 0;
			pActionValue.nBlow		= 1;
			ptEffect.x			= Util.Rand(0, 1000)-500;
			ptEffect.y				= Util.Rand(0, 600)-300;
			SetSkillDamage(pSkillTarget.pDamage[i], 6*i+10+7, 0, 360, nDmgSize, nDmgAngle, pActionValue, ptEffect);

			cMonSkillEffect.Set_Meteo_SkillEffect(nAttacker, nAttackerIndex, pSkillTarget, i, ptEffect);
		}
	}
	//============================================================================
	public void SetSkill_KnifeRain(int nAttacker, int nAttackerIndex, CSkillTarget pSkillTarget)
	{
		// Same five-hit timing as the thunderstorm, with a smaller 250 by 150 area and knock 10;
		// only the last hit carries blow.
		int		i;
		int		nCount;
		int		[]nDmgFrame								= {38, 47, 56, 65, 74};										
		int		nDmgSize								= 250;
		int		nDmgAngle								= 150;
		int		nKnock									= 10;
		int		[]nAtkType								= {0, 0, 0, 0, 1};
		
		Util.SetPoint(ptMove, 0, 0);

		// The effect is requested after SetSkillTarget so the skill target already holds its type,
		// move and animation count.
		SetSkillTarget(eSkillType.Circle, 91, pSkillTarget);	// 좀 오바지만..
		cMonSkillEffect.Set_KnifeRain_SkillEffect(nAttacker, nAttackerIndex, pSkillTarget);
		nCount = nDmgFrame.Length;
		for(i = 0 ; i < nCount ; i++)
		{
			pActionValue.nKnock 	= nKnock;
			pActionValue.nBlow		= nAtkType[i];
			SetSkillDamage(pSkillTarget.pDamage[i], nDmgFrame[i], 0, 360, nDmgSize, nDmgAngle, pActionValue);
		}
	}
	//============================================================================
	public void SetSkill_AnimalMove(int nAttacker, int nAttackerIndex,
									CAttackInfo pAttackInfo, CPoint ptShotPos, int nShotAngle)
	{
		// Fires up to 40 projectiles from the Distance pool, each starting at a random point
		// around the shot position and all moving in the shot direction.
		CFrameInfo		pTempFrameInfo;
		int 			nAnimation;
		int				nAniNo				= -1;
		CSprite			pEffect;
		int				i, j, nAngle;
		int				nMoveValue			= 15;
		int				nDistanceSize		= 40;
		int				nMoveX, nMoveY;
		CDistance		pDistance;


		// Projectiles spawn only while the attacker's attack animation is positive and its frame
		// info has a repeat count of 0; otherwise nothing is fired.
		pTempFrameInfo 	= cUtil.GetObjectFrameInfo(nAttacker, nAttackerIndex);
		nAnimation		= cUtil.GetObjectAttack(nAttacker, nAttackerIndex);
		if(nAnimation <= 0 || pTempFrameInfo.nRepeatCount != 0)
			return;

		pEffect						= cUtil.GetObjectEffect(nAttacker, nAttackerIndex);
		CEffectGroup pEffectGroup	= cSprite.GetEffectGroup(nAttacker, nAttackerIndex);
		// Scans both back and front effect entries for the shooting entry.
		int nEffCnt					= pEffectGroup.nBackCount + pEffectGroup.nFrontCount;

		Util.ActionValue_Init(pActionValue);
		// The last entry with nShoot 1 and frame 0 wins; if none matches, nAniNo stays -1 and
		// ptEffect keeps its earlier value.
		for(i = 0 ; i < nEffCnt ; i++)
		{
			if(	pEffectGroup.pEffectInfo[i].nShoot == 1 &&
				pEffectGroup.pEffectInfo[i].nFrame == 0)
			{
				// Shots aimed past 180 degrees use the entry's animation; others use the animation
				// two further on.
				if(nShotAngle > 180)
				{
					nAniNo = pEffectGroup.pEffectInfo[i].nAniNo;
				}
				else
				{
					nAniNo = pEffectGroup.pEffectInfo[i].nAniNo + 2;
				}
				Util.SetPoint(ptEffect, pEffectGroup.pEffectInfo[i].ptPos.x+ptShotPos.x,
						pEffectGroup.pEffectInfo[i].ptPos.y+ptShotPos.y);		// 실제 발수하는 좌표
			}
		}
		// Each free slot among the first 40 pool entries gets one projectile. Every inner pass
		// looks at the same slot i, so an occupied slot is just passed over.
		for(i = 0 ; i < 40 ; i++)	// 갯수는 일정하게 40개 잡아 사용 40*4 = 160개까지..
		{
			for(j = 0; j < 200 ; j++)	// 하나의 발수만 거리로 1초 이상 넘을 수 없다.
			{
				pDistance = cDistance.m_pDistance[i];
				if(pDistance.bShot == true)
					continue;

				pDistance.pSpr			= pEffect;
				pDistance.nKind			= 0;
				pDistance.nAttacker		= nAttacker;
				pDistance.nAttackerIndex= nAttackerIndex;
				pDistance.nAniNo		= nAniNo;
				Util.FrameInfo_Init(pDistance.pFrameInfo);
				Util.Memset(pDistance.nTarget, 0);
				Util.Memset(pDistance.nTargetIndex, 0);
				pDistance.nCurTarget	= 0;
				pDistance.nMaxTarget	= 5;

				// Spawn direction spreads from the shot angle: with nShotAngle 90 and Rand giving
				// 3, nAngle = 90 + 120 + 30 = 240.
				nAngle 					= (nShotAngle + 120) + Util.Rand(0, 12)*10;
			
				// The spawn point is 300 units from the shot position along nAngle, with y taken
				// from negative cosine so angle 0 points up the screen.
				nMoveX					= Util.ROUND_OFF(Util.Get_MathSin(nAngle)*300);
				nMoveY					= Util.ROUND_OFF(-Util.Get_MathCos(nAngle)*(300));

				pDistance.ptPos.x		= ptShotPos.x + nMoveX;
				pDistance.ptPos.y		= ptShotPos.y + nMoveY;

				// All projectiles share the same per-tick move of 15 along nShotAngle, whatever
				// their spawn angle.
				pDistance.ptMove.x		= Util.ROUND_OFF(Util.Get_MathSin(nShotAngle)*nMoveValue);
				pDistance.ptMove.y		= Util.ROUND_OFF(-Util.Get_MathCos(nShotAngle)*nMoveValue);
				pDistance.nTickMove		= nMoveValue;

				pDistance.nTotalMove	= 0;
				pDistance.nRange		= 600;
				pDistance.nSize			= nDistanceSize;
				pDistance.nAngle		= nShotAngle;
				pDistance.bShot			= true;
				// Start frames are staggered by a random amount: Rand giving 100 yields 5 - 100 =
				// -95, spreading launches over time.
				pDistance.nShotFrame	= 5 - Util.Rand(0,150);
				pDistance.nImageAngle	= -1;

				// pActionValue was reset at the start of this method, so each projectile gets
				// default action values.
				Util.SetActionValue(pDistance.pActionValue, pActionValue);

				Util.SetAttackInfo(pDistance.pAttackInfo, pAttackInfo);
				break;
			}
		}
	}
	//=====================================================================================================
	public void SetSkillTarget(int nSkillType, int nAniCnt, CSkillTarget pSkillTarget)
	{
		// Resets the shared action values, so callers must set knock and blow after this call, as
		// every SetSkill_* builder does.
		Util.ActionValue_Init(pActionValue);
		pSkillTarget.nSkillType		= nSkillType;
		Util.SetPoint(pSkillTarget.ptMove, ptMove);
		pSkillTarget.nAniCnt		= nAniCnt;
	}

	/// <summary>
	/// Fills one damage entry with its frame, angle span and size, at zero offset from the skill
	/// anchor; the pActionValue parameter here is the one passed in, not the field.
	/// </summary>
	public void SetSkillDamage(	CSkillDamage pDamage, int nDmgFrame, int nDmgStartAngle, int nDmgEndAngle,
				 				int nDmgRangeW, int nDmgRangeH, CActionValue pActionValue)	// 데미지를 Set한다.
	{
		pDamage.nDmgFrame		= nDmgFrame;
		pDamage.nDmgStartAngle	= nDmgStartAngle;
		pDamage.nDmgEndAngle	= nDmgEndAngle;
		pDamage.nDmgRangeW		= nDmgRangeW;
		pDamage.nDmgRangeH		= nDmgRangeH;
		Util.SetPoint(pDamage.ptDmg, 0, 0);
		Util.SetActionValue(pDamage.pActionValue, pActionValue);
	}
	/// <summary>
	/// Same as the overload above, but places the damage at ptPos relative to the anchor, as the
	/// blizzard and meteor scatter strikes use.
	/// </summary>
	public void SetSkillDamage(	CSkillDamage pDamage, int nDmgFrame, int nDmgStartAngle, int nDmgEndAngle,
		 						int nDmgRangeW, int nDmgRangeH, CActionValue pActionValue,
								CPoint ptPos)	// 데미지를 Set한다.
	{
		pDamage.nDmgFrame		= nDmgFrame;
		pDamage.nDmgStartAngle	= nDmgStartAngle;
		pDamage.nDmgEndAngle	= nDmgEndAngle;
		pDamage.nDmgRangeW		= nDmgRangeW;
		pDamage.nDmgRangeH		= nDmgRangeH;
		Util.SetPoint(pDamage.ptDmg, ptPos);
		Util.SetActionValue(pDamage.pActionValue, pActionValue);
	}
}
