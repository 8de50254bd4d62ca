/*
 * Shows a two-tab reward popup. Tab 0 lists battle rewards as one list row per reward group, and
 * any other tab fills fixed grade slots. Awake caches the grade item components and registers the
 * sub-tab listener, and Start wires the close button and opens tab 0. Each tab change goes through
 * _RefreshList, which clears the list rows and the three shared group buffers before one of the
 * two fill methods rebuilds them. RewardState must be set before Start, because both fills read
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleRewardPopup : BaseListPopup
{
    public const string PATH = "prefabs/popup/reward/battle_reward_popup";

    private const int TYPE_BATTLE_REWARD = 0;
    private const int TYPE_BATTLe_GRADE = 1;

    public GameObject ObjReward;
    public GameObject ObjGrade;
    public GameObject[] ObjGradeItems;
    public Button BtnClose;

    /// <summary>
    /// Picks which reward data set both tabs read, and is passed on to every list row and grade
    /// slot.
    /// </summary>
    public int RewardState { get; set; }

    private RankGradeItem[] pGradeItems;
    private int nCurrentType;

    /// <summary>
    /// Group values in first-seen order; only the reward tab uses it, to order its rows.
    /// </summary>
    private System.Collections.Generic.List<int> pRewardValues;
    /// <summary>
    /// Maps a group value to the first entry index seen for it, while pMaxItems holds the last
    /// index where one is set.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, int> pMinItems;
    private System.Collections.Generic.Dictionary<int, int> pMaxItems;

    public BattleRewardPopup() : base(PATH)
    {
    }

    protected override void Awake()
    {
        base.Awake();

        var containerUI = GetComponentInChildren<BaseTabContainerUI>();
        if (containerUI != null)
        {
            containerUI.SetListener(_OnSubTabChanged);
        }

        pRewardValues = new System.Collections.Generic.List<int>();
        pMinItems = new System.Collections.Generic.Dictionary<int, int>();
        pMaxItems = new System.Collections.Generic.Dictionary<int, int>();

        // One RankGradeItem per grade object, in the same order, so slot i of ObjGradeItems is
        // refreshed through pGradeItems[i].
        pGradeItems = new RankGradeItem[ObjGradeItems.Length];
        for (int i = 0; i < ObjGradeItems.Length; i++)
        {
            pGradeItems[i] = ObjGradeItems[i].GetComponent<RankGradeItem>();
        }
    }

    private void Start()
    {
        BtnClose.onClick.AddListener(() => { _ClosePopup(1); });

        _OnSubTabChanged(0);
    }

    private void _OnSubTabChanged(int index)
    {
        nCurrentType = index;

        _RefreshList();
    }

    private void _RefreshList()
    {
        // Clearing here keeps groups from a previous tab or RewardState out of the new fill.
        _ClearListItems();
        pRewardValues.Clear();
        pMinItems.Clear();
        pMaxItems.Clear();

        if (nCurrentType == TYPE_BATTLE_REWARD)
        {
            ObjReward.SetActive(true);
            ObjGrade.SetActive(false);

            _RefreshRewardList();
        }
        else
        {
            ObjReward.SetActive(false);
            ObjGrade.SetActive(true);

            _RefreshGradeList();
        }
    }

    private void _RefreshRewardList()
    {
        // Entries with the same group need not be adjacent, and max is simply the last index seen.
        // For example, groups [0, 5, 5, 7, 5] skip the 0, give 5 the span 1..4 and 7 the span
        // 3..3, and produce two rows in the order 5, 7.
        int nCount = DataUtil.GetCount(100, RewardState);
        for (int i = 0; i < nCount; i++)
        {
            int nGroup = DataUtil.GetInfo(100, RewardState, i, 3);
            if (nGroup == 0)
            {
                continue;
            }

            if (pMinItems.ContainsKey(nGroup))
            {
                pMaxItems[nGroup] = i;
            }
            else
            {
                pMinItems.Add(nGroup, i);
                pMaxItems.Add(nGroup, i);
                pRewardValues.Add(nGroup);
            }
        }

        for (int i = 0; i < pRewardValues.Count; i++)
        {
            var item = _InsertListItem().GetComponent<BattleRewardListItem>();
            int nRankingValue = pRewardValues[i];

            item.RefreshInfo(RewardState, pMinItems[nRankingValue], pMaxItems[nRankingValue]);
        }
    }

    private void _RefreshGradeList()
    {
        int nCount = DataUtil.GetCount(37, 0);
        for (int i = 0; i < nCount; i++)
        {
            // Group 6 entries are skipped. The first entry of a group sets its min and each later
            // one sets its max, so groups [0, 0, 1, 6, 1] give group 0 min 0 max 1 and group 1 min
            // 2 max 4.
            int nGroup = DataUtil.GetInfo(37, 0, i, 0);
            if (nGroup == 6)
            {
                continue;
            }
            
            if (pMinItems.ContainsKey(nGroup))
            {
                if (pMaxItems.ContainsKey(nGroup))
                {
                    pMaxItems[nGroup] = i;
                }
                else
                {
                    pMaxItems.Add(nGroup, i);
                }
            }
            else
            {
                pMinItems.Add(nGroup, i);
            }
        }

        // Slot i looks up group value i directly, so grade groups are expected to be numbered from
        // 0 up to the slot count minus one.
        for (int i = 0; i < ObjGradeItems.Length; i++)
        {
            pGradeItems[i].RefreshInfo(RewardState, i, pMinItems[i], pMaxItems[i]);
        }
    }
}
