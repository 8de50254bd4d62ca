/*
 * Panel at index 3 of the friend menu, listing friends for the cheering action. OnRefresh asks
 * FriendManager for the load state: 0 starts a load, 2 reads the loaded list and redraws, and any
 * other value leaves the panel as it is. Each row hides its remove button, and its action button
 * sends a friend mod request with Mod 4. On result 0 a toast is shown and the entry is dropped
 * from the local list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[MenuAssetFile(path = "prefabs/menu/friend/friend_menu", index = 3)]
public class FriendCheeringPanel : BaseListPanel
{
    public Button BtnRefresh;

    private FriendManager cFriendManager;

    private List<CUserInfo> _Items;

    protected override void Awake()
    {
        cFriendManager = FriendManager.Instance;

        BtnRefresh.onClick.AddListener(delegate {
            // The rows are cleared before a fresh list is requested.
            _ClearListItems();
            cFriendManager.LoadFriendList(FriendMenu.STATE_CHEERING);
        });

        base.Awake();
    }

    public override void OnRefresh()
    {
        var loadState = cFriendManager.LoadState(FriendMenu.STATE_CHEERING);

        if (loadState == 0)
        {
            cFriendManager.LoadFriendList(FriendMenu.STATE_CHEERING);
        }
        else if (loadState == 2)
        {
            _Items = cFriendManager.GetListItem(FriendMenu.STATE_CHEERING);

            _RefreshList();
        }
    }

    void _RefreshList()
    {
        _ClearListItems();

        if (_Items == null)
        {
            return;
        }

        for (var i = 0; i < _Items.Count; i++)
        {
            var item = _InsertListItem().GetComponent<FriendListItem>();
            item.RefreshInfo(i, _Items[i]);
            item.SetListener(_OnClickButton);
			item.BtnRemove.gameObject.SetActive(false);
			item.TxtAction.text = Lean.LeanLocalization.GetText("UI_TEXT_525");
        }
    }

    void _OnClickButton(int index, int et)
    {
        switch (et)
        {
            case FriendListItem.EVENT_ACTION:
                var protocol = (FriendModProtocol)ProtocolFactory.Create(108);

                protocol.Mod = 4;
                protocol.DBID = _Items[index].DBID;
                // The reply handler reads _Items[index], so it relies on the list keeping the same
                // order until the reply arrives.
                protocol.SetListener(delegate {
                    if (protocol.Result == 0)
                    {
                        Singleton<ToastManager>.Instance.ShowMessage(10, _Items[index].Name, CostHelper.GetCost(7));

						// Removing and redrawing renumbers the rows, so every later row's index
						// drops by one.
						_Items.RemoveAt(index);
						_RefreshList();
                    }
                });

                Singleton<GameNetwork>.Instance.SendProtocol(protocol);
                break;
        }
    }
}
