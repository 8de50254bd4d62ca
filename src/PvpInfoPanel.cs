/*
 * Shows the player's PvP record and entry tokens and lists recent results, using pPvpInfo and
 * pResults cached from PvpManager in Awake. Update counts the token recovery timer down once per
 * frame and adds a token when it reaches 0, capped by the VIP maximum. The reward button opens a
 * popup; its success callback resets the reward counter and moves to the next reward grade.
 */
using System.Collections.Generic;
using System.Text;
using Lean;
using UnityEngine;
using UnityEngine.UI;

public class PvpInfoPanel : BaseListPanel
{
    public Image    ImgGrade;
    public Text     TxtGrade;
    public Text     TxtRanking;
    public Text     TxtScore;
    public Text     TxtRecord;
    public Text     TxtVictories;
    public Text     TxtTicket;
    public Text     TxtTime;
    public NormalGaugeUI ObjRewardGauge;
    public Button   BtnReward;
    public Button   BtnEnter;

    private CMyPvpInfo pPvpInfo;
    public List<CResultsItem> pResults;

    private int     TimeFrame = 0;

    private PvpManager cPvpManager;

    protected override void Awake()
    {
        base.Awake();

        cPvpManager = PvpManager.Instance;

        pPvpInfo = cPvpManager.m_pMyPvpInfo;
        pResults = cPvpManager.m_pResults;

        BtnEnter.onClick.AddListener(OnClickEntrance);
        BtnReward.onClick.AddListener(OnClickReward);
    }

    void Update()
    {
        --pPvpInfo.nRecovery;
        // Example with a maximum of 5. At 4 tokens, reaching 0 raises the count to 5, which hits
        // the cap, so nRecovery is set to -1 and later decrements keep it below 0 so no further
        // token is added. At 3 tokens the count becomes 4 and the timer restarts from nPvpTick.
        if (pPvpInfo.nRecovery == 0)
        {
            CVipInfo vipInfo = PaymentManager.m_pVipInfo;
            int maxPossible = vipInfo.nMaxPvpToken;

            if (++pPvpInfo.nPossible >= maxPossible)
            {
                pPvpInfo.nPossible = maxPossible;
                pPvpInfo.nRecovery = -1;
            }
            else
            {
                pPvpInfo.nRecovery = vipInfo.nPvpTick;
            }
            TxtTicket.text = string.Format("{0} : {1}/{2}", LeanLocalization.GetText("UI_TEXT_233"), pPvpInfo.nPossible, maxPossible);
        }
        
        TxtTime.text = string.Format(" ({0})", Util.ConvertTicketTime(pPvpInfo.nRecovery));
    }

    public override void OnRefresh()
    {
        _RefreshInfo();
        _RefreshList();
    }

    private void _RefreshInfo()
    {
        // Total games is wins plus losses; 0 makes both the ranking and the record show "---".
        int count = pPvpInfo.nCurWin + pPvpInfo.nCurLose;
        ImgGrade.sprite = IconPool.Instance.GetPvpGradeIcon(pPvpInfo.nGrade);

        if(Singleton<LeanLocalization>.Instance.GetLanguageIndex() == 1)
            TxtGrade.fontSize = 10;

        TxtGrade.text = Util.ChangeGradeToTier(pPvpInfo.nGrade);
        TxtRanking.text = string.Format("{0} : {1}", LeanLocalization.GetText("UI_TEXT_266"),
            (count > 0 && pPvpInfo.nRanking > 0) ? Common.FormatRanking(pPvpInfo.nRanking) : "---");
        TxtScore.text = string.Format("-{0} : {1}", LeanLocalization.GetText("UI_TEXT_267"), Common.FormatScore(pPvpInfo.nScore));
        TxtRecord.text = string.Format("-{0} : {1}", LeanLocalization.GetText("UI_TEXT_264"),
            (count > 0) ? string.Format(LeanLocalization.GetText("FM_WIN_LOSE"), pPvpInfo.nCurWin, pPvpInfo.nCurLose) : "---");
        // Empty when there is no streak; otherwise "(" plus the streak count, a localized suffix
        // and ")".
        TxtVictories.text = pPvpInfo.nContinueWin <= 0 ? string.Empty :
            new StringBuilder().Append("(").Append(pPvpInfo.nContinueWin).Append(LeanLocalization.GetText("UI_TEXT_269")).Append(")").ToString();
        TxtTicket.text = string.Format("{0} : {1}/{2}", LeanLocalization.GetText("UI_TEXT_233"),
            pPvpInfo.nPossible, PaymentManager.m_pVipInfo.nMaxPvpToken);
        TxtTime.text = string.Format(" ({0})", Util.ConvertTicketTime(pPvpInfo.nRecovery));
        // The gauge is shown out of 10, the same threshold OnClickReward uses to mark the reward
        // as claimable.
        ObjRewardGauge.SetValue(pPvpInfo.nRewardCount, 10, false);
    }

    private void _RefreshList()
    {
        _ClearListItems();

        for (int i = 0; i < pResults.Count; i++)
        {
            PvpResultsListItem item = _InsertListItem().GetComponent<PvpResultsListItem>();
            item.RefreshInfo(pResults[i]);
        }
    }
    
    public void OnClickEntrance()
    {
        cPvpManager.EnterPvp();

        // Entry is requested before the tutorial is marked complete.
        if (Singleton<TutorialController>.Instance.IsTutorial() == true)
        {
            Singleton<TutorialController>.Instance.CompleteTutorial();
        }
    }
    public void OnClickReward()
    {
        PlayRewardPopup popup = (PlayRewardPopup)PopupController.Instance.AppendPopup("prefabs/popup/reward/play_reward_popup");
        popup.Type = 1;
        popup.Index = pPvpInfo.nRewardGrade;
        popup.IsReward = pPvpInfo.nRewardCount >= 10;

        popup.AddListener((int result) => 
            {
                // Result 0 counts as a claimed reward. The grade wraps to 0 at
                // DataUtil.GetCount(30); with 3 grades, for example, it cycles 0, 1, 2, 0.
                if (result == 0)
                {
                    pPvpInfo.nRewardCount = 0;
                    pPvpInfo.nRewardGrade++;

                    if (pPvpInfo.nRewardGrade >= DataUtil.GetCount(30))
                    {
                        pPvpInfo.nRewardGrade = 0;
                    }

                    _RefreshInfo();
                    Singleton<ToastManager>.Instance.ShowMessage(47);
                    NotificationManager.ChangeStatus(3, true);
                }
            });
    }
}
