/*
 * Resolves combat hits, heals and buffs. Setting_Damage routes a CTargetInfo by its attacker code
 * and target code to one handler. Each handler collects level, attack, critical, hit, defence and
 * dodge figures from the hero, monster, battle-character, summon or pet managers, and most of the
 * damage handlers call Damage_Calcu to fill in pTarget.nDamage and pTarget.nKind. The handler then
 * takes HP off the target, queues die or hit-reaction actions, retargets pets and summons, and
 * calls Set_DamageEffect for sprites and floating numbers. The CTargetInfo is the shared state:
 * each step writes nDamage, nKind, ptTarget, nHeight or pActionValue in place, and later steps
 * read those values, so the order of steps matters.
 */
using UnityEngine;

public class MathCalcu {
	/// <summary>
	/// Per-class step, in per-mille units, that GetDamageIncrease adds; an attack class total of 3
	/// gives 60, which Damage_Calcu turns into +6% because it divides the summed bonus by 1000.
	/// </summary>
	public const int ATK_DAMAGE_INCREASE_VALUE = 20;
	/// <summary>
	/// Per-class step, in per-mille units, that GetDamageDecrease adds; a defence class total of 4
	/// gives 20, which becomes a 2% cut once Damage_Calcu subtracts it and divides by 1000.
	/// </summary>
	public const int DEF_DAMAGE_DECREASE_VALUE = 5;
	/// <summary>
	/// Created on first use by Instance; the constructor leaves every cached reference null.
	/// </summary>
	private static MathCalcu _instance;

	/// <summary>
	/// Cached manager references used by every calculation below; they stay null until Initialize
	/// runs, so any damage call made before that fails on the first dereference.
	/// </summary>
	Map            cMap            = null;
	Hero           cHero           = null;
	Mercenary      cMerce          = null;
	Monster		   cMonster		   = null;
	Util		   cUtil		   = null;
	Inventory 	   cInventory      = null;
	Damage         cDamage         = null;
	GameUI         cGameUI         = null;
	BattleChar     cBattleChar     = null;
	SkillManager   cSkillManager   = null;
	BuffManager    cBuffManager    = null;
	SuckEffect     cSuckEffect     = null;
	Pet            cPet            = null;
	CharSummon     cCharSummon     = null;
	Particle       cParticle       = null;
	AutoAttack	   cAutoAttack     = null;
	BattleManager  cBattleManager  = null;
	PetManager     cPetManager     = null;
	CharInfoManager cCharInfoManager = null;
	QuestManager   cQuestManager   = null;
	LoadEffect     cLoadEffect     = null;
	SelectEffect   cSelectEffect   = null;
	PetBattle      cPetBattle      = null;
	PetBattleManager cPetBattleManager = null;
	PetSkillManager	 cPetSkillManager  = null;
	ItemManager		 cItemManager 	   = null;
	AbilityManager	 cAbilityManager   = null;
	HeroAbilityManager cHeroAbilityManager = null;
	SystemManager		cSystemManager 	   = null;
	ComboManager		cComboManager 	   = null;
	GameInfoManager     cGameInfoManager   = null;
	ItemOptionManager   cItemOptionManager = null;
	SoundManager        cSound             = null;
	/// <summary>
	/// Slot data for the current character; handlers read the hero's level and class from it, and
	/// GetMonsterExp reads the current map from it.
	/// </summary>
	CSlotInfo			pSlotInfo		   = null;

	public MathCalcu () {
	}
	/// <summary>
	/// Creates the object lazily but does not call Initialize, so the first caller must still call
	/// Initialize before routing any hit.
	/// </summary>
	public static MathCalcu Instance {
		get {
			if (_instance == null) {
				_instance = new MathCalcu ();
			}
			return _instance;
		}
	}


	/// <summary>
	/// Copies each singleton reference once. A singleton that is replaced later, or a
	/// GameGlobal.m_pSlotInfo that is reassigned, is not seen here until Initialize is called
	/// again.
	/// </summary>
	public void Initialize() {
		cMap            = Map.Instance;
		cHero           = Hero.Instance;
		cMerce          = Mercenary.Instance;
		cMonster		= Monster.Instance;
		cUtil			= Util.Instance;
		cInventory      = Inventory.Instance;
		cDamage         = Damage.Instance;
		cGameUI         = GameUI.Instance;
		cBattleChar     = BattleChar.Instance;
		cSkillManager   = SkillManager.Instance;
		cBuffManager    = BuffManager.Instance;
		cSuckEffect     = SuckEffect.Instance;
		cPet            = Pet.Instance;
		cCharSummon     = CharSummon.Instance;
		cParticle       = Particle.Instance;
		cAutoAttack		= AutoAttack.Instance;
		cBattleManager  = BattleManager.Instance;
		cPetManager     = PetManager.Instance;
		cCharInfoManager = CharInfoManager.Instance;
		cQuestManager   = QuestManager.Instance;
		cLoadEffect     = LoadEffect.Instance;
		cSelectEffect   = SelectEffect.Instance;
		cPetBattle      = PetBattle.Instance;
		cPetBattleManager = PetBattleManager.Instance;
		cPetSkillManager  = PetSkillManager.Instance;
		cItemManager 	  = ItemManager.Instance;
		cAbilityManager   = AbilityManager.Instance;
		cHeroAbilityManager = HeroAbilityManager.Instance;
		cSystemManager 	    = SystemManager.Instance;
		cComboManager 	    = ComboManager.Instance;
		cGameInfoManager    = GameInfoManager.Instance;
		cItemOptionManager = ItemOptionManager.Instance;
		cSound      	   = Singleton<SoundManager>.Instance;
		pSlotInfo		   = GameGlobal.m_pSlotInfo;
	}
	
	/// <summary>
	/// Returns a per-mille element adjustment that Damage_Calcu adds to the other bonuses; positive
	/// values raise damage and negative values lower it. Only four pairs are handled: hero on
	/// monster, hero on battle character, battle character on hero, and monster on hero. Every
	/// other pairing returns 0.
	/// </summary>
	public int GetElementsDamage(CTargetInfo pTarget) {
		int nDamage = 0;
		if(pTarget.nAttacker == 1) {	// 히어로가 공격시
			if(pTarget.nTarget == 5) {	// 몬스터의 타입을 체크해서
				CMonObj pMon = cMonster.m_pMon[pTarget.nTargetIndex];
				// The monster's element type comes from column 4 of its data row. The item option
				// manager maps it to an index, and the hero ability manager turns that index into
				// the bonus.
				int nType = DataUtil.GetInfo(pMon.nCode, 4);
				nDamage = cHeroAbilityManager.GetElementsDamagePerIncrease(cItemOptionManager.GetElementIncrease(nType));
				
				// Monsters of element type 7 also add whatever holy-attack amount the buff manager
				// returns for this target.
				if(nType == 7 ) {
					nDamage += cBuffManager.SetSkillHolyAttack(pTarget);
				}
				
					
			}
			else if(pTarget.nTarget == 6) {		// PK
				// The PK case does not read the target's element. It uses the fixed index 7 for
				// the attacker's increase and 15 for the defender's decrease, so the result is the
				// hero's bonus minus the opponent's resistance.
				nDamage = cHeroAbilityManager.GetElementsDamagePerIncrease(7);
				CBattleObj pBattle = cBattleChar.m_pBattle[pTarget.nTargetIndex];
				nDamage -= cCharInfoManager.GetElementsDamagePerDecrease(pBattle.pCharInfo, 15);
			}
		}
		else if( pTarget.nAttacker == 6) {	// 배틀캐릭터가 공격시
			// Mirrors the PK case with the roles swapped: the battle character's increase at index
			// 7, minus the hero's decrease at index 15.
			CBattleObj pBattle = cBattleChar.m_pBattle[pTarget.nAttackerIndex];
			if(pTarget.nTarget == 1) {	// 히어로타입 체크
				nDamage = cCharInfoManager.GetElementsDamagePerIncrease(pBattle.pCharInfo, 7);
				nDamage -= cHeroAbilityManager.GetElementsDamagePerDecrease(15);
			}
		}
		else if(pTarget.nAttacker == 5) {	// 몬스터의 공격시
			CMonObj pMon = cMonster.m_pMon[pTarget.nAttackerIndex];
			// Same column-4 element lookup as the hero branch, but the attacking monster's type is
			// mapped through GetElementDecrease instead.
			int nType = DataUtil.GetInfo(pMon.nCode, 4);
			if(pTarget.nTarget == 1) {	// 히어로의 타입체크
				// Negated so a resistance lowers damage; a hero decrease of 150 returns -150,
				// which cuts the hit by 15% in Damage_Calcu.
				nDamage = -cHeroAbilityManager.GetElementsDamagePerDecrease(cItemOptionManager.GetElementDecrease(nType));
			}
		}
		
		return nDamage;
	}
	
	/// <summary>
	/// Per-mille damage bonus for the attacker: the hero's own ability bonus when the attacker code
	/// is 1, plus nAtkTotalClass times 20. With a hero bonus of 50 and class total 2 the result is
	/// 90, or +9%.
	/// </summary>
	public int GetDamageIncrease(CTargetInfo pTarget, int nAtkTotalClass) {
		int nDamage = 0;
		
		if(pTarget.nAttacker == 1) {
			nDamage = cHeroAbilityManager.GetDamageIncrease();
		}
		
		nDamage += nAtkTotalClass * ATK_DAMAGE_INCREASE_VALUE;
		
		return nDamage;
	}
	
	/// <summary>
	/// Per-mille damage reduction for the defender. The ability index is pTarget.nDmgType + 27, so
	/// each handler must set nDmgType before calling Damage_Calcu. Hero and battle-character
	/// defenders read their own tables; any other defender gets only the class term.
	/// </summary>
	public int GetDamageDecrease(CTargetInfo pTarget, int nDefTotalClass) {
		int nDamage = 0;
		if(pTarget.nTarget == 1) {	// 공격사정보에서 클레스 체크 후 데미지 반환
			nDamage = cHeroAbilityManager.GetDamageDecrease(pTarget.nDmgType + 27);
		}
		else if(pTarget.nTarget == 6) {
			CBattleObj pBattle = cBattleChar.m_pBattle[pTarget.nTargetIndex];
			// Battle characters read the reduction from their own CCharInfo rather than from the
			// hero ability manager, using the same offset index.
			nDamage = cCharInfoManager.GetDamageDecrease(pBattle.pCharInfo, pTarget.nDmgType + 27);
		}
		
		// A defence class total of 4 adds 20, so with no ability reduction the hit shrinks by 2%.
		nDamage += nDefTotalClass * DEF_DAMAGE_DECREASE_VALUE;
		
		return nDamage;
	}

	/// <summary>
	/// Fills pTarget.nDamage and pTarget.nKind, applying in order: base damage, map penalty, level
	/// penalty, minimum floor, skill adjustment, per-mille bonuses, dodge roll, critical roll,
	/// split factor, random floor, weapon specials, block or shield, and life or mana steal. A
	/// dodge returns early, so none of the later steps run for a miss.
	/// </summary>
	public void Damage_Calcu(CTargetInfo pTarget,
			int nAtkLevel, int nAtk, int nCri, int nAtkHit,
			int nDefLevel, int nDef, int nDod, int nAtkTotalClass = 0, int nDefTotalClass = 000){

		/* 데미지 공식 1 */
		float percent = (  ( nDef - nDefLevel * 100 )  /  (  10 + nAtkLevel * 4  ));
		// Defence above the defender's level times 100 cuts damage, capped at a 90% cut. With nDef
		// 3000, defender level 20 and attacker level 20, percent is 1000 / 90, which truncates to
		// 11 because both operands are ints. With nAtk 1000 that gives 1000 * 89 / 500 = 178. Base
		// damage therefore ranges from nAtk/50 to nAtk/5.
		int nDamage = ( int ) ( nAtk * Util.MAX( 10, 100 - Util.MAX( 0, percent  ))) / 500;

		/* 크리티컬 확률 */
		int nCriPer = Util.MIN(75, 5 + (nCri / 100));

		// Map-type lookup for the current map from data table 8; the value 7 is tested just below.
		int nCurMap = DataUtil.GetInfo(8, 0, cMap.m_nCurMap, 2);
		int nLevDat;
		// Twice the level gap. It only counts when the defender has the higher level, because the
		// dodge formula clamps negative gaps to 0.
		nLevDat = (nDefLevel - nAtkLevel) << 1;

		// Dodge chance is 100 minus a hit chance that starts at 90 and is capped below at 25, so
		// dodge lies between 10% and 75%. With equal levels, nDod 1500 and nAtkHit 500, the hit
		// chance is 90 - 0 - 10 = 80, giving 20% dodge. The division by 100 applies after the MAX.
		int nDodPer = 100 - Util.MAX(25, 90 - Util.MAX(0, nLevDat) - Util.MAX(0, nDod - nAtkHit) / 100);

		// 위험 타일에 걸리면 데미지가 25%만 들어감
		int nSkillNo = pTarget.pAttackInfo.nSkillNo;
		if(nCurMap == 7) {
			// Shifting right by two quarters the damage, so 178 becomes 44.
			pTarget.nDamage = nDamage >> 2;
		} else {
			pTarget.nDamage = nDamage;
		}

		// Under-levelled attackers lose 4% per level of gap, down to a floor of 5%; a gap of 5
		// leaves 80%. Monster attackers (code 5) skip this penalty.
		if(nAtkLevel < nDefLevel) {
			if(pTarget.nAttacker == 5) {
			// 몬스터 공격
			}
			else {
				int nCalLev = Util.MAX(100 - (Util.MAX(nDefLevel - nAtkLevel, 0) <<  2), 5);
				pTarget.nDamage = pTarget.nDamage * nCalLev /100;
			}
		}

		// 최소 데미지 관리
		if( pTarget.nDamage < nAtkLevel) {
			pTarget.nDamage = nAtkLevel;
		}
		
		// The skill manager receives pTarget whenever a skill is attached (nSkillNo is not -1).
		// Whatever it writes to nDamage is the value the per-mille bonuses then scale.
		if(nSkillNo > -1) {
			cSkillManager.SetSkillAttackDamage(pTarget);
		}
		
		// Sums the element, attack-class and defence-class terms in per-mille units.
		// GetElementsDamage and GetDamageIncrease read nAttacker and nTarget, so both must be
		// correct on pTarget before this call.
		int nIncreaseDamage = GetElementsDamage(pTarget) 
							+ GetDamageIncrease(pTarget, nAtkTotalClass) 
							- GetDamageDecrease(pTarget, nDefTotalClass);
		
		// With nDamage 200 and a total of 90 the hit becomes 218. A total below -1000 would make
		// it negative, but the floor applied after the critical roll lifts any hit that is not
		// dodged back to at least the attacker's level.
		pTarget.nDamage += (pTarget.nDamage * nIncreaseDamage / 1000);
		
		
		/* 회피 */
		if(Util.Rand(0, 99) < nDodPer) {
			// Dodge sets kind 3 with zero damage and returns early, so ptTarget is not refreshed
			// for a miss, and no weapon special, block or steal is processed.
			pTarget.nKind = 3;
			pTarget.nDamage = 0;
			return;

		}

		// Runs before the weapon-special and steal steps because both place their effects at
		// pTarget.ptTarget and pTarget.nHeight.
		Set_TargetPosition(pTarget);

		// 크리티컬 데미지 판정
		if(Util.Rand(0, 99) < nCriPer) {
			pTarget.nKind = 2;
			if(pTarget.nAttacker == 1)
			{
				// Hero critical multiplier is 1.5 plus the hero's critical-damage bonus in per
				// mille; a bonus of 200 gives 200 * 1700 / 1000 = 340 from a 200 hit.
				pTarget.nDamage = pTarget.nDamage * (1500+cHeroAbilityManager.GetCriDamageIncrease()) / 1000;
			}
			else if(pTarget.nAttacker == 6) {
				CBattleObj pBattle = cBattleChar.m_pBattle[pTarget.nAttackerIndex];
				// Battle-character critical uses the same 1500-based formula but reads the bonus
				// from that character's own info.
				pTarget.nDamage = pTarget.nDamage * (1500+cCharInfoManager.GetCriDamageIncrease(pBattle.pCharInfo)) / 1000;
			}
			else{
				// Every other attacker gets a flat +50% by adding half the damage.
				pTarget.nDamage += pTarget.nDamage >>  1;
			}
		}
		else {
			pTarget.nKind = 1;
		}

		// nDmgPer is a percentage split factor. At 0 the damage is left as is; at 34, 300 becomes
		// 102.
		if(pTarget.nDmgPer != 0) {
			pTarget.nDamage = pTarget.nDamage * pTarget.nDmgPer / 100;
		}

		// Second floor at the attacker's level, then Util.Rand(1, 5) is added, so even a heavily
		// reduced hit has some spread.
		pTarget.nDamage = Util.MAX(pTarget.nDamage, nAtkLevel) + Util.Rand(1, 5);

		// 무기 특수 효과
		int nSpecialPer = 0;
		if(pTarget.nAttacker == 1 && cGameInfoManager.m_nGameMode == 4) {
				// In game mode 4 a hero hit gets an extra 8000 per mille; a 100 hit becomes 100 +
				// 800 = 900 before any weapon special is added.
				nSpecialPer += 8000;
		}
		// Only weapon-special kinds that return a bonus contribute here; kinds that apply a debuff
		// or knockback return 0 and act through side effects instead.
		nSpecialPer += Get_WeaponSpecial(pTarget);
			
		if(nSpecialPer > 0) {
			pTarget.nDamage += pTarget.nDamage * nSpecialPer / 1000;
		}
			
			/* 블럭 버프 검사 */
			if(pTarget.nTarget == 1) {
				// Block and magic shield are checked only when the target code is 1. A block
				// zeroes the hit with kind 6; otherwise the shield amount is subtracted from the
				// damage.
				if(cBuffManager.GetBlockingBuff(pTarget))
				{
					pTarget.nKind = 6;
					pTarget.nDamage = 0;
				}
				else {
					pTarget.nDamage -= cBuffManager.GetMagicShieldBuff(pTarget);
				}
			}

			/* 흡혈 흡마 체크 */
			Set_SuckingEffect(pTarget);
	}

	/// <summary>
	/// Returns the per-mille damage bonus from the attacker's weapon special and triggers side
	/// effects. Only the attacker codes 1 and 6 are handled, and the two halves mirror each other:
	/// the hero reads its slot-0 equipped item and the item option manager, while a battle
	/// character reads pEquipItem[0] and the char-info manager. Other attackers return 0.
	/// </summary>
	public int Get_WeaponSpecial(CTargetInfo pTarget) {
		int nSpecialValue = 0;
		if(pTarget.nAttacker == 1) {
			// Equipment slot 0 is the only item whose special kind is checked.
			CItem pItem = cInventory.GetEquipItem(0);
			int nSpecial = cItemOptionManager.Get_WeaponSpecialKind(pItem);
			if(nSpecial == 47) {
				// Kinds 47 and 49 return their value as a damage bonus and, when it is positive,
				// spawn animation 26 or 27 at the target position set by Set_TargetPosition.
				nSpecialValue = cItemOptionManager.Get_WeaponSpecial(nSpecial, true);
				if(nSpecialValue > 0) {
					Set_AttackEffect(26, pTarget.ptTarget, pTarget.nHeight);
				}
			}
			else if(nSpecial == 49) {
				nSpecialValue = cItemOptionManager.Get_WeaponSpecial(nSpecial, true);
				if(nSpecialValue > 0) {
					Set_AttackEffect(27, pTarget.ptTarget, pTarget.nHeight);
				}
			}
			else if(nSpecial == 50) {
				// Kind 50 gives a bonus only against monsters whose data column 3 equals 3;
				// against any other target the result stays 0.
				if(pTarget.nTarget == 5) {
					CMonObj pMon = cMonster.m_pMon[pTarget.nTargetIndex];
					int nType = DataUtil.GetInfo(pMon.nCode, 3);
					if(nType == 3) {
						nSpecialValue = cItemOptionManager.Get_WeaponSpecial(nSpecial, true);
					}
				}
			}
			else if(nSpecial == 48 || nSpecial == 54 || nSpecial == 56) {
				// Kinds 48, 54 and 56 pass their value to the target monster or battle character
				// as a weapon debuff. The return value is then reset to 0, so these kinds never
				// add damage.
				nSpecialValue = cItemOptionManager.Get_WeaponSpecial(nSpecial, true);
				if(nSpecialValue > 0) {
					if(pTarget.nTarget == 5) {
						CMonObj pMon = cMonster.m_pMon[pTarget.nTargetIndex];
						cMonster.Set_WeaponDeBuff(pMon, nSpecial, nSpecialValue);
					}
					else if(pTarget.nTarget == 6) {
						CBattleObj pBatt = cBattleChar.m_pBattle[pTarget.nTargetIndex];
						cBattleChar.Set_WeaponDeBuff(pBatt, nSpecial, nSpecialValue);
					}
				}
				nSpecialValue = 0;
			}
			else if(nSpecial == 55) {	// 넉백
				nSpecialValue = cItemOptionManager.Get_WeaponSpecial(nSpecial, true);
				if(nSpecialValue > 0) {
					// Knock value 100 is written into pTarget.pActionValue, which the caller reads
					// after Damage_Calcu returns to pick the knock reaction. The bonus is then
					// reset to 0.
					pTarget.pActionValue.nKnock = 100;
				}
				nSpecialValue = 0;
			}
			else if(nSpecial >= 0 && nSpecial <= 6) {
				if(pTarget.nTarget == 5) {
					CMonObj pMon = cMonster.m_pMon[pTarget.nTargetIndex];
					int nType = DataUtil.GetInfo(pMon.nCode, 4);
					int nMonster = cItemOptionManager.GetElementIncrease(nType);
					if(nMonster == nSpecial) {
						nSpecialValue = cItemOptionManager.Get_WeaponSpecial(nSpecial, true);
					}
				}
			}
		}
		else if(pTarget.nAttacker == 6) {	// pk의 경우
			// PK branch: the same decision tree, applied to the attacking battle character's own
			// equipment and option values.
			CCharInfo pInfo = cBattleChar.m_pBattle[pTarget.nAttackerIndex].pCharInfo;
			CItem pItem = pInfo.pEquipItem[0];
			int nSpecial = cItemOptionManager.Get_WeaponSpecialKind(pItem);
			if(nSpecial == 47) {
				nSpecialValue = cCharInfoManager.Get_WeaponSpecial(pInfo, nSpecial, true);
				if(nSpecialValue > 0) {
					Set_AttackEffect(26, pTarget.ptTarget, pTarget.nHeight);
				}
			}
			else if(nSpecial == 49) {
				nSpecialValue = cCharInfoManager.Get_WeaponSpecial(pInfo, nSpecial, true);
				if(nSpecialValue > 0) {
					Set_AttackEffect(27, pTarget.ptTarget, pTarget.nHeight);
				}
			}
			else if(nSpecial == 50) {
				if(pTarget.nTarget == 5) {
					CMonObj pMon = cMonster.m_pMon[pTarget.nTargetIndex];
					int nType = DataUtil.GetInfo(pMon.nCode, 3);
					if(nType == 3) {
						nSpecialValue = cCharInfoManager.Get_WeaponSpecial(pInfo, nSpecial, true);
					}
				}
			}
			else if(nSpecial == 48 || nSpecial == 54 || nSpecial == 56) {
				nSpecialValue = cCharInfoManager.Get_WeaponSpecial(pInfo, nSpecial, true);
				if(nSpecialValue > 0) {
					if(pTarget.nTarget == 5) {
						CMonObj pMon = cMonster.m_pMon[pTarget.nTargetIndex];
						cMonster.Set_WeaponDeBuff(pMon, nSpecial, nSpecialValue);
					}
					else if(pTarget.nTarget == 6) {
						CBattleObj pBatt = cBattleChar.m_pBattle[pTarget.nTargetIndex];
						cBattleChar.Set_WeaponDeBuff(pBatt, nSpecial, nSpecialValue);
					}
				}
				nSpecialValue = 0;
			}
			else if(nSpecial == 55) {	// 넉백
				nSpecialValue = cCharInfoManager.Get_WeaponSpecial(pInfo, nSpecial, true);
				if(nSpecialValue > 0) {
					pTarget.pActionValue.nKnock = 100;
				}
				nSpecialValue = 0;
			}
			else if(nSpecial >= 0 && nSpecial <= 6 ) {
				if(pTarget.nTarget == 5) {
					CMonObj pMon = cMonster.m_pMon[pTarget.nTargetIndex];
					int nType = DataUtil.GetInfo(pMon.nCode, 4);
					int nMonster = cItemOptionManager.GetElementIncrease(nType);
					if(nMonster == nSpecial) {
						nSpecialValue = cCharInfoManager.Get_WeaponSpecial(pInfo, nSpecial, true);
					}
				}
			}
		}
		
		return nSpecialValue;
	}

	/// <summary>
	/// Computes a heal or mana amount from a skill's data row. The value is the base in column 19
	/// plus the growth in column 30 for each level above 1. With base 100, growth 20 and level 3
	/// the value is 140: the potion type returns 140 / 10 = 14, and the percent, NPC-heal and mana
	/// types return nMaxValue * 140 / 1000, so 700 for a nMaxValue of 5000. Any other buff type
	/// returns 0.
	/// </summary>
	public int DamageValue_Calcu(int nBuffType, int nMaxValue, int nSkillNo, int nSkillLevel) {

		// The skill number is turned into a data code through table 12 before the two columns are
		// read.
		int nCode = Util.GetCode(12, 0, nSkillNo);

		int nDamageBase =DataUtil.GetInfo(nCode, 19);
		int nDamageUp =DataUtil.GetInfo(nCode, 30);
		int nValue = nDamageBase +   nDamageUp * (nSkillLevel - 1);
		int nDamage = 0;
		if(nBuffType == (int)EBuffFunctionType.EBST_INC_HP_POTION) {
			nDamage = nValue / 10;
		}
		else if(nBuffType == (int)EBuffFunctionType.EBST_PERCENT_INC_HP || nBuffType == (int)EBuffFunctionType.EBST_NPC_INC_HP
			 || nBuffType == (int)EBuffFunctionType.EBST_INC_MP) {
			nDamage = nMaxValue * nValue / 1000;
		}

		return nDamage;
	}

	/* 펫타입대상 데미지 연산 */
	public void PetTarget_Heal(CTargetInfo pTarget) {
		CBattlePetObj pTargetPet = cPetBattle.m_pBattlePet[pTarget.nTargetIndex];
		CBattlePetObj pAttacker  = cPetBattle.m_pBattlePet[pTarget.nAttackerIndex];
		int nSkillNo = pAttacker.pAttackInfo.nSkillNo;

		// A target that is not alive, or whose action is 3, only gets the die-target buff for this
		// skill; no HP is restored and no effect is drawn.
		if(!pTargetPet.bLive || pTargetPet.nAction == 3) {
			cPetSkillManager.Set_DieTargetBuff(pTarget, nSkillNo);
			return;
		}

		int nAtk    = cPetManager.Get_PetInfo_Total(pAttacker.pPetInfo, 4);
		// The skill number is used directly as the data code here, without the table-12 GetCode
		// lookup that DamageValue_Calcu uses.
		int nPer	= DataUtil.GetInfo(nSkillNo, 3);
		int nTotalHeal = nAtk * nPer / 100;
		int nMaxHP = cPetManager.Get_PetInfo_Total(pTargetPet.pPetInfo, 7);
		
		pTarget.nKind = 4;
		pTarget.nDamage = nTotalHeal * pAttacker.nCurAngry / 100;
		
		pTargetPet.nCurHP += pTarget.nDamage;
		// HP is capped at the target's stat 7 total.
		if(pTargetPet.nCurHP >= nMaxHP) {
			pTargetPet.nCurHP = nMaxHP;
		}

		cPetSkillManager.Set_TargetBuff(pTarget, nSkillNo);

		int nHeight = cPetBattle.Get_Pet_Height(pTargetPet, true);
		Set_DamageEffect(pTarget, pTargetPet.ptPet, nHeight);
		
		// The heal sound plays only for a positive heal, so a heal scaled to 0 by nCurAngry stays
		// silent.
		if(pTarget.nDamage > 0) {
			cSound.Sound_Play((int)ESoundCode.ESC_PET_HEAL, true);
		}

	}

	/* 펫타입대상 데미지 연산 */
	public void PetTarget_Damage(CTargetInfo pTarget) {

		CBattlePetObj pTargetPet = cPetBattle.m_pBattlePet[pTarget.nTargetIndex];
		// A target that is not alive or whose action is 3 returns before anything is written to
		// pTarget, so the caller still sees whatever kind and damage it held before.
		if(!pTargetPet.bLive || pTargetPet.nAction == 3) {
			return;
		}
		
		CBattlePetObj pAttacker  = cPetBattle.m_pBattlePet[pTarget.nAttackerIndex];

		int nClass = pAttacker.pPetInfo.prClass.GetValue();

		int nAttackStat     = cPetManager.Get_PetInfo_Total(pAttacker.pPetInfo, 4);
		int nAttack         = cPetSkillManager.Get_BuffTotalValue(pAttacker, nAttackStat, 0);
		int nDefStat        = cPetManager.Get_PetInfo_Total(pTargetPet.pPetInfo, 5);
		int nDef            = cPetSkillManager.Get_BuffTotalValue(pTargetPet, nDefStat,   1);
		int nHitStat        = cPetManager.Get_PetInfo_Total(pTargetPet.pPetInfo, 6);
		int nHit            = cPetSkillManager.Get_BuffTotalValue(pTargetPet, nHitStat,   4);
		int nAtkCritical    = cPetSkillManager.Get_BuffTotalValue(pAttacker, 20,          2);
		int nDefDodge		= cPetSkillManager.Get_BuffTotalValue(pTargetPet, 20, 	      3);
		
		// Damage is attack scaled by the hit-to-defence ratio, never above the attack itself, and
		// never below (class + 1) * 50. With class 2, attack 800, hit 120 and defence 200, the
		// ratio term is 480, so MIN gives 480 and MAX against 150 keeps 480.
		int nDamage         = Util.MAX( (nClass + 1) * 50, Util.MIN( nAttack, nAttack * nHit / nDef));
		
		
		int nBuffAdd = 0;
		int nAngry   = 100;
		
		int nTargetAngle = 270;
		// Target slots 0 to 7 face 270 when they die or are hit, and slots from 8 up face 90. This
		// is the same split by 8 that Setting_Damage uses to tell allies from enemies.
		if(pTarget.nTargetIndex >= 8)	nTargetAngle = 90;

		int nSkillNo = pAttacker.pAttackInfo.nSkillNo;
		
		int nTypeNo = DataUtil.GetInfo(pAttacker.nCode, DataOffset.PET_MON_CODE);
		// The attacking pet's monster attack type picks which protective buff on the target is
		// checked: type 0 checks kind 7, type 1 checks kind 6, and any other type checks kind 8.
		int nType = DataUtil.GetInfo(nTypeNo, DataOffset.MONSTER_ATTACK_TYPE);
		if(nType == 0) {
			nBuffAdd = cPetSkillManager.Get_BuffTotalValue(pTargetPet, 0, 7);
		}
		else if(nType == 1) {
			nBuffAdd = cPetSkillManager.Get_BuffTotalValue(pTargetPet, 0, 6);
		}
		else {
			nBuffAdd = cPetSkillManager.Get_BuffTotalValue(pTargetPet, 0, 8);
		}
		
		int nAbilNoBuffAdd = cPetSkillManager.Get_BuffTotalValue(pTargetPet, 0, 9);
		
		// When that buff or the kind-9 buff is positive, dodge becomes 100, which is above any
		// roll from Util.Rand(0, 99), so the hit always misses and no anger is set.
		if(nBuffAdd > 0 || nAbilNoBuffAdd > 0) {
			nDefDodge = 100;
		}
		else if(nSkillNo == -1) {
			// Basic attacks (skill -1) keep a 100% multiplier and only raise the attacker's anger;
			// skills scale by the skill's column-3 value times the attacker's current anger, and
			// the target's kind-5 buff then adjusts that value.
			cPetBattleManager.SetPetAttackAngry(pAttacker, pTarget);
		}
		else {
			nAngry = DataUtil.GetInfo(nSkillNo, 3) * pAttacker.nCurAngry / 100;
			nAngry = cPetSkillManager.Get_BuffTotalValue(pTargetPet, nAngry, 5);
		}
		
		// Ceiling of 100 divided by the number of hits in the attack; with nMaxAttack 3 this is
		// 102 / 3 = 34, so each hit deals roughly a third.
		pTarget.nDmgPer = ( 100 + pTarget.pAttackInfo.nMaxAttack - 1) / pTarget.pAttackInfo.nMaxAttack;
		
		if(nDefDodge > Util.Rand(0,99)) {
			pTarget.nKind = 3;
			pTarget.nDamage = 0;
		}
		else {
			pTarget.nDamage = nDamage * nAngry / 100;
			if(pTarget.nDmgPer != 0) {
				pTarget.nDamage = pTarget.nDamage * pTarget.nDmgPer / 100;
			}
			if(nAtkCritical > Util.Rand(0, 99)) {
				pTarget.nKind = 2;
				// A pet critical adds half the damage, the same flat +50% that Damage_Calcu gives
				// attackers other than the hero or a battle character.
				pTarget.nDamage += pTarget.nDamage >> 1;
			}
			else {
				pTarget.nKind = 1;
			}
		}
		
		// A miss subtracts 0 and leaves HP as it was.
		pTargetPet.nCurHP -= pTarget.nDamage;
		
		// HP is clamped at 0 and the die action is queued; no buff is applied to a pet that died
		// from this hit.
		if(pTargetPet.nCurHP <= 0) {
			pTargetPet.nCurHP = 0;
			cPetBattle.SetActionList(pTargetPet, Define.ACTIONLIST_KIND_DIE,  0, nTargetAngle);
		}
		else if(pTarget.nDamage > 0) {
			// Damaging hits apply the skill's buff, let a basic attack raise the defender's anger,
			// and queue the shot reaction.
			cPetSkillManager.Set_TargetBuff(pTarget, nSkillNo);
			if(nSkillNo == -1) {
				cPetBattleManager.SetPetDefAngry(pTargetPet, pTarget);
			}
			cPetBattle.SetActionList(pTargetPet, Define.ACTIONLIST_KIND_SHOT,  0, nTargetAngle);
		}
		else if(pTarget.nKind != 3){
			cPetSkillManager.Set_TargetBuff(pTarget, nSkillNo);
		}

		int nHeight = cPetBattle.Get_Pet_Height(pTargetPet, true);
		Set_DamageEffect(pTarget, pTargetPet.ptPet, nHeight);
	}

	/// <summary>
	/// Applies any attacker's hit to a monster. The monster's level, defence and dodge are read
	/// first. The branch for the attacker code then fills pTarget, HP is reduced according to the
	/// map type and raid state, and then the death, hit-reaction, retarget and effect steps run.
	/// </summary>
	public void MonsterTarget_Damage(CTargetInfo pTarget) {
		CMonObj pMon = cMonster.m_pMon[pTarget.nTargetIndex];

		CHeroObj pHero = cHero.m_pHero;
		// When the monster manager rejects the attacker for this monster, the method returns
		// before any value is written.
		if(!cMonster.MonTargetCheck(pMon, pTarget.nAttacker, pTarget.nAttackerIndex)) { 	// 불가능한 조건이면 연산을 돌리지 않음
			return; 
		}

		// A dead hero, or one whose action is 3, stops every attacker's hit on monsters, not only
		// the hero's own.
		if(!pHero.bLive || pHero.nAction == 3) {
			return;
		}

		CMerceObj pAttMerce = null;
		CPetObj pPet = cPet.m_pPet;
		CSummonObj pSummon = null;

		int nAngle=0;

		CActionValue pActionValue = pTarget.pActionValue;
		int nSkillNo = pTarget.pAttackInfo.nSkillNo;
		int nSkillLevel = pTarget.pAttackInfo.nSkillLevel;
		
		int nHeroLevel = pSlotInfo.prLevel.GetValue();
		int nHeroClass = pSlotInfo.nClass;
		int nMonsterLevel = 0;
		
		int nCurMap = DataUtil.GetInfo(8, 0, cMap.m_nCurMap, 2);
		
		
		int nMonType = DataUtil.GetInfo(pMon.nCode, 3);
		nMonsterLevel = cMonster.GetMonLevel(pMon.nCode);
		
		int nDef = cMonster.GetAbilityValue(pMon, 3);
		int nDod = cMonster.GetAbilityValue(pMon, 5);
		// Column 28 of the monster data; the value 100 turns every hit into a zero-damage miss
		// further down.
		int nType2 = DataUtil.GetInfo(pMon.nCode, 28);
		
		if(pTarget.nAttacker == 1) {
			pTarget.nDmgType = cAbilityManager.GetClassAbilityType(nHeroClass);
			int nHeroAttack = cHeroAbilityManager.GetHeroAbilityValue(pTarget.nDmgType);
			int nHeroCri = cHeroAbilityManager.GetHeroAbilityValue(AbilityManager.ABILITY_VALUE_KIND_CRI);
			int nHeroHit = cHeroAbilityManager.GetHeroAbilityValue(AbilityManager.ABILITY_VALUE_KIND_HIT);
			
			int nHeroAtkTotalClass = cHeroAbilityManager.GetAtkClassValue();

			/* 데미지 연산 */
			nAngle = Util.Get_CalcuAngle(pMon.ptMon, pHero.ptHero, pMon.nAngle);

			/* 방어력 무시 */
			int nDefIgnoreValue = cHeroAbilityManager.GetDefIgnore();
			// Defence ignore is in per mille; defence 2000 with ignore 250 becomes 2000 * 750 /
			// 1000 = 1500.
			nDef = (int)nDef * (1000 - nDefIgnoreValue) / 1000;
			// 몬스터 방어력 비교 후 데미지 알루
			Damage_Calcu(pTarget, nHeroLevel, nHeroAttack, nHeroCri, nHeroHit,
					nMonsterLevel, nDef, nDod, nHeroAtkTotalClass);

			// Only hero hits make the monster take this target, credit the damage to the hero's
			// running total and, in raid maps (MapEntrance 1), record the damage for the raid.
			cMonster.Monster_SetTarget(pTarget.nTargetIndex);
			
			cMonster.SetTotalDamage(pMon, Define.TARGET_HERO, 0, pTarget.nDamage);
			/* 레이드 타입 */
			if(Singleton<RealTimeNetwork>.Instance.MapEntrance == 1){
				cHero.SetRaidMyDamage(pMon.nMonID, pTarget.nKind, pTarget.nDamage);
			}
		}
		else if(pTarget.nAttacker == 3) {		// 펫이 공격시

			// Pet hits skip Damage_Calcu completely, so they never miss or crit. Damage is a fixed
			// fraction of the pet's stat 4 plus Util.Rand(0, 5).
			int nAtk = cPetManager.Get_PetInfo_Total(pPet.pPetInfo, 4);

			pTarget.nKind = Define.TARGET_DAMAGE_NORMAL;
			if(nMonType == (int)EMonType.EMT_TOWER) {
				// Towers take a third of that stat, gates a quarter, guardians a sixth, EMT_MOINT
				// monsters a flat 10, and all other monsters half.
				pTarget.nDamage = (int)(nAtk / 3) + Util.Rand(0, 5);
			}
			else if(nMonType == (int)EMonType.EMT_GATE) {
				pTarget.nDamage = (int)(nAtk >> 2) + Util.Rand(0, 5);
			}
			else if(nMonType == (int)EMonType.EMT_GUARDIAN) {
				pTarget.nDamage = (int)(nAtk / 6) + Util.Rand(0, 5);
			}
			else if(nMonType == (int)EMonType.EMT_MOINT) {
				pTarget.nDamage = 10 + Util.Rand(0, 5);
			}
			else {
				pTarget.nDamage = (int)(nAtk >> 1) + Util.Rand(0, 5);
			}

			nAngle = Util.Get_CalcuAngle(pMon.ptMon, pPet.ptPet, pMon.nAngle);
		}
		else if(pTarget.nAttacker == 4) {	// 소환수라고 판단되는경우
			pSummon = cCharSummon.m_pSummon[pTarget.nAttackerIndex];
			// A summon that is not alive or whose action is 3 returns before any damage is
			// applied.
			if(!pSummon.bLive || pSummon.nAction == 3) {
				return;
			}

			pTarget.nDmgType = pSummon.nAbilityType; 
			nAngle = Util.Get_CalcuAngle(pMon.ptMon, pSummon.ptSummon, pMon.nAngle);
			/* 데미지 연산 */
			Damage_Calcu(pTarget, 
						pSummon.nLevel, pSummon.nAttack, pSummon.nCri, pSummon.nHit, 
						nMonsterLevel, nDef, nDod);

			// Summon damage is credited to the summon's owner: a hero owner also records raid
			// damage, and owner type 2 credits the owning battle character by its index.
			COwnerInfo pOwner = cCharSummon.GetOwnerInfo(pTarget.nAttackerIndex);
			if(pOwner.nOwnerType == Define.TARGET_HERO) {
				cMonster.SetTotalDamage(pMon, Define.TARGET_HERO, 0, pTarget.nDamage);
				
				/* 레이드 타입 */
				if(Singleton<RealTimeNetwork>.Instance.MapEntrance == 1){
					cCharSummon.SetRaidSummonDamage(pSummon, pMon.nMonID, pTarget.nKind, pTarget.nDamage);
				}
			}
			else if(pOwner.nOwnerType == 2) {
				cMonster.SetTotalDamage(pMon, Define.TARGET_BATTLECHAR, pOwner.nOwnerIndex, pTarget.nDamage);
			}
		}
		else if(pTarget.nAttacker == 5) {			// 몬스터가 공격시
			CMonObj pAttMon = cMonster.m_pMon[pTarget.nAttackerIndex];
			// Monster-on-monster hits take the damage type from the attacking monster and pass its
			// level, stats and class totals of 0 to Damage_Calcu.
			pTarget.nDmgType = cMonster.Get_MonsterType(pAttMon);
			
			int nAttMonLevel = cMonster.GetMonLevel(pAttMon.nCode);
			int nAttack = cMonster.GetAbilityValue(pAttMon, pTarget.nDmgType);
			int nAttCri = cMonster.GetAbilityValue(pAttMon, 4);
			int nAttHit = cMonster.GetAbilityValue(pAttMon, 6);
			
			Damage_Calcu(pTarget,
						nAttMonLevel, nAttack, nAttCri, nAttHit, 
						nMonsterLevel, nDef, nDod);
		}
		
		// On map type 8 HP is always reduced, the damage is added to the hero's nAncientScore, and
		// a guardian dropping to 0 is refilled to its basic HP while half of that HP is added to
		// the score, so a guardian never reaches the death branch here.
		if(nCurMap == 8) {
			pMon.nCurHP -= pTarget.nDamage;
			pHero.nAncientScore += pTarget.nDamage;
			if(nMonType == (int)EMonType.EMT_GUARDIAN) {
				if(pMon.nCurHP <= 0) {
					pMon.nCurHP = cMonster.GetBasicAbilityValue(pMon, (int)EMonsterBasicValue.EMBV_HP);
					pHero.nAncientScore += (pMon.nCurHP >> 1);
				}
			}
		} else if(nType2 == 100) {
			pTarget.nKind = Define.TARGET_DAMAGE_DOD;
			pTarget.nDamage = 0;
		}else {
			// In raid maps (MapEntrance 1) local monster HP is left alone, and only the earlier
			// damage recording happens.
			if (Singleton<RealTimeNetwork>.Instance.MapEntrance != 1) {
				pMon.nCurHP -= pTarget.nDamage;
			}
		}

		// GetMonsterExp decides whether the monster manager records this hit; it returns false on
		// several map types and for trap monsters.
		if(GetMonsterExp(pMon)){
			cMonster.SetDamage(pMon, pTarget, nSkillNo);
		}

		if(pMon.nCurHP <= 0) {
			Monster_Die_Setting(pTarget, pTarget.nTargetIndex, nAngle, pTarget.nAngle);
		}
		else if(pTarget.nDamage > 0) {
			if(pTarget.nAttacker == 1) { 	//히어로가 때렸을때만 이스케이프 AI 돌림
				cMonster.Monster_EscapeAI_Proc(pMon);
			}
			
			// Every hit that leaves the monster alive makes it follow, points the pet at it, and
			// sends all 12 summon slots under group 1 after it.
			cMonster.Monster_SetFollow(pMon);
			cPet.Pet_SetTarget(pTarget.nTargetIndex);
			for(int i=0; i<12; i++) {
				cCharSummon.Summon_SetTarget(1, i, 5, pTarget.nTargetIndex);
			}
			
			if(pTarget.nAttacker != 3 && pTarget.nAttacker != 4) {/* 펫 소환수가 아닌 경우 */
				// A monster in casting state 2 gets no stagger; the skill buff and combo below
				// still apply.
				if(pMon.pFrameInfo.pCasting.nCastingState == 2) {	// 시전시 몬스터 경직 안당하게..
				}
				else if(pActionValue.nBlow > 0) {
					cMonster.SetActionList(pMon, 5, pActionValue.nBlow, nAngle, pTarget.nAngle, nSkillNo, nSkillLevel);
				}
				else if(pActionValue.nKnock > 0 ) {
					cMonster.SetActionList(pMon, 2, pActionValue.nKnock, nAngle, pTarget.nAngle, nSkillNo, nSkillLevel);
				}
				else if(pActionValue.nUpper > 0 ){
					cMonster.SetActionList(pMon, 4, pActionValue.nUpper, nAngle, pTarget.nAngle, nSkillNo, nSkillLevel);
				}
				else if(pActionValue.nPull > 0 ) {
					cMonster.SetActionList(pMon, 3, pActionValue.nPull, nAngle, pTarget.nAngle, nSkillNo, nSkillLevel);
				}
				else {
					if( pTarget.nAttacker == 1) {
						// With no reaction on pTarget, the attacker's current animation frame
						// supplies one; here every positive entry is queued, so one hit can add
						// several reactions.
						pActionValue = pHero.pSpr.pSprAni[pHero.nAniNo].pActionValue[pHero.pFrameInfo.nAniFrame];
					}
					else if(pTarget.nAttacker == 2) {
						if(pAttMerce.bLive) {
							pActionValue = pAttMerce.pSpr.pSprAni[pAttMerce.nAniNo].pActionValue[pAttMerce.pFrameInfo.nAniFrame];
						}
						else {
							Util.ActionValue_Init(pActionValue);
						}
					}
					else if(pTarget.nAttacker == 3) {
						pActionValue = pPet.pSpr.pSprAni[pPet.nAniNo].pActionValue[pPet.pFrameInfo.nAniFrame];
					}
					else if(pTarget.nAttacker == 4) {
						pActionValue = pSummon.pSpr.pSprAni[pSummon.nAniNo].pActionValue[pSummon.pFrameInfo.nAniFrame];
					}
					
					
					if(pActionValue.nBlow > 0) {
						cMonster.SetActionList(pMon, 5, pActionValue.nBlow, nAngle, pTarget.nAngle, nSkillNo, nSkillLevel);
					}
					if(pActionValue.nKnock > 0) {
						cMonster.SetActionList(pMon, 2, pActionValue.nKnock, nAngle, pTarget.nAngle, nSkillNo, nSkillLevel);
					}
					if(pActionValue.nUpper > 0) {
						cMonster.SetActionList(pMon, 4, pActionValue.nUpper, nAngle, pTarget.nAngle, nSkillNo, nSkillLevel);
					}
					if(pActionValue.nPull > 0) {
						cMonster.SetActionList(pMon, 3, pActionValue.nPull, nAngle, pTarget.nAngle, nSkillNo, nSkillLevel);
					}
					
					// 에프엑트를 사용하는 소환수같이 에니매이션을 발생시키지 않는 
					// 객체의 경우 피우 불량에 대한 예외조건
					if(pTarget.nAttacker != 4) {
						// If the frame has no reaction either, action 1 is queued with strength 0
						// as the plain hit response.
						if(pActionValue.nBlow <= 0 && pActionValue.nKnock <= 0 && pActionValue.nUpper <= 0 && pActionValue.nPull <= 0) {
							cMonster.SetActionList(pMon, 1,  0, nAngle, pTarget.nAngle, nSkillNo, nSkillLevel);
						}
					}
				}
				
				cMonster.Monster_SetSkillBuff(pMon, 1, nSkillNo, nSkillLevel);
				cComboManager.SetCombo();
			}
		}
		
		// The nura skill at any positive level puts the common-sprite fail effect on the monster,
		// whether or not the hit did damage.
		if(nSkillNo == (int)ESkillNo.ESN_ATTACK_NURA && nSkillLevel > 0) {
			cMap.Set_Effect(GameGlobal.m_pCommonSpr, (int)ESelEffectCode.ESEC_EFFECT3, (int)ECommonSprIndex.ECSI_FAIL, pMon.ptMon);
		}
		
		int nDamageHeight = cMonster.Get_Monster_Height(pMon, true);
		Set_DamageEffect(pTarget, pMon.ptMon, nDamageHeight);
		
		if(pTarget.nDamage > 0) {
			// Marks the monster as hit this frame only for positive damage; misses and zero hits
			// leave the flag unchanged.
			pMon.nDamageFrame = 1;
		}
	}

	/// <summary>
	/// Returns false, so the hit is not recorded, for map types 18, 14, 15, 16 and the PVP type,
	/// and for monsters whose nAtt is the trap value. It returns true otherwise.
	/// </summary>
	public bool GetMonsterExp(CMonObj pMon) {
		int nCurMap = pSlotInfo.nCurMap;
		// Reads the map from pSlotInfo.nCurMap, while the damage handlers read cMap.m_nCurMap
		// through the same data table.
		int nMapType = DataUtil.GetInfo(8, 0, nCurMap, 2);
		
		int nExp = Monster.Instance.GetMonExp(pMon.nCode);
		if(nMapType == 18 || nMapType == 14 || nMapType == 15 
			|| nMapType == Define.MAP_TYPE_PVP ||nMapType == 16 || pMon.nAtt == Monster.MONSTER_ATT_TRAP)
		{
			return false;
		}
		
		return true;
	}
	

	/// <summary>
	/// Clears the auto-attack target, sets HP to 0, flags the die motion and queues the die action
	/// with no skill (-1).
	/// </summary>
	public void Monster_Die_Setting(CTargetInfo pTarget, int nIndex, int nActionAngle, int nDamageAngle) {
		CMonObj pMon = cMonster.m_pMon[nIndex];
		int nType = DataUtil.GetInfo(pMon.nCode, DataOffset.MONSTER_CLASS);

		cAutoAttack.AutoAttackTarget_Init(pTarget);
		
		pMon.nCurHP = 0;
		pMon.bDieMotion = true;

		cMonster.SetActionList(pMon, Define.ACTIONLIST_KIND_DIE, 0, nActionAngle, nDamageAngle, -1, 0);

		// Monsters whose class column is 2 or 3 also kill every summoned monster and leave a
		// ready-sprite target effect at their position.
		if(nType == 2 || nType == 3 ) {
			cMonster.All_SummonMon_Kill();
			CSprite pBlueSprite = cSelectEffect.Get_SelectSprite((int)ECommonSprIndex.ECSI_READY);
			cMap.Set_Effect(pBlueSprite, (int)ECommonSprIndex.ECSI_EFFECT3, (int)ESelEffectCode.ESEC_TARGET, pMon.ptMon, 1, 0, 0);
		}
	}

	/// <summary>
	/// Applies a hit to a battle character. Only hero, summon and monster attackers compute damage;
	/// any other attacker code leaves pTarget as it came in, and the HP step below still subtracts
	/// that value. The defender's defence class total is always passed, so GetDamageDecrease also
	/// adds that character's reduction.
	/// </summary>
	public void BattleTarget_Damage(CTargetInfo pTarget) {
		CBattleObj pBattle = cBattleChar.m_pBattle[pTarget.nTargetIndex];
		
		CHeroObj pHero = cHero.m_pHero;
		if(!pBattle.bLive || pBattle.nAction == 3) {
			return;
		}
		
		if(!pHero.bLive || pHero.nAction == 3) {
			return;
		}
		
		int nAngle = 0;

		
		CActionValue pActionValue = pTarget.pActionValue;
		int nSkillNo = pTarget.pAttackInfo.nSkillNo;
		int nSkillLevel = pTarget.pAttackInfo.nSkillLevel;

    	int nHeroLevel    = pSlotInfo.prLevel.GetValue();
    	int nHeroClass    = pSlotInfo.nClass;
    	
    	CCharInfo pCharInfo = pBattle.pCharInfo;
		
    	int nLevel  =  pCharInfo.nLevel;
    	
    	int nDef    = cBattleManager.GetBattleAbilityValue(pBattle, 3);
    	int nDod    = cBattleManager.GetBattleAbilityValue(pBattle, 5);
    	
    	// The defender's defence class total, in per mille, that every branch below passes to
    	// Damage_Calcu.
    	int nBattleDefTotalClass = cCharInfoManager.GetDefClassValue(pBattle.pCharInfo);
    	
		/* 히어로가 공격 */
		if(pTarget.nAttacker == 1) {
			pTarget.nDmgType = cAbilityManager.GetClassAbilityType(nHeroClass);
			int nAttack = cHeroAbilityManager.GetHeroAbilityValue(pTarget.nDmgType);
			int nCri = cHeroAbilityManager.GetHeroAbilityValue(AbilityManager.ABILITY_VALUE_KIND_CRI);
			int nHit = cHeroAbilityManager.GetHeroAbilityValue(AbilityManager.ABILITY_VALUE_KIND_HIT);
			
			int nHeroAtkTotalClass = cHeroAbilityManager.GetAtkClassValue();
			
			nAngle = Util.Get_CalcuAngle(pBattle.ptBattle, pHero.ptHero, pBattle.nAngle);
			/* 방어력 무시 */
			int nDefIgnoreValue = cHeroAbilityManager.GetDefIgnore();
			nDef = (int)nDef * (1000 - nDefIgnoreValue) / 1000;
			// 몬스터 방어력 비교 후 데미지 알루
			Damage_Calcu(pTarget, 
					nHeroLevel, nAttack, nCri, nHit, nLevel,  nDef, nDod, nHeroAtkTotalClass, nBattleDefTotalClass);
			
		}
		else if(pTarget.nAttacker == 4) {		// 소환수라고 판단되는경우
			CSummonObj pSummon = cCharSummon.m_pSummon[pTarget.nAttackerIndex];
			if(!pSummon.bLive || pSummon.nAction == 3) {
				return;
			}

			pTarget.nDmgType = pSummon.nAbilityType; 
			
			/* 데미지 연산 */
			Damage_Calcu(pTarget, 
						pSummon.nLevel, pSummon.nAttack, pSummon.nCri, pSummon.nHit, 
						nLevel, nDef, nDod, 0, nBattleDefTotalClass);
		}
		else if(pTarget.nAttacker == 5) {		// 몬스터라고 판단되는 경우
			CMonObj pAttMon = cMonster.m_pMon[pTarget.nAttackerIndex];
			// A monster attacker that is not alive or whose action is 3 returns before anything is
			// applied.
			if(!pAttMon.bLive || pAttMon.nAction == 3) {
				return;
			}

			pTarget.nDmgType = cMonster.Get_MonsterType(pAttMon);
			int nAttMonLevel = cMonster.GetMonLevel(pAttMon.nCode);
			int nAttack = cMonster.GetAbilityValue(pAttMon, pTarget.nDmgType);
			int nAttCri = cMonster.GetAbilityValue(pAttMon, 4);
			int nAttHit = cMonster.GetAbilityValue(pAttMon, 6);
			
			/* 데미지 연산 */
			Damage_Calcu(pTarget, 
						nAttMonLevel, nAttack, nAttCri, nAttHit, 
						nLevel, nDef, nDod, 0, nBattleDefTotalClass);
		}

		// Immunity is checked after Damage_Calcu, so what Damage_Calcu already did (weapon
		// debuffs, knock values, steal) remains; only the HP loss and the shown number are
		// removed.
		if(pBattle.nAllImmuneFrame > 0) {
			pTarget.nKind = Define.TARGET_DAMAGE_DOD;
			pTarget.nDamage = 0;
		}
		else {
			// In raid maps the battle character's HP is not reduced locally.
			if(Singleton<RealTimeNetwork>.Instance.MapEntrance != 1){
				pCharInfo.nCurHP -= pTarget.nDamage;
			}
		}
		
		// Death clears the auto-attack target, queues the die action, resets the stored total
		// damage, and calls Summon_Die with the character's DB id.
		if(pCharInfo.nCurHP <= 0) {
			cAutoAttack.AutoAttackTarget_Init(pTarget);
			
			pCharInfo.nCurHP = 0;
			cBattleChar.SetActionList(pBattle, Define.ACTIONLIST_KIND_DIE, 0, nAngle, pTarget.nAngle);
			
			pBattle.nTotalDamage = 0;
			cCharSummon.Summon_Die(pBattle.pCharInfo.nCharDBID);
		}
		else if(pTarget.nDamage > 0) {
			// When a monster hit the character, the group-2 summon calls target that monster; for
			// any other attacker, group 1 targets this character and group 2 targets the hero
			// (code 1, index 0).
			if(pTarget.nAttacker == 5) {	// 몬스터가 공격한 경우
				for(int i=0; i<12; i++) {
					cCharSummon.Summon_SetTarget(2, i, 5, pTarget.nAttackerIndex);
				}
			}
			else {
				for(int i=0; i<12; i++) {
					cCharSummon.Summon_SetTarget(1, i, 6, pTarget.nTargetIndex);
					cCharSummon.Summon_SetTarget(2, i, 1, 0);
				}
			}

			if(pTarget.nAttacker != 4) {/* 소환수가 아닌 경우 */
				if(pBattle.pFrameInfo.pCasting.nCastingState == 2) {  // 시전시 경직 안당하게..
				}
				else if(pActionValue.nBlow > 0) {
					cBattleChar.SetActionList(pBattle, 5, pActionValue.nBlow, nAngle, pTarget.nAngle);
				}
				else if(pActionValue.nKnock > 0 ) {
					cBattleChar.SetActionList(pBattle, 2, pActionValue.nKnock, nAngle, pTarget.nAngle);
				}
				else if(pActionValue.nUpper > 0 ){
					cBattleChar.SetActionList(pBattle, 4, pActionValue.nUpper, nAngle, pTarget.nAngle);
				}
				else if(pActionValue.nPull > 0 ) {
					cBattleChar.SetActionList(pBattle, 3, pActionValue.nPull, nAngle, pTarget.nAngle);
				}
				else {
					// The fallback reaction always reads the hero's current animation frame,
					// whichever attacker made the hit.
					pActionValue = pHero.pSpr.pSprAni[pHero.nAniNo].pActionValue[pHero.pFrameInfo.nAniFrame];
					if(pActionValue.nBlow > 0) {
						cBattleChar.SetActionList(pBattle, 5, pActionValue.nBlow, nAngle, pTarget.nAngle);
					}
					if(pActionValue.nKnock > 0) {
						cBattleChar.SetActionList(pBattle, 2, pActionValue.nKnock, nAngle, pTarget.nAngle);
					}
					if(pActionValue.nUpper > 0) {
						cBattleChar.SetActionList(pBattle, 4, pActionValue.nUpper, nAngle, pTarget.nAngle);
					}
					if(pActionValue.nPull > 0) {
						cBattleChar.SetActionList(pBattle, 3, pActionValue.nPull, nAngle, pTarget.nAngle);
					}

					if(pActionValue.nBlow <= 0 && pActionValue.nKnock <= 0 && pActionValue.nUpper <= 0 && pActionValue.nPull <= 0) {
						cBattleChar.SetActionList(pBattle, 1,  0, nAngle, pTarget.nAngle);
					}
				}
				
				cBattleChar.Battle_SetSkillBuff(pBattle, 1, nSkillNo, nSkillLevel);
				cComboManager.SetCombo();
			}
		}
		
		if(nSkillNo == (int)ESkillNo.ESN_ATTACK_NURA && nSkillLevel > 0) {
			cMap.Set_Effect(GameGlobal.m_pCommonSpr, (int)ESelEffectCode.ESEC_EFFECT3, (int)ECommonSprIndex.ECSI_FAIL, pBattle.ptBattle);
		}
		
		// The hit sprite and number are not drawn in raid maps.
		if(Singleton<RealTimeNetwork>.Instance.MapEntrance != 1){
			int nHeight = cBattleChar.Get_Battle_Height(pBattle, true);
			Set_DamageEffect(pTarget, pBattle.ptBattle, nHeight);
		}
		
		
	}
	
	/// <summary>
	/// Applies a hero or summon hit to a summon. Any other attacker code leaves pTarget unchanged,
	/// and that value is still subtracted from the summon's HP.
	/// </summary>
	public void SummonTarget_Damage(CTargetInfo pTarget) {
		CSummonObj pTargetSummon = cCharSummon.m_pSummon[pTarget.nTargetIndex];

		CHeroObj pHero = cHero.m_pHero;
		if(!pTargetSummon.bLive || pTargetSummon.nAction == 3) {
			return;
		}
		
		if(!pHero.bLive || pHero.nAction == 3) {
			return;
		}

		int nSkillNo    = pTarget.pAttackInfo.nSkillNo;
		int nSkillLevel = pTarget.pAttackInfo.nSkillLevel;
		
    	int nHeroLevel  = pSlotInfo.prLevel.GetValue();
    	int nHeroClass  = pSlotInfo.nClass;
		
		/* 히어로가 공격 */
		if(pTarget.nAttacker == 1) {
			pTarget.nDmgType = cAbilityManager.GetClassAbilityType(nHeroClass);
			int nAttack = cHeroAbilityManager.GetHeroAbilityValue(pTarget.nDmgType);
			int nCri = cHeroAbilityManager.GetHeroAbilityValue(AbilityManager.ABILITY_VALUE_KIND_CRI);
			int nHit = cHeroAbilityManager.GetHeroAbilityValue(AbilityManager.ABILITY_VALUE_KIND_HIT);
			
			int nHeroAtkTotalClass = cHeroAbilityManager.GetAtkClassValue();
			
			/* 방어력 무시 */
			int nDefIgnoreValue = cHeroAbilityManager.GetDefIgnore();
			// Defence ignore works as in the other handlers (per mille), but here the reduced
			// value is stored back into the summon's nDef before it is passed on.
			pTargetSummon.nDef = (int)pTargetSummon.nDef * (1000 - nDefIgnoreValue) / 1000;
			
			// 몬스터 방어력 비교 후 데미지 알루
			Damage_Calcu(pTarget, 
					nHeroLevel, nAttack, nCri, nHit, 
					pTargetSummon.nLevel, pTargetSummon.nDef, pTargetSummon.nDod, nHeroAtkTotalClass);
			
		}
		else if(pTarget.nAttacker == 4) {		// 소환수라고 판단되는경우
			CSummonObj pSummon = cCharSummon.m_pSummon[pTarget.nAttackerIndex];
			if(!pSummon.bLive || pSummon.nAction == 3) {
				return;
			}

			pTarget.nDmgType = pSummon.nAbilityType; 
			
			/* 데미지 연산 */
			Damage_Calcu(pTarget, 
						pSummon.nLevel, pSummon.nAttack, pSummon.nCri, pSummon.nHit, 
						pTargetSummon.nLevel, pTargetSummon.nDef, pTargetSummon.nDod);
		}
		
		pTargetSummon.nCurHP -= pTarget.nDamage;
		// A summon reduced to 0 HP is removed through Summon_Die; a surviving summon makes all 12
		// slots target its owner by index (code 6) and the hero.
		if(pTargetSummon.nCurHP <= 0) {
			pTargetSummon.nCurHP = 0;
			cCharSummon.Summon_Die(pTargetSummon);
		}
		else if(pTarget.nDamage > 0) {
			for(int i=0; i<12; i++) {
				cCharSummon.Summon_SetTarget(1, i, 6, pTargetSummon.nOwnerIndex);
				cCharSummon.Summon_SetTarget(2, i, 1, 0);
			}
		}
		if(nSkillNo == (int)ESkillNo.ESN_ATTACK_NURA && nSkillLevel > 0) {
			cMap.Set_Effect(GameGlobal.m_pCommonSpr, (int)ESelEffectCode.ESEC_EFFECT3, (int)ECommonSprIndex.ECSI_FAIL, pTargetSummon.ptSummon);
		}
		
		Set_DamageEffect(pTarget, pTargetSummon.ptSummon, pTargetSummon.nHeight);
	}

	/// <summary>
	/// Copies the target's position and height into pTarget, which the weapon-special and steal
	/// effects need. Only attacker codes 1 and 6 are handled: a hero attacker resolves targets 5
	/// and 6 from the monster and battle arrays, a battle-character attacker resolves 5 and 1, and
	/// any other target code is read as a summon index. Other attackers leave ptTarget unchanged.
	/// </summary>
	public void Set_TargetPosition(CTargetInfo pTarget) {
		if(pTarget.nAttacker == 1) {
			if(pTarget.nTarget == 5) {
				CMonObj pMon = cMonster.m_pMon[pTarget.nTargetIndex];
				pTarget.ptTarget = pMon.ptMon;
				pTarget.nHeight = pMon.nHeight;
			}
			else if(pTarget.nTarget == 6) {
				CBattleObj pBattle = cBattleChar.m_pBattle[pTarget.nTargetIndex];
				pTarget.ptTarget = pBattle.ptBattle;
				pTarget.nHeight = pBattle.nHeight;
			}
			else {
				CSummonObj pSummon = cCharSummon.m_pSummon[pTarget.nTargetIndex];
				pTarget.ptTarget = pSummon.ptSummon;
				pTarget.nHeight = pSummon.nHeight;
			}
		}
		else if(pTarget.nAttacker == 6) {
			if(pTarget.nTarget == 5) {
				CMonObj pMon = cMonster.m_pMon[pTarget.nTargetIndex];
				pTarget.ptTarget = pMon.ptMon;
				pTarget.nHeight = pMon.nHeight;
			}
			else if(pTarget.nTarget == 1) {
				CHeroObj pHero = cHero.m_pHero;
				pTarget.ptTarget = pHero.ptHero;
				pTarget.nHeight = pHero.nHeight;
			}
			else {
				CSummonObj pSummon = cCharSummon.m_pSummon[pTarget.nTargetIndex];
				pTarget.ptTarget = pSummon.ptSummon;
				pTarget.nHeight = pSummon.nHeight;
			}
		}
	}
	/// <summary>
	/// Returns immediately for zero or negative damage, so misses, blocks and absorbed hits grant
	/// nothing. Only hero and battle-character attackers can steal.
	/// </summary>
	public void Set_SuckingEffect(CTargetInfo pTarget) {
		if(pTarget.nDamage <= 0) {
			return;
		}

		CPoint ptPos = pTarget.ptTarget;
		int nHeight = pTarget.nHeight;

		if(pTarget.nAttacker == 1) {
			CHeroObj pHero = cHero.m_pHero;
			int nHeroHeight = cHero.Get_Hero_Height(true);
			// The buff manager supplies a flat life-steal amount, which is added to the hero's HP
			// and shown as number kind 5 two thirds of the hero's height above its position; a
			// height of 90 puts it 60 up. Two suck effects are spawned.
			int nBloodSucking = cBuffManager.GetBloodSuckingBuff(pTarget);
			if(nBloodSucking > 0) {
				cHeroAbilityManager.HeroHPChange(nBloodSucking);

				cDamage.Set_Damage(nBloodSucking, 5, pHero.ptHero.x, pHero.ptHero.y - (nHeroHeight << 1) / 3);
				cSuckEffect.SetSuckEffect(pTarget, 0, ptPos, nHeight);
				cSuckEffect.SetSuckEffect(pTarget, 0, ptPos, nHeight);
			}

			// Mana steal is damage times the manasoul weapon value in per mille; 300 damage with a
			// value of 50 returns 15 MP, shown as number kind 6.
			int nHeroManaSucking = pTarget.nDamage * cHeroAbilityManager.Get_WeaponSpecial((int)EItemSpecialKind.EISK_MANASOUL, true) / 1000;
			if(nHeroManaSucking > 0) {
				cHeroAbilityManager.HeroMPChange(nHeroManaSucking);
				
				cDamage.Set_Damage(nHeroManaSucking, 6, pHero.ptHero.x, pHero.ptHero.y - (nHeroHeight << 1) / 3);
				cSuckEffect.SetSuckEffect(pTarget, 1, ptPos, nHeight);
				cSuckEffect.SetSuckEffect(pTarget, 1, ptPos, nHeight);
			}
		}
		else if(pTarget.nAttacker == 6) {
			CBattleObj pBattle = cBattleChar.m_pBattle[pTarget.nAttackerIndex];
			int nBattleHeight = cBattleChar.Get_Battle_Height(pBattle, true);
			int nBloodSucking = cBuffManager.GetBloodSuckingBuff(pTarget);
			if(nBloodSucking > 0) {
				// Battle characters apply the same two steals directly to their char info, capping
				// HP at TotalHP and MP at TotalMP.
				int nMaxHP = pBattle.pAbility.TotalHP;
				pBattle.pCharInfo.nCurHP = Util.MIN(pBattle.pCharInfo.nCurHP + nBloodSucking, nMaxHP);

				cDamage.Set_Damage(nBloodSucking, 5, pBattle.ptBattle.x, pBattle.ptBattle.y - (nBattleHeight << 1) / 3);
				cSuckEffect.SetSuckEffect(pTarget, 0, ptPos, nHeight);
				cSuckEffect.SetSuckEffect(pTarget, 0, ptPos, nHeight);
			}

			int nBattleManaSucking = pTarget.nDamage * cCharInfoManager.Get_WeaponSpecial(pBattle.pCharInfo, (int)EItemSpecialKind.EISK_MANASOUL, true) / 1000;
			if(nBattleManaSucking > 0) {
				int nMaxMP = pBattle.pAbility.TotalMP;
				pBattle.pCharInfo.nCurMP = Util.MIN(pBattle.pCharInfo.nCurMP + nBattleManaSucking, nMaxMP);
				
				cDamage.Set_Damage(nBattleManaSucking, 6, pBattle.ptBattle.x, pBattle.ptBattle.y - (nBattleHeight << 1) / 3);
				cSuckEffect.SetSuckEffect(pTarget, 1, ptPos, nHeight);
				cSuckEffect.SetSuckEffect(pTarget, 1, ptPos, nHeight);
			}
		}
	}
	/// <summary>
	/// Resolves a friendly skill on the hero, whichever index the target holds. The buff type in
	/// skill column 17 picks between a heal, a percent heal, a mana restore and a plain buff, and
	/// the result is shown at the hero.
	/// </summary>
	public void AllyTarget_Buff(CTargetInfo pTarget) {
		CHeroObj pHero = cHero.m_pHero;
		int nSkillNo = pTarget.pAttackInfo.nSkillNo;
		int nSkillLevel = pTarget.pAttackInfo.nSkillLevel;
		int nClass = pSlotInfo.nClass;
		
		int nCode = Util.GetCode(12, 0, nSkillNo);
		int nBuffType = DataUtil.GetInfo(nCode, 17);
		
		pTarget.nDmgType = cAbilityManager.GetClassAbilityType(nClass);
		// The hero's class damage stat is the base that DamageValue_Calcu scales for the potion,
		// NPC-heal and mana types.
		int nHeroTotalDamage = cHeroAbilityManager.GetHeroAbilityValue(pTarget.nDmgType);
		
		// The potion type ignores the base and returns a tenth of the skill value; the NPC-heal
		// type takes a per-mille share of the hero's damage stat.
		if(nBuffType == (int)EBuffFunctionType.EBST_INC_HP_POTION || nBuffType == (int)EBuffFunctionType.EBST_NPC_INC_HP) {
			pTarget.nKind = Define.TARGET_DAMAGE_HEAL;
			pTarget.nDamage = DamageValue_Calcu(nBuffType , nHeroTotalDamage, (int)nSkillNo, nSkillLevel);
			cHeroAbilityManager.HeroHPChange(pTarget.nDamage);
		}
		else if(nBuffType == (int)EBuffFunctionType.EBST_PERCENT_INC_HP) {	// prchp 맥스%힐
			pTarget.nKind = Define.TARGET_DAMAGE_HEAL;
			// The percent heal uses the hero's TotalHP as its base, so with 140 per mille and 5000
			// HP the heal is 700.
			int nMaxHP = pHero.pAbility.TotalHP;
			pTarget.nDamage = DamageValue_Calcu(nBuffType , nMaxHP, (int)nSkillNo, nSkillLevel);
			cHeroAbilityManager.HeroHPChange(pTarget.nDamage);

			// The buff is applied only on the first hit of the attack (nCurAttack 1), so a
			// multi-hit skill adds it once.
			if(pTarget.pAttackInfo.nCurAttack == 1) {
				cHero.Hero_SetSkillBuff(0, nSkillNo, nSkillLevel);
			}
		}
		else if(nBuffType == (int)EBuffFunctionType.EBST_INC_MP) {
			pTarget.nKind = Define.TARGET_DAMAGE_MP;
			pTarget.nDamage = DamageValue_Calcu(nBuffType , nHeroTotalDamage, (int)nSkillNo, nSkillLevel);
			cHeroAbilityManager.HeroMPChange(pTarget.nDamage);
			cHero.Set_HeroEffect(Define.HEROEFFECT_KIND_MP);
		}
		else {
			// Any other buff type shows no number and only applies the skill buff to the hero.
			pTarget.nKind = 0;
			pTarget.nDamage = 0;
			cHero.Hero_SetSkillBuff(0, nSkillNo, nSkillLevel);
		}
		
		int nHeight = cHero.Get_Hero_Height(true);
		Set_DamageEffect(pTarget, pHero.ptHero, nHeight);
	}
	/// <summary>
	/// The battle-character version of AllyTarget_Buff. It acts on the attacking character itself,
	/// caps HP and MP at its totals, and draws no effect.
	/// </summary>
	public void EnemyTarget_Buff(CTargetInfo pTarget) {
		CBattleObj pBattle = cBattleChar.m_pBattle[pTarget.nAttackerIndex];
		int nSkillNo = pTarget.pAttackInfo.nSkillNo;
		int nSkillLevel = pTarget.pAttackInfo.nSkillLevel;
		int nClass = pBattle.pCharInfo.nClass;
		
		int nCode = Util.GetCode(12, 0, nSkillNo);
		int nBuffType = DataUtil.GetInfo(nCode, 17);
		
		pTarget.nDmgType = cAbilityManager.GetClassAbilityType(nClass);
		int nHeroTotalDamage = cBattleManager.GetBattleAbilityValue(pBattle, pTarget.nDmgType);
		
		if(nBuffType == (int)EBuffFunctionType.EBST_INC_HP_POTION || nBuffType == (int)EBuffFunctionType.EBST_NPC_INC_HP) {
			pTarget.nKind = Define.TARGET_DAMAGE_HEAL;
			pTarget.nDamage = DamageValue_Calcu(nBuffType , nHeroTotalDamage, (int)nSkillNo, nSkillLevel);
			int nMaxHP = pBattle.pAbility.TotalHP;
			pBattle.pCharInfo.nCurHP += pTarget.nDamage;
			if(pBattle.pCharInfo.nCurHP > nMaxHP) {
				pBattle.pCharInfo.nCurHP = nMaxHP;
			}
		}
		else if(nBuffType == (int)EBuffFunctionType.EBST_PERCENT_INC_HP) {	// prchp 맥스%힐
			pTarget.nKind = Define.TARGET_DAMAGE_HEAL;
			int nMaxHP = pBattle.pAbility.TotalHP;
			pTarget.nDamage = DamageValue_Calcu(nBuffType , nMaxHP, (int)nSkillNo, nSkillLevel);
			pBattle.pCharInfo.nCurHP += pTarget.nDamage;
			if(pBattle.pCharInfo.nCurHP > nMaxHP) {
				pBattle.pCharInfo.nCurHP = nMaxHP;
			}
			if(pTarget.pAttackInfo.nCurAttack == 1) {
				cBattleChar.Battle_SetSkillBuff(pBattle, 0, (int)nSkillNo, nSkillLevel);
			}
		}
		else if(nBuffType == (int)EBuffFunctionType.EBST_INC_MP) {
			pTarget.nKind = Define.TARGET_DAMAGE_MP;
			pTarget.nDamage = DamageValue_Calcu(nBuffType , nHeroTotalDamage, (int)nSkillNo, nSkillLevel);
			int nMaxMP = pBattle.pAbility.TotalMP;
			pBattle.pCharInfo.nCurMP += pTarget.nDamage;
			if(pBattle.pCharInfo.nCurMP > nMaxMP) {
				pBattle.pCharInfo.nCurMP = nMaxMP;
			}
		}
		else {
			pTarget.nKind = 0;
			pTarget.nDamage = 0;
			cBattleChar.Battle_SetSkillBuff(pBattle, 0, (int)nSkillNo, nSkillLevel);
		}
	}
	/// <summary>
	/// Handles hits from a summon whose owner is not the hero. The owner's index selects the battle
	/// character. The hit is stopped if the summon, that owner or the hero is not alive or has
	/// action 3. A hero target takes Damage_Calcu damage with its own defence and class total, a
	/// summon target takes plain damage, and a monster target is passed on to MonsterTarget_Damage.
	/// </summary>
	public void SummonAttack_Damage(CTargetInfo pTarget) {
		CHeroObj		pHero	 = cHero.m_pHero;
		CSummonObj		pSummon  = cCharSummon.m_pSummon[pTarget.nAttackerIndex];
		CBattleObj		pBattle  = cBattleChar.m_pBattle[pSummon.nOwnerIndex];
		
		int nSkillNo    = pTarget.pAttackInfo.nSkillNo;
		int nSkillLevel = pTarget.pAttackInfo.nSkillLevel;
		
		if(!pSummon.bLive || pSummon.nAction == 3) {
			return;
		}
		
		if(!pBattle.bLive || pBattle.nAction == 3) {
			return;
		}
		
		if(!pHero.bLive || pHero.nAction == 3) {
			return;
		}
		
		int nHeroLevel  = pSlotInfo.prLevel.GetValue();	
		int nHeroClass  = pSlotInfo.nClass;

		
		if(pTarget.nTarget == 1) {	// 타겟이 히어로일 경우
			int nDef	    = cHeroAbilityManager.GetHeroAbilityValue(3);
			int nDod	    = cHeroAbilityManager.GetHeroAbilityValue(5);
			int nHeroDefTotalClass = cHeroAbilityManager.GetDefClassValue();
			
			Damage_Calcu(pTarget, 
						pSummon.nLevel, pSummon.nAttack,pSummon.nCri, pSummon.nHit, 
						nHeroLevel, nDef, nDod, 0, nHeroDefTotalClass);

			// Frame immunity turns the hit into a zero-damage miss; with isAllImmune the damage
			// number is still computed and shown but HP is unchanged.
			if(pHero.nAllImmuneFrame > 0) {
				pTarget.nKind = Define.TARGET_DAMAGE_DOD;
				pTarget.nDamage = 0;
			}
			else {
				if(!cHeroAbilityManager.isAllImmune()) {
					cHeroAbilityManager.HeroHPChange(-pTarget.nDamage);
				}
			}
			
			int nAngle = Util.Get_CalcuAngle(pHero.ptHero, pSummon.ptSummon, pHero.nAngle);
			Protect pCurHP = pHero.prCurHP;
			// A hero at 0 HP or below is clamped to 0, queued to die, and auto attack is reset; a
			// surviving hero makes all 12 slots target the summon's owner.
			if(pCurHP.GetValue() <= 0) {
				pCurHP.SetValue(0);
				cHero.SetActionList(Define.ACTIONLIST_KIND_DIE, 0, nAngle, pTarget.nAngle);
				cAutoAttack.AutoAttack_Reset();
			}
			else if(pTarget.nDamage > 0) {
				for(int i=0; i<12; i++) {
					cCharSummon.Summon_SetTarget(1, i, 6, pSummon.nOwnerIndex);
				}
			}
			
			if(nSkillNo == (int)ESkillNo.ESN_ATTACK_NURA && nSkillLevel > 0) {
				cMap.Set_Effect(GameGlobal.m_pCommonSpr, (int)ESelEffectCode.ESEC_EFFECT3, (int)ECommonSprIndex.ECSI_FAIL, pHero.ptHero);
			}
			
			int nHeight = cHero.Get_Hero_Height(true);
			Set_DamageEffect(pTarget, pHero.ptHero, nHeight);
			HeroDamageSound(pTarget);
		}
		else if(pTarget.nTarget == 4) {	// 타겟이 소환수일 경우
			CSummonObj pTargetSummon = cCharSummon.m_pSummon[pTarget.nTargetIndex];
			if(!pTargetSummon.bLive || pTargetSummon.nAction == 3) {
				return;
			}
			
			Damage_Calcu(pTarget, 
						pSummon.nLevel, pSummon.nAttack,pSummon.nCri, pSummon.nHit, 
						pTargetSummon.nLevel, pTargetSummon.nDef, pTargetSummon.nDod);
			
			pTargetSummon.nCurHP -= pTarget.nDamage;
			if(pTargetSummon.nCurHP <= 0) {
				pTargetSummon.nCurHP = 0;
				// A summon target that dies here is set to action 3 instead of going through
				// Summon_Die as in the other handlers.
				cCharSummon.Summon_SetAction(pTargetSummon, 3, pTarget.nAngle);
			}
			else if(pTarget.nDamage > 0) {
				for(int i=0; i<12; i++) {
					cCharSummon.Summon_SetTarget(1, i, 4, pTarget.nAttackerIndex);
				}
			}
			
			Set_DamageEffect(pTarget, pTargetSummon.ptSummon, pTargetSummon.nHeight);
		}
		else if(pTarget.nTarget == 5) {	// 타겟이 몬스터일 경우
			// MonsterTarget_Damage reads the attacker code 4 branch, so the summon's own stats are
			// used and the damage is credited to its owner.
			MonsterTarget_Damage(pTarget);
		}
	}
	
	/// <summary>
	/// Handles a monster's hit on the hero, a battle character or another monster. The monster's
	/// stats are gathered first; battle-character and monster targets are passed on to the matching
	/// target handler.
	/// </summary>
	public void MonsterAttack_Damage(CTargetInfo pTarget) {
		CMonObj   pMon   = cMonster.m_pMon[pTarget.nAttackerIndex];
		CHeroObj  pHero  = cHero.m_pHero;
		// 관리 가능한 조건인지 확인
		if(!cMonster.MonTargetCheck(pMon, pTarget.nTarget, pTarget.nTargetIndex)) {	
			return; 
		}
		
		if(!pHero.bLive || pHero.nAction == 3) {
			return;
		}

		CPetObj    pPet    = cPet.m_pPet;
		CActionValue pActionValue = pTarget.pActionValue;
		
		int nHeroLevel  = pSlotInfo.prLevel.GetValue();
		int nHeroClass  = pSlotInfo.nClass;
		
		// nDmgType is set here so that GetDamageDecrease inside Damage_Calcu uses the monster's
		// damage type.
		pTarget.nDmgType = cMonster.Get_MonsterType(pMon);

		int nMonLevel   = cMonster.GetMonLevel(pMon.nCode);
		int nAttack     = cMonster.GetAbilityValue(pMon, pTarget.nDmgType);
		int nAttCri     = cMonster.GetAbilityValue(pMon, 4);
		int nAttHit     = cMonster.GetAbilityValue(pMon, 6);
		
		
		if( pTarget.nTarget == 1) {	// 타겟이 히어로일 경우
			int nDef	    = cHeroAbilityManager.GetHeroAbilityValue(3);
			int nDod	    = cHeroAbilityManager.GetHeroAbilityValue(5);
			int nHeroDefTotalClass = cHeroAbilityManager.GetDefClassValue();
			
			Damage_Calcu(pTarget, 
						nMonLevel, nAttack, nAttCri, nAttHit, 
						nHeroLevel, nDef, nDod, 0, nHeroDefTotalClass);

			if(pHero.nAllImmuneFrame > 0) {
				pTarget.nKind = Define.TARGET_DAMAGE_DOD;
				pTarget.nDamage = 0;
			}
			else {
				if(!cHeroAbilityManager.isAllImmune()) {
					// 맵이 레이드맵이 아니라면 나의 체력 감소 (서버에서 적용 시키도록 변경)
					if(Singleton<RealTimeNetwork>.Instance.MapEntrance != 1){
						cHeroAbilityManager.HeroHPChange(-pTarget.nDamage);
					}
				}
			}
			
			int nAngle = Util.Get_CalcuAngle(pHero.ptHero, pMon.ptMon, pHero.nAngle);
			Protect pCurHP = pHero.prCurHP;
			if(pCurHP.GetValue() <= 0) {
				// On hero death a living pet is set to state 0 before the hero's die action is
				// queued.
				if(pPet.bLive) {
					cPet.Pet_SetState(0, pPet.nAngle);
				}
				pCurHP.SetValue(0);
				cHero.SetActionList(Define.ACTIONLIST_KIND_DIE, 0, nAngle, pTarget.nAngle);
				cAutoAttack.AutoAttack_Reset();
			}
			else if(pTarget.nDamage > 0) {
				/* 히어로가 공격이 닿으면 펫, 소환수 등등이 반응하도록 값을 세팅 시킨다. */
				if(pTarget.pAttackInfo.nCurAttack == 1) {
					cHero.SetAutoInvoke(pTarget.nAttackerIndex);
				}
				cPet.Pet_SetTarget(pTarget.nAttackerIndex);
				for(int i=0; i<12; i++) {
					cCharSummon.Summon_SetTarget(1, i, 5, pTarget.nAttackerIndex);
				}
			
				// A special action on the attack replaces all knockback handling for this hit.
				if(pActionValue.nSpecialAction != 0) {
					cHero.SetSpecialAction(pMon, pActionValue.nSpecialAction, pActionValue.nSpecialTime);
				}
				else {
					if(pHero.pFrameInfo.pCasting.nCastingState == 2) {  // 시전시 경직 안당하게..
					}
					else if(pActionValue.nBlow > 0) {
						cHero.SetActionList(5, pActionValue.nBlow, nAngle, pTarget.nAngle);
					}
					else if(pActionValue.nKnock > 0 ) {
						cHero.SetActionList(2, pActionValue.nKnock, nAngle, pTarget.nAngle);
					}
					else if(pActionValue.nUpper > 0 ){
						cHero.SetActionList(4, pActionValue.nUpper, nAngle, pTarget.nAngle);
					}
					else if(pActionValue.nPull > 0 ) {
						cHero.SetActionList(3, pActionValue.nPull, nAngle, pTarget.nAngle);
					}
					else {
						// The fallback reaction is taken from the attacking monster's current
						// animation frame, and every positive entry is queued.
						pActionValue = pMon.pSpr.pSprAni[pMon.nAniNo].pActionValue[pMon.pFrameInfo.nAniFrame];
						if(pActionValue.nBlow > 0) {
							cHero.SetActionList(5, pActionValue.nBlow, nAngle, pTarget.nAngle);
						}
						if(pActionValue.nKnock > 0) {
							cHero.SetActionList(2, pActionValue.nKnock, nAngle, pTarget.nAngle);
						}
						if(pActionValue.nUpper > 0) {
							cHero.SetActionList(4, pActionValue.nUpper, nAngle, pTarget.nAngle);
						}
						if(pActionValue.nPull > 0) {
							cHero.SetActionList(3, pActionValue.nPull, nAngle, pTarget.nAngle);
						}
						
						if(pActionValue.nBlow <= 0 && pActionValue.nKnock <= 0 && pActionValue.nUpper <= 0 && pActionValue.nPull <= 0) {
							cHero.SetActionList(1, 0, pHero.nAngle, pTarget.nAngle);
						}
					}
				}
			}
			
			// In raid maps no sprite, sound or monster damage record is produced for hits on the
			// hero.
			if(Singleton<RealTimeNetwork>.Instance.MapEntrance != 1){
				int nHeight = cHero.Get_Hero_Height(true);
				Set_DamageEffect(pTarget, pHero.ptHero, nHeight);
				HeroDamageSound(pTarget);
				cMonster.SetDamage(pMon,pTarget,0);
			}
		}
		else if(pTarget.nTarget == 6) {		// 타겟이 배틀캐릭터일 경우
			BattleTarget_Damage(pTarget);
		}
		else if(pTarget.nTarget == 5) {
			MonsterTarget_Damage(pTarget);
		}
	}
	/// <summary>
	/// Handles a battle character's hit on the hero, a summon or a monster, using the character's
	/// class damage type and stats. Attack and defence class totals are passed where both sides
	/// have them.
	/// </summary>
	public void BattleAttack_Damage(CTargetInfo pTarget) {
		CBattleObj pBattle = cBattleChar.m_pBattle[pTarget.nAttackerIndex];
		CHeroObj   pHero   = cHero.m_pHero;
		
		if(!pBattle.bLive || pBattle.nAction == 3) {
			return;
		}
		
		if(!pHero.bLive || pHero.nAction == 3) {
			return;
		}
		
		CCharInfo pCharInfo = pBattle.pCharInfo;
		CActionValue pActionValue = pTarget.pActionValue;

		int nSkillNo    = pTarget.pAttackInfo.nSkillNo;
		int nSkillLevel = pTarget.pAttackInfo.nSkillLevel;
		int nHeroLevel  = pSlotInfo.prLevel.GetValue();
		int nHeroClass  = pSlotInfo.nClass;
		

		int nLevel  = pCharInfo.nLevel;
		
		pTarget.nDmgType = cAbilityManager.GetClassAbilityType(pCharInfo.nClass);
		int nAttack = cBattleManager.GetBattleAbilityValue(pBattle, pTarget.nDmgType);
		int nAttCri = cBattleManager.GetBattleAbilityValue(pBattle, 4);
		int nAttHit = cBattleManager.GetBattleAbilityValue(pBattle, 6);
		
		int nBattleAtkTotalClass = cCharInfoManager.GetAtkClassValue(pBattle.pCharInfo);

		if(pTarget.nTarget == 1) {	// 타겟이 히어로일 경우
			int nDef	    = cHeroAbilityManager.GetHeroAbilityValue(3);
			int nDod	    = cHeroAbilityManager.GetHeroAbilityValue(5);
			int nHeroDefTotalClass = cHeroAbilityManager.GetDefClassValue();
			
			// The attacker's defence ignore comes from its own char info and uses the same
			// per-mille scale: 1000 - 250 leaves 75% of the hero's defence.
			int nDefIgnoreValue = cCharInfoManager.GetDefIgnore(pBattle.pCharInfo);
			nDef = (int)nDef * (1000 - nDefIgnoreValue) / 1000;
			
			Damage_Calcu(pTarget, 
						nLevel, nAttack, nAttCri, nAttHit, 
						nHeroLevel, nDef, nDod, nBattleAtkTotalClass, nHeroDefTotalClass);
			
			if(pHero.nAllImmuneFrame > 0) {
				pTarget.nKind = Define.TARGET_DAMAGE_DOD;
				pTarget.nDamage = 0;
			}
			else {
				if(!cHeroAbilityManager.isAllImmune()) {
					cHeroAbilityManager.HeroHPChange(-pTarget.nDamage);
				}
			}
			
			int nAngle = Util.Get_CalcuAngle(pHero.ptHero, pBattle.ptBattle, pHero.nAngle);
			Protect pCurHP = pHero.prCurHP;
			if(pCurHP.GetValue() <= 0) {
				pCurHP.SetValue(0);
				cHero.SetActionList(Define.ACTIONLIST_KIND_DIE, 0, nAngle, pTarget.nAngle);
				cAutoAttack.AutoAttack_Reset();
			}
			else if(pTarget.nDamage > 0) {
				for(int i=0; i<12; i++) {
					cCharSummon.Summon_SetTarget(1, i, 6, pTarget.nAttackerIndex);
					cCharSummon.Summon_SetTarget(2, i, 1, 0);
				}
				
				// A surviving hero hit by a battle character has its auto-attack target reset from
				// this pTarget before the reaction and skill buff are applied.
				cAutoAttack.AutoAttackTarget_Init(pTarget);
				
				if(pHero.pFrameInfo.pCasting.nCastingState == 2) {  // 시전시 경직 안당하게..
				} else if(pActionValue.nBlow > 0) {
					cHero.SetActionList(5, pActionValue.nBlow, nAngle, pTarget.nAngle);
				}
				else if(pActionValue.nKnock > 0 ) {
					cHero.SetActionList(2, pActionValue.nKnock, nAngle, pTarget.nAngle);
				}
				else if(pActionValue.nUpper > 0 ){
					cHero.SetActionList(4, pActionValue.nUpper, nAngle, pTarget.nAngle);
				}
				else if(pActionValue.nPull > 0 ) {
					cHero.SetActionList(3, pActionValue.nPull, nAngle, pTarget.nAngle);
				}
				else {
					pActionValue = pBattle.pSpr.pSprAni[pBattle.nAniNo].pActionValue[pBattle.pFrameInfo.nAniFrame];
					if(pActionValue.nBlow > 0) {
						cHero.SetActionList(5, pActionValue.nBlow, nAngle, pTarget.nAngle);
					}
					if(pActionValue.nKnock > 0) {
						cHero.SetActionList(2, pActionValue.nKnock, nAngle, pTarget.nAngle);
					}
					if(pActionValue.nUpper > 0) {
						cHero.SetActionList(4, pActionValue.nUpper, nAngle, pTarget.nAngle);
					}
					if(pActionValue.nPull > 0) {
						cHero.SetActionList(3, pActionValue.nPull, nAngle, pTarget.nAngle);
					}
					
					if(pActionValue.nBlow <= 0 && pActionValue.nKnock <= 0 && pActionValue.nUpper <= 0 && pActionValue.nPull <= 0) {
						cHero.SetActionList(1, 0, nAngle, pTarget.nAngle);
					}
				}
				cHero.Hero_SetSkillBuff(1, nSkillNo, nSkillLevel);
			}
			
			if(nSkillNo == (int)ESkillNo.ESN_ATTACK_NURA && nSkillLevel > 0) {
				cMap.Set_Effect(GameGlobal.m_pCommonSpr, (int)ESelEffectCode.ESEC_EFFECT3, (int)ECommonSprIndex.ECSI_FAIL, pHero.ptHero);
			}
			
			int nHeight = cHero.Get_Hero_Height(true);
			Set_DamageEffect(pTarget, pHero.ptHero, nHeight);
			HeroDamageSound(pTarget);
		}
		else if(pTarget.nTarget == 4) {	// 타겟이 소환수일 경우
			CSummonObj pTargetSummon = cCharSummon.m_pSummon[pTarget.nTargetIndex];
			if(!pTargetSummon.bLive || pTargetSummon.nAction == 3) {
				return;
			}
			
			Damage_Calcu(pTarget, 
						nLevel, nAttack, nAttCri, nAttHit, 
						pTargetSummon.nLevel, pTargetSummon.nDef, pTargetSummon.nDod);
			
			pTargetSummon.nCurHP -= pTarget.nDamage;
			if(pTargetSummon.nCurHP <= 0) {
				// A summon killed here goes through Summon_Die without first clamping its HP to 0.
				cCharSummon.Summon_Die(pTargetSummon);
			}
			else if(pTarget.nDamage > 0) {
				for(int i=0; i<12; i++) {
					cCharSummon.Summon_SetTarget(1, i, 6, pTarget.nAttackerIndex);
					cCharSummon.Summon_SetTarget(2, i, 1, 0);
				}
			}
			
			if(nSkillNo == (int)ESkillNo.ESN_ATTACK_NURA && nSkillLevel > 0) {
				cMap.Set_Effect(GameGlobal.m_pCommonSpr, (int)ESelEffectCode.ESEC_EFFECT3, (int)ECommonSprIndex.ECSI_FAIL, pTargetSummon.ptSummon);
			}
			
			Set_DamageEffect(pTarget, pTargetSummon.ptSummon, pTargetSummon.nHeight);
		}
		else if(pTarget.nTarget == 5) {	// 타겟이 몬스터일 경우
			CMonObj pTargetMon = cMonster.m_pMon[pTarget.nTargetIndex];
			// This check passes the attacker's team kind, unlike the attacker-code check in
			// MonsterTarget_Damage.
			if(!cMonster.MonTargetCheck(pTargetMon, pBattle.pCharInfo.nTeamKind)) { 
				return; 
			}
			
			int nOtherLevel = cMonster.GetMonLevel(pTargetMon.nCode);
			int nOtherDef = cMonster.GetAbilityValue(pTargetMon, 3);
			int nOtherDod = cMonster.GetAbilityValue(pTargetMon, 5);
			
			int nMonAngle = Util.Get_CalcuAngle(pTargetMon.ptMon, pBattle.ptBattle, pTargetMon.nAngle);
			
			Damage_Calcu(pTarget, 
						nLevel, nAttack, nAttCri, nAttHit, 
						nOtherLevel, nOtherDef, nOtherDod, nBattleAtkTotalClass);
			
			
			// Damage is credited to the battle character before the raid check, so the total still
			// grows in raid maps where local HP is not reduced.
			cMonster.SetTotalDamage(pTargetMon, Define.TARGET_BATTLECHAR, pTarget.nAttackerIndex, pTarget.nDamage);
			if(Singleton<RealTimeNetwork>.Instance.MapEntrance != 1){
				pTargetMon.nCurHP -= pTarget.nDamage;
			}
			
			if(pTargetMon.nCurHP <= 0) {
				Monster_Die_Setting(pTarget, pTarget.nTargetIndex, nMonAngle, pTarget.nAngle);
			}
			else if(pTarget.nDamage > 0) {
				for(int i=0; i<12; i++) {
					cCharSummon.Summon_SetTarget(2, i, 5, pTarget.nTargetIndex);
				}
			}
			
			if(nSkillNo == (int)ESkillNo.ESN_ATTACK_NURA && nSkillLevel > 0) {
				cMap.Set_Effect(GameGlobal.m_pCommonSpr, (int)ESelEffectCode.ESEC_EFFECT3, (int)ECommonSprIndex.ECSI_FAIL, pTargetMon.ptMon);
			}
			
			Set_DamageEffect(pTarget, pTargetMon.ptMon, pTargetMon.nHeight);
		}
	}
	
	/// <summary>
	/// Entry point for a resolved hit, chosen by attacker code and then by target kind. Attacker
	/// codes not listed here, mercenaries with a non-hero owner, and battle characters of any team
	/// other than 1 or 2 do nothing.
	/// </summary>
	public void Setting_Damage(CTargetInfo pTarget) {
		if(pTarget.nAttacker == 1 || pTarget.nAttacker == 3) {	// 히어로나 펫이 공격시
			/* 펫 타입 대상 */
			if(pTarget.nTarget == Define.TARGET_PET) {		// 펫이 대상인 경우
				// Pet slots are grouped in eights, so attacker 3 and target 10 fall in groups 0
				// and 1 and the hit is damage, while targets 0 to 7 would be healed.
				int nAtt = pTarget.nAttackerIndex / 8;
				int nTarget = pTarget.nTargetIndex / 8;
				if (nAtt == nTarget) {
					PetTarget_Heal(pTarget);
				}
				else {
					PetTarget_Damage(pTarget);
					HeroAttackSound(pTarget, (int)ESoundCode.ESC_PET_ATTACK1);
				}
			}
			else if(pTarget.nTarget == Define.TARGET_MONSTER) {		// 몬스터가 대상인 경우
				MonsterTarget_Damage(pTarget);
				HeroAttackSound(pTarget, (int)ESoundCode.ESC_PET_ATTACK1);
			}
			else if(pTarget.nTarget == Define.TARGET_BATTLECHAR) {	// 배틀캐릭터가 대상인 경우
				BattleTarget_Damage(pTarget);
				// Hits on battle characters pass sound -1, so the crit vibrate still happens but
				// the sound call gets that code.
				HeroAttackSound(pTarget, -1);
			}
			else if(pTarget.nTarget == Define.TARGET_SUMMON) {
				SummonTarget_Damage(pTarget);
				HeroAttackSound(pTarget, (int)ESoundCode.ESC_PET_ATTACK1);
			}
			else {
				AllyTarget_Buff(pTarget);
			}
		}
		else if(pTarget.nAttacker == 2) {	// 용병이 공격시
			int nType = cMerce.m_pMerce[pTarget.nAttackerIndex].nOwnerType;
			if(nType == Define.TARGET_HERO) {
				if(pTarget.nTarget == Define.TARGET_MONSTER) {		// 몬스터가 대상인 경우
					MonsterTarget_Damage(pTarget);
				}
				else {
					AllyTarget_Buff(pTarget);
				}
			}
		}
		else if(pTarget.nAttacker == 4) {	// 소환수가 공격시
			COwnerInfo pInfo = cCharSummon.GetOwnerInfo(pTarget.nAttackerIndex);
			if(pInfo.nOwnerType == Define.TARGET_HERO) {
				if(pTarget.nTarget == Define.TARGET_MONSTER) {		// 몬스터가 대상인 경우
					MonsterTarget_Damage(pTarget);
				}
				else if(pTarget.nTarget == Define.TARGET_BATTLECHAR) {		// 배틀캐릭터가 대상인 경우
					BattleTarget_Damage(pTarget);
				}
				else if(pTarget.nTarget == Define.TARGET_SUMMON) {
					SummonTarget_Damage(pTarget);
				}
				else {
					AllyTarget_Buff(pTarget);
				}
			}
			else {
				// Summons not owned by the hero go through SummonAttack_Damage for every target
				// kind.
				SummonAttack_Damage(pTarget);
			}
		}
		else if(pTarget.nAttacker == 5) {	// 몬스터가 공격시
			MonsterAttack_Damage(pTarget);
		}
		else if(pTarget.nAttacker == 6) {	// 배틀캐릭터가 공격시
			CCharInfo pInfo = cBattleChar.m_pBattle[pTarget.nAttackerIndex].pCharInfo;
			// Team 1 characters damage only monsters and otherwise buff the hero; team 2
			// characters buff themselves when targeting a battle character and otherwise attack.
			if(pInfo.nTeamKind == 1) {
				if(pTarget.nTarget == Define.TARGET_MONSTER) {		// 몬스터가 대상인 경우
					BattleAttack_Damage(pTarget);
				}
				else {
					AllyTarget_Buff(pTarget);
				}
			}
			else if(pInfo.nTeamKind == 2) {
				if(pTarget.nTarget == Define.TARGET_BATTLECHAR) {		// 배틀캐릭터가 대상인 경우
					EnemyTarget_Buff(pTarget);
				}
				else {
					BattleAttack_Damage(pTarget);
				}
			}
		}
	}
	/// <summary>
	/// A critical also vibrates; the given sound plays for normal and critical hits only, so
	/// misses, blocks and heals are silent.
	/// </summary>
	private void HeroAttackSound(CTargetInfo pTarget, int nSound) {
		if(pTarget.nKind == Define.TARGET_DAMAGE_CRI) {
			cSound.SetVibrate();
		}
		
		if(pTarget.nKind == Define.TARGET_DAMAGE_NORMAL || pTarget.nKind == Define.TARGET_DAMAGE_CRI) {
			cSound.Sound_Play(nSound, true);
		}
	}
	
	private void HeroDamageSound(CTargetInfo pTarget) {
		if(pTarget.nKind == Define.TARGET_DAMAGE_NORMAL || pTarget.nKind == Define.TARGET_DAMAGE_CRI) {
			// 듀얼모드 또는 PK모드이면 0,1번 출력한다
			if(cGameInfoManager.m_nGameMode == (int)EGameMode.EGM_DUELMODE || cGameInfoManager.m_nGameMode == (int)EGameMode.EGM_PKMODE) {
				cSound.Sound_Play((int)ESoundCode.ESC_DAMAGE1 + Util.Rand(0,1), true);
			}
			else {
				// Outside duel and PK modes the two damage sounds are offset by character class in
				// pairs: classes 1 to 3 add 0, classes 4 to 6 add 2, and class 7 adds 4.
				cSound.Sound_Play((int)ESoundCode.ESC_DAMAGE1 + Util.Rand(0,1) + (((pSlotInfo.nClass -1) / 3) << 1) , true);
			}
		}
	}

	/// <summary>
	/// Takes the first free slot in the map's effect pool and stops there; when all
	/// MAX_EFFECT_COUNT slots are busy the effect is dropped. The effect is placed half the height
	/// above pt, and its frame count comes from the chosen animation.
	/// </summary>
	public void Set_AttackEffect(int nAniNo, CPoint pt, int nHeight) {
		int i=0;
		for(;i<Define.MAX_EFFECT_COUNT;i++){
			CEffect pEffect = cMap.m_pEffect[i];
			if(pEffect.bEffect) {
				continue;
			}

			pEffect.pSpr 		= GameGlobal.m_pCommonSpr;
			pEffect.nCode 		= 0;
			pEffect.nIndex 		= -1;
			pEffect.nLayer 		= Define.EFFECT_LAYER_OBJECT_FRONT;

			Util.SetPoint(pEffect.ptPos, pt.x, pt.y - ((int)nHeight >> 1));
			Util.SetPoint(pEffect.ptMove, 0, 0);
			pEffect.nAniNo 		= nAniNo;
			pEffect.nAniCnt 	= pEffect.pSpr.pSprAni[pEffect.nAniNo].nCnt;
			Util.FrameInfo_Init(pEffect.pFrameInfo);
			pEffect.bEffect		= true;
			break;
		}
	}
	/// <summary>
	/// Shakes the map, spawns hit particles for normal and critical kinds, adds animation 21 or 22
	/// and a zoom reset on a critical, and always finishes with a direction sprite chosen from the
	/// attack angle.
	/// </summary>
	public void Set_HeroAttackEffect(int nKind, CPoint pt, int nHeight, int nAngle) {

       cMap.SetMapShake(6, 0);

		if(nKind == Define.TARGET_DAMAGE_NORMAL || nKind == Define.TARGET_DAMAGE_CRI) {
			cParticle.SetParticle(Particle.PARTICLE_KIND_ATTACK
					, 4
					, (int)EParticleCode.EPC_EFFECT
					, GameGlobal.m_pCommonSpr, Define.EFFECT_ANINO_ATTACK_PARTICLE
					, pt, nHeight);
		}

		if(nKind == Define.TARGET_DAMAGE_CRI) {
			Set_AttackEffect(21 + Util.Rand(0, 1), pt, nHeight);
			cMap.Set_MapZoomState(Define.MAPZOOM_STATE_NORMAL);
		}
		Set_AttackEffect((int)ECommonSprIndex.ECSI_FACTORY1 + Util.Get_AngleToDir(nAngle), pt, nHeight);
	}
	/// <summary>
	/// A miss shows only the miss sprite and returns. Critical and normal hits get a random hit
	/// sprite, plus the hero effects for a hero hitting a monster or for any pet target. Other
	/// kinds (heals, blocks, plain buffs) get no sprite. A number appears two thirds of the height
	/// above pt whenever damage is positive.
	/// </summary>
	public void Set_DamageEffect(CTargetInfo pTarget, CPoint pt, int nHeight) {
		if(pTarget.nKind == Define.TARGET_DAMAGE_DOD) {
			Set_MissEffect(pt, nHeight);
			return;
		}

		int nAniNo;
		if(pTarget.nKind == Define.TARGET_DAMAGE_CRI) {
			nAniNo = Util.Rand((int)ECommonSprIndex.ECSI_EFFECT3, (int)ECommonSprIndex.ECSI_EFFECT4);
			Set_AttackEffect(nAniNo, pt, nHeight);
			if((pTarget.nAttacker == 1 && pTarget.nTarget == Define.TARGET_MONSTER) || pTarget.nTarget == Define.TARGET_PET) {
				Set_HeroAttackEffect(pTarget.nKind, pt, nHeight, pTarget.nAngle);
			}
		}
		else if(pTarget.nKind == Define.TARGET_DAMAGE_NORMAL) {
			nAniNo = Util.Rand(0, 5);
			Set_AttackEffect(nAniNo, pt, nHeight);
			if((pTarget.nAttacker == 1 && pTarget.nTarget == Define.TARGET_MONSTER) || pTarget.nTarget == Define.TARGET_PET) {
				Set_HeroAttackEffect(pTarget.nKind, pt, nHeight, pTarget.nAngle);
			}
		}

		if(pTarget.nDamage > 0) {
			cDamage.Set_Damage(pTarget, pt.x, pt.y - ((int)nHeight << 1) / 3);
		}
	}
	
	/// <summary>
	/// Uses the same first-free-slot search as Set_AttackEffect but draws the miss animation from
	/// the war sprite; it is dropped when the pool is full.
	/// </summary>
	public void Set_MissEffect(CPoint pt, int nHeight) {
		for(int i=0;i<Define.MAX_EFFECT_COUNT;i++){
			CEffect pEffect = cMap.m_pEffect[i];
			if(pEffect.bEffect) {
				continue;
			}

			pEffect.pSpr 		= GameGlobal.m_pWarSpr;
			pEffect.nCode 		= 0;
			pEffect.nIndex 		= -1;
			pEffect.nLayer 		= Define.EFFECT_LAYER_OBJECT_FRONT;
			
			Util.SetPoint(pEffect.ptPos, pt.x, pt.y - ((int)nHeight >> 1));
			Util.SetPoint(pEffect.ptMove, 0, 0);
			pEffect.nAniNo 		= Damage.WAR_ANINO_MISS;
			pEffect.nAniCnt 	= pEffect.pSpr.pSprAni[pEffect.nAniNo].nCnt;
			Util.FrameInfo_Init(pEffect.pFrameInfo);
			pEffect.bEffect		= true;
			break;
		}
	}
}
