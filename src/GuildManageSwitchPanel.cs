/*
 * Lists guild members so the master can hand the master role to another member. It follows the
 * same flow as the ban panel. List 0 from GuildManager is loaded on state 0 and shown on state 2,
 * and the player's own row has no action button. A click asks for confirmation before
 * GuildManager.ChangeMaster is called for that member, and only when the guild's IsMaster is set.
 */
using Lean;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
//======================================================================//
//                              길드 관리                               //
//======================================================================//
public class GuildManageSwitchPanel : BaseListPanel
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
        // Shares list 0 with GuildManageBanPanel. States other than 0 and 2 leave the panel as it
        // is.
        int LoadedList = cGuildManager.LoadedList(0);
        if (LoadedList == 0)
        {
            cGuildManager.LoadList(0);
        }
        else if (LoadedList == 2)
        {
            _GuildInfo = cGuildManager.m_pMyGuild;
            _Items = cGuildManager.GetListItem(0);

            // Same layout as the ban panel's line, with a different hint at the end, for example
            // "label : 12/30 (hint)".
            TxtDesc.text = string.Format("{0} : {1}/{2} ({3})",
                LeanLocalization.GetText("UI_TEXT_549"),
                _GuildInfo.nMember,
                _GuildInfo.nMaxMember,
                LeanLocalization.GetText("UI_TEXT_277"));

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
            // The player's own row gets no switch button, so the role is only offered to other
            // members.
            if (_Items[i].DBID == CAccountInfo.CurrentID)
            {
                ulItem.BtnAction.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                ulItem.TxtAction.text = LeanLocalization.GetText("UI_TEXT_892");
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
                    popup.SetTitle(LeanLocalization.GetText("DT_POPUP_7_TITLE"));
                    popup.SetDescription(LeanLocalization.GetText("DT_POPUP_7_DESC"));
                    popup.AddListener((result) =>
                    {
                        // Result 0 confirms, and the member is looked up in _Items at that moment
                        // by the row's index.
                        if (result == 0)
                        {
                            cGuildManager.ChangeMaster(_Items[index].DBID);
                        }
                    });
                }
                
                break;
        }
    }
}
