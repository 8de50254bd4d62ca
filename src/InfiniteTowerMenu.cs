/*
 * Entry menu of the infinite tower, showing free entries and a column of tower blocks. Once
 * InfiniteManager has loaded its info, the list is built from four TowerItemUI blocks, each
 * listing several floors. A floor click starts the game, either directly during the tutorial or
 * after IsEnterInfinite allows it.
 */
using Lean;
using server;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class InfiniteTowerMenu : BaseListMenu
{
    public const string PATH = "prefabs/menu/infinite/infinite_tower_menu";

    public Text TxtTickets;

    public Button BtnExit;
    public Button BtnRank;
    
    InfiniteManager cInfiniteManager;
    bool _IsTutorial = false;

    public InfiniteTowerMenu() 
        : base(PATH) { }

    protected override void Awake()
    {
        // The tutorial flag is read once when the menu opens, so later tutorial changes do not
        // affect floor clicks.
        _IsTutorial = Singleton<TutorialController>.Instance.IsTutorial();

        cInfiniteManager = InfiniteManager.Instance;
        cInfiniteManager.InitilizeInfo();

        BtnExit.onClick.AddListener(() =>
        {
            Singleton<SceneController>.Instance.CloseView();
        });

        BtnRank.onClick.AddListener(() =>
        {
            Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, InfiniteRankMenu.PATH));
        });

        base.Awake();
    }

    public override void OnRefresh()
    {
        // State 0 requests the info and state 2 fills the ticket text and list. Any other state
        // leaves the menu unchanged.
        int nLoadState = cInfiniteManager.LoadState();
        if (nLoadState == 0)
        {
            cInfiniteManager.LoadInfo();
        }
        else if (nLoadState == 2)
        {
            TxtTickets.text = string.Format(LeanLocalization.GetText("FM_ENTER_FREE"),
                cInfiniteManager.m_nTicketCount);
            _RefreshList();
        }
    }

    void _RefreshList()
    {
        _ClearListItems();

        // Blocks are inserted from index 3 down to 0, so the block with the highest floors comes
        // first in the list.
        for(int i = 3; i >= 0; --i)
        {
            GameObject itemObj = _InsertListItem();
            TowerItemUI ti = itemObj.GetComponent<TowerItemUI>();
            ti.RefreshInfo(i);
            ti.SetListener(_OnClickFloor);
        }
        
        // The scroll target is m_nTotalFloor over 20, for example 0.5 for 10 floors.
        _ScrollTo(cInfiniteManager.m_nTotalFloor / 20f);
    }

    void _OnClickFloor(int floor)
    {
        if (_IsTutorial) // 튜토리얼은 Free로 입장
        {
            cInfiniteManager.StartGame(floor);
            Singleton<TutorialController>.Instance.CompleteTutorial();
            return;
        }

        // Outside the tutorial, nothing happens when IsEnterInfinite refuses the floor.
        if(cInfiniteManager.IsEnterInfinite(floor))
        {
            cInfiniteManager.StartGame(floor);
        }
    }
}
