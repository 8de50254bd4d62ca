/*
 * Shows the result of an individual or guild PvP battle. SetChangeInfo reads the win flag, the
 * score change and the reward from the ChangeMenuInfo. OnRefresh shows them with the score from
 * PvpManager or GuildBattleManager, chosen by PvpState.Type. Both buttons and the back key leave
 * through OnBackPressed, which queues the loading menu with an exit state picked per battle type.
 * Reward types 1, 2 and 4 produce an item; any other type leaves _RewardItem empty.
 */
using Lean;
using UnityEngine;
using UnityEngine.UI;

public class PvpResultMenu : BaseMenu
{
    #region Menu Key
    public new const string PATH = "prefabs/menu/pvp/pvp_result_menu";

    public const int KEY_RESULT = 0;
    public const int KEY_REWARD_TYPE = 1;
    public const int KEY_REWARD_ID = 2;
    public const int KEY_REWARD_COUNT = 3;
    public const int KEY_CHANGE_SCORE = 4;
    #endregion

    public Button BtnMenu;
    public Button BtnExit;

    public CombatResultItem ObjRewardContainer;

    public Text TxtResult;
    public Text TxtScore;

    private CItem _RewardItem;

    private bool _IsWin = false;
    private int _ChangedScore = 0;
    private int _ExitState = 0;

    public PvpResultMenu() : base(PATH)
    {
    }

    protected override void Awake()
    {
        base.Awake();

        // Reset here so OnBackPressed can tell a button choice from a plain back press.
        _ExitState = 0;

        BtnMenu.onClick.AddListener(() =>
        {
            // Each button picks a different exit state for individual and guild battles: 13 or 19
            // here, and 8 or 1 for BtnExit.
            if (PvpState.Type == PvpState.TYPE_INDIVIDUAL)
                _ExitState = 13;
            else
                _ExitState = 19;

            Singleton<SceneController>.Instance.CloseView();
        });

        BtnExit.onClick.AddListener(() =>
        {
            if (PvpState.Type == PvpState.TYPE_INDIVIDUAL)
                _ExitState = 8;
            else
                _ExitState = 1;

            Singleton<SceneController>.Instance.CloseView();
    });
    }

    public override void SetChangeInfo(ChangeMenuInfo info)
    {
        _IsWin = info.GetData(KEY_RESULT, 0) == 1;

        int rewardType = info.GetData(KEY_REWARD_TYPE, -1);
        // A missing reward type returns before the score change is read and before _RefreshActive
        // runs. The score change then stays at its previous value, and BtnMenu keeps its
        // visibility.
        if (rewardType == -1)
        {
            return;
        }

        long rewardId = info.GetData(KEY_REWARD_ID, 0L);
        int rewardCount = info.GetData(KEY_REWARD_COUNT, 0);

        _ChangedScore = info.GetData(KEY_CHANGE_SCORE, 0);

        switch (rewardType)
        {
            case 2:     // 소모성 아이템.
                {
                    CItem inven = Inventory.Instance.GetItem(rewardId);

                    _RewardItem = new CItem();
                    inven.CopyTo(_RewardItem);
                    _RewardItem.prBundle.SetValue(rewardCount);
                }
                break;

            case 4:     // 골드
                {
                    // The reward id arrives negated, so its sign is flipped before the category
                    // check. The built item carries the category-16 code, a DBID equal to the
                    // negative of that code, and rewardCount as its bundle.
                    int cate = Util.GetCategory((int)-(rewardId));
                    if (cate == 16)
                    {
                        _RewardItem = new CItem();
                        _RewardItem.nCode = Util.GetCode(16, 1);
                        _RewardItem.nDBID = -(_RewardItem.nCode);
                        _RewardItem.prBundle.SetValue(rewardCount);
                    }
                }
                break;

            case 1:     // 장비.
                {
                    CItem inven = Inventory.Instance.GetItem(rewardId);
                    if (inven != null)
                    {
                        _RewardItem = new CItem();
                        inven.CopyTo(_RewardItem);
                    }
                }
                break;
        }        

        _RefreshActive();
    }

    public override void OnRefresh()
    {
        // A reward whose code is 0 is hidden just like a null one.
        if (_RewardItem == null || _RewardItem.nCode == 0)
        {
            this.ObjRewardContainer.gameObject.SetActive(false);
        }
        else
        {
            this.ObjRewardContainer.gameObject.SetActive(true);
            this.ObjRewardContainer.RefreshInfo(_RewardItem);
        }

        TxtResult.text = (_IsWin) ? LeanLocalization.GetText("FM_WIN") : LeanLocalization.GetText("FM_LOSE");
        
        // Individual battles read PvpManager's score and show a plus only for positive changes;
        // guild battles show GuildBattleManager.BattleScore instead.
        if (PvpState.Type == PvpState.TYPE_INDIVIDUAL)
        {
            if (_ChangedScore > 0)
                TxtScore.text = string.Format("{0}(+{1})", PvpManager.Instance.m_pMyPvpInfo.nScore, _ChangedScore);
            else
                TxtScore.text = string.Format("{0}({1})", PvpManager.Instance.m_pMyPvpInfo.nScore, _ChangedScore);
        }
        else
            TxtScore.text = string.Format("{0}(+{1})", GuildBattleManager.Instance.BattleScore, _ChangedScore);
    }

    public override bool OnBackPressed()
    {
        // With no button choice, the back key uses the same state as BtnExit: 8 for individual
        // battles and 1 for guild battles.
        if (_ExitState == 0)
        {
            if (PvpState.Type == PvpState.TYPE_INDIVIDUAL)
                _ExitState = 8;
            else
                _ExitState = 1;
        }

        // The exit state travels to the loading menu as its data, and false is returned instead of
        // the base handler's result.
        Singleton<SceneController>.Instance.AppendMenu(
           new ChangeMenuInfo(2, "prefabs/menu/loading/loading_menu", _ExitState));
        return false;
    }

    protected void Update()
    {
        Map.Instance.PauseMap_Draw();
    }

    private void _RefreshActive()
    {
        CQuestInfo mainQuest = QuestManager.Instance.m_pCurMainQuest;
        // Type 21 of the current main quest hides the group holding BtnMenu, which leaves only the
        // exit route.
        int questType = DataUtil.GetInfo(mainQuest.nCode, 2);     // 퀘스트 타입.

        if (questType == 21)
        {
            this.BtnMenu.transform.parent.gameObject.SetActive(false);
        }
    }
}
