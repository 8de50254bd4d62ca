/*
 * Keeps the hero's skill list and derives per-skill numbers (level, cool time, MP use, cost,
 * damage share) from the DataUtil skill table. The data flows in this order. Initialize caches the
 * other singletons and builds the cool-time array and the buff/debuff reverse index.
 * SkillInfo_Init picks the class's skill codes into the fixed m_pMySkill slots, and SetSkill_Learn
 * marks them learnt and fills hotkeys. SetSkill_Invest then writes server-sent investment per
 * slot. Later lookups all go through GetSkillIndex, so a code must already sit in a slot before
 * its level, cost or MP can be asked for.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SkillManager {

    /// <summary>
    /// Compared against column 2 of a skill's record in SetSkill_Learn and GetMySkills.
    /// </summary>
    public const int SKILL_TYPE_ACTIVE					= 0;
    public const int SKILL_TYPE_PASSIVE					= 1;
    public const int HERO_SKILL_NONE					= -1;

    public const int HERO_SKILL_DASH					= 0;
    
    public const int HERO_SKILL_STR						= 1;
    public const int HERO_SKILL_DEX						= 2;
    public const int HERO_SKILL_INT						= 3;
    public const int HERO_SKILL_STUN					= 4;
    public const int HERO_SKILL_DAMAGE					= 5;
    public const int HERO_SKILL_USEMP					= 6;
    public const int HERO_SKILL_EXP						= 7;
    public const int HERO_SKILL_SWORDUPPER				= 8;
    public const int HERO_SKILL_IRONSKIN				= 9;
    public const int HERO_SKILL_DASHKICK				= 10;
    public const int HERO_SKILL_WHIRLWIND				= 11;
    public const int HERO_SKILL_RISING					= 12;
    public const int HERO_SKILL_BLOODDRAIN				= 13;
    public const int HERO_SKILL_HOWLING					= 14;
    public const int HERO_SKILL_TRIPLE					= 15;
    public const int HERO_SKILL_EARTHQUAKE				= 16;
    public const int HERO_SKILL_BLOCKING				= 17;

    public const int HERO_SKILL_SWORDCRASH				= 18;
    public const int HERO_SKILL_SWORDBLASTER			= 19;

    public const int HERO_SKILL_MAGICKICK				= 20;
    public const int HERO_SKILL_MAGICSHIELD				= 21;
    public const int HERO_SKILL_GLACIERFIELD			= 22;
    public const int HERO_SKILL_RAINFIRE				= 23;
    public const int HERO_SKILL_TELEPORT				= 24;
    public const int HERO_SKILL_GRAVITY					= 25;
    public const int HERO_SKILL_THUNDERSTORM			= 26;
    public const int HERO_SKILL_GLACIERORB				= 27;

    public const int HERO_SKILL_SUMMONSKELETON			= 28;
    public const int HERO_SKILL_SUMMONFRENZY			= 29;
    public const int HERO_SKILL_DARKSIDE				= 30;
    public const int HERO_SKILL_ECLIPSEGATE				= 31;

    public const int	HERO_SKILL_HOLYBOLT				= 32;
    public const int	HERO_SKILL_BLESS				= 33;
    public const int	HERO_SKILL_SLOWHEAL				= 34;
    public const int	HERO_SKILL_HOLYSWING			= 35;
    public const int	HERO_SKILL_HOLYENCHANT			= 36;

    public const int	HERO_SKILL_HEAVENSJAB			= 37;
    public const int	HERO_SKILL_HEAVENSIMPACT		= 38;
    public const int	HERO_SKILL_DEMPSEYROLL			= 39;
    public const int	HERO_SKILL_THUNDERIMPACT		= 40;
    public const int	HERO_SKILL_MIGHTY				= 41;
    public const int	HERO_SKILL_RECOVERY				= 42;

    public const int	HERO_SKILL_SUMMONANGEL			= 43;

    public const int	HERO_SKILL_CHARGESHOT			= 44;
    public const int	HERO_SKILL_HASTE				= 45;
    public const int	HERO_SKILL_MULTISHOT			= 46;
    public const int	HERO_SKILL_PIERCINGSHOT			= 47;
    public const int	HERO_SKILL_HAWKEYE				= 48;
    public const int	HERO_SKILL_SPEARHAWK			= 49;
    public const int	HERO_SKILL_DEATHBOMB			= 50;
    public const int	HERO_SKILL_GALAXYMAGNUM			= 51;
    public const int	HERO_SKILL_DEEPRANGE			= 52;

    public const int	HERO_SKILL_ACHILLESSHOT			= 53;
    public const int	HERO_SKILL_ARROWSHOWER			= 54;
    public const int	HERO_SKILL_FORESTARROW			= 55;

    public const int	HERO_SKILL_HURRICANEKICK		= 56;
    public const int	HERO_SKILL_FORTUNEWIND			= 57;

    public const int	HERO_SKILL_ILLUSIONDAGGER		= 58;
    public const int	HERO_SKILL_SHADOWSTEP			= 59;
    public const int	HERO_SKILL_HIDING				= 60;
    public const int	HERO_SKILL_SILENCEDAGGER		= 61;
    public const int	HERO_SKILL_BACKATTACK			= 62;

    public const int	HERO_SKILL_DEADLYSHOT			= 63;
    public const int	HERO_SKILL_VENUMRUST			= 64;
    public const int	HERO_SKILL_VENUMBINDING			= 65;
    public const int	HERO_SKILL_DEATHVENUM			= 66;
    public const int	HERO_SKILL_VENUMEXPLOSION		= 67;

    /// <summary>
    /// Frame counts kept beside the skill numbers; nothing in this class reads them.
    /// </summary>
    public const int	HERO_SKILL_EARTHQUAKE_FRAME		= 40;
    public const int	HERO_SKILL_RAINFIRE_FRAME		= 165;
    public const int	HERO_SKILL_THUNDERSTORM_FRAME	= 91;
    public const int	HERO_SKILL_GLACIERORB_FRAME		= 91;
    public const int	HERO_SKILL_BLIZZARD_FRAME		= 165;
    public const int	HERO_SKILL_METEO_FRAME			= 165;

    public const int SKILL_TARGET_KIND_NONE				= -1;
    public const int SKILL_TARGET_KIND_ENEMY			= 0;
    public const int SKILL_TARGET_KIND_MYSELF			= 1;
    public const int SKILL_TARGET_KIND_ALLY				= 2;
    public const int SKILL_TARGET_KIND_SUMMON			= 3;

    public const int	SKILL_STATE_CONDITION_NONE		= 0;
    public const int	SKILL_STATE_CONDITION_MYSELF	= 1;
    public const int	SKILL_STATE_CONDITION_ENEMY		= 2;

    public const int	SKILL_STATE_VALUE_NONE			= 0;
    public const int	SKILL_STATE_VALUE_HIDING		= 1;

    public const int	SKILL_STATE_VALUE_POISON		= 2;
    public const int	SKILL_STATE_VALUE_CURSE			= 3;
    public const int	SKILL_STATE_VALUE_HOLY			= 4;

    /// <summary>
    /// One Protect per row of the skill table, created or reset by CoolTime_Init.
    /// </summary>
    public Protect[]			prSkillCoolTime;

    private Util				cUtil;
    private ForceSprite			cSprite;
    private Map					cMap;
    private Hero				cHero;
    private Inventory			cInventory;
    private BattleChar			cBattleChar;
    private ItemManager			cItemManager;
    private CharInfoManager		cCharInfoManager;
    private Distance			cDistance;
    private Appoint				cAppoint;
    private HeroAbilityManager	cHeroAbilityManager;
    private ItemOptionManager	cItemOptionManager;
    private GameInfoManager		cGameInfoManager;
    private HotkeyManager		cHotkeyManager;

    /// <summary>
    /// Reverse index filled by SetBuffType_SkillNo: row is buff type minus one, each row holds up
    /// to five skill row indices, and -1 marks an empty entry.
    /// </summary>
    private int[][]				nSkillBuffType;
    private int[][]				nSkillDeBuffType;

    /// <summary>
    /// Fixed pool of 16 slots (the value of HERO_SKILL_EARTHQUAKE used as a size); filled from
    /// index 0 upward with no gaps, so the first slot with nCode 0 ends the list.
    /// </summary>
    public CSkillInfo[]			m_pMySkill = new CSkillInfo[HERO_SKILL_EARTHQUAKE];

    private SkillManager()
    {
	    // Slots and buff rows are allocated once here and reused; SkillInfo_Init only calls Init
	    // on the existing objects.
	    for( int i=0; i<HERO_SKILL_EARTHQUAKE; i++ )
		    m_pMySkill[i] = new CSkillInfo();

        // 42 buff/debuff rows (the value of HERO_SKILL_RECOVERY used as a size), five entries
        // each.
        nSkillBuffType	= new int[HERO_SKILL_RECOVERY][];
        nSkillDeBuffType = new int[HERO_SKILL_RECOVERY][];
	    for( int i=0; i<HERO_SKILL_RECOVERY; i++ )
	    {
            nSkillBuffType[i] = new int[5];
            nSkillDeBuffType[i] = new int[5];
	    }
    }

	private static SkillManager _instance = null;
	/// <summary>
	/// Created on first access through the private constructor; Initialize must still be called
	/// before any method that uses the cached managers.
	/// </summary>
	public static SkillManager Instance
	{
		get
		{
			if (_instance == null) 
			{
				_instance = new SkillManager();
			}
			return _instance;
		}
	}

    /// <summary>
    /// Caches the other singletons first, because CoolTime_Init and the later lookups expect them;
    /// both table builders read only DataUtil.
    /// </summary>
    public void Initialize()
    {
        cUtil = Util.Instance;
        cSprite = ForceSprite.Instance;
        cMap = Map.Instance;
        cHero = Hero.Instance;
        cInventory = Inventory.Instance;
        cBattleChar = BattleChar.Instance;
        cItemManager = ItemManager.Instance;
        cCharInfoManager = CharInfoManager.Instance;
        cDistance = Distance.Instance;
        cAppoint = Appoint.Instance;
        cHeroAbilityManager = HeroAbilityManager.Instance;
        cItemOptionManager = ItemOptionManager.Instance;
        cGameInfoManager = GameInfoManager.Instance;
        cHotkeyManager = HotkeyManager.Instance;

        CoolTime_Init();
        SetBuffType_SkillNo();
	}

    /// <summary>
    /// Slot codes must be chosen before SetSkill_Learn walks them.
    /// </summary>
    public void SetSkill_Init()
    {
        SkillInfo_Init();
        SetSkill_Learn();
    }

    public void SkillInfo_Init()
    {
	    int nClass		= GameGlobal.m_pSlotInfo.nClass;
	    // Groups classes in threes: classes 1 to 3 give 0, classes 4 to 6 give 1.
	    int nMaster		= (nClass-1) / 3;
	    // HERO_SKILL_RISING is used here as the key of the skill table, not as a skill number.
	    int nCount		= DataUtil.GetCount( HERO_SKILL_RISING, 0 );
	    int nSlotCount	= 0;

	    for( int i=0; i<HERO_SKILL_EARTHQUAKE; i++ )
        {
            m_pMySkill[i].Init();
        }

	    for (int i = 0; i < nCount; i++)
	    {
		    // Column 0 of a skill row holds the class that may use it: 0 for every class, an exact
		    // class, or 51 and above for a whole group.
		    int nSkillClass = DataUtil.GetInfo( HERO_SKILL_RISING, 0, i, 0 );
		    if( nSkillClass == 0 || nSkillClass == nClass )
		    {
			    // Matching rows are packed into consecutive slots in table order, which keeps the
			    // no-gap rule GetMySkills and SetSkill_Learn depend on.
			    m_pMySkill[nSlotCount++].nCode = Util.GetCode( HERO_SKILL_RISING, 0, i );
		    }
		    else if( nSkillClass >= HERO_SKILL_GALAXYMAGNUM )
		    {
			    // Group tags start at 51: a class-5 hero has nMaster 1, so it takes rows tagged
			    // 52.
			    if( nMaster == (nSkillClass - HERO_SKILL_GALAXYMAGNUM) )
			    {
				    m_pMySkill[nSlotCount++].nCode = Util.GetCode( HERO_SKILL_RISING, 0, i );
			    }
		    }
	    }
    }

    public void SetSkill_Learn()
    {
        // Hotkey slots are numbered from 1, and every active skill of the class takes the next
        // number whether or not it is learnt yet.
        int nLv		= GameGlobal.m_pSlotInfo.prLevel.GetValue();
        int nClass	= GameGlobal.m_pSlotInfo.nClass;
        int	nMaster	= (nClass-1) / 3;
        int	nSlot	= 1;
        cHotkeyManager.SkillHotkey_Init();
        for( int i=0; i<HERO_SKILL_EARTHQUAKE; i++ )
        {
            CSkillInfo	pInfo	= m_pMySkill[i];

            // The first empty slot ends the walk, because slots are packed from the start.
            if (0 == pInfo.nCode) return;
            int nSkillClass	= DataUtil.GetInfo( pInfo.nCode, 0 );
            int nSkillType	= DataUtil.GetInfo( pInfo.nCode, 2 );
            int nLearnLV	= DataUtil.GetInfo( pInfo.nCode, 1 );

            if( nSkillClass == 0 || nSkillClass == nClass || 
                nMaster == nSkillClass - HERO_SKILL_GALAXYMAGNUM )
            {
                // Learnt skills get a usable hotkey and unlearnt active ones a placeholder via
                // LearnSkill_Setting; passive skills only get bLearn set.
                if( nLv >= nLearnLV )
                {
                    pInfo.bLearn = true;
                    if( nSkillType == SKILL_TYPE_ACTIVE )
                    {
                        cHotkeyManager.Hotkey_Setting( nSlot++, pInfo.nCode );
                    }
                }
                else
                {
                    if( nSkillType == SKILL_TYPE_ACTIVE )
                    {
                        cHotkeyManager.LearnSkill_Setting( nSlot++, pInfo.nCode );
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns the slot objects themselves, in slot order, whose column 2 equals type
    /// (SKILL_TYPE_ACTIVE or SKILL_TYPE_PASSIVE).
    /// </summary>
    public List<CSkillInfo> GetMySkills(int type)
    {
        List<CSkillInfo> ret = new List<CSkillInfo>();
	    for( int i=0; i<HERO_SKILL_EARTHQUAKE; i++ )
	    {
		    CSkillInfo	info = m_pMySkill[i];
		    if( info.nCode == 0 )
			    break;

		    int nType = DataUtil.GetInfo( info.nCode, 2 );
		    if( nType != type )
			    continue;

            ret.Add(info);
	    }

        return ret;
    }
    /// <summary>
    /// Returns the slot position of a code, or -1 when no slot holds it.
    /// </summary>
    public int GetSkillIndex( int nCode )
    {
	    for( int i=0; i<HERO_SKILL_EARTHQUAKE; i++ )
	    {
		    if( nCode != m_pMySkill[i].nCode )
			    continue;

		    return i;
	    }

	    return -1;
    }
    
    /// <summary>
    /// Copies the sixteen server fields straight into slots 0 to 15. It has to run after
    /// SkillInfo_Init, because slot order decides which skill each value lands on.
    /// </summary>
    public void SetSkill_Invest( server.SkillInfo info )
    {
        m_pMySkill[0].nInvest	= info.Skill0;
        m_pMySkill[1].nInvest	= info.Skill1;
        m_pMySkill[2].nInvest	= info.Skill2;
        m_pMySkill[3].nInvest	= info.Skill3;
        m_pMySkill[4].nInvest	= info.Skill4;
        m_pMySkill[5].nInvest	= info.Skill5;
        m_pMySkill[6].nInvest	= info.Skill6;
        m_pMySkill[7].nInvest	= info.Skill7;
        m_pMySkill[8].nInvest	= info.Skill8;
        m_pMySkill[9].nInvest	= info.Skill9;
        m_pMySkill[10].nInvest	= info.Skill10;
        m_pMySkill[11].nInvest	= info.Skill11;
        m_pMySkill[12].nInvest	= info.Skill12;
        m_pMySkill[13].nInvest	= info.Skill13;
        m_pMySkill[14].nInvest	= info.Skill14;
        m_pMySkill[15].nInvest	= info.Skill15;
    }

    /// <summary>
    /// Sized to the number of skill rows. The first call allocates; later calls pass the same array
    /// to Util.Memset instead of reallocating.
    /// </summary>
    public void CoolTime_Init()
    {
	    int nSkillKind = DataUtil.GetCount( HERO_SKILL_RISING, 0 );

	    if( prSkillCoolTime == null )
	    {
            prSkillCoolTime = new Protect[nSkillKind];
            for( int i=0; i<nSkillKind; i++ )
            {
                prSkillCoolTime[i] = new Protect( 0 );
            }
	    }
	    else
	    {
            Util.Memset(prSkillCoolTime);
	    }
    }

    /// <summary>
    /// Cool time is scaled in per-mille by passives and then in percent by the VIP bonus, and
    /// capped at the table value. Example: base 10000, passive 200, VIP 10 gives 10000*800/1000 =
    /// 8000, then 8000*90/100 = 7200.
    /// </summary>
    public int GetMaxCoolTime( int nCode )
    {
	    int nNo				= Util.GetNo( nCode );
	    int nSkillLV		= 0;
	    int nSkillCoolTime	= DataUtil.GetInfo( nCode, 3 );
	    int nPassiveTime	= 0;

	    // Only the dash adds its own level bonus: level times column 23, in per-mille.
	    if( nNo == HERO_SKILL_DASH )
	    {
		    nSkillLV		= GetSkillLevel( nCode );
		    int nAddTime	= DataUtil.GetInfo( nCode, 23 );

		    nPassiveTime	+= (nSkillLV * nAddTime);
	    }
	    nPassiveTime	+= cHeroAbilityManager.GetSkillCoolTime();

	    int nCoolTime		= nSkillCoolTime * (1000 - nPassiveTime) / 1000;
        nCoolTime = nCoolTime * (100 - PaymentManager.m_pVipInfo.prSkillCoolTime.GetValue()) / 100;
	    // The cap keeps negative reductions from making the cool time longer than the table value.
	    return Math.Min( nCoolTime, nSkillCoolTime );
    }

    /// <summary>
    /// Level is investment plus one once learnt, so a learnt skill with no investment is level 1
    /// and an unlearnt one is 0.
    /// </summary>
    public int GetSkillLevel( int nCode )
    {
        int		nSkillIndex = GetSkillIndex( nCode );
        bool	bLearn		= m_pMySkill[nSkillIndex].bLearn;
        int		nInvest		= m_pMySkill[nSkillIndex].nInvest;

        if( bLearn )
            return nInvest + 1;

        return 0;
    }

    /// <summary>
    /// Combines level with column 1 of the skill record. Example: learnt with nInvest 2 and column
    /// 1 equal to 10 gives 3*3 + 10 = 19.
    /// </summary>
    public int GetEnchantLevel( int nCode )
    {
        int nSkillIndex = GetSkillIndex( nCode );
        bool bLearn		= m_pMySkill[nSkillIndex].bLearn;
        int nInvest		= m_pMySkill[nSkillIndex].nInvest;

        if( bLearn )
            return (nInvest+1) * 3 + DataUtil.GetInfo( nCode, 1 );

        return 0;
    }
    /// <summary>
    /// Finds the row of the cost table (keyed by HERO_SKILL_SLOWHEAL) whose type matches column 1
    /// of the skill. It then picks column 1+nInvest of that row, so each point of investment moves
    /// one column right; it returns 0 when no row matches.
    /// </summary>
    public int GetSkillCost( int nCode )
    {
        int		nSkillIndex = GetSkillIndex( nCode );
        int		nCostType	= DataUtil.GetInfo( nCode, 1 );
        int		nCount		= DataUtil.GetCount( HERO_SKILL_SLOWHEAL, 0 );

        for( int i=0; i<nCount; i++ )
        {
            int		nType	= DataUtil.GetInfo( HERO_SKILL_SLOWHEAL, 0, i, 0 );

            if( nType != nCostType )
                continue;

            return DataUtil.GetInfo( HERO_SKILL_SLOWHEAL, 0, i, 1+m_pMySkill[nSkillIndex].nInvest );
        }
        return 0;
    }
    public void SetSkillEnchant( int index )
    {
	    bool	bLearn	= m_pMySkill[index].bLearn;
	    int		nInvest	= m_pMySkill[index].nInvest;

	    // Investment stops at 9, so skill level tops out at 10; unlearnt skills can't be
	    // enchanted.
	    if( bLearn == false || nInvest >= 9 )
	    {
		    ToastManager.Instance.ShowMessage( ToastManager.KIND_NOTSKILLENCHANT );
		    return;
	    }

	    m_pMySkill[index].nInvest++;
	    ToastManager.Instance.ShowMessage( ToastManager.KIND_SKILLENCHANT );
    }
    /// <summary>
    /// Adds column 26 per level above 1 to the base cost in column 9, zeroes it outside game mode
    /// 0, then applies a per-mille saving. Example: base 20, add 5, level 3, saving 100 gives
    /// 20+2*5 = 30, then 30*900/1000 = 27.
    /// </summary>
    public int Get_SkillUseMP( int nCode )
    {
	    int		nSkillLV	= GetSkillLevel( nCode );
	    int		nUseMP		= DataUtil.GetInfo( nCode, 9 );
	    int		nAddMP		= DataUtil.GetInfo( nCode, 26 );
        int     nSavePer    = cHeroAbilityManager.GetPassiveUseMP();

        nUseMP += (nSkillLV - 1) * nAddMP;
        if (cGameInfoManager.m_nGameMode != 0) nUseMP = 0;
        return (nUseMP * (1000 - nSavePer))/ 1000;
    }
    public void SetBuffType_SkillNo()
    {
	    // Builds the reverse index from buff type to skill rows. Column 17 is the buff type and
	    // column 13 the debuff type, both 1-based, with 0 meaning none.
	    int		nSkillKind	= DataUtil.GetCount( HERO_SKILL_RISING, 0 );

	    for( int i=0; i<HERO_SKILL_RECOVERY; i++ )
	    {
            // Each row is reset to -1 so the scan below can spot free entries.
            Util.Memset(nSkillBuffType[i], -1 );
	    }

	    for( int i=0; i<9; i++ )
	    {
            Util.Memset(nSkillDeBuffType[i], -1 );
	    }

	    for( int i=0; i<nSkillKind; i++ )
	    {
		    int	nCode		= Util.GetCode( HERO_SKILL_RISING, 0, i );
		    int nBuffType	= DataUtil.GetInfo( nCode, 17 );
		    int	nDeBuffType	= DataUtil.GetInfo( nCode, 13 );

		    if( nBuffType != 0 )
		    {
			    // Takes the first free entry of the type's row; a sixth skill with the same type
			    // finds none and is not recorded.
			    for( int j=0; j<5; j++ )
			    {
				    if( nSkillBuffType[nBuffType-1][j] == -1 )
				    {
					    nSkillBuffType[nBuffType-1][j] = i;
					    break;
				    }
			    }
		    }
		    if( nDeBuffType != 0 )
		    {
			    for( int j=0; j<5; j++ )
			    {
				    if( nSkillDeBuffType[nDeBuffType-1][j] == -1 )
				    {
					    nSkillDeBuffType[nDeBuffType-1][j] = i;
					    break;
				    }
			    }
		    }
	    }
    }
    /// <summary>
    /// Returns the stored row itself, so callers see -1 for unused entries and must not change it;
    /// nBuffType is 1-based.
    /// </summary>
    public int[]	GetBuffType_SkillNo( int nBuffType )
    {
	    return nSkillBuffType[nBuffType-1];
    }

    public int[] GetDeBuffType_SkillNo(int nBuffType)
    {
	    return nSkillDeBuffType[nBuffType-1];
    }

    /// <summary>
    /// Scales pTarget.nDamage in place, in per-mille steps. The first step uses the skill's damage
    /// column (10 + nDmgType) times 10 plus per-level growth from column 27; the second adds the
    /// attacker's passives minus the defender's skill-damage reduction.
    /// </summary>
    public void SetSkillAttackDamage( CTargetInfo pTarget )
    {
	    int	nSkillNo			= pTarget.pAttackInfo.nSkillNo;
	    int nSkillLV			= pTarget.pAttackInfo.nSkillLevel;
	    int	nCode				= Util.GetCode( HERO_SKILL_RISING, 0, nSkillNo );
	    int nDamage				= DataUtil.GetInfo( nCode, HERO_SKILL_DASHKICK + pTarget.nDmgType );
	    int nSkillDmg			= DataUtil.GetInfo( nCode, HERO_SKILL_GLACIERORB );
	    int	nDmgPassive			= 0;
	    int nDmgPassiveIncrease	= 0;

	    if( pTarget.nAttacker == (int)DataUtil.ATTACK_KIND.ATTACK_KIND_HERO )
	    {
		    nDmgPassive					= cHeroAbilityManager.GetPassiveDamage();
		    nDmgPassiveIncrease			= cHeroAbilityManager.GetSkillDamageIncrease();
		    if( pTarget.nTarget == (int)DataUtil.ATTACK_KIND.ATTACK_KIND_CHAR )
		    {
			    CBattleObj	pObject		= cBattleChar.m_pBattle[pTarget.nTargetIndex];
			    nDmgPassiveIncrease		-= cCharInfoManager.GetSkillDamageDecrease( pObject.pCharInfo );
		    }
		    // Example: damage 1000, column value 5, level 3, growth 20 gives 1000 +
		    // 1000*(50+40)/1000 = 1090; with passives 30+20 this becomes 1090 + 1090*50/1000 =
		    // 1144.
		    pTarget.nDamage			= pTarget.nDamage + (pTarget.nDamage * (nDamage * HERO_SKILL_DASHKICK + (nSkillLV - 1) * nSkillDmg)) / 1000;
		    pTarget.nDamage			= pTarget.nDamage + (pTarget.nDamage * (nDmgPassive + nDmgPassiveIncrease)) / 1000;
	    }
	    else if( pTarget.nAttacker == (int)DataUtil.ATTACK_KIND.ATTACK_KIND_CHAR )
	    {
		    CBattleObj	pObject		= cBattleChar.m_pBattle[pTarget.nAttackerIndex];
		    nDmgPassive				= cCharInfoManager.GetPassiveDamage( pObject.pCharInfo );
		    nDmgPassiveIncrease		= cCharInfoManager.GetSkillDamageIncrease( pObject.pCharInfo );
		    if( pTarget.nTarget == (int)DataUtil.ATTACK_KIND.ATTACK_KIND_HERO )
		    {
			    nDmgPassiveIncrease	-= cHeroAbilityManager.GetSkillDamageDecrease();
		    }
		    pTarget.nDamage			= pTarget.nDamage + (pTarget.nDamage * (nDamage * HERO_SKILL_DASHKICK + (nSkillLV - 1) * nSkillDmg)) / 1000;
		    pTarget.nDamage			= pTarget.nDamage + (pTarget.nDamage * (nDmgPassive + nDmgPassiveIncrease)) / 1000;
	    }
	    else if( pTarget.nAttacker == (int)DataUtil.ATTACK_KIND.ATTACK_KIND_MONSTER )
	    {
		    // Monsters have no skill bonus of their own; only the hero's reduction applies, so the
		    // damage is unchanged when a monster hits anything else.
		    if( pTarget.nTarget == (int)DataUtil.ATTACK_KIND.ATTACK_KIND_HERO )
		    {
			    nDmgPassiveIncrease	-= cHeroAbilityManager.GetSkillDamageDecrease();
		    }
		    pTarget.nDamage			= pTarget.nDamage + (pTarget.nDamage * nDmgPassiveIncrease) / 1000;
	    }
    }

    /// <summary>
    /// Copies the attack info into the target and then sets nDmgPer, the share of damage this hit
    /// carries, in percent.
    /// </summary>
    public void SetTargetAttackInfo( CTargetInfo pTarget, CAttackInfo pAttackInfo )
    {
	    CAttackInfo	pTargetAttackInfo = pTarget.pAttackInfo;

	    Util.SetAttackInfo( pTargetAttackInfo, pAttackInfo );

	    if( pTarget.nAttacker == (int)DataUtil.ATTACK_KIND.ATTACK_KIND_PET )
	    {
		    if( pTarget.nTarget == (int)DataUtil.ATTACK_KIND.ATTACK_KIND_PET )
		    {
			    // Pet hitting pet splits 100 evenly by hit count with integer division: 3 hits
			    // give 33 each.
			    pTarget.nDmgPer	= 100 / pTargetAttackInfo.nMaxAttack;
		    }
		    else
		    {
			    pTarget.nDmgPer	= 100;
		    }
	    }
	    else if( pTarget.nAttacker == (int)DataUtil.ATTACK_KIND.ATTACK_KIND_MONSTER || 
				    pTarget.nAttacker == (int)DataUtil.ATTACK_KIND.ATTACK_KIND_SKILL )
	    {
		    if( pTargetAttackInfo.nSkillNo == -1 )
		    {
			    pTarget.nDmgPer			= 100;
		    }
		    else
		    {
			    // Monster and skill attacks deal full damage on a plain attack and 30 per hit when
			    // a skill number is set.
			    pTarget.nDmgPer			= 30;
		    }
	    }
	    else
	    {
		    int		nAniCnt		= 1 + (pTargetAttackInfo.nCurAttack - 1);
		    if( pTargetAttackInfo.nSkillNo == -1 )
		    {
			    int	nAttackType	= pTargetAttackInfo.nAttackType;
			    if( pTarget.nAttacker == (int)DataUtil.ATTACK_KIND.ATTACK_KIND_HERO )
			    {
				    // The hit-share table keeps five attack-type rows per class, so class 3 with
				    // attack type 2 reads row 12; the column is the current hit number.
				    nAttackType	+= (GameGlobal.m_pSlotInfo.nClass - 1) * 5;
			    }
			    else if( pTarget.nAttacker == (int)DataUtil.ATTACK_KIND.ATTACK_KIND_CHAR )
			    {
				    nAttackType	+= (cBattleChar.m_pBattle[pTarget.nAttackerIndex].pCharInfo.nClass - 1) * 5;
			    }
			    pTarget.nDmgPer		= DataUtil.GetInfo( HERO_SKILL_HEAVENSIMPACT, 0, nAttackType, nAniCnt );
		    }
		    else
		    {
			    pTarget.nDmgPer		= DataUtil.GetInfo( HERO_SKILL_HEAVENSIMPACT, 1, pTargetAttackInfo.nSkillNo, nAniCnt );
		    }
	    }
    }

    /// <summary>
    /// Fills the damage area and places it at (0,0); the overload below takes an explicit position
    /// instead.
    /// </summary>
    public void SetSkillDamage( CSkillDamage pDamage, int nShake, int nDmgFrame, int nDmgStartAngle, int nDmgEndAngle, int nDmgRangeW, int nDmgRangeH, CActionValue pActionValue )
    {
	    pDamage.nDmgShake			= nShake;
	    pDamage.nDmgFrame			= nDmgFrame;
	    pDamage.nDmgStartAngle		= nDmgStartAngle;
	    pDamage.nDmgEndAngle		= nDmgEndAngle;
	    pDamage.nDmgRangeW			= nDmgRangeW;
	    pDamage.nDmgRangeH			= nDmgRangeH;

	    Util.SetPoint( pDamage.ptDmg, 0, 0 );
	    Util.SetActionValue( pDamage.pActionValue, pActionValue );
    }

    public void SetSkillDamage( CSkillDamage pDamage, int nShake, int nDmgFrame, int nDmgStartAngle, int nDmgEndAngle, int nDmgRangeW, int nDmgRangeH, CActionValue pActionValue, CPoint ptPos )
    {
	    pDamage.nDmgShake			= nShake;
	    pDamage.nDmgFrame			= nDmgFrame;
	    pDamage.nDmgStartAngle		= nDmgStartAngle;
	    pDamage.nDmgEndAngle		= nDmgEndAngle;
	    pDamage.nDmgRangeW			= nDmgRangeW;
	    pDamage.nDmgRangeH			= nDmgRangeH;

	    Util.SetPoint( pDamage.ptDmg, ptPos );
	    Util.SetActionValue( pDamage.pActionValue, pActionValue );
    }
    /// <summary>
    /// Resets an effect slot to default zoom 100, no delay and no repeat at (0,0). Each slot index
    /// moves the animation number by two: index 2 uses nAniNo + 4.
    /// </summary>
    public void SkillEffect_Setting( CSkillTarget pSkillTarget, int nIndex, int nLayer, int nAniNo )
    {
	    CSkillEffect	pEffect		= pSkillTarget.pEffect[nIndex];

	    pEffect.nLayer				= nLayer;
	    pEffect.nZoom				= 100;
	    pEffect.nAniNo				= nAniNo + (nIndex << 1);
	    pEffect.nTime				= 0;

	    pEffect.ptPos.x				= 0;
	    pEffect.ptPos.y				= 0;
	    Util.FrameInfo_Init( pEffect.pFrameInfo );
    	
	    pEffect.nRepeat				= 0;
    }
    /// <summary>
    /// Explicit variant: the animation number is used as given, with no index offset.
    /// </summary>
    public void SkillEffect_Setting( CSkillTarget pSkillTarget, int nIndex, int nLayer, int nAniNo, int nTime, int nPosX, int nPosY, int nRepeat, int nZoom )
    {
	    CSkillEffect	pEffect		= pSkillTarget.pEffect[nIndex];

	    pEffect.nLayer				= nLayer;
	    pEffect.nZoom				= nZoom;
	    pEffect.nAniNo				= nAniNo;
	    pEffect.nTime				= nTime;

	    pEffect.ptPos.x				= nPosX;
	    pEffect.ptPos.y				= nPosY;

	    Util.FrameInfo_Init( pEffect.pFrameInfo );
    	
	    pEffect.nRepeat				= nRepeat;
    }

    /// <summary>
    /// Rebuilds slots and hotkeys from the current class and level first, then applies the server
    /// investment by slot order.
    /// </summary>
    public void ConvertFromServer( server.SkillInfo info )
    {
        SetSkill_Init();
        SetSkill_Invest( info );
    }
}
