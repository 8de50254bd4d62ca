/*
 * Prices and previews pet growth steps (enchant, compose, evolution, transcend) from the PET_GROW
 * table and sends each step to the game server. Each Check method only tests whether the gold cost
 * can be paid. Each Do method first opens the result popup and then sends the request. Every Do
 * method resets the shared m_bComplete and m_bSuccess flags. The response listener sets both flags
 * to true only when the server result is 0, so a failed or pending request leaves both false. Gold
 * and pet lookups go through the inventory captured when the singleton is created.
 */
using System.Collections.Generic;

public class PetGrowManager
{
	public const int MAX_PET_ENCHANT = 10;
	public const int MAX_PET_TRANSCEND = 5;


	// 강화에 들어간 비용 (재료 수 * 펫클래스별 비용)
	public int GetEnchantCost(int PetClass, int materialCount)
	{
		int nCost = 0;
		int nCurCost = DataUtil.GetInfo(DataUtil.PET_GROW, 1, PetClass, PetGrow.COST);
		// Cost grows linearly with the material count, e.g. a per-material cost of 200 and 3
		// materials gives 600; an empty material list costs 0.
		nCost = materialCount * nCurCost;
		return nCost;
	}

	// 강화 한단계 상승에 필요한 경험치량.
	public int NextEnchantExp(CPetInfo pet)
	{
		return DataUtil.GetInfo(DataUtil.PET_GROW, 1, pet.prClass.GetValue(), PetGrow.EXP);
	}
	
	// 강화케이스에와조건에 의해 개선될 펫의 경험치량을 미리 설정하는 함수.
	public void SetEnchantMaterialExp(CPetInfo afterPet, List<long> materials)
	{
		// 강화의 한단계 상승에 필요한경험치.
		int nMaxExp = DataUtil.GetInfo(DataUtil.PET_GROW, 1, afterPet.prClass.GetValue(), PetGrow.EXP);

		// 최대강화에 필요한 경험치
		int nMaxEnchatExp = nMaxExp * MAX_PET_ENCHANT;

		// Experience is added onto whatever nEnchantExp afterPet already holds and is clamped
		// after every material. With 100 per step the cap is 1000, so a pet at 250 given materials
		// worth 300 and 600 goes to 550 and then 1000. Ids not found in the inventory add nothing.
		for (int i = 0; i < materials.Count; i++)
		{
			CPetInfo pet = cInventory.GetPet(materials[i]);
			if (pet != null)
				afterPet.nEnchantExp = Util.MIN(afterPet.nEnchantExp + _GetMaterialExp(pet), nMaxEnchatExp);
		}
		// Integer division turns the experience total into a level, e.g. 550 / 100 gives enchant
		// 5. This needs a nonzero EXP entry for the class.
		int enchant = afterPet.nEnchantExp / nMaxExp;

		// Covers a pet whose nEnchantExp already exceeds the cap when no material passes through
		// the clamp, e.g. an empty material list.
		if (enchant >= MAX_PET_ENCHANT)
			enchant = MAX_PET_ENCHANT;

		afterPet.prEnchant.SetValue(enchant);
	}

	/// <summary>
	/// A material is worth its class's base experience plus a bonus for each enchant level it
	/// carries, e.g. base 50, bonus 10 and enchant 3 give 80. A null pet is worth 0.
	/// </summary>
	int _GetMaterialExp(CPetInfo material)
	{
		if (material == null)
			return 0;
		int nClass = material.prClass.GetValue();
		int nValueExp = DataUtil.GetInfo(DataUtil.PET_GROW, 1, nClass, PetGrow.MATERIAL_EXP);
		int nValueExpPlus = DataUtil.GetInfo(DataUtil.PET_GROW, 1, nClass, PetGrow.MATERIAL_EXP_PLUS);

		int nValue = nValueExpPlus * material.prEnchant.GetValue();
		return nValueExp + nValue;
	}

	#region 강화 가능체크 및 서버연동

	/// <summary>
	/// The decision rests only on the gold for the target's class times the material count; the
	/// materials themselves are not inspected.
	/// </summary>
	public bool CheckEnchant(CPetInfo targetPet, List<long> materials)
	{
		// 골드
		int nCost = GetEnchantCost(targetPet.prClass.GetValue(), materials.Count);
		if (!cInventory.CheckUseGold(nCost))
			return false;
		return true;
	}
	#endregion

	// 강화를 실행요청.
	public void DoEnchant(CPetInfo targetPet, List<long> materials)
	{
		// Cleared before the request so the flags describe only the latest Do call.
		m_bComplete = false;
		m_bSuccess = false;

		// 서버 응답을 대기하는 팝업을 생성.
		ChangeMenuInfo info = new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, GrowPetResultMenu.PATH);
		info.Data = new Dictionary<int, string>();
		info.Data.Add(GrowPetResultMenu.KEY_ENTER_TYPE, GrowPetResultMenu.TYPE_ENCHANT.ToString());
		info.Data.Add(GrowPetResultMenu.KEY_RESULT_ID, targetPet.nDBID.ToString());
		// Each material gets its own key, KEY_MATERIAL_ID plus its index, so the popup can read
		// them back in order. Dictionary.Add throws if one of these keys equals a key already
		// added.
		for (int i = 0, num = materials.Count; i < num; ++i)
			info.Data.Add(GrowPetResultMenu.KEY_MATERIAL_ID + i, materials[i].ToString());

		SceneController.Instance.AppendMenu(info);

		// 서버에 강화 요청.
		EnchantPetProtocol cNetSend = (EnchantPetProtocol)ProtocolFactory.Create(server.ProtocolGameServer.PET_ENCHANT);
		cNetSend.TargetID = targetPet.nDBID;
		cNetSend.MaterialIDS.AddRange(materials);
		// The listener acts only on success. On a nonzero result neither flag is set and the view
		// is not refreshed.
		cNetSend.SetListener(() =>
		{
			if (cNetSend.Result == 0)
			{
				m_bComplete = true;
				m_bSuccess = true;
				SceneController.Instance.RefreshView();
			}
		});
		GameNetwork.Instance.SendProtocol(cNetSend);
	}
	
	// 합성에 들어간 비용
	public int GetComposeCost(int PetClass)
	{
		return DataUtil.GetInfo(DataUtil.PET_GROW, 1, PetClass, PetGrow.COMPOSE_COST);
	}

	/// <summary>
	/// Returns true when the target is below MAX_PET_ENCHANT in level or in enchant, or has a class
	/// of 5 or more; a null pet returns false. NotEvolutionImage applies the same test.
	/// </summary>
	public bool NotComposeImage(CPetInfo targetPet)
	{
		if (targetPet == null)
			return false;
		if (targetPet.prLevel.GetValue() < PetGrowManager.MAX_PET_ENCHANT ||
			   targetPet.prEnchant.GetValue() < PetGrowManager.MAX_PET_ENCHANT
			|| targetPet.prClass.GetValue() >= 5)
			return true;
		return false;
	}

	#region 합성 가능체크 및 서버연동

	public bool CheckCompose(CPetInfo targetPet, CPetInfo materialPet)
	{
		// 골드
		int nCost = GetComposeCost(targetPet.prClass.GetValue());
		if (!cInventory.CheckUseGold(nCost))
			return false;
		return true;
	}
	#endregion

	// 합성을 실행요청.
	public void DoCompose(CPetInfo targetPet, CPetInfo materialPet)
	{
		m_bComplete = false;
		m_bSuccess = false;

		// 서버 응답을 대기하는 팝업을 생성.
		ChangeMenuInfo info = new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, GrowPetResultMenu.PATH);
		info.Data = new Dictionary<int, string>();
		info.Data.Add(GrowPetResultMenu.KEY_ENTER_TYPE, GrowPetResultMenu.TYPE_COMPOSE.ToString());
		info.Data.Add(GrowPetResultMenu.KEY_RESULT_ID, targetPet.nDBID.ToString());
		// Compose, evolution and transcend send a single material, stored under the plain
		// KEY_MATERIAL_ID key, the same key enchant uses for its first material.
		info.Data.Add(GrowPetResultMenu.KEY_MATERIAL_ID, materialPet.nDBID.ToString());
		SceneController.Instance.AppendMenu(info);

		// 서버에 합성 요청.
		ComposePetProtocol cNetSend = (ComposePetProtocol)ProtocolFactory.Create(server.ProtocolGameServer.PET_COMPOSE);
		cNetSend.TargetID = targetPet.nDBID;
		cNetSend.MaterialID = materialPet.nDBID;
		cNetSend.SetListener(() =>
		{
			if (cNetSend.Result == 0)
			{
				m_bComplete = true;
				m_bSuccess = true;
				SceneController.Instance.RefreshView();
			}
		});
		GameNetwork.Instance.SendProtocol(cNetSend);
	}
	// 상승에 들어간 비용
	public int GetEvolutionCost(int PetClass)
	{
		return DataUtil.GetInfo(DataUtil.PET_GROW, 1, PetClass, PetGrow.EVOULUTION_COST);
	}
	// 상승에 필요한 재료 수
	public int GetAdvanceMaterialCount(int PetClass)
	{
		return DataUtil.GetInfo(DataUtil.PET_GROW, 1, PetClass, PetGrow.ADVANCE_MATERIAL_CNT);
	}

	public bool NotEvolutionImage(CPetInfo targetPet)
	{
		if (targetPet == null)
			return false;
		if (targetPet.prLevel.GetValue() < PetGrowManager.MAX_PET_ENCHANT ||
			   targetPet.prEnchant.GetValue() < PetGrowManager.MAX_PET_ENCHANT
			|| targetPet.prClass.GetValue() >= 5)
			return true;
		return false;
	}

	#region 펫상승 - 가능체크

	public bool CheckEvolution(CPetInfo targetPet, CPetInfo materialPet)
	{
		// 골드
		int nCost = GetEvolutionCost(targetPet.prClass.GetValue());
		if (!cInventory.CheckUseGold(nCost))
			return false;
		return true;
	}
	#endregion

	/// <summary>
	/// Scans the kind-change pet list and returns the first code whose class is 3 and whose element
	/// equals the target's. Table order decides which code wins when several match, and 0 means
	/// none matched.
	/// </summary>
	public int GetEvolutionMaterialCode(CPetInfo targetPet)
	{
		int nCount = DataUtil.GetCount(DataUtil.PET, DataUtil.PET_KIND_CHANGE);
		for (int i = 0; i < nCount; ++i)
		{
			int code = Util.GetCode(DataUtil.PET, DataUtil.PET_KIND_CHANGE, i);
			int nClass = DataUtil.GetInfo(code, PetData.CLASS);
			if (nClass != 3)
				continue;
			int nElement = DataUtil.GetInfo(code, PetData.ELEMENT);
			if (targetPet.nElement != nElement)
				continue;
			return code;
		}
		return 0;
	}

	// 펫상승을 실행요청.
	public void DoEvolution(CPetInfo targetPet, CPetInfo materialPet)
	{
		m_bComplete = false;
		m_bSuccess = false;

		// 서버 응답을 대기하는 팝업을 생성.
		ChangeMenuInfo info = new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, GrowPetResultMenu.PATH);
		info.Data = new Dictionary<int, string>();
		info.Data.Add(GrowPetResultMenu.KEY_ENTER_TYPE, GrowPetResultMenu.TYPE_ADVANCE.ToString());
		info.Data.Add(GrowPetResultMenu.KEY_RESULT_ID, targetPet.nDBID.ToString());
		info.Data.Add(GrowPetResultMenu.KEY_MATERIAL_ID, materialPet.nDBID.ToString());
		SceneController.Instance.AppendMenu(info);

		// 서버에 상승 요청.
		EvolutionPetProtocol cNetSend = (EvolutionPetProtocol)ProtocolFactory.Create(server.ProtocolGameServer.PET_EVOLUTION);
		cNetSend.TargetID = targetPet.nDBID;
		cNetSend.MaterialID = materialPet.nDBID;
		cNetSend.SetListener(() =>
		{
			if (cNetSend.Result == 0)
			{
				m_bComplete = true;
				m_bSuccess = true;
				SceneController.Instance.RefreshView();
			}
		});
		GameNetwork.Instance.SendProtocol(cNetSend);
	}
	
	// 초월에  들어간 비용
	public int GetTranscendCost(int PetClass)
	{
		return DataUtil.GetInfo(DataUtil.PET_GROW, 1, PetClass, PetGrow.TRANSCEND_COST);
	}
	
	// 초월하려는 펫이 초월이미지를 사용할 수 없는 경우 
	// +10 미만일 경우
	public bool NotTranscendImage(CPetInfo targetPet)
	{
		// Unlike the compose and evolution tests, only enchant is checked here, not level or
		// class; a null pet returns false.
		if (targetPet == null)
			return false;
		if (targetPet.prEnchant.GetValue() < MAX_PET_ENCHANT
			)
			return true;
		return false;
	}
	#region 펫초월 - 가능체크
	public bool CheckTranscend(CPetInfo targetPet, CPetInfo materialPet)
	{
		// 골드
		int nCost = GetTranscendCost(targetPet.prClass.GetValue());
		if (!cInventory.CheckUseGold(nCost))
			return false;
		return true;
	}
	#endregion			

	// 펫초월을 실행요청.
	public void DoTranscend(CPetInfo targetPet, CPetInfo materialPet)
	{
		m_bComplete = false;
		m_bSuccess = false;

		// 서버 응답을 대기하는 팝업을 생성.
		ChangeMenuInfo info = new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, GrowPetResultMenu.PATH);
		info.Data = new Dictionary<int, string>();
		info.Data.Add(GrowPetResultMenu.KEY_ENTER_TYPE, GrowPetResultMenu.TYPE_TRANSCEND.ToString());
		info.Data.Add(GrowPetResultMenu.KEY_RESULT_ID, targetPet.nDBID.ToString());
		info.Data.Add(GrowPetResultMenu.KEY_MATERIAL_ID, materialPet.nDBID.ToString());
		SceneController.Instance.AppendMenu(info);

		// 서버에 초월 요청.
		TranscendPetProtocol cNetSend = (TranscendPetProtocol)ProtocolFactory.Create(server.ProtocolGameServer.PET_TRANSCENDENCE);
		cNetSend.TargetID = targetPet.nDBID;
		cNetSend.MaterialID = materialPet.nDBID;
		cNetSend.SetListener(() =>
		{
			if (cNetSend.Result == 0)
			{
				m_bComplete = true;
				m_bSuccess = true;
				SceneController.Instance.RefreshView();
			}
		});
		GameNetwork.Instance.SendProtocol(cNetSend);
	}


	/// <summary>
	/// Shared by all four Do methods, so a new request overwrites the outcome of any earlier one
	/// still pending.
	/// </summary>
	public bool m_bComplete;
	public bool m_bSuccess;

	private Inventory cInventory;

	/// <summary>
	/// Private, so Instance is the only way to obtain one; the inventory reference is taken once
	/// here.
	/// </summary>
	private PetGrowManager()
	{

		cInventory = Inventory.Instance;
	}
	private static PetGrowManager _instance = null;
	public static PetGrowManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new PetGrowManager();
			}
			return _instance;
		}
	}
}
