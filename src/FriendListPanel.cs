/*
 * Friend list tab: loads the list through FriendManager, draws a row per friend and handles two
 * actions. The action button shows only while the friend's Value1 is 0. A successful action
 * request (Mod 6) shows a toast, sets Value1 to 1 and redraws, so the button hides. Remove sends
 * Mod 3 and, on success, drops the friend and redraws. Both requests use protocol id 108 and act
 * only when Result is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FriendListPanel : BaseListPanel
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
        // State 0 starts a load and state 2 reads the loaded list; other states do nothing.
        var loadState = cFriendManager.LoadState(FriendMenu.STATE_LIST);

        if (loadState == 0)
		{
            cFriendManager.LoadFriendList(FriendMenu.STATE_LIST);
		}
		else if (loadState == 2)
        {
            _Items = cFriendManager.GetListItem(FriendMenu.STATE_LIST);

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
            item.TxtAction.text = Lean.LeanLocalization.GetText("UI_TEXT_871");
            // A Value1 of 0 shows the action area, and any other value hides it.
            item.BtnAction.transform.parent.gameObject.SetActive(_Items[i].Value1 == 0);
        }
    }

    void _OnClickButton(int index, int et)
    {
        switch (et)
        {
            case FriendListItem.EVENT_ACTION:
                var req_protocol = (FriendModProtocol)ProtocolFactory.Create(108);

                req_protocol.Mod = 6;
                req_protocol.DBID = _Items[index].DBID;
                req_protocol.SetListener(delegate {
                    if (req_protocol.Result == 0)
                    {
                        Singleton<ToastManager>.Instance.ShowMessage(6, _Items[index].Name, CostHelper.GetCost(8));

                        // The entry is marked locally, so the redraw hides its action button
                        // without a reload.
                        _Items[index].Value1 = 1;
                        _RefreshList();
                    }
                });

                Singleton<GameNetwork>.Instance.SendProtocol(req_protocol);
                break;

            case FriendListItem.EVENT_REMOVE:
                var rem_protocol = (FriendModProtocol)ProtocolFactory.Create(108);

                rem_protocol.Mod = 3;
                rem_protocol.DBID = _Items[index].DBID;
                rem_protocol.SetListener(delegate {
                    if (rem_protocol.Result == 0)
                    {
                        Singleton<ToastManager>.Instance.ShowMessage(9, _Items[index].Name);

                        // The entry goes only after a Result of 0, and the redraw renumbers the
                        // remaining rows.
                        _Items.RemoveAt(index);
                        _RefreshList();
                    }
                });

                Singleton<GameNetwork>.Instance.SendProtocol(rem_protocol);
                break;
        }
    }
}
