/*
 * Keeps the hotkey table: m_nHotkey holds item or skill codes per slot, with 0 meaning empty, and
 * m_nLearnSkill is a parallel array. Slot 0 holds the potion that HeroAbilityManager uses for
 * auto-healing, and skill slots begin at SKILLSLOT_STARTNO. Each code is routed by
 * Util.GetCategory, so skill codes go to SkillManager and all other codes go to ItemManager.
 * HotkeyCoolTime_Proc pushes per-slot gauge or not-enough state to HotkeyModule.
 */
using UnityEngine;

public class HotkeyManager {
    #region [ Member Define ]
    public const int MAX_HOTKEY_COUNT = 4;
    public const int MAX_LIMIT_HOTKEY = 10;
    public const int HOTKEY_NONE      = 0;
    public const int SKILLSLOT_STARTNO = 1;
    #endregion

    #region [ Member Variable ]
    private ItemManager cItemManager;
    private SkillManager cSkillManager;
    private Inventory cInventory;
    private Hero cHero;

    /// <summary>
    /// Both arrays have MAX_LIMIT_HOTKEY entries, so valid indexes are 0..9; an out-of-range index
    /// throws IndexOutOfRangeException.
    /// </summary>
    public int[] m_nHotkey = new int[MAX_LIMIT_HOTKEY];
    public int m_nChangeHotkey;

    public int[] m_nLearnSkill = new int[MAX_LIMIT_HOTKEY];
    #endregion

    #region [ Singlton ]

    private static HotkeyManager _instance = null;
    public static HotkeyManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new HotkeyManager();
            }
            return _instance;
        }
    }
    #endregion

    #region [ Init ]

    public void Initialize()
    {
        cItemManager    = ItemManager.Instance;
        cSkillManager   = SkillManager.Instance;
        cInventory      = Inventory.Instance;
        cHero           = Hero.Instance;
    }

    public void SetHotkeyChange()
    {
        // XOR with 1 flips only the lowest bit, toggling between 0 and 1.
        m_nChangeHotkey ^= 1;
    }

    
    #endregion

    #region [ Hotkey Function ]

    public void Hotkey_Init()
    {
        Util.Memset(m_nHotkey, 0);
        Util.Memset(m_nLearnSkill, 0);
    }

    //포션 핫키, 스킬 핫키 초기화
    public void SkillHotkey_Init()
    {
        // Starting at SKILLSLOT_STARTNO leaves slot 0, the potion, untouched; Hotkey_Init clears
        // every slot instead.
        for (int i = SKILLSLOT_STARTNO; i < MAX_LIMIT_HOTKEY; i++)
        {
            m_nHotkey[i] = 0;
            m_nLearnSkill[i] = 0;
        }
    }

    public void Hotkey_Setting(int nIndex, int nCode)
    {
        m_nHotkey[nIndex] = nCode;
    }

    public bool IsPotionHotkey(int nCode)
    {
        return (m_nHotkey[0] == nCode);
    }

    public void LearnSkill_Setting(int nIndex, int nCode)
    {
        m_nLearnSkill[nIndex] = nCode;
    }

    public void SetMaxCoolTime(int nCode)
    {
        int nCodeCategory = Util.GetCategory(nCode);
        int nCodeNo = Util.GetNo(nCode);

        if (nCodeCategory == (int)GlobalDefine.ITEM_TYPE_USE_SKILL)
        {
            // Skill cooldowns are stored by the code's number part, so that number must be a valid
            // index into prSkillCoolTime.
            cSkillManager.prSkillCoolTime[nCodeNo].SetValue(cSkillManager.GetMaxCoolTime(nCode));
        }
        else
        {
            cItemManager.SetMaxCoolTime(nCode);
        }
    }

    /// <summary>
    /// 최대 CoolTime을 얻어오는 함수
    /// </summary>
    /// <param name="nCode"></param>
    /// <returns></returns>
    public int GetMaxCoolTime(int nCode)
    {
        int nCodeCategory = Util.GetCategory(nCode);

        int nMaxCoolTime;
        if (nCodeCategory == (int)GlobalDefine.ITEM_TYPE_USE_SKILL)
        {
            nMaxCoolTime = cSkillManager.GetMaxCoolTime(nCode);
        }
        else
        {
            nMaxCoolTime = cItemManager.GetMaxCoolTime(nCode);
        }

        return nMaxCoolTime;
    }

    /// <summary>
    /// 현재 CoolTime을 얻어오는 함수
    /// </summary>
    /// <param name="nCode"></param>
    /// <returns></returns>
    public int GetCurCoolTime(int nCode)
    {
        int nCodeCategory = Util.GetCategory(nCode);
        int nCodeNo = Util.GetNo(nCode);

        int nCurCoolTime;

        if (nCodeCategory == (int)GlobalDefine.ITEM_TYPE_USE_SKILL)
        {
            nCurCoolTime = cSkillManager.prSkillCoolTime[nCodeNo].GetValue();
        }
        else
        {
            nCurCoolTime = cItemManager.GetCurCoolTime(nCode);
        }

        return nCurCoolTime;
    }

    /// <summary>
    /// CoolTime을 조정하는 함수
    /// </summary>
    public void HotkeyCoolTime_Proc()
    {
        // For an item, the remaining count decides the state; for any other category, the MP left
        // after the skill's cost does. A value of 0 or less marks the slot not-enough instead of
        // drawing its gauge; for example, MP 40 with cost 50 gives -10.
        int nCurrentMP = cHero.m_pHero.prCurMP.GetValue();

        HotkeyModule hotModule = HotkeyModule.Instance;
        for (int i = 0; i < MAX_LIMIT_HOTKEY; i++)
        {
            int nCode = m_nHotkey[i];
            if (nCode == 0)
            {
                continue;
            }

            int nCategory = Util.GetCategory(nCode);
            int nMaxCoolTime = GetMaxCoolTime(nCode);
            int nCurCoolTime = GetCurCoolTime(nCode);

            int nWarningCount;
            if (nCategory == (int)GlobalDefine.ITEM_TYPE_USE_ITEM)
            {
                nWarningCount = cInventory.GetBundle(nCode);
            }
            else
            {
                nWarningCount = nCurrentMP - cSkillManager.Get_SkillUseMP(nCode);
            }

            if (nWarningCount <= 0)
            {
                hotModule.RefreshNotEnough(i, true);
            }
            else
            {
                hotModule.RefreshGauge(i, nCurCoolTime, nMaxCoolTime);
            }
        }
    }
    #endregion

    #region [ Packet Send Function ]
    
    public void ConvertFromServer(server.HotKey hotkey)
    {
        // Initialize is re-run here, and only slot 0 is set from the packet; the other slots keep
        // their values.
        Initialize();
        Hotkey_Setting(0, hotkey.Code);
    }
    #endregion
}
