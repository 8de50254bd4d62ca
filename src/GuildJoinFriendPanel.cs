/*
 * Lists the guilds held in _Items as join rows and sends a join request when a row's join button
 * is pressed. Once the request's listener runs, that guild is removed and the list is rebuilt.
 */
using Lean;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuildJoinFriendPanel : BaseListPanel
{
    public Text TxtCount;

    private GuildJoinManager cGuildJoinManager;
    private List<CGuildInfo> _Items;

    protected override void Awake()
    {
        cGuildJoinManager = GuildJoinManager.Instance;
        base.Awake();
    }

    public override void OnRefresh()
    {
        _RefreshList();
    }

    private void _RefreshList()
    {
        _ClearListItems();
        // When _Items is null the list stays empty after the clear.
        if(_Items == null)
        {
            return;
        }

        for (int i = 0; i < _Items.Count; i++)
        {
            var item = _InsertListItem();
            var infoItem = item.GetComponent<GuildJoinListItem>();
            infoItem.RefreshInfo(i, _Items[i]);
            infoItem.SetListener(_OnClickButton);
        }
    }

    private void _OnClickButton(int index, int et)
    {
        switch (et)
        {
            // Only the request event is handled; any other event code is ignored.
            case GuildJoinListItem.EVENT_REQUEST:    // 가입
                var request = (JoinGuildProtocol)ProtocolFactory.Create(server.ProtocolGameServer.GUILD_JOIN);
                request.GuildID = _Items[index].nGuildDBID;
                request.SetListener(() =>
                {
                    // Rebuilding renumbers the rows: after removing index 1 of three guilds, the
                    // former index 2 becomes index 1, so later clicks still match _Items.
                    _Items.RemoveAt(index);
                    _RefreshList();
                });
                Singleton<GameNetwork>.Instance.SendProtocol(request);
                break;
        }
    }
}
