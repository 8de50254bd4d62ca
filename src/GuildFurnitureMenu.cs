/*
 * Guild menu that lists furniture from HouseManager, one FurnitureListItem per entry. Each row's
 * buy and change buttons both call OnClickButton with the row's index, which passes that entry's
 * state and code to ModFurniture.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuildFurnitureMenu : BaseListMenu
{
	public const string PATH = "prefabs/menu/guild/furniture_list_menu";

	public Text TxtTitle;

	private HouseManager _cHouseManager;
	private List<CFurnitureItemInfo> pItems;

	public GuildFurnitureMenu() : base(PATH)
	{
	}

	protected override void Awake()
	{
		base.Awake();
		
		_cHouseManager = HouseManager.Instance;
		// The title is read once in Awake, not on each refresh.
		TxtTitle.text = HouseManager.Instance.FurnitureTitle;
	}	

	public override void OnRefresh()
	{
		_RefreshList();
	}
	
	private void _RefreshList()
	{
		_ClearListItems();
		
		// pItems is replaced on every refresh; the captured indices refer to this list.
		pItems = _cHouseManager.GetFurnitureListItems();
		int nCount = pItems.Count;
		for(int i = 0; i < nCount; i++)
		{
			FurnitureListItem listItem = _InsertListItem().GetComponent<FurnitureListItem>();
			listItem.RefreshInfo(pItems[i]);

			IntMessage message = new IntMessage(i);
			// Both listeners go to the same handler; which button is visible depends on the
			// entry's nState.
			listItem.AddBuyListener(()=>{OnClickButton(message);});
			listItem.AddChangeListener(()=>{OnClickButton(message);});
		}
	}

	private void OnClickButton(IntMessage message)
	{
		// Passes the entry's current nState and nCode. HouseManager decides what the change means.
		_cHouseManager.ModFurniture(pItems[message.value].nState, pItems[message.value].nCode);
	}
}
