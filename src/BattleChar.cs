/*
 * Runs up to three AI or network-driven characters that fight beside or against the hero. They
 * live in fixed slots held by a lazily created singleton. Initialize must run first, because most
 * methods use the singletons it caches. After that, a caller claims a slot with GetBattleObj and
 * fills its character info, BattleChar_Load prepares every claimed slot, and then Object_Proc
 * (local AI) or RaidObject_Proc (replay of queued RaidUserInfo updates) runs once per frame, with
 * Object_Draw and Shadow_Draw rendering each slot. Team kind 1 chases and hits monsters and team
 * kind 2 chases and hits the hero. Hits go to cMap.Set_TargetList, and knockback and lift come
 * back through SetActionList and BattleMove_Proc.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using server;

/// <summary>
/// Keeps the per-frame state of the three battle slots and the rules for moving between action
/// codes.
/// </summary>
public class BattleChar
{
	/// <summary>
	/// The loops and the array below use the literal 3, not this constant, so a change in slot
	/// count has to be made in every place.
	/// </summary>
	public const int MAX_BATTLECHAR_COUNT = 3;
	public const int BATTLE_CHAR = Define.TARGET_BATTLECHAR;
	/// <summary>
	/// Matches the -1 written to nSkillNo throughout, which marks the attack info as carrying no
	/// skill.
	/// </summary>
	public const int SKILLNO_NONE = -1;

	/// <summary>
	/// Created on first read of Instance; the constructor fills the slot array, but the cached
	/// singletons stay null until Initialize.
	/// </summary>
	private static BattleChar _instance = null;

	/// <summary>
	/// A slot is claimed when bLoad is set (GetBattleObj). Object_Proc and RaidObject_Proc only
	/// process slots that are both loaded and live.
	/// </summary>
	public CBattleObj[] m_pBattle = new CBattleObj[3];

	/// <summary>
	/// This field and the cached singletons below are assigned in Initialize, so any method that
	/// uses them before Initialize runs will dereference null.
	/// </summary>
	private Map cMap;

	private ForceSprite cSprite;

	private Graphics cGraphics;

	private Hero cHero;

	private CharSkill cSkill;

	private BattleManager cBattleManager;

	private PetManager cPetManager;

	private CharSummon cCharSummon;

	private ItemManager cItemManager;

	private CharInfoManager cCharInfoManager;

	private Distance cDistance;

	private Appoint cAppoint;

	private Monster cMonster;

	private SuckEffect cSuckEffect;

	private CharacterLoader cCharacterLoader;

	private SkillManager cSkillManager;

	private BuffManager cBuffManager;

	private ForceText cText;

	/// <summary>
	/// Scratch point reused by the movement methods to hold each candidate position before
	/// Battle_Moveable_Check accepts or rejects it.
	/// </summary>
	private CPoint ptChar = new CPoint();

	/// <summary>
	/// Sprite draw offset that Battle_SpriteMove adds to and Battle_SetAngle resets to (0,0);
	/// Object_Draw passes it to Sprite_drawAni.
	/// </summary>
	private CPoint ptSprite = new CPoint();

	/// <summary>
	/// Filled by cDistance.GetDistanceEffect in Set_Distance with the launch offset of a
	/// projectile.
	/// </summary>
	private CPoint ptEffect = new CPoint();

	/// <summary>
	/// Shared scratch action value. The hit-processing methods reset it before use and pass it to
	/// Set_TargetList or copy it into projectiles, so it is meaningful only within one such call.
	/// </summary>
	private CActionValue pActionValue = new CActionValue();

	/// <summary>
	/// Fills every slot up front so later code can index m_pBattle without null checks.
	/// </summary>
	public BattleChar()
	{
		for (int i = 0; i < 3; i++)
		{
			m_pBattle[i] = new CBattleObj();
		}
	}

	public static BattleChar Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new BattleChar();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Must run before any slot logic, for example BattleCharInfo_Init calls cCharInfoManager and
	/// every movement check reads cMap.
	/// </summary>
	public void Initialize()
	{
		cMap = Map.Instance;
		cSprite = ForceSprite.Instance;
		cGraphics = Graphics.Instance;
		cHero = Hero.Instance;
		cSkill = CharSkill.Instance;
		cBattleManager = BattleManager.Instance;
		cPetManager = PetManager.Instance;
		cCharSummon = CharSummon.Instance;
		cItemManager = ItemManager.Instance;
		cCharInfoManager = CharInfoManager.Instance;
		cDistance = Distance.Instance;
		cAppoint = Appoint.Instance;
		cMonster = Monster.Instance;
		cSuckEffect = SuckEffect.Instance;
		cSkillManager = SkillManager.Instance;
		cBuffManager = BuffManager.Instance;
		cText = ForceText.Instance;
	}

	/// <summary>
	/// Resets one slot's animation and position state and registers it with a map sort entry. Shot,
	/// knock and blow frames use -1 as "not running", because Battle_FrameProc only advances
	/// counters that are zero or more. nBattleNo must equal the slot index, because the hit checks
	/// look the attacker up again through m_pBattle[nBattleNo].
	/// </summary>
	public void Battle_Init(int nCode, int nIndex, CSortObj pSort)
	{
		CBattleObj cBattleObj = m_pBattle[nIndex];
		cBattleObj.nCode = nCode;
		cBattleObj.nShotFrame = -1;
		cBattleObj.nKnockFrame = -1;
		cBattleObj.nBlowFrame = -1;
		cBattleObj.ptBattle.x = 0;
		cBattleObj.ptBattle.y = 0;
		cBattleObj.nAniNo = 0;
		cBattleObj.nWidth = 64;
		cBattleObj.nHeight = 90;
		cBattleObj.nUpperZ = 0;
		cBattleObj.nBattleNo = nIndex;
		cBattleObj.bBot = false;
		// Hands the sort entry kind 13, this slot's index and its position point.
		cMap.Set_ObjectSort_Info(pSort, 13, 0, nIndex, cBattleObj.ptBattle);
	}

	/// <summary>
	/// Clearing bLoad on all three slots releases them, so GetBattleObj can hand them out again.
	/// </summary>
	public void Battle_InfoInit()
	{
		for (int i = 0; i < 3; i++)
		{
			Battle_InfoInit(m_pBattle[i]);
		}
	}

	/// <summary>
	/// -2 marks weapon, wing and avatar as not yet set up, as distinct from the -1 that
	/// BattleChar_Setting writes when the matching equipment slot is empty.
	/// </summary>
	public void Battle_InfoInit(CBattleObj pBattle)
	{
		pBattle.bLoad = false;
		pBattle.bLive = false;
		pBattle.nWeapon = -2;
		pBattle.nWing = -2;
		pBattle.nAvatar = -2;
		BattleCharInfo_Init(pBattle.pCharInfo);
	}

	/// <summary>
	/// Zeroes the character record. Equipment, pet slots 1 and 2, and cooldowns are reset through
	/// cCharInfoManager, so this needs Initialize to have run.
	/// </summary>
	public void BattleCharInfo_Init(CCharInfo pCharInfo)
	{
		pCharInfo.nCharDBID = 0L;
		pCharInfo.nTeamKind = 0;
		pCharInfo.pName = string.Empty;
		pCharInfo.nLevel = 0;
		pCharInfo.nClass = 0;
		pCharInfo.nJobKind = 0;
		pCharInfo.nJobLevel = 0;
		pCharInfo.nScore = 0;
		pCharInfo.nGrade = 0;
		pCharInfo.nRanking = 0;
		pCharInfo.nCurHP = 0;
		pCharInfo.nCurMP = 0;
		Util.Memset(pCharInfo.nInvestElixir, 0);
		Util.Memset(pCharInfo.nSkillCode, 0);
		Util.Memset(pCharInfo.nSkillLevel, 0);
		cCharInfoManager.EquipItem_Init(pCharInfo);
		cCharInfoManager.EquipPet_Init(pCharInfo, 1);
		cCharInfoManager.EquipPet_Init(pCharInfo, 2);
		cCharInfoManager.CoolTime_Init(pCharInfo);
	}

	/// <summary>
	/// Copies pCharInfo2 into pCharInfo field by field. The array copies use fixed counts (5
	/// elixirs, 16 skill codes and levels, 9 items, 8 equipped and 8 battle pets), so both records
	/// need arrays at least that long. Items and pets go through the manager setters into the
	/// destination's existing objects, so no element reference is shared between the two records.
	/// </summary>
	public void SetBattleCharInfo(CCharInfo pCharInfo, CCharInfo pCharInfo2)
	{
		pCharInfo.nCharDBID = pCharInfo2.nCharDBID;
		pCharInfo.nTeamKind = pCharInfo2.nTeamKind;
		pCharInfo.pName = pCharInfo2.pName;
		pCharInfo.nLevel = pCharInfo2.nLevel;
		pCharInfo.nClass = pCharInfo2.nClass;
		pCharInfo.nJobKind = pCharInfo2.nJobKind;
		pCharInfo.nJobLevel = pCharInfo2.nJobLevel;
		pCharInfo.nScore = pCharInfo2.nScore;
		pCharInfo.nGrade = pCharInfo2.nGrade;
		pCharInfo.nRanking = pCharInfo2.nRanking;
		pCharInfo.nCurHP = pCharInfo2.nCurHP;
		pCharInfo.nCurMP = pCharInfo2.nCurMP;
		Util.ArrayCopy(pCharInfo2.nInvestElixir, 0, pCharInfo.nInvestElixir, 5);
		Util.ArrayCopy(pCharInfo2.nSkillCode, 0, pCharInfo.nSkillCode, 16);
		Util.ArrayCopy(pCharInfo2.nSkillLevel, 0, pCharInfo.nSkillLevel, 16);
		for (int i = 0; i < 9; i++)
		{
			cItemManager.SetItemInfo(pCharInfo.pEquipItem[i], pCharInfo2.pEquipItem[i]);
		}
		for (int j = 0; j < 8; j++)
		{
			cPetManager.SetPetInfo(pCharInfo.pEquipPet[j], pCharInfo2.pEquipPet[j]);
		}
		for (int k = 0; k < 8; k++)
		{
			cPetManager.SetPetInfo(pCharInfo.pBattlePet[k], pCharInfo2.pBattlePet[k]);
		}
	}

	public void Battle_SortInit()
	{
		// The three slots use sort entries 380 to 382 of cMap.m_pSort, each reset with code 0.
		int nIndex = 380;
		for (int i = 0; i < 3; i++)
		{
			Battle_Init(0, i, cMap.m_pSort[nIndex + i]);
		}
	}

	/// <summary>
	/// Prepares every claimed slot for a fight: it marks the slot live, clears lift, immunity and
	/// target, stamps the team and runs BattleChar_Setting. Slots that were never claimed stay
	/// dead.
	/// </summary>
	public void BattleChar_Load(int teamKind)
	{
		for (int i = 0; i < 3; i++)
		{
			CBattleObj cBattleObj = m_pBattle[i];
			if (cBattleObj.bLoad)
			{
				cBattleObj.bLive = true;
				cBattleObj.nUpperZ = 0;
				cBattleObj.nAllImmuneFrame = 0;
				Battle_TargetInit(cBattleObj);
				cBattleObj.pCharInfo.nTeamKind = teamKind;
				BattleChar_Setting(cBattleObj);
				// _RaidObject_Proc decrements this before testing it, so 3 gives 2 and 1 on the
				// first two frames (queue skipped) and 0 on the third, when queued updates start
				// to apply.
				cBattleObj.nRaidDelay = 3;
			}
		}
	}

	/// <summary>
	/// Target type 0 means no target; the follow procs search for a new one only while it is 0.
	/// </summary>
	public void Battle_TargetInit(CBattleObj pBattle)
	{
		pBattle.nTargetType = 0;
		pBattle.nTargetIndex = -1;
	}

	/// <summary>
	/// The buff arrays have one entry per skill (count from DataUtil.GetCount(12, 0)) and are
	/// indexed by skill number in Battle_SetSkillBuff. They are allocated only while pSkillBuff is
	/// null, so later calls reuse and reset the same arrays.
	/// </summary>
	public void Battle_Buff_Init(CBattleObj pBattle)
	{
		int count = DataUtil.GetCount(12, 0);
		if (pBattle.pSkillBuff == null)
		{
			pBattle.pSkillBuff = new CBuffInfo[count];
			pBattle.pSkillDeBuff = new CBuffInfo[count];
			pBattle.pStealBuff = new CBuffInfo[count];
			for (int j = 0; j < count; j++)
			{
				pBattle.pSkillBuff[j] = new CBuffInfo();
				pBattle.pSkillDeBuff[j] = new CBuffInfo();
				pBattle.pStealBuff[j] = new CBuffInfo();
			}
		}
		for (int i = 0; i < count; i++)
		{
			BuffManager.Instance.BuffInfo_Init(pBattle.pSkillBuff[i]);
		}
		for (int k = 0; k < count; k++)
		{
			BuffManager.Instance.BuffInfo_Init(pBattle.pSkillDeBuff[k]);
		}
		for (int l = 0; l < count; l++)
		{
			BuffManager.Instance.BuffInfo_Init(pBattle.pStealBuff[l]);
		}
		// The three weapon debuff slots are fixed and have no per-skill sizing.
		for (int m = 0; m < 3; m++)
		{
			pBattle.pWeaponDeBuff[m].nValue = 0;
			pBattle.pWeaponDeBuff[m].nRemainTime = 0;
		}
	}

	/// <summary>
	/// Picks one of three weapon debuff slots from nKind. Kind 48 uses slot 0 with time nAddValue /
	/// 10 (125 gives 12), kind 54 uses slot 1 with value nAddValue and time 60, and every other
	/// kind uses slot 2 with time 30. While slot 0 runs Battle_Hotkey_Check refuses skills, and
	/// while slot 2 runs Battle_Control_Check reports the slot as not controllable.
	/// </summary>
	public void Set_WeaponDeBuff(CBattleObj pBattle, int nKind, int nAddValue)
	{
		int num;
		int nValue = 0;
		int nRemainTime;
		switch (nKind)
		{
		case 48:
			num = 1;
			nRemainTime = nAddValue / 10;
			break;
		case 54:
			num = 2;
			nValue = nAddValue;
			nRemainTime = 60;
			break;
		default:
			num = 3;
			nRemainTime = 30;
			break;
		}
		CWeaponBuffInfo cWeaponBuffInfo = pBattle.pWeaponDeBuff[num - 1];
		cWeaponBuffInfo.nValue = nValue;
		cWeaponBuffInfo.nRemainTime = nRemainTime;
	}

	/// <summary>
	/// Resets combat state and reads the loadout. Team kind 2 also arms the PvP state with a 5400
	/// countdown that IsBattleEnd decrements once per call. Equipment slots 0, 7 and 8 give weapon,
	/// wing and avatar numbers, and an empty slot (nDBID 0) leaves -1. The final attack index from
	/// the class bounds the combo in Battle_Attack_Check.
	/// </summary>
	public void BattleChar_Setting(CBattleObj pBattle)
	{
		CCharInfo pCharInfo = pBattle.pCharInfo;
		if (pCharInfo.nTeamKind == 2)
		{
			PvpState.Remain = 5400;
			PvpState.State = 1;
		}
		else
		{
			PvpState.State = 0;
		}
		Battle_Buff_Init(pBattle);
		ActionList_Init(pBattle);
		for (int i = 0; i < 7; i++)
		{
			Util.Set_DashEffect_Reset(pBattle.pDashInfo.pDashEffect[i]);
		}
		pBattle.nWeapon = -1;
		pBattle.nWing = -1;
		pBattle.nAvatar = -1;
		pBattle.nTotalDamage = 0;
		CItem cItem = pBattle.pCharInfo.pEquipItem[0];
		if (cItem.nDBID != 0)
		{
			pBattle.nWeapon = Util.GetNo(cItem.nCode);
		}
		cItem = pBattle.pCharInfo.pEquipItem[7];
		if (cItem.nDBID != 0)
		{
			pBattle.nWing = Util.GetNo(cItem.nCode);
		}
		cItem = pBattle.pCharInfo.pEquipItem[8];
		if (cItem.nDBID != 0)
		{
			pBattle.nAvatar = Util.GetNo(cItem.nCode);
		}
		cBattleManager.BattleSkillInfo_Init(pBattle);
		cBattleManager.SetBattleCharInfo(pBattle);
		Util.AttackInfo_Init(pBattle.pAttackInfo);
		pBattle.nFinalAttack = Util.GetFinalAttack(pBattle.pCharInfo.nClass);
	}

	/// <summary>
	/// Puts the hero at (156,590) facing 90 and this slot at (1380,590) facing 270, so the two
	/// start on the same row and face each other.
	/// </summary>
	public void BattlePos_Setting(CBattleObj pBattle)
	{
		cHero.Hero_SetPos(156, 590);
		cHero.Hero_SetState(0, 90);
		Battle_SetPos(pBattle, 1380, 590);
		Battle_SetState(pBattle, 0, 270);
	}

	/// <summary>
	/// Claims the first free slot by setting bLoad, so repeated calls return different slots; null
	/// once all three are claimed.
	/// </summary>
	public CBattleObj GetBattleObj()
	{
		for (int i = 0; i < 3; i++)
		{
			CBattleObj cBattleObj = m_pBattle[i];
			if (!cBattleObj.bLoad)
			{
				cBattleObj.bLoad = true;
				return cBattleObj;
			}
		}
		return null;
	}

	/// <summary>
	/// With bMove the lift in nUpperZ, accumulated by BattleMove_Proc, is taken off: height 90 with
	/// nUpperZ 20 gives 70.
	/// </summary>
	public int Get_Battle_Height(CBattleObj pBattle, bool bMove)
	{
		int num = pBattle.nHeight;
		if (bMove)
		{
			num -= pBattle.nUpperZ;
		}
		return num;
	}

	/// <summary>
	/// Builds the body sprite from class, avatar, weapon and wing, plus the effect sprite. It reads
	/// nWeapon, nWing and nAvatar, so it belongs after BattleChar_Setting has set them.
	/// </summary>
	public void Battle_SpriteLoad(CBattleObj pBattle)
	{
		int nClass = pBattle.pCharInfo.nClass;
		CharacterLoader.Character(pBattle.pSpr, nClass);
		CharacterLoader.Avatar(pBattle.pSpr, nClass, pBattle.nAvatar);
		CharacterLoader.Weapon(pBattle.pSpr, pBattle.nWeapon, nClass);
		CharacterLoader.Wing(pBattle.pSpr, pBattle.nWing);
		CharacterLoader.Effect(pBattle.pEffectSpr, nClass);
	}

	/// <summary>
	/// Releases both sprite sets of all three slots, whether or not they were claimed.
	/// </summary>
	public void Battle_Release()
	{
		for (int i = 0; i < 3; i++)
		{
			CharacterLoader.Release(m_pBattle[i].pSpr);
			CharacterLoader.Release(m_pBattle[i].pEffectSpr);
		}
	}

	public void Battle_SetPos(CBattleObj pBattle, int nPosX, int nPosY)
	{
		pBattle.ptBattle.x = nPosX;
		pBattle.ptBattle.y = nPosY;
	}

	public void Battle_SetState(CBattleObj pBattle, int nState, int nAngle)
	{
		Battle_SetAction(pBattle, nState, nAngle);
	}

	/// <summary>
	/// Central state change. nAction is stored before Battle_SetAngle because that method chooses
	/// the animation from the new action. Leaving action 5 clears the skill, and any action other
	/// than 0 or 1 drops the current target. Entering 13, 16 or 17 immediately tries hotkey 0 out
	/// of range.
	/// </summary>
	public void Battle_SetAction(CBattleObj pBattle, int nAction, int nAngle)
	{
		// While the current action is anything but 0 or 1, requests for action 2 or 13 (the ones
		// SetActionList starts for list kinds 1 and 2) are dropped and leave the current action
		// running.
		if (pBattle.nAction != 0 && pBattle.nAction != 1 && (nAction == 2 || nAction == 13))
		{
			return;
		}
		pBattle.nAction = nAction;
		Util.FrameInfo_Init(pBattle.pFrameInfo);
		Battle_SetAngle(pBattle, nAngle);
		if (nAction != 5)
		{
			pBattle.pAttackInfo.nSkillNo = -1;
			pBattle.pAttackInfo.nSkillLevel = 0;
			pBattle.nSkillMove = 0;
			pBattle.bSkillMove = false;
		}
		if (nAction != 0 && nAction != 1)
		{
			Battle_TargetInit(pBattle);
		}
		if (nAction == 13 || nAction == 16 || nAction == 17)
		{
			Battle_Hotkey_Check(pBattle, 0, null, false);
		}
	}

	/// <summary>
	/// Chooses nAniNo as a base from pSpr.nAct plus a direction from Get_AngleToDir, and resets
	/// dash, sprite offset and hit counters. Attack and skill animations come in blocks of four per
	/// type (the shift by 2). With nAct[4] = 40, dir 1 and attack type 2, the number is 40 + 1 + 8
	/// = 49. Types from 3 up are first mapped through Util.GetAttackAni for the class.
	/// </summary>
	public void Battle_SetAngle(CBattleObj pBattle, int nAngle)
	{
		int[] nAct = pBattle.pSpr.nAct;
		int nAction = pBattle.nAction;
		int nClass = pBattle.pCharInfo.nClass;
		int dir = Util.Get_AngleToDir(nAngle);
		CAttackInfo pAttackInfo = pBattle.pAttackInfo;
		Util.SetPoint(ptSprite, 0, 0);
		Util.DashInfo_Init(pBattle.pDashInfo);
		pAttackInfo.nCurAttack = 0;
		pBattle.nMaxAttack = 0;
		// C# % keeps the sign, so 450 becomes 90 but a negative angle stays negative.
		pBattle.nAngle = nAngle % 360;
		if (nAction == 2 || nAction == 15 || nAction == 14 || nAction == 13)
		{
			pAttackInfo.nAttackType = -1;
			pBattle.nAniNo = nAct[2] + dir;
		}
		else if (nAction == 16 || nAction == 17)
		{
			pAttackInfo.nAttackType = -1;
			pBattle.nNext_AttackType = -1;
			pBattle.nAniNo = nAct[3] + dir;
		}
		else if (nAction == 4)
		{
			pAttackInfo.nSkillNo = -1;
			pAttackInfo.nSkillLevel = 0;
			if (pAttackInfo.nAttackType >= 3)
			{
				pBattle.nAniNo = nAct[4] + dir + (Util.GetAttackAni(nClass, pAttackInfo.nAttackType) << 2);
			}
			else
			{
				pBattle.nAniNo = nAct[4] + dir + (pAttackInfo.nAttackType << 2);
			}
			pBattle.nMaxAttack = Util.GetDamageCount(pBattle.pSpr, pBattle.nAniNo, pBattle.pDamageFrameInfo);
		}
		else if (nAction == 5)
		{
			// Casting frames come from skill field 24 scaled down by the casting increase in units
			// of 1/10000, with at least 3 frames. Field 30 with increase 2000 gives 30 * 8000 /
			// 10000 = 24, and an increase of 10000 or more gives the minimum of 3.
			CCasting pCasting = pBattle.pFrameInfo.pCasting;
			pBattle.nAniNo = nAct[nAction] + dir + (Util.GetSkillAni(nClass, pAttackInfo.nSkillNo) << 2);
			pBattle.nMaxAttack = Util.GetDamageCount(pBattle.pSpr, pBattle.nAniNo, pBattle.pDamageFrameInfo);
			int info = DataUtil.GetInfo(12, 0, pAttackInfo.nSkillNo, 24);
			int castingIncrease = cBattleManager.GetCastingIncrease(pBattle);
			pCasting.nMaxCasting = Util.MAX(3, info * Util.MAX(0, 10000 - castingIncrease) / 10000);
			pCasting.nCurCasting = 0;
			pCasting.nSkillCode = Util.GetCode(12, 0, pAttackInfo.nSkillNo);
		}
		else if (nAction == 7)
		{
			pBattle.nAniNo = nAct[1] + dir;
			pBattle.pDashInfo.nDashDelay = 2;
			Util.SetDashPos(pBattle.pDashInfo, pBattle.ptBattle, (pBattle.nAngle + 180) % 360);
		}
		else
		{
			pBattle.nAniNo = nAct[nAction] + dir;
		}
	}

	/// <summary>
	/// True only when weapon debuff slot 2 has run out and the stun and freeze frames are not
	/// positive. These counters go down by one per frame in Battle_FrameProc.
	/// </summary>
	public bool Battle_Control_Check(CBattleObj pBattle)
	{
		return pBattle.pWeaponDeBuff[2].nRemainTime <= 0 && pBattle.nStunFrame <= 0 && pBattle.nFreezeFrame <= 0;
	}

	/// <summary>
	/// Returns 0 only when a combo starts from action 0 or 1 with no attack type, which tells
	/// Battle_FollowMove to enter action 4; every other case returns -1. During a combo that has
	/// not reached nFinalAttack it queues the next type, which _Object_Proc applies when the
	/// current animation ends. With final attack 3 the chain runs 0, 1, 2, 3 and then stops.
	/// </summary>
	public int Battle_Attack_Check(CBattleObj pBattle)
	{
		CAttackInfo pAttackInfo = pBattle.pAttackInfo;
		// nSpeedFrame is set to 8 when a combo ends, so no new combo starts for those frames.
		if (pBattle.nSpeedFrame > 0)
		{
			return -1;
		}
		if (pAttackInfo.nAttackType == -1)
		{
			if (pBattle.nAction == 0 || pBattle.nAction == 1)
			{
				pAttackInfo.nAttackType = 0;
				return pAttackInfo.nAttackType;
			}
		}
		else if (pAttackInfo.nAttackType != pBattle.nFinalAttack)
		{
			pBattle.nNext_AttackType = pAttackInfo.nAttackType + 1;
		}
		return -1;
	}

	/// <summary>
	/// Tries hotkey slot nIndex and returns true only if it started a dash or a skill and put the
	/// hotkey on cooldown. Empty or cooling hotkeys, codes whose category is not 12, and an active
	/// weapon debuff slot 0 all refuse. bRange says whether a target is in reach.
	/// </summary>
	public bool Battle_Hotkey_Check(CBattleObj pBattle, int nIndex, CPoint ptTarget, bool bRange)
	{
		CAttackInfo pAttackInfo = pBattle.pAttackInfo;
		int num = pBattle.pCharInfo.nHotkey[nIndex];
		if (num == 0 || cCharInfoManager.GetCurCoolTime(pBattle.pCharInfo, num) > 0)
		{
			return false;
		}
		int num2 = Util.GetCategory(num);
		if (num2 != 12)
		{
			return false;
		}
		int num3 = Util.GetNo(num);
		int skillLevel = cCharInfoManager.GetSkillLevel(pBattle.pCharInfo, num);
		int info = DataUtil.GetInfo(num, 4);
		if (pBattle.pWeaponDeBuff[0].nRemainTime > 0)
		{
			return false;
		}
		// Skill number 0 starts the dash (action 7). In range it rolls Util.Rand(0, 99) and gives
		// up on rolls under 70, and with a target point it first turns toward it.
		if (num3 == 0)
		{
			if (bRange)
			{
				int num4 = Util.Rand(0, 99);
				if (num4 < 70)
				{
					return false;
				}
			}
			pAttackInfo.nSkillNo = -1;
			pAttackInfo.nSkillLevel = 0;
			if (ptTarget != null)
			{
				pBattle.nAngle = Util.Get_CalcuAngle(pBattle.ptBattle, ptTarget, pBattle.nAngle);
			}
			Battle_SetState(pBattle, 7, pBattle.nAngle);
		}
		else if (info == 0)
		{
			if (bRange)
			{
				pAttackInfo.nSkillNo = num3;
				pAttackInfo.nSkillLevel = skillLevel;
				Battle_SetState(pBattle, 5, pBattle.nAngle);
			}
			else
			{
				return false;
			}
		}
		else
		{
			pAttackInfo.nSkillNo = num3;
			pAttackInfo.nSkillLevel = skillLevel;
			Battle_SetState(pBattle, 5, pBattle.nAngle);
		}
		pAttackInfo.nAttackType = -1;
		cCharInfoManager.SetMaxCoolTime(pBattle.pCharInfo, num);
		return true;
	}

	/// <summary>
	/// Sends the four skill numbers shown to their cSkill setup, with attacker kind 6 and this
	/// slot's index; any other skill number does nothing.
	/// </summary>
	public void Battle_SetSkillAttack(int battleIndex, CSkillTarget pSkillTarget)
	{
		CBattleObj cBattleObj = m_pBattle[battleIndex];
		int num = Util.GetNo(pSkillTarget.pAttackInfo.nSkillNo);
		switch (num)
		{
		case 16:
			cSkill.SetSkill_Earthquake(6, battleIndex, pSkillTarget);
			break;
		case 23:
			cSkill.SetSkill_RainFire(6, battleIndex, pSkillTarget);
			break;
		case 26:
			cSkill.SetSkill_ThunderStorm(6, battleIndex, pSkillTarget);
			break;
		case 27:
			cSkill.SetSkill_GlacierOrb(6, battleIndex, pSkillTarget.pAttackInfo, cBattleObj.ptBattle);
			break;
		}
	}

	/// <summary>
	/// Counts every skill cooldown down by one per call and clamps at 0.
	/// </summary>
	public void SkillCoolTime_Proc(CBattleObj pBattle)
	{
		int count = DataUtil.GetCount(12, 0);
		CCharInfo pCharInfo = pBattle.pCharInfo;
		for (int i = 0; i < count; i++)
		{
			int num = pCharInfo.nSkillCoolTime[i];
			int num2 = num - 1;
			pCharInfo.nSkillCoolTime[i] = num2;
			if (num2 < 0)
			{
				pCharInfo.nSkillCoolTime[i] = 0;
			}
		}
	}

	/// <summary>
	/// Team kind 1 hunts monsters and team kind 2 hunts the hero; other team kinds do not move on
	/// their own.
	/// </summary>
	public void Battle_Follow_Proc(CBattleObj pBattle)
	{
		CCharInfo pCharInfo = pBattle.pCharInfo;
		if (pCharInfo.nTeamKind == 1)
		{
			Monster_Follow_Proc(pBattle);
		}
		else if (pCharInfo.nTeamKind == 2)
		{
			Hero_Follow_Proc(pBattle);
		}
	}

	/// <summary>
	/// With no target, path-searches to every monster that MonTargetCheck accepts and keeps the one
	/// with the shortest positive path length under 200. Path lengths 15, 8 and 0 pick the second;
	/// 0 means no path and is skipped. The follow move then runs only if some target was chosen.
	/// </summary>
	public void Monster_Follow_Proc(CBattleObj pBattle)
	{
		if (pBattle.nTargetType == 0)
		{
			int m_nMonCount = cMonster.m_nMonCount;
			int num = 200;
			for (int i = 0; i < m_nMonCount; i++)
			{
				CMonObj cMonObj = cMonster.m_pMon[i];
				if (cMonster.MonTargetCheck(cMonObj, pBattle.pCharInfo.nTeamKind))
				{
					cMap.PathSearch(pBattle.pFindPath, pBattle.ptBattle, cMonObj.ptMon);
					int nIndex = pBattle.pFindPath.nIndex;
					if (nIndex > 0 && num > nIndex)
					{
						num = nIndex;
						pBattle.nTargetType = 5;
						pBattle.nTargetIndex = i;
					}
				}
			}
		}
		if (pBattle.nTargetType != 0)
		{
			Battle_FollowMove(pBattle, cMonster.m_pMon[pBattle.nTargetIndex].ptMon);
		}
	}

	/// <summary>
	/// Drops the target when the hero is dead or in action 3. Otherwise it searches a path once
	/// when no target is set and then keeps following the hero's position.
	/// </summary>
	public void Hero_Follow_Proc(CBattleObj pBattle)
	{
		CHeroObj m_pHero = cHero.m_pHero;
		if (!m_pHero.bLive || m_pHero.nAction == 3)
		{
			Battle_TargetInit(pBattle);
		}
		else
		{
			if (pBattle.nTargetType == 0)
			{
				cMap.PathSearch(pBattle.pFindPath, pBattle.ptBattle, m_pHero.ptHero);
				pBattle.nTargetType = 1;
				pBattle.nTargetIndex = 0;
			}
			Battle_FollowMove(pBattle, m_pHero.ptHero);
		}
	}

	/// <summary>
	/// Runs one frame of chasing. First it measures reach from the attack animation's first hit
	/// range, adjusted by AutoAttackRange when no combo is running, and tests range to monsters
	/// (team 1) or the hero (team 2). Hotkeys 0 to 9 are then tried in order, and the first success
	/// ends the frame. In range it either starts an attack or re-paths; out of range it walks the
	/// stored path, spreading each step over num2 = 32 / 8 = 4 frames.
	/// </summary>
	public void Battle_FollowMove(CBattleObj pBattle, CPoint ptTarget)
	{
		CFindPath pFindPath = pBattle.pFindPath;
		int num = 8;
		int num2 = 32 / num;
		int num3 = pBattle.pSpr.nAct[4];
		CTargetRange cTargetRange = Util.SetTargetRange(pBattle.pSpr, num3, 1);
		int num4 = cTargetRange.nFront;
		int num5 = -1;
		CCharInfo pCharInfo = pBattle.pCharInfo;
		if (pBattle.pAttackInfo.nAttackType == -1)
		{
			num4 = AutoAttack.Instance.AutoAttackRange(pCharInfo.nClass, num4);
		}
		if (pCharInfo.nTeamKind == 1)
		{
			int m_nMonCount = cMonster.m_nMonCount;
			// Stops at the first monster in range, so num5 is the result for that monster, or the
			// last check's -1 when none is in range.
			for (int i = 0; i < m_nMonCount; i++)
			{
				num5 = Range_Mon_Check(pBattle, num4, i);
				if (num5 >= 0)
				{
					break;
				}
			}
		}
		else if (pCharInfo.nTeamKind == 2)
		{
			num5 = Range_Hero_Check(pBattle, num4);
		}
		int num6;
		if (num5 >= 0)
		{
			for (num6 = 0; num6 < 10; num6++)
			{
				if (Battle_Hotkey_Check(pBattle, num6, ptTarget, true))
				{
					return;
				}
			}
		}
		else
		{
			for (num6 = 0; num6 < 10; num6++)
			{
				if (Battle_Hotkey_Check(pBattle, num6, ptTarget, false))
				{
					return;
				}
			}
		}
		if (num5 >= 0)
		{
			if (Battle_Attack_Check(pBattle) == -1)
			{
				cMap.PathSearch(pFindPath, pBattle.ptBattle, ptTarget);
			}
			else
			{
				Battle_SetState(pBattle, 4, pBattle.nAngle);
			}
		}
		else if (++pFindPath.nFrame < num2)
		{
			if (pFindPath.nIndex < 1)
			{
				if (pBattle.nAction != 0)
				{
					Battle_SetState(pBattle, 0, pBattle.nAngle);
				}
				Util.FindPath_Init(pFindPath);
				Battle_TargetInit(pBattle);
				return;
			}
			CPoint cPoint = pFindPath.ptPos[pFindPath.nIndex];
			CPoint cPoint2 = pFindPath.ptPos[pFindPath.nIndex - 1];
			// Nodes with a negative coordinate are skipped by stepping nIndex down. If fewer than
			// two usable nodes remain, the chase stops and path and target are cleared.
			while (cPoint2.x < 0 || cPoint2.y < 0 || cPoint.x < 0 || cPoint.y < 0)
			{
				if (--pFindPath.nIndex < 1)
				{
					if (pBattle.nAction != 0)
					{
						Battle_SetState(pBattle, 0, pBattle.nAngle);
					}
					Util.FindPath_Init(pFindPath);
					Battle_TargetInit(pBattle);
					return;
				}
				cPoint = pFindPath.ptPos[pFindPath.nIndex];
				cPoint2 = pFindPath.ptPos[pFindPath.nIndex - 1];
			}
			pBattle.nAngle = Util.Get_CalcuAngle(pBattle.ptBattle, cPoint2, pBattle.nAngle);
			Battle_SetAngle(pBattle, pBattle.nAngle);
			Util.SetPoint(pBattle.ptBattle, cPoint.x + pFindPath.nFrame * (cPoint2.x - cPoint.x) / num2, cPoint.y + pFindPath.nFrame * (cPoint2.y - cPoint.y) / num2);
		}
		else
		{
			if (--pFindPath.nIndex < 0)
			{
				if (pBattle.nAction != 0)
				{
					Battle_SetState(pBattle, 0, pBattle.nAngle);
				}
				Util.FindPath_Init(pFindPath);
				Battle_TargetInit(pBattle);
				return;
			}
			CPoint cPoint3 = pFindPath.ptPos[pFindPath.nIndex];
			pFindPath.nFrame = 0;
			Util.SetPoint(pBattle.ptBattle, cPoint3);
			if (pBattle.nAction != 1)
			{
				Battle_SetState(pBattle, 1, pBattle.nAngle);
			}
			if (pFindPath.nIndex <= 0)
			{
				cMap.PathSearch(pFindPath, pBattle.ptBattle, ptTarget);
			}
		}
	}

	/// <summary>
	/// Does nothing once IsBattleEnd reports the end. Because IsBattleEnd also advances the PvP
	/// countdown, calling this once per frame is what makes the countdown a frame count.
	/// </summary>
	public void Object_Proc()
	{
		if (IsBattleEnd())
		{
			return;
		}
		for (int i = 0; i < 3; i++)
		{
			CBattleObj cBattleObj = m_pBattle[i];
			if (!cBattleObj.bLive || !cBattleObj.bLoad)
			{
				continue;
			}
			_Object_Proc(cBattleObj);
		}
	}

	/// <summary>
	/// One frame of local AI. Timers, dash trail, buffs and cooldowns advance first. Then a
	/// finished animation decides the next state, and finally the current action runs (follow,
	/// attack hits, skill hits or dash) before queued knock and lift moves apply. An uncontrollable
	/// slot returns to idle when its animation ends and skips the action step.
	/// </summary>
	private void _Object_Proc(CBattleObj pBattle)
	{
		CCharInfo pCharInfo = pBattle.pCharInfo;
		CAttackInfo pAttackInfo = pBattle.pAttackInfo;
		Battle_FrameProc(pBattle);
		Util.DashEffect_Proc(pBattle.pDashInfo);
		Battle_Buff_Proc(pBattle);
		SkillCoolTime_Proc(pBattle);
		// The animation has ended once nAniFrame passes the last frame of nAniNo.
		if (pBattle.pFrameInfo.nAniFrame > pBattle.pSpr.pSprAni[pBattle.nAniNo].nCnt - 1)
		{
			// Action 3 is the state SetBattleHPInfo enters at zero HP. When its animation ends, a
			// team 2 slot reports result 1 to the PvP or guild battle manager, chosen by
			// PvpState.Type, and every slot is marked dead.
			if (pBattle.nAction == 3)
			{
				if (pCharInfo.nTeamKind == 2)
				{
					if (PvpState.Type == 0)
					{
						PvpManager.Instance.Pvp_Result(1);
					}
					else
					{
						GuildBattleManager.Instance.GuildBattle_Result(1);
					}
				}
				pBattle.bLive = false;
				return;
			}
			if (!Battle_Control_Check(pBattle))
			{
				Battle_SetState(pBattle, 0, pBattle.nAngle);
				return;
			}
			if (pBattle.nAction == 4)
			{
				Battle_Follow_Proc(pBattle);
				// Chains the queued combo step, turning toward the monster target or the hero.
				// Without a queued step the combo ends with attack type -1 and 8 frames of
				// nSpeedFrame.
				if (pBattle.nNext_AttackType != -1)
				{
					pAttackInfo.nAttackType = pBattle.nNext_AttackType;
					pBattle.nNext_AttackType = -1;
					// Stays -1 when a team 1 slot has no target. Battle_SetAngle then stores -1 %
					// 360 = -1.
					int num = -1;
					if (pCharInfo.nTeamKind == 1)
					{
						if (pBattle.nTargetType != 0)
						{
							num = Util.Get_CalcuAngle(pBattle.ptBattle, cMonster.m_pMon[pBattle.nTargetIndex].ptMon, pBattle.nAngle);
						}
					}
					else if (pCharInfo.nTeamKind == 2)
					{
						num = Util.Get_CalcuAngle(pBattle.ptBattle, cHero.m_pHero.ptHero, pBattle.nAngle);
					}
					Battle_SetState(pBattle, 4, num);
				}
				else
				{
					pAttackInfo.nAttackType = -1;
					pBattle.nSpeedFrame = 8;
					Battle_SetState(pBattle, 0, pBattle.nAngle);
				}
			}
			else if (pBattle.nAction != 1)
			{
				Battle_SetState(pBattle, 0, pBattle.nAngle);
			}
			else
			{
				Util.FrameInfo_Init(pBattle.pFrameInfo);
				Battle_TargetInit(pBattle);
			}
			pAttackInfo.nSkillNo = -1;
			pAttackInfo.nSkillLevel = 0;
			pBattle.nSkillMove = 0;
			pBattle.bSkillMove = false;
		}
		if (!Battle_Control_Check(pBattle))
		{
			return;
		}
		if (pBattle.nAction == 0 || pBattle.nAction == 1)
		{
			Battle_Follow_Proc(pBattle);
		}
		else if (pBattle.nAction == 4)
		{
			Battle_Attack_Proc(pBattle);
		}
		else if (pBattle.nAction == 5)
		{
			// Angle toward the target for a moving skill; -1 when there is none, which makes
			// Battle_MoveValue refuse to move.
			int num = -1;
			if (pCharInfo.nTeamKind == 1)
			{
				if (pBattle.nTargetType != 0)
				{
					num = Util.Get_CalcuAngle(pBattle.ptBattle, cMonster.m_pMon[pBattle.nTargetIndex].ptMon, pBattle.nAngle);
				}
			}
			else if (pCharInfo.nTeamKind == 2)
			{
				num = Util.Get_CalcuAngle(pBattle.ptBattle, cHero.m_pHero.ptHero, pBattle.nAngle);
			}
			Battle_SkillTarget_Proc(pBattle);
			if (pBattle.bSkillMove)
			{
				Battle_MoveValue(pBattle, num, pBattle.nSkillMove, 0);
			}
		}
		else if (pBattle.nAction == 7)
		{
			DashDelay_Proc(pBattle);
		}
		BattleMove_Proc(pBattle);
	}

	/// <summary>
	/// Only lengthens immunity: with 80 frames left a request for 60 returns false and changes
	/// nothing.
	/// </summary>
	public bool SetAllImmune(CBattleObj pBattle, int nFrame)
	{
		if (pBattle.nAllImmuneFrame > nFrame)
		{
			return false;
		}
		pBattle.nAllImmuneFrame = nFrame;
		return true;
	}

	/// <summary>
	/// True when PvpState.State is 2. On maps whose field 2 is 7 it also counts PvpState.Remain
	/// down by one per call. When the count reaches 0 it decides the fight from the hero and slot
	/// 0: the higher whole HP percentage gives result 1 to the hero side. On equal percentages,
	/// result 0 goes out only when the hero has lost more HP; otherwise result 1.
	/// </summary>
	public bool IsBattleEnd()
	{
		int info = DataUtil.GetInfo(8, 0, cMap.m_nCurMap, 2);
		if (PvpState.State == 2)
		{
			return true;
		}
		if (info == 7)
		{
			int num = PvpState.Remain - 1;
			PvpState.Remain = num;
			if (num <= 0)
			{
				CBattleObj cBattleObj = m_pBattle[0];
				CHeroObj m_pHero = cHero.m_pHero;
				int totalHP = m_pHero.pAbility.TotalHP;
				int num2 = Util.MIN(m_pHero.prCurHP.GetValue(), totalHP);
				// Integer percentage: 599 of 1000 HP gives 59. Hero 600/1000 against 300/500 ties
				// at 60, and then HP lost (400 against 200) decides, giving result 0.
				int num3 = num2 * 100 / totalHP;
				int num4 = totalHP - num2;
				int totalHP2 = cBattleObj.pAbility.TotalHP;
				int num5 = Util.MIN(cBattleObj.pCharInfo.nCurHP, totalHP2);
				int num6 = num5 * 100 / totalHP2;
				int num7 = totalHP2 - num5;
				if (PvpState.Type == 0)
				{
					if (num3 > num6)
					{
						PvpManager.Instance.Pvp_Result(1);
					}
					else if (num3 == num6)
					{
						if (num4 > num7)
						{
							PvpManager.Instance.Pvp_Result(0);
						}
						else
						{
							PvpManager.Instance.Pvp_Result(1);
						}
					}
					else
					{
						PvpManager.Instance.Pvp_Result(0);
					}
				}
				else if (num3 > num6)
				{
					GuildBattleManager.Instance.GuildBattle_Result(1);
				}
				else if (num3 == num6)
				{
					if (num4 > num7)
					{
						GuildBattleManager.Instance.GuildBattle_Result(0);
					}
					else
					{
						GuildBattleManager.Instance.GuildBattle_Result(1);
					}
				}
				else
				{
					GuildBattleManager.Instance.GuildBattle_Result(0);
				}
				if (cBattleObj.nAction != 0)
				{
					Battle_SetState(cBattleObj, 0, cBattleObj.nAngle);
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// nDashDelay is decremented before the test, so the delay of 2 lets the dash move on the third
	/// call. Speed falls by 4 per step, 40, 36 and so on down to 16 for steps 0 to 6. Each step
	/// that moves leaves a trail effect in the slot of that step, and step 7 returns to idle. A
	/// blocked step leaves no trail, but the count still advances.
	/// </summary>
	public void DashDelay_Proc(CBattleObj pBattle)
	{
		CDashInfo pDashInfo = pBattle.pDashInfo;
		if (--pDashInfo.nDashDelay < 0)
		{
			int nMoveSpeed = 40 - (pDashInfo.nDashCount << 2);
			if (pDashInfo.nDashCount < 7 && Battle_MoveValue(pBattle, pBattle.nAngle, nMoveSpeed, 1))
			{
				Set_DashEffect(pBattle, nMoveSpeed);
			}
			else if (pDashInfo.nDashCount >= 7)
			{
				Battle_SetState(pBattle, 0, pBattle.nAngle);
			}
			pDashInfo.nDashCount++;
		}
	}

	/// <summary>
	/// Maps class and attack type to a hit method for Battle_Attack_Proc. Class 4 gives 2. Classes
	/// 5 and 6 give 2 for attack types up to 2 and 1 above that. Every other class gives 1.
	/// </summary>
	public int GetAttackType(CBattleObj pBattle)
	{
		int nClass = pBattle.pCharInfo.nClass;
		int result = 1;
		CAttackInfo pAttackInfo = pBattle.pAttackInfo;
		switch (nClass)
		{
		case 0:
		case 1:
		case 2:
		case 3:
			result = 1;
			break;
		case 4:
			result = 2;
			break;
		case 5:
			result = ((pAttackInfo.nAttackType > 2) ? 1 : 2);
			break;
		case 6:
			result = ((pAttackInfo.nAttackType > 2) ? 1 : 2);
			break;
		case 7:
		case 8:
		case 9:
			result = 1;
			break;
		}
		return result;
	}

	/// <summary>
	/// Method 1 hit-tests around the attacker right away, and method 2 launches a projectile
	/// through Set_Distance.
	/// </summary>
	public void Battle_Attack_Proc(CBattleObj pBattle)
	{
		switch (GetAttackType(pBattle))
		{
		case 1:
			Battle_Target_Proc(pBattle);
			break;
		case 2:
			Set_Distance(pBattle);
			break;
		case 3:
			Set_Appoint(pBattle);
			break;
		}
	}

	/// <summary>
	/// Acts only on animation frames marked with a positive nAtkFrame, and only on their first
	/// repetition, so each marked frame counts one hit. pActionValue is reset before the early
	/// return so stale knock or blow values never carry over. The last hit of the final combo
	/// attack sets nBlow.
	/// </summary>
	public void Battle_Target_Proc(CBattleObj pBattle)
	{
		int nAtkFrame = pBattle.pSpr.pSprAni[pBattle.nAniNo].pActionValue[pBattle.pFrameInfo.nAniFrame].nAtkFrame;
		Util.ActionValue_Init(pActionValue);
		if (nAtkFrame <= 0 || pBattle.pFrameInfo.nRepeatCount != 0)
		{
			return;
		}
		CAttackInfo pAttackInfo = pBattle.pAttackInfo;
		pAttackInfo.nCurAttack++;
		if (pAttackInfo.nAttackType == pBattle.nFinalAttack && pAttackInfo.nCurAttack == pBattle.nMaxAttack)
		{
			pActionValue.nBlow = 1;
		}
		CCharInfo pCharInfo = pBattle.pCharInfo;
		if (pCharInfo.nTeamKind == 1)
		{
			Range_Mon_Check(pBattle, pActionValue);
		}
		else if (pCharInfo.nTeamKind == 2)
		{
			// PvpState.State 2 means the fight is over, and team 2 hits stop there.
			if (PvpState.State == 2)
			{
				return;
			}
			Range_Hero_Check(pBattle, pActionValue);
			Range_Summon_Check(pBattle, pActionValue);
		}
	}

	/// <summary>
	/// Skill hit frames work like Battle_Target_Proc, and Battle_SetSkillTarget picks the handling.
	/// Result 0 hit-tests the area like a normal attack. Result 3 is the summon path for skills 28,
	/// 31 and 43. Any other result (including -1, used by skills that spawn their own effect) adds
	/// target-list entries directly.
	/// </summary>
	public void Battle_SkillTarget_Proc(CBattleObj pBattle)
	{
		int nAtkFrame = pBattle.pSpr.pSprAni[pBattle.nAniNo].pActionValue[pBattle.pFrameInfo.nAniFrame].nAtkFrame;
		CAttackInfo pAttackInfo = pBattle.pAttackInfo;
		Util.ActionValue_Init(pActionValue);
		if (nAtkFrame <= 0 || pBattle.pFrameInfo.nRepeatCount != 0)
		{
			return;
		}
		pAttackInfo.nCurAttack++;
		int num = Battle_SetSkillTarget(pBattle);
		CCharInfo pCharInfo = pBattle.pCharInfo;
		if (num == 0)
		{
			if (pCharInfo.nTeamKind == 1)
			{
				Range_Mon_Check(pBattle, pActionValue);
			}
			else if (pCharInfo.nTeamKind == 2)
			{
				if (PvpState.State == 2)
				{
					return;
				}
				Range_Hero_Check(pBattle, pActionValue);
				Range_Summon_Check(pBattle, pActionValue);
			}
		}
		else if (num == 3)
		{
			long nCharDBID = pBattle.pCharInfo.nCharDBID;
			if (pAttackInfo.nSkillNo == 28)
			{
				cCharSummon.Summon_Load(pAttackInfo, nCharDBID, 1);
				cCharSummon.Summon_Load(pAttackInfo, nCharDBID, 2);
			}
			else if (pAttackInfo.nSkillNo == 31)
			{
				int damageCount = Util.GetDamageCount(pBattle.pSpr, pBattle.nAniNo, pBattle.pDamageFrameInfo);
				if (pAttackInfo.nCurAttack == damageCount)
				{
					cCharSummon.Summon_Load(pAttackInfo, nCharDBID, 3);
				}
				if (pCharInfo.nTeamKind == 1)
				{
					Range_Mon_Check(pBattle, pActionValue);
				}
				else if (pCharInfo.nTeamKind == 2)
				{
					Range_Hero_Check(pBattle, pActionValue);
					Range_Summon_Check(pBattle, pActionValue);
				}
			}
			else if (pAttackInfo.nSkillNo == 43)
			{
				int damageCount2 = Util.GetDamageCount(pBattle.pSpr, pBattle.nAniNo, pBattle.pDamageFrameInfo);
				if (pAttackInfo.nCurAttack == damageCount2)
				{
					cCharSummon.Summon_Load(pAttackInfo, nCharDBID, 4);
				}
				if (pCharInfo.nTeamKind == 1)
				{
					Range_Mon_Check(pBattle, pActionValue);
				}
				else if (pCharInfo.nTeamKind == 2)
				{
					Range_Hero_Check(pBattle, pActionValue);
					Range_Summon_Check(pBattle, pActionValue);
				}
			}
		}
		else if (pCharInfo.nTeamKind == 1)
		{
			cMap.Set_TargetList(6, pBattle.nBattleNo, pAttackInfo, 1, 0, pBattle.nAngle, pActionValue);
			cMap.Set_TargetList(6, pBattle.nBattleNo, pAttackInfo, 6, pBattle.nBattleNo, pBattle.nAngle, pActionValue);
		}
		else if (pCharInfo.nTeamKind == 2)
		{
			if (PvpState.State != 2)
			{
				cMap.Set_TargetList(6, pBattle.nBattleNo, pAttackInfo, 6, pBattle.nBattleNo, pBattle.nAngle, pActionValue);
			}
		}
	}

	/// <summary>
	/// Returns skill field 4, but for field 0 some skills spawn their own effect here and return -1
	/// so the caller does not hit-test the area as well. Skill 16 sets a skill target and still
	/// returns 0. Skill 11 moves the caster: with nMaxAttack 5, movement turns on at hit 1, off at
	/// hit 4, and hit 5 carries a blow.
	/// </summary>
	public int Battle_SetSkillTarget(CBattleObj pBattle)
	{
		int nBattleNo = pBattle.nBattleNo;
		CAttackInfo pAttackInfo = pBattle.pAttackInfo;
		int info = DataUtil.GetInfo(12, 0, pAttackInfo.nSkillNo, 4);
		if (info == 0)
		{
			if (pAttackInfo.nSkillNo == 16)
			{
				cMap.Set_SkillTarget(6, nBattleNo, pAttackInfo, pBattle.pEffectSpr, pBattle.ptBattle);
			}
			else if (pAttackInfo.nSkillNo == 23 || pAttackInfo.nSkillNo == 26 || pAttackInfo.nSkillNo == 27)
			{
				info = -1;
				cMap.Set_SkillTarget(6, nBattleNo, pAttackInfo, pBattle.pEffectSpr, pBattle.ptBattle);
			}
			else if (pAttackInfo.nSkillNo == 11)
			{
				if (pAttackInfo.nCurAttack == 1)
				{
					pBattle.bSkillMove = true;
				}
				else if (pAttackInfo.nCurAttack == pBattle.nMaxAttack - 1)
				{
					pBattle.bSkillMove = false;
				}
				else if (pAttackInfo.nCurAttack == pBattle.nMaxAttack)
				{
					pActionValue.nBlow = 1;
				}
			}
			else if (pAttackInfo.nSkillNo == 32)
			{
				info = -1;
				cSkill.SetSkill_HolyBolt(6, nBattleNo, pAttackInfo, pBattle.nAngle, pBattle.ptBattle);
			}
			else if (pAttackInfo.nSkillNo == 38)
			{
				info = -1;
				cSkill.SetSkill_Heavens(6, nBattleNo, pAttackInfo, pBattle.nAngle, pBattle.ptBattle);
			}
			else if (pAttackInfo.nSkillNo == 20)
			{
				info = -1;
				cSkill.SetSkill_MagicKick(6, nBattleNo, pAttackInfo, pBattle.nAngle, pBattle.ptBattle);
			}
			else if (pAttackInfo.nSkillNo == 25)
			{
				info = -1;
				cSkill.SetSkill_Gravity(6, nBattleNo, pAttackInfo, pBattle.nAngle, pBattle.ptBattle);
			}
		}
		return info;
	}

	/// <summary>
	/// -1 when the hero is dead or in action 3, otherwise whatever Util.Check_Range returns for the
	/// hero's position; callers treat any value of 0 or more as in range.
	/// </summary>
	public int Range_Hero_Check(CBattleObj pBattle, int nRange)
	{
		CHeroObj m_pHero = cHero.m_pHero;
		if (!m_pHero.bLive || m_pHero.nAction == 3)
		{
			return -1;
		}
		return Util.Check_Range(nRange, pBattle.ptBattle, m_pHero.ptHero, pBattle.nAngle);
	}

	/// <summary>
	/// Hit-tests the hero against the range of the current hit. Ranges of kind 1 use
	/// Check_AttackRange with side and angle, and other kinds use Get_CalcuCollision with front and
	/// side.
	/// </summary>
	public void Range_Hero_Check(CBattleObj pBattle, CActionValue pActionValue)
	{
		CHeroObj m_pHero = cHero.m_pHero;
		CAttackInfo pAttackInfo = pBattle.pAttackInfo;
		CTargetRange cTargetRange = Util.SetTargetRange(pBattle.pSpr, pBattle.nAniNo, pAttackInfo.nCurAttack);
		if (!m_pHero.bLive || m_pHero.nAction == 3)
		{
			return;
		}
		if (cTargetRange.nKind == 1)
		{
			if (Util.Check_AttackRange(cTargetRange.nSide, cTargetRange.nAngle, pBattle.nAngle, pBattle.ptBattle, m_pHero.ptHero))
			{
				cMap.Set_TargetList(6, pBattle.nBattleNo, pAttackInfo, 1, 0, pBattle.nAngle, pActionValue);
			}
		}
		else if (Util.Get_CalcuCollision(pBattle.ptBattle, cTargetRange.nAngle, cTargetRange.nFront, cTargetRange.nSide, pBattle.nAngle, m_pHero.ptHero))
		{
			cMap.Set_TargetList(6, pBattle.nBattleNo, pAttackInfo, 1, 0, pBattle.nAngle, pActionValue);
		}
	}

	/// <summary>
	/// Ignores a summon whose owner is this slot (owner type 2 with this slot's index) and dead
	/// summons or those in action 3.
	/// </summary>
	public int Range_Summon_Check(CBattleObj pBattle, int nRange, int nSummonIndex)
	{
		CSummonObj cSummonObj = cCharSummon.m_pSummon[nSummonIndex];
		COwnerInfo ownerInfo = cCharSummon.GetOwnerInfo(cSummonObj);
		int result = -1;
		if (ownerInfo.nOwnerType == 2 && ownerInfo.nOwnerIndex == pBattle.nBattleNo)
		{
			return result;
		}
		if (!cSummonObj.bLive || cSummonObj.nAction == 3)
		{
			return result;
		}
		return Util.Check_Range(nRange, pBattle.ptBattle, cSummonObj.ptSummon, pBattle.nAngle);
	}

	/// <summary>
	/// Scans the fixed 12 summon slots and adds every live summon not owned by owner type 2 that
	/// the current hit's range covers.
	/// </summary>
	public void Range_Summon_Check(CBattleObj pBattle, CActionValue pActionValue)
	{
		CAttackInfo pAttackInfo = pBattle.pAttackInfo;
		CTargetRange cTargetRange = Util.SetTargetRange(pBattle.pSpr, pBattle.nAniNo, pAttackInfo.nCurAttack);
		for (int i = 0; i < 12; i++)
		{
			CSummonObj cSummonObj = cCharSummon.m_pSummon[i];
			COwnerInfo ownerInfo = cCharSummon.GetOwnerInfo(cSummonObj);
			if (ownerInfo.nOwnerType != 2 && cSummonObj.bLive && cSummonObj.nAction != 3)
			{
				if (cTargetRange.nKind == 1)
				{
					if (Util.Check_AttackRange(cTargetRange.nSide, cTargetRange.nAngle, pBattle.nAngle, pBattle.ptBattle, cSummonObj.ptSummon))
					{
						cMap.Set_TargetList(6, pBattle.nBattleNo, pAttackInfo, 4, i, pBattle.nAngle, pActionValue);
					}
				}
				else if (Util.Get_CalcuCollision(pBattle.ptBattle, cTargetRange.nAngle, cTargetRange.nFront, cTargetRange.nSide, pBattle.nAngle, cSummonObj.ptSummon))
				{
					cMap.Set_TargetList(6, pBattle.nBattleNo, pAttackInfo, 4, i, pBattle.nAngle, pActionValue);
				}
			}
		}
	}

	/// <summary>
	/// Tests the other two slots against the attacker's current hit range and skips the attacker
	/// itself.
	/// </summary>
	public void Range_Battle_Check(int nAttackIndex, CActionValue pActionValue)
	{
		CBattleObj cBattleObj = m_pBattle[nAttackIndex];
		CAttackInfo pAttackInfo = cBattleObj.pAttackInfo;
		CTargetRange pTargetRange = Util.SetTargetRange(cBattleObj.pSpr, cBattleObj.nAniNo, pAttackInfo.nCurAttack);
		for (int i = 0; i < 3; i++)
		{
			if (nAttackIndex != i)
			{
				Range_Battle_Check(nAttackIndex, pTargetRange, i, pActionValue);
			}
		}
	}

	/// <summary>
	/// Same range rules as the other hit tests, with the target entered as type 6 and its slot
	/// index.
	/// </summary>
	public void Range_Battle_Check(int nAttackIndex, CTargetRange pTargetRange, int nTargetIndex, CActionValue pActionValue)
	{
		CBattleObj cBattleObj = m_pBattle[nAttackIndex];
		CBattleObj cBattleObj2 = m_pBattle[nTargetIndex];
		CAttackInfo pAttackInfo = cBattleObj.pAttackInfo;
		if (!cBattleObj2.bLive || cBattleObj2.nAction == 3)
		{
			return;
		}
		if (pTargetRange.nKind == 1)
		{
			if (Util.Check_AttackRange(pTargetRange.nSide, pTargetRange.nAngle, cBattleObj.nAngle, cBattleObj.ptBattle, cBattleObj2.ptBattle))
			{
				cMap.Set_TargetList(6, nAttackIndex, pAttackInfo, 6, nTargetIndex, cBattleObj.nAngle, pActionValue);
			}
		}
		else if (Util.Get_CalcuCollision(cBattleObj.ptBattle, pTargetRange.nAngle, pTargetRange.nFront, pTargetRange.nSide, cBattleObj.nAngle, cBattleObj2.ptBattle))
		{
			cMap.Set_TargetList(6, nAttackIndex, pAttackInfo, 6, nTargetIndex, cBattleObj.nAngle, pActionValue);
		}
	}

	/// <summary>
	/// Besides MonTargetCheck, it rejects monsters on the same team kind as this slot.
	/// </summary>
	public int Range_Mon_Check(CBattleObj pBattle, int nRange, int nMonIndex)
	{
		CMonObj cMonObj = cMonster.m_pMon[nMonIndex];
		if (!cMonster.MonTargetCheck(cMonObj, pBattle.pCharInfo.nTeamKind))
		{
			return -1;
		}
		if (pBattle.pCharInfo.nTeamKind == cMonObj.nTeamKind)
		{
			return -1;
		}
		return Util.Check_Range(nRange, pBattle.ptBattle, cMonObj.ptMon, pBattle.nAngle);
	}

	/// <summary>
	/// Passes nBattleNo because the indexed overload looks the attacker up again in m_pBattle, so
	/// nBattleNo has to match the slot index.
	/// </summary>
	public void Range_Mon_Check(CBattleObj pBattle, CActionValue pActionValue)
	{
		CAttackInfo pAttackInfo = pBattle.pAttackInfo;
		CTargetRange pTargetRange = Util.SetTargetRange(pBattle.pSpr, pBattle.nAniNo, pAttackInfo.nCurAttack);
		int m_nMonCount = cMonster.m_nMonCount;
		for (int i = 0; i < m_nMonCount; i++)
		{
			Range_Mon_Check(pBattle.nBattleNo, pTargetRange, i, pActionValue);
		}
	}

	public void Range_Mon_Check(int nAttackIndex, CTargetRange pTargetRange, int nMonIndex, CActionValue pActionValue)
	{
		CBattleObj cBattleObj = m_pBattle[nAttackIndex];
		CAttackInfo pAttackInfo = cBattleObj.pAttackInfo;
		CMonObj cMonObj = cMonster.m_pMon[nMonIndex];
		if (!cMonster.MonTargetCheck(cMonObj, cBattleObj.pCharInfo.nTeamKind))
		{
			return;
		}
		if (pTargetRange.nKind == 1)
		{
			if (Util.Check_AttackRange(pTargetRange.nSide, pTargetRange.nAngle, cBattleObj.nAngle, cBattleObj.ptBattle, cMonObj.ptMon))
			{
				cMap.Set_TargetList(6, nAttackIndex, pAttackInfo, 5, nMonIndex, cBattleObj.nAngle, pActionValue);
			}
		}
		else if (Util.Get_CalcuCollision(cBattleObj.ptBattle, pTargetRange.nAngle, pTargetRange.nFront, pTargetRange.nSide, cBattleObj.nAngle, cMonObj.ptMon))
		{
			cMap.Set_TargetList(6, nAttackIndex, pAttackInfo, 5, nMonIndex, cBattleObj.nAngle, pActionValue);
		}
	}

	/// <summary>
	/// Status timers drop by one every frame and may go negative; every check uses "&gt; 0", so
	/// negative means expired. The shot, knock and blow counters run only from 0 upward and stop at
	/// the action-list maximum for kinds 1, 2 and 5. When they stop, the slot returns to idle only
	/// if it is still in the matching action.
	/// </summary>
	public void Battle_FrameProc(CBattleObj pBattle)
	{
		pBattle.nSpeedFrame--;
		pBattle.nAllImmuneFrame--;
		pBattle.nStunFrame--;
		pBattle.nHoldFrame--;
		pBattle.nFreezeFrame--;
		pBattle.nReverseFrame--;
		if (pBattle.nShotFrame >= 0 && ++pBattle.nShotFrame >= Util.GetActionList_MaxFrame(1))
		{
			pBattle.nShotFrame = -1;
			if (pBattle.nAction == 2)
			{
				Battle_SetState(pBattle, 0, pBattle.nAngle);
			}
		}
		if (pBattle.nKnockFrame >= 0 && ++pBattle.nKnockFrame >= Util.GetActionList_MaxFrame(2))
		{
			pBattle.nKnockFrame = -1;
			if (pBattle.nAction == 13 || pBattle.nAction == 15)
			{
				Battle_SetState(pBattle, 0, pBattle.nAngle);
			}
		}
		if (pBattle.nBlowFrame < 0 || ++pBattle.nBlowFrame < Util.GetActionList_MaxFrame(5))
		{
			return;
		}
		pBattle.nBlowFrame = -1;
		if (pBattle.nAction == 16)
		{
			Battle_SetState(pBattle, 0, pBattle.nAngle);
		}
		else
		{
			// Ending action 17 gives 60 frames of immunity before idling. In action 3 the
			// animation's frame count goes to Util.SetFrameInfo instead of a state change.
			if (pBattle.nAction == 17)
			{
				SetAllImmune(pBattle, 60);
				Battle_SetState(pBattle, 0, pBattle.nAngle);
				return;
			}
			if (pBattle.nAction == 3)
			{
				Util.SetFrameInfo(pBattle.pFrameInfo, pBattle.pSpr.pSprAni[pBattle.nAniNo].nCnt);
			}
		}
	}

	public void ActionList_Init(CBattleObj pBattle)
	{
		for (int i = 0; i < 10; i++)
		{
			Util.ActionList_Init(pBattle.pActionList[i]);
		}
	}

	/// <summary>
	/// Plays out the ten action-list entries. Kinds 2 and 3 push along or against the stored angle
	/// by nValue times a table percentage, rounded: 30 at 70% gives (2100 + 50) / 100 = 21. Kind 4
	/// changes lift, and kinds 5 and 6 take both movement and lift from tables. Each entry clears
	/// itself after its maximum frame. Move type 4 ignores occupancy in Battle_Moveable_Check.
	/// </summary>
	public void BattleMove_Proc(CBattleObj pBattle)
	{
		for (int i = 0; i < 10; i++)
		{
			int num;
			CActionList cActionList = pBattle.pActionList[i];
			if (cActionList.nKind == 0)
			{
				continue;
			}
			if (cActionList.nKind == 2)
			{
				num = (cActionList.nValue * GameGlobal.m_nKnockMove[cActionList.nCurFrame] + 50) / 100;
				Battle_MoveValue(pBattle, cActionList.nAngle, num, 4);
			}
			else if (cActionList.nKind == 3)
			{
				num = (cActionList.nValue * GameGlobal.m_nKnockMove[cActionList.nCurFrame] + 50) / 100;
				Battle_MoveValue(pBattle, (cActionList.nAngle + 180) % 360, num, 4);
			}
			else if (cActionList.nKind == 4)
			{
				pBattle.nUpperZ += cActionList.nValue * GameGlobal.m_nUpperMove[cActionList.nCurFrame] / 100;
			}
			else if (cActionList.nKind == 5 || cActionList.nKind == 6)
			{
				num = GameGlobal.m_nBlowMove[cActionList.nCurFrame];
				Battle_MoveValue(pBattle, cActionList.nAngle, num, 4);
				pBattle.nUpperZ += GameGlobal.m_nUpperMove[cActionList.nCurFrame];
			}
			if (++cActionList.nCurFrame >= Util.GetActionList_MaxFrame(cActionList.nKind))
			{
				Util.ActionList_Init(cActionList);
			}
		}
		// Root motion from the animation is skipped in the hit, knock, blow, dash and action 3
		// states, so those motions come only from the action list.
		if (pBattle.nAction != 2 && pBattle.nAction != 7 && pBattle.nAction != 13 && pBattle.nAction != 15 && pBattle.nAction != 16 && pBattle.nAction != 17 && pBattle.nAction != 3)
		{
			Battle_SpriteMove(pBattle);
		}
	}

	/// <summary>
	/// Turns the current frame's nMoveX or nMoveY (X wins when both are set) into a move angle
	/// relative to the facing direction. The move is made in 16-pixel steps and stops at the first
	/// blocked step. Each accepted step moves the slot and is also added to the ptSprite draw
	/// offset. A distance of 40 makes two 16-pixel steps and an 8-pixel remainder.
	/// </summary>
	public void Battle_SpriteMove(CBattleObj pBattle)
	{
		int num = pBattle.pSpr.pSprAni[pBattle.nAniNo].nMoveX[pBattle.pFrameInfo.nAniFrame];
		int num2 = pBattle.pSpr.pSprAni[pBattle.nAniNo].nMoveY[pBattle.pFrameInfo.nAniFrame];
		int dir = Util.Get_AngleToDir(pBattle.nAngle);
		if (pBattle.pFrameInfo.nRepeatCount != 0 || (num == 0 && num2 == 0))
		{
			return;
		}
		int num3;
		int moveDist;
		if (num != 0)
		{
			if (dir == 0)
			{
				num3 = ((num < 0) ? (pBattle.nAngle + 90) : (pBattle.nAngle - 90));
			}
			else if (dir == 1)
			{
				num3 = ((num < 0) ? pBattle.nAngle : ((pBattle.nAngle + 180) % 360));
			}
			else if (dir == 2)
			{
				num3 = ((num < 0) ? ((pBattle.nAngle + 270) % 360) : ((pBattle.nAngle + 90) % 360));
			}
			else
			{
				num3 = ((num < 0) ? (pBattle.nAngle + 180) : pBattle.nAngle);
			}
			moveDist = num;
		}
		else
		{
			if (dir == 0)
			{
				num3 = ((num2 < 0) ? ((pBattle.nAngle + 180) % 360) : pBattle.nAngle);
			}
			else if (dir == 1)
			{
				num3 = ((num2 < 0) ? ((pBattle.nAngle + 90) % 360) : (pBattle.nAngle - 180));
			}
			else if (dir == 2)
			{
				num3 = ((num2 < 0) ? pBattle.nAngle : ((pBattle.nAngle + 180) % 360));
			}
			else
			{
				num3 = ((num2 < 0) ? ((pBattle.nAngle + 270) % 360) : (pBattle.nAngle + 90));
			}
			moveDist = num2;
		}
		// With screen y growing downward, (sin, -cos) makes angle 0 point up the screen.
		double num4 = Util.Get_MathSin(num3);
		double num5 = (double)(-Util.Get_MathCos(num3));
		int num6 = Util.ABS(moveDist) / 16;
		int num7 = Util.ABS(moveDist) - num6 * 16;
		for (int i = 0; i < num6; i++)
		{
			int nMovePos_x = Util.ROUND_OFF(num4 * 16.0);
			int nMovePos_y = Util.ROUND_OFF(num5 * 16.0);
			ptChar.x = pBattle.ptBattle.x + nMovePos_x;
			ptChar.y = pBattle.ptBattle.y + nMovePos_y;
			if (!Battle_Moveable_Check(pBattle, ptChar, 2))
			{
				return;
			}
			Util.SetMovePoint(ptSprite, nMovePos_x, nMovePos_y);
		}
		if (num7 != 0)
		{
			int nMovePos_x2 = Util.ROUND_OFF(num4 * (double)num7);
			int nMovePos_y2 = Util.ROUND_OFF(num5 * (double)num7);
			ptChar.x = pBattle.ptBattle.x + nMovePos_x2;
			ptChar.y = pBattle.ptBattle.y + nMovePos_y2;
			if (Battle_Moveable_Check(pBattle, ptChar, 2))
			{
				Util.SetMovePoint(ptSprite, nMovePos_x2, nMovePos_y2);
			}
		}
	}

	/// <summary>
	/// Moves in 16-pixel steps, each tested from the position the previous step reached, because
	/// Battle_Moveable_Check moves the slot when it accepts. Zero speed or a negative angle returns
	/// false with no move. A blocked full step returns false, while the remainder step does not
	/// change the result. Speed 36 gives two 16-pixel steps and a 4-pixel remainder.
	/// </summary>
	public bool Battle_MoveValue(CBattleObj pBattle, int nAngle, int nMoveSpeed, int nMoveType)
	{
		if (nMoveSpeed == 0 || nAngle < 0)
		{
			return false;
		}
		double num = Util.Get_MathSin(nAngle);
		double num2 = (double)(-Util.Get_MathCos(nAngle));
		int num3 = Util.ABS(nMoveSpeed) / 16;
		int num4 = Util.ABS(nMoveSpeed) - num3 * 16;
		for (int i = 0; i < num3; i++)
		{
			int num5 = Util.ROUND_OFF(num * 16.0);
			int num6 = Util.ROUND_OFF(num2 * 16.0);
			ptChar.x = pBattle.ptBattle.x + num5;
			ptChar.y = pBattle.ptBattle.y + num6;
			if (!Battle_Moveable_Check(pBattle, ptChar, nMoveType))
			{
				return false;
			}
		}
		if (num4 != 0)
		{
			int num7 = Util.ROUND_OFF(num * (double)num4);
			int num8 = Util.ROUND_OFF(num2 * (double)num4);
			ptChar.x = pBattle.ptBattle.x + num7;
			ptChar.y = pBattle.ptBattle.y + num8;
			Battle_Moveable_Check(pBattle, ptChar, nMoveType);
		}
		return true;
	}

	/// <summary>
	/// Checks a point and moves the slot there when the point is accepted. Points off the map are
	/// refused. Tile attribute -1 is always accepted and attribute 1 always refused. Other tiles
	/// are accepted for move types 1 and 4, for type 2 on frames whose nPass is 1, or when no
	/// blocking object stands in the cell.
	/// </summary>
	public bool Battle_Moveable_Check(CBattleObj pBattle, CPoint pt, int moveType)
	{
		if (pt.x < 0 || pt.x >= cMap.m_pMapInfo.nWidth || pt.y < 0 || pt.y >= cMap.m_pMapInfo.nHeight)
		{
			return false;
		}
		int num = cMap.GetTileAtt(pt, pBattle.ptBattle, -1);
		int num2 = pBattle.pSpr.pSprAni[pBattle.nAniNo].pStateInfo[pBattle.pFrameInfo.nAniFrame].nPass;
		if (num == -1)
		{
			Battle_SetPos(pBattle, pt.x, pt.y);
			return true;
		}
		if (num != 1 && ((moveType == 2 && num2 == 1) || moveType == 1 || moveType == 4 || !Object_ExistCheck(pBattle, pt)))
		{
			Battle_SetPos(pBattle, pt.x, pt.y);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Team 1 is blocked by the hero and live monsters, team 2 only by the hero, and other team
	/// kinds by nothing.
	/// </summary>
	public bool Object_ExistCheck(CBattleObj pBattle, CPoint ptTarget)
	{
		CCharInfo pCharInfo = pBattle.pCharInfo;
		if (pCharInfo.nTeamKind == 1)
		{
			return Hero_ExistCheck(ptTarget) || Monster_ExistCheck(ptTarget);
		}
		if (pCharInfo.nTeamKind == 2)
		{
			return Hero_ExistCheck(ptTarget);
		}
		return false;
	}

	/// <summary>
	/// Compares 32-pixel cells by integer division: (65,40) and (95,63) both fall in cell (2,1).
	/// The hero's alive state is not checked.
	/// </summary>
	public bool Hero_ExistCheck(CPoint ptTarget)
	{
		CPoint ptHero = cHero.m_pHero.ptHero;
		int num = ptTarget.x / 32;
		int num2 = ptTarget.y / 32;
		int num3 = ptHero.x / 32;
		int num4 = ptHero.y / 32;
		return num == num3 && num2 == num4;
	}

	/// <summary>
	/// Same cell test against live slots not in action 3.
	/// </summary>
	public bool Battle_ExistCheck(CPoint ptTarget)
	{
		int num = ptTarget.x / 32;
		int num2 = ptTarget.y / 32;
		for (int i = 0; i < 3; i++)
		{
			CBattleObj cBattleObj = m_pBattle[i];
			if (!cBattleObj.bLive || cBattleObj.nAction == 3)
			{
				continue;
			}
			int num3 = cBattleObj.ptBattle.x / 32;
			int num4 = cBattleObj.ptBattle.y / 32;
			if (num == num3 && num2 == num4)
			{
				return true;
			}
		}
		return false;
	}

	public bool Monster_ExistCheck(CPoint ptTarget)
	{
		int m_nMonCount = cMonster.m_nMonCount;
		int num = ptTarget.x / 32;
		int num2 = ptTarget.y / 32;
		for (int i = 0; i < m_nMonCount; i++)
		{
			CMonObj cMonObj = cMonster.m_pMon[i];
			if (!cMonObj.bLive || cMonObj.nAction == 3)
			{
				continue;
			}
			int num3 = cMonObj.ptMon.x / 32;
			int num4 = cMonObj.ptMon.y / 32;
			if (num == num3 && num2 == num4)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Advances every per-skill buff, debuff and steal buff, and the three weapon debuffs, through
	/// the buff manager once per frame.
	/// </summary>
	public void Battle_Buff_Proc(CBattleObj pBattle)
	{
		int count = DataUtil.GetCount(12, 0);
		for (int i = 0; i < count; i++)
		{
			cBuffManager.BuffInfo_Proc(pBattle.pSkillBuff[i]);
			cBuffManager.BuffInfo_Proc(pBattle.pSkillDeBuff[i]);
			cBuffManager.BuffInfo_Proc(pBattle.pStealBuff[i]);
		}
		for (int j = 0; j < 3; j++)
		{
			cBuffManager.WeaponDeBuffInfo_Proc(pBattle.pWeaponDeBuff[j]);
		}
	}

	/// <summary>
	/// Kind 0 writes the buff and kind 1 the debuff entry at index nSkillNo, which must be below
	/// the skill count used in Battle_Buff_Init. Kind 2, any other kind, and skill -1 change
	/// nothing.
	/// </summary>
	public void Battle_SetSkillBuff(CBattleObj pBattle, int nBuffKind, int nSkillNo, int nSkillLevel)
	{
		if (nSkillNo == -1)
		{
			return;
		}
		CBuffInfo cBuffInfo;
		switch (nBuffKind)
		{
		case 0:
			cBuffInfo = pBattle.pSkillBuff[nSkillNo];
			cBuffManager.SetSkillBuff(cBuffInfo, nBuffKind, nSkillNo, nSkillLevel);
			break;
		case 1:
			cBuffInfo = pBattle.pSkillDeBuff[nSkillNo];
			cBuffManager.SetSkillBuff(cBuffInfo, nBuffKind, nSkillNo, nSkillLevel);
			break;
		case 2:
			break;
		}
	}

	/// <summary>
	/// Does nothing while RealTimeNetwork.MapEntrance is 1. Otherwise the entry goes into the first
	/// free of ten slots and is dropped when all are busy, though the state change below still
	/// happens. The array maps list kinds to actions: 1 to 2, 2 to 13, 3 to 15, 4 to 16, 5 to 17
	/// and 6 to 3. Battle_SetAction can still refuse actions 2 and 13.
	/// </summary>
	public void SetActionList(CBattleObj pBattle, int nKind, int nValue, int nActionAngle, int nMoveAngle)
	{
		if (Singleton<RealTimeNetwork>.Instance.MapEntrance != 1)
		{
			int[] array = new int[7] { 0, 2, 13, 15, 16, 17, 3 };
			for (int i = 0; i < 10; i++)
			{
				CActionList cActionList = pBattle.pActionList[i];
				if (cActionList.nKind == 0)
				{
					cActionList.nKind = nKind;
					cActionList.nValue = nValue;
					cActionList.nAngle = nMoveAngle;
					cActionList.nCurFrame = 0;
					break;
				}
			}
			switch (nKind)
			{
			case 1:
				if (pBattle.nAction != 13 && pBattle.nAction != 15 && pBattle.nAction != 16 && pBattle.nAction != 17)
				{
					pBattle.nShotFrame = 0;
					Battle_SetState(pBattle, array[nKind], nActionAngle);
				}
				break;
			// The knock counter restarts even during actions 16 and 17, which keep their action.
			case 2:
			case 3:
				pBattle.nKnockFrame = 0;
				if (pBattle.nAction != 16 && pBattle.nAction != 17)
				{
					Battle_SetState(pBattle, array[nKind], nActionAngle);
				}
				break;
			case 4:
			case 5:
			case 6:
				pBattle.nBlowFrame = 0;
				Battle_SetState(pBattle, array[nKind], nActionAngle);
				break;
			}
		}
	}

	/// <summary>
	/// On each marked hit frame, launches one projectile into the first free of 200 slots, aimed
	/// along the facing with 20 pixels per tick and a random start offset of -10 to 10 on each
	/// axis. At angle 90 (sine 1, cosine 0) ptMove is (20, 0). Reach is the larger of front and
	/// side of the current hit's range. With every slot busy nothing launches, but the hit count
	/// still advances.
	/// </summary>
	public void Set_Distance(CBattleObj pBattle)
	{
		CSprAni cSprAni = pBattle.pSpr.pSprAni[pBattle.nAniNo];
		int nAniFrame = pBattle.pFrameInfo.nAniFrame;
		int nAtkFrame = cSprAni.pActionValue[nAniFrame].nAtkFrame;
		if (nAtkFrame <= 0 || pBattle.pFrameInfo.nRepeatCount != 0)
		{
			return;
		}
		CAttackInfo pAttackInfo = pBattle.pAttackInfo;
		CEffectGroup pEffectGroup = cSprAni.pEffectGroup[nAniFrame];
		Util.ActionValue_Init(pActionValue);
		pAttackInfo.nCurAttack++;
		int num = pBattle.pSpr.nAct[4];
		CTargetRange cTargetRange = Util.SetTargetRange(pBattle.pSpr, num, pAttackInfo.nCurAttack);
		int num2 = pBattle.nAngle;
		int nSpeed = 20;
		int nSize = 30;
		if (pAttackInfo.nAttackType == pBattle.nFinalAttack && pAttackInfo.nCurAttack == pBattle.nMaxAttack)
		{
			pActionValue.nBlow = 1;
		}
		pActionValue.nKnock = 20;
		int distanceEffect = cDistance.GetDistanceEffect(pEffectGroup, ptEffect, false);
		for (int i = 0; i < 200; i++)
		{
			CDistance pDistance = cDistance.m_pDistance[i];
			if (!pDistance.bShot)
			{
				pDistance.pSpr = pBattle.pEffectSpr;
				pDistance.nKind = 0;
				pDistance.nAttacker = 6;
				pDistance.nAttackerIndex = pBattle.nBattleNo;
				pDistance.nAniNo = distanceEffect;
				Util.FrameInfo_Init(pDistance.pFrameInfo);
				Util.Memset(pDistance.nTarget, 0);
				Util.Memset(pDistance.nTargetIndex, 0);
				pDistance.nCurTarget = 0;
				pDistance.nMaxTarget = 5;
				Util.SetPoint(pDistance.ptPos, pBattle.ptBattle, ptEffect);
				Util.SetMovePoint(pDistance.ptPos, Util.Rand(0, 20) - 10, Util.Rand(0, 20) - 10);
				pDistance.ptMove.x = Util.ROUND_OFF(Util.Get_MathSin(num2) * (double)nSpeed);
				pDistance.ptMove.y = Util.ROUND_OFF(-(Util.Get_MathCos(num2) * (double)nSpeed));
				pDistance.nTickMove = nSpeed;
				pDistance.nTotalMove = 0;
				pDistance.nRange = Util.MAX(cTargetRange.nFront, cTargetRange.nSide);
				pDistance.nSize = nSize;
				pDistance.nAngle = num2;
				pDistance.bShot = true;
				pDistance.nShotFrame = 0;
				Util.SetActionValue(pDistance.pActionValue, pActionValue);
				Util.SetAttackInfo(pDistance.pAttackInfo, pAttackInfo);
				break;
			}
		}
	}

	/// <summary>
	/// Places an effect on the first free of 40 slots, offset from the caster by the first hit's
	/// front range on x and side range on y along the facing. The animation is the first effect of
	/// the frame's effect group flagged with nShoot 1.
	/// </summary>
	public void Set_Appoint(CBattleObj pBattle)
	{
		CSprAni cSprAni = pBattle.pSpr.pSprAni[pBattle.nAniNo];
		int nAniFrame = pBattle.pFrameInfo.nAniFrame;
		int nAtkFrame = cSprAni.pActionValue[nAniFrame].nAtkFrame;
		if (nAtkFrame <= 0 || pBattle.pFrameInfo.nRepeatCount != 0)
		{
			return;
		}
		int nAniNo = -1;
		int num = pBattle.pSpr.nAct[4];
		CTargetRange cTargetRange = Util.SetTargetRange(pBattle.pSpr, num, 1);
		int nSize = 100;
		CEffectGroup cEffectGroup = cSprAni.pEffectGroup[nAniFrame];
		int num2 = cEffectGroup.nBackCount + cEffectGroup.nFrontCount;
		int num3 = pBattle.nAngle;
		Util.ActionValue_Init(pActionValue);
		for (int i = 0; i < num2; i++)
		{
			CEffectInfo cEffectInfo = cEffectGroup.pEffectInfo[i];
			if (cEffectInfo.nShoot == 1)
			{
				nAniNo = cEffectInfo.nAniNo;
				break;
			}
		}
		for (int j = 0; j < 40; j++)
		{
			CAppoint cAppoint = this.cAppoint.m_pAppoint[j];
			if (!cAppoint.bShot)
			{
				cAppoint.pSpr = pBattle.pEffectSpr;
				cAppoint.nAttacker = 6;
				cAppoint.nAttackerIndex = pBattle.nBattleNo;
				cAppoint.nAniNo = nAniNo;
				cAppoint.nAniCnt = cAppoint.pSpr.pSprAni[nAniNo].nCnt;
				Util.FrameInfo_Init(cAppoint.pFrameInfo);
				cAppoint.ptPos.x = pBattle.ptBattle.x + Util.ROUND_OFF((double)cTargetRange.nFront * Util.Get_MathSin(num3));
				cAppoint.ptPos.y = pBattle.ptBattle.y + Util.ROUND_OFF(-((double)cTargetRange.nSide * Util.Get_MathCos(num3)));
				cAppoint.nSize = nSize;
				cAppoint.nZoom = 100;
				cAppoint.bShot = true;
				cAppoint.nShotFrame = 0;
				cAppoint.nAngle = num3;
				cAppoint.nRepeat = 0;
				Util.SetActionValue(cAppoint.pActionValue, pActionValue);
				Util.SetAttackInfo(cAppoint.pAttackInfo, pBattle.pAttackInfo);
				break;
			}
		}
	}

	/// <summary>
	/// The trail for dash step nDashCount sits one speed step behind the new position, which is
	/// roughly where the slot was before Battle_MoveValue moved it.
	/// </summary>
	public void Set_DashEffect(CBattleObj pBattle, int nSpeed)
	{
		CDashInfo pDashInfo = pBattle.pDashInfo;
		CDashEffect cDashEffect = pDashInfo.pDashEffect[pDashInfo.nDashCount];
		int num = Util.ROUND_OFF(Util.Get_MathSin(pBattle.nAngle) * (double)nSpeed);
		int num2 = Util.ROUND_OFF(-(Util.Get_MathCos(pBattle.nAngle) * (double)nSpeed));
		cDashEffect.nAniNo = pBattle.nAniNo;
		cDashEffect.nAniCnt = 4;
		cDashEffect.nFrame = 0;
		cDashEffect.ptPos.x = pBattle.ptBattle.x - num;
		cDashEffect.ptPos.y = pBattle.ptBattle.y - num2;
		cDashEffect.bEffect = true;
	}

	/// <summary>
	/// Draws a live slot at its map position minus the screen origin, raised by nUpperZ. Each
	/// action uses its own draw call: hit states draw a fixed frame, and action 3 fades once
	/// nBlowFrame passes Util.Get_DieAlphaFrame(). With a fade start of 20 and nBlowFrame 25, alpha
	/// is 100 - 5 * 10 = 50. Name, HP, buffs and casting are drawn from the unlifted position.
	/// </summary>
	public void Object_Draw(int battleIndex)
	{
		CBattleObj cBattleObj = m_pBattle[battleIndex];
		if (!cBattleObj.bLive)
		{
			return;
		}
		int dir = Util.Get_AngleToDir(cBattleObj.nAngle);
		int nAniNo = cBattleObj.pSpr.nAct[2] + dir;
		int num = Util.Get_DieAlphaFrame();
		int num2 = Util.MIN(100 - (cBattleObj.nBlowFrame - num) * 10, 100);
		int nPosX = cBattleObj.ptBattle.x - cMap.ptScreenStart.x;
		int nPosY = cBattleObj.ptBattle.y - cMap.ptScreenStart.y;
		int nPosX2 = nPosX;
		int nPosY2 = nPosY + cBattleObj.nUpperZ;
		if (cBattleObj.nAction == 2)
		{
			// In action 2 the sprite is pushed back along the opposite angle by the shot table
			// entry for nShotFrame.
			int num3 = (cBattleObj.nAngle + 180) % 360;
			double num4 = Util.Get_MathSin(num3);
			double num5 = (double)(-Util.Get_MathCos(num3));
			int num6 = GameGlobal.m_nShotMove[cBattleObj.nShotFrame];
			int nMovePos_x = Util.ROUND_OFF(num4 * (double)num6);
			int nMovePos_y = Util.ROUND_OFF(num5 * (double)num6);
			cSprite.Sprite_draw(cBattleObj.pSpr, cBattleObj.pEffectSpr, cBattleObj.nAniNo, 0, nPosX2 + nMovePos_x, nPosY2 + nMovePos_y);
		}
		else if (cBattleObj.nAction == 13 || cBattleObj.nAction == 15)
		{
			cSprite.Sprite_draw(cBattleObj.pSpr, cBattleObj.pEffectSpr, cBattleObj.nAniNo, 0, nPosX2, nPosY2);
		}
		else if (cBattleObj.nAction == 16 || cBattleObj.nAction == 17)
		{
			if (cBattleObj.nBlowFrame < 10)
			{
				cSprite.Sprite_draw(cBattleObj.pSpr, cBattleObj.pEffectSpr, nAniNo, 0, nPosX2, nPosY2);
			}
			else
			{
				cSprite.Sprite_draw(cBattleObj.pSpr, cBattleObj.pEffectSpr, cBattleObj.nAniNo, 0, nPosX2, nPosY2);
			}
		}
		else if (cBattleObj.nAction == 3)
		{
			if (cBattleObj.nBlowFrame < 10)
			{
				cSprite.Sprite_draw(cBattleObj.pSpr, cBattleObj.pEffectSpr, nAniNo, 0, nPosX2, nPosY2);
			}
			else if (cBattleObj.nBlowFrame < num)
			{
				cSprite.Sprite_draw(cBattleObj.pSpr, cBattleObj.pEffectSpr, cBattleObj.nAniNo, 0, nPosX2, nPosY2);
			}
			else
			{
				cSprite.Sprite_draw(cBattleObj.pSpr, cBattleObj.pEffectSpr, cBattleObj.nAniNo, 0, nPosX2, nPosY2, num2);
			}
		}
		else if (cBattleObj.nAction == 7)
		{
			DashEffect_Draw(cBattleObj);
			Dash_Draw(cBattleObj, nPosX2, nPosY2);
		}
		else
		{
			// The costume effect is switched on for this draw only and turned off right after it,
			// so it does not leak into other draws of the same sprite.
			cSprite.SetCostumeEffect(cBattleObj.pSpr, cBattleObj.nWing, cBattleObj.nAngle, true);
			cSprite.Sprite_drawAni(cBattleObj.pSpr, cBattleObj.pEffectSpr, cBattleObj.nAniNo, cBattleObj.pFrameInfo, nPosX2, nPosY2, 1, ptSprite);
			cBattleObj.pSpr.pCostumeEffect.bDraw = false;
		}
		cSuckEffect.GiveSuckEffect_Draw(6, battleIndex, nPosX, nPosY);
		Battle_BuffEffect_Draw(cBattleObj);
		Casting_Effect_Draw(cBattleObj);
		_BattleInfo_Draw(cBattleObj, nPosX, nPosY - cBattleObj.nHeight);
		_BattleHP_Draw(cBattleObj, nPosX, nPosY - cBattleObj.nHeight);
	}

	/// <summary>
	/// The name sits 30 pixels above the given point. When a guild is set, the guild name sits 10
	/// above, and the flag is placed left of it at x - (width + 40) / 2, so a 60-pixel name puts
	/// the flag 50 pixels left.
	/// </summary>
	private void _BattleInfo_Draw(CBattleObj pBattle, int nPosX, int nPosY)
	{
		CCharInfo pCharInfo = pBattle.pCharInfo;
		cText.SetTextInfo(DefineColor.WHITE, 14);
		cText.DrawText(pCharInfo.pName, nPosX, nPosY - 30, TextAnchor.LowerCenter);
		if (pCharInfo.nGuildDBID > 0)
		{
			cText.SetTextInfo(DefineColor.GREEN, 14);
			int num = cText.DrawTextWidth(pCharInfo.pGuildName, nPosX, nPosY - 10, TextAnchor.LowerCenter);
			IconPool.Instance.FlagIcon_Draw(pCharInfo.nGuildFlag, nPosX - (num + 40 >> 1), nPosY - 30, 20);
		}
	}

	/// <summary>
	/// Skipped on maps whose field 2 is 13. Otherwise draws the bar frame and then a 70-wide fill
	/// clipped by current over total HP.
	/// </summary>
	private void _BattleHP_Draw(CBattleObj pBattle, int nPosX, int nPosY)
	{
		int info = DataUtil.GetInfo(8, 0, cMap.m_nCurMap, 2);
		if (info != 13)
		{
			int totalHP = pBattle.pAbility.TotalHP;
			int nCurHP = pBattle.pCharInfo.nCurHP;
			int clipValue = Util.GetClipValue(70, nCurHP, totalHP);
			cSprite.Sprite_draw(GameGlobal.m_pWarSpr, null, 5, 10, nPosX, nPosY - 10);
			cSprite.Sprite_Clipdraw(GameGlobal.m_pWarSpr, 5, 11, nPosX, nPosY - 10, clipValue, 1);
		}
	}

	/// <summary>
	/// For each active skill buff, skill field 17 selects one of three effect animations drawn at
	/// half height. Immunity, reverse, stun, hold and the three weapon debuffs each add their own
	/// effect while their counter is positive.
	/// </summary>
	public void Battle_BuffEffect_Draw(CBattleObj pBattle)
	{
		int count = DataUtil.GetCount(12, 0);
		int nPosX = pBattle.ptBattle.x - cMap.ptScreenStart.x;
		int nPosY = pBattle.ptBattle.y - cMap.ptScreenStart.y;
		int num = Get_Battle_Height(pBattle, true);
		for (int i = 0; i < count; i++)
		{
			CBuffInfo cBuffInfo = pBattle.pSkillBuff[i];
			if (cBuffInfo.nRemainTime <= 0)
			{
				continue;
			}
			int info = DataUtil.GetInfo(12, 0, i, 17);
			switch (info)
			{
			case 21:
				cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 54, pBattle.pBuffFrameInfo[0], nPosX, nPosY - (num >> 1), 1);
				break;
			case 34:
				cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 55, pBattle.pBuffFrameInfo[3], nPosX, nPosY - (num >> 1), 1);
				break;
			case 30:
				cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 58, pBattle.pBuffFrameInfo[5], nPosX, nPosY - (num >> 1), 1);
				break;
			}
		}
		if (pBattle.nAllImmuneFrame > 0)
		{
			cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 249, pBattle.pBuffFrameInfo[2], nPosX, nPosY, 1);
		}
		if (pBattle.nReverseFrame > 0)
		{
			cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 239, pBattle.pBuffFrameInfo[10], nPosX, nPosY, 1);
		}
		if (pBattle.nStunFrame > 0)
		{
			cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 240, pBattle.pBuffFrameInfo[11], nPosX, nPosY, 1);
		}
		if (pBattle.nHoldFrame > 0)
		{
			cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 242, pBattle.pBuffFrameInfo[12], nPosX, nPosY, 1);
		}
		if (pBattle.pWeaponDeBuff[0].nRemainTime > 0)
		{
			cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 246, pBattle.pWeaponFrameInfo[0], nPosX, nPosY - num, 1);
		}
		if (pBattle.pWeaponDeBuff[1].nRemainTime > 0)
		{
			cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 243, pBattle.pWeaponFrameInfo[1], nPosX, nPosY, 1);
		}
		if (pBattle.pWeaponDeBuff[2].nRemainTime > 0)
		{
			cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 240, pBattle.pWeaponFrameInfo[2], nPosX, nPosY - num, 1);
		}
	}

	/// <summary>
	/// Draws trail entries from 6 down to 0. Alpha 40 - nFrame * 10 gives 40, 30, 20 and 10 over
	/// the four frames set in Set_DashEffect.
	/// </summary>
	public void DashEffect_Draw(CBattleObj pBattle)
	{
		for (int num = 6; num >= 0; num--)
		{
			CDashEffect cDashEffect = pBattle.pDashInfo.pDashEffect[num];
			if (cDashEffect.bEffect)
			{
				int num2 = cDashEffect.ptPos.x - cMap.ptScreenStart.x;
				int num3 = cDashEffect.ptPos.y - cMap.ptScreenStart.y;
				cSprite.Sprite_draw(pBattle.pSpr, pBattle.pEffectSpr, pBattle.nAniNo, 0, num2, num3, 40 - cDashEffect.nFrame * 10);
			}
		}
	}

	/// <summary>
	/// When the facing is below 90 or from 270 up, the character is drawn first and the dash effect
	/// over it; other facings reverse that order.
	/// </summary>
	public void Dash_Draw(CBattleObj pBattle, int nPosX, int nPosY)
	{
		CDashInfo pDashInfo = pBattle.pDashInfo;
		int nPosX2 = pDashInfo.ptDash.x - cMap.ptScreenStart.x;
		int nPosY2 = pDashInfo.ptDash.y - cMap.ptScreenStart.y;
		if (pBattle.nAngle < 90 || pBattle.nAngle >= 270)
		{
			cSprite.Sprite_draw(pBattle.pSpr, pBattle.pEffectSpr, pBattle.nAniNo, 0, nPosX, nPosY);
			cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 29, pDashInfo.pFrameInfo, nPosX2, nPosY2, 0);
		}
		else
		{
			cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 29, pDashInfo.pFrameInfo, nPosX2, nPosY2, 0);
			cSprite.Sprite_draw(pBattle.pSpr, pBattle.pEffectSpr, pBattle.nAniNo, 0, nPosX, nPosY);
		}
	}

	/// <summary>
	/// Draws the shadow, zoomed by Util.GetShadowZoom from nWidth, under a live slot. Maps whose
	/// field 2 is 13 add an extra base sprite first. The zoom effect is cleared right after, so it
	/// does not apply to later draws.
	/// </summary>
	public void Shadow_Draw(int nIndex)
	{
		int info = DataUtil.GetInfo(8, 0, cMap.m_nCurMap, 2);
		CBattleObj cBattleObj = m_pBattle[nIndex];
		int shadowZoom = Util.GetShadowZoom(cBattleObj.nWidth);
		if (cBattleObj.bLive)
		{
			int nPosX = cBattleObj.ptBattle.x - cMap.ptScreenStart.x;
			int nPosY = cBattleObj.ptBattle.y - cMap.ptScreenStart.y;
			if (info == 13)
			{
				cSprite.Sprite_draw(PetBattle.Instance.m_pPetBattleSpr, null, 0, 9, nPosX, nPosY);
			}
			cGraphics.Set_ZoomEffect(200, nPosX, nPosY, 0, shadowZoom, shadowZoom, 100);
			cSprite.Sprite_draw(GameGlobal.m_pCommonSpr, null, 7, 0, nPosX, nPosY);
			cGraphics.ZoomEffect_Init();
		}
	}

	public void Casting_Effect_Draw(CBattleObj pBattle)
	{
		CCasting pCasting = pBattle.pFrameInfo.pCasting;
		int num = Get_Battle_Height(pBattle, true);
		int nPosX = pBattle.ptBattle.x - cMap.ptScreenStart.x;
		int nPosY = pBattle.ptBattle.y - cMap.ptScreenStart.y;
		cGraphics.Casting_Effect_Draw(pCasting, pBattle.pCastFrameInfo, pBattle.pCastFrameInfo2, num, nPosX, nPosY);
	}

	/// <summary>
	/// Queues the network update for every slot whose character id matches it.
	/// </summary>
	public void SetBattleInfo(RaidUserInfo pUserInfo)
	{
		for (int i = 0; i < 3; i++)
		{
			CBattleObj cBattleObj = m_pBattle[i];
			if (cBattleObj.pCharInfo.nCharDBID == pUserInfo.UserID)
			{
				SetBattleInfo(cBattleObj, pUserInfo);
			}
		}
	}

	public void SetBattleInfo(CBattleObj pBattle, RaidUserInfo pUserInfo)
	{
		if (pBattle.pRaidInfoQueue == null)
		{
			// Created on first use; 20 is only the starting capacity, and the queue grows as
			// needed.
			pBattle.pRaidInfoQueue = new Queue<RaidUserInfo>(20);
		}
		pBattle.pRaidInfoQueue.Enqueue(pUserInfo);
	}

	/// <summary>
	/// Bots run the local AI; other slots replay queued network updates.
	/// </summary>
	public void RaidObject_Proc()
	{
		for (int i = 0; i < 3; i++)
		{
			CBattleObj cBattleObj = m_pBattle[i];
			if (cBattleObj.bLive && cBattleObj.bLoad)
			{
				if (cBattleObj.bBot)
				{
					_Object_Proc(cBattleObj);
				}
				else
				{
					_RaidObject_Proc(cBattleObj);
				}
			}
		}
	}

	/// <summary>
	/// Replays one queued update per frame, and two while more than 10 are waiting, so a backlog
	/// shrinks: 12 queued leaves 10 after the frame. Nothing applies until nRaidDelay has run down.
	/// Hits for attack, skill and dash states are still worked out locally from the replayed
	/// animation.
	/// </summary>
	private void _RaidObject_Proc(CBattleObj pBattle)
	{
		CAttackInfo pAttackInfo = pBattle.pAttackInfo;
		Battle_FrameProc(pBattle);
		Util.DashEffect_Proc(pBattle.pDashInfo);
		Battle_Buff_Proc(pBattle);
		SkillCoolTime_Proc(pBattle);
		if (pBattle.pRaidInfoQueue == null || --pBattle.nRaidDelay > 0)
		{
			return;
		}
		if (pBattle.pRaidInfoQueue.Count > 10)
		{
			_SetRaidInfoQueue(pBattle.pRaidInfoQueue.Dequeue(), pBattle);
		}
		if (pBattle.pRaidInfoQueue.Count > 0)
		{
			_SetRaidInfoQueue(pBattle.pRaidInfoQueue.Dequeue(), pBattle);
		}
		if (pBattle.pFrameInfo.nAniFrame > pBattle.pSpr.pSprAni[pBattle.nAniNo].nCnt - 1)
		{
			if (pBattle.nAction == 3)
			{
				pBattle.bLive = false;
				Battle_SetState(pBattle, 0, pBattle.nAngle);
				return;
			}
			Battle_SetState(pBattle, 0, pBattle.nAngle);
			pAttackInfo.nSkillNo = -1;
			pAttackInfo.nSkillLevel = 0;
			pBattle.nSkillMove = 0;
			pBattle.bSkillMove = false;
		}
		if (pBattle.nAction == 4)
		{
			Battle_Attack_Proc(pBattle);
		}
		else if (pBattle.nAction == 5)
		{
			Battle_SkillTarget_Proc(pBattle);
		}
		else if (pBattle.nAction == 7)
		{
			DashDelay_Proc(pBattle);
		}
	}

	/// <summary>
	/// Ignored once the slot is in action 3. A changed action is applied with the update's angle,
	/// and for action 4 the SkillNo field carries the attack type. A repeated idle or walk only
	/// turns the slot. The position is overwritten in both cases.
	/// </summary>
	private void _SetRaidInfoQueue(RaidUserInfo info, CBattleObj pBattle)
	{
		if (pBattle.nAction != 3)
		{
			if (pBattle.nAction != info.Action)
			{
				if (info.Action == 4)
				{
					pBattle.pAttackInfo.nAttackType = info.SkillNo;
				}
				else
				{
					pBattle.pAttackInfo.nSkillNo = info.SkillNo;
				}
				Battle_SetState(pBattle, info.Action, info.Angle);
			}
			else if (info.Action == 0 || info.Action == 1)
			{
				Battle_SetAngle(pBattle, info.Angle);
			}
			Battle_SetPos(pBattle, info.XPos, info.YPos);
		}
	}

	/// <summary>
	/// Applies damage to the first live matching slot not in action 3. Reaching 0 HP clamps HP,
	/// starts the blow counter, enters action 3, removes that character's summons and lowers the
	/// alive count; the dungeon fails when the count reaches 0. The damage number is shown in every
	/// case.
	/// </summary>
	public void SetBattleHPInfo(long id, int dmgtype, int dmg)
	{
		for (int i = 0; i < 3; i++)
		{
			CBattleObj cBattleObj = m_pBattle[i];
			if (!cBattleObj.bLive || cBattleObj.nAction == 3 || cBattleObj.pCharInfo.nCharDBID != id)
			{
				continue;
			}
			cBattleObj.pCharInfo.nCurHP -= dmg;
			if (cBattleObj.pCharInfo.nCurHP <= 0)
			{
				cBattleObj.pCharInfo.nCurHP = 0;
				cBattleObj.nBlowFrame = 0;
				Battle_SetState(cBattleObj, 3, cBattleObj.nAngle);
				cCharSummon.Summon_Die(cBattleObj.pCharInfo.nCharDBID);
				int num = RealTimeDungeonManager.Instance.m_nAliveFriend - 1;
				RealTimeDungeonManager.Instance.m_nAliveFriend = num;
				if (num == 0)
				{
					RealTimeDungeonManager.Instance.DungeonFail();
				}
			}
			int nHeight = Get_Battle_Height(cBattleObj, true);
			Damage.Instance.Set_RaidDamageEffect(dmgtype, dmg, cBattleObj.ptBattle, nHeight);
			break;
		}
	}

	public void LeaveBattle(long id)
	{
		for (int i = 0; i < 3; i++)
		{
			CBattleObj cBattleObj = m_pBattle[i];
			if (cBattleObj.pCharInfo.nCharDBID == id)
			{
				cBattleObj.bLive = true;
			}
		}
	}

	/// <summary>
	/// Marks every slot as a bot, so from then on RaidObject_Proc runs the local AI for them
	/// instead of replaying updates.
	/// </summary>
	public void AllLeaveBattle()
	{
		for (int i = 0; i < 3; i++)
		{
			m_pBattle[i].bBot = true;
		}
	}
}
