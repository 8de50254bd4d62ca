/*
 * Level reward list from event data type 2. Rows whose required level is at or below the manager's
 * CurrentLevel are skipped, and the rest are listed. Only the first listed row the player's level
 * reaches gets a receive button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameEventLevelPanel : BaseListPanel
{
    private GameEventManager cEventManager = null;
    private List<CGameEventData> _Items;

    protected override void Awake()
    {
        cEventManager = GameEventManager.Instance;

        base.Awake();
    }

    //=================================================
    // 갱신
    //=================================================
    public override void OnRefresh()
    {
        _ClearListItems();

        _Items = cEventManager.GetData(2);

        // This is the player's actual level, compared with each row's CompleteCondition; the
        // manager's CurrentLevel only filters rows.
        int curLevel = GameGlobal.m_pSlotInfo.prLevel.GetValue();
        bool isButtonExist = false;

        for (int i = 0; i < _Items.Count; i++)
        {
            int conLevel = _Items[i].CompleteCondition;
            if (conLevel <= cEventManager.CurrentLevel)
                continue;

            var item = _InsertListItem().GetComponent<GameEventRewardListItem>();
            item.TxtTitle.text = Common.FormatLevelName(_Items[i].CompleteCondition, Lean.LeanLocalization.GetText("UI_TEXT_8"));
            item.RefreshInfo(_Items[i]);

            // For example, rows for levels 10, 20 and 30 with player level 25 give a button on 10
            // only; 20 waits for a later refresh.
            if(!isButtonExist && conLevel <= curLevel)
            {
                isButtonExist = true;
                var message = new IntMessage(_Items[i].Code);
                item.BtnReceive.transform.parent.gameObject.SetActive(true);
                item.BtnReceive.onClick.RemoveAllListeners();
                item.BtnReceive.onClick.AddListener(() => {
                    cEventManager.ReceiveEventReward(2, message.value, -1);
                });
            }
        }
    }
}
