/*
 * Shows players waiting to join the player's guild and lets the master accept or reject each one.
 * OnRefresh reads list 1 from GuildManager, starting a load at state 0 and filling the description
 * and rows at state 2. Each row shows both buttons and reports clicks to _OnClickButton, which
 * calls the manager only when the guild's IsMaster is set.
 */
using Lean;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
//======================================================================//
//                              길드 관리                               //
//======================================================================//
public class GuildManageAcceptPanel : BaseListPanel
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
        // The guild info is taken on every refresh, even before the list has loaded.
        _GuildInfo = cGuildManager.m_pMyGuild;

        int LoadedList = cGuildManager.LoadedList(1);
        if (LoadedList == 0)
        {
            cGuildManager.LoadList(1);
        }
        else if (LoadedList == 2)
        {
            _Items = cGuildManager.GetListItem(1);

            // Shows the number of waiting entries against nMaxMember. For example, 3 waiting in a
            // guild of 30 fills the format with 3 and 30.
            TxtDesc.text = string.Format(LeanLocalization.GetText("UI_TEXT_556"), _Items.Count, _GuildInfo.nMaxMember);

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

            // Unlike the ban and switch lists, both the remove and the action buttons are shown
            // and relabelled here.
            ulItem.TxtRemove.text = LeanLocalization.GetText("UI_TEXT_869");
            ulItem.BtnRemove.gameObject.SetActive(true);

            ulItem.TxtAction.text = LeanLocalization.GetText("UI_TEXT_870");
            ulItem.BtnAction.transform.parent.gameObject.SetActive(true);

        }
    }

    void _OnClickButton(int index, int et)
    {
        switch (et)
        {
            case 0:
            {
                // Event 0 accepts and event 1 rejects the waiting player at index. For a
                // non-master, neither event does anything.
                if(_GuildInfo.IsMaster)
                {
                    cGuildManager.AcceptWaiting(_Items[index].DBID);
                }
            }
            break;

            case 1:
            {
                if (_GuildInfo.IsMaster)
                {
                    cGuildManager.DeleteWaiting(_Items[index].DBID);
                }
            }
            break;
        }
    }
}
