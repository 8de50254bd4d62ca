/*
 * Lists another character's skills for the selected sub-tab as toggles and shows the chosen one in
 * ObjSkillDetailInfo. The tab container's listener switches the skill category held in
 * nCurrentState and resets the selection to the first entry; OnRefresh and tab changes both
 * rebuild the list and then redraw the detail.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OtherCharSkillPanel : BaseGridPanel
{
    #region variable
    public OtherCharSkillDetailInfoUI ObjSkillDetailInfo;

    private List<CSkillInfo> pSkillItems;
    
    private ToggleGroup pListToggleGroup;

    /// <summary>
    /// Category passed to GetCharSkills; it starts at 0 and follows the sub-tab index.
    /// </summary>
    private int nCurrentState;
    private int nSelectIndex;
    #endregion

    protected override void Awake()
    {
        base.Awake();
        pListToggleGroup = GridContainer.GetComponent<ToggleGroup>();
        BaseTabContainerUI tabContainer = GetComponentInChildren<BaseTabContainerUI>();
        if(tabContainer != null){
            tabContainer.SetListener(_OnSubTabChanged);
        }
        nSelectIndex = 0;
    }
    ///////////////////////// message /////////////////////////
    public override void OnRefresh()
    {
        _RefreshList();
        _RefreshDetailInfo();
    }
    private void _RefreshList()
    {
        _ClearGridItems();
        var charInfoManager = CharInfoManager.Instance;
        pSkillItems = charInfoManager.GetCharSkills(charInfoManager.m_pCharInfo, nCurrentState);
        for (int i = 0; i < pSkillItems.Count; i++)
        {

            GameObject item = _InsertGridItem();
            OtherCharSkillInvenInfoUI info = item.GetComponent<OtherCharSkillInvenInfoUI>();

            Toggle toggle = info.gameObject.GetComponent<Toggle>();
            toggle.group = pListToggleGroup;
            IntMessage message = new IntMessage(i);
            toggle.onValueChanged.AddListener((value) =>
            {
                if (value)
                {
                    OnClickInvenItem(message);
                }
            });

            info.RefreshInfo(pSkillItems[i]);
        }
        // Turning the saved entry on fires its listener, but OnClickInvenItem returns early
        // because the index equals nSelectIndex, so callers redraw the detail after this method.
        // It expects the grid to hold an item at nSelectIndex.
        pListToggleGroup.SetAllTogglesOff();
        Toggle selectToggle = pGridItems[nSelectIndex].GetComponent<Toggle>();
        selectToggle.isOn = true;
    }
    private void _RefreshDetailInfo()
    {
        ObjSkillDetailInfo.RefreshInfo(pSkillItems[nSelectIndex]);
    }
    #region event
    public void OnClickInvenItem(IntMessage message)
    {
        // Reselecting the shown skill does no work.
        if (message.value == nSelectIndex)
            return;
        
        nSelectIndex = message.value;
        _RefreshDetailInfo();
    }
    private void _OnSubTabChanged(int index)
    {
        if (nCurrentState == index)
            return;
        nCurrentState = index;
        nSelectIndex = 0;
        _RefreshList();
        _RefreshDetailInfo();
    }
    #endregion
}
