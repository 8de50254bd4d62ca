/*
 * Shows the guild battle list from GuildBattleManager. It asks the manager to load the data when
 * it reports nothing loaded, and it rebuilds the list rows from the manager's items once it
 * reports loaded data; the refresh button always requests a new load.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuildBattlePanel : BaseListPanel
{
    public Button BtnRefresh;

    private GuildBattleManager cGuildBattleManager;
    private List<server.GuildBattleInfo> _items;

    protected override void Awake()
    {
        cGuildBattleManager = GuildBattleManager.Instance;
        base.Awake();

        BtnRefresh.onClick.AddListener(_OnClickRefresh);
    }

    public override void OnRefresh()
    {
        // LoadedInfo drives the branch: 0 starts a load, 2 fills the list, and any other value
        // leaves the current rows as they are.
        var retValue = cGuildBattleManager.LoadedInfo();

        if (retValue == 0)
        {
            cGuildBattleManager.LoadInfo();
        }
        else if(retValue == 2)
        {
            _items = cGuildBattleManager.GetListItem();
            _RefreshList();
        }
    }

    private void _RefreshList()
    {
        _ClearListItems();
        for (int i=0; i<_items.Count; i++)
        {
            var item = _InsertListItem();
            var listItem = item.GetComponent<GuildBattleListItem>();
            listItem.RefreshInfo(_items[i]);
        }
    }

    private void _OnClickRefresh()
    {
        cGuildBattleManager.LoadInfo();
    }
}
