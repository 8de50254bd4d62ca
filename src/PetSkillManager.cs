/////////////////////////////////////////////////////////////
/// @file PetSkillManager.cs
/// @brief 펫기술관리클래스
/////////////////////////////////////////////////////////////

using UnityEngine;

/// <summary>
/// Holds the pet battle skill rules. Special effects are applied on hit, stored in per-kind buff
/// slots on each battle pet, counted down each turn and folded into stats. It also runs a fixed
/// pool of floating buff labels that are drawn and aged one frame per call. Initialize must run
/// before any battle call, because the cached singletons and the buff/debuff classification are
/// only filled there.
/// </summary>
public class PetSkillManager {
	//-- 스킬 타겟 
	public const int PET_SKILL_TARGET_ENEMY					= 0;	//-- 대상이 적
	public const int PET_SKILL_TARGET_SELF					= 1;	//-- 대상이 자신
	public const int PET_SKILL_TARGET_ALLY					= 2;	//-- 대상이 아군
	public const int PET_SKILL_TARGET_DIE_ALLY				= 3;	//-- 대상이 아군 (죽은 애를...)
	
	public const int PET_SKILL_TARGET_COUNT_RANDOM			= 1;	//-- 대상수 : 무작위 
	public const int PET_SKILL_TARGET_COUNT_LINKTEAM		= 10;	//-- 대상수 : 링크팀
	public const int PET_SKILL_TARGET_COUNT_TARGET_WIDTH	= 20;	//-- 대상수 : 타격 넓이
	public const int PET_SKILL_TARGET_COUNT_TARGET_HEIGHT	= 30;	//-- 대상수 : 타격 높이
	public const int PET_SKILL_TARGET_COUNT_ENEMY_LOWHP		= 40;	//-- 대상수 : 적 로우HP
	public const int PET_SKILL_TARGET_COUNT_ALLY_LOWHP		= 50;	//-- 대상수 : 아군 로우HP
	/// <summary>
	/// Besides naming a target count, this 100 is the percentage divisor in every value formula
	/// below, so changing it rescales all percentage effects.
	/// </summary>
	public const int PET_SKILL_TARGET_COUNT_ALL 			= 100;	//-- 대상수 : 전체 

	//-- 스킬 적용값 단위 
	public const int PET_SKILL_VALUE_UNIT_PERCENT			= 0;	//-- 적용값 단위 : 퍼센트 
	public const int PET_SKILL_VALUE_UNIT_VALUE				= 1;	//-- 적용값 단위 : 수치
	
	//-- 스킬 특수종류
	public const int PET_SKILL_SPECIAL_KIND_NONE			= 0;
	public const int PET_SKILL_SPECIAL_KIND_ATTACK_UP		= 1;	//-- 공격력 상승
	public const int PET_SKILL_SPECIAL_KIND_ATTACK_DOWN		= 2;	//-- 공격력 하강
	public const int PET_SKILL_SPECIAL_KIND_DEF_UP			= 3;	//-- 방어력 상승
	public const int PET_SKILL_SPECIAL_KIND_DEF_DOWN		= 4;	//-- 방어력 하강
	public const int PET_SKILL_SPECIAL_KIND_CRI_UP			= 5;	//-- 치명타 상승
	public const int PET_SKILL_SPECIAL_KIND_CRI_DOWN		= 6;	//-- 치명타 하강
	public const int PET_SKILL_SPECIAL_KIND_DOD_UP			= 7;	//-- 회피율 상승
	public const int PET_SKILL_SPECIAL_KIND_DOD_DOWN		= 8;	//-- 회피율 하강
	public const int PET_SKILL_SPECIAL_KIND_ANGRY_UP		= 9;	//-- 분노 상승
	public const int PET_SKILL_SPECIAL_KIND_ANGRY_DOWN		= 10;	//-- 분노 하강
	public const int PET_SKILL_SPECIAL_KIND_LONG_IMMUNE		= 11;	//-- 원거리 면역
	public const int PET_SKILL_SPECIAL_KIND_NORMAL_IMMUNE	= 12;	//-- 물리공격 면역
	public const int PET_SKILL_SPECIAL_KIND_MAGIC_IMMUNE	= 13;	//-- 마법공격 면역
	public const int PET_SKILL_SPECIAL_KIND_BLOODSUCKING	= 14;	//-- 흡혈
	public const int PET_SKILL_SPECIAL_KIND_ADD_DAMAGE		= 15;	//-- 추가대미지
	public const int PET_SKILL_SPECIAL_KIND_STUN			= 16;	//-- 스턴
	public const int PET_SKILL_SPECIAL_KIND_NOT_SKILLUSE	= 17;	//-- 기술 사용불가
	public const int PET_SKILL_SPECIAL_KIND_ANGRY_DAMAGE	= 18;	//-- 분노 대미지
	public const int PET_SKILL_SPECIAL_KIND_REMAIN_HP		= 19;	//-- 남은 HP 대미지
	public const int PET_SKILL_SPECIAL_KIND_MAX_HP			= 20;	//-- 최대 HP 대미지
	public const int PET_SKILL_SPECIAL_KIND_REVERSE			= 21;	//-- 반사
	public const int PET_SKILL_SPECIAL_KIND_DEBUF_REMOVE	= 22;	//-- 디버프 해제
	public const int PET_SKILL_SPECIAL_KIND_BUF_REMOVE		= 23;	//-- 버프 해제
	public const int PET_SKILL_SPECIAL_KIND_DEBUF_MOVE		= 24;	//-- 디버프 전달
	public const int PET_SKILL_SPECIAL_KIND_SKILL_DMGDOWN	= 25;	//-- 스킬대미지 감소
	public const int PET_SKILL_SPECIAL_KIND_ALL_IMMUNE		= 26;	//-- 상태이상 면역
	public const int PET_SKILL_SPECIAL_KIND_ALL_UP			= 27;	//-- 전스텟 상승
	public const int PET_SKILL_SPECIAL_KIND_ALL_DOWN		= 28;	//-- 전스텟 하강
	public const int PET_SKILL_SPECIAL_KIND_REVIVE			= 29;	//-- 부활
	public const int PET_SKILL_SPECIAL_KIND_CHANGE			= 30;	//-- 순서교체
	/// <summary>
	/// Equals the last kind, so both buff arrays have 30 slots and kind k lives in slot k-1; kind
	/// NONE (0) has no slot.
	/// </summary>
	public const int MAX_PET_SKILL_SPECIAL_KIND				= 30;	//-- 최대 특수종류 
	
	//-- 버프 종류
	public const int PET_SKILL_BUFF_TYPE_NONE				= 0;	//-- 버프 종류 없음
	public const int PET_SKILL_BUFF_TYPE_BUFF				= 1;	//-- 버프 
	public const int PET_SKILL_BUFF_TYPE_DEBUFF				= 2;	//-- 디버프
	
	//-- 버프 증가값 종류
	public const int PET_BUFFPLIUS_VALUETYPE_ATTACK			= 0;	//-- 공격 버프 증가 
	public const int PET_BUFFPLIUS_VALUETYPE_DEF			= 1;	//-- 방어 버프 증가
	public const int PET_BUFFPLIUS_VALUETYPE_CRI			= 2;	//-- 치명타 버프 증가 
	public const int PET_BUFFPLIUS_VALUETYPE_DOD			= 3;	//-- 회피율 버프 증가
	public const int PET_BUFFPLIUS_VALUETYPE_PIERCE			= 4;	//-- 관통도 버프 증가
	public const int PET_BUFFPLIUS_VALUETYPE_SKILL_DMGDOWN	= 5;	//-- 스킬대미지 감소 버프
	public const int PET_BUFFPLIUS_VALUETYPE_LONG_IMMUNE	= 6;	//-- 원거리 면역 버프
	public const int PET_BUFFPLIUS_VALUETYPE_NORMAL_IMMUNE	= 7;	//-- 물리공격 면역 버프
	public const int PET_BUFFPLIUS_VALUETYPE_MAGIC_IMMUNE	= 8;	//-- 마법공격 면역 버프
	public const int PET_BUFFPLIUS_VALUETYPE_ALL_IMMUNE		= 9;	//-- 상태이상 면역 버프
	
	//-- 버프 전달방식 
	public const int PET_SKILL_MOVE_NONE					= 0;	//-- 버프 전달이 없음 
	public const int PET_SKILL_MOVE_FOLLOW					= 1;	//-- 순서부터 전달
	
	//-- 버프 표기 최대개수
	public const int MAX_BUFFTEXT_COUNT						= 20;
	/// <summary>
	/// Frames drawn at full size before the label starts shrinking.
	/// </summary>
	public const int MAX_BUFFTEXT_SHOWFRAME					= 30;	//-- 표기 프레임수
	/// <summary>
	/// Frames spent shrinking; at 10 percent per frame, 10 frames take the ratio from 100 down to
	/// 10 before the slot is freed.
	/// </summary>
	public const int MAX_BUFFTEXT_CANCELFRAME				= 10;	//-- 취소 프레임수
	
	//-- 싱글톤
	private static PetSkillManager _instance;
	
	//-- 클래스 선언
	private Util 			cUtil;
	/// <summary>
	/// Cached from the other singletons in Initialize; null until then.
	/// </summary>
	private ForceText 		cText;
	private Graphics 		cGraphics;
	private PetBattle 		cPetBattle;
	private PetManager		cPetManager;
	private PetBattleManager  cPetBattleManager;
	
	//-- 구조체 선언
	public CPetBuffBasic[] m_pPetBuffBasic = new CPetBuffBasic[MAX_PET_SKILL_SPECIAL_KIND];
	/// <summary>
	/// Fixed pool of floating labels; a slot whose nKind is 0 is free.
	/// </summary>
	public CBuffText[] m_pBuffText = new CBuffText[MAX_BUFFTEXT_COUNT];
	

	/// <summary>
	/// Only allocates the slot objects; the classification is not filled until Initialize calls
	/// PetBuffBasic_Init.
	/// </summary>
	public PetSkillManager() {
		//-- 초기화
		for (int i = 0 ; i < MAX_PET_SKILL_SPECIAL_KIND; i++) {
			m_pPetBuffBasic[i] = new CPetBuffBasic();
		}
		
		for (int i = 0 ; i < MAX_BUFFTEXT_COUNT; i++) {
			m_pBuffText[i] = new CBuffText();
		}
	}
	
	public static PetSkillManager Instance
	{
		get 
		{
			// Created lazily on first access and shared from then on.
			if (_instance == null)
			{
				_instance = new PetSkillManager();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Must be called once before Set_TargetBuff and the other battle methods, which dereference
	/// these fields.
	/// </summary>
	public void Initialize() {
		cUtil = Util.Instance;
		cText = ForceText.Instance;
		cGraphics = Graphics.Instance;
		cPetBattle = PetBattle.Instance;
		cPetManager = PetManager.Instance;
		cPetBattleManager = PetBattleManager.Instance;
		
		PetBuffBasic_Init();
	}
	
	//-- 펫버프정보 초기화하기 
	public void PetBuffInfo_Init(CPetBuffInfo pBuff) {
		pBuff.nValue = 0;	//-- 값 
		pBuff.nTurn	= 0;	//-- 지속
	}
	
	//-- 펫버프정보 값 잡기 
	public void SetPetBuffInfo(CPetBuffInfo pBuff, int nValue, int nTurn) {
		// Keeps the stronger effect: a lower value never replaces a higher one, and an equal value
		// replaces it only if its duration is not shorter. Example: existing (20, 3); new (20, 2)
		// is rejected, (20, 3) or (25, 1) is accepted, (15, 5) is rejected.
		if (pBuff.nValue > nValue) {
			return;
		} else {
			if (pBuff.nValue == nValue && pBuff.nTurn > nTurn) {
				return;
			}
		}
		
		pBuff.nValue = nValue;	//-- 값 
		pBuff.nTurn	= nTurn;	//-- 지속
	}
	
	//-- 펫버프 기본정보 초기화하기 
	public void PetBuffBasic_Init() {
		// Slot i stands for kind i+1, which is why each comparison below subtracts 1 from the kind
		// constant.
		for (int i = 0; i < MAX_PET_SKILL_SPECIAL_KIND; i++) {
			m_pPetBuffBasic[i].nIndex = i + i;
			m_pPetBuffBasic[i].nBuffType = PET_SKILL_BUFF_TYPE_NONE;
			
			if ((i == PET_SKILL_SPECIAL_KIND_ATTACK_UP-1) ||
				(i == PET_SKILL_SPECIAL_KIND_DEF_UP-1) ||
				(i == PET_SKILL_SPECIAL_KIND_CRI_UP-1) ||
				(i == PET_SKILL_SPECIAL_KIND_DOD_UP-1) ||
				(i == PET_SKILL_SPECIAL_KIND_LONG_IMMUNE-1) ||
				(i == PET_SKILL_SPECIAL_KIND_NORMAL_IMMUNE-1) ||
				(i == PET_SKILL_SPECIAL_KIND_MAGIC_IMMUNE-1) ||
				(i == PET_SKILL_SPECIAL_KIND_SKILL_DMGDOWN-1) ||
				(i == PET_SKILL_SPECIAL_KIND_ALL_IMMUNE-1) ||
				(i == PET_SKILL_SPECIAL_KIND_ALL_UP-1) ) {
				// Kinds listed here count as buffs (type 1), those in the next group as debuffs
				// (type 2), and all others stay NONE. NONE slots are skipped by removal, transfer
				// and turn countdown.
				m_pPetBuffBasic[i].nBuffType = 1;
			}
			else if	((i == PET_SKILL_SPECIAL_KIND_ATTACK_DOWN-1) ||
				(i == PET_SKILL_SPECIAL_KIND_DEF_DOWN-1) ||
				(i == PET_SKILL_SPECIAL_KIND_CRI_DOWN-1) ||
				(i == PET_SKILL_SPECIAL_KIND_DOD_DOWN-1) ||
				(i == PET_SKILL_SPECIAL_KIND_STUN-1) ||
				(i == PET_SKILL_SPECIAL_KIND_NOT_SKILLUSE-1) ||
				(i == PET_SKILL_SPECIAL_KIND_REVERSE-1) ||
				(i == PET_SKILL_SPECIAL_KIND_ALL_DOWN-1) ) {
				m_pPetBuffBasic[i].nBuffType = 2;
			}	
		}
	}
		
	//-- 대상 버프 타격시
	public void Set_TargetBuff(CTargetInfo pTarget, int nSkillCode) {
		if (nSkillCode == -1) {
			return;
		}
		
		CBattlePetObj cPetAttacker = cPetBattle.m_pBattlePet[pTarget.nAttackerIndex];
		CBattlePetObj cPetTarget = cPetBattle.m_pBattlePet[pTarget.nTargetIndex];
		
		// Columns 5 to 8 of the skill's data row supply the proc chance, effect kind, effect value
		// and duration.
		int nSpecialRatio = DataUtil.GetInfo(nSkillCode, 5);
		int nSpecialKind = DataUtil.GetInfo(nSkillCode, 6);
		int nSpecialValue = DataUtil.GetInfo(nSkillCode, 7);
		int nSpecialTurn = DataUtil.GetInfo(nSkillCode, 8);
		int nMaxAttack = pTarget.pAttackInfo.nMaxAttack;
		int nCurAttack = pTarget.pAttackInfo.nCurAttack;
		
		// Drawn before the revive check, so a roll is taken even when the method returns early.
		int nRand = Util.Rand(0, 99);
		
		//-- 부활은 죽은 대상 타격시 처리
		if (nSpecialKind == PET_SKILL_SPECIAL_KIND_REVIVE) {
			return;
		}
		
		//-- 확률 실패
		if (nSpecialRatio <= nRand) {
			return;
		}
		
		switch (nSpecialKind) {
			case PET_SKILL_SPECIAL_KIND_ATTACK_UP:		//-- 공격력 상승
			case PET_SKILL_SPECIAL_KIND_ATTACK_DOWN:	//-- 공격력 하강
			case PET_SKILL_SPECIAL_KIND_DEF_UP:			//-- 방어력 상승
			case PET_SKILL_SPECIAL_KIND_DEF_DOWN:		//-- 방어력 하강
			case PET_SKILL_SPECIAL_KIND_CRI_UP:		//-- 치명타 상승
			case PET_SKILL_SPECIAL_KIND_CRI_DOWN:		//-- 치명타 하강
			case PET_SKILL_SPECIAL_KIND_DOD_UP:		//-- 회피율 상승
			case PET_SKILL_SPECIAL_KIND_DOD_DOWN:		//-- 회피율 하강
			case PET_SKILL_SPECIAL_KIND_LONG_IMMUNE:	//-- 원거리 면역
			case PET_SKILL_SPECIAL_KIND_NORMAL_IMMUNE:	//-- 물리공격 면역
			case PET_SKILL_SPECIAL_KIND_MAGIC_IMMUNE:	//-- 마법공격 면역
			case PET_SKILL_SPECIAL_KIND_STUN:		//-- 스턴
			case PET_SKILL_SPECIAL_KIND_NOT_SKILLUSE:	//-- 기술 사용불가
			case PET_SKILL_SPECIAL_KIND_REVERSE:		//-- 반사 
			case PET_SKILL_SPECIAL_KIND_SKILL_DMGDOWN:	//-- 스킬대미지 감소
			case PET_SKILL_SPECIAL_KIND_ALL_IMMUNE:	//-- 상태이상 면역
			case PET_SKILL_SPECIAL_KIND_ALL_UP:	//-- 전스텟 상승
			case PET_SKILL_SPECIAL_KIND_ALL_DOWN:	//-- 전스텟 하강
				// nCurAttack 1 limits the effect to the first hit of a multi-hit attack, so
				// repeated hits do not stack it again.
				if (nCurAttack == 1) {	//-- 몬스터 1턴 행동
					// The new effect competes with the target's existing slot through
					// SetPetBuffInfo and may be ignored if the existing one is stronger.
					SetPetBuffInfo(cPetTarget.pBuff[nSpecialKind-1], nSpecialValue, nSpecialTurn);
				}
				break;
				
			case PET_SKILL_SPECIAL_KIND_ANGRY_UP:	//-- 분노상승
				if (nCurAttack == 1) {	//-- 몬스터 1턴 행동
					cPetTarget.nCurAngry += nSpecialValue;
				}
				break;
				
			case PET_SKILL_SPECIAL_KIND_ANGRY_DOWN:	//-- 분노하강
				if (nCurAttack == 1) {	//-- 몬스터 1턴 행동
					cPetTarget.nCurAngry -= nSpecialValue;
					// Anger is clamped at 0 but has no upper clamp here.
					if (cPetTarget.nCurAngry < 0) {
						cPetTarget.nCurAngry = 0;
					}
				}
				break;
				
			// Unlike the other kinds this runs on every hit. Example: damage 250 with value 20
			// heals the attacker by 250*20/100 = 50, capped at the total read into nMaxHP.
			case PET_SKILL_SPECIAL_KIND_BLOODSUCKING:	//-- 흡혈
				int nMaxHP = cPetManager.Get_PetInfo_Total(cPetAttacker.pPetInfo, 7);
				cPetAttacker.nCurHP += (pTarget.nDamage * nSpecialValue) / PET_SKILL_TARGET_COUNT_ALL;
				if (cPetAttacker.nCurHP > nMaxHP) {
					cPetAttacker.nCurHP = nMaxHP;
				}
				break;
				
			case PET_SKILL_SPECIAL_KIND_ADD_DAMAGE:	//-- 추가대미지
				if (nCurAttack == 1) {	//-- 몬스터 1턴 행동
					// Adds a percentage of the current damage. Example: damage 300 with value 10
					// becomes 330.
					pTarget.nDamage += (pTarget.nDamage * nSpecialValue) / PET_SKILL_TARGET_COUNT_ALL;
				}
				break;
				
			case PET_SKILL_SPECIAL_KIND_ANGRY_DAMAGE:	//-- 분노 대미지
				if (nCurAttack == 1) {	//-- 몬스터 1턴 행동
					// The target's current anger is used as the percentage, so anger 50 adds half
					// the damage.
					pTarget.nDamage += (pTarget.nDamage * cPetTarget.nCurAngry) / PET_SKILL_TARGET_COUNT_ALL;
				}
				break;
				
			case PET_SKILL_SPECIAL_KIND_REMAIN_HP:	//-- 남은 HP 대미지
				if (nCurAttack == 1) {	//-- 몬스터 1턴 행동
					pTarget.nDamage += (cPetTarget.nCurHP * nSpecialValue) / PET_SKILL_TARGET_COUNT_ALL;
				}
				break;
				
			case PET_SKILL_SPECIAL_KIND_MAX_HP:	//-- 최대 HP 대미지 	
				if (nCurAttack == 1) {	//-- 몬스터 1턴 행동
					// Reuses the nMaxHP local declared in the bloodsucking case; here it holds the
					// target's total, not the attacker's.
					nMaxHP = cPetManager.Get_PetInfo_Total(cPetTarget.pPetInfo, 7);
					pTarget.nDamage += (nMaxHP * nSpecialValue) / PET_SKILL_TARGET_COUNT_ALL;
				}
				break;
				
			case PET_SKILL_SPECIAL_KIND_DEBUF_REMOVE:	//-- 디버프 해제
				if (nCurAttack == 1) {	//-- 몬스터 1턴 공격
					SetBuff_Remove(cPetTarget, PET_SKILL_BUFF_TYPE_DEBUFF, nSpecialValue);
				}
				break;
			
			case PET_SKILL_SPECIAL_KIND_BUF_REMOVE:	//-- 버프 해제
				if (nCurAttack == 1) {	//-- 몬스터 1턴 공격
					SetBuff_Remove(cPetTarget, PET_SKILL_BUFF_TYPE_BUFF, nSpecialValue);
				}
				break;
			
			case PET_SKILL_SPECIAL_KIND_DEBUF_MOVE:	//-- 디버프 전달
				if (nCurAttack == 1) {	//-- 몬스터 1턴 공격
					SetBuff_Movement(cPetAttacker, cPetTarget, PET_SKILL_BUFF_TYPE_DEBUFF, nSpecialValue);
				}
				break;	
				
			case PET_SKILL_SPECIAL_KIND_CHANGE:	//-- 순서교체 
				// Only the last hit swaps positions, so one attack moves the target once.
				if (nCurAttack == nMaxAttack) {	//-- 몬스터 마지막 공격
					Set_IndexChange(pTarget.nTargetIndex);
					Set_SkillBuffText(cPetTarget.ptPet, nSpecialKind);
					
					//-- 링크팀 처리 
					if (pTarget.nTargetIndex < 8) {
						cPetBattleManager.CalculatePetBattleLink(true);
					} else {
						cPetBattleManager.CalculateEnemyBattlePetLink(true);
					}
				} 
				// Returns instead of breaking so the label already queued above is not queued a
				// second time.
				return;	//-- 순서교체
		}
		
		//-- 마지막 공격
		if (nCurAttack == 1) {
			Set_SkillBuffText(cPetTarget.ptPet, nSpecialKind);
		}
	}
	
	//-- 대상 죽은펫 타격시
	public void Set_DieTargetBuff(CTargetInfo pTarget, int nSkillCode) {
		if (nSkillCode == -1) {
			return;
		}
		
		CBattlePetObj cPetTarget = cPetBattle.m_pBattlePet[pTarget.nTargetIndex];
		
		// Only chance, kind and value are read; a revive has no duration.
		int nSpecialRatio = DataUtil.GetInfo(nSkillCode, 5);
		int nSpecialKind = DataUtil.GetInfo(nSkillCode, 6);
		int nSpecialValue = DataUtil.GetInfo(nSkillCode, 7);
		int nCurAttack = pTarget.pAttackInfo.nCurAttack;
		
		int nRand = Util.Rand(0, 99);
		
		//-- 확률 실패
		if (nSpecialRatio <= nRand) {
			return;
		}
		
		switch (nSpecialKind) {
			case PET_SKILL_SPECIAL_KIND_REVIVE:	//-- 부활
				if (nCurAttack == 1) {	//-- 몬스터 1턴 공격
					Set_RevivePet(cPetTarget, pTarget.nAttackerIndex, pTarget.nTargetIndex, nSpecialValue);
					Set_SkillBuffText(cPetTarget.ptPet, nSpecialKind);
				}
				break;
		}
	}
	
	//-- 펫 버프해제
	public void SetBuff_Remove(CBattlePetObj pTargetPet, int nBuffType, int nRemoveCount) {
		int nCount = 0;
		
		// Scans from the lowest slot upward, so when more effects are active than nRemoveCount,
		// the lowest kinds are cleared first.
		for (int i = 0 ; i < MAX_PET_SKILL_SPECIAL_KIND; i++) {
			//-- 버프/디버프 아님
			if ((m_pPetBuffBasic[i].nBuffType != nBuffType)||(pTargetPet.pBuff[i].nValue == 0)) {
				continue;
			}
			
			PetBuffInfo_Init(pTargetPet.pBuff[i]);
			nCount++;
			
			//-- 해제 완료
			if (nCount >= nRemoveCount) {
				break;
			}
		}
	}
	
	//-- 펫 버프전달 
	public void SetBuff_Movement(CBattlePetObj pAttackerPet, CBattlePetObj pTargetPet, int nBuffType, int nMoveCount) {
		int nCount = 0;
		
		for (int i = 0 ; i < MAX_PET_SKILL_SPECIAL_KIND; i++) {
			//-- 버프/디버프 아님
			if ((m_pPetBuffBasic[i].nBuffType != nBuffType)||(pAttackerPet.pBuff[i].nValue == 0)) {
				continue;
			}
			
			// The copy goes through SetPetBuffInfo and can be rejected if the target holds a
			// stronger effect, but the attacker's slot is cleared either way.
			SetPetBuffInfo(pTargetPet.pBuff[i], pAttackerPet.pBuff[i].nValue, pAttackerPet.pBuff[i].nTurn);	//-- 잡기
			PetBuffInfo_Init(pAttackerPet.pBuff[i]);	//-- 초기화 (지우기)
			nCount++;
			
			//-- 전달 완료
			if (nCount >= nMoveCount) {
				break;
			}
		}
	}
	
	//-- 펫 부활시키기 
	public void Set_RevivePet(CBattlePetObj pTargetPet, int nAttackerIndex, int nTargetIndex, int nSpecialValue) {
		//-- 설정
		cPetBattle.Pet_Setting(pTargetPet, nTargetIndex);
		
		//-- 나타나는 위치 지정
		Util.SetPoint(pTargetPet.ptPet, pTargetPet.ptStart);
		
		//-- 부활
		int nMaxHP = cPetManager.Get_PetInfo_Total(pTargetPet.pPetInfo, 7);
		// HP is a percentage of the total read into nMaxHP. Example: total 1200 with value 25
		// revives at 300.
		pTargetPet.nCurHP = (nMaxHP * nSpecialValue) / PET_SKILL_TARGET_COUNT_ALL;
		
		//-- 턴 지정
		if (nAttackerIndex < nTargetIndex) {
			pTargetPet.nCurTurn = cPetBattle.GetBattleTurn();
		} else {
			pTargetPet.nCurTurn = cPetBattle.GetBattleTurn()+1;		
		}
	}
	
	//-- 펫 인덱스 변경 
	public void Set_IndexChange(int nTargetIndex) {
		// Integer division picks the 8-slot block of the target's side. Example: target 10 gives
		// block 8 to 15.
		int nMissionTeamType = nTargetIndex / 8;
		
		int nStart = nMissionTeamType * 8;
		int nEnd = (nMissionTeamType+1) * 8;
		int nChangeIndex;
		
		// Rerolls until the slot differs from the target, so the block must hold at least two
		// slots.
		do {
			//-- 랜덤값으로 뽑는다
			nChangeIndex = Util.Rand(nStart, nEnd-1);
		} while (nChangeIndex == nTargetIndex);
		
		//-- 서로 섞기 
		Pet_Swap(cPetBattle.m_pBattlePet, nTargetIndex, nChangeIndex);
	}
		
	//-- 펫 스왑
	public void Pet_Swap(CBattlePetObj[] pPet, int i, int j) {
		CBattlePetObj pTempPet;
		CPoint ptTemp = new CPoint();
		
		// Start points are swapped before the array entries, so each index keeps its own start
		// point while the pets trade places, and both pets are snapped to their new starts.
		Util.SetPoint(ptTemp, pPet[i].ptStart);
		Util.SetPoint(pPet[i].ptStart, pPet[j].ptStart);
		Util.SetPoint(pPet[j].ptStart, ptTemp);
		Util.SetPoint(pPet[i].ptPet, pPet[i].ptStart);
		Util.SetPoint(pPet[j].ptPet, pPet[j].ptStart); 
		
		// Battle positions are kept only for the first side (indices below 8); both indices are
		// assumed to lie on that side.
		if (i < 8) {
			int nTempBattlePos,nTempBattleNum;
			
			nTempBattlePos = cPetBattleManager.GetRealBattlePos(i);
			nTempBattleNum = cPetBattleManager.GetRealBattlePos(j);
			cPetBattleManager.SetRealBattlePos(i, nTempBattleNum);
			cPetBattleManager.SetRealBattlePos(j, nTempBattlePos);
		}
		
		pTempPet = pPet[i];
		pPet[i] = pPet[j];
		pPet[j] = pTempPet;
	}
		
	//-- 펫 버프 처리 
	public void PetSkillBuff_Proc(CPetBuffInfo pBuff, int nIndex) {
		// Kinds classed as NONE never count down here and keep their value until cleared
		// elsewhere.
		if (m_pPetBuffBasic[nIndex].nBuffType == PET_SKILL_BUFF_TYPE_NONE) {
			return;
		}
		
		if (pBuff.nValue == 0) {
			return;
		}
		
		// Decrements before testing, so an effect with 1 turn left is cleared on this call.
		if ((--pBuff.nTurn) <= 0) {
			PetBuffInfo_Init(pBuff);
		}
	}
	
	//-- 최종 수치 구하기 
	public int Get_BuffTotalValue(CBattlePetObj pPet, int nBasicValue, int nValueType) {
		int nTotalValue1, nTotalValue2, nTotalValue3;
		int nResultValue = 0;
		
		switch(nValueType) {
			// Example: base 200, attack-up 20, all-up 10, attack-down 5 give a net 25 and a result
			// of 200 + 200*25/100 = 250; a net below -100 makes the result negative.
			case PET_BUFFPLIUS_VALUETYPE_ATTACK:
				nTotalValue1 = pPet.pBuff[PET_SKILL_SPECIAL_KIND_ATTACK_UP-1].nValue + pPet.pBuff[PET_SKILL_SPECIAL_KIND_ALL_UP-1].nValue;
				nTotalValue2 = pPet.pBuff[PET_SKILL_SPECIAL_KIND_ATTACK_DOWN-1].nValue + pPet.pBuff[PET_SKILL_SPECIAL_KIND_ALL_DOWN-1].nValue;
				nTotalValue3 = nTotalValue1 - nTotalValue2;
				nResultValue = nBasicValue + (nBasicValue * nTotalValue3) / PET_SKILL_TARGET_COUNT_ALL;
				break;
			
			case PET_BUFFPLIUS_VALUETYPE_DEF:
				nTotalValue1 = pPet.pBuff[PET_SKILL_SPECIAL_KIND_DEF_UP-1].nValue + pPet.pBuff[PET_SKILL_SPECIAL_KIND_ALL_UP-1].nValue;
				nTotalValue2 = pPet.pBuff[PET_SKILL_SPECIAL_KIND_DEF_DOWN-1].nValue + pPet.pBuff[PET_SKILL_SPECIAL_KIND_ALL_DOWN-1].nValue;
				nTotalValue3 = nTotalValue1 - nTotalValue2;
				nResultValue = nBasicValue + (nBasicValue * nTotalValue3) / PET_SKILL_TARGET_COUNT_ALL;
				break;	
				
			// Critical and dodge ignore nBasicValue and return only the net buff, floored at 0.
			case PET_BUFFPLIUS_VALUETYPE_CRI:
				nTotalValue1 = pPet.pBuff[PET_SKILL_SPECIAL_KIND_CRI_UP-1].nValue;
				nTotalValue2 = pPet.pBuff[PET_SKILL_SPECIAL_KIND_CRI_DOWN-1].nValue;
				nResultValue = nTotalValue1 - nTotalValue2;
				if (nResultValue < 0) {
					nResultValue = 0;
				} 
				break;
				
			case PET_BUFFPLIUS_VALUETYPE_DOD:
				nTotalValue1 = pPet.pBuff[PET_SKILL_SPECIAL_KIND_DOD_UP-1].nValue;
				nTotalValue2 = pPet.pBuff[PET_SKILL_SPECIAL_KIND_DOD_DOWN-1].nValue;
				nResultValue = nTotalValue1 - nTotalValue2;
				if (nResultValue < 0) {
					nResultValue = 0;
				} 
				break;
				
			// Pierce is moved only by the all-stat buff and debuff.
			case PET_BUFFPLIUS_VALUETYPE_PIERCE:
				nTotalValue1 = pPet.pBuff[PET_SKILL_SPECIAL_KIND_ALL_UP-1].nValue;
				nTotalValue2 = pPet.pBuff[PET_SKILL_SPECIAL_KIND_ALL_DOWN-1].nValue;
				nTotalValue3 = nTotalValue1 - nTotalValue2;
				nResultValue = nBasicValue + (nBasicValue * nTotalValue3) / PET_SKILL_TARGET_COUNT_ALL;
				break;			
				
			case PET_BUFFPLIUS_VALUETYPE_SKILL_DMGDOWN:
				nTotalValue2 = pPet.pBuff[PET_SKILL_SPECIAL_KIND_SKILL_DMGDOWN-1].nValue;
				// Example: base 400 with a 25 reduction gives 300.
				nResultValue = nBasicValue - (nBasicValue * nTotalValue2) / PET_SKILL_TARGET_COUNT_ALL;
				break;	
				
			case PET_BUFFPLIUS_VALUETYPE_LONG_IMMUNE:
				nTotalValue1 = pPet.pBuff[PET_SKILL_SPECIAL_KIND_LONG_IMMUNE-1].nValue;
				// Immunity kinds return the raw slot value, which is 0 when the effect is not
				// active.
				nResultValue = nTotalValue1;
				break;			
				
			case PET_BUFFPLIUS_VALUETYPE_NORMAL_IMMUNE:
				nTotalValue1 = pPet.pBuff[PET_SKILL_SPECIAL_KIND_NORMAL_IMMUNE-1].nValue;
				nResultValue = nTotalValue1;
				break;	
				
			case PET_BUFFPLIUS_VALUETYPE_MAGIC_IMMUNE:
				nTotalValue1 = pPet.pBuff[PET_SKILL_SPECIAL_KIND_MAGIC_IMMUNE-1].nValue;
				nResultValue = nTotalValue1;
				break;	
				
			case PET_BUFFPLIUS_VALUETYPE_ALL_IMMUNE:
				nTotalValue1 = pPet.pBuff[PET_SKILL_SPECIAL_KIND_ALL_IMMUNE-1].nValue;
				nResultValue = nTotalValue1;
				break;			
		}
		
		// An unknown value type falls through every case and returns 0.
		return nResultValue;
	}
	
	//-- 버프표기 초기화
	public void Set_BuffTextInit(CBuffText pBuffText) {
		pBuffText.nKind = 0;
		pBuffText.nCurFrame = 0;
		pBuffText.ptPos.x = 0;
		pBuffText.ptPos.y = 0;
	}
	
	//-- 버프 표기하기
	public void Set_SkillBuffText(CPoint ptPos, int nKind) {
		CBuffText pBuffText = null;
		
		for (int i = 0 ; i < MAX_BUFFTEXT_COUNT; i++) {
			pBuffText = m_pBuffText[i];
			
			// Takes the first free slot; when all 20 are in use, the label is silently dropped.
			if (pBuffText.nKind != 0) {
				continue;
			}
			
			pBuffText.nKind = nKind;
			pBuffText.nCurFrame = 0;
			// The label starts 100 units above the given point.
			Util.SetPoint(pBuffText.ptPos, ptPos.x, ptPos.y-100);
			break;
		}
	}
	 
	// 버프 표기하기
	public void Skill_Draw() {
		// 버프 문자 화면에 표기
		SkillBuffText_Draw();
		
		// 펫 스킬 이펙트 출력
		PetSkillEffect.Instance.Effect_Draw();
	}
	 
	//-- 버프 문자 화면에 표기
	public void SkillBuffText_Draw() {
		CBuffText pBuffText = null;
		int nRatio;
		
		for (int i = 0 ; i < MAX_BUFFTEXT_COUNT; i++) {
			pBuffText = m_pBuffText[i];
			
			if (pBuffText.nKind == 0) {
				continue;
			}
			
			// Example: frame 35 gives a ratio of 100 - 5*10 = 50; from frame 40 on the slot is
			// reset and reused.
			if (pBuffText.nCurFrame < MAX_BUFFTEXT_SHOWFRAME)
			{
				nRatio = 100;
			}
			else if (pBuffText.nCurFrame < (MAX_BUFFTEXT_SHOWFRAME+MAX_BUFFTEXT_CANCELFRAME))
			{
				nRatio = 100 - (pBuffText.nCurFrame-MAX_BUFFTEXT_SHOWFRAME) * 10; 
			}
			else {
				Set_BuffTextInit(pBuffText);
				continue;
			}
			
			int x = pBuffText.ptPos.x;
			// y drops by one unit per frame, so the label drifts up as it ages.
			int y = pBuffText.ptPos.y - pBuffText.nCurFrame;
			// The text is looked up by kind, so each kind needs a matching localization key.
			string strText = Lean.LeanLocalization.GetText(string.Format("Pet_Buff_{0}", pBuffText.nKind), true);
			
			cText.SetTextInfo(DefineColor.GREEN, 18);
			
			// 글자 표기하기
			if (nRatio == 100) {
				cText.DrawText(strText, x, y, TextAnchor.LowerCenter);
			}
			else {
				// 화면 줌 효과 
				cGraphics.Set_ZoomEffect(200, x, y, 0, 100, 100, nRatio);
				
				// 글자 표기하기
				cText.DrawText(strText, x, y, TextAnchor.LowerCenter);
				
				// 화면 줌 효과 
				cGraphics.ZoomEffect_Init();
			}

			//-- 하나씩 올림
			pBuffText.nCurFrame++;
		}
	}
}
