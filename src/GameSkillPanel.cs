/*
 * Shows the player's skills for the chosen sub-tab as toggles in a grid, with a detail panel for
 * the selected skill and a count of a skill-enchant inventory bundle. OnRefresh rebuilds the list,
 * the count and the detail. A tab change resets the selection to 0 and rebuilds the list and the
 * detail.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

public class GameSkillPanel : BaseGridPanel
{
	#region EXTERNAL_METHOD	
	public SkillDetailInfoUI ObjSkillDetailInfo;
	public UnityEngine.UI.Text TxtCurrentCnt;
	#endregion
	#region PRIVATE_METHOD
	private SkillManager pManager;
	private List<CSkillInfo> pSkillItems;
	private ToggleGroup pListToggleGroup;
	private int nCurrentState;


	private int nSelectIndex;
	#endregion
	protected override void Awake()
	{
		base.Awake();
		pManager = SkillManager.Instance;
		pListToggleGroup = GridContainer.GetComponent<ToggleGroup>();
		var tabCon = GetComponentInChildren<BaseTabContainerUI>();
		if(tabCon != null)
		{
			tabCon.SetListener(_OnSubTabChanged);
		}
		nSelectIndex = 0;
	}

	public override void OnRefresh ()
	{
		_RefreshList();
		_RefreshCount();
		_RefreshDetailInfo();
	}

	void _RefreshList()
	{
		_ClearGridItems();
		pSkillItems = pManager.GetMySkills(nCurrentState);
		for(int i = 0 ; i < pSkillItems.Count ; i++)
		{
			var obj = _InsertGridItem();
			var item = obj.GetComponent<SkillInvenInfoUI>();
			var toggle = item.gameObject.GetComponent<Toggle>();
			toggle.group = pListToggleGroup;
			var message = new IntMessage(i);
			// Each toggle captures its own index and acts only when turned on, so the group
			// switching the previous toggle off triggers nothing.
			toggle.onValueChanged.AddListener(value =>{if(value){OnClickInvenItem(message);}});
			item.RefreshInfo(pSkillItems[i]);
		}
		pListToggleGroup.SetAllTogglesOff();
		// Turning the stored index back on fires its listener, which OnClickInvenItem ignores
		// because the index is unchanged. The list needs at least nSelectIndex+1 entries.
		var toggle1 = pGridItems[nSelectIndex].GetComponent<Toggle>();
		toggle1.isOn = true;
	}

	void _RefreshCount()
	{
		TxtCurrentCnt.text = Util.ValueAddComma(Inventory.Instance.GetBundle(ItemManager.FUNCITEM_SKILLENCHANT));
	}

	void _RefreshDetailInfo()
	{
		ObjSkillDetailInfo.RefreshInfo(pSkillItems[nSelectIndex]);
	}

	public void OnClickInvenItem(IntMessage message)
	{
		if(message.value == nSelectIndex)
		{
			return;
		}
		nSelectIndex = message.value;
		_RefreshDetailInfo();
	}

	private void _OnSubTabChanged(int index)
	{
		if(nCurrentState == index)
			return;

		nCurrentState = index;
		nSelectIndex = 0;
		_RefreshList();
		_RefreshDetailInfo();
	}
}
