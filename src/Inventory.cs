/*
 * Client-side inventory singleton: items and pets keyed by database id, pet foods keyed by code,
 * and id arrays for the equipped item and pet slots. Initialize must run first, because it binds
 * the slot info used for gold and emerald and resets the limits, equip arrays and item and pet
 * collections. AddItem and AddPet silently refuse anything past LimitItem and LimitPet, so the
 * limits must be set before the ConvertFromServer loaders run. Function items share the item
 * dictionary under the negative of their code, one bundle per code, and the currency setters take
 * the server's new totals and return the change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Inventory
{
	/// <summary>
	/// Currency and bundle caps; within this class only MAX_GOLD_VALUE is checked, by
	/// Give_GoldCheck.
	/// </summary>
	public const int    MAX_GOLD_VALUE		    = 99999999;
	public const int    MAX_SEED_VALUE		    = 9999999;
	public const int    MAX_EMERALD_VALUE       = 9999999;
    public const int    MAX_GUILDMEDAL_VALUE    = 9999999;
    public const int    MAX_BUNDLE_COUNT        = 9999;

    /// <summary>
    /// MAX_ITEM_COUNT and MAX_PET_COUNT cap how far ExpandItemInven and ExpandPetInven may raise
    /// LimitItem and LimitPet.
    /// </summary>
    public const int    MAX_BASIC_OPENINVEN	    = 40;
    public const int    MAX_BASIC_OPENPET	    = 40;
    public const int    MAX_ITEM_COUNT		    = 500;
    public const int    MAX_PET_COUNT		    = 500;

    /// <summary>
    /// The slot count sizes both pet equip arrays; the PET_TYPE values pick which array EquipPet
    /// and ReleasePet change.
    /// </summary>
    public const int    MAX_EQUIP_PET_SLOT	    = 8;
    public const int    PET_TYPE_COMBAT         = 0;
    public const int    PET_TYPE_BATTLE         = 1;

    /// <summary>
    /// Indexes into pEquipItems. GetItemSlot returns EQUIP_AVATAR and EQUIP_WING directly and
    /// otherwise uses the item type number, which therefore has to stay below MAX_EQUIP_ITEM_SLOT.
    /// </summary>
    public const int    EQUIP_NONE              = -1;
    public const int    EQUIP_WEAPON		    = 0;
    public const int    EQUIP_HELMET		    = 1;
    public const int    EQUIP_ARMOR			    = 2;
    public const int    EQUIP_GLOVES		    = 3;
    public const int    EQUIP_BOOTS			    = 4;
    public const int    EQUIP_RING			    = 5;
    public const int    EQUIP_ARMLET		    = 6;
    public const int    EQUIP_WING			    = 7;
    public const int    EQUIP_AVATAR		    = 8;
    public const int    MAX_EQUIP_ITEM_SLOT	    = 9;    
  
	// 골드
	private CSlotInfo						pSlotInfo;
	// 아이템 관리자
	private ItemManager						cItemManager;
	// 아이템 인벤토리
	private Dictionary<Int64, CItem>		pItems				= new Dictionary<Int64, CItem>();
	// 펫 인벤토리
	private Dictionary<Int64, CPetInfo>		pPets				= new Dictionary<Int64, CPetInfo>();
	// 펫 먹이 
	private Dictionary<Int32, CItem>		pPetFoods			= new Dictionary<Int32, CItem>();

	// 아이템 장착창
	public Int64[]							pEquipItems			= new Int64[MAX_EQUIP_ITEM_SLOT];
	// 펫 장착창 (대전) 
	public Int64[]							pEquipNormalPets    = new Int64[MAX_EQUIP_PET_SLOT];
	// 펫 장착창 (배틀)
	public Int64[]							pEquipBattlePets	= new Int64[MAX_EQUIP_PET_SLOT];
   
	// 최대 펫 소지 갯수	
	public int						        LimitPet { get; set; }
	// 최대 아이템 소지 갯수
	public int						        LimitItem { get; set; }
	// 오늘 요일
	public int						        WeekToday { get; set; }

	private static Inventory _instance = null;
	public static Inventory Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new Inventory();
			}
			return _instance;
		}
	}

    /// <summary>
    /// Caches GameGlobal.m_pSlotInfo and ItemManager, which the gold, emerald and AddItem paths
    /// rely on. Limits drop to 0, so AddItem and AddPet reject everything until LimitItem and
    /// LimitPet are set again. pPetFoods is not cleared here; its server loader clears it itself.
    /// </summary>
    public void Initialize()
    {
        pSlotInfo = GameGlobal.m_pSlotInfo;
        cItemManager = ItemManager.Instance;

        LimitPet = 0;
        LimitItem = 0;        

        Util.Memset(pEquipItems);
        Util.Memset(pEquipNormalPets);
        Util.Memset(pEquipBattlePets);

        pItems.Clear();
        pPets.Clear();
    }

	// 아이템 생성
	public CItem GetNewItem()
	{
		return new CItem();
	}

	// 아이템 목록 반환
	public Dictionary<Int64, CItem>.Enumerator GetItems()
	{
		// Returns an enumerator over the live dictionary, not a copy; changing the dictionary
		// while walking it can invalidate the enumerator.
		return pItems.GetEnumerator();
	}

	// 해당 아이템 반환
	public CItem GetItem(Int64 id)
	{
		// Id 0 marks an empty equip slot, so lookups through an empty slot return null instead of
		// throwing on a missing key.
		if (id == 0 || !pItems.ContainsKey(id))
		{
			return null;
		}

		return pItems[id];
	}

    public List<long> GetItemKeys()
    {
        // Returns a copy of the keys, so callers can add or remove items while walking the list.
        return new List<long>(pItems.Keys);
    }

	// 아이템 소지 갯수 반환
	public Int32 GetItemCount()
	{
		return pItems.Count;
	}

	// 아이템 추가
    public void AddTempItem(CItem item)
    {
        // Bypasses the limit check and all notifications; Dictionary.Add throws if nDBID is
        // already present.
        pItems.Add(item.nDBID, item);
    }

    /// <summary>
    /// checkRecommend is false when loading from the server, so bulk loads raise no exchange
    /// notice; a duplicate nDBID makes Add throw.
    /// </summary>
    public void AddItem(CItem item, bool checkRecommend = true)
	{				
		// Full inventory drops the item with no signal to the caller: with LimitItem 40 and 40
		// items held, nothing is added.
		if (LimitItem <= pItems.Count)
		{
			return;
		}

		pItems.Add(item.nDBID, item);
		// Only items with a positive nRemainTime trigger the limited-item check.
		if(item.nRemainTime > 0)
		{
			NotiController.CheckLimitItem();
		}

        // Hitting the limit exactly turns the INVEN notice on; RemoveItem turns it off when it
        // frees a slot at the limit.
        if(LimitItem == pItems.Count)
        {
            NotificationManager.ChangeStatus(NOTIFICATION_INFO_TYPE.INVEN, true);
        }

        if( checkRecommend && cItemManager.IsRecommendItem(item) )
        {
            NotificationManager.ChangeStatus(NOTIFICATION_INFO_TYPE.ITEM_EXCHANGE, true);
        }
	}

	// 기능성 아이템 추가
	public CItem AddFuncItem(int code, Int32 count)
	{
		// Other categories return null. count may be negative to subtract. Example: code 5 held
		// with bundle 3 and count -3 gives 0, so the item is removed and still returned.
		Int32 category = Util.GetCategory(code);
		if (category != (Int32)ITEM_CATEGORY.FUNCTION)
		{
			return null;
		}

		CItem pItem;
		// One entry per code, stored under -code so it never clashes with positive database ids.
		if (!pItems.ContainsKey(-code))
		{
			pItem = GetNewItem();
			pItem.nDBID = -code;
			pItem.nCode = code;
			AddItem(pItem);
		}
		else
		{
			pItem = pItems[-code];
		}

		int nValue = pItem.prBundle.GetValue();
		nValue += count;

		if (nValue <= 0)
		{
			RemoveItem(pItem);			
		}
		else
		{
			pItem.prBundle.SetValue(nValue);
		}

		return pItem;
	}

	// 개봉 퀘스트 아이템 삭제
	public void RemoveQuestItem()	
	{
		// Removes only the first function item whose SKILL_USE_COST_TYPE info equals 2. The break
		// right after the removal also stops the loop from advancing the enumerator over the
		// changed dictionary.
		Dictionary<Int64, CItem>.Enumerator enumerator = GetItems();
		while (enumerator.MoveNext())
		{
			CItem item = enumerator.Current.Value;
			
			int category = Util.GetCategory(item.nCode);
			if ((int)ITEM_CATEGORY.FUNCTION != category)
			{
				continue;
			}

			bool isSeal = DataUtil.GetInfo(item.nCode, (int)DataUtil.INFO_TYPE.SKILL_USE_COST_TYPE) == 2;
			if(isSeal)
			{
				RemoveItem(item);
				break;
			}					
		}
	}

	// 아이템 삭제
	public void RemoveItem(CItem item)
	{
		// Null is a no-op; otherwise removal goes by nDBID.
		if (item == null)
		{
			return;
		}

		RemoveItem(item.nDBID);
	}

	// 아이템 삭제
	public void RemoveItem(Int64 id)
	{        
		// The INVEN notice is cleared before removal, while the count still equals the limit. This
		// runs even when id isn't present in pItems.
		if (LimitItem == pItems.Count)
		{
            NotificationManager.ChangeStatus(NOTIFICATION_INFO_TYPE.INVEN, false);
		}

		pItems.Remove(id);
	}

	// 기능성 아이템 감소
	public void SubtractFuncItem(int code, Int32 count)
	{
		// The bundle is looked up under -code. Reaching zero or below removes the item, e.g.
		// bundle 2 minus 5 removes it. When the code isn't held nothing is subtracted, but the
		// view and hotkey refresh below still run.
		CItem pItem = GetItem(-code);
		if (pItem != null)
		{
			int nValue = pItem.prBundle.GetValue();
			nValue -= count;

			if (nValue <= 0)
			{
				RemoveItem(pItem);
			}
			else
			{
				pItem.prBundle.SetValue(nValue);
			}
		}

        // 인벤 메뉴 오픈에서 항목 갱신
        {
            // The current view is refreshed on every call.
            Singleton<SceneController>.Instance.RefreshView();
        }
        // 단축키가 포션이라면 단축키를 갱신하도록 설정
        if( HotkeyManager.Instance.IsPotionHotkey(code) )
        {
            // Only potion codes refresh the hotkey bar, and only when HotkeyModule.Instance is
            // non-null.
            HotkeyModule hotkeyBar = HotkeyModule.Instance;

            if( null != hotkeyBar )
            {
                hotkeyBar.RefreshBundle(0);
            }
        }
	}

	// 해당 착용 아이템 반환
	public CItem GetEquipItem(int index)
	{
		// index must be below MAX_EQUIP_ITEM_SLOT; an empty slot holds 0, which GetItem turns into
		// null.
		return GetItem(pEquipItems[index]);
	}

	// 아이템 착용
	public void EquipItem(long id)
	{
		// Unknown ids are ignored.
		CItem pItem = GetItem(id);
		if (pItem == null)
		{
			return;
		}

		// Function items map to slot -1, so only equippable categories may be passed here.
		int category = GetItemSlot(pItem.nCode);
		
		// 이미 착용중인 아이템이 있으면 해제
		if (pEquipItems[category] > 0)
		{
			// The previous occupant is released first so its bIsEquip flag is cleared; ReleaseItem
			// zeroes the slot, which is then overwritten with the new id.
			ReleaseItem(pEquipItems[category]);
		}

		pItem.bIsEquip = true;

		// 아이템 착용
		pEquipItems[category] = id;
	}

	// 아이템 해제
	public void ReleaseItem(Int64 id)
	{
		// Clears the flag and the slot computed from the item's own code, so no slot index is
		// needed.
		CItem pItem = GetItem(id);
		if (pItem == null)
		{
			return;
		}

		pItem.bIsEquip = false;

		pEquipItems[GetItemSlot(pItem.nCode)] = 0;
	}

	// 장착 슬롯 반환
	public static int GetItemSlot(int code)
	{
		// Example: a function item gives -1, an avatar EQUIP_AVATAR, a wing EQUIP_WING, and any
		// other code of type 3 gives 3, EQUIP_GLOVES.
		Int32 nCategory = Util.GetCategory(code);
		Int32 nType		= Util.GetType(code);

		switch (nCategory)
		{
			case (int)ITEM_CATEGORY.FUNCTION:
				return -1;

			case (int)ITEM_CATEGORY.AVATAR:
				return EQUIP_AVATAR;

			case (int)ITEM_CATEGORY.WING:
				return EQUIP_WING;

			default:
				return nType;
		}
	}

	// 펫 생성
	public CPetInfo GetNewPet()
	{
		return new CPetInfo();
	}

	// 펫 목록 반환
	public Dictionary<long, CPetInfo>.Enumerator GetPets()
	{
		return pPets.GetEnumerator();
	}

	// 펫 반환
	public CPetInfo GetPet(long id)
	{
		// Same rules as GetItem: 0 or an unknown id returns null.
		if (id == 0 || !pPets.ContainsKey(id))
		{
			return null;
		}

		return pPets[id];
	}

	// 펫 소지 갯수 반환
	public Int32 GetPetCount()
	{
		return pPets.Count;
	}

	// 펫 추가
	public void AddPet(CPetInfo pet, bool collect = true)
	{
		// A full pet inventory drops the pet silently; a duplicate nDBID makes Add throw.
		if (LimitPet <= pPets.Count)
		{
			return;
		}

		pPets.Add(pet.nDBID, pet);

        // collect is false for server loading, so loaded pets don't update the collection.
        if(collect)
        {
            // 펫 도감 정보 추가 
            PetCollectionHelper.AddCollection(pet.Code);
        }
        

        // Hitting the limit exactly turns the PET_INVEN notice on; RemovePet turns it off.
        if(LimitPet == pPets.Count)
        {
            NotificationManager.ChangeStatus(NOTIFICATION_INFO_TYPE.PET_INVEN, true);
        }
	}

	// 펫 삭제
	public void RemovePet(CPetInfo pet)
	{
		if (pet == null)
		{
			return;
		}

		RemovePet(pet.nDBID);
	}

	// 펫 삭제
	public void RemovePet(long id)
	{
		// Clears PET_INVEN before removing, while the count still equals the limit; the equip
		// arrays are left untouched.
		if (LimitPet == pPets.Count)
		{
            NotificationManager.ChangeStatus(NOTIFICATION_INFO_TYPE.PET_INVEN, false);
		}

		pPets.Remove(id);
	}

	// 대전용 해당 슬롯 펫 반환
	public CPetInfo GetNormalEquipPet(int index)
	{
		// index must be below MAX_EQUIP_PET_SLOT; an empty slot holds 0 and gives null.
		return GetPet(pEquipNormalPets[index]);
	}

	// 배전용 해당 슬롯 펫 반환
	public CPetInfo GetBattleEquipPet(int index)
	{
		return GetPet(pEquipBattlePets[index]);
	}

    public List<long> GetPetKeys()
    {
        // Returns a copy of the keys, safe to keep while pets change.
        return new List<long>(pPets.Keys);
    }

	// 펫 장착, type = 0 대전용, 1 배전용
	public void EquipPet(long id, int index, int type, bool load = false)
	{
		// Puts id into slot index of the chosen array and keeps each pet's nEquipCombat or
		// nEquipBattle in step, with -1 meaning unequipped. Example: pet A in slot 2 equipped into
		// slot 5, which holds B, gives B slot 2 and A slot 5. Re-equipping a pet into its own slot
		// takes the swap path with both indexes equal and changes nothing. Unknown ids are
		// ignored.
		CPetInfo pPetInfo = GetPet(id);
		if (pPetInfo == null)
		{
			return;
		}

		if (type == PET_TYPE_COMBAT)
		{			
			int nChangeIndex = pPetInfo.nEquipCombat;

			// 펫 체인지
			if (pEquipNormalPets[index] > 0)
			{
				CPetInfo pChangePetInfo = GetPet(pEquipNormalPets[index]);

				// 펫 이동
				if (nChangeIndex >= 0)
				{
					// Swap: the displaced pet takes the incoming pet's old slot, overwriting A's
					// old entry there.
					pChangePetInfo.nEquipCombat = nChangeIndex;
					pEquipNormalPets[nChangeIndex] = pChangePetInfo.nDBID;
				}
				// 펫 해제
				else
				{
					// The incoming pet was unequipped, so the occupant is released and loses its
					// recorded index.
					ReleasePet(pChangePetInfo.nDBID, index, PET_TYPE_COMBAT);
				}
			}
			else if (pPetInfo.nEquipCombat >= 0)
			{
				// The target slot was empty; the incoming pet's old slot is cleared so it isn't
				// listed twice.
				pEquipNormalPets[pPetInfo.nEquipCombat] = 0;
			}			

			// Set after the branches so the pet's recorded index and the array agree.
			pPetInfo.nEquipCombat = index;
			pEquipNormalPets[index] = id;

            // Only combat slots recompute pet bonuses; ConvertCombatPets passes load as true.
            PetManager.Instance.SetPetBonus(load);
		}
		else
		{   // 펫 체인지
			// Battle slots follow the same swap, release and move rules, without a bonus update.
			int nChangeIndex = pPetInfo.nEquipBattle;

			if (pEquipBattlePets[index] > 0)
			{
				CPetInfo pChangePetInfo = GetPet(pEquipBattlePets[index]);

				// 펫 이동
				if (nChangeIndex >= 0)
				{
					pChangePetInfo.nEquipBattle = nChangeIndex;
					pEquipBattlePets[nChangeIndex] = pChangePetInfo.nDBID;
				}
				// 펫 해제
				else
				{
					ReleasePet(pChangePetInfo.nDBID, index, PET_TYPE_BATTLE);
				}
			}
			else if (pPetInfo.nEquipBattle >= 0)
			{
				pEquipBattlePets[pPetInfo.nEquipBattle] = 0;
			}

			pPetInfo.nEquipBattle = index;
			pEquipBattlePets[index] = id;
		}
	}

    /// <summary>
    /// Only positive ids count, so empty slots are skipped; false means at most one battle pet is
    /// equipped.
    /// </summary>
    public bool IsReleaseBattlePet()
    {
        int count = 0;

        // 2개의 펫 착용 되어있는지 검사
        // 더미값은 skip시켜주도록
        // 0이 아닌 존재하는 펫 dbid 정보 개수가 2마리 이상일때만 당담하다..
        for (int i = 0; i < pEquipBattlePets.Length; i++)
        {
            if (pEquipBattlePets[i] > 0)
                count++;

            // 2개 이상이면 체크할 필요가 없다..끝낸다.
            if (count > 1)
                return true;
        }

        return false;
    }

	// 펫 해제
	public void ReleasePet(long id, int index, int type)
	{
		// Uses the caller's index rather than the pet's recorded slot, so index must be the slot
		// actually holding id. Unknown ids leave every slot unchanged.
		CPetInfo pPetInfo = GetPet(id);
		if (pPetInfo == null)
		{
			return;
		}

		if (type == PET_TYPE_COMBAT)
		{
            pPetInfo.nEquipCombat = -1;
            pEquipNormalPets[index] = 0;
		}
		else
		{
            pPetInfo.nEquipBattle = -1;
            pEquipBattlePets[index] = 0;
		}
	}

	// 배틀 장착 가능한 펫인지 확인
	public Boolean IsEquipBattlePet(CPetInfo pPetInfo, Int32 equipIndex)
	{
		// Walks the other filled battle slots, skipping the pet itself and any pet recorded in
		// equipIndex, since that one would be replaced.
		int nPetElem = pPetInfo.nElement;
		int sameElemCount = 0;

		for (int i = 0; i < pEquipBattlePets.Length; i++)
		{
			if (pEquipBattlePets[i] == 0 || pPetInfo.nDBID == pEquipBattlePets[i])
			{
				continue;
			}

			CPetInfo pBattlePetInfo = GetPet(pEquipBattlePets[i]);
			// The duplicate-code check below only runs for pets of the same element.
			if (nPetElem != pBattlePetInfo.nElement || pBattlePetInfo.nEquipBattle == equipIndex)
			{   // 배틀 펫 슬롯이 다른 속성이거나 같은 슬롯인 경우 다음 검증
				continue;
			}

			// 중복 펫인 경우 장착 불가
			if (pBattlePetInfo.Code == pPetInfo.Code)
			{
				// A same-element pet with the same code blocks equipping at once, with an alert.
				BasePopup pPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
				pPopup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_124_DESC", true));
				return false;
			}

			// Example: three other fire pets in other slots give a count of 3, so a fourth fire
			// pet is refused.
			sameElemCount += 1;
		}

		// 3개 이상 같으면 장착 불가
		if (sameElemCount >= 3)
		{
			BasePopup pPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
			pPopup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_125_DESC", true));
			return false;
		}

		return true;
	}

	// 해당 아이템 갯수가 인벤토리가 비어있는지 확인한다.
	public bool CheckEmptyInven(int count)
	{
		// Example: LimitItem 40 with 38 held gives true for count 2 (38 >= 38) and false for count
		// 3.
		return (LimitItem - count) >= pItems.Count;
	}

	// 해당 펫 갯수가 인벤토리가 비어있는지 확인한다.
	public bool CheckEmptyPet(int count)
	{
		// Same check against LimitPet and the pet count.
		return (LimitPet - count) >= pPets.Count;
	}

	// 씨드가 충분한지 확인
	public bool CheckUseSeed(Int32 useSeed)
	{
		// Cost equal to the held seed passes; a larger cost shows the not-enough popup of kind 1.
		if (useSeed > CAccountInfo.Seed)
		{
			PopupCreate.Instance.CreateNotEnoughPopup(1);
			return false;
		}

		return true;
	}

	// 서버에서 온 씨드 적용 결과 반환
	public int SetApplySeed(Int32 nSeed)
	{
		// Takes the server's new total, not a delta; a negative total is ignored and returns 0.
		// Example: old 100, new 70 gives nResult 30, adds 30 to the seed-use mission and returns
		// -30.
		if (nSeed < 0)
		{
			return 0;
		}

		int nResult = CAccountInfo.Seed - nSeed;

		// Only a decrease counts toward the mission; the money display refreshes on any change.
		if (nResult > 0) Singleton<MissionManager>.Instance.AddMission(MissionManager.TYPE_USE_SEED, nResult);
		CAccountInfo.Seed = nSeed;
		if (nResult != 0) SystemManager.Instance.RefreshMoney();

		return -nResult;
	}

    // 골드가 층분한지 확인
    public bool CheckUseGold(Int32 useGold)
    {
        // 부활 지역('이동지역 부활 목표지역인지')  //LEFT ARG GOLD CHECK SKIP!
        int nQuestType = DataUtil.GetInfo(QuestManager.Instance.m_pCurMainQuest.nCode, (int)DataUtil.INFO_TYPE.QUEST_TYPE);

        // A positive quest type on the current main quest skips the gold check and returns true,
        // whatever the cost.
        if (nQuestType > 0) 
        {
            return true;        
        }

        // Cost equal to the held gold passes; a larger cost shows the not-enough popup of kind 0.
        if (useGold > pSlotInfo.nGold)
        {
			PopupCreate.Instance.CreateNotEnoughPopup(0);
			return false;
		}

        return true;
    }

    // 주어지는 골드가 최대보유량을 넘는지 체크..!
    public int Give_GoldCheck(int gold)
    {
        // Returns -1 when held gold plus gold would exceed MAX_GOLD_VALUE, else 1: 99,999,000 held
        // plus 1,000 gives 100,000,000, so -1.
        gold = gold + pSlotInfo.nGold;

        if( gold > MAX_GOLD_VALUE ) return -1;
        // 0 or 1 allow normal Play..
        return 1;
    }

    public int GetCurrentGold()
    {
        return pSlotInfo.nGold;
    }

	// 서버에서 온 골드 적용 결과 반환
	public int SetApplyGold(Int32 nGold)
	{
		if (nGold < 0)
		{
			return 0;
		}

		// Same flow as SetApplySeed on the slot's gold: a drop from 500 to 200 adds 300 to the
		// gold-use mission and returns -300.
		int nResult = pSlotInfo.nGold - nGold;

		if (nResult > 0) Singleton<MissionManager>.Instance.AddMission(MissionManager.TYPE_USE_GOLD, nResult);
		pSlotInfo.nGold = nGold;
		if (nResult != 0) SystemManager.Instance.RefreshMoney();

		return -nResult;
	}

	// 에메랄드가 충분한지 확인
	public bool CheckUseEmerald(Int32 useEmerald)
	{
        // Cost equal to the held emerald passes; a larger cost shows the not-enough popup of kind
        // 2 with the UI_TEXT_243 text.
        if (useEmerald > pSlotInfo.nEmerald)
        {
			PopupCreate.Instance.CreateNotEnoughPopup(2, 0, Lean.LeanLocalization.GetText("UI_TEXT_243", true));
			return false;
		}

		return true;
	}

	// 서버에서 온 에메랄드 적용 결과 반환
	public int SetApplyEmerald(Int32 nEmerald)
	{
		if (nEmerald < 0)
		{
			return 0;
		}

		// Unlike seed and gold, no mission progress is recorded; only the total and the money
		// display change.
		int nResult = pSlotInfo.nEmerald - nEmerald;

		pSlotInfo.nEmerald = nEmerald;
		if (nResult != 0) SystemManager.Instance.RefreshMoney();

		return -nResult;
	}

	// 해당 코드 아이템 번들 반환
	public Int32 GetBundle(Int32 nCode)
	{
		// Reads the function item bundle under -nCode; 0 when the code isn't held.
		CItem pItem = GetItem(-nCode);
		if (pItem == null)
		{
			return 0;
		}

		return pItem.prBundle.GetValue();
	}

	// 슬롯 확장 도전과제 가능 여부
	public Boolean SlotExpand_Check()
	{		
		// Fails with an alert once LoginManager's MaxSlot is 5 or more.
		if (Singleton<LoginManager>.Instance.MaxSlot >= 5)
		{
			BasePopup pPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
			pPopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_140_TITLE", true));
			pPopup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_140_DESC", true));
			return false;
		}

		return true;
	}

	// 아이템 인벤 확장
	public void ExpandItemInven(CExpandItemInfo info)
	{		
		// Refuses with the max-expansion alert if the new limit would pass MAX_ITEM_COUNT, e.g.
		// 480 + 40 > 500. The limit isn't changed here; only the request is sent.
		if ((LimitItem + info.nBundle) > MAX_ITEM_COUNT)
		{
			NotExpandInven();
			return;
		}

		// 씨드가 충분한지 확인
		if (CheckUseSeed(info.nCost))
		{
			// Confirmation shows cost and bundle size; only result 0 sends the request.
			BasePopup pDelPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
			pDelPopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_58_TITLE", true));
            pDelPopup.SetDescription(string.Format(Lean.LeanLocalization.GetText("DT_POPUP_58_DESC0", true), info.nCost, info.nBundle));

			pDelPopup.AddListener(((int result) =>
			{   // 확인
				if (result == 0)
				{   // 인벤 확장 프로토콜
					ExpandProtocol pProtocol = (ExpandProtocol)ProtocolFactory.Create(server.ProtocolGameServer.EXPAND_INVEN);
					// ExpandType 1 targets the item inventory; ExpandPetInven sends 2.
					pProtocol.ExpandType	= 1;
					pProtocol.ExpandIndex	= info.nIndex;
					pProtocol.SetListener(delegate()
					{
						// The view refreshes only on a zero Result.
						if (pProtocol.Result == 0)
						{
							Singleton<SceneController>.Instance.RefreshView();
						}
					});
					Singleton<GameNetwork>.Instance.SendProtocol(pProtocol);
				}
			}));
		}
	}

	// 펫 인벤 확장
	public void ExpandPetInven(CExpandItemInfo info)
	{		
		// Same flow against LimitPet and MAX_PET_COUNT, sending ExpandType 2.
		if ((LimitPet + info.nBundle) > MAX_PET_COUNT)
		{
			NotExpandInven();
			return;
		}

		// 씨드가 충분한지 확인
		if (CheckUseSeed(info.nCost))
		{
			BasePopup pDelPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
			pDelPopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_58_TITLE", true));
			pDelPopup.SetDescription(string.Format(Lean.LeanLocalization.GetText("DT_POPUP_58_DESC1", true), info.nCost, info.nBundle));

			pDelPopup.AddListener(((int result) =>
			{   // 확인
				if (result == 0)
				{   // 펫 인벤 확장 프로토콜
					ExpandProtocol pProtocol = (ExpandProtocol)ProtocolFactory.Create(server.ProtocolGameServer.EXPAND_INVEN);
					pProtocol.ExpandType	= 2;
					pProtocol.ExpandIndex	= info.nIndex;
					pProtocol.SetListener(delegate()
					{
						// Unlike the item version, refreshes whatever Result is.
						Singleton<SceneController>.Instance.RefreshView();
					});
					Singleton<GameNetwork>.Instance.SendProtocol(pProtocol);
				}
			}));
		}
	}

	// 인벤토리 확장 최대치
	public void NotExpandInven()
	{
		// Alert shown when an expansion would pass the inventory maximum.
		BasePopup pPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
		pPopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_29_TITLE", true));
		pPopup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_29_DESC", true));
	}

	// 인벤토리 공간 부족
	public void NotEnoughInven()
	{

	}

	// 펫 인벤토리 공간 부족
	public void NotEnoughPet()
	{

	}

	//////////////////////////////////////////////////////////////////////////

	// 에피소드 먹이 목록 반환
	public Dictionary<Int32, CItem>.Enumerator GetFoods()
	{
		return pPetFoods.GetEnumerator();
	}

	// 먹이 반환
	public CItem GetFood(int code)
	{
		// Foods are keyed by plain code, not -code; non-food categories and codes not held both
		// return null.
		Int32 category = Util.GetCategory(code);
		if (category != (Int32)ITEM_CATEGORY.PET_FOOD)
		{
			return null;
		}

		if (!pPetFoods.ContainsKey(code))
		{
			return null;
		}

		return pPetFoods[code];
	}

	// 먹이 코드 목록 반환
	public List<Int32> GetFoodKeys()
	{
		return new List<Int32>(pPetFoods.Keys);
	}

	// 먹이 소지 갯수 반환
	public Int32 GetFoodCount()
	{
		return pPetFoods.Count;
	}

	// 먹이 추가
	public CItem AddFood(Int32 code, Int32 count)
	{
		// Non-food codes return null. Creates the entry on first use, then adds count through
		// prBundle.AddValue; no limit applies and a total at or below zero isn't removed here.
		Int32 category = Util.GetCategory(code);
		if (category != (Int32)ITEM_CATEGORY.PET_FOOD)
		{
			return null;
		}

		CItem pItem;
		if (!pPetFoods.ContainsKey(code))
		{
			pItem = GetNewItem();
			pItem.nCode = code;
			pPetFoods.Add(pItem.nCode, pItem);
		}
		else
		{
			pItem = pPetFoods[code];
		}

		pItem.prBundle.AddValue(count);
		return pItem;
	}

	// 먹이 삭제
	public Boolean SubtractFood(Int32 code, Int32 count)
	{
		// True only when the food ran out and was removed: 3 held minus 3 returns true, minus 1
		// leaves 2 and returns false; codes not held return false.
		Boolean result = false;
		CItem pItem = GetFood(code);

		if (pItem != null)
		{
			Int32 value = pItem.prBundle.GetValue();
			value -= count;

			if (value <= 0)
			{
				pPetFoods.Remove(code);
				result = true;
			}
			else
			{
				pItem.prBundle.SetValue(value);
			}
		}

		return result;
	}

	//===================================================================
	/// <summary>
	/// 서버에서 온 아이템 정보를 내 인벤토리에 넣는다.
	/// </summary>
	/// <param name="items"></param>
	public void ConvertFromServer(Dictionary<long, server.EquipItem> items)
	{
		// Existing entries aren't cleared, so a repeated id makes Add throw, and items past
		// LimitItem are dropped; LimitItem must be set before loading.
		foreach (KeyValuePair<long, server.EquipItem> kvp in items)
		{
			CItem pItem = GetNewItem();
			pItem.ConvertFromServer(kvp.Value);
			AddItem(pItem, false);
		}
	}

	public void ConvertFromServer(Dictionary<long, server.FuncItem> items)
	{
		foreach (KeyValuePair<long, server.FuncItem> kvp in items)
		{
			// Goes through AddFuncItem, so counts add to any bundle already held.
			AddFuncItem(kvp.Value.Code, kvp.Value.cnt);
		}
	}

	public void ConvertFromServer(Dictionary<long, server.PetItem> pets)
	{
		// Pets past LimitPet are dropped, and no collection entries are added.
		foreach (KeyValuePair<long, server.PetItem> kvp in pets)
		{
			CPetInfo pPetInfo = GetNewPet();
			pPetInfo.ConvertFromServer(kvp.Value);
			AddPet(pPetInfo, false);
		}
	}

	public void ConvertFromServer(Dictionary<long, server.PetFood> foods)
	{
		// Foods are replaced wholesale. Only the converted code and count carry over, since
		// AddFood builds its own entry; counts at or below zero are skipped.
		pPetFoods.Clear();
		foreach(KeyValuePair<long, server.PetFood> kvp in foods)
		{
			CItem item = GetNewItem();
			item.ConvertFromServer(kvp.Value);
			item.nDBID = -item.nCode;

			// 생성된 코드가 0의 경우(등록된 먹이가 없을 경우 홍두깨로 들어옴) ... 예외처리
			if(item.prBundle.GetValue() <= 0)
				continue;

			AddFood(item.nCode, item.prBundle.GetValue());
		}
	}

    public void ConvertEquipItems(Dictionary<int, server.CharEquipItem> items)
    {
        foreach (KeyValuePair<int, server.CharEquipItem> kvp in items)
        {
            // Items must already be loaded, since EquipItem ignores ids not in pItems.
            EquipItem(kvp.Value.ItemIdx);
        }       
    }

    public void ConvertCombatPets(Dictionary<int, server.CharEquipPet> pets)
    {
        foreach (KeyValuePair<int, server.CharEquipPet> kvp in pets)
        {
            // Combat slots are type 0 with load true, passed on to SetPetBonus; pets must be
            // loaded first.
            EquipPet(kvp.Value.PetIdx, kvp.Value.SlotNo,0, true);
        }
    }

    public void ConvertBattlePets(Dictionary<int, server.CharEquipPet> pets)
    {
        foreach (KeyValuePair<int, server.CharEquipPet> kvp in pets)
        {
            // Battle slots are type 1 and keep load at its default.
            EquipPet(kvp.Value.PetIdx, kvp.Value.SlotNo,1);
        }
    }

	//===================================================================
}
