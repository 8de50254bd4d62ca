/*
 * Turns item option codes into numbers and display text, and answers per-item questions about
 * weapon specials and which options may change. Option values come from data rows read through
 * DataUtil. Column 0 decides whether the stored value scales with item level, column 4 plus the
 * item class holds the value, and column 3 of an option row gives its kind, compared against the
 * ADDOPT_TYPE constants. Set bonuses are rebuilt on each GetItemSetOptValue call by resetting
 * SetItemInfoManager and feeding it the equipped items. Initialize must run before any method that
 * uses the inventory, the set manager or sb.
 */
using UnityEngine;
using System;
using Lean;

public class ItemOptionManager
{
	public const int MAX_ADDOPT_COUNT = 3;
	
	/// <summary>
	/// Lookup tables read by the Get_ accessors with nKind as the index. Each entry is an
	/// ADDOPT_TYPE value, so Get_AddOptTypeStat(0) returns 30, ADDOPT_TYPE_STR_INCREASE, and an
	/// index past the end throws.
	/// </summary>
	private int[] nAddOptTypeAbility = { 16, 16, 16, 17, 20, 21, 18, 24, 25, 19, 39}; // Ability
	private int[] nAddOptTypeStat = { 30, 31, 32, 33, 34};	// STAT

	public const int ADDOPT_TYPE_DAMAGE_INCREASE_WIND				= 0;
	public const int ADDOPT_TYPE_DAMAGE_INCREASE_EARTH				= 1;
	public const int ADDOPT_TYPE_DAMAGE_INCREASE_FOREST				= 2;
	public const int ADDOPT_TYPE_DAMAGE_INCREASE_WATER				= 3;
	public const int ADDOPT_TYPE_DAMAGE_INCREASE_FIRE				= 4;
	public const int ADDOPT_TYPE_DAMAGE_INCREASE_HOLY				= 5;
	public const int ADDOPT_TYPE_DAMAGE_INCREASE_DEVIL				= 6;
	public const int ADDOPT_TYPE_DAMAGE_INCREASE_HUMAN				= 7;

	public const int ADDOPT_TYPE_DAMAGE_DECREASE_WIND				= 8;
	public const int ADDOPT_TYPE_DAMAGE_DECREASE_EARTH				= 9;
	public const int ADDOPT_TYPE_DAMAGE_DECREASE_FOREST				= 10;
	public const int ADDOPT_TYPE_DAMAGE_DECREASE_WATER				= 11;
	public const int ADDOPT_TYPE_DAMAGE_DECREASE_FIRE				= 12;
	public const int ADDOPT_TYPE_DAMAGE_DECREASE_HOLY				= 13;
	public const int ADDOPT_TYPE_DAMAGE_DECREASE_DEVIL				= 14;
	public const int ADDOPT_TYPE_DAMAGE_DECREASE_HUMAN				= 15;
	
	public const int ADDOPT_TYPE_ATK_INCREASE						= 16;
	public const int ADDOPT_TYPE_DEF_INCREASE						= 17;
	public const int ADDOPT_TYPE_HIT_INCREASE						= 18;
	public const int ADDOPT_TYPE_CASTING_INCREASE				    = 19;
	public const int ADDOPT_TYPE_CRI_INCREASE						= 20;
	public const int ADDOPT_TYPE_DOD_INCREASE						= 21;
	
	public const int ADDOPT_TYPE_MONEXP_INCREASE                    = 22;  
	public const int ADDOPT_TYPE_MONGOLD_INCREASE                   = 23;
	
	public const int ADDOPT_TYPE_HP_INCREASE						= 24;
	public const int ADDOPT_TYPE_MP_INCREASE						= 25;
	
	public const int ADDOPT_TYPE_MONPURE_INCREASE					= 26;
	
	public const int ADDOPT_TYPE_NATK_DAMAGE_DECREASE				= 27;
	public const int ADDOPT_TYPE_LATK_DAMAGE_DECREASE				= 28;
	public const int ADDOPT_TYPE_MATK_DAMAGE_DECREASE				= 29;

	public const int ADDOPT_TYPE_STR_INCREASE						= 30;
	public const int ADDOPT_TYPE_DEX_INCREASE						= 31;
	public const int ADDOPT_TYPE_INT_INCREASE						= 32;
	public const int ADDOPT_TYPE_VIT_INCREASE						= 33;
	public const int ADDOPT_TYPE_LUK_INCREASE						= 34;

	public const int ADDOPT_TYPE_SKILL_DAMAGE_INCREASE				= 35;
	public const int ADDOPT_TYPE_SKILL_DAMAGE_DECREASE				= 36;
	public const int ADDOPT_TYPE_SKILL_COOLTIME_DECREASE			= 37;
	public const int ADDOPT_TYPE_CRI_DAMAGE_INCREASE				= 38;
	public const int ADDOPT_TYPE_MOVESPEED_INCREASE					= 39;
	public const int ADDOPT_TYPE_MERCECOOLTIME_DECREASE				= 40;
	public const int ADDOPT_TYPE_STUNTIME_DECREASE					= 41;
	public const int ADDOPT_TYPE_DEF_IGNORE							= 42;

	public const int ADDOPT_TYPE_DAMAGE_INCREASE_NORMAL				= 43;
	public const int ADDOPT_TYPE_DAMAGE_DECREASE_NORMAL				= 44;
	public const int ADDOPT_TYPE_DAMAGE_INCREASE_ANCIENT			= 45;
	public const int ADDOPT_TYPE_DAMAGE_DECREASE_ANCIENT			= 46;
	
	public const int ADDOPT_TYPE_WEAPON_EXPLOSION_DAMAGE			= 47;
	public const int ADDOPT_TYPE_WEAPON_SILENCE						= 48;
	public const int ADDOPT_TYPE_WEAPON_WATER_DAMAGE				= 49;
	public const int ADDOPT_TYPE_WEAPON_BOSS_DAMAGE					= 50;
	public const int ADDOPT_TYPE_WEAPON_MPSUCKING					= 51;
	public const int ADDOPT_TYPE_WEAPON_HPSUCKING					= 52;
	public const int ADDOPT_TYPE_WEAPON_DEF_IGNORE					= 53;
	public const int ADDOPT_TYPE_WEAPON_SLOW						= 54;
	public const int ADDOPT_TYPE_WEAPON_KNOCK						= 55;
	public const int ADDOPT_TYPE_WEAPON_STUN						= 56;
	
	/// <summary>
	/// Equip group identifiers; they reuse 0 to 6 but are a separate numbering from the ADDOPT_TYPE
	/// codes above.
	/// </summary>
	public const int ADDOPT_EQUIP_COMMON							= 0;
	public const int ADDOPT_EQUIP_WEAPON							= 1;
	public const int ADDOPT_EQUIP_SETVALUE							= 2;
	public const int ADDOPT_EQUIP_ACCE								= 3;
	public const int ADDOPT_EQUIP_WING								= 4;
	public const int ADDOPT_EQUIP_AVATAR							= 5;
	public const int ADDOPT_EQUIP_SPECIAL							= 6;
	
	private Inventory		cInventory;
	private GameMenu		cGameMenu;
	
	static ItemOptionManager _instance = null;
	/// <summary>
	/// Created lazily on first access; Initialize still has to be called once to wire up the other
	/// singletons.
	/// </summary>
	public static ItemOptionManager Instance {
		get{
			if(_instance == null) {
				_instance = new ItemOptionManager();
			}
			return _instance;
		}
	}

	public void Initialize()
	{
		cInventory 					= Inventory.Instance;
		cSetItemInfoManager			=SetItemInfoManager.Instance;
		sb = CSBInfo.Instance;

	}
	
	/** GET FUNCTION **/
	public int Get_AddOptTypeAbility(int nKind) {
		return nAddOptTypeAbility[nKind];
	}
	
	public int Get_AddOptTypeStat(int nKind) {
		return nAddOptTypeStat[nKind];
	}

	SetItemInfoManager cSetItemInfoManager;

	/// <summary>
	/// Clears the set buckets first so that repeated calls do not double-count, then feeds in equip
	/// slots 1 to 6 and skips empty ones; slot 0 is not part of this scan.
	/// </summary>
	public int GetItemSetOptValue(int nKind)
	{
		cSetItemInfoManager.SetItemInfo_Init();
		
		for(int i = 1; i <= 6; i++)
		{
			CItem item = cInventory.GetEquipItem(i);
			if(item == null) continue;
			
			cSetItemInfoManager.RefreshItemInfo(item);
		}
		
		return cSetItemInfoManager.GetSetItemValue(nKind);
	}

	/// <summary>
	/// Reads the base value from column 4 + nClass, so class 2 reads column 6. When column 0 is 0
	/// the value scales as value * (level + 9) / 100 in integer math: a base of 200 at level 11
	/// gives 200 * 20 / 100 = 40. Any other column 0 value returns the base unchanged.
	/// </summary>
	public int GetItemAddOptValue(int nLevel, int nClass, int nAddOptCode)
	{
		int nRate = DataUtil.GetInfo(nAddOptCode, 0);
		int nIndex = 4 + nClass;
		int nValue = DataUtil.GetInfo(nAddOptCode, nIndex);
		if(nRate == 0)
			nValue = (nValue * (nLevel + 9)) / 100;
		
		return nValue;
	}

	CSBInfo sb;
	/// <summary>
	/// Builds one option's display line by putting the computed value in place of %s in the
	/// option's text.
	/// </summary>
	public string GetValueStr(CItem pItem, int nAddOptCode)
	{
		int nType = DataUtil.GetInfo(nAddOptCode, 1);
		int nLevel = pItem.prLevel.GetValue();
		int nClass = pItem.prClass.GetValue();
		int nValue = GetItemAddOptValue(nLevel, nClass, nAddOptCode);
		string strValue;
		
		// Type 1 values are shown divided by 10 with truncation, so 45 shows as 4. Every other
		// type goes through Util.ValueAddPoint and gets a percent sign.
		if(nType == 1)
		{
			strValue = (nValue / 10).ToString();
		}
		else
		{
			strValue =  sb.delete().Append(Util.ValueAddPoint(nValue)).Append("%").ToString();
		}
			
		string strText = DataUtil.GetText(nAddOptCode, 0, true);
		return strText.Replace("%s", strValue);
	}

	/// <summary>
	/// GetValueStr has already returned a finished string before sb is reused here for the prefix
	/// and label.
	/// </summary>
	public string GetWeaponSpecialOptionStr(CItem pItem, int option)
	{
		string strOpt = GetValueStr(pItem, option);
		return sb.delete().Append("-").Append(LeanLocalization.GetText("UI_TEXT_799", true)).Append(" : ").Append(strOpt).ToString();
	}
	
	public string GetAddOptionStr(CItem pItem, int index)
	{
		// index selects an entry of pItem.nAddOpt, and that entry is the option code passed to
		// GetValueStr.
		string strOpt = GetValueStr(pItem, pItem.nAddOpt[index]);
		return sb.delete().Append("-").Append(strOpt).ToString();
	}
	
	public string GetSetOptionStr(CCharInfo m_pCharInfo, CItem pItem, int nIndex)
	{
		int nItemType = Util.GetType(pItem.nCode);

		int n, nAddOpt;
		// Items of type 5 or 6 always show the first set option with a count of 2. For other items
		// the constant ADDOPT_TYPE_HIT_INCREASE (18) is used as a column number: nIndex 1 reads
		// column 18 with count 2, and nIndex 2 reads column 19 with count 4. These are the same
		// columns SetItemInfoManager uses for its two-piece and four-piece bonuses.
		if( nItemType == 5 ||
		   nItemType == 6)
		{
			n = 2;
			nAddOpt = DataUtil.GetInfo(pItem.nCode, ADDOPT_TYPE_HIT_INCREASE);
		}
		else
		{
			n = nIndex << 1;
			nAddOpt = DataUtil.GetInfo(pItem.nCode, ADDOPT_TYPE_HIT_INCREASE + (nIndex - 1));
		}
		
		string strOpt = GetValueStr(pItem, nAddOpt);
		return sb.delete().Append("-").Append(n).Append(LeanLocalization.GetText("UI_TEXT_800", true)).Append(" : ").Append(strOpt).ToString();
	}

	/// <summary>
	/// Returns the special option code from column 18 of the item row. It returns -1 for a null
	/// item, for an nDBID of 0 and for a class below 4.
	/// </summary>
	public int Get_WeaponSpecialOption(CItem pItem)
	{
		if(pItem == null || pItem.nDBID == 0)
			return (-1);
		
		int nClass = pItem.prClass.GetValue();
		if(nClass < 4)
			return (-1);
		
		return DataUtil.GetInfo(pItem.nCode, ADDOPT_TYPE_HIT_INCREASE);
	}
	
	/// <summary>
	/// Column 3 of the special row gives its kind. A -1 from Get_WeaponSpecialOption is passed
	/// straight back, so no lookup is made with it.
	/// </summary>
	public int Get_WeaponSpecialKind(CItem pItem)
	{
		int nCode = Get_WeaponSpecialOption(pItem);
		
		if(nCode < 0)
			return (-1);
		
		return DataUtil.GetInfo(nCode, 3);
	}
	
	/// <summary>
	/// Looks only at equip slot 0 and returns the column 4 + class value of its special row, or 0
	/// when the kind differs from nKind. With bInvokeCheck, the value is returned only when the
	/// roll in Get_WeaponSpecial_Check passes; otherwise the result is 0.
	/// </summary>
	public int Get_WeaponSpecial(int nKind, bool bInvokeCheck)
	{
		int nValue = 0;
		CItem pItem = cInventory.GetEquipItem(0);
		int nSpecialKind = Get_WeaponSpecialKind(pItem);

		// A null slot-0 item yields kind -1, so pItem is not dereferenced below when it is null.
		if(nSpecialKind < 0 || nSpecialKind != nKind)
			return (0);

		int nSpecialCode = DataUtil.GetInfo(pItem.nCode, ADDOPT_TYPE_HIT_INCREASE);
		int nClass = pItem.prClass.GetValue();
		
		if(bInvokeCheck)
		{
			bool bInvoke = Get_WeaponSpecial_Check(nClass, nSpecialCode);

			if(bInvoke == true)
				nValue = DataUtil.GetInfo(nSpecialCode, 4+nClass);
		}
		else
		{
			nValue = DataUtil.GetInfo(nSpecialCode, 4+nClass);
		}
		
		return nValue;
	}
	
	/// <summary>
	/// Turns the special's kind into a percent chance and passes only if that chance is greater
	/// than Util.Rand(0, 99). Silence gets 3, slow 5, and the listed damage, sucking and element
	/// kinds 100. Knock and stun use their per-class data value. Explosion, water damage and any
	/// unlisted kind keep 0, which fails against any roll of 0 or more.
	/// </summary>
	public bool Get_WeaponSpecial_Check(int nClass, int nSpecialCode)
	{
		int nSpecialKind = DataUtil.GetInfo(nSpecialCode, 3);
		int nValue = 0;

		switch(nSpecialKind)
		{
		case ADDOPT_TYPE_WEAPON_EXPLOSION_DAMAGE:
		case ADDOPT_TYPE_WEAPON_WATER_DAMAGE:
			nValue = 0; 
			break;
		
		case ADDOPT_TYPE_WEAPON_SILENCE:
			nValue = 3; 
			break;

		case ADDOPT_TYPE_WEAPON_SLOW:
			nValue = 5;
		    break; 

		case	ADDOPT_TYPE_SKILL_DAMAGE_INCREASE:
		case	ADDOPT_TYPE_WEAPON_BOSS_DAMAGE:
		case	ADDOPT_TYPE_WEAPON_MPSUCKING:
		case	ADDOPT_TYPE_WEAPON_HPSUCKING:
		case	ADDOPT_TYPE_WEAPON_DEF_IGNORE:
		
		case	ADDOPT_TYPE_DAMAGE_INCREASE_WIND:		
		case	ADDOPT_TYPE_DAMAGE_INCREASE_EARTH:		
		case	ADDOPT_TYPE_DAMAGE_INCREASE_FOREST:		
		case	ADDOPT_TYPE_DAMAGE_INCREASE_WATER:		
		case	ADDOPT_TYPE_DAMAGE_INCREASE_FIRE:
		case	ADDOPT_TYPE_DAMAGE_INCREASE_HOLY:
		case	ADDOPT_TYPE_DAMAGE_INCREASE_DEVIL:
			nValue = 100;
			break;
		case ADDOPT_TYPE_WEAPON_KNOCK:
		case ADDOPT_TYPE_WEAPON_STUN:
			nValue = DataUtil.GetInfo(nSpecialCode, 4+nClass);
			break;
		}
		
		return (nValue > Util.Rand(0, 99));
	}

	/// <summary>
	/// Index 0 is the normal kind and indexes 1 to 8 run from wind to human. So
	/// GetElementIncrease(0) returns 43 and GetElementIncrease(1) returns 0,
	/// ADDOPT_TYPE_DAMAGE_INCREASE_WIND.
	/// </summary>
	public int GetElementIncrease(int nKind)
	{
		return nElementsIncrease[nKind];	
	}
	public int GetElementDecrease(int nKind)
	{
		return nElementsDecrease[nKind];
	}
	int[] nElementsIncrease = {
		//	ADDOPT_TYPE_DAMAGE_INCREASE_NORMAL
			43,
			0,
			1,
			2,
			3,
			4,
			5,
			6,
			7
	};
	int[] nElementsDecrease = {
	//	ADDOPT_TYPE_DAMAGE_DECREASE_NORMAL
			44,
			8,
			9,
			10,
			11,
			12,
			13,
			14,
			15
	};

	/// <summary>
	/// Only items of class 1 or higher may change option 0.
	/// </summary>
	public bool GetOption0Change(CItem item)
	{
		int nClass = item.prClass.GetValue();
		
		if(nClass < 1)  return false;

		return true;
	}
	
	/// <summary>
	/// Option 1 may change only for category 1 items whose type is outside 1 to 4 and whose class
	/// is at least 2.
	/// </summary>
	public bool GetOption1Change(CItem item)
	{
		int nCategory = Util.GetCategory(item.nCode);
		if(nCategory != 1)  return false;
		int nType = Util.GetType(item.nCode);
		if(nType >= 1 && nType <= 4) return false;
		
		int nClass = item.prClass.GetValue();
		
		if(nClass <= 1)  return false;
		
		return true;
	}
}
