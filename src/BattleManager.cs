/*
 * Computes a battle character's HP, MP, casting and other ability values by layering stats,
 * equipment and active skill buffs. GetBattleAbilityValue adds basic, spent and buffed stats,
 * converts the total through AbilityManager and adds equipment. It then applies the per-mille
 * ability buff from GetBuffValue. The buff helpers walk the skill table by index and read the
 * matching entry in pBattle.pSkillBuff, skipping entries with no remaining time. Initialize must
 * run first, because it caches the CharInfoManager these methods rely on.
 */
using UnityEngine;

public class BattleManager
{
    /// <summary>
    /// This stays null until Initialize runs, so methods that call through it throw a
    /// NullReferenceException before then.
    /// </summary>
    CharInfoManager cCharInfoManager;
    
    // singleton
    private static BattleManager _instance = null;
    public static BattleManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new BattleManager();
            return _instance;
        }
    }

    public void Initialize()
    {
        cCharInfoManager = CharInfoManager.Instance;
    }

    /// <summary>
    /// 전투스킬정보 초기화
    /// </summary>
    /// <param name="pBattle">캐릭터 정보</param>
    public void BattleSkillInfo_Init(CBattleObj pBattle)
    {
        cCharInfoManager.SkillInfo_Init(pBattle.pCharInfo);
        cCharInfoManager.SetSkill_Learn(pBattle.pCharInfo);
    }

    /// <summary>
    /// 전투시세팅이 필요한 값 세팅
    /// </summary>
    /// <param name="pBattle">배틀 정보</param>
    public void SetBattleCharInfo(CBattleObj pBattle)
    {
        // 어빌리티 세팅
        SetAbility(pBattle);

        // SetAbility must run first; otherwise current HP and MP would be copied from old totals.
        pBattle.pCharInfo.nCurHP = pBattle.pAbility.TotalHP;
        pBattle.pCharInfo.nCurMP = pBattle.pAbility.TotalMP;
    }

    /// <summary>
    /// 어빌리티 세팅
    /// </summary>
    /// <param name="pBattle"></param>
    public void SetAbility(CBattleObj pBattle)
    {
        CAbilityInfo cAbility = pBattle.pAbility;
        cAbility.TotalHP = GetBattleAbilityValue(pBattle, AbilityManager.ABILITY_VALUE_KIND_HP);
        cAbility.TotalMP = GetBattleAbilityValue(pBattle, AbilityManager.ABILITY_VALUE_KIND_MP);
    }

    /// <summary>
    /// 배틀인 경우에만 사용
    /// </summary>
    /// <param name="pBattle"></param>
    /// <param name="nKind"></param>
    /// <returns></returns>
    public int GetBattleAbilityValue(CBattleObj pBattle, int nKind)
    {
        CCharInfo pCharInfo = pBattle.pCharInfo;
        CSlotInfo cCurSlotInfo = GameGlobal.m_pSlotInfo;
        AbilityManager pAbilityManager = AbilityManager.Instance;

        int nLandClass = DataUtil.GetInfo(8, 0, cCurSlotInfo.nCurMap, 2);
        int nStatKind = pAbilityManager.GetStatKind(nKind);

        int nBasicStat = cCharInfoManager.GetBasicStatInfo(pCharInfo, nStatKind);           // 기본 스탯 수치
        int nPlusStat = cCharInfoManager.GetPlusStatInfo(pCharInfo, nStatKind);             // 찍은 스탯 수치
        int nBuffStat = GetBuffStatInfo(pBattle, nStatKind, nBasicStat);                     // 스탯 버프 수치
        // The stat index from GetStatKind drives all three parts, so an HP query sums the VIT
        // values.
        int nTotalStat = nBasicStat + nPlusStat + nBuffStat;                                // 토탈 스탯

        int nBaseStatValue = pAbilityManager.GetStatValue(nKind, pCharInfo.nLevel, nTotalStat, pCharInfo.nClass);		// 능력치 계산
        int nEquipValue = cCharInfoManager.GetEquipValue(pCharInfo, nKind, nBaseStatValue);                                  // 장비 수치
        int nAbilityValue = nBaseStatValue + nEquipValue;                                                                   // 모든 스텟

        // 버프에 의한 수치
        int nBuffKind = GetBuffValue(pBattle, nKind);
        // The buff sum counts per mille of the combined value: 1000 with a buff of 150 becomes
        // 1000 + 150000 / 1000 = 1150. Integer division drops fractions, so a small value with a
        // small buff may not change at all.
        nAbilityValue = nAbilityValue + (nAbilityValue * nBuffKind / 1000);

        return nAbilityValue;
    }

    /// <summary>
    /// 버프에 의한 스텟 정보
    /// </summary>
    /// <param name="pBattle"></param>
    /// <param name="nKind"></param>
    /// <param name="nBasicStat"></param>
    /// <returns></returns>
    public int GetBuffStatInfo(CBattleObj pBattle, int nKind, int nBasicStat)
    {
        // The loop indexes pSkillBuff by skill table position, so pSkillBuff needs at least as
        // many entries as the table has skills.
        int iAllSkill = DataUtil.GetCount(12, 0);
        int nBuffStat = 0;

        for (int i = 0; i < iAllSkill; i++)
        {
            CBuffInfo pBuff = pBattle.pSkillBuff[i];

            if (pBuff.nRemainTime <= 0)
                continue;

            int iSkillNo = Util.GetCode(12, 0, i);

            int nBuffKind = DataUtil.GetInfo(iSkillNo, 17);		// 몇번 째 버프인지
            int nBuffValue = DataUtil.GetInfo(iSkillNo, 19) / 10;	// 버프 계수 값
            int nBuffPercent = DataUtil.GetInfo(iSkillNo, 30) / 10;	// 비율 계수 값

            // Buff kinds 1 to 5 target stat indexes 0 to 4, and kind 6 targets every stat. Both
            // table values are divided by 10 first; a pBuff.nValue of 1 gives just the base, and
            // each step above 1 adds the percent part. Table values 50 and 20 with nValue 3 give 5
            // + 2 * 2 = 9. Kind 7 scales that sum by the basic stat per mille, so 9 with basic
            // stat 100 truncates to 0.
            if (nKind == nBuffKind - 1 || nBuffKind == 6)	// 일반 스텟 증가
                nBuffStat += (nBuffValue + (nBuffPercent * (pBuff.nValue - 1)));
            else if (nBuffKind == 7)						// % 비율로 증가
                nBuffStat += (nBuffValue + (nBuffPercent * (pBuff.nValue - 1))) * nBasicStat / 1000;
        }
        return nBuffStat;
    }

    /// <summary>
    /// 버프에 의한 능력치 정보
    /// </summary>
    /// <param name="pBattle"></param>
    /// <param name="nKind"></param>
    /// <returns></returns>
    public int GetBuffValue(CBattleObj pBattle, int nKind)
    {
        int iAllSkill = DataUtil.GetCount(12, 0);
        int nBuffKind = 0;

        for (int i = 0; i < iAllSkill; i++)
        {
            CBuffInfo pBuff = pBattle.pSkillBuff[i];

            if (pBuff.nRemainTime <= 0)
                continue;

            int iSkillNo = Util.GetCode(12, 0, i);

            int nBuffAbilityKind = DataUtil.GetInfo(iSkillNo, 17);
            int nType = DataUtil.GetInfo(iSkillNo, 18);
            int nBuffValue = DataUtil.GetInfo(iSkillNo, 19);
            int nBuffPercent = DataUtil.GetInfo(iSkillNo, 30);

            // Only buffs whose column 18 is 2 count here. Kinds 10 to 21 target ability kinds 0 to
            // 11, and kind 9 targets all three attack kinds. The two branches are exclusive, so
            // one buff adds at most once per query. The sum stays unscaled because
            // GetBattleAbilityValue reads it per mille.
            if (nType == 2)
            {
                if (nKind == (nBuffAbilityKind - 10))
                {
                    nBuffKind += nBuffValue + (nBuffPercent * (pBuff.nValue - 1));
                }
                // 공격력
                else if (nKind >= 0 && nKind <= 2 && nBuffAbilityKind == 9)
                {
                    nBuffKind += nBuffValue + (nBuffPercent * (pBuff.nValue - 1));
                }
            }
        }
        return nBuffKind;
    }

    /// <summary>
    /// 캐스팅 속도 증가
    /// </summary>
    /// <param name="pBattle"></param>
    /// <returns></returns>
    public int GetCastingIncrease(CBattleObj pBattle)
    {
        int iAllSkill = DataUtil.GetCount(12, 0);
        // This starts from the full casting ability value, which already holds stat, equipment and
        // type-2 ability buffs.
        int nValue = GetBattleAbilityValue(pBattle, AbilityManager.ABILITY_VALUE_KIND_CASTING);

        for (int i = 0; i < iAllSkill; i++)
        {
            CBuffInfo pBuff = pBattle.pSkillBuff[i];

            if (pBuff.nRemainTime <= 0)
                continue;

            int iSkillNo = Util.GetCode(12, 0, i);

            int nBuffKind = DataUtil.GetInfo(iSkillNo, 17);
            int nBuffValue = DataUtil.GetInfo(iSkillNo, 19);
            int nBuffPercent = DataUtil.GetInfo(iSkillNo, 30);

            // Any active buff of kind 19 adds a flat amount here, whatever its column 18 type: its
            // base plus nValue-scaled part, divided by 10.
            if (nBuffKind == 19)
            {
                nValue = nValue + (nBuffValue + (nBuffPercent * (pBuff.nValue - 1))) / 10;
            }
        }
        return nValue;
    }
}
