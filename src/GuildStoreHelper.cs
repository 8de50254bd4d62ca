/*
 * Holds the guild store catalogue loaded from group 1 of the GUILD_STORE table. Entries are split
 * by Type into function items and pets, sorted, and indexed by code. Initialize must run before
 * GetStoreItems. BuyGuildStoreItem checks the emerald cost, asks for confirmation and then sends
 * protocol 193.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lean;

public class GuildStoreHelper
{
	public const int TYPE_PET = 0;
	public const int TYPE_FUNC = 1;

	public const int GIVE_TYPE_INVEN = 0;
	public const int GIVE_TYPE_POST = 1;

	#region Sort 관련

	class GuildStoreItemCompare : IComparer<GuildStoreItem>
	{
		public GuildStoreItemCompare() { }

		/// <summary>
		/// The branch follows item0's Type only. Pets sort by class descending, then pet code
		/// descending; other items sort by item code descending.
		/// </summary>
		public int Compare(GuildStoreItem item0, GuildStoreItem item1)
		{
			if (item0.Type == TYPE_PET)
			{
				int class0 = item0.pPet.prClass.GetValue();
				int class1 = item1.pPet.prClass.GetValue();

				if (class0 != class1)
				{
					if (class0 < class1)
					{
						return 1;
					}

					return -1;
				}
				
				int code0 = item0.pPet.Code;
				int code1 = item1.pPet.Code;

				if (code0 != code1)
				{
					if (code0 < code1)
					{
						return 1;
					}

					return -1;
				}
			}
			else
			{
				int code0 = item0.pItem.nCode;
				int code1 = item1.pItem.nCode;

				if (code0 != code1)
				{
					if (code0 < code1)
					{
						return 1;
					}

					return -1;
				}
			}

			return 0;
		}
	}

	static readonly GuildStoreItemCompare STORE_COMPARE = new GuildStoreItemCompare();

	#endregion

	static Dictionary<int, GuildStoreItem> pStoreItems = new Dictionary<int, GuildStoreItem>();

	static List<GuildStoreItem> pItems = new List<GuildStoreItem>();
	static List<GuildStoreItem> pPets = new List<GuildStoreItem>();

	//
	// Public API 입니다.
	//
	public static void Initialize()
	{
		// Everything is cleared first, so calling Initialize again rebuilds the lists instead of
		// appending. A duplicate code in the table would make pStoreItems.Add throw.
		pStoreItems.Clear();

		pItems.Clear();
		pPets.Clear();

		int count = DataUtil.GetCount((int)ScriptableUtil.TYPE.GUILD_STORE, 1);

		for (int i = 0; i < count; ++i)
		{
			GuildStoreItem item = new GuildStoreItem();

			item.Code = Util.GetCode((int)ScriptableUtil.TYPE.GUILD_STORE, 1, i);
			item.ItemCode = DataUtil.GetInfo(item.Code, (int)GuildStoreDtbl.column.ITEM_CODE);
			item.Bundle = DataUtil.GetInfo(item.Code, (int)GuildStoreDtbl.column.BUNDLE);
			item.Cost = DataUtil.GetInfo(item.Code, (int)GuildStoreDtbl.column.COST);

			// Type decides which list the entry joins: TYPE_FUNC goes to pItems, and every other
			// value goes to pPets.
			if (item.Type == TYPE_FUNC)
			{
				pItems.Add(item);
			}
			else
			{
				pPets.Add(item);
			}

			pPets.Sort(STORE_COMPARE);
			pItems.Sort(STORE_COMPARE);

			pStoreItems.Add(item.Code, item);
		}
	}

	/// <summary>
	/// TYPE_FUNC returns the item list; any other type returns the pet list. Both are the shared
	/// lists, not copies.
	/// </summary>
	public static List<GuildStoreItem> GetStoreItems(int type)
	{
		if (type == TYPE_FUNC)
		{
			return pItems;
		}

		return pPets;
	}

	// 상점에서 아이템 구매
	public static void BuyGuildStoreItem(GuildStoreItem item)
	{
		Inventory inven = Inventory.Instance;

		// If CheckUseEmerald reports the cost can't be paid, it returns without showing the
		// confirm popup.
		if (!inven.CheckUseEmerald(item.Cost))
		{
			return;
		}
		
		BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");

		popup.SetTitle(LeanLocalization.GetText("DT_POPUP_BUY_TITLE", true));
		popup.SetDescription(string.Format(LeanLocalization.GetText("FM_BUY_USE_EMERALD", true), item.Cost));

		popup.AddListener((int result) => {
			// Result 0 is the confirm button; any other result drops the purchase.
			if (result == 0)
			{
				_BuyGuildStoreItem(item);
			}
		});
	}

	static void _BuyGuildStoreItem(GuildStoreItem item)
	{
		GuildStoreBuyProtocol protocol = ProtocolFactory.Create(193) as GuildStoreBuyProtocol;

		protocol.Code = item.Code;

		protocol.SetListener(() => {
			// On success it shows the toast, sets notification status 3 and posts a medal-store
			// entry with the cost to the guild history.
			if (protocol.Result == 0)
			{
				ToastManager.Instance.ShowMessage(ToastManager.KIND_BUY_COMPLETE);
				NotificationManager.ChangeStatus(3, true);
				ChattingManager.Instance.SendGuildHistory(GuildManager.HISTORY_MEDAL_STORE, item.Cost);
			}
		});

		GameNetwork.Instance.SendProtocol(protocol);
	}
}
