/*
 * Lists the food items in the inventory for feeding a pet, ordered by the pet's element and then
 * by item code. GetFoods must set the static _TargetElement before sorting, because the comparer
 * reads it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FoodInvenHelper
{
	static int _TargetElement;

	#region Sort 관련

	class FoodInvenCompare : IComparer<CItem>
	{
		public FoodInvenCompare() { }

		/// <summary>
		/// When elements differ, item0 goes after item1 if item0's element matches the target and
		/// before it otherwise. Equal elements fall back to ascending item code.
		/// </summary>
		public int Compare(CItem item0, CItem item1)
		{
			int element0 = DataUtil.GetInfo(item0.nCode, 0);
			int element1 = DataUtil.GetInfo(item1.nCode, 0);

			if (element0 != element1)
			{
				if (_TargetElement == element0)
				{
					return 1;
				}
			
				return -1;
			}

			if (item0.nCode != item1.nCode)
			{
				if (item0.nCode > item1.nCode)
				{
					return 1;
				}

				return -1;
			}

			return 0;
		}
	}

	static readonly FoodInvenCompare INVEN_COMPARE = new FoodInvenCompare();

	#endregion

	#region Public API

	public static List<CItem> GetFoods(CPetInfo pet)
	{
		List<CItem> items = new List<CItem>();

		Inventory inven = Inventory.Instance;

		List<int> keys = inven.GetFoodKeys();
		int count = keys.Count;

		for (int i = 0; i < count; i++)
		{
			CItem food = inven.GetFood(keys[i]);
			items.Add(food);
		}

		// Column ELEMENT of the pet's row; it must be set before Sort runs.
		_TargetElement = DataUtil.GetInfo(pet.Code, (int)(PetDtbl.column.ELEMENT));

		items.Sort(INVEN_COMPARE);

		return items;
	}

	#endregion
}
