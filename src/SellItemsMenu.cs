/*
 * Lists sellable inventory items as toggles, keeps the selected items' DB ids and a running gold
 * total, and sells them after a confirm popup. Clicking an item also shows it in the detail panel.
 * Grade toggles select or clear matching items through their list toggles, which reach
 * _OnClickInvenItem the same way a manual click does. OnRefresh clears the selection and grade
 * toggles, rebuilds the list, and redraws the detail and the cost.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;
using UnityEngine;



public class SellItemsMenu : BaseInvenMenu
{

	#region [INTERNAL_FUNCTION]

	public const string PATH = "prefabs/menu/game/sell_items_menu";
	public readonly static string[] TAB_LABELS = {"UI_TEXT_58"};

	

	#endregion
	
	#region EXTERNAL_METHOD
	public GameObject ObjButtonInfo;
	public UnityEngine.UI.Text TxtTotalGold;
	public UnityEngine.UI.Button BtnSell;

	public Toggle[] GradeButtons;
	
	public ItemInvenDetailPanelUI ObjDetailInfo;

	#endregion

	#region [INTERNAL_VALUABLE]

	ItemManager cItemManager;

	private List<long> pSelectItems;
	private List<CItem> pInvenItems;
	private CItem pCurrentItem;

	int nCurrentTotalCost;

	#endregion
	

	#region [INTERNAL_METHOD]

	public SellItemsMenu() : base(PATH, TAB_LABELS)  {}

	protected override void Awake()
	{
		base.Awake();
		cItemManager = ItemManager.Instance;

		BtnSell.onClick.AddListener(_OnClickSell);

		if(GradeButtons != null)
		{
			for(int i=0; i<GradeButtons.Length; i++)
			{
				var grade = new IntMessage(i);
				// Toggle i stands for class value i but is labelled ★ with i+1, so the toggle
				// labelled ★1 matches items whose class value is 0.
				GradeButtons[i].onValueChanged.AddListener(isOn => _OnClickGrade(grade.value, isOn));
				var label = GradeButtons[i].GetComponentInChildren<UnityEngine.UI.Text>();
				if(label != null)
				{
					label.text = string.Format("★{0}", i+1);
				}
			}			
		}
	}

	protected override void Start()
	{
		// Selection state is created here, before the base Start runs.
		pSelectItems = new List<long>();
		pCurrentItem = null;
		nCurrentTotalCost = 0;
		base.Start();
	}

	private void _Initilize()
	{
		pSelectItems.Clear();
		if(GradeButtons != null)
		{
			for(int i=0; i<GradeButtons.Length; i++)
			{
				GradeButtons[i].isOn = false;
			}
		}
		ObjButtonInfo.SetActive(false);
	}

	public override void OnRefresh()
	{
		_Initilize();
		_RefreshList();
		ObjDetailInfo.RefreshInfo(pCurrentItem);
		_RefreshCost();
	}

	void _RefreshList()
	{
		_ClearListItems();

		pInvenItems = ItemInvenHelper.GetSellItems();

		for(int i = 0 ; i < pInvenItems.Count ; i++)
		{
			var item = _InsertListItem();
			item.SetType(1);
			item.SetInfo(pInvenItems[i]);
			item.SetListener(i, _OnClickInvenItem);
		}
	}

	void _OnClickInvenItem(bool isClicked, int index)
	{
		pCurrentItem = pInvenItems[index];
		var itemDbid = pCurrentItem.nDBID;
		if(isClicked)
		{
			// The Contains checks keep the total in step with the id list, so a repeated on or off
			// event changes neither. For example, two on events for a 500-gold item add 500 only
			// once.
			if(!pSelectItems.Contains(itemDbid))
			{
				pSelectItems.Add(itemDbid);
				nCurrentTotalCost += Util.GetSellCost(pCurrentItem.nCode, pCurrentItem.prLevel.GetValue(), pCurrentItem.prClass.GetValue(), 0, 1);
			}
		}
		else
		{
			if(pSelectItems.Contains(itemDbid))
			{
				pSelectItems.Remove(itemDbid);
				nCurrentTotalCost -= Util.GetSellCost(pCurrentItem.nCode, pCurrentItem.prLevel.GetValue(), pCurrentItem.prClass.GetValue(), 0, 1);
			}
		}
		ObjDetailInfo.RefreshInfo(pCurrentItem);
		_RefreshCost();
	}

	void _RefreshCost()
	{
		if(pSelectItems.Count > 0)
		{
			ObjButtonInfo.SetActive(true);
			TxtTotalGold.text = string.Format(Lean.LeanLocalization.GetText("FM_SELL_TOTALGOLD"), Util.ValueAddComma(nCurrentTotalCost));
		}
		else
		{
			ObjButtonInfo.SetActive(false);
		}
	}

	void _OnClickGrade(int grade, bool isOn)
	{
		var inven = Inventory.Instance;
		for(int i=0; i<pInvenItems.Count; i++)
		{
			if(pInvenItems[i].prClass.GetValue() == grade)
			{
				var item = pInvenItems[i];
				// Items with experience or upgrades are left alone. Equipment is also skipped when
				// the item equipped in its slot has a lower level value.
				if(item.nCurExp > 0 || item.prUpGrade.GetValue() > 0) continue;
				if(cItemManager.IsEquipItem(item))
				{
					var slot = Inventory.GetItemSlot(item.nCode);
					var equip = inven.GetEquipItem(slot);
					if(equip != null && equip.prLevel.GetValue() < item.prLevel.GetValue()) continue;
				}
				// List rows follow pInvenItems' order, so index i reaches the matching toggle.
				_ListItems[i].ChangeToggle(isOn);
			}
		}
	}

	void _OnClickSell()
	{
		if(pSelectItems.Count == 0) return;
		
		var popup =(ConfirmPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
		popup.SetTitle(Lean.LeanLocalization.GetText("UI_TEXT_58"));
		popup.SetDescription(string.Format(Lean.LeanLocalization.GetText("FM_SELL_CONFIRM"), nCurrentTotalCost));
		popup.AddListener(result =>
		                   {
			// Result 0 confirms the sale: the total is reset and the id list is handed to
			// SellItems; the list itself is not redrawn here.
			if (result == 0)
			{
				nCurrentTotalCost = 0;
				cItemManager.SellItems(pSelectItems);
				pCurrentItem = null;
			}				
		});
	}

	#endregion

}
