/*
 * Reports a monster kill and applies the server's outcome. Setup must run first: it captures the
 * monster id, code, position and damage entries plus the hero's exp, drop, gold and pure bonuses,
 * which Convert writes after the current map. Parse reads the new level, exp, gold, pure, a kill
 * type, dropped items and a special store entry; OnComplete applies them to the hero, inventory
 * and drop display, advances missions and uses one blessing.
 */
using System;
using Lidgren.Network;
using server;
using System.Collections.Generic;

public class KillMonsterProtocol : GameProtocol
{
	public const int PROTOCOL	= 120;
	private int		  _MonsterID, _MonsterCode;
	private int			 _AddExp, _AddDrop, _AddGold, _AddPure;
	private int			 _Count;
	/// <summary>
	/// Reused across Setup calls and cleared there, so each report holds only the current monster's
	/// damage entries.
	/// </summary>
	private List<DamageInfo>		_DamageList = new List<DamageInfo>();
	
	private int			 _CurrentExp, _CurrentLevel, _CurrentGold, _CurrentPure, _CurrentType;
	private EquipItem	   _DropEquipItem;
	private FuncItem		_DropFuncItem;
	private PetItem		 _DropPetItem;
	private long			_SpecialStoreID;
	private int			 _SpecialStoreCode;
	/// <summary>
	/// Keeps the monster's position from Setup; dropped items and gold are shown there once the
	/// reply arrives.
	/// </summary>
	private CPoint _ptPos = new CPoint();
	
	public KillMonsterProtocol() : base(PROTOCOL, false)
	{
		
	}
	
	public void Setup(CMonObj pMon)
	{
		HeroAbilityManager hr = HeroAbilityManager.Instance;
		_MonsterID		  = pMon.MonID;
		_MonsterCode		= pMon.nCode;
		_AddExp			 = hr.GetExpIncrease();
		_AddDrop			= hr.GetDropIncrease();
		_AddGold			= hr.GetGoldIncrease();
		_AddPure			= hr.GetPureIncrease();
		_Count			  = pMon.pDamage.Count;
		
		_DamageList.Clear();
		for (int i = 0; i < _Count; i++)
		{
			DamageInfo info = new DamageInfo();
			info.CopyTo(pMon.pDamage[i]);
			_DamageList.Add(info);
		}
		
		Util.SetPoint(_ptPos, pMon.ptMon);
	}
	
	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(Map.Instance.m_nCurMap);
		msg.Write(_MonsterID);
		msg.Write(_MonsterCode);
		msg.Write(_AddExp);
		msg.Write(_AddDrop);
		msg.Write(_AddGold);
		msg.Write(_AddPure);
		msg.Write(_Count);
		
		// _Count was set in Setup to the number of entries copied into _DamageList, so the loop
		// stays in range.
		for(int i=0;i<_Count;i++)
		{
			msg.WriteAllProperties(_DamageList[i]);
		}
	}
	
	public override void Parse(NetIncomingMessage msg)
	{
		_CurrentLevel   = msg.ReadInt32();
		_CurrentExp	 = msg.ReadInt32();
		_CurrentGold	= msg.ReadInt32();
		_CurrentPure	= msg.ReadInt32();
		_CurrentType	= msg.ReadInt32();
		int nCountItem  = msg.ReadInt32();
		// Only one item of each kind is kept; if the reply lists two of the same kind, the later
		// replaces the earlier.
		for (int i = 0; i < nCountItem; i++)
		{
			int which   = msg.ReadInt32();
			switch (which)
			{
			case 1:
				_DropEquipItem = new EquipItem();
				msg.ReadAllProperties(_DropEquipItem);
				break;
			case 2:
				_DropFuncItem = new FuncItem();
				msg.ReadAllProperties(_DropFuncItem);
				break;
			case 3:
				_DropPetItem = new PetItem();
				msg.ReadAllProperties(_DropPetItem);
				break;
			}
		}
		_SpecialStoreID	 = msg.ReadInt64();
		_SpecialStoreCode   = msg.ReadInt32();
	}

	public override void OnComplete()
	{
		Inventory iv = Inventory.Instance;
		DropItem di = DropItem.Instance;
		HeroAbilityManager.Instance.SetupExp(_CurrentLevel, _CurrentExp);

		if (_DropEquipItem != null)
		{
			CItem item = iv.GetNewItem();
			item.ConvertFromServer(_DropEquipItem);
			iv.AddItem(item, true);

			// Drop Item
			di.SetDropItem(item, _ptPos);
		}
		
		if (_DropFuncItem != null)
		{
			CItem item = iv.AddFuncItem(_DropFuncItem.Code, _DropFuncItem.cnt);

			// Drop Item
			di.SetDropItem(item, _ptPos);
		}
		
		if (_DropPetItem != null)
		{
			CPetInfo pet = iv.GetNewPet();
			pet.ConvertFromServer(_DropPetItem);
			iv.AddPet(pet, true);
			
			LoadEffect.Instance.Set_LoadEffect(3);
		}
		
		// Dropped gold is shown only when SetApplyGold returns a positive value.
		int appliedGold = iv.SetApplyGold(_CurrentGold);
		if (appliedGold > 0)
		{
			// Drop Gold
			di.SetDropGold(appliedGold, _ptPos);
		}
		
		PureManager.Instance.SetApplyPure(_CurrentPure);

		// Kill types 1 and 2 advance missions 1 and 2 by one; any other type advances none.
		if (_CurrentType == 1)
		{
			MissionManager.Instance.AddMission(1, 1, true);
		}
		else if (_CurrentType == 2)
		{
			MissionManager.Instance.AddMission(2, 1, true);
		}
		
		BlessingManager.Instance.UseBlessing(1);
		
		if (_SpecialStoreID > 0)
		{
			SystemManager.Instance.SetSpecialStore(_SpecialStoreID, _SpecialStoreCode);
		}
	}
}
