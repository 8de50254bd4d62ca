/*
 * Daily attendance list from event data type 1, where each row shows its day's first reward item.
 * Rows are marked receivable, received or closed from GameEventManager's day counter and reward
 * bitmask. At most one row gets a receive button per refresh. When the VIP present flag is 1, the
 * day before today can be claimed with mode 1 instead of 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameEventDailyPanel : BaseListPanel
{
    private GameEventManager cEventManager = null;
	private List<CGameEventData>	_Items;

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

        _Items = cEventManager.GetData(1);

        bool bCanReceive = PaymentManager.m_pVipInfo.nPresent == 1;
        bool isNotOpenButtonExist = false;

        for (int i = 0; i < _Items.Count; i++)
        {
            int index = i + 1;
            var item = _InsertListItem().GetComponent<GameRewardItem>();
            item.RefreshInfo(_Items[i].Items[0].Code, _Items[i].Items[0].Count);
            item.TxtTitle.text = string.Empty + (i + 1);

            if (!isNotOpenButtonExist)
            {
                // Bit n of LastReward marks day n as claimed; for example, Today 5 with VIP puts
                // the button on day 4 if bit 4 is clear.
                if(bCanReceive && cEventManager.Today - 1 == index && ((cEventManager.LastReward >> index) & 1) == 0)
                {
                    isNotOpenButtonExist = true;
                    var message = new IntMessage(_Items[i].Code);
                    item.ReadyReceive(() => {
                        cEventManager.ReceiveEventReward(1, message.value, 1);
                    });
                    continue;
                }
                else if (cEventManager.Today == index && ((cEventManager.LastReward >> index) & 1) == 0)
                {
                    isNotOpenButtonExist = true;
                    IntMessage message = new IntMessage(_Items[i].Code);
                    item.ReadyReceive(() => {
                        cEventManager.ReceiveEventReward(1, message.value,0);
                    });
                    continue;
                }
            }
            
            if (((cEventManager.LastReward >> index) & 1) == 1)
            {
                item.Received();
            }
            else
            {
                // With VIP the day before today is still open, so only days before that one are
                // closed.
                int currentDay = bCanReceive ? cEventManager.Today - 1 : cEventManager.Today;
                if (currentDay > index)
                {
                    item.Closed();
                }
            }
        }
    }
}
