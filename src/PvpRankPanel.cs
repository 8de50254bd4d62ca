/*
 * Shows the PvP ranking list from PvpManager.m_pRanks and requests it from the server when it is
 * not loaded. The button opens the battle reward popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PvpRankPanel : BaseListPanel
{
    public Button BtnReward;

    private PvpManager cPvpManager;

    protected override void Awake()
    {
        base.Awake();

        cPvpManager = PvpManager.Instance;
        // Cleared on every Awake, so the first OnRefresh always requests ranking data.
        cPvpManager.m_bLoadedRank = false;

        BtnReward.onClick.AddListener(() =>
        {
            BattleRewardPopup popup = (BattleRewardPopup)PopupController.Instance.AppendPopup("prefabs/popup/reward/battle_reward_popup");
            popup.RewardState = 0;
        });
    }

    public override void OnRefresh()
    {
        if (!cPvpManager.m_bLoadedRank)
        {
            // 서버 데이터 요청.
            cPvpManager.LoadRank();
            // Nothing is drawn on this pass; the list appears on a later OnRefresh once
            // m_bLoadedRank is true.
            return;
        }
        _RefreshList();
    }

    private void _RefreshList()
    {
        _ClearListItems();

        List<CUserInfo> ranks = cPvpManager.m_pRanks;
        for (int i = 0; i < ranks.Count; i++)
        {
            RankListItem item = _InsertListItem().GetComponent<RankListItem>();
            // Each row gets its position i along with its rank entry.
            item.RefreshInfo(i, ranks[i], 0);
        }
    }
}
