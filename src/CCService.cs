/*
 * Holds client-side game state and parses or converts it from network messages and server structs.
 * COtherCharInfo.Parse reads another player's data from a Lidgren message in a fixed field order.
 * The ConvertFromServer methods copy server structs into local objects and keep most counters in
 * Protect values through SetValue and GetValue. Several of them also touch shared singletons:
 * GameGlobal.m_pSlotInfo, Inventory.Instance, NotificationManager and ShopManager. The shop and
 * item structs fill themselves from DataUtil table columns chosen by a code from Util.GetCode. The
 * battle, hero, monster, pet, map and NPC classes are field bags whose constructors pre-fill their
 * fixed-size arrays.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Filled only by Parse; every collection and array stays null until Parse runs.
/// </summary>
public class COtherCharInfo
{//정보보기 6번 패킷	= 캐릭터의 장비,펫,펫장비,투자스탯을 알기위해서.
	public long DBID { get; set; }//플레이어의 DBID
	public string Name { get; set; }//플레이어의 닉네임
	public int Class { get; set; }//플레이어의 Class
	public int Level { get; set; }//플레이어의 Level

	public int[] InvestStats = null;//투자 스탯 5종
	public int[] Elxs = null;//영약 스탯 5종

	public server.HotKey HotKey = null;//핫키

	public List<server.EquipItem> Equips = null;//갑주 리스트 구조체

	public List<server.CharEquipPet> EquipPets = null;//캐릭터 펫 구조체

	public List<server.PetItem> Pets = null;//펫 리스트 구조체

	public server.SkillInfo pSkillInfo = null;//플레이어 스킬

	/// <summary>
	/// Reads fields in exactly the order the sender wrote them; nothing in the message marks field
	/// boundaries, so reordering, adding or dropping a read shifts every later value.
	/// ReadAllProperties fills the public properties of the given object from the stream, so the
	/// server types' property layout must match the sender too. Equips and Pets stay null when
	/// their count is zero or less, while EquipPets is always a list (empty on zero), so callers
	/// must null-check the first two.
	/// </summary>
	public void Parse(Lidgren.Network.NetIncomingMessage msg)
	{
		this.DBID = msg.ReadInt64();//8바이트
		this.Name = msg.ReadString();
		// Level is read before Class, the reverse of the property declaration order; the wire
		// order is what counts.
		this.Level = msg.ReadInt32();
		this.Class = msg.ReadInt32();

		// Five ints per array, 20 bytes each, for the same five stats that CSlotInfo indexes as
		// STR, DEX, INT, VIT, LUK.
		this.InvestStats = new int[5];

		for(int i = 0; i < 5; i++)
		{
			this.InvestStats[i] = msg.ReadInt32();
		}

		this.Elxs = new int[5];

		for(int i = 0; i < 5; i++)
		{
			this.Elxs[i] = msg.ReadInt32();
		}

		this.HotKey = new server.HotKey();

		msg.ReadAllProperties(this.HotKey);

		// Each list is preceded by an int count; the same local is reused for all three lists.
		int count = msg.ReadInt32();
		
		if(count > 0)
		{
			this.Equips = new List<server.EquipItem>(count);

			for(int i = 0; i < count; i++)
			{
				var equipInfo = new server.EquipItem();

				msg.ReadAllProperties(equipInfo);
                this.Equips.Add(equipInfo);
			}
		}

		count = msg.ReadInt32();

		this.EquipPets = new List<server.CharEquipPet>(count);

		for(int i = 0; i < count; i++)
		{
			var equipPetInfo = new server.CharEquipPet();

			msg.ReadAllProperties(equipPetInfo);
            this.EquipPets.Add(equipPetInfo);
		}

		count = msg.ReadInt32();

		if(count > 0)
		{
			this.Pets = new List<server.PetItem>(count);

			for(int i = 0; i < count; i++)
			{
				var petInfo = new server.PetItem();

				msg.ReadAllProperties(petInfo);
				this.Pets.Add(petInfo);
			}
		}

		this.pSkillInfo = new server.SkillInfo();

		msg.ReadAllProperties(this.pSkillInfo);
	}
}
 
/// <summary>
/// Identifies an owner by a type and an index, the same pair that CMerceObj carries as nOwnerType
/// and nOwnerIndex.
/// </summary>
public class COwnerInfo
{
	public int nOwnerType;
	public int nOwnerIndex;
}

public class CPostInfo
{//우편함 ui 아이템 하나하나씩
	public long ID;//우편 아이템 번호
	public string Name;
	public int Class;//종족
	public int Level;//레벨
	public int PostCode;//이미지 번호
	public int ItemCode;//아템코드
	public int Bundle;//수량
	public string RemainTime;//우편 남은 시간

	/// <summary>
	/// Only the item fields come from the server post; Name, Class and Level are copied from the
	/// local player's slot in GameGlobal.m_pSlotInfo, so that slot must be set first, or the access
	/// throws a NullReferenceException.
	/// </summary>
	public void ConvertFromServer(server.PostInfo info)
	{
		this.ID = info.Idx;
		// PostCode takes the server's Title field, which the field comment treats as an image
		// number.
		this.PostCode = info.Title;
        this.ItemCode = info.Code;
        this.Bundle = info.Cnt;
        // RemainTime is stored as the display string that Util.ConvertPostTime builds from
        // ItemEnd.
        this.RemainTime = Util.ConvertPostTime(info.ItemEnd);

		CSlotInfo slotInfo = GameGlobal.m_pSlotInfo;
		this.Name = slotInfo.pName;
		this.Class = slotInfo.nClass;
		this.Level = slotInfo.prLevel.GetValue();
    }
}
 
public class CQuestInfo
{//퀘스트 체크변수 

	public int nCode;//퀘스트 고유코드
	public Protect prCount = new Protect(0);//해당퀘스트 사냥수
	public int nState;//진행중, 완료
	public int nNew;
	public string name;//퀘스트이름
	public int nTutorial;

	public string[] desc = new string[2];

	/// <summary>
	/// prCount starts at 0 here whatever count is passed; only ConvertFromServer sets a real hunt
	/// count.
	/// </summary>
	public CQuestInfo(int code = 0, int state = 0, int count = 0, int nnew = 0, int tutorial = 0)
	{
		nCode = code;//퀘스트 코드 = id
		nState = state;
		prCount.SetValue(0);//퀘스트 진행 수
		nNew = nnew;
		nTutorial = tutorial;
	}

	/// <summary>
	/// Updates only the code and the count; nState, nNew, name, nTutorial and desc keep their
	/// current values.
	/// </summary>
	public void ConvertFromServer(server.QuestInfo info)
	{
		this.nCode = info.Quest;
		this.prCount.SetValue(info.Count);
    }
}
 
/// <summary>
/// IsRayCast true means no position is held; CopyTo stores a position and clears the flag, and
/// Initialize returns to the constructed state.
/// </summary>
public class CRayCastInfo
{
	public bool IsRayCast
	{
		get;
		private set;
	}

	public UnityEngine.Vector2 Position
	{
		get;
		private set;
	}

    public CRayCastInfo()
	{
		this.IsRayCast = true;
		this.Position = new UnityEngine.Vector2(0f, 0f);
	}

	public void Initialize()
	{
		this.IsRayCast = true;
		this.Position = new UnityEngine.Vector2(0f, 0f);
	}

	/// <summary>
	/// Copies pos into this object (not out of it) and marks it as holding a position by setting
	/// IsRayCast to false.
	/// </summary>
	public void CopyTo(UnityEngine.Vector2 pos)
	{
		this.IsRayCast = false;
		this.Position = new UnityEngine.Vector2(pos.x, pos.y);
	}
}
 
public class CResultsItem
{
	public long nDBID;
	public string pName;  //캐릭이름
	public int nClass;
	public int nLevel;
	public int nScore; 
	public int nRankGrade;
	public bool IsWin;
}
 
public class CSetItemInfo
{//세트장비에 관한것
	public int nEffect;
	public int nLevel;
	public int nClass;
	public int nSetOpt1;
	public int nSetOpt2;
	public int nSetCount;
}
 
public class CBuffInfo
{
	public int nCode; //버프 고유코드
	public int nValue;
	public int nRemainTime; // 버프 남은시간

    public CBuffInfo()
	{
	}
}
 
/// <summary>
/// Init clears nCode and bLearn but leaves nInvest unchanged.
/// </summary>
public class CSkillInfo
{
	public int nCode;
	public bool bLearn; // 배운스킬 상태 
	public int nInvest; // 투자스킬 상태

	public void Init()
	{
		this.nCode = 0; 
		this.bLearn = false;
	}
}
 
/// <summary>
/// The local player's character record; CPostInfo reads its name, class and level through
/// GameGlobal.m_pSlotInfo.
/// </summary>
public class CSlotInfo
{//캐릭터 정보 
	public long ID; //캐릭터 고유코드 
	public string pName; // 캐릭터 닉네임 
	public int nClass; // 캐릭터 종족
	public Protect prLevel; //캐릭터 현재레벨 
	public Protect prCurExp; //캐릭터 현재 경험치량 
	public Protect prCurPure; //캐릭터 현재 잔화량
	public int nMaxPure;
	/// <summary>
	/// Five entries each, indexed 0 STR, 1 DEX, 2 INT, 3 VIT, 4 LUK as ConvertFromServer assigns
	/// them.
	/// </summary>
	public Protect[] prInvestStat; //한 스탯당 투자량
	public Protect[] prInvestElixir; //한 스탯당 영약 투자량
	public int nGold; // 게임머니
	public int nEmerald;
	public int nWeapon; //착용한 무기 무기아이템 코드
	public int nWing; // 착용한 날개 무기아이템 코드
	public int nAvatar; // 착용한 아바타 무기아이템 코드
	public int nNextMap; //다음맵
	public int nCurMap; //현재 내가 있는 맵
	public CPoint ptOutPos;
	public int nOutAngle;
	public int nSaveTown;
	public Protect prDifficulty; // 난이도
	public Protect prStatPoint; // 레벨업시 캐릭의 스탯포인트량
	public Protect prStatInit; // 스탯초기화 포인트량
	public int Attack;
	public int Def;
	public int MaxHP;
	public int MaxMP; 

	/// <summary>
	/// Allocates every Protect and both five-slot arrays so that ConvertFromServer can call
	/// SetValue on them without null checks; replacing any of them with null would make that method
	/// throw.
	/// </summary>
	public CSlotInfo(long charid)
	{
		this.ID = charid;
		this.pName = string.Empty;
		this.nClass = 0;
		this.prLevel = new Protect(0);
		this.prCurExp = new Protect(0);
		this.prCurPure = new Protect(0);
		this.nMaxPure = 0;
		this.prInvestStat = new Protect[5];
		this.prInvestElixir = new Protect[5];

		for(int i = 0; i < 5; i++)
		{
			this.prInvestStat[i] = new Protect(0);
			this.prInvestElixir[i] = new Protect(0);
		}

		this.nGold = 0;
		this.nEmerald = 0;
		this.nWeapon = 0;
		this.nWing = 0;
		this.nAvatar = 0;
		this.nNextMap = 0;
		this.ptOutPos = new CPoint();
		this.nOutAngle = 0;
		this.nSaveTown = 0;
		this.prDifficulty = new Protect(0);
		this.prStatPoint = new Protect(0);
		this.prStatInit = new Protect(0);
        this.Attack = 0;
        this.Def = 0;
        this.MaxHP = 0;
        this.MaxMP = 0;
    }

	/// <summary>
	/// Overwrites character fields from the server and, as side effects, sets the inventory item
	/// and pet limits on Inventory.Instance. nNextMap, nCurMap, ptOutPos and nOutAngle are not
	/// touched here.
	/// </summary>
	public void ConvertFromServer(server.CharInfo info)
	{
		this.ID = info.CharIdx;
		this.pName = info.CharName;
		this.nClass = info.Job;
		this.prLevel.SetValue(info.Lev);
		this.prCurExp.SetValue(info.Exp);
		this.prCurPure.SetValue(info.Pure);
		this.nMaxPure = info.MaxPure;

		// Inventory limits live on the shared Inventory singleton, not in this slot, so a
		// conversion affects inventory UI state immediately.
		Inventory.Instance.LimitItem = info.MaxInven;

		this.nGold = info.Money;
		this.nEmerald = info.Emerald;

		Inventory.Instance.LimitPet = info.MaxPetInven;

		this.nAvatar = info.Avata;
		this.nWeapon = info.Weapon;
		this.nWing = info.Wing;

		this.nSaveTown = info.Town;
		// The index order here fixes the meaning of each slot for every reader of prInvestStat and
		// prInvestElixir.
		this.prInvestStat[0].SetValue(info.STRInvest);
		this.prInvestStat[1].SetValue(info.DEXInvest);
		this.prInvestStat[2].SetValue(info.INTInvest);
		this.prInvestStat[3].SetValue(info.VITInvest);
		this.prInvestStat[4].SetValue(info.LUKInvest);
		this.prStatPoint.SetValue(info.StatPoint);

		this.prInvestElixir[0].SetValue(info.STRElxer);
		this.prInvestElixir[1].SetValue(info.DEXElxer);
		this.prInvestElixir[2].SetValue(info.INTElxer);
		this.prInvestElixir[3].SetValue(info.VITElxer);
		this.prInvestElixir[4].SetValue(info.LUKElxer);

		this.prStatInit.SetValue(info.StatInit);
		this.prDifficulty.SetValue(info.GameMode);


        this.Attack = info.Attack;
        this.Def = info.Def;
        this.MaxHP = info.HP;
        this.MaxMP = info.MP;

		// Raises status notification 0 when unspent stat points remain; this method only ever
		// passes true, so it never clears that notification, even when the points drop to 0.
		if(this.prStatPoint.GetValue() > 0)
		{
            NotificationManager.ChangeStatus(0, true);
        }
    }
}

/// <summary>
/// pBuyBlessing is null until ConvertFromServer runs.
/// </summary>
public class CBlessingInfo
{
	public Protect prCurBlessing;
	public List<int> pBuyBlessing;

	public CBlessingInfo()
	{
		this.prCurBlessing = new Protect(0);
	}

	public void ConvertFromServer(server.Blessing blessing)
	{
		prCurBlessing.SetValue(blessing.CurBlessing);
		pBuyBlessing = _GetBuyBlessing(blessing.BuyBlessing);
	}

	/// <summary>
	/// Expands one packed server int into three entries, where entry i is
	/// Util.GetMultiplyValue(value, i) for i from 0 to 2.
	/// </summary>
	private List<int> _GetBuyBlessing(int value)
	{
		List<int> list = new List<int>();

		for(int i = 0; i < 3; i++)
		{
			int multiplyValue = Util.GetMultiplyValue(value, i);
			list.Add(multiplyValue);
		}

		return list;
	}
}

public class CTileInfo
{
	public CImage pTileImg = new CImage();
	public CImage pTileImg2 = new CImage();

	public int nTileNo;
	public int[][] nTileAtt;
	public CPoint ptPos = new CPoint();
	public int nZoom;
	public int nMirror;
}

/// <summary>
/// The constructor allocates only the Protect fields; the three lists stay null until
/// ConvertFromServer runs, and nEventDungeonFree and nAncientFree are never set by it.
/// </summary>
public class CVipInfo
{
	public Protect prVipLevel;
	public Protect prTotalPayment;
	public Protect prFirstPayment;
	public Protect prMoveScroll;
	public int nSeedShop;
	public List<int> pBossDungeonFree;
	public List<int> pTimeDungeonFree;
	public int nEventDungeonFree;
	public int nAncientFree;
	public int nMaxPvpToken;
	public int nMaxPetBattleToken;
	public int nPvpTick;
	public int nPetBattleTick;
	public int nPresent;
	public Protect prSkillCoolTime;
	public bool bDailyReward;
	public int VipDisCount;
	public List<int> pPetIslandFree;

	public CVipInfo()
	{
		this.prVipLevel = new Protect(0);
		this.prTotalPayment = new Protect(0);
		this.prFirstPayment = new Protect(0);
		this.prMoveScroll = new Protect(0);
		this.prSkillCoolTime = new Protect(0);
    }

	/// <summary>
	/// Copies payment and VIP data and unpacks the packed free-entry counters into lists through
	/// Util.GetMultiplyValue.
	/// </summary>
	public void ConvertFromServer(server.PaymentInfo payment)
	{
		this.prVipLevel.SetValue(payment.VipLevel);
		this.prTotalPayment.SetValue(payment.TotalPayment);
		this.prFirstPayment.SetValue(payment.FirstPayment);
		this.prMoveScroll.SetValue(payment.MoveScroll);
		this.nPresent = payment.Present;
		this.nSeedShop = payment.SeedShop;
		// Yields 14 entries: indices 0 to 6 come from BossDungeonFree and 7 to 13 from
		// BossDungeonFree2.
		this.pBossDungeonFree = this._GetBossDungeonFree(payment.BossDungeonFree, payment.BossDungeonFree2);
		this.pTimeDungeonFree = this._GetTimeDungeonFree(payment.TimeDungeonFree);

		this.nMaxPvpToken = payment.MaxPvpToken;
		this.nMaxPetBattleToken = payment.MaxPetBattleToken;
		// Both ticks are scaled by 1800, so a server value of 2 becomes 3600; in the default
		// unchecked context, values above 1193046 wrap past int.MaxValue.
		this.nPvpTick = payment.PvpTick * 60 * 30;
		this.nPetBattleTick = payment.PetBattleTick * 60 * 30;

		this.prSkillCoolTime.SetValue(payment.SkillCoolTime);

		// Only exactly 1 counts as true; 0, 2 or any other value gives false.
		this.bDailyReward = payment.DailyReward == 1;
		this.VipDisCount = payment.VipDisCount;

		this.pPetIslandFree = this._GetPetIslandFree(payment.PetIslandFree);
    }

	/// <summary>
	/// Two passes of seven, in order, so callers index the second server field with an offset of 7.
	/// </summary>
	private List<int> _GetBossDungeonFree(int value, int value2)
	{
		List<int> list = new List<int>();

		for(int i = 0; i < 7; i++)
		{
			int multiplyValue = Util.GetMultiplyValue(value, i);
			list.Add(multiplyValue);
		}

		for (int i = 0; i < 7; i++)
		{
			int multiplyValue = Util.GetMultiplyValue(value2, i);
			list.Add(multiplyValue);
		}

		return list;
	}

	/// <summary>
	/// Three entries, where entry i is Util.GetMultiplyValue(value, i).
	/// </summary>
	private List<int> _GetTimeDungeonFree(int value)
	{
		List<int> list = new List<int>();

		for(int i = 0; i < 3; i++)
		{
			int multiplyValue = Util.GetMultiplyValue(value, i);
			list.Add(multiplyValue);
		}

		return list;
	}

	/// <summary>
	/// Same three-entry unpacking as the time dungeon list, applied to PetIslandFree.
	/// </summary>
	private List<int> _GetPetIslandFree(int value)
	{
		List<int> list = new List<int>();

		for (int i = 0; i < 3; i++)
		{
			int multiplyValue = Util.GetMultiplyValue(value, i);
			list.Add(multiplyValue);
		}

		return list;
	}
}

public class CWeaponBuffInfo
{
	public int nValue;
	public int nRemainTime;

    public CWeaponBuffInfo()
	{
	}
}

public class CWeatherInfo
{
	public int nTime;
	public int nMinTime;
	public int nMaxTime;
    public CWeatherInfo()
	{
	}
}

public struct CExpandItemInfo
{
	public int nType;
	public int nIndex;
	public int nCode;
	public int nCost;
	public int nBundle;

	/// <summary>
	/// Type 2 picks group 1 of table 23 and any other type picks group 0; cost is read from column
	/// 1 and bundle from column 0 of the resulting code.
	/// </summary>
	public CExpandItemInfo(int type, int index)
	{
		this.nType = type;
		this.nIndex = index;

		if (type == 2)
            this.nCode = Util.GetCode(23, 1, index);
        else
            this.nCode = Util.GetCode(23, 0, index);

        this.nCost = DataUtil.GetInfo(this.nCode, 1);
		this.nBundle = DataUtil.GetInfo(this.nCode, 0);
	}

	public void CopyTo(CExpandItemInfo info)
	{
		info.nType = this.nType;
		info.nIndex = this.nIndex;
		info.nCode = this.nCode;
		info.nCost = this.nCost;
		info.nBundle = this.nBundle;
	}
}

/// <summary>
/// A struct, so SetItemInfo changes only the copy it is called on: an array element is updated in
/// place, but a local copy or a List indexer result is not.
/// </summary>
public struct CFurnitureItemInfo
{
	public int nCode;
	public int nTheme;
	public int nType;
	public int nCost;
	public int nState;

	/// <summary>
	/// Builds the code in group 1 of table 25 and reads theme, type and cost from columns 0, 1 and
	/// 3; column 2 is skipped.
	/// </summary>
	public CFurnitureItemInfo(int index)
	{
		this.nCode = Util.GetCode(25, 1, index);
		this.nTheme = DataUtil.GetInfo(this.nCode, 0);
		this.nType = DataUtil.GetInfo(this.nCode, 1);
		this.nCost = DataUtil.GetInfo(this.nCode, 3);
		this.nState = 0;
	}

	public void SetItemInfo(int state)
	{
		this.nState = state;
	}
}

public struct CGuildSkillItemInfo
{
	public int nCode;
	public int nLevel;
	public int nType;
	public int nKind;
	public int nValue;
	public int nCost;
	public int nSkillLevel;

	/// <summary>
	/// Group 2 of table 12; columns 0 to 4 map in order to level, type, kind, value and cost, and
	/// nSkillLevel starts at 0 until SetItemInfo sets it.
	/// </summary>
	public CGuildSkillItemInfo(int index)
	{
		this.nCode = Util.GetCode(12, 2, index);
		this.nLevel = DataUtil.GetInfo(this.nCode, 0);
		this.nType = DataUtil.GetInfo(this.nCode, 1);
		this.nKind = DataUtil.GetInfo(this.nCode, 2);
		this.nValue = DataUtil.GetInfo(this.nCode, 3);
		this.nCost = DataUtil.GetInfo(this.nCode, 4);
		this.nSkillLevel = 0;
	}

	public void SetItemInfo(int level)
	{
		this.nSkillLevel = level;
	}
}

public class CMonsterBookInfo
{
	public CMonsterBookInfo()
	{
	}
}

/// <summary>
/// The TYPE, COST and AD_KIND constants are the values read into nType, nCostType and nCashAD;
/// there is no TYPE value 5.
/// </summary>
public struct CSeedShopItemInfo
{
	public const int TYPE_EQUIP = 0;
	public const int TYPE_PET = 1;
	public const int TYPE_AVATAR = 2;
	public const int TYPE_WING = 3;
	public const int TYPE_FUNC = 4;
	public const int TYPE_GOLD = 6;
	public const int TYPE_SEED = 7;
	public const int TYPE_AMOUNT = 8;
	public const int TYPE_TREASURE = 9;
	public const int TYPE_PACKAGE = 10;
	public const int TYPE_BOSS_PET = 11;
	public const int TYPE_SECRET_SHOP = 12;
    public const int TYPE_LIMITED_COSTUME = 13;

    public const int COST_SEED = 0;
	public const int COST_GOLD = 1;
	public const int COST_HKD = 2;
	public const int COST_NTD = 3;

	public const int AD_KIND_NONE = 0;
	public const int AD_KIND_HOT = 1;
	public const int AD_KIND_NEW = 2;
	public const int AD_KIND_NOSELL_WING = 3;
	public const int AD_KIND_NOSELL_AVATAR = 4;

	public int nCode;
	public int nItemCode;
	public int nType;
	public int nCost;
	public int nCostType;
	public int nBonus;
	public int nBundle;
	public int nPaymentIndex;
	public int nCashAD;

	public bool bUsePossible;

	/// <summary>
	/// Reads a row of table 40 in the group named by ShopManager.SEEDSHOP_TYPE. Columns: 0 item
	/// code, 1 bundle, 2 cost, 3 type, 4 bonus, 5 cost type, 6 payment index, 7 ad kind. Every
	/// field is assigned before the early return, as a struct constructor must do.
	/// </summary>
	public CSeedShopItemInfo(int index)
	{
		this.nCode = Util.GetCode(40, ShopManager.SEEDSHOP_TYPE, index);
		this.nType = DataUtil.GetInfo(40, ShopManager.SEEDSHOP_TYPE, index, 3);
		this.nBundle = DataUtil.GetInfo(40, ShopManager.SEEDSHOP_TYPE, index, 1);
		this.nItemCode = DataUtil.GetInfo(40, ShopManager.SEEDSHOP_TYPE, index, 0);
		this.nBonus = DataUtil.GetInfo(40, ShopManager.SEEDSHOP_TYPE, index, 4);
		this.nPaymentIndex = DataUtil.GetInfo(40, ShopManager.SEEDSHOP_TYPE, index, 6);
		this.nCostType = DataUtil.GetInfo(40, ShopManager.SEEDSHOP_TYPE, index, 5);
		this.nCashAD = DataUtil.GetInfo(40, ShopManager.SEEDSHOP_TYPE, index, 7);
		this.nCost = DataUtil.GetInfo(40, ShopManager.SEEDSHOP_TYPE, index, 2);
		this.bUsePossible = true;

		// COST_HKD rows keep their table price; every other cost type, COST_NTD included, gets the
		// shop-wide discount.
		if (this.nCostType == 2)
            return;

        int discount = ShopManager.Instance.GetDiscount();
		if(discount > 0)
		{
			// Integer percent discount, truncated: a cost of 1000 with 15 gives 1000 - 150 = 850,
			// and a cost of 99 with 10 gives 99 - 9 = 90.
			this.nCost -= this.nCost * discount / 100;
		}
	}
}

public struct CSpecialStoreItemInfo
{
	public long nStoreID;
	public int nCode;
	public int nIndex;
	public int nItemCode;
	public int nBundle;
	public int nCost;

	/// <summary>
	/// Each entry uses three consecutive columns starting at 1 + index * 3 (item code, bundle,
	/// cost), so index 0 reads columns 1 to 3 and index 2 reads 7 to 9.
	/// </summary>
	public CSpecialStoreItemInfo(long id, int code, int index)
	{
		this.nStoreID = id;
		this.nCode = code;
		this.nIndex = index;
		this.nItemCode = DataUtil.GetInfo(code, 1 + index * 3);
		this.nBundle = DataUtil.GetInfo(code, 2 + index * 3);
		this.nCost = DataUtil.GetInfo(code, 3 + index * 3);
	}
}

public struct CThemeItemInfo
{
	public int nCode;
	public int nCost;
	public int nLevel;
	public int nState;

	/// <summary>
	/// Group 0 of table 25, beside the furniture rows in group 1; cost comes from column 0 and
	/// level from column 1, and nState starts at 0.
	/// </summary>
	public CThemeItemInfo(int index)
	{
		this.nCode = Util.GetCode(25, 0, index);
		this.nCost = DataUtil.GetInfo(this.nCode, 0);
		this.nLevel = DataUtil.GetInfo(this.nCode, 1);
		this.nState = 0;
	}

	public void SetItemInfo(int state)
	{
		this.nState = state;
	}
}

/// <summary>
/// Wraps a single int in a struct.
/// </summary>
public struct IntMessage
{
	public int value;

	public IntMessage(int value)
	{
		this.value = value;
	}
}


public class CKillMonInfo
{
    public Protect prMonCode = new Protect(0);
    public Protect prAddExp = new Protect(0);
    public CKillMonInfo()
    { }
}

/// <summary>
/// nAddOpt always has three slots, all 0 at construction.
/// </summary>
public class CMonDropInfo
{
	public int nMonIndex;
	public long nDropDBID;
	public int nType;
	public int nCode;
	public int nClass;
	public int nRand;
	public int[] nAddOpt = new int[3];
	public CMonDropInfo()
	{
	}
}

public class CMonsterAI
{
	public int nCode;
	public int nState;
	public int nCoolTime;
    public CMonsterAI()
	{
		this.nCode = 0;
        this.nState = 0;
        this.nCoolTime = 0;
    }
}

public class CTownBoss
{
	public int nMapNo; //던젼 Map 번호
	public int nBossCode;
	public int nPosX;
	public int nPosY;
    public CTownBoss()
    {
        this.nMapNo = 0;
        this.nBossCode = 0;
        this.nPosX = 0;
        this.nPosY = 0;
    }
}
/// <summary>
/// The constructor fills pActionList (10), pWeaponDeBuff (3), pBuffFrameInfo (20) and
/// pWeaponFrameInfo (3), but pSkillBuff, pSkillDeBuff, pStealBuff and pRaidInfoQueue stay null
/// until something assigns them. nBattleNo, bLoad and nTargetIndex keep their default values of 0
/// and false.
/// </summary>
public class CBattleObj
{
	public CSprite pSpr = new CSprite();
	public CSprite pEffectSpr = new CSprite();
	public int nBattleNo;
	public int nCode;
	public int nUpperZ;
	public int nWidth;
	public int nHeight;
	public int nAction;
	public int nAniNo;
	public int nAngle;
	public int nTargetType;
	public int nTargetIndex;
	public bool bLoad;
	public bool bLive;
	public int nWeapon;
	public int nWing;
	public int nAvatar;
	public int nShotFrame;
	public int nKnockFrame;
	public int nBlowFrame;
	public CBuffInfo[] pSkillBuff;
	public CBuffInfo[] pSkillDeBuff;
	public CBuffInfo[] pStealBuff;
	public int nSpeedFrame;
	public int nAllImmuneFrame;
	public int nStunFrame;
	public int nHoldFrame;
	public int nFreezeFrame;
	public int nReverseFrame;
	public int nNext_AttackType;
	public int nSkillMove;
	public bool bSkillMove;
	/// <summary>
	/// One-element arrays, both allocated here and holding 0.
	/// </summary>
	public int[] nSaveOff = new int[1];
	public int[] nReadOff = new int[1];
	public int nMaxAttack;
	public int nFinalAttack;
	public int nTotalDamage;
	public Queue<server.RaidUserInfo> pRaidInfoQueue;
	public int nRaidDelay;
	public bool bBot;
	public CFindPath pFindPath = new CFindPath();
	public CPoint ptBattle = new CPoint();
	public CCharInfo pCharInfo = new CCharInfo();
	public CAbilityInfo pAbility = new CAbilityInfo();
	public CFrameInfo pFrameInfo = new CFrameInfo();
    public CActionList[] pActionList = new CActionList[10];
    public CWeaponBuffInfo[] pWeaponDeBuff = new CWeaponBuffInfo[3];
	public CAttackInfo pAttackInfo = new CAttackInfo();
	public CDashInfo pDashInfo = new CDashInfo();
	public CFrameInfo pDamageFrameInfo = new CFrameInfo();
	public CFrameInfo[] pBuffFrameInfo = new CFrameInfo[20];
    public CFrameInfo[] pWeaponFrameInfo = new CFrameInfo[3];
    public CFrameInfo pCastFrameInfo = new CFrameInfo();
	public CFrameInfo pCastFrameInfo2 = new CFrameInfo();
	public CBattleObj()
	{
		this.nCode = 0;
		this.nUpperZ = 0;
		this.nWidth = 0;
		this.nHeight = 0;
		this.nAction = 0;
		this.nAniNo = 0;
		this.nAngle = 0;
		this.nTargetType = 0;
		this.bLive = false;
		this.nWeapon = 0;
		this.nWing = 0;
		this.nAvatar = 0;
		this.nShotFrame = 0;
		this.nKnockFrame = 0;
		this.nBlowFrame = 0;
		this.nSpeedFrame = 0;
		this.nAllImmuneFrame = 0;
		this.nStunFrame = 0;
		this.nHoldFrame = 0;
		this.nFreezeFrame = 0;
		this.nReverseFrame = 0;
		this.nNext_AttackType = 0;
		this.nSkillMove = 0;
		this.bSkillMove = false;
		this.nMaxAttack = 0;
		this.nFinalAttack = 0;
		this.nTotalDamage = 0;
		this.nRaidDelay = 0;
		this.bBot = false;

		for(int i = 0; i < 10; i++)
            this.pActionList[i] = new CActionList();

		for (int i = 0; i < 3; i++)
			this.pWeaponDeBuff[i] = new CWeaponBuffInfo();

        for (int i = 0; i < 20; i++)
            this.pBuffFrameInfo[i] = new CFrameInfo();

        for (int i = 0; i < 3; i++)
            this.pWeaponFrameInfo[i] = new CFrameInfo();
    }
}

/// <summary>
/// Unlike CBattleObj, pSpr and pEffectSpr start null here; pActionList (10) and pBuff (30) are
/// filled with fresh objects, and nLinkPet has two zeroed slots.
/// </summary>
public class CBattlePetObj
{
	public CSprite pSpr;
	public CSprite pEffectSpr;
	public int nCode;
	public int nUpperZ;
	public int nWidth;
	public int nHeight;
	public int nState;
	public int nAction;
	public int nAniNo;
	public int nAngle;
	public int nMoveAngle;
	public bool bLive;
	public int nCurHP;
	public int nCurAngry;
	public int nTargetIndex;
	public int nAtkRange;
	public int nSpeedFrame;
	public int nShotFrame;
	public int nKnockFrame;
	public int nBlowFrame;
	public int nCurTurn;
	public int nCutSeenFrame;
	public CPoint ptPet = new CPoint();
	public CPoint ptStart = new CPoint();
	public CFrameInfo pFrameInfo = new CFrameInfo();
	public CFrameInfo pAttackFrameInfo = new CFrameInfo();
	public CFrameInfo pAngryFrameInfo = new CFrameInfo();
	public CFrameInfo pLinkFrameInfo = new CFrameInfo();
	public CActionList[] pActionList = new CActionList[10];
	public CAttackInfo pAttackInfo = new CAttackInfo();
	public CPetInfo pPetInfo = new CPetInfo();
	public int[] nLinkPet = new int[2];
	public CPetBuffInfo[] pBuff = new CPetBuffInfo[30];

	public CBattlePetObj()
	{
		this.nCode = 0;
		this.nUpperZ = 0;
		this.nWidth = 0;
		this.nHeight = 0;
		this.nState = 0;
		this.nAniNo = 0;
		this.nAction = 0;
		this.nAngle = 0;
		this.nMoveAngle = 0;
		this.nCurHP = 0;
		this.nCurAngry = 0;
		this.bLive = false;
		this.nTargetIndex = 0;
		this.nAtkRange = 0;
		this.nSpeedFrame = 0;
		this.nShotFrame = 0;
		this.nKnockFrame = 0;
		this.nBlowFrame = 0;
		this.nCurTurn = 0;
		this.nCutSeenFrame = 0;
		for (int i = 0; i < 10; i++)
		{
			this.pActionList[i] = new CActionList();
		}
		for (int j = 0; j < 30; j++)
		{
			this.pBuff[j] = new CPetBuffInfo();
		}
	}
}

/// <summary>
/// The constructor fills pActionList (10), pSpecialBuff (2) and pWeaponDeBuff (3); pSkillBuff,
/// pSkillDeBuff, pStealBuff and pFuncBuff stay null, as does pLiftObj, which holds a CMapObj
/// reference when set.
/// </summary>
public class CHeroObj
{
	public CSprite pSpr = new CSprite();
	public CSprite pEffectSpr = new CSprite();
	public int nCode;
	public int nUpperZ;
	public int nWidth;
	public int nHeight;
	public int nAction;
	public int nAniNo;
	public int nAngle;
	public int nBeforeAngle;
	public int nTarget;
	public bool bLive;
	public int nState;
	public int nShotFrame;
	public int nKnockFrame;
	public int nBlowFrame;
	public int nStunFrame;
	public int nHoldFrame;
	public int nFreezeFrame;
	public int nPocketFrame;
	public int nReverseFrame;
	public CBuffInfo[] pSkillBuff;
	public CBuffInfo[] pSkillDeBuff;
	public CBuffInfo[] pStealBuff;
	public CBuffInfo[] pFuncBuff;
	public int nSpeedFrame;
	public int nAllImmuneFrame;
	public CMapObj pLiftObj;
	public int nNext_AttackType;
	public int nSkillMove;
	public bool bSkillMove;
	public int nMaxAttack;
	public int nFinalAttack;
	public int nAncientScore;
	public int nDieCount;
	public int nTotalDamage;
	public int nTeamKind;
	public bool bDieSend;
	public CPoint ptHero = new CPoint();
	public CPoint ptBefore = new CPoint();
	public CScriptObj pScpObj = new CScriptObj();
	public CFindPath pFindPath = new CFindPath();
	public CFrameInfo pFrameInfo = new CFrameInfo();
	public CActionList[] pActionList = new CActionList[10];
	public CBuffInfo[] pSpecialBuff = new CBuffInfo[2];
	public CWeaponBuffInfo[] pWeaponDeBuff = new CWeaponBuffInfo[3];
	/// <summary>
	/// HP and MP are Protect values created at 0, like the counters in CSlotInfo.
	/// </summary>
	public Protect prCurHP = new Protect(0);
	public Protect prCurMP = new Protect(0);
	public CAbilityInfo pAbility = new CAbilityInfo();
	public CEmoticon pEmoticon = new CEmoticon();
	public CAttackInfo pAttackInfo = new CAttackInfo();
	public CAttackInfo pSlowHeal = new CAttackInfo();
	public CDashInfo pDashInfo = new CDashInfo();

    public CHeroObj()
	{
		this.nCode = 0;
		this.nUpperZ = 0;
		this.nWidth = 0;
		this.nHeight = 0;
		this.nAction = 0;
		this.nAniNo = 0;
		this.nAngle = 0;
		this.nBeforeAngle = 0;
		this.nTarget = 0;
		this.bLive = false;
		this.nState = 0;
		this.nShotFrame = 0;
		this.nKnockFrame = 0;
		this.nBlowFrame = 0;
		this.nStunFrame = 0;
		this.nHoldFrame = 0;
		this.nFreezeFrame = 0;
		this.nPocketFrame = 0;
		this.nReverseFrame = 0;
		this.nSpeedFrame = 0;
		this.nAllImmuneFrame = 0;
		this.pLiftObj = null;
		this.nNext_AttackType = 0;
		this.nSkillMove = 0;
		this.bSkillMove = false;
		this.nMaxAttack = 0;
		this.nFinalAttack = 0;
		this.nAncientScore = 0;
		this.nDieCount = 0;
		this.nTotalDamage = 0;
		this.nTeamKind = 0;
		this.bDieSend = false;
		for (int i = 0; i < 10; i++)
		{
			this.pActionList[i] = new CActionList();
		}
		for (int i = 0; i < 2; i++)
		{
			this.pSpecialBuff[i] = new CBuffInfo();
		}
		for (int i = 0; i < 3; i++)
		{
			this.pWeaponDeBuff[i] = new CWeaponBuffInfo();
		}
	}
}

/// <summary>
/// Has no constructor: pSpr starts null and the remaining reference fields are created by their
/// initializers.
/// </summary>
public class CMapObj
{
	public CSprite pSpr;
	public int nCode;
	public int nLayer;
	public int nAtt;
	public int nWidth;
	public int nHeight;
	public int nAniNo;
	public bool bLive;
	public CScriptObj pScpObj = new CScriptObj();
	public CPoint ptObj = new CPoint();
	public CFrameInfo pFrameInfo = new CFrameInfo();
	public CFurnitureInfo pFurnitureInfo = new CFurnitureInfo();
	public CAttObjInfo pAttObjInfo = new CAttObjInfo();
	public CMove pMove = new CMove();
	public CEmoticon pEmoticon = new CEmoticon();
	public CQuestState pQuestState = new CQuestState();
}

/// <summary>
/// Has no constructor: both sprites and all info objects come from field initializers, and there is
/// no action list or buff array.
/// </summary>
public class CMerceObj
{
	public CSprite pSpr = new CSprite();
	public CSprite pEffectSpr = new CSprite();
	public int nCode;
	public int nWidth;
	public int nHeight;
	public int nAction;
	public int nAniNo;
	public int nAngle;
	public int nOwnerType;
	public int nOwnerIndex;
	public int nTarget;
	public int nHotkey;
	public bool bLive;
	public int nState;
	public int nCurSkillIndex;
	public int nSkillMove;
	public bool bSkillMove;
	public int nMaxAttack;
	public CPoint ptMerce = new CPoint();
	public CFrameInfo pFrameInfo = new CFrameInfo();
	public CAttackInfo pAttackInfo = new CAttackInfo();
	public CDashInfo pDashInfo = new CDashInfo();
	public CFrameInfo pDamageFrameInfo = new CFrameInfo();
	public CFrameInfo pCastFrameInfo = new CFrameInfo();
	public CFrameInfo pCastFrameInfo2 = new CFrameInfo();
}

/// <summary>
/// The constructor fills pMonAI (5), pActionList (10), pWeaponDeBuff (3), pDeBuffFrameInfo (9) and
/// pWeaponFrameInfo (3) and creates an empty pDamage list; pSpr, pEffectSpr, pSkillDeBuff and
/// pRaidInfoQueue stay null.
/// </summary>
public class CMonObj
{
	public CSprite pSpr;
	public CSprite pEffectSpr;
	public int nMonIndex;
	public int nCode;
	public int nLayer;
	public int nAtt;
	public int nUpperZ;
	public int nWidth;
	public int nHeight;
	public int nState;
	public int nAction;
	public int nAniNo;
	public int nAngle;
	public bool bLive;
	/// <summary>
	/// nMonID is a long and MonID an int; both start at 0 and are separate fields.
	/// </summary>
	public long nMonID;
	public int nMaxResponseTime;
	public int nResponseTime;
	public int nSpeedFrame;
	public int nFollowFrame;
	public int nResponseFrame;
	public int nCurHP;
	public int nTargetKind;
	public int nTargetIndex;
	public int nSummonMon;
	public int nSummonCount;
	public int nAIState;
	public int nAIMove;
	public int nShotFrame;
	public int nKnockFrame;
	public int nBlowFrame;
	public CBuffInfo[] pSkillDeBuff;
	public int nAngryLevel;
	public int nSkipFrame;
	public int nDamageFrame;
	public int nMotion;
	public Queue<server.RaidUserInfo> pRaidInfoQueue;
	public int nRaidDelay;
	public int nTeamKind;
	public bool bBot;
	public CPoint ptMon = new CPoint();
	public CPoint ptResponse = new CPoint();
	public CRect rtRoam = new CRect();
	public CRect rtFollow = new CRect();
	public CScriptObj pScpObj = new CScriptObj();
	public CFindPath pFindPath = new CFindPath();
	public CFrameInfo pFrameInfo = new CFrameInfo();
    public CFrameInfo pStoneFrameInfo = new CFrameInfo();
    public CFrameInfo pEffectFrameInfo = new CFrameInfo();
    public CFrameInfo pShadowFrameInfo = new CFrameInfo();
    public CFrameInfo pTargetFrameInfo = new CFrameInfo();
    public CMonsterAI[] pMonAI = new CMonsterAI[5];
	public CActionList[] pActionList = new CActionList[10];
	public CWeaponBuffInfo[] pWeaponDeBuff = new CWeaponBuffInfo[3];
	public CFrameInfo[] pDeBuffFrameInfo = new CFrameInfo[9];
	public CFrameInfo[] pWeaponFrameInfo = new CFrameInfo[3];
	public CEmoticon pEmoticon = new CEmoticon();
	public CQuestState pQuestState = new CQuestState();
	public CAttackInfo pAttackInfo = new CAttackInfo();
	public bool bDieMotion;
	public int MonID;
	public CFrameInfo pMotionFrameInfo = new CFrameInfo();
	public List<server.DamageInfo> pDamage;
    public CMonObj()
	{
		this.nCode = 0;
		this.nLayer = 0;
		this.nAtt = 0;
		this.nUpperZ = 0;
		this.nWidth = 0;
		this.nHeight = 0;
		this.nState = 0;
		this.nAction = 0;
		this.nAniNo = 0;
		this.nAngle = 0;
		this.bLive = false;
		this.nMonID = 0;
		this.nMaxResponseTime = 0;
		this.nResponseTime = 0;
		this.nSpeedFrame = 0;
		this.nFollowFrame = 0;
		this.nResponseFrame = 0;
		this.nCurHP = 0;
		this.nTargetKind = 0;
		this.nTargetIndex = 0;
		this.nSummonMon = 0;
		this.nSummonCount = 0;
		this.nAIState = 0;
		this.nAIMove = 0;
		this.nSkipFrame = 0;
		this.nShotFrame = 0;
		this.nKnockFrame = 0;
		this.nBlowFrame = 0;
		for (int i = 0; i < 5; i++)
		{
			this.pMonAI[i] = new CMonsterAI();
		}
		this.nTeamKind = 0;
		this.nRaidDelay = 0;
		this.bBot = false;
		for (int k = 0; k < 10; k++)
		{
			this.pActionList[k] = new CActionList();
		}
		for (int l = 0; l < 3; l++)
		{
			this.pWeaponDeBuff[l] = new CWeaponBuffInfo();
		}
        for (int l = 0; l < 9; l++)
            this.pDeBuffFrameInfo[l] = new CFrameInfo();

        for (int l = 0; l < 3; l++)
            this.pWeaponFrameInfo[l] = new CFrameInfo();

		this.bDieMotion = false;
		this.MonID = 0;
		this.pDamage = new List<server.DamageInfo>();

	}
}

/// <summary>
/// Has no constructor: both sprites start null, and position, roam rectangle, script, path, frame,
/// emoticon and quest state come from field initializers.
/// </summary>
public class CNpcObj
{
	public CSprite pSpr;
	public CSprite pEffectSpr;
	public int nCode;
	public int nLayer;
	public int nAtt;
	public int nWidth;
	public int nHeight;
	public int nAction;
	public int nAniNo;
	public int nAngle;
	public bool bLive;
	public CPoint ptNpc = new CPoint();
	public CPoint ptResponse = new CPoint();
	public CRect rtRoam = new CRect();
	public CScriptObj pScpObj = new CScriptObj();
	public CFindPath pFindPath = new CFindPath();
	public CFrameInfo pFrameInfo = new CFrameInfo();
	public CEmoticon pEmoticon = new CEmoticon();
	public CQuestState pQuestState = new CQuestState();
}
