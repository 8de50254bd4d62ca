/*
 * Builds filtered lists of the player's inventory for each item screen: type tabs, equip change,
 * enchant, compose, smelt, transcend, advance and sell. Each method walks
 * Inventory.Instance.GetItems, keeps items that pass its rules and usually sorts with one shared
 * comparer. _GetType maps an item code to one of the TYPE_* tab values used for the matches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemInvenHelper
{
	public const int TYPE_WEAPON = 0;
	public const int TYPE_ARMOR = 1;
	public const int TYPE_ACCE = 2;
	public const int TYPE_COSTUME = 3;
	public const int TYPE_ETC = 4;
	public const int TYPE_NONE = 5; // 소모품

	#region Sort 관련

	class InvenItemCompare : IComparer<CItem>
	{
		public InvenItemCompare() { }

		/// <summary>
		/// Equipped items come first, then level, class, upgrade and transcend, each descending.
		/// For example, two unequipped items of level 30 and 25 put the level 30 item first.
		/// </summary>
		public int Compare(CItem item0, CItem item1)
		{
			// 장착 여부 체크이다.
			if (item0.bIsEquip != item1.bIsEquip)
			{
				if (!item0.bIsEquip && item1.bIsEquip)
				{
					return 1;
				}

				return -1;
			}

			// 레벨로 체크한다.
			int level0 = item0.prLevel.GetValue();
			int level1 = item1.prLevel.GetValue();

			if (level0 != level1)
			{
				if (level0 < level1)
				{
					return 1;
				}

				return -1;
			}

			// 등급으로 체크한다.
			int class0 = item0.prClass.GetValue();
			int class1 = item1.prClass.GetValue();

			if (class0 != class1)
			{
				if (class0 < class1)
				{
					return 1;
				}

				return -1;
			}

			// 강화 수치로 체크한다.
			int upGrade0 = item0.prUpGrade.GetValue();
			int upGrade1 = item1.prUpGrade.GetValue();

			if (upGrade0 != upGrade1)
			{
				if (upGrade0 < upGrade1)
				{
					return 1;
				}

				return -1;
			}

			// 초월 수치로 체크한다.
			int transcend0 = item0.prTranscend.GetValue();
			int transcend1 = item1.prTranscend.GetValue();

			if (transcend0 != transcend1)
			{
				if (transcend0 < transcend1)
				{
					return 1;
				}

				return -1;
			}
			
			return 0;
		}
	}

	static readonly InvenItemCompare INVEN_COMPARE = new InvenItemCompare();

	#endregion

	#region Public API

	/// <summary>
	/// type -1 returns every item in dictionary order, unsorted; any other type keeps items whose
	/// _GetType matches and sorts them.
	/// </summary>
	public static List<CItem> GetInvenItems(int type = -1)
	{
		List<CItem> items = new List<CItem>();

		Dictionary<long, CItem>.Enumerator iter = Inventory.Instance.GetItems();

		while (iter.MoveNext())
		{
			CItem item = iter.Current.Value;

			if (type == -1 || type == _GetType(item.nCode))
			{
				items.Add(item);
			}
		}

		if (type != -1)
		{
			items.Sort(INVEN_COMPARE);
		}
		
		return items;
	}

	public static List<CItem> GetChangeEquipItems(int equipType)
	{
		List<CItem> items = new List<CItem>();

		Dictionary<long, CItem>.Enumerator iter = Inventory.Instance.GetItems();

		while (iter.MoveNext())
		{
			CItem item = iter.Current.Value;
            
			// A negative CheckEquipItem result excludes the item; the rest must sit in the slot
			// equipType.
			if (ItemManager.Instance.CheckEquipItem(item) < 0)
			{
				continue;
			}

			int slot = Inventory.GetItemSlot(item.nCode);

			if (slot == equipType)
			{
				items.Add(item);
			}
		}

		items.Sort(INVEN_COMPARE);

		return items;
	}

	/// <summary>
	/// Enchant materials share the target's _GetType, are not equipped and are not the target
	/// itself, compared by nDBID. A null target gives an empty list.
	/// </summary>
	public static List<CItem> GetEnchantMaterialItems(CItem target)
	{
		List<CItem> items = new List<CItem>();

		if (target == null)
		{
			return items;
		}

		Dictionary<long, CItem>.Enumerator iter = Inventory.Instance.GetItems();
		int type0 = _GetType(target.nCode);

		while (iter.MoveNext())
		{
			CItem item = iter.Current.Value;
            int type1 = _GetType(item.nCode);

			if (type0 != type1)
			{
				continue;
			}
			
			if (item.bIsEquip)
			{
				continue;
			}

			if (target.nDBID == item.nDBID)
			{
				continue;
			}
			
			items.Add(item);
		}

		items.Sort(INVEN_COMPARE);

		return items;
	}

	public static List<CItem> GetComposeMaterialItems(CItem target)
	{
		List<CItem> items = new List<CItem>();

		if (target == null)
		{
			return items;
		}

		int level0 = target.prLevel.GetValue();
		int class0 = target.prClass.GetValue();

		// The target must have upgrade 10 or more and class below 5. For example, an upgrade 9
		// target returns an empty list.
		if (target.prUpGrade.GetValue() < 10 || class0 >= 5)
		{
			return items;
		}

		Dictionary<long, CItem>.Enumerator iter = Inventory.Instance.GetItems();
		int type0 = _GetType(target.nCode);

		// Candidates must match the target's level, class and _GetType, have upgrade 10 or more,
		// be unequipped and not be the target.
		while (iter.MoveNext())
		{
			CItem item = iter.Current.Value;
			
			int level1 = item.prLevel.GetValue();

			if (level0 != level1)
			{
				continue;
			}

			if (item.prUpGrade.GetValue() < 10)
			{
				continue;
			}
			
			int class1 = item.prClass.GetValue();

			if (class0 != class1)
			{
				continue;
			}

			int type1 = _GetType(item.nCode);

			if (type0 != type1)
			{
				continue;
			}
			
			if (item.bIsEquip)
			{
				continue;
			}

			if (target.nDBID == item.nDBID)
			{
				continue;
			}
			
			items.Add(item);
		}

		items.Sort(INVEN_COMPARE);

		return items;
	}

	public static List<CItem> GetSmeltMaterialItems(CItem target)
	{
		List<CItem> items = new List<CItem>();

		if (target == null)
		{
			return items;
		}

		int class0 = target.prClass.GetValue();

		// Same upgrade and class limits as compose. Materials are every item whose code equals
		// GetSmeltMaterialCode for the target; equipped items are not filtered here.
		if (target.prUpGrade.GetValue() < 10 || class0 >= 5)
		{
			return items;
		}

		Dictionary<long, CItem>.Enumerator iter = Inventory.Instance.GetItems();
		int code0 = ItemGrowManager.Instance.GetSmeltMaterialCode(target);

		while (iter.MoveNext())
		{
			CItem item = iter.Current.Value;
			
			if (item.nCode != code0)
			{
				continue;
			}

			items.Add(item);
		}

		items.Sort(INVEN_COMPARE);

		return items;
	}

	public static List<CItem> GetTranscendMaterialItems(CItem target)
	{
		List<CItem> items = new List<CItem>();

		if (target == null)
		{
			return items;
		}

		// The target needs upgrade 10 or more and transcend below 5.
		if (target.prUpGrade.GetValue() < 10 || target.prTranscend.GetValue() >= 5)
		{
			return items;
		}

		int level0 = target.prLevel.GetValue();
		int class0 = target.prClass.GetValue();

		Dictionary<long, CItem>.Enumerator iter = Inventory.Instance.GetItems();
		int type0 = _GetType(target.nCode);

		while (iter.MoveNext())
		{
			CItem item = iter.Current.Value;

			if (target.nDBID == item.nDBID || target.nCode != item.nCode || item.bIsEquip)
			{
				continue;
			}

			// Candidates need the target's code, level and class, upgrade 10 or more, and must be
			// unequipped and not the target. The result is not sorted.
			if (target.nDBID == item.nDBID ||
				target.nCode != item.nCode ||
				item.bIsEquip ||
				level0 != item.prLevel.GetValue() ||
				item.prUpGrade.GetValue() < 10 ||
				class0 != item.prClass.GetValue())
			{
				continue;
			}

			items.Add(item);
		}

		return items;
	}
    
    /// <summary>
    /// No gate on the target. It keeps items whose code equals GetAdvanceMaterialCode, unsorted.
    /// </summary>
    public static List<CItem> GetAdvanceMaterialItems(CItem target)
	{
		List<CItem> items = new List<CItem>();

		if (target == null)
		{
			return items;
		}

		Dictionary<long, CItem>.Enumerator iter = Inventory.Instance.GetItems();
		int code0 = ItemGrowManager.Instance.GetAdvanceMaterialCode(target);

		while (iter.MoveNext())
		{
			CItem item = iter.Current.Value;
			
			if (item.nCode != code0)
			{
				continue;
			}

			items.Add(item);
		}

		return items;
	}

	public static List<CItem> GetSellItems()
	{
		List<CItem> items = new List<CItem>();

		Dictionary<long, CItem>.Enumerator iter = Inventory.Instance.GetItems();

		while (iter.MoveNext())
		{
			CItem item = iter.Current.Value;
            int itemType = Util.GetCategory(item.nCode);

			// Costumes, pieces, equipped items and items with nDBID of 0 or below are left out of
			// the sell list.
			if (itemType == (int)CItem.ITEM_TYPE.COSTUME || itemType == (int)CItem.ITEM_TYPE.PIECE)
			{
				continue;
			}
			
			if (item.bIsEquip)
			{
				continue;
			}

			if (item.nDBID <= 0)
			{
				continue;
			}

			items.Add(item);
		}

		items.Sort(INVEN_COMPARE);

		return items;
	}

	#endregion

	#region Private API

	/// <summary>
	/// ITEM-category codes map by equip subtype, and an unmatched subtype stays TYPE_NONE. COSTUME
	/// and PIECE map to TYPE_COSTUME, ETC maps to TYPE_ETC, and any other category maps to
	/// TYPE_NONE.
	/// </summary>
	static int _GetType(int code)
	{
		int type = TYPE_NONE;
		int category = Util.GetCategory(code);

		// 아이템 Type 체크 (장비)
		if (category == (int)CItem.ITEM_TYPE.ITEM)
		{
			int itemType = Util.GetType(code);

			switch (itemType)
			{
			case (int)CItem.EQUIP_TYPE.WEAPON:
				type = TYPE_WEAPON;
				break;

			case (int)CItem.EQUIP_TYPE.HELMET:
			case (int)CItem.EQUIP_TYPE.ARMOUR:
			case (int)CItem.EQUIP_TYPE.GLOVE:
			case (int)CItem.EQUIP_TYPE.BOOTS:
				type = TYPE_ARMOR;
				break;

			case (int)CItem.SPECIAL_TYPE.CIRCLET:
			case (int)CItem.SPECIAL_TYPE.MIRROR:
				type = TYPE_ACCE;
				break;
			}
		}
		else if (category == (int)CItem.ITEM_TYPE.COSTUME || category == (int)CItem.ITEM_TYPE.PIECE)
		{
			type = TYPE_COSTUME;
		}
		else if (category == (int)CItem.ITEM_TYPE.ETC)
		{
			type = TYPE_ETC;
		}

		return type;
	}

	#endregion
}
