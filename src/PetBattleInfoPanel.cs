/*
 * Shows the player's pet-battle standing, ticket count, recovery timer, reward gauge and recent
 * results, all read from the PetBattleManager singleton. Awake caches the manager's info object
 * and result list, so it must run before Update or OnRefresh use them. Update counts the ticket
 * recovery timer down once per frame and adds tickets up to the VIP cap. OnRefresh redraws the
 * summary texts and rebuilds the result list. The entrance button hands off to the manager, and
 * the reward button opens a popup whose success callback resets the reward counter and advances
 * the reward grade.
 */
using UnityEngine;
using UnityEngine.UI;


using System.Collections.Generic;

public class PetBattleInfoPanel : BaseListPanel
{
    public Image        ImgGrade;
    public Text         TxtGrade;
    public Text         TxtRanking;
    public Text         TxtScore;
    public Text         TxtRecord;
    public Text         TxtVictories;
    public Text         TxtTicket;
    public Text         TxtTime;
    public NormalGaugeUI ObjRewardGauge;

    public Button       BtnReward;
    public Button       BtnEnter;

    CMyPvpInfo          pPvpInfo;
    public List<CResultsItem> pResults;

    PetBattleManager cPetbattleManager;

    protected override void Awake()
    {
        base.Awake();

        cPetbattleManager = PetBattleManager.Instance;

        // Both are read only once here, so if the manager later reassigns these fields, this panel
        // does not see the change.
        pPvpInfo        = cPetbattleManager.m_pMyPvpInfo;
        pResults        = cPetbattleManager.m_pResults;

        BtnEnter.onClick.AddListener(OnClickEntrance);
        BtnReward.onClick.AddListener(OnClickReward);
    }

    void Update()
    {
        // nRecovery counts Update calls and is decremented before the test, so a value of 1 fires
        // on the next frame. The value -1 marks a full stock: decrementing moves it further from
        // zero, so this branch does not run.
        if (--pPvpInfo.nRecovery == 0)
        {
            CVipInfo pVipInfo = PaymentManager.m_pVipInfo;
            int nMax  = pVipInfo.nMaxPetBattleToken;
            // Example with nMax 5: nPossible 4 becomes 5, is clamped and the timer is parked at
            // -1. nPossible 2 becomes 3, and the timer restarts at nPetBattleTick.
            if (++pPvpInfo.nPossible >= nMax)
            {
                pPvpInfo.nPossible  = nMax;
                pPvpInfo.nRecovery  = -1;
            }
            else
            {
                pPvpInfo.nRecovery  = pVipInfo.nPetBattleTick;
            }
            // The ticket label is rewritten only when the count changes, while the time label
            // below is rewritten every frame.
            TxtTicket.text      = string.Format("{0} : {1}/{2}", Lean.LeanLocalization.GetText("UI_TEXT_233", true), pPvpInfo.nPossible, nMax);
        }
        TxtTime.text            = string.Format(" ({0})", Util.ConvertTicketTime(pPvpInfo.nRecovery));
    }
    public override void OnRefresh ()
    {
        _RefreshInfo();
        _RefreshList();
    }

    void _RefreshInfo()
    {
        // total is the number of games in the current record. With no games, both the ranking and
        // the record show "---".
        int total = pPvpInfo.nCurWin + pPvpInfo.nCurLose;

        ImgGrade.sprite     = IconPool.Instance.GetPvpGradeIcon (pPvpInfo.nGrade);

        TxtGrade.text       = Util.ChangeGradeToTier(pPvpInfo.nGrade);
        // The rank also has to be positive before it is formatted, so a rank of 0 shows "---" even
        // after games have been played.
        TxtRanking.text     = string.Format("{0} : {1}", Lean.LeanLocalization.GetText("UI_TEXT_266", true), total > 0 && pPvpInfo.nRanking > 0 ? Common.FormatRanking(pPvpInfo.nRanking) : "---");
        TxtScore.text       = string.Format("-{0} : {1}", Lean.LeanLocalization.GetText("UI_TEXT_267", true), Common.FormatScore(pPvpInfo.nScore));
        TxtRecord.text      = string.Format("-{0} : {1}", Lean.LeanLocalization.GetText("UI_TEXT_264", true), total > 0 ? string.Format(Lean.LeanLocalization.GetText("FM_WIN_LOSE", true), pPvpInfo.nCurWin, pPvpInfo.nCurLose) : "---");
        // Zero or negative streaks give empty text. A streak of 3 gives "(3" followed by the
        // localized suffix and ")".
        TxtVictories.text   = pPvpInfo.nContinueWin <= 0 ? string.Empty : "(" + pPvpInfo.nContinueWin + Lean.LeanLocalization.GetText("UI_TEXT_269", true) + ")";
        TxtTicket.text      = string.Format("{0} : {1}/{2}", Lean.LeanLocalization.GetText("UI_TEXT_233", true), pPvpInfo.nPossible, PaymentManager.m_pVipInfo.nMaxPetBattleToken);
        TxtTime.text        = string.Format(" ({0})", Util.ConvertTicketTime(pPvpInfo.nRecovery));

        // The gauge fills toward 10, the same threshold OnClickReward uses to decide whether the
        // reward can be claimed.
        ObjRewardGauge.SetValue(pPvpInfo.nRewardCount, 10);
    }

    void _RefreshList()
    {
        // The list is rebuilt from scratch, with one item for each entry of pResults, in list
        // order.
        _ClearListItems();

        for (int i = 0; i < pResults.Count; ++i)
        {
            PetBattleResultsListItem listItem = _InsertListItem().GetComponent<PetBattleResultsListItem>();
            listItem.RefreshInfo(pResults[i]);
        }
    }

    public void OnClickEntrance ()
    {
        cPetbattleManager.EnterPetBattle ();

        if (TutorialController.Instance.IsTutorial ())
        {
            TutorialController.Instance.CompleteTutorial ();
        }
    }

    public void OnClickReward ()
    {
        PlayRewardPopup pPopup = (PlayRewardPopup)PopupController.Instance.AppendPopup("prefabs/popup/reward/play_reward_popup");
        pPopup.Type = 2;
        pPopup.Index = pPvpInfo.nRewardGrade;
        // The popup is told whether claiming is allowed, based on 10 or more accumulated reward
        // counts.
        pPopup.IsReward = pPvpInfo.nRewardCount >= 10;
        pPopup.AddListener((int result) => {
            // Result 0 is handled as a successful claim. The grade wraps to 0 once it reaches the
            // row count from DataUtil; for example, with 3 rows, grade 2 becomes 3 and then wraps
            // to 0.
            if (result == 0)
            {
                pPvpInfo.nRewardCount = 0;
                pPvpInfo.nRewardGrade++;
                if (pPvpInfo.nRewardGrade >= DataUtil.GetCount(30, DataType.PLAY_REWARD_PETBATTLE))
                {
                    pPvpInfo.nRewardGrade = 0;
                }
                // Only the summary is redrawn here, because the result list is not affected by a
                // claim.
                _RefreshInfo();
                Singleton<ToastManager>.Instance.ShowMessage(47);

                NotificationManager.ChangeStatus(3, true);
            }
        });
    }

    
}
