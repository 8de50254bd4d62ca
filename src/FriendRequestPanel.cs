/*
 * Panel at index 2 for finding users and sending friend requests. Ending an edit with non-empty
 * text sends a search by name. Success refreshes the whole view, failure shows an alert, and the
 * field is cleared either way. The refresh button clears the field and the rows and reloads the
 * request list, and OnRefresh makes the same load-state check as the other tabs. Each row hides
 * its remove button, sends Mod 1 on its action, and its entry is removed on success.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[MenuAssetFile(path = "prefabs/menu/friend/friend_menu", index = 2)]
public class FriendRequestPanel : BaseListPanel
{
    public InputField EtSearchFriend;
    public Button BtnRefresh;

    private FriendManager cFriendManager;

    private List<CUserInfo> _Items;

    protected override void Awake()
    {
        cFriendManager = FriendManager.Instance;

        EtSearchFriend.onEndEdit.AddListener(delegate(string text) {
            // Empty input sends no search.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            var protocol = (SearchFriendProtocol)ProtocolFactory.Create(107);

            protocol.Name = text;
            protocol.SetListener(delegate {
				if (protocol.Result == 0)
				{
					// On success the whole view is refreshed rather than this list being redrawn
					// directly.
					Singleton<SceneController>.Instance.RefreshView();
				}
				else
				{
					var popup = (AlertPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");

					popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_101_TITLE"));
					popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_101_DESC"));
				}

                // Runs after both outcomes.
                EtSearchFriend.text = string.Empty;
            });

            Singleton<GameNetwork>.Instance.SendProtocol(protocol);
        });

        BtnRefresh.onClick.AddListener(delegate {
            // The search text is cleared along with the rows before the request list reloads.
            EtSearchFriend.text = string.Empty;

            _ClearListItems();
            cFriendManager.LoadFriendList(FriendMenu.STATE_REQUEST);
        });

        base.Awake();
    }

    public override void OnRefresh()
    {
        var loadState = cFriendManager.LoadState(FriendMenu.STATE_REQUEST);

        if (loadState == 0)
        {
            cFriendManager.LoadFriendList(FriendMenu.STATE_REQUEST);
        }
        else if (loadState == 2)
        {
            _Items = cFriendManager.GetListItem(FriendMenu.STATE_REQUEST);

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
			// This tab has only the action button.
			item.BtnRemove.gameObject.SetActive(false);
			item.TxtAction.text = Lean.LeanLocalization.GetText("UI_TEXT_522");
        }
    }

    void _OnClickButton(int index, int et)
    {
        switch (et)
        {
            case FriendListItem.EVENT_ACTION:
                var protocol = (FriendModProtocol)ProtocolFactory.Create(108);

                protocol.Mod = 1;
                protocol.DBID = _Items[index].DBID;
                protocol.SetListener(delegate {
                    if (protocol.Result == 0)
                    {
                        Singleton<ToastManager>.Instance.ShowMessage(8, _Items[index].Name);

                        // The entry leaves the list after a Result of 0, and the redraw renumbers
                        // the remaining rows.
                        _Items.RemoveAt(index);
                        _RefreshList();
                    }
                });

                Singleton<GameNetwork>.Instance.SendProtocol(protocol);

                break;
        }
    }
}
