/*
 * Client state for scripts, characters, the account, maps, PvP and dungeons. CAccountInfo holds
 * static per-session values, and CGuildInfo compares its CurrentID to decide IsMaster. CCharInfo
 * is the main model: its constructor fills the equipment and pet slots. Its ConvertFromServer
 * overloads take a battle record, a dungeon participant or another player, copy identity and
 * stats, clamp elixir counts, then pass hotkey, equipment, pet and skill data to narrower
 * overloads. CDungeonPlayUser.Parse reads one participant from a Lidgren message in a fixed order
 * that must match the sender. PvpState keeps PvP progress in static members shared by the whole
 * process.
 */
using UnityEngine;

public class CScript  
{
	public int nMode;
	public int nGameLoad;
	public int nMapNo;
	public int nCurState;
	public int nMapMoveSpeed;
	public CPoint ptMap = new CPoint();
	public CPoint ptMapTarget = new CPoint();
	public int[] nOffset = new int[1];
	public bool bMapMove;
	public byte[] pData;
	public bool bDelay;
	public int nDelay;
	public int nSndIndex;
	public int[] nSndNo = new int[5];
	public int[] nSndDelay = new int[5];
	public bool[] bSndDelay = new bool[5];
	public int nFadeType;
	public int nFadeFrame;
	public bool bSkip;
	public bool bTalk;
}

public class CEffectGroup  
{
    public int nBackCount;
    public int nFrontCount;
    public CEffectInfo[] pEffectInfo;
}

public class CCasting
{
    public int nCastingState;
    public int nCurCasting;
    public int nMaxCasting;
    public int nSkillCode;
}

public class CGuildSkill
{
    public int nSkillCode;      // 스킬 코드
    public int nSkillLevel;     // 스킬 레벨
}

/// <summary>
/// CGuildInfo keys its themes by nTheme and treats the theme with nState 1 as the current one.
/// </summary>
public class CGuildTheme
{
    public long nThemeDBID;
    public int nTheme;      // 테마 코드
	public int nState;      // 테마 상태 ( 사용 가능 중, 사용 중 )
}

public class CGuildHistory  
{
	public string pName;
	public int nCate;
	public int nType;
	public int nCount;
}

/// <summary>
/// Static, so one set of values exists per process. Initialize zeroes all three.
/// </summary>
public class CAccountInfo  
{
	public static int Seed;
	public static long CurrentID;
	public static int CurrentMap;

	public static void Initialize()
	{
		Seed = 0;
		CurrentID = 0;
		CurrentMap = 0;
	}
}

public class CAttObjInfo
{
    public CFrameInfo pFrameInfo = new CFrameInfo();
    public int nState;
    public int nAlpha;
    public int nEnergy;
}

public class CAttackInfo
{
    public int nSkillNo;
    public int nSkillLevel;
    public int nAttackType;
    public int nMaxAttack;
    public int nCurAttack;
}

public class CCharInfo
{
	public long 		nCharDBID;
    public int nTeamKind;
    public string pName;
	public long 		nGuildDBID;
	public string pGuildName;
	public int nGuildFlag;
	public int nLevel;
	public int nClass;
	public int nJobKind;
	public int nJobLevel;
	public int nScore;
	public int nGrade;
	public int nRanking;
	public int nCurExp;
	public int nCurHP;
	public int nCurMP;
    public int[] nSkillCoolTime;
    public CSprite pSpr = new CSprite();
    public int[] nInvestElixir = new int[5];
    public int[] nSkillCode = new int[16];
    public int[] nSkillLevel = new int[16];
    public int[] nSkillInvest = new int[16];
    public int[] nHotkey = new int[10];
    public int[] nInvestStat = new int[5];
    public CItem[] pEquipItem = new CItem[9];
    public CPetInfo[] pEquipPet = new CPetInfo[8];
    public CPetInfo[] pBattlePet = new CPetInfo[8];
    public server.SkillInfo pSkillInfo = new server.SkillInfo();

	public struct BattleCharInfo
	{
		public long 		DBID;
		public string		Name;
		public long 		GuildDBID;
		public string		GuildName;
		public int 			GuildFlag;
		public int 			Level;
		public int 			Class;
		public int 			Score;
		public int 			Grade;
		public int 			Rank;
		public int[] 		InvestStats;
		public int[] 		Elxs;
	}

	/// <summary>
	/// Creates all 9 equipment items and both sets of 8 pets, so slot indexes can be used without
	/// null checks.
	/// </summary>
	public CCharInfo()
	{
		for(int i = 0; i < 9; i++)
		{
			pEquipItem[i] = new CItem();
		}

		for(int i = 0; i < 8; i++)
		{
			pEquipPet[i] = new CPetInfo();
		}

		for(int i = 0; i < 8; i++)
		{	
			pBattlePet[i] = new CPetInfo();
		}
	}

	/// <summary>
	/// Delegates the equipment reset to CharInfoManager.
	/// </summary>
	public void Initilize()
	{
		CharInfoManager.Instance.EquipItem_Init(this);
	}

	public void ConvertFromServer(BattleCharInfo info)
	{
		nCharDBID = info.DBID;
		pName = info.Name;
		nGuildDBID = info.GuildDBID;
		pGuildName = info.GuildName;
		nGuildFlag = info.GuildFlag;
		nClass = info.Class;
		nLevel = info.Level;
		nScore = info.Score;
		nGrade = info.Grade;
		nRanking = info.Rank;

		// Reads exactly five entries, so a non-null InvestStats must hold at least five.
		if (info.InvestStats != null)
		{
			for (int i = 0; i < 5; i++)
			{
				nInvestStat[i] = info.InvestStats[i];
			}
		}
			
		// Caps each elixir count at 200: 150 stays 150, and 250 becomes 200.
		if (info.Elxs != null)
		{
			for (int i = 0; i < 5; i++)
			{
				if (info.Elxs[i] < 200)
				{
					nInvestElixir[i] = info.Elxs[i];
				}
				else
				{
					nInvestElixir[i] = 200;
				}
			}
		}
	}

	/// <summary>
	/// Fills only the first hotkey slot and leaves the other nine as they were. A null packet
	/// leaves all ten unchanged.
	/// </summary>
	public void ConvertFromServer(server.HotKey hotkey)
	{
		if (hotkey == null)
		{
			return;
		}
		
		this.nHotkey[0] = hotkey.Code;
	}

	public void ConvertFromServer(System.Collections.Generic.List<server.EquipItem> equips)
	{
		if (equips == null)
		{
			return;
		}

		// Puts each item in the slot that Inventory.GetItemSlot returns for its code. Codes that
		// map outside the 9 slots are skipped, and a later item with the same slot overwrites an
		// earlier one.
		for (int i = 0; i < equips.Count; i++)
		{
			int nSlot = Inventory.GetItemSlot(equips[i].Code);
			if (nSlot < 0 || nSlot >= this.pEquipItem.Length)
			{
				continue;
			}
			this.pEquipItem[nSlot].ConvertFromServer(equips[i]);
		}
	}

	/// <summary>
	/// Walks equipPets with a separate cursor into pets that advances only after a match, so pets
	/// must list the equipped pets in the same order. Example: equipPets with PetIdx 5, 0, 7 and
	/// pets with Idx 5, 7. The 5 matches and the cursor moves to 7, the 0 is skipped, and the 7
	/// matches, then the loop ends because the cursor is on the last pet. A match whose SlotNo is
	/// out of range still advances the cursor.
	/// </summary>
	public void ConvertFromServer(System.Collections.Generic.List<server.CharEquipPet> equipPets, System.Collections.Generic.List<server.PetItem> pets)
	{
		if (equipPets == null)
		{
			return;
		}

		int equipIndex = 0;

		for (int i = 0; i < equipPets.Count; i++)
		{
			server.CharEquipPet pet = equipPets[i];
			server.PetItem currPet = pets[equipIndex];

			if (pet.PetIdx == 0 || pet.PetIdx != pets[equipIndex].Idx)
			{
				continue;
			}

			if (pet.SlotNo >= 0 && pet.SlotNo < this.pBattlePet.Length)
			{
				this.pBattlePet[pet.SlotNo].ConvertFromServer(pets[equipIndex]);
			}

			if ((equipIndex + 1) >= pets.Count) break;
			equipIndex++;
		}
	}

	/// <summary>
	/// Fills nSkillInvest before passing the character to CharInfoManager, so any use those two
	/// calls make of invest values sees the new data.
	/// </summary>
	public void ConvertFromServer(server.SkillInfo info)
	{
		SetSkill_Invest(info);
		CharInfoManager.Instance.SkillInfo_Init(this);
		CharInfoManager.Instance.SetSkill_Learn(this);
	}

	public void SetSkill_Invest(server.SkillInfo info)
	{
		nSkillInvest[0] = info.Skill0;
		nSkillInvest[1] = info.Skill1;

		nSkillInvest[2] = info.Skill2;
		nSkillInvest[3] = info.Skill3;

		nSkillInvest[4] = info.Skill4;
		nSkillInvest[5] = info.Skill5;

		nSkillInvest[6] = info.Skill6;
		nSkillInvest[7] = info.Skill7;

		nSkillInvest[8] = info.Skill8;
		nSkillInvest[9] = info.Skill9;

		nSkillInvest[10] = info.Skill10;
		nSkillInvest[11] = info.Skill11;

		nSkillInvest[12] = info.Skill12;
		nSkillInvest[13] = info.Skill13;

		nSkillInvest[14] = info.Skill14;
		nSkillInvest[15] = info.Skill15;
	}

	/// <summary>
	/// Copies the same identity and stats as the battle overload except score, grade and rank. It
	/// then applies the participant's hotkey, equipment and skills, but no pets.
	/// </summary>
	public void ConvertFromServer(CDungeonPlayUser info)
	{
		nCharDBID = info.DBID;
		pName = info.Name;
		nGuildDBID = info.GuildDBID;
		pGuildName = info.GuildName;
		nGuildFlag = info.GuildFlag;
		nClass = info.Class;
		nLevel = info.Level;

		if (info.InvestStats != null)
		{
			for (int i = 0; i < 5; i++)
			{
				nInvestStat[i] = info.InvestStats[i];
			}
		}

		if (info.Elxs != null)
		{
			for (int i = 0; i < 5; i++)
			{
				if (info.Elxs[i] < 200)
				{
					nInvestElixir[i] = info.Elxs[i];
				}
				else
				{
					nInvestElixir[i] = 200;
				}
			}
		}

		ConvertFromServer(info.HotKey);
		ConvertFromServer(info.Equips);
		ConvertFromServer(info.pSkillInfo);
	}

	/// <summary>
	/// Sets only id, name, class, level and stats directly, leaving the guild fields untouched.
	/// Unlike the dungeon overload, it also applies the equipped pets.
	/// </summary>
	public void ConvertFromServer(COtherCharInfo info)
	{
		nCharDBID = info.DBID;
		pName = info.Name;
		nClass = info.Class;
		nLevel = info.Level;
		
		if (info.InvestStats != null)
		{
			for (int i = 0; i < 5; i++)
			{
				nInvestStat[i] = info.InvestStats[i];
			}
		}
		
		if (info.Elxs != null)
		{
			for (int i = 0; i < 5; i++)
			{
				if (info.Elxs[i] < 200)
				{
					nInvestElixir[i] = info.Elxs[i];
				}
				else
				{
					nInvestElixir[i] = 200;
				}
			}
		}

		ConvertFromServer(info.HotKey);
		ConvertFromServer(info.Equips);
		ConvertFromServer(info.EquipPets, info.Pets);
		ConvertFromServer(info.pSkillInfo);
	}
}

public class CDashInfo
{
    public CFrameInfo pFrameInfo = new CFrameInfo();
    public int nDashCount;
    public int nDashDelay;
    public CPoint ptDash = new CPoint();
    public CDashEffect[] pDashEffect = new CDashEffect[7];

    /// <summary>
    /// Creates all seven dash effects up front.
    /// </summary>
    public CDashInfo()
    {
        for (int i = 0; i < 7; i++)
        {
            pDashEffect[i] = new CDashEffect();
        }
    }
}

// 안개 효과
public class CFogInfo  
{
	public int nMoveX;
	public CPoint ptPos = new CPoint();
}

public class CGuideInfo
{
    public int nState;
    public int nStartAngle;
    public int nTurnAngle;
    public float nMoveSpeed;
    public float nTickMoveSpeed;
    public int nMaxMoveSpeed;
    public CPoint ptTargetPos = new CPoint();
}

// 명예
public class CHonorInfo
{
    public const int STATE_CLOSE = 0;
	public const int STATE_OPEN = 1;
        
    public int nCode;
    public int nGrade;
    public int nState;
    public Protect prCount = new Protect(0);
    public bool bSend;
}

public class CMapInfo  
{
    public int nLoadType;
    public int nWidth;
    public int nHeight;
    public CTileInfo pTile = new CTileInfo();
    public int[] nObjCount = new int[6];
    public CPortal[] pPortal = new CPortal[4];

    /// <summary>
    /// Creates all four portals up front, so each index can be used without a null check.
    /// </summary>
    public CMapInfo()
    {
        for (int i = 0; i < 4; i++)
        {
            pPortal[i] = new CPortal();
        }
    }
}

// 지원용병 정보 뭉탱이
public class CMerceInfo
{
    public Protect prUseCount = new Protect(0);
    public long nMerceDBID;
    public string pName;
    public int nClass;
    public int nCharm;
    public int nWeapon;
    public int nWing;
    public int nAvatar;
    public Protect prLevel = new Protect(0);
    public Protect prAttack = new Protect(0);
    public int[] nSkillInfo = new int[3];
}

// 내 pvp 정보
public class CMyPvpInfo  
{
	public int nScore;			
	public int nGrade;
	public int nRanking;
	public int nTotalPersons;	
	public int nCurWin;
	public int nCurLose;
	public int nContinueWin;

	public int nSeasonScore;
	public int nPossible;
	public int nRecovery;
	public int nRewardGrade;
	public int nRewardCount;
	public int nRecentGiveScore;
}

// PVP 진행상황
public class PvpState  
{
	/// <summary>
	/// Every PvpState member is static, so PvP progress is shared across the process rather than
	/// held per object.
	/// </summary>
	public static bool Entrance
	{
		get;
		set;
	}

    public static int State
    {
        get;
        set;
    }

    public static int Type
    {
        get;
        set;
    }

    public static int Remain
    {
        get;
        set;
    }

    /// <summary>
    /// The TYPE_ constants are values for Type and the STATE_ constants are values for State.
    /// </summary>
    public const int TYPE_INDIVIDUAL = 0;
    public const int TYPE_GUILDBATTLE = 1;
    public const int STATE_NONE = 0;
    public const int STATE_CONTINUE = 1;
    public const int STATE_END = 2;
}

// 던전정보
public class CDungeonInfo
{
    public int nDungeonCode;
    public int nMonCode;
    public int nGiveValue;
    public bool bEnd;
    public Protect prMonCount = new Protect(0);
    public Protect prRemainFrame = new Protect(0);
}

public class CDungeonPlayUser
{

    public long DBID { get; set; }

    public string Name { get; set; }

    public long GuildDBID { get; set; }

    public string GuildName { get; set; }

    public int GuildFlag { get; set; }

    public int Class { get; set; }

    public int Level { get; set; }

    public int[] InvestStats;

    public int[] Elxs;

    public server.HotKey HotKey;

    public System.Collections.Generic.List<server.EquipItem> Equips;

    public server.SkillInfo pSkillInfo;

    /// <summary>
    /// The sender fixes the field order, and each read consumes part of the message, so moving any
    /// read shifts every later field. Level is read before Class.
    /// </summary>
    public void Parse(Lidgren.Network.NetIncomingMessage msg)
    {
        this.DBID = msg.ReadInt64();
        this.Name = msg.ReadString();
        this.Level = msg.ReadInt32();
        this.Class = msg.ReadInt32();
        this.InvestStats = new int[5];
        for (int i = 0; i < 5; i++)
        {
            this.InvestStats[i] = msg.ReadInt32();
        }

        this.Elxs = new int[5];
        for (int i = 0; i < 5; i++)
        {
            this.Elxs[i] = msg.ReadInt32();
        }

        this.HotKey = new server.HotKey();
        msg.ReadAllProperties(this.HotKey);

        // A count of zero or less leaves Equips null, which ConvertFromServer(List<EquipItem>)
        // accepts. The loop also stops once the read position reaches the message length, so a
        // short message yields fewer items than the count.
        int equipCount = msg.ReadInt32();
        if (equipCount > 0)
        {
            this.Equips = new System.Collections.Generic.List<server.EquipItem>();
            for (int i = 0; i < equipCount && msg.Position < msg.LengthBits; i++)
            {
                server.EquipItem item = new server.EquipItem();
                msg.ReadAllProperties(item);
                this.Equips.Add(item);
            }
        }

        this.GuildDBID = msg.ReadInt64();
        // Guild name and flag are read only for a positive guild id; otherwise they keep their
        // defaults.
        if (this.GuildDBID > 0)
        {
            this.GuildName = msg.ReadString();
            this.GuildFlag = msg.ReadInt32();
        }

        this.pSkillInfo = new server.SkillInfo();
        msg.ReadAllProperties(this.pSkillInfo);
    }
}

public class CDungeonWaitUser
{
    /// <summary>
    /// The ready-state values are MASTER -1, UNREADY 0 and READY 1.
    /// </summary>
    public const int STATUS_MASTER = -1;
	public const int STATUS_UNREADY = 0;
	public const int STATUS_READY = 1;

    public long DBID { get; set; }

    public string Name { get; set; }

    public int Class { get; set; }

    public int Level { get; set; }

    public int Attack { get; set; }

    public int Defence { get; set; }

    public int Status { get; set; }
}
