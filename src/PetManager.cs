/*
 * Holds pet-wide constants and the player's pet helpers: resetting and copying CPetInfo records,
 * building the collection code list, sending equip and sell requests, computing stats, applying
 * experience, summing equip bonuses and loading sprites. Initialize must run before any method
 * that uses the cached inventory, such as SetPetBonus or LotteryGiveMsg, because those references
 * stay null until then. Server requests all follow one pattern: create the protocol, fill it,
 * register a listener that refreshes the view, then send.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class PetManager
{
	public const int MAX_PET_CLASS_COUNT = 6;
	public const int MAX_PET_SKILL_COUNT = 3;

	public const int PET_CLASS_NORMAL = 0;
	public const int PET_CLASS_MAGIC = 1;
	public const int PET_CLASS_RARE = 2;
	public const int PET_CLASS_HERO = 3;
	public const int PET_CLASS_LEGEND = 4;
	public const int PET_CLASS_GOD = 5;

	public const int KIND_NORMAL = 0;
	public const int KIND_BOSS = 1;
	public const int KIND_SPECIAL = 2;
	public const int KIND_WING = 3;
	public const int KIND_EVENT = 4;

	public const int MAX_PET_ELEMENTS_COUNT = 8;
	public const int MAX_PET_LEVEL = 10;

	/// <summary>
	/// Parallel arrays: the entry at each index of AbilityNo belongs to the MonsterData offset at
	/// the same index of AbilityOffset.
	/// </summary>
	static public readonly int[] AbilityOffset = new int[4] { MonsterData.HP, MonsterData.ATTACK_PHYSIC, MonsterData.DEFENSE_PHYSIC, MonsterData.DEFENSE_MAGIC };
	static public readonly int[] AbilityNo = new int[4] { 0, 3, 11, 7 };

	public const int PET_ENCHANT_VALUE = 10;			// 펫강화단계 - 1단계 상승에 필요한 속성치
	/// <summary>
	/// Used as a percentage in Get_PetInfo_Total, so each class step multiplies the class factor by
	/// 2.3.
	/// </summary>
	public const int PET_CLASS_VALUE = 230;			// 펫의 등급 - 등급상승에 따라 재계산할 계수 :클래스 단계 1단계 상승 시 합산치계수 2.30배.
	/// <summary>
	/// Added as percentage points per transcend level rather than compounded.
	/// </summary>
	public const int PET_TRANS_VALUE = 30;		// 초월상승 - 초월+ 1씩 상승할때마다 합산치 계수 1.30배

	/// <summary>
	/// Eight text keys, the same count as MAX_PET_ELEMENTS_COUNT.
	/// </summary>
	public static readonly string[] LABELS_PET_ELEMENT = new string[]{
		"UI_TEXT_836"
		,"UI_TEXT_837"
		,"UI_TEXT_838"
		,"UI_TEXT_839"
		,"UI_TEXT_840"
		,"UI_TEXT_841"
		,"UI_TEXT_842"
		,"UI_TEXT_843"
	};

	public string[] pElementsInfo;
	public string[] pAbilityInfo;
	private static PetManager _instance;
	private Inventory cInventory;
	private Util cUtil;
	private Monster cMonster;
	private ForceSprite cSprite;

	public CPetInfo m_pSummonPetInfo = new CPetInfo();	// 소환된 펫	(OnHeroObjSummon)
	public CPetCollection m_pCollection = new CPetCollection();
	public CPetBonus m_pPetBonus = new CPetBonus();


	public PetManager()
	{
	}

	public static PetManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new PetManager();
			}
			return _instance;
		}
	}



	/// <summary>
	/// Caches the other singletons and fills the collection codes; calling it again rebuilds the
	/// codes array.
	/// </summary>
	public void Initialize()
	{
		cInventory = Inventory.Instance;
		cUtil = Util.Instance;
		cMonster = Monster.Instance;
		cSprite = ForceSprite.Instance;

		SetCollectionInfo();
	}

	/// <summary>
	/// Resets a record to a fresh level 1 pet with -1 in both equip fields; bNew is left unchanged.
	/// </summary>
	public void PetInfo_Init(CPetInfo pPetInfo)
	{
		pPetInfo.nDBID = 0;
		pPetInfo.Code = 0;
		pPetInfo.prLevel.SetValue(1);
		pPetInfo.prCurExp.SetValue(0);
		pPetInfo.prClass.SetValue(0);
		pPetInfo.prEnchant.SetValue(0);
		pPetInfo.prTranscend.SetValue(0);
		pPetInfo.nEnchantExp = 0;
		pPetInfo.bSend = true;
		pPetInfo.nEquipCombat = -1;
		pPetInfo.nEquipBattle = -1;
	}

	public void SetCollectionInfo()
	{
		int nPetCount = DataUtil.GetCount(DataUtil.PET, DataUtil.PET_KIND_CATCH);
		int nCode, nIndex = 0;

		// The array is sized from the table count, and nIndex advances in step with i, so every
		// slot is filled in table order.
		m_pCollection.nCodes = new int[nPetCount];
		for (int i = 0; i < nPetCount; ++i)
		{
			nCode = Util.GetCode(DataUtil.PET, DataUtil.PET_KIND_CATCH, i);
			m_pCollection.nCodes[nIndex++] = nCode;

		}
	}

	/// <summary>
	/// Copies values field by field through SetValue, so the two records keep separate property
	/// objects.
	/// </summary>
	public void SetPetInfo(CPetInfo pPetInfo, CPetInfo pPetInfo2)
	{
		pPetInfo.nDBID = pPetInfo2.nDBID;
		pPetInfo.bNew = pPetInfo2.bNew;
		pPetInfo.Code = pPetInfo2.Code;
		pPetInfo.prLevel.SetValue(pPetInfo2.prLevel.GetValue());
		pPetInfo.prCurExp.SetValue(pPetInfo2.prCurExp.GetValue());
		pPetInfo.prClass.SetValue(pPetInfo2.prClass.GetValue());
		pPetInfo.prEnchant.SetValue(pPetInfo2.prEnchant.GetValue());
		pPetInfo.prTranscend.SetValue(pPetInfo2.prTranscend.GetValue());
		pPetInfo.nEnchantExp = pPetInfo2.nEnchantExp;
		pPetInfo.nEquipBattle = pPetInfo2.nEquipBattle;
		pPetInfo.nEquipCombat = pPetInfo2.nEquipCombat;
		pPetInfo.bSend = pPetInfo2.bSend;
	}

	/// <summary>
	/// Sets up a newly obtained pet at level 1 with the given class; unlike PetInfo_Init, this
	/// leaves the equip slots untouched.
	/// </summary>
	public void SetPetInfo(CPetInfo pPetInfo, long nPetDBID, int nCode, int nClass)
	{
		pPetInfo.nDBID = nPetDBID;
		pPetInfo.Code = nCode;;
		pPetInfo.prLevel.SetValue(1);
		pPetInfo.prCurExp.SetValue(0);
		pPetInfo.prClass.SetValue(nClass);
		pPetInfo.prEnchant.SetValue(0);
		pPetInfo.prTranscend.SetValue(0);
		pPetInfo.nEnchantExp = 0;
		pPetInfo.bSend = true;
		pPetInfo.bNew = false;
	}

	///////////////////////////////////////////

	#region 장착

	//펫 장착.
	public void EquipCombatPet(CPetInfo pPetInfo, int equipIndex)
	{
		if (pPetInfo == null) return;
		// Skips the request when the pet already sits in that slot. The local equip fields are not
		// changed here, and the listener refreshes the view whatever the result.
		if (pPetInfo.nEquipCombat == equipIndex) return;

		EquipPetProtocol cNetSend = (EquipPetProtocol)ProtocolFactory.Create(server.ProtocolGameServer.PET_EQUIP);
		cNetSend.Type = EquipPetProtocol.TYPE_COMBAT;
		cNetSend.DBID = pPetInfo.nDBID;
		cNetSend.Slot = equipIndex;
		cNetSend.SetListener(() =>
		{
			SceneController.Instance.RefreshView();
		});
		GameNetwork.Instance.SendProtocol(cNetSend);
	}

	public void ReleaseCombatPet(CPetInfo pPetInfo)
	{
		if (pPetInfo == null) return;
		if (pPetInfo.nEquipCombat < 0) return;

		EquipPetProtocol cNetSend = (EquipPetProtocol)ProtocolFactory.Create(server.ProtocolGameServer.PET_EQUIP);
		cNetSend.Type = EquipPetProtocol.TYPE_COMBAT;
		cNetSend.DBID = pPetInfo.nDBID;
		// Slot -1 is the release value, matching the -1 PetInfo_Init stores for an unequipped pet.
		cNetSend.Slot = -1;
		cNetSend.SetListener(() =>
		{
			SceneController.Instance.RefreshView();
		});
		GameNetwork.Instance.SendProtocol(cNetSend);
	}

	#endregion


	#region 판매

	// 펫판매 
	public void SellPet(CPetInfo pet)
	{
		if (pet == null) return;
		SellProtocol cNetSend = (SellProtocol)ProtocolFactory.Create(server.ProtocolGameServer.SELL_ITEM);
		cNetSend.Code = pet.Code;
		cNetSend.Count = 1;
		cNetSend.DBID = pet.nDBID;
		cNetSend.SetListener(() =>
		{
			SceneController.Instance.RefreshView();
		});
		GameNetwork.Instance.SendProtocol(cNetSend);
	}

	public void SellPets(List<long> pets)
	{
		if (pets == null || pets.Count == 0) return;

		MultiSellProtocol cNetSend = (MultiSellProtocol)ProtocolFactory.Create(server.ProtocolGameServer.MULTI_SELL);
		cNetSend.Type = MultiSellProtocol.TYPE_PET;
		// The caller's list is handed to the protocol as is.
		cNetSend.DBIDs = pets;
		cNetSend.SetListener(() =>
		{
			SceneController.Instance.RefreshView();
		});
		GameNetwork.Instance.SendProtocol(cNetSend);
	}

	#endregion
	#region 펫능력치 계산

	// 펫 상세정보에서 펫정보 합산 계산 - 아이템과 동일
	public int Get_PetInfo_Total(CPetInfo pPetInfo, int nOffset)
	{
		int nValue = DataUtil.GetInfo(pPetInfo.Code, nOffset);

		// 펫 등급에 의한 계수 계산
		int nValue2 = 100;
		// Each enchant step adds 10 percentage points.
		int nCount2 = pPetInfo.prEnchant.GetValue() * 10;
		int nCount3 = pPetInfo.prTranscend.GetValue() * PetManager.PET_TRANS_VALUE;
		int nCount = pPetInfo.prClass.GetValue();
		int nLevel = pPetInfo.prLevel.GetValue();

		// The class factor starts at 100 for class 0 and compounds 230 percent per step in integer
		// math, e.g. class 2 gives 230, then 230*230/100 = 529.
		for (int i = 0; i < nCount; ++i)
		{
			if (nValue2 == 100)
				nValue2 = PetManager.PET_CLASS_VALUE;
			else
				nValue2 = (nValue2 * PetManager.PET_CLASS_VALUE) / 100;
		}

		// Worked case: base 1000, class 2, enchant 3, transcend 1, level 5 gives
		// 1000*529*100/10000 = 5290, then 5290*(100+30+30+5)/100 = 8728. Each division truncates.
		nValue = (((nValue * nValue2 * 100) / 10000));
		nValue = (nValue * (100 + nCount2 + nCount3 + nLevel)) / 100;
		return nValue;
	}
	#endregion


	#region 펫레벨업

	/// <summary>
	/// Experience needed to leave the given level, from the PET_LEVEL table.
	/// </summary>
	public static int LevelUpExp(int level)
	{
		return DataUtil.GetInfo(DataUtil.PET_LEVEL, 1, level, DataOffset.EXP_VALUE);
	}

	// 펫에 경험치 부여 - 업데이트도 해줌...
	public void Give_AddExp(CPetInfo pet, int exp)
	{
		if (pet == null) return;

		int nLevel = pet.prLevel.GetValue();

		// 이미 펫 최대레벨이다.
		if (nLevel >= MAX_PET_LEVEL)
			return;

		Give_Exp(pet, exp);
	}

	// 펫 소모한 유물에서 경험치량을 받아옴.
	void Give_Exp(CPetInfo pet, int exp)
	{
		// A gain of zero or less changes nothing.
		if (exp <= 0) return;

		int nLevel = pet.prLevel.GetValue();

		// 이미 펫 최대레벨이다.
		if (nLevel >= MAX_PET_LEVEL)
		{
			pet.prCurExp.SetValue(0);
			return;
		}

		int nExp = pet.prCurExp.GetValue();
		int nBaseExp = LevelUpExp(nLevel);

		nExp += exp;
		// Overflow carries into the next level by recursion. A level 3 pet at 40 of 100 gaining
		// 150 reaches level 4, and the 90 left over is tested against level 4's requirement. On
		// reaching MAX_PET_LEVEL the remainder is dropped and current exp is set to 0.
		if (nExp >= nBaseExp)
		{
			exp = nExp - nBaseExp;
			pet.prLevel.SetValue(nLevel + 1);
			pet.prCurExp.SetValue(0);
			Give_Exp(pet, exp);
		}
		else
		{
			pet.prCurExp.SetValue(nExp);
		}
	}

	#endregion


	/// <summary>
	/// Rebuilds the bonus from scratch over every equip slot, skipping empty ones. bFirst
	/// suppresses the score-increase notification.
	/// </summary>
	public void SetPetBonus(bool bFirst)
	{
		m_pPetBonus.Initialize();
		for (int i = 0; i < Inventory.MAX_EQUIP_PET_SLOT; ++i)
		{
			CPetInfo petInfo = cInventory.GetNormalEquipPet(i);
			if (petInfo == null)
				continue;
			m_pPetBonus.CalculateBonus(petInfo);
		}

		// 이전 스코어보다 높으면 알림으로 보낸다.
		if (!bFirst && GetPetScore() > GetPetOldScore())
			NotificationManager.ChangeStatus(NotificationManager.TYPE_PET_BONUS, true);
	}

	public int GetPetBonus() { return m_pPetBonus.GetBonusValue(); }				// 펫 옵션
	public int GetPetOldScore() { return m_pPetBonus.GetPetOldScore(); }			// 펫 옵션점수
	public int GetPetScore() { return m_pPetBonus.GetPetScore(); }					// 펫 옵션점수
	public int GetPetGrade() { return m_pPetBonus.GetPetGrade(); }					// 펫 옵션등급


	#region 펫 스프라이트 처리

	// 펫 로딩
	public void Pet_Load(CPetObj pPet, int nCode)
	{
		// Loading is skipped when the code is unchanged; otherwise the frame info is reset for the
		// new sprite.
		if (pPet.nCode == nCode) return;

		PetSpriteLoad(pPet.pSpr, nCode);

		pPet.nCode = nCode;
		Util.FrameInfo_Init(pPet.pFrameInfo);
	}

	//펫 스프라이트 로딩
	public void PetSpriteLoad(CSprite pSprite, int nCode)
	{
		// The pet code maps to a monster code, whose sprite and image numbers are zero-padded to
		// three digits, e.g. 7 becomes "msd_z_007" and "z_007". The previous texture is released
		// before loading.
		int nMonsterCode = DataUtil.GetInfo(nCode, PetData.MONSTER);
		CMonSprInfo pInfo = Monster.GetMonsterSpriteNo(nMonsterCode);

		TextureLoader.Release(pSprite.pImg[0]);
		SpriteLoader.LoadSprite(pSprite, 
			AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.MONSTER), string.Format("msd_z_{0:D3}", pInfo.nSprNo), 
			string.Format("z_{0:D3}", pInfo.nImgNo));
	}

	#endregion

	public void LotteryGiveMsg(CPetInfo pPetInfo)
	{
	}

	/// <summary>
	/// Looks the pet up in the inventory by id and passes it to the other overload.
	/// </summary>
	public void LotteryGiveMsg(long dbid)
	{
		LotteryGiveMsg(cInventory.GetPet(dbid));
	}


	#region 펫 디테일 제목 문자열
	/// <summary>
	/// Enchant takes priority: a pet with enchant 3 shows "+3" before its name even if transcended.
	/// The transcend format is used only at enchant 0, so its first argument is then always 0.
	/// </summary>
	public static string ConvertDetailTitle(CPetInfo pet)
	{
		int enchant = pet.prEnchant.GetValue();
		int trans = pet.prTranscend.GetValue();
		string name = DataUtil.GetText(pet.nMonsterCode, MonsterData.NAME_TEXT);
		if (enchant > 0)
		{
			return string.Format("+{0} {1}", enchant, name);
		}
		else if (trans > 0)
		{
			return string.Format(Lean.LeanLocalization.GetText("FM_DETAIL_TITLE_TRANS"), enchant, name, trans);
		}
		return name;
	}
	#endregion


}
//end class PetManager
