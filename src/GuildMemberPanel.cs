/*
 * Shows the member list of the player's guild, loading it through GuildManager when it is not yet
 * loaded. While building the rows it marks the master's row and counts attending members for the
 * two summary texts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lean;

public class GuildMemberPanel : BaseListPanel
{
    public Text TxtMember;
    public Text TxtAttend;

    private GuildManager cGuildManager;
    private List<CUserInfo> _Items;
    private CGuildInfo _GuildInfo;
    private int _Attend;

    protected override void Awake()
    {
        cGuildManager = GuildManager.Instance;
        base.Awake();
    }

    public override void OnRefresh()
    {
        // As in the battle panel, 0 starts a load, 2 displays the list, and other values change
        // nothing.
        var retValue = cGuildManager.LoadedList(0);
        if(retValue == 0)
        {
            cGuildManager.LoadList(0);
        }
        else if (retValue == 2)
        {
            _GuildInfo = cGuildManager.m_pMyGuild;
            _Items = cGuildManager.GetListItem(0);
            _RefreshList();
            // These texts are set after _RefreshList because _Attend is counted there.
            TxtMember.text = string.Format("{0} : {1}/{2}", LeanLocalization.GetText("UI_TEXT_536"), _GuildInfo.nMember, _GuildInfo.nMaxMember);
            TxtAttend.text = string.Format("{0} : {1}/{2}", LeanLocalization.GetText("UI_TEXT_553"), _Attend, _GuildInfo.nMember);
        }
    }

    private void _RefreshList()
    {
        _ClearListItems();
        // The count restarts on every rebuild and stays 0 when the list is null.
        _Attend = 0;

        if (_Items == null)
        {
            return;
        }

        for (int i = 0; i < _Items.Count; i++)
        {
            var item = _InsertListItem();
            var memberItem = item.GetComponent<GuildMemberListItem>();
            // The master flag is true only for the row whose DBID equals the guild's master ID.
            memberItem.RefreshInfo(_Items[i], (_Items[i].DBID == _GuildInfo.nMasterID));

            // A member counts as attending only when Value1 is exactly 1.
            if (_Items[i].Value1 == 1)
            {
                _Attend++;
            }
        }
    }
}
