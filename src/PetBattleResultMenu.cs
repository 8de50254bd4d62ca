/*
 * Shows the result of a pet battle. SetChangeInfo reads the win flag, the score change and the
 * reward from the ChangeMenuInfo passed in, and copies the reward item or pet out of Inventory.
 * OnRefresh then draws these values beside the current score from PetBattleManager. Both buttons
 * and the back key leave through OnBackPressed, which queues the loading menu with an exit state
 * chosen by the button pressed. _ExitState must stay 0 until a button sets it, because
 * OnBackPressed reads 0 as "no choice made".
 */
using Lean;
using UnityEngine;
using UnityEngine.UI;

public class PetBattleResultMenu : BaseMenu
{
    #region [CONST] STATE.
    public const string PATH = "prefabs/menu/petbattle/petbattle_result_menu";

    public const int KEY_RESULT = 0;
    public const int KEY_REWARD_TYPE = 1;
    public const int KEY_REWARD_ID = 2;
    public const int KEY_REWARD_COUNT = 3;
    public const int KEY_CHANGE_SCORE = 4;
    #endregion

    #region Variables (UI)
    public Button BtnMenu;    
    public Button BtnExit;

    public CombatResultItem ObjRewardContainer;

    public Text TxtResult;
    public Text TxtScore;    
    #endregion

    #region Variables (Data)
    /// <summary>
    /// Each SetChangeInfo case fills at most one of these, and OnRefresh shows whichever one is
    /// non-null.
    /// </summary>
    private CItem _RewardItem;
    private CPetInfo _RewardPet;

    private bool _IsWin = false;
    private int _ChangedScore = 0;
    private int _ExitState = 0;
    #endregion

    public PetBattleResultMenu() : base(PATH)
    {
    }

    protected override void Awake()
    {
        base.Awake();

        // Reset here so OnBackPressed can tell a button choice (14 or 10) from a plain back press.
        _ExitState = 0;

        BtnMenu.onClick.AddListener(() =>
            {
                _ExitState = 14;
                Singleton<SceneController>.Instance.CloseView();
            });

        BtnExit.onClick.AddListener(() =>
            {
                _ExitState = 10;
                Singleton<SceneController>.Instance.CloseView();
            });
    }

    public override void SetChangeInfo(ChangeMenuInfo info)
    {
        // With no data the result keeps its defaults (a loss, no reward, score change 0), but
        // _RefreshActive still runs.
        if (info.Data != null)
        {
            _IsWin = info.GetData(KEY_RESULT, 0) == 1;

            int rewardType = info.GetData(KEY_REWARD_TYPE, -1);
            // A missing reward type returns here, before the score change is read and before
            // _RefreshActive runs. The score change then keeps its previous value (0 on a fresh
            // menu), and BtnMenu keeps its visibility.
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
                        // The copied item's bundle is then overwritten with rewardCount from the
                        // message, so the container shows the amount given in the data.
                        CItem inven = Inventory.Instance.GetItem(rewardId);

                        _RewardItem = new CItem();
                        inven.CopyTo(_RewardItem);
                        _RewardItem.prBundle.SetValue(rewardCount);
                    }
                    break;

                case 4:     // 골드
                    {
                        // The reward id arrives negated, so flipping its sign and casting it to
                        // int gives the code whose category is checked. A new CItem is then built
                        // from the category-16 code, with a DBID equal to the negative of that
                        // code and rewardCount as its bundle.
                        int cate = Util.GetCategory((int) - (rewardId));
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
                        // Equipment and pets are copied only when the inventory finds them;
                        // otherwise no reward is shown.
                        if (inven != null)
                        {
                            _RewardItem = new CItem();
                            inven.CopyTo(_RewardItem);
                        }
                    }
                    break;

                case 3:     // 탈것.
                    {
                        CPetInfo pet = Inventory.Instance.GetPet(rewardId);
                        if (pet != null)
                        {
                            _RewardPet = new CPetInfo();
                            pet.CopyTo(_RewardPet);
                        }
                    }
                    break;
            }
        }

        _RefreshActive();
    }

    public override void OnRefresh()
    {
        // Hidden first so a result without a reward shows no container. If both an item and a pet
        // are set, the pet is written last and replaces the item.
        this.ObjRewardContainer.gameObject.SetActive(false);

        if (_RewardItem != null)
        {
            this.ObjRewardContainer.gameObject.SetActive(true);
            this.ObjRewardContainer.RefreshInfo(_RewardItem);
        }
            
        if (_RewardPet != null)
        {
            this.ObjRewardContainer.gameObject.SetActive(true);
            this.ObjRewardContainer.RefreshInfo(_RewardPet);
        }

        TxtResult.text = (_IsWin) ?
            LeanLocalization.GetText("FM_WIN") : LeanLocalization.GetText("FM_LOSE");

        // Only positive changes get an explicit plus. A score of 1200 with change 15 gives
        // "1200(+15)", while -8 gives "1200(-8)" and 0 gives "1200(0)".
        if (_ChangedScore > 0)
        {
            TxtScore.text = string.Format("{0}(+{1})",
                PetBattleManager.Instance.m_pMyPvpInfo.nScore, _ChangedScore);
        }
        else
        {
            TxtScore.text = string.Format("{0}({1})",
                PetBattleManager.Instance.m_pMyPvpInfo.nScore, _ChangedScore);
        }
    }

    public override bool OnBackPressed()
    {
        // A back press with no button choice falls back to 10, the same state BtnExit sets.
        if (_ExitState == 0)
        {
            _ExitState = 10;
        }

        // The exit state travels to the loading menu as its data, and false is returned instead of
        // the base handler's result.
        Singleton<SceneController>.Instance.AppendMenu(
            new ChangeMenuInfo(2, "prefabs/menu/loading/loading_menu", _ExitState)); //전투 초기화후 이동
        return false;
    }

    protected void Update()
    {
        Map.Instance.PauseMap_Draw();
    }

    private void _RefreshActive()
    {
        CQuestInfo mainQuest = QuestManager.Instance.m_pCurMainQuest;
        // Reads the type of the current main quest by its code. Type 21 hides the whole group
        // holding BtnMenu, which leaves only the exit state (10) reachable.
        int questType = DataUtil.GetInfo(mainQuest.nCode, 2);     // 퀘스트 타입.

        if (questType == 21)
        {
            this.BtnMenu.transform.parent.gameObject.SetActive(false);
        }
    }
}
