/*
 * Lists the boss pet event entries from event data type 4, rebuilding one list item per entry on
 * each refresh and passing each item its data and position index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameEventBossPetPanel : BaseListPanel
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
        // Clearing first keeps repeated refreshes from stacking duplicate rows.
        _ClearListItems();

        _Items = cEventManager.GetData(4);
        for (int i = 0; i < _Items.Count; i++)
        {
            var item = _InsertListItem().GetComponent<GameEventBossPetListItem>();
            item.Setup(_Items[i], i);
            item.RefreshInfo();
        }
    }
}
