/*
 * Handles skill enchanting and shop transactions: buying, selling one or several items, and
 * special-store purchases. Each request writes its identifiers in Convert. Replies carry currency
 * totals that OnComplete applies as new absolute values, plus any granted items. Granted items
 * wait in fields between Parse and OnComplete. They are then converted to client item or pet
 * objects, added to the Inventory, and reported to BroadObtainManager and, for purchases,
 * MissionManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lidgren.Network;
using server;

/// <summary>
/// 스킬강화 프로토콜
/// </summary>
public class SkillEnchantProtocol : GameProtocol
{

	public const int PROTOCOL = 174;

	public SkillEnchantProtocol()
		: base(PROTOCOL, true)
	{
	}

	public int Index { get; set; }

	public override void Convert(NetOutgoingMessage msg)
	{
        msg.Write(Index);
	}

	public override void Parse(NetIncomingMessage msg)
	{
    }

	public override void OnComplete()
	{
        // Nothing is read from the reply; the enchant is applied locally using the Index that was
        // sent.
        SkillManager.Instance.SetSkillEnchant(Index);
	}
}


/// <summary>
/// 구매하기
/// </summary>
public class BuyProtocol : GameProtocol
{
    public const int PROTOCOL = 123;

    int _CurrentSeed = 0;	//현재 돈 (나스)
    int _CurrentGold = 0;	//현재 골드
    int _CurrentEmerald = 0;    // 현재 젬

    int _CurrentMedal = 0;  // 현재 길마 메달

    public BuyProtocol()
        : base(PROTOCOL, true)
    {
    }

	public int Code { get; set; }
    public int Count { get; set; }

	public override void Convert(NetOutgoingMessage msg)
	{
		// A Count of 0 is sent as 1, and the property itself is changed, so it reads 1 afterwards.
		if (Count == 0)
			Count = 1;

		msg.Write(Code);
		msg.Write(Count);
	}

	/// <summary>
	/// Each list stays null until a record of its category arrives, so a null list in OnComplete
	/// means nothing of that kind was granted.
	/// </summary>
	List<EquipItem> _Equips = null;
	List<PetItem> _Pets = null;
	List<FuncItem> _Funcs = null;
	PetFood _PetFood = null;

    /// <summary>
    /// These are parallel lists: entry i holds the ID and category of the i-th equip or pet record.
    /// Function items and pet food are not recorded here.
    /// </summary>
    public List<long> ReceivedIDS = new List<long>();
    public List<int> ReceivedTypes = new List<int>();

	public override void Parse(NetIncomingMessage msg)
	{
		_CurrentSeed = msg.ReadInt32();
		_CurrentGold = msg.ReadInt32();
		_CurrentEmerald = msg.ReadInt32();
        _CurrentMedal = msg.ReadInt32();

		int itemCount = msg.ReadInt32();

		for (int i = 0; i < itemCount; i++)
		{

			// Each record is a category int followed by that category's properties: 1 is an equip
			// item, 2 a function item, 3 a pet, and 9 pet food.
			int Category = msg.ReadInt32();

			switch (Category)
			{
				case 1 :
					{
						if (_Equips == null)
							_Equips = new List<EquipItem>();

						EquipItem equipItem = new EquipItem();
						msg.ReadAllProperties(equipItem);
						_Equips.Add(equipItem);

						ReceivedIDS.Add(equipItem.Idx);
                        ReceivedTypes.Add(Category);
					}
					break;
				case 2 :
					{
						if (_Funcs == null)
							_Funcs = new List<FuncItem>();

						FuncItem funcItem = new FuncItem();
						msg.ReadAllProperties(funcItem);
						_Funcs.Add(funcItem);
					}
					break;
				case 3 :
					{
						if (_Pets == null)
							_Pets = new List<PetItem>();

						PetItem petItem = new PetItem();
						msg.ReadAllProperties(petItem);
						_Pets.Add(petItem);

						ReceivedIDS.Add(petItem.Idx);
                        ReceivedTypes.Add(Category);
					}
					break;
				case 9 :
					{
						// Only one pet food record is kept, so a later category 9 record replaces
						// an earlier one.
						_PetFood = new PetFood();
						msg.ReadAllProperties(_PetFood);
					}
					break;
			}
		}
	}

	public override void OnComplete()
	{
		Inventory inven = Inventory.Instance;
		// A positive return value from applying the gold total is passed to mission 28 as the
		// amount.
		int delta = inven.SetApplyGold(_CurrentGold);
        if (delta > 0)
        {
            //연금으로 얻은 골드
            Singleton<MissionManager>.Instance.AddMission(28, delta, false);
        }

        inven.SetApplySeed(_CurrentSeed);
        inven.SetApplyEmerald(_CurrentEmerald);
        GuildManager.Instance.SetApplyGuildMedal(_CurrentMedal);

		// Func item
		if (_Funcs != null)
		{
			for (int i = 0; i < _Funcs.Count; i++)
			{
                inven.AddFuncItem(_Funcs[i].Code, _Funcs[i].cnt);
            }
		}

        int CountGrade4Items = 0;
		if (_Equips != null)
		{
			int itemCount = _Equips.Count;

			for (int i = 0; i < itemCount; i++)
			{
                // Each equip is converted, added and checked for broadcast using the shop Code.
                // Equips whose prClass value is 4 or higher are counted; for example, buying three
                // equips of class 2, 4 and 5 adds 3 to mission 10 and 2 to mission 37.
                CItem item = inven.GetNewItem();
                item.ConvertFromServer(_Equips[i]);
                inven.AddItem(item, true);

                BroadObtainManager.Check(BroadObtainManager.TYPE_LOTTERY, Code, item);

                if (item.prClass.GetValue() >= 4)
                    CountGrade4Items++;
			}

			// The list is emptied and nulled after use, so calling OnComplete again on this
			// instance does not add the equips a second time.
			_Equips.Clear();
			_Equips = null;

            /* 획득한 장비만큼 */
            Singleton <MissionManager>.Instance.AddMission(10, itemCount, true);
            if (CountGrade4Items > 0)
                Singleton<MissionManager>.Instance.AddMission(37, CountGrade4Items, false);
		}

		if (_Pets != null)
		{
			int itemCount = _Pets.Count;

			for(int i=0; i<itemCount; i++)
			{
				CPetInfo petInfo = inven.GetNewPet();
				petInfo.ConvertFromServer(_Pets[i]);
				inven.AddPet(petInfo, true);

                BroadObtainManager.Check(BroadObtainManager.TYPE_LOTTERY, Code, petInfo);
			}

			_Pets.Clear();
			_Pets = null;

            Singleton<MissionManager>.Instance.AddMission(11, itemCount, true);
		}

		if (_PetFood != null)
		{
            inven.AddFood(_PetFood.Code, _PetFood.cnt);
		}
	}

}


/// <summary>
/// 멀티 판매하기
/// </summary>
public class MultiSellProtocol : GameProtocol
{
    public const int PROTOCOL = 165;

    public const int TYPE_EQUIP = 1;
    public const int TYPE_PET = 2;

    int _CurrentGold;

    public MultiSellProtocol()
        : base(PROTOCOL, true)
    {
    }

    public List<long> DBIDs { get; set; }

	public int Type { get; set; }

    /// <summary>
    /// DBIDs must be non-null. The layout is type, count, then each 64-bit ID.
    /// </summary>
    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(Type);
        msg.Write(DBIDs.Count);

        for (int i = 0; i < DBIDs.Count; i++)
            msg.Write(DBIDs[i]);
    }

	public override void Parse(NetIncomingMessage msg)
	{
        _CurrentGold = msg.ReadInt32();
    }

	public override void OnComplete()
	{
		Inventory inven = Inventory.Instance;
		inven.SetApplyGold(_CurrentGold);

        // After the server confirms the sale, the same DBIDs are removed locally. Any type other
        // than TYPE_EQUIP removes pets.
        if (Type == TYPE_EQUIP)
        {
            for (int i = 0; i < DBIDs.Count; i++)
                inven.RemoveItem(DBIDs[i]);
        }
        else
        {
            for (int i = 0; i < DBIDs.Count; i++)
                inven.RemovePet(DBIDs[i]);
        }
	}

}

/// <summary>
/// 판매하기
/// </summary>
public class SellProtocol : GameProtocol
{
	public const int PROTOCOL = 122;

    int _CurrentGold;

	public SellProtocol()
		: base(PROTOCOL, true)
	{
	}

	public long DBID { get; set; }
    public int Code { get; set; }
    public int Count { get; set; }

	public override void Convert(NetOutgoingMessage msg)
	{
        // A negative DBID is sent as 0 and a Count of 0 as 1. Both properties are overwritten, so
        // OnComplete uses the adjusted values.
        if (DBID < 0)
            DBID = 0;

        if (Count == 0)
            Count = 1;

		msg.Write(DBID);
		msg.Write(Code);
		msg.Write(Count);
	}

	public override void Parse(NetIncomingMessage msg)
	{
        _CurrentGold = msg.ReadInt32();
    }

	public override void OnComplete()
	{
		Inventory inven = Inventory.Instance;
		inven.SetApplyGold(_CurrentGold);

		// The category derived from Code chooses the removal. Category 6 removes a pet by DBID,
		// categories 1 to 3 remove an item by DBID, and any other category subtracts Count of the
		// function item with that code.
		int cat = Util.GetCategory(Code);

		switch (cat)
		{
			case 6 : 
				inven.RemovePet(DBID);
				break;

			case 1 :
            case 3 :
            case 2 :
                inven.RemoveItem(DBID);
				break;

			default :
				inven.SubtractFuncItem(Code, Count);
				break;
		}

	}

}


/// <summary>
/// 스페셜 상점 구매하기
/// </summary>
public class SpecialStoreBuyProtocol : GameProtocol
{
	public const int PROTOCOL = 190;

    EquipItem	_EquipItem		= null;
	PetItem		_PetItem		= null;
	FuncItem	_FuncItem		= null;
    int         _CurrentSeed    = 0;
	int			_RewardType		= 0;
    int         _AddBlessing    = 0;
    int         _CurrentBlessing = 0;

	public SpecialStoreBuyProtocol()
		: base(PROTOCOL, true)
	{
	}

	public long StoreID { get; set; }
	public int  Type	{ get; set; }

	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(StoreID);
		msg.Write(Type);
	}

	public override void Parse(NetIncomingMessage msg)
	{
        _CurrentSeed = msg.ReadInt32();
		// The reward type decides the payload that follows: 1 is an equip item, 2 a function item,
		// 3 a pet, and 4 is two ints holding the added and the current blessing. Any other type
		// reads nothing more.
		_RewardType = msg.ReadInt32();

		switch (_RewardType)
		{
			case 1 :
				_EquipItem = new EquipItem();
				msg.ReadAllProperties(_EquipItem);
				break;

			case 2 :
				_FuncItem = new FuncItem();
				msg.ReadAllProperties(_FuncItem);
				break;

			case 3 :
				_PetItem = new PetItem();
				msg.ReadAllProperties(_PetItem);
				break;

            case 4:
                _AddBlessing = msg.ReadInt32();
                _CurrentBlessing = msg.ReadInt32();
                break;
		}
	}

	/// <summary>
	/// For category 16 the count is put before the name, so a count of 5 shows as the number 5
	/// followed by the item text. The result is then placed into the FM_OBTAIN_ITEM template along
	/// with the red color value.
	/// </summary>
	void _SetObtainToast(int RewardCode, int RewardCount)
	{
		string strToast = string.Empty;

		int category = Util.GetCategory(RewardCode);
		switch (category)
		{
			case 16 :
				strToast = string.Format("{0} {1}", RewardCount, DataUtil.GetText(RewardCode, 0, true));
				break;

			default :
				strToast = DataUtil.GetText(RewardCode, 0, true);
				break;
		}

		strToast = string.Format(Lean.LeanLocalization.GetText("FM_OBTAIN_ITEM", true), strToast, DefineColor.HEXCOLOR_RED);
		Singleton<ToastManager>.Instance.ShowMessage(strToast);
	}

	public override void OnComplete()
	{
        Inventory.Instance.SetApplySeed(_CurrentSeed);

        switch (_RewardType)
		{
			case 1:
                {
                    Inventory item = Inventory.Instance;

                    CItem itemData = item.GetNewItem();
                    itemData.ConvertFromServer(_EquipItem);

                    item.AddItem(itemData, true);
                    
                    // Unlike BuyProtocol, no shop code is passed because the obtain type here is
                    // TYPE_SPECIAL_STORE.
                    BroadObtainManager.Check(BroadObtainManager.TYPE_SPECIAL_STORE, itemData);
                    
                    // Equip and pet rewards close the current view only when the obtain popup
                    // calls back. Function-item and blessing rewards close it right away.
                    ObtainPopup popup = PopupController.Instance.AppendPopup("prefabs/popup/info/obtain_popup") as ObtainPopup;
                    popup.PutItem(itemData.nDBID);
                    popup.AddListener((result) => { 
                        Singleton<SceneController>.Instance.CloseView();
                    });
                }
				break;

			case 2 :
                {
                    Inventory item = Inventory.Instance;

                    item.AddFuncItem(_FuncItem.Code, _FuncItem.cnt);

                    _SetObtainToast(_FuncItem.Code, _FuncItem.cnt);

                    Singleton<SceneController>.Instance.CloseView();
                }
                break;

			case 3 :
                {
                    Inventory item = Inventory.Instance;

                    CPetInfo petInfo = item.GetNewPet();
                    petInfo.ConvertFromServer(_PetItem);

                    item.AddPet(petInfo, true);

                    BroadObtainManager.Check(BroadObtainManager.TYPE_SPECIAL_STORE, petInfo);

                    ObtainPopup popup = PopupController.Instance.AppendPopup("prefabs/popup/info/obtain_popup") as ObtainPopup;
                    popup.PutPet(petInfo.nDBID);
                    popup.AddListener((result) =>
                    {
                        Singleton<SceneController>.Instance.CloseView();
                    });
                }
				break;

            case 4:
                // The blessing total is applied as the new value, and the added amount is used
                // only in toast 85.
                BlessingManager.Instance.ApplyBlessing(_CurrentBlessing);
                Singleton<ToastManager>.Instance.ShowMessage(85, _AddBlessing);
                Singleton<SceneController>.Instance.CloseView();
                break;
		}
	}

}
