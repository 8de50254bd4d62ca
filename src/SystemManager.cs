/*
 * Tracks which systems (the code's "tutorial" values) and maps are open, where the seven town
 * bosses are, a countdown for a special store, and a deferred money view refresh. Set_SystemOpen,
 * Set_SystemOpenLevel and Set_BossOpen each walk the main quest chain. Each starts at
 * m_pMainQuest[0], follows the next code read at field 15 through Util.GetNo, and stops after the
 * quest count from DataUtil.GetCount(7, 0). Initialize must run before these walks, because it
 * caches the quest manager and slot info and allocates m_nMapOpen.
 */
using System.Collections.Generic;
using System;

public class SystemManager
{
    private static SystemManager _instance = null;
    public static SystemManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SystemManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// All seven boss slots are filled, so SetTownBoss_Init and Set_BossOpen can write their fields
    /// directly.
    /// </summary>
    private SystemManager()
    {
        for (int idx = 0; idx < 7; ++idx)
        {
            m_pTownBoss[idx] = new CTownBoss();
        }
    }


    public List<int> m_pSystemOpen = new List<int>();
    public Dictionary<int, int> m_pSystemOpenLevel = new Dictionary<int, int>();
    public int[] m_nMapOpen;
    //마을 보스 리스트
    public CTownBoss[] m_pTownBoss = new CTownBoss[7];
    /// <summary>
    /// Parallel to m_pTownBoss: slot i uses boss code 61000 + nBossNo[i], so slot 0 gives 61089.
    /// </summary>
    int[] nBossNo = { 89,90,91,92,94,95,99 };

    private QuestManager cQuestManager = null;
    private CSlotInfo pSlotInfo = null;

    public void Initialize()
    {
        cQuestManager = QuestManager.Instance;

        pSlotInfo = GameGlobal.m_pSlotInfo;

        int cnt = DataUtil.GetCount(8, 0);
        // The length matches the count that Set_MapOpen loops over, so its indices stay in range.
        m_nMapOpen = new int[cnt];
    }

    /// <summary>
    /// Unlike Set_SystemOpen, this walk does not stop at the current quest. It stops at a zero
    /// quest code, a zero next code, or after cnt steps. Each quest with a nonzero tutorial value
    /// stores the level read at field 0, keyed by that tutorial value.
    /// </summary>
    public void Set_SystemOpenLevel()
    {
        CQuestInfo pQuest = cQuestManager.m_pCurMainQuest;
        int cnt = DataUtil.GetCount(7, 0);
        int index = 0;
        m_pSystemOpenLevel.Clear();
        for (int i = 0; i < cnt; i++)
        {
            CQuestInfo pInfo = cQuestManager.m_pMainQuest[index];
            if (pInfo.nCode == 0)
                return;

            int tutorial = DataUtil.GetInfo(pInfo.nCode, 17);
            if (tutorial != 0)
            {
                int level = DataUtil.GetInfo(pInfo.nCode, 0);
                m_pSystemOpenLevel.Add(tutorial, level);
            }

            int nNextCode = DataUtil.GetInfo(pInfo.nCode, 15);
            if (nNextCode == 0)
                return;

            index = Util.GetNo(nNextCode);
        }
    }

    /// <summary>
    /// Rebuilds the state from scratch. Maps reset to closed except index 134, and the system list
    /// is cleared. The current quest still registers its tutorial, because SetSystemOpen runs
    /// before the stop check. Only earlier quests are marked state 4, get their progress count set
    /// from field 4, and unlock their maps.
    /// </summary>
    public void Set_SystemOpen()
    {
        CQuestInfo pQuest = cQuestManager.m_pCurMainQuest;
        int cnt = DataUtil.GetCount(7, 0);
        int index = 0;
        Util.Memset(m_nMapOpen, 0);
        m_nMapOpen[134] = 1;
        m_pSystemOpen.Clear();

        for (int i = 0; i < cnt; i++)
        {
            CQuestInfo pInfo = cQuestManager.m_pMainQuest[index];
            if (pInfo.nCode == 0)
                return;

            SetSystemOpen(pInfo.nCode, true);


            if (pQuest.nCode == pInfo.nCode)
                return;

            pInfo.nState = 4;
            pInfo.prCount.SetValue(DataUtil.GetInfo(pInfo.nCode, 4));
            Set_MapOpen(pInfo.nCode);

            int nNextCode = DataUtil.GetInfo(pInfo.nCode, 15);
            index = Util.GetNo(nNextCode);

            int tutorial = DataUtil.GetInfo(pInfo.nCode, 17);
            // When the tutorial value is 7 and the saved town is 18, both the saved town and the
            // next map become 1.
            if (tutorial == 7)
            {
                if (pSlotInfo.nSaveTown == 18)
                {
                    pSlotInfo.nSaveTown = pSlotInfo.nNextMap = 1;
                }
            }

        }
    }

    /// <summary>
    /// With init true, as used by the rebuild, no analytics are sent. With init false, tutorial 1
    /// and tutorial 18 each send their own analytics event. Values of 0 or less are ignored.
    /// </summary>
    public void SetSystemOpen(int nCode, bool init)
    {
        int tutorial = DataUtil.GetInfo(nCode, 17);
        if (tutorial <= 0)
            return;

        m_pSystemOpen.Add(tutorial);

        if (!init)
        {
            if (tutorial == 1)
            {
                AndroidHelper.Instance.SendAnalytics(6, 0, string.Empty);
            }
            else if(tutorial == 18)
            {
                AndroidHelper.Instance.SendAnalytics(7, 0, string.Empty);
            }
        }
    }

    public bool CheckSystemOpen(int tutorial)
    {
        // Only presence is tested, so a tutorial added twice makes no difference.
        return (m_pSystemOpen.IndexOf(tutorial) >= 0);
    }

    public int GetSystemOpenLevel(int tutorial)
    {
        int level = 0;
        // TryGetValue sets level to 0 when there is no entry, so unknown tutorials report level 0.
        m_pSystemOpenLevel.TryGetValue(tutorial, out level);
        return level;
    }

    //로딩 : 줄거리 이후 맵 오픈
    public void Set_MapOpen(int nCode)
    {
        int cnt = DataUtil.GetCount(8, 0);

        for (int i = 0; i < cnt; i++)
        {
            int code = DataUtil.GetInfo(8, 0, i, 13);
            if (nCode == code || code == 0)
                m_nMapOpen[i] = 1;
        }
    }

    public int[] GetMapOpen()
    {
        return m_nMapOpen;
    }

    public void SetTownBoss_Init()
    {
        int[] xPos = { 23, 16, 16, 13, 9, 16, 19 };
        int[] yPos = { 10, 12, 9, 18, 39, 7, 13 };
        for (int i = 0; i < 7; ++i)
        {
            // -1 means the boss is not yet placed on a map; Set_BossOpen assigns the real map
            // number.
            m_pTownBoss[i].nMapNo = -1;
            m_pTownBoss[i].nBossCode = 61000 + nBossNo[i];
            m_pTownBoss[i].nPosX = xPos[i];
            m_pTownBoss[i].nPosY = yPos[i];
        }
    }
    /// <summary>
    /// Stops before the current quest, so only bosses from finished chain quests are activated.
    /// </summary>
    public void Set_BossOpen()
    {
        CQuestInfo pInfo;
        CQuestInfo pQuest = cQuestManager.m_pCurMainQuest;
        int index = 0;

        int cnt = DataUtil.GetCount(7, 0);
        for (int i = 0; i < cnt; i++)
        {
            pInfo = cQuestManager.m_pMainQuest[index];
            if (pInfo.nCode == 0 || pQuest.nCode == pInfo.nCode)
                return;
            Set_BossOpen(pInfo.nCode);
            int nNextCode = DataUtil.GetInfo(pInfo.nCode, 15);
            index = Util.GetNo(nNextCode);
        }
    }

    /// <summary>
    /// The monster code at field 3 is compared with each slot's 61000 + nBossNo value. The first
    /// match gets its map number from Util.GetNo of field 11. No match changes nothing.
    /// </summary>
    public void Set_BossOpen(int nCode)
    {
        //마을에 있는 보스 활성화
        int nMonsterCode = DataUtil.GetInfo(nCode, 3);
        int nMapCode = DataUtil.GetInfo(nCode, 11);
        int nSubMapCode = DataUtil.GetInfo(nCode, 16);

        for (int i = 0; i < 7; ++i)
        {
            int nBossCode = 61000 + nBossNo[i];
            if (nMonsterCode == nBossCode)
            {
                m_pTownBoss[i].nMapNo = Util.GetNo(nMapCode);
                return;
            }
        }

    }
    #region 특별매장
    public long SpecialStoreID;
    public int SpecialStoreCode;
    public int SpecialStoreTime;

    /// <summary>
    /// Starts a 180-tick countdown and turns notification 17 on.
    /// </summary>
    public void SetSpecialStore(long storeid, int code)
    {
        SpecialStoreID = storeid;
        SpecialStoreCode = code;
        SpecialStoreTime = 180;
        NotificationManager.ChangeStatus(17, true);
    }
    /// <summary>
    /// A store ID of 0 or less means no active store, and nothing happens. Each call takes one
    /// tick, so with the time at 1 the next call reaches 0 and clears the store.
    /// </summary>
    public void CheckSpecialStore()
    {
        if (SpecialStoreID <= 0)
            return;
        if (--SpecialStoreTime <= 0)
        {
            InitSpecialStore();
        }
    }
    public void InitSpecialStore()
    {
        SpecialStoreID = 0;
        SpecialStoreCode = 0;
        SpecialStoreTime = 0;
        NotificationManager.ChangeStatus(17, false);
    }
    #endregion

    #region 화폐 출력 업데이트

    System.Action pMoneyViewListener;
    public void SetMoneyRefreshListener(System.Action listener)
    {
        pMoneyViewListener = listener;
    }

    /// <summary>
    /// RefreshMoney only sets this flag. RefreshMoneyView, when polled, runs the listener once for
    /// any number of requests since the last poll, and clears the flag even when no listener is
    /// set.
    /// </summary>
    bool isRefreshMoney;

    public void RefreshMoney()
    {
        isRefreshMoney = true;
    }

    public void RefreshMoneyView()
    {
        if (isRefreshMoney)
        {
            if (pMoneyViewListener != null)
                pMoneyViewListener();
            isRefreshMoney = false;
        }
    }
    #endregion
}
