/*
 * Computes costs, experience and eligibility for the item growth actions (enchant, compose, smelt,
 * transcend and advance) and sends each action to the server. Almost every lookup reads DataUtil
 * (26, 0) at a row derived from the item's level and class, using a different column for each
 * value. The Check methods test gold, and for smelt and advance also material counts and player
 * level, against the Inventory singleton and other globals. The Do methods run no such test: they
 * send a protocol and open the grow result menu when Result is 0. Enchant also has a client-side
 * experience preview and a tutorial path that changes the item locally without a request.
 */
using System.Collections.Generic;

using UnityEngine;
using Lean;

public class ItemGrowManager
{
	/// <summary>
	/// Set to the target's DBID when a non-tutorial enchant is sent; the tutorial path leaves it
	/// unchanged.
	/// </summary>
	public long nTargetItemID = 0;

	/// <summary>
	/// Upgrade caps at 10, and class and transcend at 5. The row formula uses MAX_TRANSCEND_LEVEL +
	/// 1 = 6 rows per block of ten item levels.
	/// </summary>
	public const int MAX_UPGRADE_LEVEL = 10;
	public const int MAX_TRANSCEND_LEVEL = 5;
	
	public const int ITEM_TRANS_VALUE = 10;

	/// <summary>
	/// 경고 타입
	/// </summary>
	public const int ALERT_EXPENSIVE_NONE = 0;
	public const int ALERT_EXPENSIVE_CLASS = 1;
	public const int ALERT_EXPENSIVE_UPGRADE = 2;
	public const int ALERT_EXPENSIVE_TRANSCEND = 3;
	
	public static readonly int[] ITEM_UPGRADE_VALUE = new int[]{200, 48, 72, 16, 32, 16, 16};
	public static readonly int[] ITEM_CLASS_VALUE = new int[]{1000, 240, 360, 80, 160, 80, 80};
	public static readonly int[] ITEM_LEVEL_VALUE = new int[]{200, 48, 72, 16, 32, 16, 16};

	Inventory cInventory;

	/// <summary>
	/// Caches Inventory.Instance for the gold and bundle checks.
	/// </summary>
	private ItemGrowManager()
	{
		cInventory = Inventory.Instance;
	}

	static ItemGrowManager _instance = null;

	public static ItemGrowManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new ItemGrowManager();
			}

			return _instance;
		}
	}

	#region 강화

	public int NextUpGradeExp(CItem item)
	{
		// Row index: each block of ten item levels spans six rows, one per class 0 to 5. Example:
		// level 23 at class 2 gives (23 / 10) * 6 + 2 = 14. Column 0 of that row is the experience
		// needed per upgrade step.
		int level = (item.prLevel.GetValue() / MAX_UPGRADE_LEVEL) * (MAX_TRANSCEND_LEVEL + 1) + item.prClass.GetValue();
		return DataUtil.GetInfo(26, 0, level, 0);
	}

	public int GetEnchantCost(CItem item, int materialCount)
	{
		int price = 0;
		int level = (item.prLevel.GetValue() / MAX_UPGRADE_LEVEL) * (MAX_TRANSCEND_LEVEL + 1) + item.prClass.GetValue();
		
		// Column 3 is the price per material, so the cost scales linearly: 4 materials at 150 each
		// cost 600.
		int value = DataUtil.GetInfo(26, 0, level, 3);

		price = materialCount * value;

		return price;
	}
	
	/// <summary>
	/// Preview only: adds each material's experience to afterItem.nCurExp and sets prUpGrade from
	/// the total. Experience is capped at ten steps, and the upgrade is also clamped, so it never
	/// passes MAX_UPGRADE_LEVEL. Example: with nextExp 100, nCurExp 250 and materials worth 80 and
	/// 90, the total is 420 and the upgrade is 4.
	/// </summary>
	public void SetEnchantMaterialExp(CItem afterItem, List<long> materials)
	{
		int level = (afterItem.prLevel.GetValue() / MAX_UPGRADE_LEVEL) * (MAX_TRANSCEND_LEVEL + 1) + afterItem.prClass.GetValue();
		int nextExp = DataUtil.GetInfo(26, 0, level, 0);
		
		int maxExp = 10 * nextExp;

		for(int i=0; i<materials.Count; i++)
		{
			// IDs not found in the inventory are skipped and add nothing.
			CItem material = cInventory.GetItem(materials[i]);
			if(material != null)
			{
				int value = _GetMaterialExp(material);
				afterItem.nCurExp = Util.MIN(afterItem.nCurExp + value, maxExp);
			}
		}
		
		int nextUpGrade = afterItem.nCurExp / nextExp;
		if (nextUpGrade >= MAX_UPGRADE_LEVEL)
			nextUpGrade = MAX_UPGRADE_LEVEL;
		
		afterItem.prUpGrade.SetValue(nextUpGrade);
	}
	
	private int _GetMaterialExp(CItem material)
	{
		if(material == null)
		{
			return 0;
		}

		// A material is rated by its own row: column 1 is base experience and column 2 is added
		// per upgrade step. Example: base 30, plus 5 and upgrade 4 give 30 + 20 = 50.
		int level = (material.prLevel.GetValue() / MAX_UPGRADE_LEVEL) * (MAX_TRANSCEND_LEVEL + 1) + material.prClass.GetValue();

		int value = DataUtil.GetInfo(26, 0, level, 1);
		int plusValue = DataUtil.GetInfo(26, 0, level, 2);
		
		int plus = plusValue * material.prUpGrade.GetValue();
		
		return value + plus;
	}

	/// <summary>
	/// Only gold is checked; the materials are counted for the cost but not inspected.
	/// </summary>
	public bool CheckEnchant(CItem targetItem, List<long> materials)
	{
		//강화 비용 체크
		int cost = GetEnchantCost(targetItem, materials.Count);
		
		if(cInventory.CheckUseGold(cost) == false)
		{
			return false;
		}
		
		return true;
	}

	public void DoEnchant(CItem targetItem, List<long> materials)
	{
		if(Singleton<TutorialController>.Instance.IsTutorial() == true)
		{
			// During the tutorial no request is sent and the materials are ignored. The item gains
			// row 0's column 1 experience once, its upgrade is recomputed with row 1's step size,
			// and the result menu opens at once.
			int value = DataUtil.GetInfo(26, 0, 0, 1);
			int nextExp = DataUtil.GetInfo(26, 0, 1, 0);

			ChangeMenuInfo menu = new ChangeMenuInfo(1, "prefabs/menu/result/grow_item_result_menu");
			menu.PutData(0, 0); //- 강화
			menu.PutData(1, targetItem.nDBID);
			
			targetItem.nCurExp += value;
			targetItem.prUpGrade.SetValue(targetItem.nCurExp/nextExp);
			
			Singleton<SceneController>.Instance.AppendMenu(menu);
		}
		else
		{
			EnchantItemProtocol protocol = (EnchantItemProtocol)ProtocolFactory.Create(111);
			// Records the target in nTargetItemID while building the request.
			protocol.TargetID = nTargetItemID = targetItem.nDBID;
			protocol.MaterialIDS.AddRange(materials);
			
			// The callback captures protocol and targetItem. The result menu opens only when
			// Result is 0; otherwise nothing is shown.
			protocol.SetListener(delegate() {
				
				if(protocol.Result == 0)
				{
					// Slot 0 tells the result menu which action ran (0 enchant, 2 compose, 1
					// smelt, 3 transcend, 4 advance in this class), and slot 1 carries the item's
					// DBID.
					ChangeMenuInfo menu = new ChangeMenuInfo(1, "prefabs/menu/result/grow_item_result_menu");
					menu.PutData(0, 0); //- 강화
					menu.PutData(1, targetItem.nDBID);
					
					Singleton<SceneController>.Instance.AppendMenu(menu);

				}
				
			});
			
			Singleton<GameNetwork>.Instance.SendProtocol(protocol);
		}
	}


	#endregion 강화

	#region 승급
	
	public int GetComposeCost(CItem item)
	{
		int level = (item.prLevel.GetValue() / MAX_UPGRADE_LEVEL) * (MAX_TRANSCEND_LEVEL + 1) + item.prClass.GetValue();
		// Column 4 holds the compose price.
		return DataUtil.GetInfo(26, 0, level, 4);
	}

	/// <summary>
	/// Returns true when the item is below full upgrade or its class is already 5; a null target
	/// returns false.
	/// </summary>
	public bool NotComposeImage(CItem target)
	{
		if (target == null)
		{
			return false;
		}

		if(target.prUpGrade.GetValue() < ItemGrowManager.MAX_UPGRADE_LEVEL || 
           target.prClass.GetValue() >= ItemGrowManager.MAX_TRANSCEND_LEVEL)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// materialItem is not inspected; only the gold cost is checked.
	/// </summary>
	public bool CheckCompose(CItem targetItem, CItem materialItem)
	{
		//제조 비용 체크
		int cost = GetComposeCost(targetItem);
		
		if(cInventory.CheckUseGold(cost) == false)
		{
			return false;
		}
		
		return true;
	}

	public void DoCompose(CItem targetItem, CItem materialItem)
	{
		ComposeItemProtocol protocol = (ComposeItemProtocol)ProtocolFactory.Create(112);
		protocol.TargetID = targetItem.nDBID;
		protocol.MaterialID = materialItem.nDBID;
		
		protocol.SetListener(delegate() {
			
			if(protocol.Result == 0)
			{
				ChangeMenuInfo menu = new ChangeMenuInfo(1, "prefabs/menu/result/grow_item_result_menu");
				menu.PutData(0, 2); //- 제조
				menu.PutData(1, targetItem.nDBID);
				
				Singleton<SceneController>.Instance.AppendMenu(menu);
				
			}
			
		});
		
		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}
	
	#endregion
	
	#region 제련

	public int GetSmeltCost(CItem item)
	{
		int level = (item.prLevel.GetValue() / MAX_UPGRADE_LEVEL) * (MAX_TRANSCEND_LEVEL + 1) + item.prClass.GetValue();
		// Column 7 holds the smelt price; GetSmeltMaterialCount reads the stone count from column
		// 9.
		return DataUtil.GetInfo(26, 0, level, 7);
	}

	public int GetSmeltMaterialCount(CItem item)
	{
		int level = (item.prLevel.GetValue() / MAX_UPGRADE_LEVEL) * (MAX_TRANSCEND_LEVEL + 1) + item.prClass.GetValue();
		return DataUtil.GetInfo(26, 0, level, 9);
	}

	/// <summary>
	/// Picks the stone item by class 0 to 4; any other class returns 0.
	/// </summary>
	public int GetSmeltMaterialCode(CItem item)
	{
		int code = 0;
		int rank = item.prClass.GetValue();
		
		if(rank == 0)
		{
			code = ItemManager.FUNCITEM_SMELT_NORMAL;
		}
		else if(rank == 1)
		{
			code = ItemManager.FUNCITEM_SMELT_MAGIC;
		}
		else if(rank == 2)
		{
			code = ItemManager.FUNCITEM_SMELT_RARE;
		}
		else if(rank == 3)
		{
			code = ItemManager.FUNCITEM_SMELT_HERO;
		}
		else if(rank == 4)
		{
			code = ItemManager.FUNCITEM_SMELT_LEGEND;
		}

		return code;
	}

	/// <summary>
	/// Applies the same test as NotComposeImage.
	/// </summary>
	public bool NotSmeltImage(CItem target)
	{
		if (target == null)
		{
			return false;
		}
		
		if(target.prUpGrade.GetValue() < ItemGrowManager.MAX_UPGRADE_LEVEL || 
		   target.prClass.GetValue() >= ItemGrowManager.MAX_TRANSCEND_LEVEL)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// The stone count is checked first and shows a not-enough popup on shortfall; gold is checked
	/// only after that. The count is compared with the bundle total for materialItem's code.
	/// </summary>
	public bool CheckSmelt(CItem targetItem, CItem materialItem)
	{
		//제련석 체크
		int count = GetSmeltMaterialCount(targetItem);
		int fund = cInventory.GetBundle(materialItem.nCode);
		
		if(fund < count) 
		{
			PopupCreate.Instance.CreateNotEnoughPopup(4, materialItem.nCode, Lean.LeanLocalization.GetText("UI_TEXT_979"));
			return false;
		}
		
		//제련 비용 체크
		int cost = GetSmeltCost(targetItem);
		
		if(cInventory.CheckUseGold(cost) == false)
		{
			return false;
		}
		
		return true;
	}
	
	public void DoSmelt(CItem targetItem, CItem materialItem)
	{
		SmeltItemProtocol protocol = (SmeltItemProtocol)ProtocolFactory.Create(113);
		protocol.TargetID = targetItem.nDBID;
		protocol.MaterialID = materialItem.nDBID;
		
		protocol.SetListener(delegate() {
			
			if(protocol.Result == 0)
			{
				ChangeMenuInfo menu = new ChangeMenuInfo(1, "prefabs/menu/result/grow_item_result_menu");
				menu.PutData(0, 1); //- 제련
				menu.PutData(1, targetItem.nDBID);
				
				Singleton<SceneController>.Instance.AppendMenu(menu);
				
			}
			
		});
		
		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}
	#endregion

	#region 초월

	public int GetTranscendCost(CItem item)
	{
		int level = (item.prLevel.GetValue() / MAX_UPGRADE_LEVEL) * (MAX_TRANSCEND_LEVEL + 1) + item.prClass.GetValue();
		// Column 6 holds the transcend price.
		return DataUtil.GetInfo(26, 0, level, 6);
	}

	/// <summary>
	/// Unlike the compose and smelt tests, this one compares prTranscend, not prClass, with the cap
	/// of 5.
	/// </summary>
	public bool NotTranscendImage(CItem target)
	{
		if (target == null)
		{
			return false;
		}
		
		if(target.prUpGrade.GetValue() < ItemGrowManager.MAX_UPGRADE_LEVEL || 
		   target.prTranscend.GetValue() >= ItemGrowManager.MAX_TRANSCEND_LEVEL)
		{
			return true;
		}
		
		return false;
	}
	
	public bool CheckTranscend(CItem targetItem, CItem materialItem)
	{
		//초월 비용 체크
		int cost = GetTranscendCost(targetItem);
		
		if(cInventory.CheckUseGold(cost) == false)
		{
			return false;
		}
		
		return true;
	}
	
	public void DoTranscend(CItem targetItem, CItem materialItem)
	{
		TranscendItemProtocol protocol = (TranscendItemProtocol)ProtocolFactory.Create(114);
		protocol.TargetID = targetItem.nDBID;
		protocol.MaterialID = materialItem.nDBID;

		protocol.SetListener(delegate() {
			
			if(protocol.Result == 0)
			{
				ChangeMenuInfo menu = new ChangeMenuInfo(1, "prefabs/menu/result/grow_item_result_menu");
				menu.PutData(0, 3); //- 초월
				menu.PutData(1, targetItem.nDBID);
				
				Singleton<SceneController>.Instance.AppendMenu(menu);
				
			}

		});
		
		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}

	#endregion
	
	#region 승급
	public int GetAdvanceCost(CItem item)
	{
		int level = (item.prLevel.GetValue() / MAX_UPGRADE_LEVEL) * (MAX_TRANSCEND_LEVEL + 1) + item.prClass.GetValue();
		// Column 5 holds the advance price, and GetAdvanceMaterialCount reads column 8.
		return DataUtil.GetInfo(26, 0, level, 5);
	}

	public int GetAdvanceMaterialCount(CItem item)
	{
		int level = (item.prLevel.GetValue() / MAX_UPGRADE_LEVEL) * (MAX_TRANSCEND_LEVEL + 1) + item.prClass.GetValue();
		return DataUtil.GetInfo(26, 0, level, 8);
	}
	
	public int GetAdvanceMaterialCode(CItem item)
	{
		int code = 0;
		// The material depends on Util.GetType of the item code: 0 gives the weapon material, 1 to
		// 4 the defensive one, 5 or 6 the accessory one, and anything else gives 0.
		int type = Util.GetType(item.nCode);
		
		if(type == 0)
		{
			code = ItemManager.FUNCITEM_ADVANCE_WEAPON;
		}
		else
		if(type == 1 || type == 2 || type == 3 || type == 4)
		{
			code = ItemManager.FUNCITEM_ADVANCE_DEF;
		}
		else
		if(type == 5 || type == 6)
		{
			code = ItemManager.FUNCITEM_ADVANCE_ACCE;
		}

		return code;
	}
	
	public bool CheckAdvance(CItem targetItem, CItem materialItem)
	{
		// The required player level is the next multiple of ten above the item level: item level
		// 23 needs 30, and item level 30 needs 40. Checks run in the order level, material, gold,
		// and the first failure returns false.
		int advLevel = targetItem.prLevel.GetValue()/10 * 10 + 10;
		//- 현재 레벨이 승급에 필요한 레벨보다 낮을 경우
		if(GameGlobal.m_pSlotInfo.prLevel.GetValue() < advLevel)
		{
			Singleton<ToastManager>.Instance.ShowMessage(81);
			return false;
		}
		
		//제료 체크
		int count = GetAdvanceMaterialCount(targetItem);
		int fund = cInventory.GetBundle(materialItem.nCode);
		
		if(fund < count) 
		{
			PopupCreate.Instance.CreateNotEnoughPopup(4, materialItem.nCode, Lean.LeanLocalization.GetText("UI_TEXT_956"));
			return false;
		}
		
		//승급 비용 체크
		int cost = GetAdvanceCost(targetItem);
		
		if(cInventory.CheckUseGold(cost) == false)
		{
			return false;
		}
		
		return true;
	}
	
	public void DoAdvance(CItem targetItem, CItem materialItem)
	{
		AdvanceItemProtocol protocol = (AdvanceItemProtocol)ProtocolFactory.Create(176);
		protocol.TargetID = targetItem.nDBID;
		protocol.MaterialID = materialItem.nDBID;
		
		protocol.SetListener(delegate() {
			
			if(protocol.Result == 0)
			{
				ChangeMenuInfo menu = new ChangeMenuInfo(1, "prefabs/menu/result/grow_item_result_menu");
				menu.PutData(0, 4); //- 승급(진화)
				menu.PutData(1, targetItem.nDBID);
				
				Singleton<SceneController>.Instance.AppendMenu(menu);
				
			}
			
		});
		
		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}
	#endregion
}
