/*
 * Reports a dungeon result as a monster code and kill count, then reads the new level, exp, exp
 * gained, gold and a counted list of rewards tagged by kind. Parse sorts rewards into per-kind
 * lists created on first use and records equipment and pet ids in ResultIDs. OnComplete applies
 * exp and gold, adds each reward to the inventory and drops each list afterwards.
 */
using System;
using Lidgren.Network;
using server;
using System.Collections.Generic;

public class ResultDungeonProtocol : GameProtocol
{
	public const int PROTOCOL	= 140;
	
	private int _CurrentLevel, _CurrentExp, _CurrentGold;
	
	private List<EquipItem> _Equips;
	private List<PetItem> _Pets;
	private List<FuncItem> _Funcs;
	private List<PetFood> _Foods;
	
	public List<long> ResultIDs;
	
	public ResultDungeonProtocol() : base(PROTOCOL, true)
	{
	}
	
	public int MonCode { get; set; }
	public int KillCount { get; set; }
	public int ResultExp { get; private set; }
	public int ResultGold { get; private set; }
	
	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(MonCode);
		msg.Write(KillCount);
	}
	
	public override void Parse(NetIncomingMessage msg)
	{
		_CurrentLevel = msg.ReadInt32();
		_CurrentExp = msg.ReadInt32();
		ResultExp = msg.ReadInt32();
		_CurrentGold = msg.ReadInt32();
		
		int count = msg.ReadInt32();
		// ResultIDs is allocated only when rewards follow, so with a count of zero it is not reset
		// here.
		if (count > 0)
		{
			ResultIDs = new List<long>(count);
			for (int i = 0; i < count; i++)
			{
				int which = msg.ReadInt32();
				switch(which)
				{
				case 1:
					if (_Equips == null)
					{
						_Equips = new List<EquipItem>();
					}
					EquipItem equip = new EquipItem();
					msg.ReadAllProperties(equip);
					_Equips.Add(equip);
					ResultIDs.Add(equip.Idx);
					break;
				case 3:
					if (_Pets == null)
					{
						_Pets = new List<PetItem>();
					}
					PetItem pet = new PetItem();
					msg.ReadAllProperties(pet);
					_Pets.Add(pet);
					ResultIDs.Add(pet.Idx);
					break;
				case 2:
					if (_Funcs == null)
					{
						_Funcs = new List<FuncItem>();
					}
					FuncItem func = new FuncItem();
					msg.ReadAllProperties(func);
					_Funcs.Add(func);
					break;
				case 9:
					if (_Foods == null)
					{
						_Foods = new List<PetFood>();
					}
					PetFood food = new PetFood();
					msg.ReadAllProperties(food);
					_Foods.Add(food);
					break;
				}
			}
		}
	}

	public override void OnComplete()
	{
		HeroAbilityManager.Instance.SetupExp(_CurrentLevel, _CurrentExp);
		
		Inventory iv = Inventory.Instance;
		
		ResultGold = iv.SetApplyGold(_CurrentGold);
		
		if (_Equips != null)
		{
			for (int i = 0; i < _Equips.Count; i++)
			{
				// An equipment record with Idx 0 is skipped and never added to the inventory.
				if (_Equips[i].Idx == 0)
				{
					continue;
				}
				CItem item = iv.GetNewItem();
				item.ConvertFromServer(_Equips[i]);
				iv.AddItem(item, true);
			}
			// Each list is nulled after use, so a second OnComplete adds nothing twice.
			_Equips.Clear();
			_Equips = null;
		}
		
		if (_Pets != null)
		{
			for (int i = 0; i < _Pets.Count; i++)
			{
				CPetInfo pet = iv.GetNewPet();
				pet.ConvertFromServer(_Pets[i]);
				iv.AddPet(pet, true);
			}
			_Pets.Clear();
			_Pets = null;
		}
		
		if (_Funcs != null)
		{
			for (int i = 0; i < _Funcs.Count; i++)
			{
				iv.AddFuncItem(_Funcs[i].Code, _Funcs[i].cnt);
			}
			_Funcs.Clear();
			_Funcs = null;
		}
		
		if (_Foods != null)
		{
			for (int i = 0; i < _Foods.Count; i++)
			{
				iv.AddFood(_Foods[i].Code, _Foods[i].cnt);
			}
			_Foods.Clear();
			_Foods = null;
		}
	}
}
