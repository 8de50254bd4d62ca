/*
 * Global attendance list from event data type 13, headed by a text showing the current global day.
 * Rows are marked from GlobalToday and the GlobalReward bitmask, and only today's unclaimed row
 * gets a receive button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameEventGlobalAttendPanel : BaseListPanel
{
    public Text TxtGlobalAttend;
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

        TxtGlobalAttend.text = string.Format("{0}({1})", Lean.LeanLocalization.GetText("UI_TEXT_399"), string.Format(Lean.LeanLocalization.GetText("FM_EVENT_DAILY_REWARD"), cEventManager.GlobalToday));

        _Items = cEventManager.GetData(13);

        bool isNotOpenButtonExist = false;

        for (int i = 0; i < _Items.Count; i++)
        {
            int index = i + 1;
            var item = _InsertListItem().GetComponent<GameRewardItem>();
            item.RefreshInfo(_Items[i].Items[0].Code, _Items[i].Items[0].Count);
            // Day labels are 1-based, matching the bit positions checked below.
            item.TxtTitle.text = string.Empty + (i + 1);

            // Bit n of GlobalReward marks day n as claimed. For example, GlobalToday 3 with bit 3
            // clear gives row 3 the button, rows 1 and 2 show received or closed, and later rows
            // stay plain.
            if (!isNotOpenButtonExist && cEventManager.GlobalToday == index && ((cEventManager.GlobalReward >> index) & 1) == 0)
            {
                isNotOpenButtonExist = true;
                IntMessage message = new IntMessage(_Items[i].Code);
                item.ReadyReceive(() => {
                    cEventManager.ReceiveEventReward(13, message.value, 0);
                });
            }
            else if (((cEventManager.GlobalReward >> index) & 1) == 1)
            {
                item.Received();
            }
            else if (cEventManager.GlobalToday > index)
            {
                item.Closed();
            }
        }
    }
}
