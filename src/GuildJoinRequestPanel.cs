/*
 * Lists guilds that can be joined and lets the player search for one by name or join one. The list
 * comes from GuildJoinManager's request-state data: OnRefresh starts a load when nothing is loaded
 * and rebuilds the rows once the load reports finished. Each row's button comes back through
 * _OnClickButton, which sends a join request. On success it leaves the view, and on failure it
 * drops that guild from the list. Searching sends a separate protocol and asks the scene to
 * refresh when the server answers with result 0.
 */
using Lean;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
//======================================================================//
//                              길드 관리                               //
//======================================================================//
public class GuildJoinRequestPanel : BaseListPanel
{
    public InputField EtSearchFriend;
    public Button BtnRefresh;

    GuildJoinManager cGuildJoinManager;

    List<CGuildInfo> _Items;
    
    protected override void Awake()
    {
        cGuildJoinManager = GuildJoinManager.Instance;

        EtSearchFriend.onEndEdit.AddListener((string text) =>
        {
            // An empty field sends no search, so leaving the text blank does nothing.
            if(string.IsNullOrEmpty(text))
            {
                return;
            }

            SearchGuildProtocol protocol = (SearchGuildProtocol)ProtocolFactory.Create(server.ProtocolGameServer.GUILD_SEARCH);
            protocol.Name = text;
            protocol.SetListener(() =>
            {
                if (protocol.Result == 0)
                {
                    Singleton<SceneController>.Instance.RefreshView();
                }
                else
                {
                    var popup = (AlertPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
                    popup.SetTitle(LeanLocalization.GetText("DT_POPUP_102_TITLE"));
                    popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_102_DESC"));
                }

                // The search field is emptied after every answer, whether the search succeeded or
                // not.
                EtSearchFriend.text = string.Empty;
            });

            Singleton<GameNetwork>.Instance.SendProtocol(protocol);
        });

        BtnRefresh.onClick.AddListener(() =>
        {
            EtSearchFriend.text = string.Empty;
            // Clearing the rows first means nothing from the previous list stays on screen until
            // OnRefresh rebuilds them.
            _ClearListItems();

            cGuildJoinManager.LoadList(GuildJoinMenu.STATE_REQUEST);
        });

        base.Awake();
    }

    public override void OnRefresh()
    {
        // State 0 asks for the list and state 2 reads it. Any other state leaves the panel
        // untouched until a later refresh.
        int LoadState = cGuildJoinManager.LoadState(GuildJoinMenu.STATE_REQUEST);
        if (LoadState == 0)
        {
            cGuildJoinManager.LoadList(GuildJoinMenu.STATE_REQUEST);
        }
        else if (LoadState == 2)
        {
            _Items = cGuildJoinManager.GetListItem(GuildJoinMenu.STATE_REQUEST);
            _RefreshList();
        }
    }

    void _RefreshList()
    {
        _ClearListItems();

        // A null list leaves the panel empty. Each row gets its position i, which _OnClickButton
        // later uses to index _Items.
        if (_Items == null)
        {
            return;
        }

        for (int i = 0; i < _Items.Count; ++i)
        {
            GameObject itemObj = _InsertListItem();

            GuildJoinListItem guildJoinListItem = itemObj.GetComponent<GuildJoinListItem>();
            guildJoinListItem.RefreshInfo(i, _Items[i]);
            guildJoinListItem.SetListener(_OnClickButton);
        }
    }

    /// <summary>
    /// Only event 0 is handled, and it joins the guild of the row at index.
    /// </summary>
    void _OnClickButton(int index, int et)
    {
        switch (et)
        {
            case 0:
            {
                JoinGuildProtocol protocol = (JoinGuildProtocol)ProtocolFactory.Create(server.ProtocolGameServer.GUILD_JOIN); 
                protocol.GuildID = _Items[index].nGuildDBID;
                protocol.SetListener(() =>
                {
                    if (protocol.IsSuccess)
                    {
                        Singleton<SceneController>.Instance.CloseView();
                        ChattingManager.Instance.LoginGuild();

                        MapMoveManager.Instance.Guild_MapMoveCheck(1);
                    }
                    else
                    {
                        // On failure that guild is removed and the rows are rebuilt, so the
                        // remaining rows get new positions that again match _Items.
                        _Items.RemoveAt(index);
                        _RefreshList();
                    }
                });
                Singleton<GameNetwork>.Instance.SendProtocol(protocol);
            }
            break;
        }
    }
}
