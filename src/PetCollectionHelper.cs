/*
 * Keeps the pet collection. It holds one display pet per entry of group 3 of PET_TABLE and the
 * list of collected pet codes. ConvertFromServer rebuilds the collected list from sixteen packed
 * server values, and AddCollection appends new codes as pets are gained. GetItems filters the
 * display pets by collection tab.
 */
using System.Collections.Generic;
using UnityEngine;
using server;

public class PetCollectionHelper
{
	public const int TYPE_SPECIAL = 0;
	public const int TYPE_BOSS = 1;
	public const int TYPE_NORMAL = 2;
	public const int TYPE_ELEMENT = 3;
	public const int TYPE_EVENT = 4;

	static List<int> _CollectList = new List<int>();
	static Dictionary<int, CPetInfo> _DataCollects = new Dictionary<int, CPetInfo>();
	
	static int[] COLLECTION_TYPE = { TYPE_NORMAL, TYPE_BOSS, TYPE_SPECIAL, TYPE_ELEMENT, TYPE_EVENT };

	#region Public API

	public static void Initialize()
	{
		_DataCollects.Clear();

		int count = DataUtil.GetCount((int)ScriptableUtil.TYPE.PET_TABLE, 3);

		for (int i = 0; i < count; i++)
		{
			int code = Util.GetCode((int)ScriptableUtil.TYPE.PET_TABLE, 3, i);

			// CLASS and KIND are read as 1-based and shifted to 0-based. Entries where either is 0
			// or missing are skipped.
			int element = DataUtil.GetInfo(code, (int)PetDtbl.column.CLASS) - 1;
            int petType = DataUtil.GetInfo(code, (int)PetDtbl.column.KIND) - 1; //  펫 종류 : 0 일반 1 보스 2 스페셜

            if (element < 0 || petType < 0)
            {
                continue;
            }
            
            // Each display pet takes the table class and is shown at level 10 and enchant 10.
            CPetInfo pet = Inventory.Instance.GetNewPet();
            pet.Code = code;
            pet.prClass.SetValue(element);
            pet.prLevel.SetValue(10);
            pet.prEnchant.SetValue(10);

			// Initialize clears the dictionary first, so a repeat call does not hit duplicate
			// keys.
			_DataCollects.Add(code, pet);
		}
	}

	public static List<CPetInfo> GetItems(int type)
	{
		List<CPetInfo> result = new List<CPetInfo>();
		Dictionary<int, CPetInfo>.Enumerator iter = _DataCollects.GetEnumerator();

		while (iter.MoveNext())
		{
			CPetInfo pet = iter.Current.Value;

			// The TYPE column indexes COLLECTION_TYPE: 0 gives TYPE_NORMAL, 1 TYPE_BOSS, 2
			// TYPE_SPECIAL, 3 TYPE_ELEMENT and 4 TYPE_EVENT. A value outside 0–4 throws.
			int petType = DataUtil.GetInfo(pet.Code, (int)PetDtbl.column.TYPE);

			if (COLLECTION_TYPE[petType] != type)
			{
				continue;
			}

			result.Add(pet);
		}

		return result;
	}

	public static void ConvertFromServer(PetCollect collect)
	{
		_CollectList.Clear();

		List<int> all = new List<int>();

		all.Add(collect.Collect0);
		all.Add(collect.Collect1);
		all.Add(collect.Collect2);
		all.Add(collect.Collect3);
		all.Add(collect.Collect4);
		all.Add(collect.Collect5);
		all.Add(collect.Collect6);
		all.Add(collect.Collect7);
		all.Add(collect.Collect8);
		all.Add(collect.Collect9);
		all.Add(collect.Collect10);
		all.Add(collect.Collect11);
		all.Add(collect.Collect12);
		all.Add(collect.Collect13);
		all.Add(collect.Collect14);
		all.Add(collect.Collect15);

		int count0 = all.Count;

		// Each packed value covers ten slots. A non-zero slot marks the pet at table index i*10+j
		// as collected; for example, Collect1 slot 3 gives index 13.
		for (int i = 0; i < count0; i++)
		{
			for (int j = 0; j < 10; j++)
			{
				int collectCode = Util.GetMultiplyValue(all[i], j);

				if (collectCode == 0)
				{
					continue;
				}

				int index = (i * 10) + j;
				int code = Util.GetCode((int)ScriptableUtil.TYPE.PET_TABLE, 3, index);
                
				_CollectList.Add(code);
			}
		}
	}

	public static void AddCollection(int code)
	{
		// 등록되지 않았을 때만 더한다.
		if (_CollectList.IndexOf(code) < 0)
		{
			_CollectList.Add(code);

			MissionManager.Instance.AddMission(MissionManager.TYPE_PET_COLLECT, 1, true);
		}
	}

	public static bool IsCollect(int code)
	{
		return _CollectList.IndexOf(code) >= 0;
	}

	public static int CollectListCount()
	{
		return _CollectList.Count;
	}

	#endregion
}
