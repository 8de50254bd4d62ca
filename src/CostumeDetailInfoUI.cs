/*
 * Fills the costume detail panel for one item. The title is colored by the item's class value, and
 * a child inventory-info widget is created once under ObjItemInfoUi. Below it are ability rows and
 * a message line for equip restrictions or a time limit. RefreshInfo sets the title and widget,
 * then _DrawItemOption hides every ability row and reactivates rows from index 0 as options are
 * found, so rows left over from an earlier item never show. Data comes from the ItemManager and
 * IconPool singletons cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using Sunny;

public class CostumeDetailInfoUI : MonoBehaviour
{
	public GameObject InvenInfoPrefab;

	public Text TxtTitle;
	public Text TxtNotUse;   //옆에 착용 불가라는 문구가 쓰여져 있는 파일	
	
	public GameObject ObjItemInfoUi;     // 인벤 1개 정보 

	public EquipmentAbilityUI[] ObjsAbilityInfoUI;      //  잡옵션 + 직업 능력치 

	ItemManager cItemManager;
	ItemInvenInfoUI pInvenInfoUI;
	IconPool cIconPool;

	void Awake()
	{
		cItemManager = ItemManager.Instance;
		cIconPool = IconPool.Instance;
		// The info widget is built from the prefab once and parented under ObjItemInfoUi;
		// RefreshInfo rebuilds it only when the reference is null.
		pInvenInfoUI = Instantiate(InvenInfoPrefab).GetComponent<ItemInvenInfoUI>();
		pInvenInfoUI.transform.SetParent(ObjItemInfoUi.transform);
	}

	public void RefreshInfo(CItem item)
	{
		TxtTitle.color = DefineColor.GetItemColor(item.prClass.GetValue());
		TxtTitle.text = ItemManager.ConvertDetailTitle(item);
		if (pInvenInfoUI == null)
		{
			pInvenInfoUI = Instantiate(InvenInfoPrefab).GetComponent<ItemInvenInfoUI>();
			pInvenInfoUI.transform.SetParent(ObjItemInfoUi.transform);
		}
		pInvenInfoUI.RefreshInfo(item, 0, 0);
		_DrawItemOption(item);
	}

	void _DrawItemOption(CItem item)
	{
		for(int i = 0 ; i < ObjsAbilityInfoUI.Length ; i++)
		{
			ObjsAbilityInfoUI[i].gameObject.SetActive(false);
		}
		var nAddOptCount = 0;
		//날개는 무조건 날개.
		//코스튬은 DB 옵션
		var nCategory = Util.GetCategory(item.nCode);
		// Category 2 reads up to eleven stat slots through GetEquipInfo; every other category
		// takes up to three ability type and value pairs from the item's data.
		if(nCategory == 2)
		{
			for(int i1 = 0 ; i1 < 11 ; i1++)
			{
				var pValue = cItemManager.GetEquipInfo(item, i1);
				if(pValue <= 0)				continue;
				// Non-positive values and slots 1 and 2 are skipped, so an item with values only
				// in slots 0 and 7 fills rows 0 and 1.
				if(i1 == 1 || i1 == 2)		continue;
				ObjsAbilityInfoUI[nAddOptCount].gameObject.SetActive(true);
				ObjsAbilityInfoUI[nAddOptCount].ImgIcon.sprite = cIconPool.GetAbilityIcon(i1);  // 잡옵 아이콘은 잡옵 인덱스
				//INDEX에 따른 이름 
				ObjsAbilityInfoUI[nAddOptCount].TxtName.text = Lean.LeanLocalization.GetText(AbilityManager.STRING_ABILITY_WING[i1]);
				
				// Slots 7 to 10 are shown as percentages through ValueAddPoint; the rest as
				// comma-grouped integers.
				if(i1 == 7 || i1 == 8 || i1 == 9 || i1 == 10)
				{
					ObjsAbilityInfoUI[nAddOptCount].TxtValue.text = string.Format("{0}%", Util.ValueAddPoint(pValue));
				}
				else
				{
					ObjsAbilityInfoUI[nAddOptCount].TxtValue.text = Util.ValueAddComma(pValue);
				}
				nAddOptCount++;
			}
		}
		else
		{
			//코스튬은 최대 3개 
			var code = item.nCode;
			var nAbilityType = DataUtil.GetInfoArray(code, 3, 3);
			var nAbilityValue = DataUtil.GetInfoArray(code, 6, 3);
			for(int i1 = 0; i1 < 3; i1++ )
			{
				// A type of 0 ends the list, so types must be packed from the front. Types are
				// 1-based, hence the -1 for the name table and the +100 for the icon index.
				if(nAbilityType[i1] == 0) break;
				ObjsAbilityInfoUI[nAddOptCount].gameObject.SetActive(true);
				var pIdx = nAbilityType[i1] - 1;
				ObjsAbilityInfoUI[nAddOptCount].ImgIcon.sprite = cIconPool.GetAbilityIcon(pIdx + 100);  // 잡옵 아이콘은 잡옵 인덱스
				//INDEX에 따른 이름 
				ObjsAbilityInfoUI[nAddOptCount].TxtName.text = Lean.LeanLocalization.GetText(AbilityManager.STRING_ABILITY_AVATAR[pIdx]);
				// The raw data value is scaled by the item's class value through GetCostumeValue
				// and written back into the local array before display.
				nAbilityValue[i1] = AbilityManager.Instance.GetCostumeValue(item.prClass.GetValue(), nAbilityValue[i1]);
				if(nAbilityType[i1] == 6 || nAbilityType[i1] == 8 || nAbilityType[i1] == 9)
				{
					ObjsAbilityInfoUI[nAddOptCount].TxtValue.text = string.Format("{0}%", Util.ValueAddPoint(nAbilityValue[i1]));
				}
				else
				{
					ObjsAbilityInfoUI[nAddOptCount].TxtValue.text = Util.ValueAddComma(nAbilityValue[i1]);
				}
				nAddOptCount++;
			}
		}

		var nCheckResult = cItemManager.CheckEquipItem(item);
		// The class and faction names both come from the item's data field 0, but through
		// different index formulas.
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
		// The time limit is checked after the equip check and overwrites its text. A value of 0
		// shows a fixed string, a positive value shows the remaining time from ConvertPostTime,
		// and a negative value leaves the earlier result.
		if (item.nRemainTime >= 0)		//제한이 있을때.
		{
			TxtNotUse.transform.parent.gameObject.SetActive(true);
			if(item.nRemainTime == 0)
			{
				TxtNotUse.text = Lean.LeanLocalization.GetText("UI_TEXT_998");
			}
			else
			{
				TxtNotUse.text = Util.ConvertPostTime(item.nRemainTime);
			}
		}
	}
}
