/*
 * Lists guild members so the master can ban them. OnRefresh loads list 0 from GuildManager and,
 * once it is loaded, fills a member count line and one row per member. Only the action button is
 * used, and it is hidden on the player's own row. A click goes through a confirmation popup before
 * GuildManager.BanMember is called, and only when the guild's IsMaster is set.
 */
using Lean;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
//======================================================================//
//                              길드 관리                               //
//======================================================================//
public class GuildManageBanPanel : BaseListPanel
{
    public Text TxtDesc;
    //------------------------------------------------------------------//
    GuildManager cGuildManager;

    List<CUserInfo> _Items;

    CGuildInfo _GuildInfo;
    //------------------------------------------------------------------//
    protected override void Awake()
    {
        cGuildManager = GuildManager.Instance;

        base.Awake();
    }

    public override void OnRefresh()
    {
        // List 0 is also read by GuildManageSwitchPanel. States other than 0 and 2 leave the panel
        // as it is.
        int LoadedList = cGuildManager.LoadedList(0);
        if (LoadedList == 0)
        {
            cGuildManager.LoadList(0);
        }
        else if (LoadedList == 2)
        {
            _GuildInfo = cGuildManager.m_pMyGuild;
            _Items = cGuildManager.GetListItem(0);

            // Produces the label, current and maximum members, then a hint. For example, 12
            // members of 30 gives "label : 12/30 (hint)".
            TxtDesc.text = string.Format("{0} : {1}/{2} ({3})",
                LeanLocalization.GetText("UI_TEXT_549"),
                _GuildInfo.nMember, 
                _GuildInfo.nMaxMember,
                LeanLocalization.GetText("UI_TEXT_275"));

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

        for (int i = 0; i < _Items.Count; ++i)
        {
            GameObject itemObj = _InsertListItem();

            UserListItem ulItem = itemObj.GetComponent<UserListItem>();
            ulItem.RefreshInfo(i, _Items[i]);
            ulItem.SetListener(_OnClickButton);

            ulItem.BtnRemove.gameObject.SetActive(false);
            // The player's own row hides its action button, so the player is not offered a ban on
            // themselves.
            if(_Items[i].DBID == CAccountInfo.CurrentID)
            {
                ulItem.BtnAction.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                ulItem.TxtAction.text = LeanLocalization.GetText("UI_TEXT_866");
                ulItem.BtnAction.transform.parent.gameObject.SetActive(true);
            }

        }
    }

    void _OnClickButton(int index, int et)
    {
        switch (et)
        {
            case 0:
                
                // Non-masters get no popup at all.
                if(_GuildInfo.IsMaster)
                {
                    ConfirmPopup popup = (ConfirmPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
                    popup.SetTitle(LeanLocalization.GetText("DT_POPUP_13_TITLE"));
                    popup.SetDescription(LeanLocalization.GetText("DT_POPUP_13_DESC"));
                    popup.AddListener((result) =>
                    {
                        // Result 0 is the confirming answer. _Items[index] is read when the popup
                        // answers, not when it opens.
                        if(result == 0)
                        {
                            cGuildManager.BanMember(_Items[index].DBID);
                        }
                    });
                }

                break;
        }
    }
}
