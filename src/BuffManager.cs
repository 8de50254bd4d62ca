/// <summary>
/// Holds the buff rules as a lazily created singleton: it writes CBuffInfo slots, ticks them down,
/// and reads active slots back to compute combat effects. Initialize must run first, since most
/// methods go through the Hero, BattleChar, SkillManager, CharInfoManager and HeroAbilityManager
/// references it caches. Skill buffs live in per-character pSkillBuff arrays indexed by skill
/// number. The combat queries ask SkillManager for up to five skill numbers of one buff type, skip
/// slots with no remaining time, and sum or test each skill's level-scaled value. A value of 1 in
/// the attacker or target field selects the hero; any other value selects the battle character at
/// the matching index.
/// </summary>
public class BuffManager
{
    private static BuffManager _instance = null;
    public static BuffManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BuffManager();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Buff kinds passed to SetSkillBuff; only BUFF_KIND_BUFF and BUFF_KIND_DEBUFF compute a
    /// duration there.
    /// </summary>
    public const int BUFF_KIND_BUFF = 0;
    public const int BUFF_KIND_DEBUFF = 1;
    public const int BUFF_KIND_STEALBUFF = 2;
    public const int BUFF_KIND_FUNCBUFF = 3;

    /// <summary>
    /// Indexes into the hero's pSpecialBuff array used by SetSpecialBuffInfo; SPECIAL_BUFF_COUNT is
    /// their number.
    /// </summary>
    public const int SPECIAL_BUFF_REVIVE = 0;
    public const int SPECIAL_BUFF_GUILD = 1;
    public const int SPECIAL_BUFF_COUNT = 2;

    public const int SKILL_DEBUFF_NONE = 0;
    public const int SKILL_DEBUFF_STUN = 1;
    public const int SKILL_DEBUFF_DEF_DECREASE = 2;
    public const int SKILL_DEBUFF_NOTMOVE = 3;
    public const int SKILL_DEBUFF_SLOW = 4;
    public const int SKILL_DEBUFF_BURN = 5;
    public const int SKILL_DEBUFF_POISON = 6;
    public const int SKILL_DEBUFF_SILENCE = 7;
    public const int SKILL_DEBUFF_CURSE = 8;
    public const int SKILL_DEBUFF_DARKNESS = 9;
    public const int MAX_SKILL_DEBUFF_COUNT = SKILL_DEBUFF_DARKNESS;

    /// <summary>
    /// Besides naming buff types passed to GetBuffType_SkillNo, these values also serve as column
    /// numbers in DataUtil.GetInfo reads of skill data. For example, SKILL_BUFF_HP gives a skill's
    /// buff type, and SKILL_BUFF_CASTING and SKILL_BUFF_HASTE give its base and per-level values.
    /// </summary>
    public const int SKILL_BUFF_NONE = 0;
    public const int SKILL_BUFF_STR = 1;
    public const int SKILL_BUFF_DEX = 2;
    public const int SKILL_BUFF_INT = 3;
    public const int SKILL_BUFF_VIT = 4;
    public const int SKILL_BUFF_LUK = 5;
    public const int SKILL_BUFF_ALLSTAT_VALUE = 6;
    public const int SKILL_BUFF_ALLSTAT_PERCENT = 7;
    public const int SKILL_BUFF_RANGE_INCREASE = 8;
    public const int SKILL_BUFF_ALLATTACK = 9;
    public const int SKILL_BUFF_NATTACK = 10;
    public const int SKILL_BUFF_LATTACK = 11;
    public const int SKILL_BUFF_MATTACK = 12;
    public const int SKILL_BUFF_DEF = 13;
    public const int SKILL_BUFF_CRI = 14;
    public const int SKILL_BUFF_DOD = 15;
    public const int SKILL_BUFF_HIT = 16;
    public const int SKILL_BUFF_HP = 17;
    public const int SKILL_BUFF_MP = 18;
    public const int SKILL_BUFF_CASTING = 19;
    public const int SKILL_BUFF_DEADLY = 20;
    public const int SKILL_BUFF_BOLCKING = 21;
    public const int SKILL_BUFF_DAMAGE_DECREASE = 22;
    public const int SKILL_BUFF_SUPER_ARMOR = 24;
    public const int SKILL_BUFF_HP_RECOVERY_VALUE = 25;
    public const int SKILL_BUFF_HP_RECOVERY_PERCENT = 26;
    public const int SKILL_BUFF_HP_RECOVERY_TICKVALUE = 27;
    public const int SKILL_BUFF_MP_RECOVERY_PERCENT = 28;
    public const int SKILL_BUFF_HOLY_DAMAGE = 29;
    public const int SKILL_BUFF_HASTE = 30;
    public const int SKILL_BUFF_DEBUFF_REMOVE = 31;
    public const int SKILL_BUFF_BUFF_STEAL = 32;
    public const int SKILL_BUFF_ALLIMMUNE = 33;
    public const int SKILL_BUFF_MAGICSHIELD = 34;
    public const int SKILL_BUFF_BLOODSUCKING = 35;
    public const int SKILL_BUFF_HIDING = 36;
    public const int SKILL_BUFF_SUMMONSKELETON = 37;
    public const int SKILL_BUFF_SUMMONDEVIL = 40;
    public const int SKILL_BUFF_COOLTIME_DECREASE = 41;
    public const int SKILL_BUFF_SUMMONANGEL = 42;
    public const int MAX_SKILL_BUFF_COUNT = SKILL_BUFF_SUMMONANGEL;

    public const int MAX_WEAPON_DEBUFF_COUNT = 3;
    public const int WEAPON_DEBUFF_NONE = 0;
    public const int WEAPON_DEBUFF_SILENCE = 1;
    public const int WEAPON_DEBUFF_SLOW = 2;
    public const int WEAPON_DEBUFF_STUN = 3;

    Map cMap;
    Hero cHero;
    BattleChar cBattleChar;
    CharInfoManager cCharInfoManager;
    HeroAbilityManager cHeroAbilityManager;
    SkillManager cSkillManager;
    
    /// <summary>
    /// Call this before any method that reads cHero, cBattleChar, cSkillManager or the ability
    /// managers, or those fields are still null.
    /// </summary>
    public void Initialize()
    {
        cMap = Map.Instance;
        cHero = Hero.Instance;
        cBattleChar = BattleChar.Instance;
        cCharInfoManager = CharInfoManager.Instance;
        cHeroAbilityManager = HeroAbilityManager.Instance;
        cSkillManager = SkillManager.Instance;
    }

    /// <summary>  
    /// 버프 정보 초기화
    /// </summary> 
    public void BuffInfo_Init(CBuffInfo pBuff)
    {
        // A zero code marks the slot as empty, and BuffInfo_Proc checks for that.
        pBuff.nCode = 0;
        pBuff.nValue = 0;
        pBuff.nRemainTime = 0;
    }

    public void SetBuffInfo(CBuffInfo pBuff, int nCode, int nValue, int nTime)
    {
        pBuff.nCode = nCode;
        pBuff.nValue = nValue;
        pBuff.nRemainTime = nTime;
    }

    /// <summary>  
    /// 스페셜 버프 정보 셋
    /// </summary> 
    public void SetSpecialBuffInfo(int no, int nTime)
    {
        // This reads Hero.Instance directly, so it does not depend on Initialize; no is expected
        // to be one of the SPECIAL_BUFF_* indexes.
        CBuffInfo pBuff = Hero.Instance.m_pHero.pSpecialBuff[no];

        pBuff.nCode = Util.GetCode(43, 0, no);
        pBuff.nValue = 1;
        pBuff.nRemainTime = nTime;
    }

    /// <summary>  
    /// 버프 정보를 프로세싱한다.
    /// </summary>
    public void BuffInfo_Proc(CBuffInfo pBuff)
    {
        // Empty slots are skipped, so their zero time is never pushed below zero.
        if (pBuff.nCode == 0) return;
        
        // Each call takes one unit off the time. A slot set with time 3 stays live for two calls
        // and is cleared on the third.
        if ((pBuff.nRemainTime -= 1) <= 0)
        {
            BuffInfo_Init(pBuff);
        }
    }

    /// <summary>  
    /// 스킬 제한된 버프 정보 셋
    /// </summary> 
    public void SetSkillBuff(CBuffInfo pBuff, int nBuffKind, int nSkillNo, int nSkillLevel)
    {
        int nTargetKind, nTotalTime = 0;
        int nCode = Util.GetCode(12, 0, nSkillNo);
        int nBuff = DataUtil.GetInfo(nCode, 4);

        // A stored level above the new one keeps the stronger buff. An equal or higher new level
        // overwrites the slot and refreshes its time.
        if (pBuff.nValue > nSkillLevel) return;

        if (nBuffKind == BUFF_KIND_BUFF)
        {
            // Skills whose data column 4 is 0 grant no buff.
            if (nBuff == 0) return;
            nTargetKind = DataUtil.GetInfo(nCode, SKILL_BUFF_HP);
            int nBaseTime = DataUtil.GetInfo(nCode, SKILL_BUFF_DEADLY);
            int nAddTime = DataUtil.GetInfo(nCode, SKILL_BUFF_DEBUFF_REMOVE);
            // Duration grows linearly with level: base 300 and add 30 at level 3 give 300 + 30 * 2
            // = 360.
            nTotalTime = nBaseTime + nAddTime * (nSkillLevel - 1);
            // All-immune skills go to the hero's immunity timer instead of this slot, so pBuff
            // stays untouched.
            if (nTargetKind == SKILL_BUFF_ALLIMMUNE)
            {
                cHero.SetAllImmune(nTotalTime);
                return;
            }
        }
        if (nBuffKind == BUFF_KIND_DEBUFF)
        {
            int nBaseTime = DataUtil.GetInfo(nCode, SKILL_BUFF_HIT);
            int nAddTime = DataUtil.GetInfo(nCode, SKILL_BUFF_HOLY_DAMAGE);
            // Debuffs use their own base and per-level columns with the same formula. Any other
            // kind leaves nTotalTime at 0, so its slot is written with no remaining time.
            nTotalTime = nBaseTime + nAddTime * (nSkillLevel - 1);
        }

        // The skill level is stored as nValue, which the Get methods later use as the level in
        // their level-scaled formulas.
        SetBuffInfo(pBuff, nCode, nSkillLevel, nTotalTime);
    }

    /// <summary>  
    /// 성스러운 데미지 능력치를 구한다
    /// </summary> 
    public int SetSkillHolyAttack(CTargetInfo pTarget)
    {
        int skillNo = pTarget.pAttackInfo.nSkillNo;
        int skillLevel = pTarget.pAttackInfo.nSkillLevel;
        int nSkillCode = Util.GetCode(12, 0, skillNo);
        int nSkillKind = DataUtil.GetInfo(nSkillCode, SKILL_BUFF_HP);
        int nCastingValue = DataUtil.GetInfo(nSkillCode, SKILL_BUFF_CASTING);
        int nHasteValue = DataUtil.GetInfo(nSkillCode, SKILL_BUFF_HASTE);
        // This level-scaled bonus counts only when the attacking skill's own type is holy damage.
        // For example, 50 base plus 10 per level at level 4 gives 80.
        int nSkillBuffValue = nCastingValue + nHasteValue * (skillLevel - 1);
        int nBuffAdd = GetHolyDamageBuff(pTarget);
                
        int holyAttack;
        // Active holy-damage buffs on the attacker are added in both cases.
        if (nSkillKind == SKILL_BUFF_HOLY_DAMAGE)
            holyAttack = nSkillBuffValue + nBuffAdd;
        else
            holyAttack = nBuffAdd;

        return holyAttack;
    }

    /// <summary>  
    /// 길드 버프를 체크하여 성스러운 데미지에 추가한다
    /// </summary> 
    public int GetHolyDamageBuff(CTargetInfo pTarget)
    {
        CBuffInfo pBuff;

        int nTotalCasting = 0;
        int[] skillNo = cSkillManager.GetBuffType_SkillNo(SKILL_BUFF_HOLY_DAMAGE);

        // The list is read as at most five skill numbers and ends at the first negative entry.
        for (int i = 0; i < 5; i++)
        {
            if (skillNo[i] < 0) break;
            // The attacker's buffs are read here, since holy damage is added to the hit being
            // dealt.
            if (pTarget.nAttacker ==1)
                pBuff = cHero.m_pHero.pSkillBuff[skillNo[i]];
            else
                pBuff = cBattleChar.m_pBattle[pTarget.nAttackerIndex].pSkillBuff[skillNo[i]];

            if (pBuff.nRemainTime <= 0) continue;
            int nBuffCode = Util.GetCode(12, 0, skillNo[i]);
            int nCasting = DataUtil.GetInfo(nBuffCode, SKILL_BUFF_CASTING);
            int nHaste = DataUtil.GetInfo(nBuffCode, SKILL_BUFF_HASTE);
            // Each active buff adds its base plus per-level value, taking the level from the
            // slot's nValue.
            nTotalCasting = nTotalCasting + nCasting + nHaste * (pBuff.nValue - 1);
        }
        
        return nTotalCasting;
    }

    /// <summary>  
    /// 방어할것인지 판단한다
    /// </summary> 
    public bool GetBlockingBuff(CTargetInfo pTarget)
    {
        CBuffInfo pBuff;
        // One roll is shared by all blocking buffs, so the largest buff point decides. A buff
        // point of 150 blocks whenever the roll falls below 150.
        int nRand = Util.Rand(0, 1000 - 1);

        int[] skillNo = cSkillManager.GetBuffType_SkillNo(SKILL_BUFF_BOLCKING);

        for (int i = 0; i < 5; i++)
        {
            if (skillNo[i] < 0) break;
            // Blocking is checked on the target's buffs, not the attacker's.
            if (pTarget.nTarget == 1)
                pBuff = cHero.m_pHero.pSkillBuff[skillNo[i]];
            else
                pBuff = cBattleChar.m_pBattle[pTarget.nTargetIndex].pSkillBuff[skillNo[i]];

            if (pBuff.nRemainTime <= 0) continue;
            int nCode = Util.GetCode(12, 0, skillNo[i]);
            int nCasting = DataUtil.GetInfo(nCode, SKILL_BUFF_CASTING);
            int nHaste = DataUtil.GetInfo(nCode, SKILL_BUFF_HASTE);
            int nBuffPoint = nCasting + nHaste * (pBuff.nValue - 1);

            if (nBuffPoint > nRand) return true;
        }
        
        return false;
    }

    /// <summary>  
    /// 뱀파이어 흡혈을 체크하여 올릴 생명력을 구한다
    /// </summary> 
    public int GetBloodSuckingBuff(CTargetInfo pTarget)
    {
        int nTotalRate = 0;
        CBuffInfo[] pBuff;

        int[] skillNo = cSkillManager.GetBuffType_SkillNo(SKILL_BUFF_BLOODSUCKING);

        // The starting rate comes from the attacker's weapon special 52, and buff rates are added
        // on top.
        if (pTarget.nAttacker == 1)
        {
            CHeroObj pAttacker = cHero.m_pHero;
            pBuff = pAttacker.pSkillBuff;
            nTotalRate = cHeroAbilityManager.Get_WeaponSpecial(52, true);
        }
        else
        {
            CBattleObj pAttacker = cBattleChar.m_pBattle[pTarget.nAttackerIndex];
            pBuff = pAttacker.pSkillBuff;
            nTotalRate = cCharInfoManager.Get_WeaponSpecial(pAttacker.pCharInfo, 52, true);
        }

        for (int i = 0; i < 5; i++)
        {
            if (skillNo[i] < 0) break;
            CBuffInfo pAttackerBuff = pBuff[skillNo[i]];

            if (pAttackerBuff.nRemainTime <= 0) continue;
            int nCode = Util.GetCode(12, 0, skillNo[i]);
            int nCasting = DataUtil.GetInfo(nCode, SKILL_BUFF_CASTING);
            int nHasteRate = DataUtil.GetInfo(nCode, SKILL_BUFF_HASTE);
            nTotalRate = nTotalRate + nCasting + nHasteRate * (pAttackerBuff.nValue - 1);
        }

        // Rates are per mille: 500 damage with a total rate of 30 returns 500 * 30 / 1000 = 15,
        // and integer division drops any remainder.
        return pTarget.nDamage * nTotalRate / 1000;
    }

    /// <summary>  
    /// 버프 회복 스킬 정보 셋
    /// </summary> 
    public int SetSkillBuffHeal(int nTarget, int nTargetIndex, CAttackInfo pAttackInfo)
    {
        CBuffInfo pBuff;
        int nBaseHeal = 0;

        int[] skillNo = cSkillManager.GetBuffType_SkillNo(SKILL_BUFF_HP_RECOVERY_TICKVALUE);

        for (int i = 0; i < 5; i++)
        {
            if (skillNo[i] < 0) break;
            if (nTarget == 1)
                pBuff = cHero.m_pHero.pSkillBuff[skillNo[i]];
            else
                pBuff = cBattleChar.m_pBattle[nTargetIndex].pSkillBuff[skillNo[i]];

            // Heals only on ticks where the remaining time is a positive multiple of 90, such as
            // 270, 180 and 90.
            if (pBuff.nRemainTime <=0 || pBuff.nRemainTime % 90 != 0) continue;

            int nCode = Util.GetCode(12, 0, skillNo[i]);
            // Both columns are divided by 10 before scaling, so 55 becomes 5.
            int nCasting = DataUtil.GetInfo(nCode, SKILL_BUFF_CASTING) / 10; // 초당을 계산한다 0.1단위
            int nHasteRate = DataUtil.GetInfo(nCode, SKILL_BUFF_HASTE) / 10;
            // Each matching buff replaces the result rather than adding to it, so the last
            // matching buff in the list sets both the heal and the attack info.
            nBaseHeal = nCasting + nHasteRate * (pBuff.nValue - 1);

            // pAttackInfo is reset and filled with the healing skill's number and level. It is
            // left unchanged when no buff heals on this tick.
            Util.AttackInfo_Init(pAttackInfo);

            pAttackInfo.nSkillNo = skillNo[i];
            pAttackInfo.nSkillLevel = pBuff.nValue;
        }

        return nBaseHeal;
    }

    /// <summary>  
    /// 매직 실드를 판단하여 피해량 흡수값을 구한다
    /// </summary> 
    public int GetMagicShieldBuff(CTargetInfo pTarget)
    {
        CBuffInfo pBuff;

        int nTotalValue = 0;
        int[] skillNo = cSkillManager.GetBuffType_SkillNo(SKILL_BUFF_MAGICSHIELD);

        for (int i = 0; i < 5; i++)
        {
            if (skillNo[i] < 0) break;
            if (pTarget.nTarget == 1)
                pBuff = cHero.m_pHero.pSkillBuff[skillNo[i]];
            else
                pBuff = cBattleChar.m_pBattle[pTarget.nTargetIndex].pSkillBuff[skillNo[i]];

            if (pBuff.nRemainTime <= 0) continue;
            int nCode = Util.GetCode(12, 0, skillNo[i]);
            int nCasting = DataUtil.GetInfo(nCode, SKILL_BUFF_CASTING);
            int nHaste = DataUtil.GetInfo(nCode, SKILL_BUFF_HASTE);
            int nBuffValue = nCasting + nHaste * (pBuff.nValue - 1);
            
            // The absorbed amount is per mille of the incoming damage: 400 damage with a buff
            // value of 250 gives 100. Each active buff recomputes the result from the full damage.
            nTotalValue = pTarget.nDamage * nBuffValue / 1000;
        }

        return nTotalValue;
    }

    /// <summary>  
    /// 펑션 버프 정보 체크
    /// </summary> 
    public bool SetFuncBuff_Check(CBuffInfo[] pBuff, int nCode)
    {
        // Column SKILL_BUFF_STR holds the function kind and SKILL_BUFF_DEX its value. Kinds 5, 8
        // and 9 map to slots 0, 1 and 2, and any other kind returns false.
        int nKind = DataUtil.GetInfo(nCode, SKILL_BUFF_STR);
        int nValue = DataUtil.GetInfo(nCode, SKILL_BUFF_DEX);

        if (nKind == 5)
        {
            if (nValue >= pBuff[0].nValue) return true;
        }
        else if (nKind == 8)
        {
            if (nValue >= pBuff[1].nValue) return true;
        }
        else if (nKind == 9)
        {
            if (nValue >= pBuff[2].nValue) return true;
        }

        return false;
    }

    /// <summary>  
    /// 펑션 버프 정보 셋 
    /// </summary> 
    public bool SetFuncBuff(CBuffInfo[] pBuff, int nCode)
    {
        // Uses the same kind-to-slot mapping as SetFuncBuff_Check. A stored value higher than the
        // new one leaves the slot unchanged.
        int nKind = DataUtil.GetInfo(nCode, SKILL_BUFF_STR);
        int nValue = DataUtil.GetInfo(nCode, SKILL_BUFF_DEX);

        if (nKind == 5)
        {
            CBuffInfo pSlot = pBuff[0];
            if (nValue >= pSlot.nValue)
            {
                // 30 * 600 gives 18000 time units for the ten minutes named in the existing
                // comment.
                SetBuffInfo(pSlot, nCode, nValue, 30 * 600);   //시간 : 초 10분(600)
                return true;
            }
        }
        else if (nKind == 8)
        {
            CBuffInfo pSlot = pBuff[1];
            if (nValue >= pSlot.nValue)
            {
                SetBuffInfo(pSlot, nCode, nValue, 30 * 600);   //시간 : 초 10분(600)
                return true;
            }
        }
        else if (nKind == 9)
        {
            CBuffInfo pSlot = pBuff[2];
            if (nValue >= pSlot.nValue)
            {
                SetBuffInfo(pSlot, nCode, nValue, 30 * 600);   //시간 : 초 10분(600)
                return true;
            }
        }

        return true;
    }

    /// <summary>  
    /// 펑션 버프에 의한 해당값을 구한다.
    /// </summary> 
    public int GetFuncAbilityValue(int nKind)
    {
        int nBuffValue = 0;

        // Kinds 0 to 3 scale slot 0's value by 10, and kinds 4 and 5 scale it by 100, so value 3
        // gives 30 or 300. Any other kind, or an expired slot, gives 0.
        if(nKind >=0 && nKind <= 3) //STAT_INVEST_COUNT
        {
            CBuffInfo pBuff = cHero.m_pHero.pFuncBuff[0];
            if (pBuff.nRemainTime > 0)
                nBuffValue = pBuff.nValue * 10;
        }
        else if(nKind == 4 || nKind == 5) //GUILD_EVENT_TRIALS, GUILD_EVENT_ALLEVENTS
        {
            CBuffInfo pBuff = cHero.m_pHero.pFuncBuff[0];
            if (pBuff.nRemainTime > 0)
                nBuffValue = pBuff.nValue * 100;
        }

        return nBuffValue;
    }

    /// <summary>  
    /// 펑션 버프의 수치를 가지고 온다.
    /// </summary> 
    public int GetFuncBuffValue(int nKind)
    {
        int nBuffValue = 0;
        // nKind indexes pFuncBuff directly, so it must be a valid slot index; an expired slot
        // yields 0.
        CBuffInfo pBuff = cHero.m_pHero.pFuncBuff[nKind];
        if (pBuff.nRemainTime > 0)
            nBuffValue = pBuff.nValue * 10;

        return nBuffValue;
    }

    /// <summary>  
    /// 무기 디버프 정보를 초기화 한다.
    /// </summary> 
    public void WeaponDeBuffInfo_Init(CWeaponBuffInfo pWeaponBuffInfo)
    {
        // Weapon debuff slots carry no code, so remaining time alone marks them as active.
        pWeaponBuffInfo.nValue = 0;
        pWeaponBuffInfo.nRemainTime = 0;
    }

    /// <summary>  
    /// 무기 디버프 정보를 프로세싱한다.
    /// </summary>
    public void WeaponDeBuffInfo_Proc(CWeaponBuffInfo pWeaponBuffInfo)
    {
        // The guard here is on remaining time rather than a code, and the slot is cleared on the
        // call that brings its time to 0.
        if (pWeaponBuffInfo.nRemainTime <= 0) return;	// 지속시간이 끝나 있는 경우

        if ((pWeaponBuffInfo.nRemainTime -= 1) <= 0)
        {
            WeaponDeBuffInfo_Init(pWeaponBuffInfo);
        }
    }
}
