/*
 * Builds the seed shop lists and runs purchases. GetSeedListItems reads rows of data table 40 for
 * the store type, filters them by tab and sorts them. BuySeedItem checks slot space by item type,
 * then currency by cost type, usually asks for confirmation, and hands over to _BuySeedItem. That
 * method skips the server during the tutorial, and otherwise sends a buy request and shows results
 * by function type. Function item purchases, the special store and the discount calculation use
 * the same inventory and network singletons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lean;

public class ShopManager
{
	private Inventory cInventory;

	/// <summary>
	/// Set only after a successful purchase of function type 9, 0 or 1 in _BuySeedItem.
	/// </summary>
	public CSeedShopItemInfo BuyItem;
	/// <summary>
	/// Selects which row set of table 40 GetSeedListItems reads. It is static and filled from the
	/// store type when the first instance is built, so it holds the default 0 until Instance is
	/// first read.
	/// </summary>
	public static int SEEDSHOP_TYPE { get; private set; }

	/// <summary>
	/// Set to true just before each lottery result menu is appended; nothing in this class resets
	/// it.
	/// </summary>
	public bool IsBuyStart;

	private ShopManager()
	{
		cInventory = Inventory.Instance;
		SEEDSHOP_TYPE = 0;
		SEEDSHOP_TYPE = Singleton<AndroidHelper>.Instance.GetStoreType ();
	}

	/// <summary>
	/// Sorts nCashAD descending, then nType ascending, then nCode ascending. For example, an
	/// nCashAD of 5 comes before 2, and with equal nCashAD a type 1 comes before a type 3.
	/// </summary>
	private class CostumeCompare : IComparer<CSeedShopItemInfo>
	{
		public CostumeCompare()
		{
		}

		public int Compare(CSeedShopItemInfo item0, CSeedShopItemInfo item1)
		{
			if (item0.nCashAD != item1.nCashAD)
			{
				if (item0.nCashAD < item1.nCashAD)
				{
					return 1;
				}
				else
				{
					return -1;
				}
			}
			
			if (item0.nType != item1.nType)
			{
				if (item0.nType > item1.nType)
				{
					return 1;
				}
				else
				{
					return -1;
				}
			}			
			
			if (item0.nCode != item1.nCode)
			{
				if (item0.nCode > item1.nCode)
				{
					return 1;
				}
				else
				{
					return -1;
				}
			}

			return 0;
		}
	}
	
	/// <summary>
	/// One shared comparer reused for every sort.
	/// </summary>
	private static readonly ShopManager.CostumeCompare COSTUME_COMPARE = new ShopManager.CostumeCompare();

	private static ShopManager _instance = null;

	public static ShopManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ShopManager ();
			}
			
			return _instance;
		}
	}

	/// <summary>
	/// Rows with item code 0 are skipped, as are rows whose column 3 type does not fit the tab. On
	/// tab 1, items that fail CheckUsingCostume are also dropped. An unknown state therefore gives
	/// an empty list.
	/// </summary>
	public List<CSeedShopItemInfo> GetSeedListItems(int state)
	{
		List<CSeedShopItemInfo> tmpList = new List<CSeedShopItemInfo> ();
					
		int count = DataUtil.GetCount(40, SEEDSHOP_TYPE);

		for (int i=0; i<count; i++)
		{
			int itemCode = DataUtil.GetInfo(40, SEEDSHOP_TYPE, i, 0);
			if (itemCode == 0) continue;

			int type = DataUtil.GetInfo(40, SEEDSHOP_TYPE, i, 3);

			if (!_CheckItemType(state, type)) continue;

			// The item is built from the row index alone, so it depends on SEEDSHOP_TYPE already
			// being set.
			CSeedShopItemInfo item = new CSeedShopItemInfo(i);

			if (state == 1 && (!ItemManager.Instance.CheckUsingCostume (item.nItemCode)))
				continue;

			tmpList.Add(item);
		}

		tmpList.Sort(COSTUME_COMPARE);

		return tmpList;
	}

	/// <summary>
	/// An unknown state matches no type and returns false.
	/// </summary>
	private bool _CheckItemType(int state, int type)
	{
		switch (state)
		{
		case 4:			// 특별
			return (7 == type);
		case 3:			// 신규
			return (6 == type);
		case 0:			// 추천
			return (type == 0 || type == 1 ||  9 == type);
		case 1:			// 의상
			return (type == 2 || 3 == type);
		case 2:			// 재료,기타
			return (4 == type );
		}
		return false;
	}

	/// <summary>
	/// Zero-cost items are ignored. Each failed space check opens a confirm popup and returns;
	/// choosing result 0 opens the expand menu on tab 0 for item slots or tab 1 for pet slots.
	/// </summary>
	public void BuySeedItem(CSeedShopItemInfo item, bool bRebuy = false)
	{
		if (item.nCost == 0) return;

		// Types 0, 2 and 3 need nBundle free item slots.
		if (item.nType == 0 || item.nType == 2 || item.nType == 3)
		{
			if (!cInventory.CheckEmptyInven(item.nBundle))
			{
				BasePopup appendPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
				appendPopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_57_TITLE"));
				appendPopup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_62_DESC_ITEM"));
				appendPopup.AddListener((result) =>
					{
						if (result == 0)
						{
							ChangeMenuInfo cMenu = new ChangeMenuInfo(1, "prefabs/menu/expand/expand_list_menu");
							cMenu.PutData(0, 0);
							Singleton<SceneController>.Instance.AppendMenu(cMenu);
						}
					}
				);

				return;
			}
		}
		else if (item.nType == 9)
		{
			if (!SystemManager.Instance.CheckSystemOpen(5))
			{
				SystemClosedPopup popup = (SystemClosedPopup)PopupController.Instance.AppendPopup("prefabs/popup/etc/systemclosed_popup");
				popup.InitializeDescription(5);
				return;
			}

			if (!cInventory.CheckEmptyInven(item.nBundle))
			{
				BasePopup appendPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
				appendPopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_57_TITLE"));
				appendPopup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_62_DESC_ITEM"));
				appendPopup.AddListener((result) =>
					{
						if (result == 0)
						{
							ChangeMenuInfo cMenu = new ChangeMenuInfo(1, "prefabs/menu/expand/expand_list_menu");
							cMenu.PutData(0, 0);
							Singleton<SceneController>.Instance.AppendMenu(cMenu);
						}
					}
				);
				
				return;
			}

			if (!cInventory.CheckEmptyPet(item.nBundle))
			{
				BasePopup appendPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
				appendPopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_57_TITLE"));
				appendPopup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_62_DESC_PET"));
				appendPopup.AddListener((result) =>
					{
						if (result == 0)
						{
							ChangeMenuInfo cMenu = new ChangeMenuInfo(1, "prefabs/menu/expand/expand_list_menu");
							cMenu.PutData(0, 1);
							Singleton<SceneController>.Instance.AppendMenu(cMenu);
						}
					}
				);

				return;
			}
		}
		else if (item.nType == 4)
		{
			// A free slot is needed only when no existing entry is found under the negated item
			// code.
			if (cInventory.GetItem(-item.nItemCode) == null && !cInventory.CheckEmptyInven(1))
			{
				BasePopup appendPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
				appendPopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_57_TITLE"));
				appendPopup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_62_DESC_ITEM"));
				appendPopup.AddListener((result) =>
					{
						if (result == 0)
						{
							ChangeMenuInfo cMenu = new ChangeMenuInfo(1, "prefabs/menu/expand/expand_list_menu");
							cMenu.PutData(0, 0);
							Singleton<SceneController>.Instance.AppendMenu(cMenu);
						}
					}
				);

				return;
			}
		}
		else if (item.nType == 1)
		{
			if (!SystemManager.Instance.CheckSystemOpen(5))
			{
				SystemClosedPopup popup = (SystemClosedPopup)PopupController.Instance.AppendPopup("prefabs/popup/etc/systemclosed_popup");
				popup.InitializeDescription(5);
				return;
			}
			
			if (!cInventory.CheckEmptyPet(item.nBundle))
			{
				BasePopup appendPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
				appendPopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_57_TITLE"));
				appendPopup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_62_DESC_PET"));
				appendPopup.AddListener((result) =>
					{
						if (result == 0)
						{
							ChangeMenuInfo cMenu = new ChangeMenuInfo(1, "prefabs/menu/expand/expand_list_menu");
							cMenu.PutData(0, 1);
							Singleton<SceneController>.Instance.AppendMenu(cMenu);
						}
					}
				);
				
				return;
			}
		}

		// If the gold or seed check fails, nothing more happens here. bRebuy skips the
		// confirmation popup. Cost types 2 and 3 go straight to the store purchase by nCode with
		// no local balance check, and any other cost type does nothing.
		switch (item.nCostType)
		{
		case 1: // 골드
			if (Inventory.Instance.CheckUseGold(item.nCost))
			{
				if (bRebuy)
				{
					_BuySeedItem(item);
				}
				else
				{
					BasePopup appendPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
					appendPopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_BUY_TITLE"));
					appendPopup.SetDescription(string.Format(Lean.LeanLocalization.GetText("FM_BUY_USE_GOLD"), item.nCost));
					appendPopup.AddListener((result) =>
						{
							if (result == 0)
							{
								_BuySeedItem(item);
							}
						}
					);
				}
			}
			break;

		case 0: // 시드
			if (Inventory.Instance.CheckUseSeed(item.nCost))
			{
				if (bRebuy)
				{
					_BuySeedItem(item);
				}
				else
				{
					BasePopup appendPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
					appendPopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_BUY_TITLE"));
					appendPopup.SetDescription(string.Format(Lean.LeanLocalization.GetText("FM_BUY_USE_SEED"), item.nCost));
					appendPopup.AddListener((result) =>
						{
							if (result == 0)
							{
								_BuySeedItem(item);
							}
						}
					);
				}
			}
			break;

		case 2: // 현금_1
		case 3: // 현금_2
			Singleton<AndroidHelper>.Instance.BuySeed (item.nCode);
			break;
		}
	}

	/// <summary>
	/// Multiplies cost by a fixed factor for types 5, 6, 7 and 10 and leaves other types unchanged;
	/// for example, type 5 with cost 10 returns 1500.
	/// </summary>
	public int GetLocalCost(int type, int cost)
	{
		if (type == 5)
		{
			cost *= 150;
		}
		else if (type == 6)
		{
			cost *= 30;
		}
		else if (type == 7)
		{
			cost *= 1150; 
		}
		else if (type == 10)
		{
			cost *= 6;
		}

		return cost;
	}

	/// <summary>
	/// Any active tutorial returns before the server request. Kinds 5 and 10 open an empty lottery
	/// result with key 0 set to -1, and other kinds do nothing.
	/// </summary>
	private void _BuySeedItem(CSeedShopItemInfo item)
	{
		if(Singleton<TutorialController>.Instance.IsTutorial() == true)
		{
			int nKind = Singleton<TutorialController>.Instance.GetKind();
			if(nKind == 5)
			{
				ChangeMenuInfo cMenu = new ChangeMenuInfo(1, "prefabs/menu/result/lottery_result_menu");
				cMenu.Data = new Dictionary<int, string>();
				cMenu.PutData(0, -1); // 종류
				IsBuyStart = true;
				Singleton<SceneController>.Instance.AppendMenu(cMenu);
			}
			else if(nKind == 10)
			{
				ChangeMenuInfo cMenu = new ChangeMenuInfo(1, "prefabs/menu/result/lottery_result_menu");
				cMenu.Data = new Dictionary<int, string>();
				cMenu.PutData(0, -1); // 종류
				IsBuyStart = true;
				Singleton<SceneController>.Instance.AppendMenu(cMenu);
			}
			return;
		}

		BuyProtocol protocol = (BuyProtocol)ProtocolFactory.Create(123);
		protocol.Code = item.nCode;
		protocol.SetListener (() =>
			{
				if (protocol.Result == 0)
				{
					// The branch is chosen by column 3 of the bought code's data, not by the
					// item's own nType.
					int funcType = DataUtil.GetInfo(protocol.Code, 3);
					
					switch (funcType)
					{
					case 9:
					case 0:
					case 1:
						ChangeMenuInfo cMenu = new ChangeMenuInfo(1, "prefabs/menu/result/lottery_result_menu");
						
						// Received IDs go to keys 0 upward and their types to keys from 1000, for
						// example two rewards fill keys 0, 1, 1000 and 1001. ReceivedTypes must be
						// at least as long as ReceivedIDS.
						int count = protocol.ReceivedIDS.Count;
						
						for (int i=0; i<count; i++)
						{
							cMenu.PutData(0 + i, protocol.ReceivedIDS[i]);
							cMenu.PutData(1000 + i, protocol.ReceivedTypes[i]);
						}

						IsBuyStart = true;

						Singleton<SceneController>.Instance.AppendMenu(cMenu);

						if (funcType == 9 )
						{
							// For type 9, the mission advances by the number of rewards received.
							Singleton<MissionManager>.Instance.AddMission (29,count,true);
						}
                        BuyItem = item;
						Singleton<AndroidHelper>.Instance.SendAnalytics(5, item.nCost, DataUtil.GetText(item.nItemCode));
						break;
					
					case 7:	// 패키지
						PaymentManager.Instance.AddPaymentLevel(item.nCode);
						Singleton<SceneController>.Instance.RefreshView();
						Singleton<ToastManager>.Instance.ShowMessage(62);
						break;
					default:
						Singleton<ToastManager>.Instance.ShowMessage(62);
						Singleton<AndroidHelper>.Instance.SendAnalytics(5, item.nCost, DataUtil.GetText(item.nItemCode));
						break;
					}
				}
			});

		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}

	/// <summary>
	/// Reads the cost from column 2 and the code from column 0 of table 11 group 2. The gold check
	/// covers cost times count, so 100 times 3 needs 300. No confirmation popup is shown; the
	/// request goes out as soon as the checks pass.
	/// </summary>
	public void BuyFuncItem(int index, int count)
	{
		int itemCost = DataUtil.GetInfo(11, 2, index, 2);
		int itemCode = DataUtil.GetInfo(11, 2, index, 0);

		if (!cInventory.CheckUseGold(itemCost * count))
		{
			return;
		}

		if (cInventory.GetItem(-itemCode) == null && !cInventory.CheckEmptyInven(1))
		{
			BasePopup appendPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
			appendPopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_57_TITLE"));
			appendPopup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_62_DESC_ITEM"));
			appendPopup.AddListener((result) =>
				{
					if (result == 0)
					{
						ChangeMenuInfo cMenu = new ChangeMenuInfo(1, "prefabs/menu/expand/expand_list_menu");
						cMenu.PutData(0, 0);
						Singleton<SceneController>.Instance.AppendMenu(cMenu);
					}
				}
			);
			
			return;
		}

		BuyProtocol protocol = (BuyProtocol)ProtocolFactory.Create(123);
		protocol.Code = Util.GetCode(11, 2, index);
		protocol.Count = count;
		protocol.SetListener(() =>
			{
				if (protocol.Result == 0)
				{
					Singleton<ToastManager>.Instance.ShowMessage(62);
				}
			});

		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}

	/// <summary>
	/// Always returns exactly two entries, built with indices 0 and 1.
	/// </summary>
	public List<CSpecialStoreItemInfo> GetSpecialStoreListItems(long id, int code)
	{
		List<CSpecialStoreItemInfo> tmpList = new List<CSpecialStoreItemInfo> ();
		
		for (int _code = 0; _code < 2; _code++)
		{
			CSpecialStoreItemInfo item = new CSpecialStoreItemInfo(id, code, _code);		
			tmpList.Add (item);
		}
		return tmpList;
	}

	/// <summary>
	/// Returns 0 unless the code has category 4 and type 0. Otherwise column 1 picks the group: 19,
	/// 22, 23 and 30 give 3, 24 to 29 give 1, 41 gives 4, and anything else gives 2.
	/// </summary>
	public int CheckSpecialStoreType(int funcCode)
	{
		int Category = Util.GetCategory(funcCode);
		int Type = Util.GetType(funcCode);
		int No = Util.GetNo(funcCode);

		if (Category != 4 || Type != 0)
		{
			return 0;
		}

		int keyId = DataUtil.GetInfo(funcCode, 1);
		switch(keyId)
		{
		case 19: // 이벤트
		case 22:
		case 23:
		case 30:
			return 3;
		case 24: // 보스던전
		case 25:
		case 26:
		case 27:
		case 28:
		case 29:
			return 1;
		case 41:
			return 4;
		default: // 그외
			return 2;
		}
	}

	/// <summary>
	/// The view is refreshed only on result 0; failures are silent.
	/// </summary>
	public void SpecialStoreBuyItem(long id, int type)
	{
		SpecialStoreBuyProtocol protocol = (SpecialStoreBuyProtocol)ProtocolFactory.Create (190);
		protocol.StoreID = id;
		protocol.Type = type;		
		protocol.SetListener (() =>
			{
				if (protocol.Result == 0)
				{
					Singleton<SceneController>.Instance.RefreshView();
				}
			});
		Singleton<GameNetwork>.Instance.SendProtocol (protocol);
	}

	/// <summary>
	/// Takes the larger of the two VIP discounts and adds the guild buff divided by 10 with integer
	/// division; for example, 5 and 8 with a guild value of 25 give 8 + 2 = 10.
	/// </summary>
	public int GetDiscount()
	{
		int nDiscount = Util.MAX(PaymentManager.m_pVipInfo.nSeedShop, PaymentManager.m_pVipInfo.VipDisCount);
		int guildDiscount = GuildSkillManager.Instance.Get_GuildBuffValue (8);
        return nDiscount + (guildDiscount / 10);
	}
}
