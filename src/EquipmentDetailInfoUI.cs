/*
 * Fills the equipment detail panel: title, a child inventory widget, ability rows, option text
 * lines and an equip-restriction message. RefreshInfo passes the item and an optional character to
 * _DrawItemOption. That method fills rows from index 0 with each positive stat slot, then lets
 * SetClassAbility add a class or faction row right after them. It then colors each option line
 * from the item's nAddOpt values and set data, and updates the restriction text if that field is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using Sunny;

public class EquipmentDetailInfoUI : MonoBehaviour
{
	public GameObject InvenInfoPrefab;
	
	public Text TxtTitle;
	public Text TxtNotUse;   //옆에 착용 불가라는 문구가 쓰여져 있는 파일	
	
	public GameObject ObjItemInfoUi;     // 인벤 1개 정보 

	public EquipmentAbilityUI[] ObjsAbilityInfoUI;      //  잡옵션 + 직업 능력치  

	public Text[] TxtOptions;           // 정보 matter 옵션이랑,기본 옵션 , 세트 옵션 

	ItemManager cItemManager;
	ItemOptionManager cItemOptionManager;
	ItemInvenInfoUI pInvenInfoUI;
	IconPool pIconPool;

	void Awake()
	{
		cItemManager = ItemManager.Instance;
		pIconPool = IconPool.Instance;
		cItemOptionManager = ItemOptionManager.Instance;
		pInvenInfoUI = Instantiate(InvenInfoPrefab).GetComponent<ItemInvenInfoUI>();
		pInvenInfoUI.transform.SetParent(ObjItemInfoUi.transform);
	}

	public void RefreshInfo(CItem item, CCharInfo pCharInfo = null)
	{
		TxtTitle.color = DefineColor.GetItemColor(item.prClass.GetValue());
		TxtTitle.text = ItemManager.ConvertDetailTitle(item);
		if (pInvenInfoUI == null)
		{
			pInvenInfoUI = Instantiate(InvenInfoPrefab).GetComponent<ItemInvenInfoUI>();
			pInvenInfoUI.transform.SetParent(ObjItemInfoUi.transform);
		}
		pInvenInfoUI.RefreshInfo(item, 0, 0);
		_DrawItemOption(item, pCharInfo);
	}

	void _DrawItemOption(CItem item, CCharInfo pCharInfo)
	{
		int nCheckKind;
		// Holds the first slot that had a value. SetClassAbility uses it as the icon index for the
		// bonus row; it stays -1 if no slot had a value.
		var nValidIndex = -1;
		for(int i = 0 ; i < ObjsAbilityInfoUI.Length ; i++)
		{
			ObjsAbilityInfoUI[i].gameObject.SetActive(false);
		}
		var nAddOptCount = 0;
		for (int i = 0; i < 11; i++)
		{
			nCheckKind = cItemManager.GetEquipInfo(item, i);
			if (nCheckKind <= 0)	continue;			//장비 타입이 없을때 넘어감.
			if(nAddOptCount == 0)
			{
				nValidIndex = i;
			}
			// The row index advances only for shown slots, so values in slots 0, 3 and 5 fill rows
			// 0, 1 and 2, and the bonus row goes at 3.
			ObjsAbilityInfoUI[nAddOptCount].RefreshInfo(i, nCheckKind);
			nAddOptCount++;
		}
		SetClassAbility(item, nAddOptCount, nValidIndex);
		//옵션에 대한 정보.
		var nSetCode = DataUtil.GetInfo(item.nCode, 1);
		// Set info is looked up by the set code in data field 1 together with the item's level and
		// class values, and may be null.
		var pSetItemInfo = SetItemInfoManager.Instance.SearchSetInfo(nSetCode, item.prLevel.GetValue(), item.prClass.GetValue());
		for (int i = 0; i < TxtOptions.Length; i++)
		{
			var nPower = item.nAddOpt[i];
			TxtOptions[i].text = _GetOptionStr(item, i, pCharInfo);
			if (nPower == 0)
			{
				// A zero-power line is brown when it is index 0, when there is no set info, or
				// when the set count is below twice the index; otherwise it is green. For example,
				// index 1 needs a set count of 2 and index 2 needs 4. A nonzero-power line is
				// ivory.
				if (i == 0 || pSetItemInfo == null || pSetItemInfo.nSetCount < i * 2)
				{
					TxtOptions[i].color = DefineColor.LTBROWN;
				}
				else
				{
					TxtOptions[i].color = DefineColor.GREEN;
				}
			}
			else
			{
				TxtOptions[i].color = DefineColor.IVORY;
			}
		}

		// The restriction text is optional on this panel; where present, -1 means level, -2 means
		// class, and any other negative means faction.
		if (TxtNotUse != null)
		{
			
			var nCheckResult = cItemManager.CheckEquipItem(item);
			if(nCheckResult < 0)	//-1 레벨, -2 클래스, -3 소속
			{
				//문구 추가 
				TxtNotUse.transform.parent.gameObject.SetActive(true);
				var nClass = DataUtil.GetInfo(item.nCode, 0);
				if (nCheckResult == -1)
				{
					TxtNotUse.text = Lean.LeanLocalization.GetText("FM_NOT_EQUIP_LEVEL");
				}
				else if (nCheckResult == -2)
				{
					var sClassName = DataUtil.GetText(6, 0, nClass - 1, 0);
					TxtNotUse.text = string.Format(Lean.LeanLocalization.GetText("FM_NOT_EQUIP_CLASS"), sClassName);
				}
				else
				{
					var sClassName = DataUtil.GetText(6, 0, (nClass - 51) * 3, 0);
					TxtNotUse.text = string.Format(Lean.LeanLocalization.GetText("FM_NOT_EQUIP_FACTION"), sClassName);
				}
			}
			else
			{
				TxtNotUse.transform.parent.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 직업,소속 능력치 세팅 
	/// </summary>
	void SetClassAbility(CItem item , int index, int kind)
	{
		var nType = Util.GetType(item.nCode);
		var nClassLevel = item.prClass.GetValue();
		// Only items with a positive class value get a bonus row. Type 0 gets the -1 (×20) bonus,
		// types 1 to 6 get the -2 (×5) bonus, and other types get none.
		if (nClassLevel > 0)  //  직업옵션 
		{
			if (nType == 0) //  무기 
			{
				ObjsAbilityInfoUI[index].RefreshInfo(-1, nClassLevel, kind);
			}
			else if (nType >= 1 && nType <= 6)   // 모두
			{
				ObjsAbilityInfoUI[index].RefreshInfo(-2, nClassLevel, kind);
			}
		}
	}

	string _GetOptionStr(CItem pItem, int nIndex, CCharInfo pCharInfo)
	{
		//0 : 기본
		//1 : 세트
		//2 : Matter
		
		var nType = Util.GetType(pItem.nCode);
		var nPower = pItem.nAddOpt[nIndex];

		// Index 0 is the base option and index 1 the set option. Index 2 and above is the Matter
		// option for weapons and set text for other types.
		if (nIndex == 0)    //기본 옵션은 무조건 있음.
		{
			if (nPower == 0)
			{
				return Lean.LeanLocalization.GetText("UI_TEXT_372");
			}
			return cItemOptionManager.GetAddOptionStr(pItem, nIndex);
		}
		else if (nIndex == 1)
		{
			// Types 0, 5 and 6 show an add-on option at index 1 instead of a set, with a fallback
			// string when its power is 0.
			if (nType == 0 || nType == 5 || nType == 6)		//무기, 악세서리, 텔리 
			{
				if (nPower == 0)
				{
					return Lean.LeanLocalization.GetText("UI_TEXT_373");
				}
				return cItemOptionManager.GetAddOptionStr(pItem, nIndex);
			}
			else
			{
				return cItemOptionManager.GetSetOptionStr(pCharInfo, pItem, nIndex);
			}
		}
		else
		{
			if (nType == 0) // 무기는 Matter
			{
				// A negative special-option index means the weapon has none, so a fallback string
				// is shown.
				int nMatterIndex = cItemOptionManager.Get_WeaponSpecialOption(pItem);
				if (nMatterIndex < 0)
				{
					return Lean.LeanLocalization.GetText("UI_TEXT_374");
				}
				return cItemOptionManager.GetWeaponSpecialOptionStr(pItem, nMatterIndex);
			}
			else
			{
				return cItemOptionManager.GetSetOptionStr(pCharInfo, pItem, nIndex);
			}
		}
	}
}
