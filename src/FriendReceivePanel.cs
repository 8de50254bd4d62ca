/*
 * Panel at index 1 listing received friend requests. Loading follows the same pattern as the other
 * tabs: state 0 asks FriendManager to load, and state 2 redraws from its list. The action button
 * accepts with Mod 2 and shows a toast. The remove button declines with Mod 5 and shows nothing.
 * Either request removes the entry locally and redraws when Result is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[MenuAssetFile(path = "prefabs/menu/friend/friend_menu", index = 1)]
public class FriendReceivePanel : BaseListPanel
{
    public Text TxtCount;

    private FriendManager cFriendManager;
    private List<CUserInfo> _Items;

    protected override void Awake()
    {
        cFriendManager = FriendManager.Instance;
        
        base.Awake();
    }

    public override void OnRefresh()
    {
        var loadState = cFriendManager.LoadState(FriendMenu.STATE_RECEIVE);

        if (loadState == 0)
        {
            cFriendManager.LoadFriendList(FriendMenu.STATE_RECEIVE);
        }
        else if (loadState == 2)
        {
            _Items = cFriendManager.GetListItem(FriendMenu.STATE_RECEIVE);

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
			// Both buttons stay visible here, unlike the cheering and request tabs.
			item.TxtAction.text = Lean.LeanLocalization.GetText("UI_TEXT_870");
        }
    }

    void _OnClickButton(int index, int et)
    {
        switch (et)
        {
            case FriendListItem.EVENT_ACTION:
                var ok_protocol = (FriendModProtocol)ProtocolFactory.Create(108);

                ok_protocol.Mod = 2;
                ok_protocol.DBID = _Items[index].DBID;
                // The index is captured at click time and read again when the reply arrives.
                ok_protocol.SetListener(delegate {
                    if (ok_protocol.Result == 0)
                    {
                        Singleton<ToastManager>.Instance.ShowMessage(7, _Items[index].Name);

                        _Items.RemoveAt(index);
                        _RefreshList();
                    }
                });

                Singleton<GameNetwork>.Instance.SendProtocol(ok_protocol);

                break;

            case FriendListItem.EVENT_REMOVE:
                var no_protocol = (FriendModProtocol)ProtocolFactory.Create(108);

                no_protocol.Mod = 5;
                no_protocol.DBID = _Items[index].DBID;
                // Declining shows no toast; only the local list changes.
                no_protocol.SetListener(delegate {
                    if (no_protocol.Result == 0)
                    {
                        _Items.RemoveAt(index);
                        _RefreshList();
                    }
                });

                Singleton<GameNetwork>.Instance.SendProtocol(no_protocol);

                break;
        }
    }
}
