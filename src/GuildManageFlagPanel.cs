/*
 * Lets the player pick one of 50 guild flags from a toggle grid and change the guild's flag after
 * a cost confirmation. _RefreshList rebuilds the grid, wires each toggle to OnClickFlagItem and
 * turns on the toggle at nSelectIndex, which starts as the guild's current flag. OnClickFlagItem
 * stores the choice. The popup then either commits it through GuildManager or reverts to the
 * current flag and refreshes the view.
 */
using Lean;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GuildManageFlagPanel : BaseGridPanel
{
    public Text TxtDesc;
    //------------------------------------------------------------------//
    ToggleGroup pListToggleGroup;
    int nSelectIndex;
    //------------------------------------------------------------------//
    protected override void Awake()
    {
        base.Awake();

        pListToggleGroup = GridContainer.GetComponent<ToggleGroup>();
        nSelectIndex = GuildManager.Instance.m_pMyGuild.nFlag;
    }

    public override void OnRefresh()
    {
        TxtDesc.text = LeanLocalization.GetText("UI_TEXT_396");

        _RefreshList();
    }

    void _RefreshList()
    {
        _ClearGridItems();
        
        // Grid position i is also the flag number passed to FlagInfoUI and, through the captured
        // IntMessage, to OnClickFlagItem.
        for (int i = 0; i < 50; i++)
        {
            GameObject itemObj = _InsertGridItem();
            FlagInfoUI flagInfo = itemObj.GetComponent<FlagInfoUI>();
            
            Toggle go = flagInfo.gameObject.GetComponent<Toggle>();
            go.group = pListToggleGroup;
            IntMessage message = new IntMessage(i);
            // Only a toggle turning on counts. The off events raised by SetAllTogglesOff or by
            // switching the selection are ignored.
            go.onValueChanged.AddListener((value) =>
            {
                if (value)
                {
                    OnClickFlagItem(message);
                }
            });

            flagInfo.RefreshInfo(i);
        }

        pListToggleGroup.SetAllTogglesOff();

        if (nSelectIndex < 0)
        {
            return;
        }

        // Turning this toggle on raises its event, so OnClickFlagItem runs; when nSelectIndex
        // equals the guild's flag it returns before any popup. nSelectIndex must stay below the 50
        // items built above.
        Toggle tg = pGridItems[nSelectIndex].GetComponent<Toggle>();
        tg.isOn = true;
    }

    public void OnClickFlagItem(IntMessage message)
    {
        nSelectIndex = message.value;

        if(GuildManager.Instance.m_pMyGuild.nFlag == nSelectIndex)
        {
            return;
        }

        int cost = CostHelper.GetCost(10);

        ConfirmPopup popup = (ConfirmPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
        popup.SetTitle(LeanLocalization.GetText("UI_TEXT_394"));
        popup.SetDescription(string.Format(LeanLocalization.GetText("DT_POPUP_FLAG_CHANGE"), cost));
        popup.AddListener((int result) =>
        {
            if (result == 0)
            {
                GuildManager.Instance.ChangeFlag(nSelectIndex);
            }
            else
            {
                // Cancelling puts the selection back on the guild's flag, and the refresh rebuilds
                // the grid with that toggle on.
                nSelectIndex = GuildManager.Instance.m_pMyGuild.nFlag;
                Singleton<SceneController>.Instance.RefreshView();
            }
        });
    }

}
