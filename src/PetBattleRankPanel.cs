/*
 * Shows the pet battle ranking list held by PetBattleManager. Awake clears the manager's loaded
 * flag, so the first OnRefresh asks the manager to load ranks and draws nothing. A later
 * OnRefresh, once the flag is set, builds one RankListItem for each entry. The reward button opens
 * a battle reward popup with RewardState 1.
 */
using UnityEngine;
using UnityEngine.UI;


using System.Collections.Generic;

public class PetBattleRankPanel : BaseListPanel
{
    public Button               BtnReward;

    private PetBattleManager    cPetBattleManager;

    protected override void Awake()
    {
        base.Awake();

        cPetBattleManager = PetBattleManager.Instance;

        // Clearing the flag every time the panel awakens forces a fresh rank load instead of
        // reusing earlier data.
        cPetBattleManager.m_bLoadedRank = false;

        BtnReward.onClick.AddListener(()=>{
            BattleRewardPopup popup = (BattleRewardPopup)PopupController.Instance.AppendPopup("prefabs/popup/reward/battle_reward_popup");
            popup.RewardState       = 1;
        });
    }

    public override void OnRefresh() {
        if (!cPetBattleManager.m_bLoadedRank) {
            cPetBattleManager.LoadRank ();
            // Nothing is drawn on this pass, so any existing list items stay as they were until a
            // refresh after loading.
            return;
        }
        _RefreshList();
    }

    void _RefreshList()
    {
        _ClearListItems();

        List<CUserInfo> pRanks    = cPetBattleManager.m_pRanks;
        for(int i=0;  i< pRanks.Count; ++i)
        {
            RankListItem listItem = _InsertListItem().GetComponent<RankListItem>();
            // The loop index is passed as the item's position in the ranking.
            listItem.RefreshInfo(i, pRanks[i], 1);
        }
    }
}
