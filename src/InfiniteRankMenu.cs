/*
 * Ranking menu for the infinite tower with a single tab. Rankings come from InfiniteManager. A
 * refresh starts loading when LoadedRank is 0, and when it is 2 it builds one row per entry of
 * m_pRanks, replacing each row's score text with a floor and a time.
 */
using UnityEngine;
using Lean;
public class InfiniteRankMenu : BaseListMenu
{
    public const string PATH = "prefabs/menu/infinite/infinite_rank_menu";
    public static readonly string[] TAB_LABELS = new string[]
    {
        "UI_TEXT_974",
    };

    InfiniteManager cInfiniteManager;

    public InfiniteRankMenu() : base(PATH, TAB_LABELS) { }

    protected override void Awake()
    {
        base.Awake();

        cInfiniteManager = InfiniteManager.Instance;

        // Resetting LoadedRank makes every opening fetch the ranking again instead of reusing the
        // last one.
        cInfiniteManager.LoadedRank = 0;
    }

    public override void OnRefresh()
    {
        if (cInfiniteManager.LoadedRank == 0)
        {
            cInfiniteManager.LoadRank();
        }
        else if (cInfiniteManager.LoadedRank == 2)
        {
            _RefreshList();
        }
    }

    void _RefreshList()
    {
        _ClearListItems();

        var ranks = cInfiniteManager.m_pRanks;

        for (int i = 0; i < ranks.Count; ++i)
        {
            var itemObj = _InsertListItem();

            var rankListItem = itemObj.GetComponent<RankListItem>();
            rankListItem.RefreshInfo(i, ranks[i], 2);

            // Value1 holds both the floor and the time. InfiniteManager splits it, and the
            // zero-based floor is shown plus one.
            int nFloor = cInfiniteManager.GetFloorFromScore(ranks[i].Value1);
            int nSec = cInfiniteManager.GetTimeFromScore(ranks[i].Value1);

            rankListItem.TxtScore.text = string.Format(LeanLocalization.GetText("FM_INFINITE_RESULT_TIME"), 
                nFloor + 1, Util.ConvertTimeToString(nSec));
        }
    }
}
