/*
 * Holds the client side of pet battles: the saved battle speed, the player's record and rank
 * lists, battle slot positions, links between same-element neighbours, anger spreading, and the
 * network requests for entering, equipping and reporting results. cPetBattle.m_pBattlePet is
 * shared state, with the player's pets at indexes 0 to 7 and the enemy's at 8 to 15.
 * RefreshBattlePetPos or SetEnemyBattlePet fills positions or pet data, and the matching link
 * calculation then reads them. Requests go out through GameNetwork, and their listeners update
 * state or open menus.
 */
using System;
using UnityEngine;
using Lean;
using System.Collections.Generic;

public class PetBattleManager {

	private static PetBattleManager _instance;
	public static PetBattleManager Instance {
		get{
			if(_instance == null) {
				_instance = new PetBattleManager();
			}
			return _instance;
		}
	}
	
	public const int MAX_PLAY_REWARD_COUNT		= 10;
	public const string KEY_PETBATTLE_SPEED 	= "pb_speed";

	/// <summary>
	/// Either 0 or 1; PetBattleSpeed toggles it and it is kept in PlayerPrefs under
	/// KEY_PETBATTLE_SPEED.
	/// </summary>
	public int m_nPetBattle_Speed;

	public const int   MAX_BATTLELINK_COUNT       				= 2;
	public const int   MAX_PET_SAMEELEMENTS_COUNT 				= 3;
	public const int   MAX_PET_BATTLE_COUNT	      				= 16;
	public const int   MAX_PET_BATTLELINK_COUNT   				= 16;

	public const int   PET_ATTACKER_TYPE_ALLY					= 0;
	public const int   PET_ATTACKER_TYPE_ENEMY					= 1;
	
	public const int   PET_BATTLE_REG_POSSIBLE          		= 0;
	public const int   PET_BATTLE_REG_IMPOSSIBLE_CODE   		= -1;
	public const int   PET_BATTLE_REG_IMPOSSIBLE_ELEMENTS  		= -2;

	public const int   PET_BATTLE_ENTER_POSSIBLE         		= 0;
	public const int   PET_BATTLE_ENTER_IMPOSSIBLE_COUNT 		= -1;
	public const int   PET_BATTLE_ENTER_IMPOSSIBLE_SEED  		= -2;
	public const int   TURN_OVER_NEXT    						= 2;
	
	public CMyPvpInfo					m_pMyPvpInfo				= new CMyPvpInfo();
	public List<CResultsItem>			m_pResults					= new List<CResultsItem>();
	public List<CUserInfo>				m_pRanks					= new List<CUserInfo>();

	public bool m_bLoadedRank
	{
		set;
		get;	
	}

	public bool m_bEntrance
	{
		set;
		get;
	}

	public int m_nPetBattleState
	{
		set;
		get;
	}

	public int m_nPetBattleRemain
	{
		set;
		get;
	}

	public long PetBattleUserID
	{
		set;
		get;
	}

	public int PlusScore
	{
		get;
		set;
	}

	Inventory cInventory;
	PetManager cPetManager;
	PetBattle cPetBattle;

	/// <summary>
	/// Two neighbour slots per battle position: entries 2k and 2k+1 belong to slot k. So slot 0
	/// neighbours 1 and 2, and slot 7 neighbours 5 and 6. Enemy links use the same table with 8
	/// added.
	/// </summary>
	int[] nBattleLink =
	{
	//	LINK
		1, 2, 0, 3, 0, 4, 1, 5, 2, 6, 3, 7, 4, 7, 5, 6
	};

	/// <summary>
	/// nLinkPetArray is scratch space for up to three pet indexes, used by SetLinkPetAngry.
	/// nBattlePos maps each battle slot to an equipped pet slot, or to -1 when the slot is empty.
	/// </summary>
	int[] nLinkPetArray = new int[3];
	int[] nBattlePos = new int[8];

	public void Initialize()
	{
		cInventory = Inventory.Instance;
		cPetManager = PetManager.Instance;
		cPetBattle = PetBattle.Instance;
		LoadPetBattleSpeed();
	}

	public void PetBattleSpeed()
	{
		// XOR with 1 flips 0 to 1 and 1 to 0, and the new value is saved right away.
		m_nPetBattle_Speed ^= 1;
		PlayerPrefs.SetInt(KEY_PETBATTLE_SPEED, m_nPetBattle_Speed); 
	}

	public void LoadPetBattleSpeed()
	{
		m_nPetBattle_Speed = PlayerPrefs.GetInt(KEY_PETBATTLE_SPEED, 0);
	}

	#region ---------- PET SETTING ----------
	/// <summary>
	/// Clears the enemy half, indexes 8 to 15, by zeroing each code and resetting its pet info.
	/// </summary>
	public void InitEnemyBattlePetInfo()
	{
		for(int i = 0; i < 8; i++)
		{
			CBattlePetObj pBattlePetObj = cPetBattle.m_pBattlePet[8 + i];
			pBattlePetObj.nCode = 0;
			cPetManager.PetInfo_Init(pBattlePetObj.pPetInfo);
		}
	}

	public int GetEquipPetCount()
	{
		int count = 0;
		
		for(int i = 0; i < 8; i++)
		{
			if(cInventory.GetBattleEquipPet(i) != null)
				count++;
		}
		
		return count;
	}

	/// <summary>
	/// Rebuilds nBattlePos so that each occupied slot i maps to i and writes i into the pet's
	/// nEquipBattle; empty slots stay -1. Links are then recalculated in setup mode, so
	/// same-element neighbours link whether or not they are alive.
	/// </summary>
	public void RefreshBattlePetPos()
	{
		Util.Memset(nBattlePos, -1);
		
		for(int i = 0; i < 8; i++)
		{
			CPetInfo pPetInfo = cInventory.GetBattleEquipPet(i);
			
			if(pPetInfo == null)	continue;
			
			pPetInfo.nEquipBattle = i;
	
			nBattlePos[i] = i;
		}

		CalculatePetBattleLink(false);
	}
	
	/// <summary>
	/// Compares pPet with the normal equipped pets, other than itself, that share its element. A
	/// pet with the same code returns PET_BATTLE_REG_IMPOSSIBLE_CODE at once. Otherwise three or
	/// more same-element pets give PET_BATTLE_REG_IMPOSSIBLE_ELEMENTS, while two still allow it.
	/// </summary>
	int _Get_PetBattleReg_Check(int nBattleIndex, CPetInfo pPet)
	{
		int nSameElementsCount = 0;
		int ret = PET_BATTLE_REG_POSSIBLE;
		
		for(int i = 0; i < 8; i++)
		{
			CPetInfo pBattlePet = cInventory.GetNormalEquipPet(i);
			
			if(pBattlePet == null || pPet.nDBID == pBattlePet.nDBID || pPet.nElement != pBattlePet.nElement)	continue;

			// 기존 배틀 펫과 코드가 같다면 배틀 펫으로 배치 할 수 없다.
			if(pPet.Code == pBattlePet.Code)
				return PET_BATTLE_REG_IMPOSSIBLE_CODE;

			// 기존 배틀 펫과 속성이 같다면 카운팅을 한다.
			nSameElementsCount++;
		}

		// 동일 속성이 MAX_PET_SAMEELEMENTS_COUNT보다 많다면 불가능 하다.
		if(nSameElementsCount >= MAX_PET_SAMEELEMENTS_COUNT)
			ret = PET_BATTLE_REG_IMPOSSIBLE_ELEMENTS;
		
		return ret;
	}
	
	public void SetBattleEquipRemove(CPetInfo pPetInfo)
	{
	}

	public void SetRealBattlePos(int nIndex, int nValue)
	{
		nBattlePos[nIndex] = nValue;
	}

	public int GetRealBattlePos(int nIndex)
	{
		return nBattlePos[nIndex];
	}
	#endregion

	#region ---------- PET LINK ----------
	/// <summary>
	/// Walks all 16 link entries, two per slot: i &gt;&gt; 1 is the slot and i % 2 is the link
	/// entry being filled. Each pass clears that entry and the slot's code, then refills the code
	/// from the pet at nBattlePos, so an empty position ends with code 0 and no links. For i = 3,
	/// entry 1 of slot 1 points at slot 3 when both are occupied and share an element. At game
	/// start both pets must also be alive.
	/// </summary>
	public void CalculatePetBattleLink(bool bGameStart)
	{
		for(int i = 0; i < MAX_PET_BATTLELINK_COUNT; i++)
		{
			int nIndex = i >> 1;
			CBattlePetObj pBattlePetObj = cPetBattle.m_pBattlePet[nIndex];
			
			pBattlePetObj.nCode = 0;
			pBattlePetObj.nLinkPet[i % 2] = -1;
			
			int pos1 = nBattlePos[nIndex];
			int pos2 = nBattlePos[nBattleLink[i]];
			
			if(pos1 < 0) continue;
			
			CPetInfo pPetInfo = cInventory.GetBattleEquipPet(pos1);
			cPetManager.SetPetInfo(pBattlePetObj.pPetInfo, pPetInfo);
			pBattlePetObj.nCode = pPetInfo.Code;
			
			if(pos2 < 0) continue;
			
			CPetInfo pPetInfo2 = cInventory.GetBattleEquipPet(pos2);
			
			// 속성이 같다면 link
			if(pPetInfo.nElement == pPetInfo2.nElement)
			{
				// 배틀 시작 시
				if(bGameStart)
				{
					if(pBattlePetObj.bLive && cPetBattle.m_pBattlePet[nBattleLink[i]].bLive)
						pBattlePetObj.nLinkPet[i % 2] = nBattleLink[i];
				}
				// 배틀 정보 setting일 때는 무조건 link
				else
				{
					pBattlePetObj.nLinkPet[i % 2] = nBattleLink[i];
				}
			}
		}
	}
	#endregion

	/// <summary>
	/// Reads a count, then for each entry a battle index, code, class, level and enchant, in that
	/// order, which must match the buffer layout. The index is offset by 8 into the enemy half.
	/// Only pet info is written here; battle codes and links are set by
	/// CalculateEnemyBattlePetLink.
	/// </summary>
	public void SetEnemyBattlePet(byte[] rbuf, int[] nSkip)
	{
		int rbufSize = ByteUtil.ToInt(rbuf, nSkip);
		for(int x=0; x<rbufSize; ++x)
		{
			int battleidx = ByteUtil.ToInt(rbuf, nSkip);

			CBattlePetObj pBattlePetObj = cPetBattle.m_pBattlePet[battleidx + 8];
			CPetInfo pPetInfo = pBattlePetObj.pPetInfo;

			pPetInfo.Code 						= ByteUtil.ToInt(rbuf, nSkip);
			pPetInfo.prClass.SetValue(ByteUtil.ToInt(rbuf, nSkip));
			pPetInfo.prLevel.SetValue(ByteUtil.ToInt(rbuf, nSkip));
			pPetInfo.prEnchant.SetValue(ByteUtil.ToInt(rbuf, nSkip));
		}
	}
	
	/// <summary>
	/// Works like CalculatePetBattleLink for the enemy side. A slot counts as occupied when its pet
	/// code is nonzero, and links are stored as absolute indexes with 8 added, so enemy slot 0
	/// links to 9 and 10.
	/// </summary>
	public void CalculateEnemyBattlePetLink(bool bGameStart)
	{
		for(int i = 0; i < MAX_PET_BATTLELINK_COUNT; i++)
		{
			int nIndex = (i >> 1);
			CBattlePetObj pBattlePetObj = cPetBattle.m_pBattlePet[nIndex + 8];
			
			pBattlePetObj.nCode = 0;
			pBattlePetObj.nLinkPet[i % 2] = -1;
			
			int index = nBattleLink[i] % 8;
			CBattlePetObj pBattlePetObj2 = cPetBattle.m_pBattlePet[index + 8];
			
			if(pBattlePetObj.pPetInfo.Code == 0) continue;
			
			pBattlePetObj.nCode = pBattlePetObj.pPetInfo.Code;
			
			if(pBattlePetObj2.pPetInfo.Code == 0) continue;
			
			if(pBattlePetObj.pPetInfo.nElement == pBattlePetObj2.pPetInfo.nElement)
			{
				int n = nBattleLink[i] + 8;
				
				if(bGameStart)
				{
					if(pBattlePetObj.bLive && cPetBattle.m_pBattlePet[n].bLive)
						pBattlePetObj.nLinkPet[i % 2] = n;
				}
				else
				{					
					pBattlePetObj.nLinkPet[i % 2] = n;
				}
			}
		}
	}

	#region ---------- PET DB ----------
	/// <summary>
	/// Adds Get_PetInfo_Total with argument 7 over the occupied slots of one side. It returns 1
	/// instead of 0, so the result can serve as a divisor.
	/// </summary>
	public int Pet_TotalMaxHP(int nAllyType)
	{
		int value = 0;
		int start;
		int end;
		
		if(nAllyType == PET_ATTACKER_TYPE_ALLY)
		{
			start = 0;
			end = 8;
		}
		else
		{
			start = 8;
			end = 16;
		}
		
		for(int i = start;  i < end; i++)
		{
			CBattlePetObj pBattlePetObj = cPetBattle.m_pBattlePet[i];
			
			if(pBattlePetObj.nCode == 0)  continue;

			value += cPetManager.Get_PetInfo_Total(pBattlePetObj.pPetInfo, 7);
		}

		return value == 0 ? 1 : value;
	}
	
	/// <summary>
	/// Unlike the max total, this sum can be 0.
	/// </summary>
	public int Pet_TotalCurHP(int nAllyType)
	{
		int value = 0;
		int start;
		int end;
		
		if(nAllyType == PET_ATTACKER_TYPE_ALLY)
		{
			start = 0;
			end = 8;
		}
		else
		{
			start = 8;
			end = 16;
		}
		
		for(int i = start;  i < end; i++)
		{
			CBattlePetObj pBattlePetObj = cPetBattle.m_pBattlePet[i];
			
			if(pBattlePetObj.nCode == 0)  continue;
			
			value += pBattlePetObj.nCurHP;
		}
		
		return value;
	}
	#endregion

	/// <summary>
	/// The attacker gains 20 anger here. SetLinkPetAngry then gives 20 to each linked pet but skips
	/// array entry 0, so the attacker is not credited twice.
	/// </summary>
	public void SetPetAttackAngry(CBattlePetObj pAttackerPet, CTargetInfo pTarget)
	{
		pAttackerPet.nCurAngry += 20;
		SetLinkPetAngry(PET_ATTACKER_TYPE_ALLY, pTarget);
	}
	
	public void SetPetDefAngry(CBattlePetObj pTargetPet, CTargetInfo pTarget)
	{
		pTargetPet.nCurAngry += 20;
		SetLinkPetAngry(PET_ATTACKER_TYPE_ENEMY, pTarget);
	}

	/// <summary>
	/// Seeds the array with the attacker index for the ally type or the target index for the enemy
	/// type, then collects up to two linked pets and adds 20 anger to each. Entries fill from the
	/// front, so the loop stops at the first -1.
	/// </summary>
	public void SetLinkPetAngry(int nType, CTargetInfo pTarget)
	{
		CBattlePetObj pBattlePetObj;
		int nCount = 0;
		
		Util.Memset(nLinkPetArray, -1);
		
		if(nType == PET_ATTACKER_TYPE_ALLY)
		{
			nLinkPetArray[nCount++] = pTarget.nAttackerIndex;
			pBattlePetObj = cPetBattle.m_pBattlePet[pTarget.nAttackerIndex];
		}
		else 
		{
			nLinkPetArray[nCount++] = pTarget.nTargetIndex;
			pBattlePetObj = cPetBattle.m_pBattlePet[pTarget.nTargetIndex];
		}
		
		SetLinkPetArray(pBattlePetObj, nLinkPetArray, nCount);
		
		for(int i=1; i<3; i++)
		{
			int n = nLinkPetArray[i];
			
			if(n < 0)	return;
			
			pBattlePetObj = cPetBattle.m_pBattlePet[n];
			
			pBattlePetObj.nCurAngry += 20;
		}
	}
	
	/// <summary>
	/// Searches two levels deep. Each direct link of pPet is added if it is alive and its nAction
	/// is not 3, and that pet's own links are then scanned even when it was not added. Duplicates
	/// are skipped and filling stops at three entries. If slot 0 links to 1 and 2, and slot 1 links
	/// to 0 and 3, the array becomes 0, 1, 3 and slot 2 is left out.
	/// </summary>
	public void SetLinkPetArray(CBattlePetObj pPet, int[] nArray, int nCount)
	{
		for(int i = 0; i < MAX_BATTLELINK_COUNT; i++) 
		{
			int n = pPet.nLinkPet[i];

			if(n < 0 || GetExistLinkPet(nArray, n) == true)	
				continue;

			CBattlePetObj pPetObj = cPetBattle.m_pBattlePet[n];
			if(pPetObj.bLive == true && pPetObj.nAction != 3)	
				nArray[nCount ++] = n;
			
			if(nCount >= MAX_PET_SAMEELEMENTS_COUNT)	return;
			
			for(int j = 0; j < MAX_BATTLELINK_COUNT; j++)
			{
				int n2 = pPetObj.nLinkPet[j];

				if(n2 < 0 || GetExistLinkPet(nArray, n2) == true)	
					continue;

				CBattlePetObj pBattlePetObj = cPetBattle.m_pBattlePet[n2];
				if(pBattlePetObj.bLive == true && pBattlePetObj.nAction != 3)	
					nArray[nCount ++] = n2;
				
				if(nCount >= MAX_PET_SAMEELEMENTS_COUNT)	return;
			}
		}
	}
	
	/// <summary>
	/// Checks only the first three entries, the size of the array that is in use.
	/// </summary>
	public bool GetExistLinkPet(int[] nArray, int nLinkPet)
	{
		for(int i = 0; i < MAX_PET_SAMEELEMENTS_COUNT; i++)
		{
			if(nArray[i] == nLinkPet)
				return true;
		}
		
		return false;
	}

	/// <summary>
	/// Sends the win flag. On reply it opens the result menu with the win flag, reward type, reward
	/// id, reward count and the current PlusScore as data 0 to 4.
	/// </summary>
	public void PetBattle_Result(int nWin)
	{
		PetBattleResultProtocol p = (PetBattleResultProtocol)ProtocolFactory.Create(131);
		p.PvpWin = nWin;
		p.SetListener(()=>{
			ChangeMenuInfo info = new ChangeMenuInfo(
				1,
				"prefabs/menu/petbattle/petbattle_result_menu"
				);
			info.PutData(0, p.PvpWin);
			info.PutData(1, p.RewardType);
			info.PutData(2, p.RewardID);
			info.PutData(3, p.RewardCount);
			info.PutData(4, PlusScore);
			
			SceneController.Instance.AppendMenu(info);
		});
		
		GameNetwork.Instance.SendProtocol(p);
	}
	
	#region ---------- PET BATTLE MENU ACTION ----------
	/// <summary>
	/// Nothing is sent for a null pet, for a pet already in that slot, or for a slot the inventory
	/// refuses. The view refreshes only after the server replies.
	/// </summary>
	public void EquipBattlePet(CPetInfo pPetInfo, int equipIndex)
	{
		if(pPetInfo == null)	
			return;
		
		if(pPetInfo.nEquipBattle == equipIndex)
			return;
		
		if(cInventory.IsEquipBattlePet(pPetInfo, equipIndex) == false)
			return;
		
		EquipPetProtocol p = (EquipPetProtocol)ProtocolFactory.Create(110);
		p.Type = 1;
		p.DBID = pPetInfo.nDBID;
		p.Slot = equipIndex;
		p.SetListener(()=>{
			SceneController.Instance.RefreshView();
		});
		
		GameNetwork.Instance.SendProtocol(p);
	}
	
	/// <summary>
	/// Sends slot -1 to unequip. When the inventory does not allow the release, an alert is shown
	/// and nothing is sent.
	/// </summary>
	public void ReleaseBattlePet(CPetInfo pPetInfo)
	{
		if(pPetInfo == null)	
			return;
		
		if(pPetInfo.nEquipBattle < 0)	return;
		
		if(cInventory.IsReleaseBattlePet() == false)
		{
			BasePopup basePopup = (BasePopup)PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
			basePopup.SetDescription(LeanLocalization.GetText("DT_POPUP_138_DESC", true));
			return;
		}
		
		EquipPetProtocol p = (EquipPetProtocol)ProtocolFactory.Create(110);
		p.Type = 1;
		p.DBID = pPetInfo.nDBID;
		p.Slot = -1;
		p.SetListener(()=>{
			SceneController.Instance.RefreshView();
		});
		
		GameNetwork.Instance.SendProtocol(p);
	}
	#endregion

	#region ---------- PET BATTLE PROTOCOL ----------
	public void LoadInfo()
	{
		PetBattleInfoProtocol p = (PetBattleInfoProtocol)ProtocolFactory.Create(129);
		p.SetListener(()=>{
			if(p.Result == 0)
			{
				SceneController.Instance.AppendMenu(
					new ChangeMenuInfo(1, "prefabs/menu/petbattle/petbattle_menu")
					);
			}
		});
		GameNetwork.Instance.SendProtocol(p);
	}
	
	/// <summary>
	/// m_bEntrance is cleared first and set again only by a successful entrance reply. When
	/// nPossible is 0 or less, type 2 is sent only if the confirm popup returns 0 and the seed
	/// check for the cost passes. Otherwise type 1 is sent at once.
	/// </summary>
	public void EnterPetBattle()
	{
		m_bEntrance = false;
		
		if(!cInventory.CheckEmptyPet(1))
		{
			BasePopup basePopup = (BasePopup)PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
			basePopup.SetTitle(LeanLocalization.GetText("DT_POPUP_NOT_ENTER", true));
			basePopup.SetDescription(LeanLocalization.GetText("DT_POPUP_FAIL_PET_INVEN", true));
			return;
		}
		
		if(m_pMyPvpInfo.nPossible <= 0)
		{
			ConfirmPopup popup = (ConfirmPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
			int cost = CostHelper.GetCost(2);
			popup.SetTitle(LeanLocalization.GetText("DT_POPUP_114_TITLE", true));
			popup.SetDescription(Common.FormatConfirmSeedDesc(cost));
			popup.AddListener((result)=>{
				if(result == 0 && cInventory.CheckUseSeed(cost))
					_EnterPetBattle(2);
			});
			return;
		}
		
		_EnterPetBattle(1);
	}
	
	void _EnterPetBattle(int type)
	{

		PetBattleEntranceProtocol p = (PetBattleEntranceProtocol)ProtocolFactory.Create(130);
		p.Type = type;
		p.SetListener(()=>{
			if(p.Result == 0)
			{
				m_bEntrance = true;
				SceneController.Instance.AppendMenu(
					new ChangeMenuInfo(2, "prefabs/menu/loading/loading_menu", 9)
					);
			}
		});
		GameNetwork.Instance.SendProtocol(p);
	}
	
	/// <summary>
	/// The list is cleared before the request, and m_bLoadedRank becomes true on any reply without
	/// a result check.
	/// </summary>
	public void LoadRank()
	{
		m_pRanks.Clear();
		
		PetBattleRankListProtocol p = (PetBattleRankListProtocol)ProtocolFactory.Create(142);
		p.SetListener(()=>{
			m_bLoadedRank = true;
			SceneController.Instance.RefreshView();
		});
		GameNetwork.Instance.SendProtocol(p);
	}
	
	/// <summary>
	/// Replaces the list; null or empty input leaves it empty.
	/// </summary>
	public void ChangeRankInfo(List<CUserInfo> users)
	{
		m_pRanks.Clear();
		
		if(users == null || users.Count == 0) return;
		
		m_pRanks.AddRange(users);
	}
	#endregion

	/// <summary>
	/// Copies each user into a result row, where Value1 becomes the score and a Value2 of 1 marks a
	/// win.
	/// </summary>
	public void PutResultItems(List<CUserInfo> users)
	{
		m_pResults.Clear();
		
		if(users == null || users.Count == 0) return;
		
		for(int i = 0; i < users.Count; i++)
		{
			CResultsItem info = new CResultsItem();
			
			info.nDBID = users[i].DBID;
			info.pName = users[i].Name;
			info.nClass = users[i].Class;
			info.nLevel = users[i].Level;
			info.nScore = users[i].Value1;
			info.nRankGrade = users[i].PetBattleGrade;
			info.IsWin = users[i].Value2 == 1 ? true : false;
			
			m_pResults.Add(info);
		}
	}

	public void ChangeScore(int totalscore, int plusscore)
	{
		m_pMyPvpInfo.nScore = totalscore;
		PlusScore = plusscore;
	}
}
