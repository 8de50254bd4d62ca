/*
 * Holds the client's item rules and actions behind a lazily created Instance. Initialize caches
 * the other managers and the slot info and sizes the cooldown arrays, so it has to run before any
 * method that reads those fields. Using an item runs a local check, marks the item as pending and
 * puts it on cooldown, then sends a use request. When the request's listener sees result 0, the
 * effect is applied and one item is taken from the inventory, and the pending flag is cleared
 * whatever the result. Equipment stats are read from item data through nDataOffset and
 * GetEquipInfo_Total, and the same totals decide which items are recommended; sell, disassemble
 * and equip calls send at most one request and refresh the view in its listener.
 */
using System;
using System.Collections.Generic;
using Lean;
using UnityEngine;
using UnityEngine.UI;

public class ItemManager
{
    public const int MAX_GIVEITEMINFO_COUNT = 450;

    //nGiveKind
    public const int ITEM_GIVE_KIND_NONE = 0;
    public const int ITEM_GIVE_KIND_MONSTER = 1;
    public const int ITEM_GIVE_KIND_BUY = 2;
    public const int ITEM_GIVE_KIND_TUTORIAL = 3;
    public const int ITEM_GIVE_KIND_GAMBLE = 4;
    public const int ITEM_GIVE_KIND_QUEST = 5;
    public const int ITEM_GIVE_KIND_NORMAL = 6;
    public const int ITEM_GIVE_KIND_TRANSFORMMODE = 7;

    /// <summary>
    /// Delete kinds continue the numbering after the give kinds (0 to 7), so the two groups never
    /// share a value.
    /// </summary>
    public const int ITEM_DEL_KIND_NORMAL = 8;
    public const int ITEM_DEL_KIND_SELL = 9;
    public const int ITEM_DEL_KIND_ALLSELL = 10;
    public const int ITEM_DEL_KIND_USE = 11;
    public const int ITEM_DEL_KIND_DISASSEMBLE = 12;

    //아이템 획득 알림 타입
    public const int GIVEMSG_TYPE_NONE = 0;
    public const int GIVEMSG_TYPE_GAMBLE = 1;
    public const int GIVEMSG_TYPE_MONSTER = 2;
    public const int GIVEMSG_TYPE_COMPOSE = 3;
    public const int GIVEMSG_TYPE_ADVANCE = 4;
    public const int GIVEMSG_TYPE_SPECIALSTORE = 5;
    public const int GIVEMSG_TYPE_PUREENGINE = 6;
    public const int GIVEMSG_TYPE_POST = 7;
    public const int GIVEMSG_TYPE_TRANSCEND = 8;

    //아이템 등급
    public const int ITEM_CLASS_NORMAL = 0;
    /// <summary>
    /// Grades rise from 0 to 5, and MAX_ITEM_CLASS_COUNT is the number of grades, one past the
    /// highest value.
    /// </summary>
    public const int ITEM_CLASS_MAGIC = 1;
    public const int ITEM_CLASS_RARE = 2;
    public const int ITEM_CLASS_HERO = 3;
    public const int ITEM_CLASS_LEGEND = 4;
    public const int ITEM_CLASS_GOD = 5;
    public const int MAX_ITEM_CLASS_COUNT = 6;

    //ITEM_FUNCTION's INDEX ============================
    public const int FUNCTION_TYPE_HP_POTION = 0;
    public const int FUNCTION_TYPE_MP_POTION = 1;
    public const int FUNCTION_TYPE_FULL_POTION = 2;
    public const int FUNCTION_TYPE_PURE_POTION = 3;
    public const int FUNCTION_TYPE_ALLIMMUNE_POTION = 4;
    public const int FUNCTION_TYPE_ABILITY_BISCUIT = 5;
    public const int FUNCTION_TYPE_BATTERY = 6;
    public const int FUNCTION_TYPE_EXP_VALUE_POTION = 7;
    public const int FUNCTION_TYPE_EXP_INCREASE = 8;
    public const int FUNCTION_TYPE_DROP_INCREASE = 9;
    public const int FUNCTION_TYPE_ELIXIR = 10;
    public const int FUNCTION_TYPE_CLASSCHANGE = 11;	//전직서
    public const int FUNCTION_TYPE_PURE_EXPAND = 12;	//순수엔진 확장
    /// <summary>
    /// No function type constant has the value 13; an item's function type is read from field 1 of
    /// its data in _CheckUseItem and _CompletedUseItem.
    /// </summary>
    public const int FUNCTION_TYPE_GATEKEY = 14;
    public const int FUNCTION_TYPE_EXP_PER_POTION = 15;
    public const int FUNCTION_TYPE_MOVESCROLL = 16;
    public const int FUNCTION_TYPE_ENTRANCE = 17;	//문2, 문3 획득
    public const int FUNCTION_TYPE_ITEM_ADVANCE = 18;	//장비 승급석
    public const int FUNCTION_TYPE_PET_ADVANCE = 19;	//펫 승급석
    public const int FUNCTION_TYPE_CHEERBOX = 20;	//응원 상자
    public const int FUNCTION_TYPE_GUILD_PRESENTBOX = 21;
    public const int FUNCTION_TYPE_FIXPET_GAMBLE = 22; //확률 교환- 펫
    public const int FUNCTION_TYPE_RANDPET_GAMBLE = 23; //무작위 교환- 펫
    public const int FUNCTION_TYPE_FIXWEAPON_GAMBLE = 24; //확률교환-무기
    public const int FUNCTION_TYPE_FIXDEFENSE_GAMBLE = 25; //확률 교환-방어구
    public const int FUNCTION_TYPE_FIXACCE_GAMBLE = 26; //확률 교환 - 악세사리
    public const int FUNCTION_TYPE_RANDWEAPON_GAMBLE = 27; //무작위 교환-무기
    public const int FUNCTION_TYPE_RANDDEFENSE_GAMBLE = 28;  //무작위 교환-방어구
    public const int FUNCTION_TYPE_RANDACCE_GAMBLE = 29; //무직위 교환-악세사리
    public const int FUNCTION_TYPE_ELEMENTS_GAMBLE = 30;	//속성 변환 룰렛
    public const int FUNCTION_TYPE_SKILLENCHANT = 31;	//스킬 인챈트
    public const int FUNCTION_TYPE_EVENTITEM = 32;
    public const int FUNCTION_TYPE_CHANGESCROLL = 33;
    public const int FUNCTION_TYPE_RAIDBOX = 34;
    public const int FUNCTION_TYPE_SMELT = 35;
    public const int FUNCTION_TYPE_SLOTEXPAND = 36;
    public const int FUNCTION_TYPE_TREASURE = 37;
    public const int FUNCTION_TYPE_PET_ENTRANCE = 38;
    public const int FUNCTION_TYPE_AVATAR_GAMBLE = 39;
    public const int FUNCTION_TYPE_WING_GAMBLE = 40;
    public const int FUNCTION_TYPE_BLESSING_POTION = 41;	//가호 버프 포션
    public const int FUNCTION_TYPE_TIME_AVATAR = 42;

    //착용 가능 여부 상태값ㄴ
    public const int ITEM_EQUIP_POSSIBLE = 0;
    /// <summary>
    /// Zero means the item can be equipped and every refusal reason is negative, so callers such as
    /// EquipEquipmentItem only need to test for a value below zero.
    /// </summary>
    public const int ITEM_EQUIP_IMPOSSIBLE_LEVEL = -1;
    public const int ITEM_EQUIP_IMPOSSIBLE_CLASS = -2;
    public const int ITEM_EQUIP_IMPOSSIBLE_FACTION = -3;

    /// <summary>
    /// Remaining cooldown per item, indexed by Util.GetNo of the item code and sized in
    /// CoolTime_Init.
    /// </summary>
    public int[] m_nItemCoolTime;
    /// <summary>
    /// Per-item flag that _CheckUseItem sets just before a use request is sent and the request's
    /// listener clears; CoolTimeReset zeroes the cooldown of every item still flagged.
    /// </summary>
    public bool[] m_bTempCoolTime;
    public CItem m_pLotteryItem = new CItem();

    /// <summary>
    /// Fields without an initializer also start at 0, as static ints do in C#.
    /// </summary>
    public static int FUNCITEM_CLASSCHANGE = 0;
    public static int FUNCITEM_JOBCHANGE = 0;
    public static int FUNCITEM_SPECIALELIXIR = 0;
    public static int FUNCITEM_BATTERY = 0;
    public static int FUNCITEM_GATEKEY;
    public static int FUNCITEM_ACCEBOX;
    public static int FUNCITEM_ADVANCE_WEAPON;
    public static int FUNCITEM_ADVANCE_DEF;
    public static int FUNCITEM_ADVANCE_ACCE;
    public static int FUNCITEM_ADVANCE_AVATAR;
    public static int FUNCITEM_ADVANCE_WING;
    public static int FUNCITEM_MOVE_SCROLL = 0;
    public static int FUNCITEM_ENTRANCE_EXP_TRIPLE;
    public static int FUNCITEM_ENTRANCE_GOLD_TRIPLE;
    public static int FUNCITEM_EVENT_SANTA;
    public static int FUNCITEM_EVENT_MAMAMOO;
    public static int FUNCITEM_OPTCHANGE_SCROLL;
    public static int FUNCITEM_SLOTEXPAND = 0;
    public static int FUNCITEM_SKILLENCHANT = 0;
    public static int FUNCITEM_SMELT_NORMAL;
    public static int FUNCITEM_SMELT_MAGIC;
    public static int FUNCITEM_SMELT_RARE;
    public static int FUNCITEM_SMELT_HERO;
    public static int FUNCITEM_SMELT_LEGEND;

    private static ItemManager _instance;
    public static ItemManager Instance
    {
        get
        {
            // The instance is created on first access and kept afterwards; the constructor does no
            // setup, so Initialize must still be called.
            return _instance ?? (_instance = new ItemManager());
        }
    }

    private Inventory cInventory;
    private Hero cHero;
    private ItemGrowManager cItemGrowManager;
    private HeroAbilityManager cHeroAbilityManager;
    private Map cMap;
    private CSBInfo sb;
    private CSlotInfo pSlotInfo;
    private CFrameInfo[] pWingFrameInfo;
    /// <summary>
    /// Maps an ability kind from 0 to 10 to the item-data field that holds it. Kinds 9 and 10 read
    /// fields 13 and 12 in that order, so GetEquipInfo with nKind 9 reads field 13.
    /// </summary>
    private int[] nDataOffset = new int[] { 3, 4, 5, 6, 7, 8, 9, 10, 11, 13, 12 };

    /// <summary>
    /// Caches the singleton managers and the slot info read by the rest of the class, then prepares
    /// the cooldown arrays; calling a check or stat method before this leaves those fields null.
    /// </summary>
    public void Initialize()
    {
        cInventory = Inventory.Instance;
        cHero = Hero.Instance;
        cItemGrowManager = ItemGrowManager.Instance;
        cHeroAbilityManager = HeroAbilityManager.Instance;
        cMap = Map.Instance;
        sb = CSBInfo.Instance;
        pSlotInfo = GameGlobal.m_pSlotInfo;

        CoolTime_Init();

        // One frame-info object is created for each entry counted by DataUtil.GetCount(2, 0).
        int count = DataUtil.GetCount(2, 0);
        pWingFrameInfo = new CFrameInfo[count];
        for (int i = 0; i < count; i++)
        {
            pWingFrameInfo[i] = new CFrameInfo();
        }
    }

    /// <summary>
    /// Resets an item in place. Level and bundle become 1 rather than 0, socket entries become -1,
    /// and nRemainTime becomes -2, which differs from the 0 that GetEquipInfo and
    /// EquipEquipmentItem treat as an expired item.
    /// </summary>
    public void Item_Memset(CItem pItem)
    {
        pItem.nDBID = 0;
        pItem.nGiveMsg = 0;
        pItem.nGiveCode = 0;

        pItem.nCode = 0;
        pItem.prLevel.SetValue(1);
        pItem.prClass.SetValue(0);
        pItem.prBundle.SetValue(1);
        pItem.prUpGrade.SetValue(0);
        Util.Memset(pItem.nAddOpt, 0);
        pItem.nRand = 0;
        Util.Memset(pItem.nMagicSocket, -1);
        pItem.nCurExp = 0;
        pItem.prTranscend.SetValue(0);
        pItem.nRemainTime = -2;
        pItem.bNew = false;
    }

    public void CoolTime_Init()
    {
        // The arrays are allocated once, sized by DataUtil.GetCount(4, 0). Later calls only clear
        // them and never resize, so a change in that count after the first call is not picked up.
        var itemCount = DataUtil.GetCount(4, 0);
        if (m_nItemCoolTime == null)
        {
            m_nItemCoolTime = new int[itemCount];
            m_bTempCoolTime = new bool[itemCount];
        }
        else
        {
            Util.Memset(m_nItemCoolTime, 0);
            Util.Memset(m_bTempCoolTime, false);
        }
    }

    public void SetMaxCoolTime(int nCode)
    {
        // Starts a full cooldown: the item's slot gets the maximum value read from field 8 of its
        // data.
        var slot = Util.GetNo(nCode);
        m_nItemCoolTime[slot] = GetMaxCoolTime(nCode);
    }

    public int GetMaxCoolTime(int nCode)
    {
        return DataUtil.GetInfo(nCode, 8);
    }

    public int GetCurCoolTime(int nCode)
    {
        // The slot index comes from Util.GetNo, the same mapping used by every cooldown accessor
        // here, so the code must map inside the array sized in CoolTime_Init.
        var slot = Util.GetNo(nCode);
        return m_nItemCoolTime[slot];
    }

    public bool GetTempCoolTime(int nCode)
    {
        var slot = Util.GetNo(nCode);
        return m_bTempCoolTime[slot];
    }

    void _SetTempCoolTime(int nCode, bool bContinue)
    {
        var slot = Util.GetNo(nCode);
        m_bTempCoolTime[slot] = bContinue;
    }

    public void TempCoolTime_Init()
    {
        Util.Memset(m_bTempCoolTime, false);
    }

    /// <summary>
    /// Rolls back cooldowns for uses whose listener has not yet run. Only items whose temporary
    /// flag is still true get their cooldown zeroed, and then every flag is cleared. For example,
    /// if slot 4 was used and its reply is still pending, slot 4 drops to 0 while the other slots
    /// keep their values.
    /// </summary>
    public void CoolTimeReset()
    {
        var itemCount = DataUtil.GetCount(4, 0);
        for (int i = 0; i < itemCount; i++)
        {
            if (m_bTempCoolTime[i] == true)
            {
                m_nItemCoolTime[i] = 0;
            }
        }

        Util.Memset(m_bTempCoolTime, false);
    }

    /// <summary>
    /// Always returns 0.
    /// </summary>
    public int GetTutorialItemIndex()
    {
        int nIndex = 0;
        return nIndex;
    }

    /// <summary>
    /// Copies every field of pItem2 into pItem, including nDBID and bNew. It copies 3 added-option
    /// values and 4 socket values.
    /// </summary>
    public void SetItemInfo(CItem pItem, CItem pItem2)
    {
        pItem.nDBID = pItem2.nDBID;
        pItem.bNew = pItem2.bNew;
        pItem.nGiveMsg = pItem2.nGiveMsg;
        pItem.nGiveCode = pItem2.nGiveCode;

        pItem.nCode = pItem2.nCode;
        pItem.prLevel.SetValue(pItem2.prLevel.GetValue());
        pItem.prClass.SetValue(pItem2.prClass.GetValue());
        pItem.prBundle.SetValue(pItem2.prBundle.GetValue());
        pItem.prUpGrade.SetValue(pItem2.prUpGrade.GetValue());
        Util.ArrayCopy(pItem2.nAddOpt, 0, pItem.nAddOpt, 3);
        pItem.nRand = pItem2.nRand;
        Util.ArrayCopy(pItem2.nMagicSocket, 0, pItem.nMagicSocket, 4);
        pItem.nCurExp = pItem2.nCurExp;
        pItem.prTranscend.SetValue(pItem2.prTranscend.GetValue());
        pItem.nRemainTime = pItem2.nRemainTime;
    }

    /// <summary>
    /// Builds a fresh item of the given code, grade, bundle and level. Unlike Item_Memset it leaves
    /// nDBID as it was. Like Item_Memset it clears options, sockets (to -1), experience and
    /// transcend, and sets nRemainTime to -2.
    /// </summary>
    public void SetItemInfo(CItem pItem, int nCode, int nClass, int nBundle, int nLevel)
    {
        pItem.nGiveMsg = 0;
        pItem.nGiveCode = 0;

        pItem.nCode = nCode;
        pItem.prLevel.SetValue(nLevel);
        pItem.prClass.SetValue(nClass);
        pItem.prBundle.SetValue(nBundle);
        pItem.prUpGrade.SetValue(0);
        Util.Memset(pItem.nAddOpt, 0);
        pItem.nRand = 0;
        Util.Memset(pItem.nMagicSocket, -1);
        pItem.nCurExp = 0;
        pItem.prTranscend.SetValue(0);
        pItem.bNew = false;
        pItem.nRemainTime = -2;
    }

    /// <summary>
    /// Code 0 leaves pItem untouched. Otherwise it sets DBID, code, grade and level and clears the
    /// growth fields, but keeps the current bundle count and bNew flag.
    /// </summary>
    public void SetTransformItemInfo(CItem pItem, long nItemDBID, int nCode, int nClass, int nLevel)
    {
        if (nCode == 0)
            return;

        pItem.nDBID = nItemDBID;
        pItem.nGiveMsg = 0;
        pItem.nGiveCode = 0;

        pItem.nCode = nCode;
        pItem.prLevel.SetValue(nLevel);
        pItem.prClass.SetValue(nClass);
        pItem.prUpGrade.SetValue(0);
        Util.Memset(pItem.nAddOpt, 0);
        pItem.nRand = 0;
        Util.Memset(pItem.nMagicSocket, -1);
        pItem.nCurExp = 0;
        pItem.prTranscend.SetValue(0);
        pItem.nRemainTime = -2;
    }

    /// <summary>
    /// 코스츔 아이템이 사용중인지 체크한다.
    /// </summary>
    public bool CheckUsingCostume(int nCode)
    {
        int nJob = pSlotInfo.nClass;
        // Jobs come in groups of three: jobs 1 to 3 form group 1, 4 to 6 form group 2, and so on.
        // For example, job 5 gives (5-1)/3+1 = 2.
        var nJobClass = (nJob - 1) / 3 + 1;
        var nCategory = Util.GetCategory(nCode);
        var nType = Util.GetType(nCode);

        // Category 2 items count as usable for any job.
        if (nCategory == 2)
        {

            return true;
        }

        var useableClass = DataUtil.GetInfo(nCode, 0);
        // 병풍짓
        if (useableClass > 50)
        {
            // A value above 50 names a job group, so 52 matches jobs 4 to 6. A value of 50 or
            // below must equal the job exactly, so 0 matches only job 0 here.
            var useableClassClass = useableClass - 50;
            return nJobClass == useableClassClass;
        }
        else
        {
            return nJob == useableClass;
        }
    }


    /// <summary>
    /// 동료가 사용 가능한 아이템인지 체크
    /// </summary>
    public bool IsEquipItem(CItem item)
    {
        int nJob = pSlotInfo.nClass;
        var nJobClass = (nJob - 1) / 3 + 1;

        // Field 0 of the item data holds the allowed job. Any value not above 0 allows every job,
        // 1 to 50 must equal the slot's job, and 51 upward names a group by its value minus 50.
        var useableClass = DataUtil.GetInfo(item.nCode, 0);

        // 병풍짓은 직업군별로 한단계 더함
        if (useableClass > 0 && useableClass < 51 && nJob != useableClass)
        {
            return false;
        }

        if (useableClass >= 51 && nJobClass != (useableClass - 50))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 레벨 제한과 함께 사용 가능한 아이템인지 체크
    /// </summary>
    public int CheckEquipItem(CItem item)
    {
        int nJob = pSlotInfo.nClass;
        var nJobClass = (nJob - 1) / 3 + 1;

        var useableClass = DataUtil.GetInfo(item.nCode, 0);
        // The level test runs first, so an item that fails on both level and job reports the level
        // reason. A level equal to the slot's level passes.
        if (item.prLevel.GetValue() > pSlotInfo.prLevel.GetValue())
        {
            // Level not matched
            return ITEM_EQUIP_IMPOSSIBLE_LEVEL;
        }


        // 병풍짓은 직업군별로 한단계 더함
        if (useableClass > 0 && useableClass < 51 && nJob != useableClass)
        {
            // A job mismatch and a group mismatch return different codes, although
            // EquipEquipmentItem shows the same message for both.
            return ITEM_EQUIP_IMPOSSIBLE_CLASS;
        }
        if (useableClass >= 51 && nJobClass != (useableClass - 50))
        {
            return ITEM_EQUIP_IMPOSSIBLE_FACTION;
        }
        return ITEM_EQUIP_POSSIBLE;


    }

    bool _CheckUseItem(int nCode)
    {
        // Checks stop at the first failure, in this order: the hero is alive and not in action 3,
        // HotkeyManager shows no cooldown, at least one is held, and then the type-specific check
        // passes.
        if (cHero.m_pHero.bLive == false || cHero.m_pHero.nAction == 3)
        {
            return false;
        }

        // The cooldown tested here is HotkeyManager's, not m_nItemCoolTime from this class.
        if (HotkeyManager.Instance.GetCurCoolTime(nCode) > 0)
        {
            Singleton<ToastManager>.Instance.ShowMessage(22);
            return false;
        }

        if (cInventory.GetBundle(nCode) < 1)
        {
            return false;
        }

        // Field 1 of the item data gives the function type and field 2 gives the amount that is
        // passed to the checks.
        int nType = DataUtil.GetInfo(nCode, 1);
        int nValue = DataUtil.GetInfo(nCode, 2);

        switch (nType)
        {
            case FUNCTION_TYPE_HP_POTION:
            case FUNCTION_TYPE_MP_POTION:
            case FUNCTION_TYPE_FULL_POTION:
            case FUNCTION_TYPE_PURE_POTION:
            case FUNCTION_TYPE_ALLIMMUNE_POTION:
            case FUNCTION_TYPE_BLESSING_POTION:
                if (_CheckUsePotion(nType, nValue) == false)
                {
                    return false;
                }
                break;
            case FUNCTION_TYPE_ABILITY_BISCUIT:
            case FUNCTION_TYPE_EXP_INCREASE:
            case FUNCTION_TYPE_DROP_INCREASE:
                if (cHero.Hero_SetFuncBuff_Check(nCode) == false)
                {
                    return false;
                }
                break;
            case FUNCTION_TYPE_EXP_VALUE_POTION:
                if (cHeroAbilityManager.Give_AddExp_Check(nValue) < 0)
                {
                    Singleton<ToastManager>.Instance.ShowMessage(41);
                    return false;
                }
                break;
            case FUNCTION_TYPE_EXP_PER_POTION:
                if (cHeroAbilityManager.Give_AddExp_Per_Check(nValue) < 0)
                {
                    Singleton<ToastManager>.Instance.ShowMessage(41);
                    return false;
                }
                break;
            case FUNCTION_TYPE_ELIXIR:
                if (cHeroAbilityManager.InvestElixir_Check(nCode) == false)
                {
                    return false;
                }
                break;
            // A class change item opens the class change menu and returns true at once, skipping
            // the cooldown steps below. UseItem still sends the use request for it.
            case FUNCTION_TYPE_CLASSCHANGE:
                //전직서
                Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/etc/change_class_menu"));
                return true;
            case FUNCTION_TYPE_SLOTEXPAND:
                if (cInventory.SlotExpand_Check() == false)
                {
                    return false;
                }
                break;
        }

        // Every passed check, and every type with no case above, reaches this point. The item is
        // flagged as pending and put on full cooldown before UseItem sends the request.
        _SetTempCoolTime(nCode, true);
        SetMaxCoolTime(nCode);
        return true;
    }

    bool _CheckUsePotion(int nType, int nValue)
    {
        var pAbilityInfo = cHero.m_pHero.pAbility;
        int nMap = DataUtil.GetInfo(8, 0, cMap.m_nCurMap, 2);
        if (nType == FUNCTION_TYPE_HP_POTION)
        {
            //체력 물약
            if (cHeroAbilityManager.UseItem_Check(7, nValue) < 0)
            {
                Singleton<ToastManager>.Instance.ShowMessage(29);
                return false;
            }
        }
        else if (nType == FUNCTION_TYPE_MP_POTION)
        {
            //마력 물약
            if (cHeroAbilityManager.UseItem_Check(8, nValue) < 0)
            {
                Singleton<ToastManager>.Instance.ShowMessage(30);
                return false;
            }
        }
        else if (nType == FUNCTION_TYPE_FULL_POTION)
        {
            //풀 물약
            int nTotalLimit = pAbilityInfo.TotalHP;
            // A full potion restores a percentage of the total: with TotalHP 2000 and nValue 30,
            // the HP check asks for 2000*30/100 = 600. The potion passes if HP can take that
            // amount. MP is checked only when the HP check fails, and if both fail, message 31 is
            // shown.
            if (cHeroAbilityManager.UseItem_Check(7, nTotalLimit * nValue / 100) < 0)
            {
                nTotalLimit = pAbilityInfo.TotalMP;
                if (cHeroAbilityManager.UseItem_Check(8, nTotalLimit * nValue / 100) < 0)
                {
                    Singleton<ToastManager>.Instance.ShowMessage(31);
                    return false;
                }
            }
        }
        else if (nType == FUNCTION_TYPE_PURE_POTION)
        {
            // The pure potion result is returned directly, with no toast from this method.
            return PureManager.Instance.Give_AddPureCheck(nValue);
        }
        else if (nType == FUNCTION_TYPE_ALLIMMUNE_POTION)
        {
            if (cHero.SetAllImmune_Check(nValue) == false)
            {
                Singleton<ToastManager>.Instance.ShowMessage(23);
                return false;
            }
        }
        else if (nType == FUNCTION_TYPE_BLESSING_POTION)
        {
            if (BlessingManager.Instance.CheckGiveBlessing(nValue) == false)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns true once the request is sent, not when the item takes effect. The effect and the
    /// inventory change come later in the listener, and only when the result is 0. With bInven set,
    /// a successful use also shows DataUtil.GetText(nCode, 2) as a toast.
    /// </summary>
    public bool UseItem(int nCode, bool bInven = false)
    {
        if (_CheckUseItem(nCode) == false)
        {
            return false;
        }

        // The use request created with id 143 carries only the item code.
        var protocol = (UseItemProtocol)ProtocolFactory.Create(143);
        protocol.Code = nCode;
        protocol.SetListener(() =>
        {
            if (protocol.Result == 0)
            {
                if (bInven == true)
                {
                    Singleton<ToastManager>.Instance.ShowMessage(DataUtil.GetText(nCode, 2, false));
                }

                _CompletedUseItem(protocol.Code);
            }
            // Runs on every reply, success or not, so a later CoolTimeReset no longer zeroes this
            // item's cooldown.
            _SetTempCoolTime(nCode, false);
        });

        Singleton<GameNetwork>.Instance.SendProtocol(protocol);
        return true;
    }

    /// <summary>
    /// Applies a used item's effect after a successful reply, then takes one from the inventory. If
    /// the effect cannot be applied, the method returns early and the inventory count is left
    /// unchanged. Elixir, slot expand and types with no case here always reach the subtraction.
    /// </summary>
    void _CompletedUseItem(int code)
    {
        int nType = DataUtil.GetInfo(code, 1);
        int nValue = DataUtil.GetInfo(code, 2);
        switch (nType)
        {
            case FUNCTION_TYPE_HP_POTION:
            case FUNCTION_TYPE_MP_POTION:
            case FUNCTION_TYPE_FULL_POTION:
            case FUNCTION_TYPE_PURE_POTION:
            case FUNCTION_TYPE_ALLIMMUNE_POTION:
            case FUNCTION_TYPE_BLESSING_POTION:
                if (_UsePotion(nType, nValue) == false)
                {
                    return;
                }
                break;
            case FUNCTION_TYPE_ABILITY_BISCUIT:
            case FUNCTION_TYPE_EXP_INCREASE:
            case FUNCTION_TYPE_DROP_INCREASE:
                if (cHero.Hero_SetFuncBuff(code) == false)
                {
                    return;
                }
                break;
            case FUNCTION_TYPE_EXP_VALUE_POTION:
                if (cHeroAbilityManager.Give_AddExp(nValue, 0) < 0)
                {
                    Singleton<ToastManager>.Instance.ShowMessage(41);
                    return;
                }
                break;
            case FUNCTION_TYPE_EXP_PER_POTION:
                if (cHeroAbilityManager.Give_AddExp_Per(nValue) < 0)
                {
                    Singleton<ToastManager>.Instance.ShowMessage(41);
                    return;
                }
                break;
            case FUNCTION_TYPE_ELIXIR:
                cHeroAbilityManager.InvestElixir(code);
                break;
            case FUNCTION_TYPE_SLOTEXPAND:
                // Raises the slot limit by one and shows message 73 with the new value; for
                // example, 5 becomes 6 and 6 is shown.
                Singleton<LoginManager>.Instance.MaxSlot = Singleton<LoginManager>.Instance.MaxSlot + 1;
                Singleton<ToastManager>.Instance.ShowMessage(73, Singleton<LoginManager>.Instance.MaxSlot);
                break;
        }

        Inventory.Instance.SubtractFuncItem(code, 1);
    }

    /// <summary>
    /// Matches _CheckUsePotion case for case but applies the effect. It plays a hero effect (0
    /// after HP, 1 after MP) and ends with sound 95 on every path that succeeds.
    /// </summary>
    bool _UsePotion(int nType, int nValue)
    {
        if (nType == FUNCTION_TYPE_HP_POTION)
        {
            //체력 물약
            if (cHeroAbilityManager.UseItem(7, nValue) < 0)
            {
                Singleton<ToastManager>.Instance.ShowMessage(29);
                return false;
            }

            cHero.Set_HeroEffect(0);

            // Only the HP potion adds progress to mission 5.
            Singleton<MissionManager>.Instance.AddMission(5, 1, true);
        }
        else if (nType == FUNCTION_TYPE_MP_POTION)
        {
            //마력 물약
            if (cHeroAbilityManager.UseItem(8, nValue) < 0)
            {
                Singleton<ToastManager>.Instance.ShowMessage(30);
                return false;
            }

            cHero.Set_HeroEffect(1);
        }
        else if (nType == FUNCTION_TYPE_FULL_POTION)
        {
            //풀 물약
            int nTotalLimit;
            var pAbilityInfo = cHero.m_pHero.pAbility;
            nTotalLimit = pAbilityInfo.TotalHP;
            // The HP part counts here only when UseItem returns more than 0, and then MP is also
            // tried without reporting its result. If HP returns 0 or less, the MP result alone
            // decides, and a value below 0 shows message 31 and returns false.
            if (cHeroAbilityManager.UseItem(7, nTotalLimit * nValue / 100) > 0)
            {
                cHero.Set_HeroEffect(0);
                nTotalLimit = pAbilityInfo.TotalMP;
                if (cHeroAbilityManager.UseItem(8, nTotalLimit * nValue / 100) > 0)
                {
                    cHero.Set_HeroEffect(1);
                }
            }
            else
            {
                nTotalLimit = pAbilityInfo.TotalMP;
                if (cHeroAbilityManager.UseItem(8, nTotalLimit * nValue / 100) < 0)
                {
                    Singleton<ToastManager>.Instance.ShowMessage(31);
                    return false;
                }
                cHero.Set_HeroEffect(1);
            }

        }
        else if (nType == FUNCTION_TYPE_PURE_POTION)
        {
            // The result of Give_AddPure is not checked, so a pure potion always reaches the sound
            // and returns true.
            PureManager.Instance.Give_AddPure(nValue);
        }
        else if (nType == FUNCTION_TYPE_ALLIMMUNE_POTION)
        {
            if (cHero.SetAllImmune(nValue) == false)
            {
                Singleton<ToastManager>.Instance.ShowMessage(23);
                return false;
            }
        }
        else if (nType == FUNCTION_TYPE_BLESSING_POTION)
        {
            BlessingManager.Instance.GiveBlessing(nValue);
        }

        Singleton<SoundManager>.Instance.Sound_Play(95, true);
        return true;
    }



    /// <summary>
    /// Builds one comma-separated line of a costume's stats, each scaled for grade nClass through
    /// GetCostumeValue. Code 0 gives an empty string.
    /// </summary>
    public string GetCostumeStatString(int nCode, int nClass)
    {
        if (nCode == 0)
        {
            return string.Empty;
        }
        var str = sb.delete();
        var nCategory = Util.GetCategory(nCode);
        if (nCategory == 3)
        {

            // Category 3 stores up to three stat kinds at field 3 and their values at field 6, and
            // the first zero kind ends the list.
            var nSeedType = DataUtil.GetInfoArray(nCode, 3, 3);
            var nValue = DataUtil.GetInfoArray(nCode, 6, 3);

            for (int i = 0; i < 3; i++)
            {
                if (nSeedType[i] == 0) break;
                if (str.ToString().Length != 0) str.Append(", ");

                nValue[i] = AbilityManager.Instance.GetCostumeValue(nClass, nValue[i]);

                // Kinds 6, 8 and 9 are shown as percentages with ValueAddPoint, and the others as
                // comma-grouped numbers. The label index is the kind minus 1, so kind 1 uses entry
                // 0.
                if (nSeedType[i] == 6 || nSeedType[i] == 8 || nSeedType[i] == 9)
                {
                    str.Append(LeanLocalization.GetText(AbilityManager.STRING_ABILITY_AVATAR[nSeedType[i] - 1], true))
                        .Append(" ").Append(Util.ValueAddPoint(nValue[i])).Append("% ");
                }
                else
                {
                    str.Append(LeanLocalization.GetText(AbilityManager.STRING_ABILITY_AVATAR[nSeedType[i] - 1], true))
                        .Append(" ").Append(Util.ValueAddComma(nValue[i])).Append(" ");
                }
            }

            // The trailing text is added only when at least one stat was written.
            if (str.ToString().Length != 0) str.Append(LeanLocalization.GetText("UI_TEXT_822", true));
        }
        else
        {
            int nValue;
            // Other categories walk all 11 ability kinds through nDataOffset. They skip kinds 1
            // and 2 and any value of 0 or less, and show kinds 7 to 10 as percentages.
            for (int i = 0; i < 11; i++)
            {
                nValue = AbilityManager.Instance.GetCostumeValue(nClass, DataUtil.GetInfo(nCode, nDataOffset[i]));

                if (nValue <= 0 || i == 1 || i == 2) continue;

                if (str.ToString().Length != 0) str.Append(", ");

                if (i == 7 || i == 8 || i == 9 || i == 10)
                {
                    str.Append(LeanLocalization.GetText(AbilityManager.STRING_ABILITY_WING[i], true))
                        .Append(" ").Append(Util.ValueAddPoint(nValue)).Append("% ");
                }
                else
                {
                    str.Append(LeanLocalization.GetText(AbilityManager.STRING_ABILITY_WING[i], true))
                        .Append(" ").Append(Util.ValueAddComma(nValue)).Append(" ");
                }
            }

            if (str.ToString().Length != 0) str.Append(LeanLocalization.GetText("UI_TEXT_822", true));
        }
        return str.ToString();
    }

    /// <summary>
    /// Returns how much of ability kind nKind (0 to 10) an item gives. A null item, or one with
    /// nRemainTime 0, yields 0 and sets notification status 4 to true.
    /// </summary>
    public int GetEquipInfo(CItem pItem, int nKind)
    {
        if (pItem == null || pItem.nRemainTime == 0)
        {
            NotificationManager.ChangeStatus(4, true);
            return 0;
        }

        int nValue = 0;
        int nCategory = Util.GetCategory(pItem.nCode);

        if (nCategory == 3)
        {
            int[] nSeedType = DataUtil.GetInfoArray(pItem.nCode, 3, 3);
            int[] nValues = DataUtil.GetInfoArray(pItem.nCode, 6, 3);

            // Category 3 adds every listed stat whose kind equals nKind + 1, so nKind 0 matches
            // kind 1. Kinds above 5 are skipped, and a zero kind ends the list.
            for (int i = 0; i < 3; i++)
            {
                if (nSeedType[i] == 0)
                {
                    break;
                }
                else if (nSeedType[i] > 5)
                {
                    continue;
                }

                if (nSeedType[i] == nKind + 1)
                {
                    nValue += AbilityManager.Instance.GetCostumeValue(pItem.prClass.GetValue(), nValues[i]);
                }
            }
        }
        else if (nCategory == 2)
        {
            //avatar
            nValue = AbilityManager.Instance.GetCostumeValue(pItem.prClass.GetValue(),
                DataUtil.GetInfo(pItem.nCode, nDataOffset[nKind]));
        }
        else if (nCategory == 1)
        {
            // Category 1 uses the grown total, and any category other than 1, 2 or 3 gives 0.
            nValue = GetEquipInfo_Total(pItem, nDataOffset[nKind]);
        }

        return nValue;
    }

    /// <summary>
    /// Computes an equipment stat from its base plus growth. A base of 0, or offset 7 or 8, returns
    /// the raw field value with no growth added.
    /// </summary>
    public int GetEquipInfo_Total(CItem pItem, int nOffset)
    {
        int nValue = DataUtil.GetInfo(pItem.nCode, nOffset);
        if (nValue == 0 || nOffset == 7 || nOffset == 8)
        {
            return nValue;
        }

        // Field 0 is the allowed job, and it picks the column of table 35. A value of 0 uses
        // column 1, values 1 to 50 use themselves, and a group value maps to the first job of that
        // group: 52 gives 1 + 1*3 = 4.
        int nValue1 = DataUtil.GetInfo(pItem.nCode, 0);
        int nIdx = 0;
        if (nValue1 == 0)
        {
            nIdx = 1;
        }
        else if (nValue1 < 51)
        {
            nIdx = nValue1;
        }
        else
        {
            nIdx = 1 + (nValue1 - 51) * 3;
        }

        int nType = Util.GetType(pItem.nCode);
        int nInvestValue = DataUtil.GetInfo(35, 0, nType, nIdx);
        // A zero table entry makes the whole stat 0, whatever the upgrade, grade or level.
        if (nInvestValue == 0) return 0;

        int nUpValue = pItem.prUpGrade.GetValue() * ItemGrowManager.ITEM_UPGRADE_VALUE[nType];
        int nClassValue = pItem.prClass.GetValue() * ItemGrowManager.ITEM_CLASS_VALUE[nType];
        int nLevelValue = (pItem.prLevel.GetValue() - 1) * ItemGrowManager.ITEM_LEVEL_VALUE[nType];

        int nTranValue = pItem.prTranscend.GetValue() * 10;
        //추가된 옵션 적용
        int nTotalValue = (nInvestValue + nUpValue + nClassValue + nLevelValue) * (100 + nTranValue) / 100;
        return nTotalValue;
    }

    /// <summary>
    /// Sells the whole bundle of one item by DBID and refreshes the view when the listener runs,
    /// whatever the result.
    /// </summary>
    public void SellItem(CItem item)
    {
        var protocol = (SellProtocol)ProtocolFactory.Create(122);
        protocol.Code = item.nCode;
        protocol.Count = item.prBundle.GetValue();
        protocol.DBID = item.nDBID;
        protocol.SetListener(() =>
        {
            Singleton<SceneController>.Instance.RefreshView();
        });
        Singleton<GameNetwork>.Instance.SendProtocol(protocol);
    }

    /// <summary>
    /// Sends one multi-sell request with Type 1 for the given DBIDs. A null or empty list sends
    /// nothing.
    /// </summary>
    public void SellItems(List<long> items)
    {
        if (items == null || items.Count == 0)
        {
            return;
        }
        var protocol = (MultiSellProtocol)ProtocolFactory.Create(165);
        protocol.Type = 1;
        protocol.DBIDs = items;
        protocol.SetListener(() =>
        {
            Singleton<SceneController>.Instance.RefreshView();
        });
        Singleton<GameNetwork>.Instance.SendProtocol(protocol);
    }

    public void DisassembleItems(List<long> items)
    {
        if (items == null || items.Count == 0)
        {
            return;
        }

        var protocol = (DisassembleItemsProtocol)ProtocolFactory.Create(173);
        protocol.DBIDs = items;
        protocol.SetListener(() =>
        {
            // The obtain popup appears only when the result is 0, and the view refreshes in every
            // case.
            if (protocol.Result == 0)
            {
                var popup = (ObtainPopup)PopupController.Instance.AppendPopup("prefabs/popup/info/obtain_popup");
                popup.PutItems(protocol.ReceivedItems);
            }
            Singleton<SceneController>.Instance.RefreshView();
        });
        Singleton<GameNetwork>.Instance.SendProtocol(protocol);
    }

    /// <summary>
    /// Does nothing for an item that is already equipped. An expired item (nRemainTime 0) shows
    /// TOAST_088, a level too high shows message 77, and a job or group mismatch shows message 61,
    /// each without sending a request.
    /// </summary>
    public void EquipEquipmentItem(CItem item)
    {
        if (item.bIsEquip == true)
        {
            return;
        }
        if (item.nRemainTime == 0)
        {
            Singleton<ToastManager>.Instance.ShowMessage(LeanLocalization.GetText("TOAST_088", true));
            return;
        }

        var checkCode = CheckEquipItem(item);
        if (checkCode < 0)
        {
            if (checkCode == ITEM_EQUIP_IMPOSSIBLE_LEVEL)
            {
                Singleton<ToastManager>.Instance.ShowMessage(77);
            }
            else
            {
                Singleton<ToastManager>.Instance.ShowMessage(61);
            }
            return;
        }

        var protocol = (EquipItemProtocol)ProtocolFactory.Create(109);
        protocol.ItemID = item.nDBID;
        protocol.SetListener(() =>
        {
            Singleton<SceneController>.Instance.RefreshView();
        });
        Singleton<GameNetwork>.Instance.SendProtocol(protocol);
    }

    /// <summary>
    /// Does nothing for an item that is not equipped. Otherwise it sends the same request id 109 as
    /// EquipEquipmentItem, carrying only the DBID.
    /// </summary>
    public void ReleaseEquipmentItem(CItem item)
    {
        if (item.bIsEquip == false)
        {
            return;
        }

        var protocol = (EquipItemProtocol)ProtocolFactory.Create(109);
        protocol.ItemID = item.nDBID;
        protocol.SetListener(() =>
        {
            Singleton<SceneController>.Instance.RefreshView();
        });
        Singleton<GameNetwork>.Instance.SendProtocol(protocol);
    }

    /// <summary>
    /// Picks, for each equipment slot, the best unequipped category-1 item the hero can equip. A
    /// slot with nothing equipped takes its first candidate. For an occupied slot, a candidate is
    /// added only if it beats the equipped item, and once the slot has an entry, later candidates
    /// must beat that entry. Ties keep the earlier item, and a slot where nothing beats the
    /// equipped item is left out of the result.
    /// </summary>
    public Dictionary<int, CItem> RecommendEquips()
    {
        var res = new Dictionary<int, CItem>();
        using (var it = Inventory.Instance.GetItems())
        {
            while (it.MoveNext())
            {
                var item = it.Current.Value;
                if (item.bIsEquip == true)
                {
                    continue;
                }
                if (Util.GetCategory(item.nCode) != 1)
                {
                    continue;
                }
                if (CheckEquipItem(item) != ITEM_EQUIP_POSSIBLE)
                {
                    continue;
                }
                // The slot is derived from the item code, so only items of the same slot compete
                // with each other.
                var slot = Inventory.GetItemSlot(item.nCode);
                if (res.ContainsKey(slot))
                {
                    if (_IsRecommendItem(res[slot], item))
                    {
                        res[slot] = item;
                    }
                }
                else
                {
                    var equippedItem = Inventory.Instance.GetEquipItem(slot);
                    if (equippedItem != null)
                    {
                        if (_IsRecommendItem(equippedItem, item))
                        {
                            res.Add(slot, item);
                        }
                    }
                    else
                    {
                        res.Add(slot, item);
                    }
                }
            }
        }
        return res;
    }

    /// <summary>
    /// Applies the same filters as RecommendEquips to one item, but returns false for a slot with
    /// nothing equipped.
    /// </summary>
    public bool IsRecommendItem(CItem item)
    {
        if (item.bIsEquip == true)
        {
            return false;
        }
        if (Util.GetCategory(item.nCode) != 1)
        {
            return false;
        }
        if (CheckEquipItem(item) != ITEM_EQUIP_POSSIBLE)
        {
            return false;
        }
        var slot = Inventory.GetItemSlot(item.nCode);

        var equippedItem = Inventory.Instance.GetEquipItem(slot);
        if (equippedItem == null)
        {
            return false;
        }
        if (_IsRecommendItem(equippedItem, item))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compares both items on one stat. For type 0 the stat follows the job's ability type; for
    /// other types it is index 3, which is field 6 through nDataOffset. The type comes from oldItem
    /// only, and the new item must be strictly higher to win.
    /// </summary>
    bool _IsRecommendItem(CItem oldItem, CItem newItem)
    {
        var type = Util.GetType(oldItem.nCode);
        int nType;
        if (type == 0)
        {
            nType = AbilityManager.Instance.GetClassAbilityType(pSlotInfo.nClass);
        }
        else
        {
            nType = 3;
        }

        int nTotalValue1 = GetEquipInfo_Total(oldItem, nDataOffset[nType]);
        int nTotalValue2 = GetEquipInfo_Total(newItem, nDataOffset[nType]);
        return nTotalValue1 < nTotalValue2;
    }

    /// <summary>
    /// Returns the item name followed by its level in parentheses. A positive upgrade adds a +N
    /// prefix. Only when the upgrade is not positive does a positive transcend use the
    /// FM_DETAIL_TITLE_TRANS format, which then receives an upgrade value of 0 or less.
    /// </summary>
    public static string ConvertDetailTitle(CItem item)
    {
        var nUpGrade = item.prUpGrade.GetValue();
        var nTranscend = item.prTranscend.GetValue();
        var title = DataUtil.GetText(item.nCode, 0, true);
        if (nUpGrade > 0)
        {
            title = string.Format("+{0} {1}", nUpGrade, title);
        }
        else if (nTranscend > 0)
        {
            title = string.Format(LeanLocalization.GetText("FM_DETAIL_TITLE_TRANS", true), nUpGrade, title, nTranscend);
        }
        return string.Format("{0}({1})", title, Common.FormatLevel(item.prLevel.GetValue()));
    }
}
