/*
 * Holds the stat and ability-kind constants and turns a total stat value into an ability value.
 * GetStatKind picks the stat that drives each ability kind. GetStatValue then multiplies that stat
 * by fixed factors or by per-class factors read through DataUtil. BattleManager chains these two
 * calls when it builds battle values. GetClassAbilityType and GetCostumeValue are separate
 * lookups, and the lazily created instance keeps no state of its own.
 */
using UnityEngine;

public class AbilityManager
{
    // 스텟 종류
    public const int STAT_KIND_NONE = -1;
    /// <summary>
    /// Stat indexes 0 to 4 are what GetStatKind returns and what BattleManager passes on as the
    /// stat index; GetStatKind never returns NONE.
    /// </summary>
    public const int STAT_KIND_STR = 0;
    public const int STAT_KIND_DEX = 1;
    public const int STAT_KIND_INT = 2;
    public const int STAT_KIND_VIT = 3;
    public const int STAT_KIND_LUK = 4;

    // 능력치 종류
    public const int ABILITY_VALUE_KIND_NONE = -1;
    /// <summary>
    /// GetBuffValue compares a buff's kind minus 10 against these values, so buff kinds 10 to 21
    /// address ability kinds 0 to 11.
    /// </summary>
    public const int ABILITY_VALUE_KIND_NATTACK = 0;		// 근거리 물리 공격력
    public const int ABILITY_VALUE_KIND_LATTACK = 1;		// 원거리 물리 공격력
    public const int ABILITY_VALUE_KIND_MATTACK = 2;		// 마법 공격력
    public const int ABILITY_VALUE_KIND_DEF = 3;			// 방어력
    public const int ABILITY_VALUE_KIND_CRI = 4;			// 치명타
    public const int ABILITY_VALUE_KIND_DOD = 5;			// 회피
    public const int ABILITY_VALUE_KIND_HIT = 6;			// 명중
    public const int ABILITY_VALUE_KIND_HP = 7;			// HP
    public const int ABILITY_VALUE_KIND_MP = 8;			// MP
    public const int ABILITY_VALUE_KIND_CASTING = 9;		// 캐스팅 속도
    public const int ABILITY_VALUE_KIND_MOVESPEED = 10;	// 이동속도
    public const int ABILITY_VALUE_KIND_PIERCE = 11;		// 방어 관통

    public const int ABILITY_VALUE_KIND_COUNT = 11;

    public static readonly string[] STRING_ABILITY = {
        "UI_TEXT_34",	// ATTACK
        "UI_TEXT_36",	// DEF
        "UI_TEXT_38",	// CRI
        "UI_TEXT_39",	// DOD
        "UI_TEXT_40",	// HIT
        "UI_TEXT_41",	// HP
        "UI_TEXT_35",	// MATTACK
        "UI_TEXT_26",	// MP
        "UI_TEXT_27",	// CAST
        "UI_TEXT_37",	// SPEED
        "UI_TEXT_113",	// 관통
        "UI_TEXT_666",	// 방어력 무시
    };

    public static readonly string[] STRING_ABILITY_WING = {
        "UI_TEXT_227",	// ATTACK
        "UI_TEXT_36",	// DEF
        "UI_TEXT_38",	// CRI
        "UI_TEXT_39",	// DOD
        "UI_TEXT_40",	// HIT
        "UI_TEXT_41",	// HP
        "UI_TEXT_35",	// MATTACK
        "UI_TEXT_26",	// MP
        "UI_TEXT_27",	// CAST
        "UI_TEXT_37",	// SPEED
        "UI_TEXT_113",	// 관통
        "UI_TEXT_666",	// 방어력 무시
    };

    public static readonly string[] STRING_ABILITY_AVATAR =
    {
        "UI_TEXT_29",	// STR
        "UI_TEXT_30",	// DEX
        "UI_TEXT_31",	// INT
        "UI_TEXT_32",	// VIT
        "UI_TEXT_33",	// LUK
        "UI_TEXT_672",	// VIT리젠
        "UI_TEXT_37",	// SPEED
        "UI_TEXT_540",	// MANAREGEN
        "UI_TEXT_97",	// HPREGEN
    };

    /// <summary>
    /// Lists ten ability kinds in the pairs that share one driving stat in GetStatKind: NATTACK and
    /// HIT use STR, LATTACK and CASTING use DEX, MATTACK and MP use INT, DEF and HP use VIT, and
    /// CRI and DOD use LUK.
    /// </summary>
    public static readonly int[] m_nAbilityKind = {
        ABILITY_VALUE_KIND_NATTACK,
        ABILITY_VALUE_KIND_HIT,
        ABILITY_VALUE_KIND_LATTACK,
        ABILITY_VALUE_KIND_CASTING,
        ABILITY_VALUE_KIND_MATTACK,
        ABILITY_VALUE_KIND_MP,
        ABILITY_VALUE_KIND_DEF,
        ABILITY_VALUE_KIND_HP,
        ABILITY_VALUE_KIND_CRI,
        ABILITY_VALUE_KIND_DOD,
    };

    public static readonly int[] m_nDisplayPercent = {
        ABILITY_VALUE_KIND_HIT,
        ABILITY_VALUE_KIND_CASTING,
        ABILITY_VALUE_KIND_CRI,
        ABILITY_VALUE_KIND_DOD
    };

    // singleton
    private static AbilityManager _instance = null;
    /// <summary>
    /// The instance is created on first access and reused for every later call.
    /// </summary>
    public static AbilityManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new AbilityManager();
            return _instance;
        }
    }

    public void Initialize()
    {
    }

    /// <summary>
    /// 전직의 무공 타입을 가져온다.
    /// </summary>
    /// <param name="nClassNo">전직 번호</param>
    /// <returns>무공 리턴 타입</returns>
    public int GetClassAbilityType(int nClassNo)
    {
        int nType;

        // Class numbers up to 3 and 7 to 8 give 0, 4 to 6 and 9 give 2, 10 to 12 give 1, and
        // anything above 12 gives 0 again. For example, class 5 returns 2 and class 11 returns 1;
        // zero and negative numbers fall into the first branch.
        if (nClassNo <= 3)
            nType = 0;
        else if (nClassNo <= 6)
            nType = 2;
        else if (nClassNo <= 8)
            nType = 0;
        else if (nClassNo <= 9)
            nType = 2;
        else if (nClassNo <= 12)
            nType = 1;
        else
            nType = 0;
        return nType;
    }

    /// <summary>
    /// KIND : 능력치 종류
    /// return 0 : 힘, 1 : 민첩, 2 : 지능, 3 : 체력, 4 : 행운
    /// </summary>
    /// <param name="nKind">KIND</param>
    public int GetStatKind(int nKind)
    {
        // Any kind outside the five pairs keeps this STR default, including NONE, MOVESPEED and
        // PIERCE.
        int nStatKind = STAT_KIND_STR;

        if (nKind == ABILITY_VALUE_KIND_NATTACK || nKind == ABILITY_VALUE_KIND_HIT)
            nStatKind = STAT_KIND_STR;
        else if (nKind == ABILITY_VALUE_KIND_LATTACK || nKind == ABILITY_VALUE_KIND_CASTING)
            nStatKind = STAT_KIND_DEX;
        else if (nKind == ABILITY_VALUE_KIND_MATTACK || nKind == ABILITY_VALUE_KIND_MP)
            nStatKind = STAT_KIND_INT;
        else if (nKind == ABILITY_VALUE_KIND_DEF || nKind == ABILITY_VALUE_KIND_HP)
            nStatKind = STAT_KIND_VIT;
        else if (nKind == ABILITY_VALUE_KIND_CRI || nKind == ABILITY_VALUE_KIND_DOD)
            nStatKind = STAT_KIND_LUK;
        return nStatKind;
    }

    /// <summary>
    /// 능력치 증가값
    /// </summary>
    /// <param name="nKind">KIND</param>
    /// <param name="nLevel">현재 레벨</param>
    /// <param name="nTotalStat">토틀 스텟 값(힘, 민첩, 체력, 지능, 행운)</param>
    /// <returns></returns>
    public int GetStatValue(int nKind, int nLevel, int nTotalStat, int nClassNo)
    {
        int nValue = 0;

        // Per-class factors are looked up with index nClassNo - 1, so class numbers are expected
        // to start at 1. Columns 13 to 16 feed the HP and MP formulas and columns 17 to 19 feed
        // the three attack scales.
        int nHP = DataUtil.GetInfo(6, 0, nClassNo - 1, 13);
        int nVitHP = DataUtil.GetInfo(6, 0, nClassNo - 1, 14);
        int nMP = DataUtil.GetInfo(6, 0, nClassNo - 1, 15);
        int nIntMP = DataUtil.GetInfo(6, 0, nClassNo - 1, 16);

        int nNormalAttScale = DataUtil.GetInfo(6, 0, nClassNo - 1, 17);
        int nLongAttScale = DataUtil.GetInfo(6, 0, nClassNo - 1, 18);
        int nMagicAttScale = DataUtil.GetInfo(6, 0, nClassNo - 1, 19);


        // Kinds without a case (MOVESPEED, PIERCE, NONE) return 0. HIT starts from a base of 500,
        // so a total stat of 20 gives 500 + 240 = 740. HP and MP add a per-level part: level 10
        // with per-level factor 50, plus stat 20 with per-stat factor 30, gives 500 + 600 = 1100.
        switch (nKind)
        {
            case ABILITY_VALUE_KIND_NATTACK:
                nValue = nTotalStat * nNormalAttScale;
                break;
            case ABILITY_VALUE_KIND_LATTACK:
                nValue = nTotalStat * nLongAttScale;
                break;
            case ABILITY_VALUE_KIND_MATTACK:
                nValue = nTotalStat * nMagicAttScale;
                break;
            case ABILITY_VALUE_KIND_DEF:
                nValue = nTotalStat * 15;
                break;
            case ABILITY_VALUE_KIND_CRI:
                // CRI scales by 10, which is the numeric value of ABILITY_VALUE_KIND_MOVESPEED.
                nValue = nTotalStat * ABILITY_VALUE_KIND_MOVESPEED;
                break;
            case ABILITY_VALUE_KIND_DOD:
                nValue = nTotalStat * 8;
                break;
            case ABILITY_VALUE_KIND_HIT:
                nValue = 500 + (nTotalStat * 12);
                break;
            case ABILITY_VALUE_KIND_HP:
                nValue = (nLevel * nHP) + (nTotalStat * nVitHP);
                break;
            case ABILITY_VALUE_KIND_MP:
                nValue = (nLevel * nMP) + (nTotalStat * nIntMP);
                break;
            case ABILITY_VALUE_KIND_CASTING:
                nValue = nTotalStat * 12;
                break;
        }
        return nValue;
    }

    /// <summary>
    /// 코스튬 증가를 관한 능력치
    /// </summary>
    public int GetCostumeValue(int nClass, int nValue)
    {
        //배율 GetCostume(BASE + 성급 * 증가율) / 100
        const int BASE = 100;
        const int increase = 10;
        // It multiplies before dividing, so integer division drops only the final fraction. nClass
        // 3 with nValue 200 gives 200 * 130 / 100 = 260, and nClass 0 returns nValue unchanged. A
        // very large nValue times the factor can overflow int.
        return nValue * (BASE + nClass * increase) / 100;
    }
}
