/*
 * Shows the current main and sub quests with their state and lets the player toggle auto-quest for
 * either one. The panel redraws on enable, after each button click, and whenever QuestManager
 * calls the refresh listener registered while enabled. In dungeon, gold, roottower, pure engine
 * and raid maps, auto-quest is turned off on enable and both buttons do nothing. Description text
 * is built with rich-text color tags from the two constants.
 */
using Lean;
using UnityEngine;
using UnityEngine.UI;

public class QuestModule : MonoBehaviour
{
    /// <summary>
    /// Hex colors for rich-text tags. COLOR_PALYING marks active text; COLOR_WARNING marks
    /// level-gated or empty-quest text.
    /// </summary>
    private const string COLOR_PALYING = "#61a50d";
    private const string COLOR_WARNING = "#ff0000";

    public GameObject ObjMainQuestAuto;
    public GameObject ObjSubQuestAuto;

    public Button BtnMainQuest;
    public Button BtnSubQuest;

    public Text TxtMainQuestName;
    public Text TxtMainQuestDesc;
    public Text TxtSubQuestName;
    public Text TxtSubQuestDesc;

    private QuestManager cQuestManager;

    void Awake()
    {
        cQuestManager = QuestManager.Instance;
        BtnMainQuest.onClick.AddListener(delegate ()
        {
            this._OnClickMainQuest();
        });
        BtnSubQuest.onClick.AddListener(delegate ()
        {
            this._OnClickSubQuest();
        });
    }

    //--------------------------------------------------------------------------------------------------
    void OnEnable()
    {
        // 퀘스트 리플래쉬 이벤트 처리
        cQuestManager.SetRefreshListener(_RefreshQuest);
        _InitQuestRefresh();
    }

    //--------------------------------------------------------------------------------------------------
    void OnDisable()
    {
        // Cleared on disable so the manager stops redrawing a hidden panel.
        cQuestManager.SetRefreshListener(null);
    }

    //--------------------------------------------------------------------------------------------------
    void _InitQuestRefresh()
    {
        // Column 2 of the current map's data gives its map category.
        int nMapCategory = DataUtil.GetInfo((int)Category.CATEGORY_MAP, 0, GameGlobal.m_pSlotInfo.nCurMap, 2);
        if (nMapCategory == (int)CATEGORYTYPE_MAP.MAP_DUNGEON || nMapCategory == (int)CATEGORYTYPE_MAP.MAP_GOLD || nMapCategory == (int)CATEGORYTYPE_MAP.MAP_ROOTTOWER ||
            nMapCategory == (int)CATEGORYTYPE_MAP.MAP_PUREENGINE || nMapCategory == (int)CATEGORYTYPE_MAP.MAP_RAID)
        {
            // Sets the temporary auto quest to -1 and calls AutoQuestCheck(false), the same pair a
            // click uses when switching auto off.
            cQuestManager.m_nTempAutoQuest = -1;
            cQuestManager.AutoQuestCheck(false);
        }
        _RefreshQuest();
    }

    //--------------------------------------------------------------------------------------------------
    void _OnClickMainQuest()
    {
        int nMapCategory = DataUtil.GetInfo((int)Category.CATEGORY_MAP, 0, Map.Instance.m_nCurMap, 2);
        // Clicks do nothing on the same five map categories; this check reads Map.Instance rather
        // than the slot info used on enable.
        if (nMapCategory == (int)CATEGORYTYPE_MAP.MAP_DUNGEON || nMapCategory == (int)CATEGORYTYPE_MAP.MAP_GOLD || nMapCategory == (int)CATEGORYTYPE_MAP.MAP_ROOTTOWER ||
            nMapCategory == (int)CATEGORYTYPE_MAP.MAP_PUREENGINE || nMapCategory == (int)CATEGORYTYPE_MAP.MAP_RAID)
        {
            return;
        }
        
        // Toggle: if main is already the auto quest, -1 is requested, otherwise main.
        // AutoQuestCheck(false) then runs, and the panel is redrawn from m_nAutoQuest.
        if (cQuestManager.m_nAutoQuest == (int)AUTO_QUEST.MAIN)
        {
            cQuestManager.m_nTempAutoQuest = -1;
        }
        else
        {
            cQuestManager.m_nTempAutoQuest = (int)AUTO_QUEST.MAIN;
        }
        cQuestManager.AutoQuestCheck(false);
        _RefreshQuest();
    }

    //--------------------------------------------------------------------------------------------------
    void _OnClickSubQuest()
    {
        int nMapCategory = DataUtil.GetInfo((int)Category.CATEGORY_MAP, 0, Map.Instance.m_nCurMap, 2);
        if (nMapCategory == (int)CATEGORYTYPE_MAP.MAP_DUNGEON || nMapCategory == (int)CATEGORYTYPE_MAP.MAP_GOLD || nMapCategory == (int)CATEGORYTYPE_MAP.MAP_ROOTTOWER ||
            nMapCategory == (int)CATEGORYTYPE_MAP.MAP_PUREENGINE || nMapCategory == (int)CATEGORYTYPE_MAP.MAP_RAID)
        {
            return;
        }

        // The same toggle as the main button, applied to SUB.
        if (cQuestManager.m_nAutoQuest == (int)AUTO_QUEST.SUB)
        {
            cQuestManager.m_nTempAutoQuest = -1;
        }
        else
        {
            cQuestManager.m_nTempAutoQuest = (int)AUTO_QUEST.SUB;
        }
        cQuestManager.AutoQuestCheck(false);
        _RefreshQuest();
    }

    //--------------------------------------------------------------------------------------------------
    void _RefreshQuest()
    {
        this._RefreshMainQuest();
        this._RefreshSubQuest();

        // Both markers are hidden first, so at most one is shown: the one matching m_nAutoQuest.
        // Any other value shows neither.
        ObjMainQuestAuto.SetActive(false);
        ObjSubQuestAuto.SetActive(false);

        if (cQuestManager.m_nAutoQuest == (int)AUTO_QUEST.MAIN)
        {
            ObjMainQuestAuto.SetActive(true);
        }
        else if (cQuestManager.m_nAutoQuest == (int)AUTO_QUEST.SUB)
        {
            ObjSubQuestAuto.SetActive(true);
        }
    }

    //--------------------------------------------------------------------------------------------------
    void _RefreshMainQuest()
    {
        CQuestInfo pQuest = cQuestManager.m_pCurMainQuest;

        // The quest's required level from its data, compared with the player's level to choose a
        // format below.
        int nLevel = DataUtil.GetInfo(pQuest.nCode, DataOffset.QUEST_LEVEL);
        int nUserLevel = GameGlobal.m_pSlotInfo.prLevel.GetValue();

        // Runs before pQuest.name and desc are read below.
        cQuestManager.SetQuestTextInfo(pQuest);
        this.TxtMainQuestName.text = pQuest.name;

        // Three formats, each needing desc[0] and desc[1]. In action: desc[0] with a localized
        // suffix, then desc[1] in COLOR_PALYING. Level too low: desc[0] in COLOR_WARNING.
        // Otherwise: desc[0] in COLOR_PALYING and desc[1] plain.
        if (pQuest.nState == QuestManager.QUESTSTATE_ACTION)
        {
            TxtMainQuestDesc.text = string.Format("{0}({1})\n<color={2}>{3}</color>", pQuest.desc[0], LeanLocalization.GetText("UI_TEXT_992"), COLOR_PALYING, pQuest.desc[1]);
        }
        // 레벨 제한이 걸린 경우
        else if (nLevel > nUserLevel)
        {
            this.TxtMainQuestDesc.text = string.Format("<color={0}>{1}</color>\n<color={2}>{3}</color>", COLOR_WARNING, pQuest.desc[0], COLOR_PALYING, pQuest.desc[1]);
        }
        // 노말 상태인 경우
        else this.TxtMainQuestDesc.text = string.Format("<color={0}>{1}</color>\n{2}", COLOR_PALYING, pQuest.desc[0], pQuest.desc[1]);
    }

    //--------------------------------------------------------------------------------------------------
    void _RefreshSubQuest()
    {
        // A closed sub-quest system hides the button and leaves its texts unchanged.
        if (SystemManager.Instance.CheckSystemOpen(TutorialController.KIND_SUBQUEST) == false)
        {
            this.BtnSubQuest.gameObject.SetActive(false);
            return;
        }

        CQuestInfo pQuest = cQuestManager.m_pCurSubQuest;

        cQuestManager.SetQuestTextInfo(pQuest);
        this.TxtSubQuestName.text = pQuest.name;

        if (pQuest.nState == QuestManager.QUESTSTATE_ACTION)
        {
            TxtSubQuestDesc.text = string.Format("{0}({1})\n<color={2}>{3}</color>", pQuest.desc[0], LeanLocalization.GetText("UI_TEXT_992"), COLOR_PALYING, pQuest.desc[1]);
        }
        else if (pQuest.nCode == 0)
        {
            // Code 0 means no sub quest: the name and description are replaced with localized
            // text, with the description in COLOR_WARNING, and desc is not read.
            this.TxtSubQuestName.text = string.Format(LeanLocalization.GetText("FM_SQUEST_NAME"), LeanLocalization.GetText("UI_TEXT_64"));
            this.TxtSubQuestDesc.text = string.Format("<color={0}>{1}</color>", COLOR_WARNING, LeanLocalization.GetText("UI_TEXT_790"));
        }
        else TxtSubQuestDesc.text = string.Format("<color={0}>{1}</color>\n{2}", COLOR_PALYING, pQuest.desc[0], pQuest.desc[1]);

        // Shown on every path that reaches here, including the code-0 case.
        this.BtnSubQuest.gameObject.SetActive(true);
    }
}
