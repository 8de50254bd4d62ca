/*
 * Keeps a fixed pool of monster slots for the current map and runs each monster's whole life. It
 * loads monsters from packed map records or through the script, infinite-tower, summon and
 * pet-dungeon loaders, and shares their sprites and textures through per-kind cache tables. Each
 * frame it runs AI, debuffs, action timers, movement, attacks, death, respawn countdowns and
 * drawing. Object_Proc is the normal per-frame entry; RaidObject_Proc replays queued server states
 * for monsters that are not bots. Initialize must run before any load because it wires the
 * singletons and allocates the cache tables, and Monster_Release fills those tables with -1, the
 * marker Monster_Sprite_Load treats as "not loaded yet".
 */
using System.Collections;
using System.Collections.Generic;
using server;
using AssetBundles;

public class Monster
{
	/// <summary>
	/// Size of the m_pMon slot pool. It is also reused as a plain 30-tick debuff duration in
	/// Set_WeaponDeBuff.
	/// </summary>
	public const int MAX_MONSTER_COUNT = 30;
	/// <summary>
	/// Size of the sprite, effect-sprite and image caches, the summon position buffer and each
	/// monster's action list. It is also reused as a plain divisor or cap: weapon debuff time, the
	/// angry-level cap and speed divisor, summon placement retries, and the raid queue catch-up
	/// threshold.
	/// </summary>
	public const int MAX_MONSUMMON_COUNT = 10;
	public const int MONSTER_CODE = 61000;

	//monster_quest_state
	public const int MONSTER_QUESTSTATE_CLOSE = 0;
	public const int MONSTER_QUESTSTATE_OPEN = 1;
	public const int MONSTER_QUESTSTATE_COMPLETE = 2;

	//target_type
	public const int TARGET_TYPE_MONSTER = 0; 
	public const int TARGET_TYPE_ALLY = 1; 
	public const int TARGET_TYPE_ENEMY = 2; 
	public const int TARGET_TYPE_CHANGE = 3; 

	//monster_state
	public const int MONSTER_STATE_ROAMING = 0;
	public const int MONSTER_STATE_FOLLOW = 1;
	public const int MONSTER_STATE_RETURN = 2;

	//monster_attribute
	public const int MONSTER_ATT_NORMAL = 0;
	public const int MONSTER_ATT_SCRIPT = 1;
	public const int MONSTER_ATT_SUMMON = 2;
	public const int MONSTER_ATT_RESPONSE = 3;
	public const int MONSTER_ATT_TRAP = 50;

	//load
	public int m_nMonCount;
	public int m_nMonSprCount;
	public int m_nMonImgCount;
	public int m_nSummonImgCount;
	/// <summary>
	/// Asset caches holding -1 for "not loaded", otherwise a slot index. m_nSprLoad is indexed by
	/// monster number and points into m_pMonSpr and m_pMonEffectSpr. m_nImgLoad and
	/// m_nSummonImgLoad are indexed by sprite number and point into m_pMonImg and m_pSummonImg.
	/// </summary>
	public int[] m_nSprLoad;
	public int[] m_nImgLoad;
	public int[] m_nSummonImgLoad;

	/// <summary>
	/// Preallocated pools filled in the constructor and never replaced. Loaders only pick indexes
	/// into them, so ten sprite slots give room for ten distinct monster kinds per map.
	/// </summary>
	public CMonObj[] m_pMon = new CMonObj[MAX_MONSTER_COUNT];
	public CSprite[] m_pMonSpr = new CSprite[MAX_MONSUMMON_COUNT];
	public CSprite[] m_pMonEffectSpr = new CSprite[MAX_MONSUMMON_COUNT];
	public CImage[] m_pMonImg = new CImage[MAX_MONSUMMON_COUNT];
	public CImage[] m_pSummonImg = new CImage[3];

	//buff
	private int[] nAbilityOffset = new int[]{6, 6, 6, 7, 8, 9, 10, 11};
	/// <summary>
	/// Common-sprite animation per abnormal debuff type, indexed by type minus 1 in
	/// DeBuffEffect_Draw.
	/// </summary>
	private int[] nDebuffAniNo = new int[]{240, 241, 242, 243, 244, 245, 246, 247, 248};

	/// <summary>
	/// Per-mille HP bonus for a boss, indexed by m_nBossFriend - 1. For m_nBossFriend 2 the value
	/// becomes value * (1000 + 2000) / 1000, which is three times the base HP.
	/// </summary>
	private int[] nHpBuff = new int[]{1000, 2000, 3000, 4000};

	//target
	public int m_nTargetMon;
	public int m_nTargetTime;

	//data
	public int MonID;

	//singleton
	private static Monster _instance = null;
	/// <summary>
	/// Lazily created on first access. Initialize still has to be called separately to fill the
	/// cached references below.
	/// </summary>
	public static Monster Instance
    {
		get
        {
			if(_instance == null)
            {
				_instance = new Monster();
            }

			return _instance;
        }
    }

	//instance
	private GameGlobal cGameGlobal;
	private ForceSprite cSprite;
	private Map cMap;
	private Hero cHero;
	private BattleChar cBattleChar;
	private MapObject cMapObject;
	private Util cUtil;
	private Graphics cGraphics;
	private MonAI cMonAI;
	private CSBInfo sb;
	private ForceScript cScript;
	private QuestManager cQuestManager;
	private Distance cDistance;
	private Appoint cAppoint;
	private MonSkill cMonSkill;
	private AutoAttack cAutoAttack;
	private GameInfoManager cGameInfoManager;
	private SkillManager cSkillManager;
	private BuffManager cBuffManager;
	private DungeonManager cDungeonManager;
	private DungeonBossManager cDungeonBossManager;
	private SystemManager cSystemManager;
	private HeroAbilityManager cHeroAbilityManager;
	private CSlotInfo pSlotInfo;

	//temp
	private CActionValue pActionValue = new CActionValue();
	private CPoint ptChar = new CPoint();
	private CPoint ptEffect = new CPoint();
	private CPoint ptSprite = new CPoint();
	private CPoint ptTarget = new CPoint();
	private CPoint ptMonTarget = new CPoint();
	private CPoint[] ptSummon = new CPoint[MAX_MONSUMMON_COUNT];

	/// <summary>
	/// Guards Monster_Response so the tile-attribute change runs once until Monster_SortInit resets
	/// it to 0.
	/// </summary>
	private int nResponseCount;

    /// <summary>
    /// Fills every pool slot with an object so loaders and per-frame code can index the arrays
    /// without null checks.
    /// </summary>
    public Monster()
	{
		for(int i = 0; i < MAX_MONSTER_COUNT; i++)
        {
			m_pMon[i] = new CMonObj();
        }

		for(int i = 0; i < MAX_MONSUMMON_COUNT; i++)
        {
			m_pMonSpr[i] = new CSprite();
		}

		for(int i = 0; i < MAX_MONSUMMON_COUNT; i++)
		{
			m_pMonEffectSpr[i] = new CSprite();
		}

		for(int i = 0; i < MAX_MONSUMMON_COUNT; i++)
        {
			m_pMonImg[i] = new CImage();
        }

		for(int i = 0; i < 3; i++)
        {
			m_pSummonImg[i] = new CImage();
        }

		for (int i = 0; i < MAX_MONSUMMON_COUNT; i++)
		{
			ptSummon[i] = new CPoint();
		}
	}

	#region Component
	/// <summary>
	/// Wires the singletons and sizes the cache tables by the data tables' kind counts. The new
	/// tables start at 0, not -1, so Monster_Release must run before the first Monster_Sprite_Load
	/// treats an entry as unloaded.
	/// </summary>
	public void Initialize()
	{
		cGameGlobal = Singleton<GameGlobal>.Instance;
		cSprite = ForceSprite.Instance;
		cMap = Map.Instance;
		cHero = Hero.Instance;
		cBattleChar = BattleChar.Instance;
		cMapObject = MapObject.Instance;
		cUtil = Util.Instance;
		cGraphics = Graphics.Instance;
		cMonAI = MonAI.Instance;
		sb = CSBInfo.Instance;
		cScript = ForceScript.Instance;
		cQuestManager = QuestManager.Instance;
		cDistance = Distance.Instance;
		cAppoint = Appoint.Instance;
		cMonSkill = MonSkill.Instance;
		cAutoAttack = AutoAttack.Instance;
		cGameInfoManager = GameInfoManager.Instance;
		cSkillManager = SkillManager.Instance;
		cBuffManager = BuffManager.Instance;
		cDungeonManager = DungeonManager.Instance;
		cDungeonBossManager = DungeonBossManager.Instance;
		cSystemManager = SystemManager.Instance;
		cHeroAbilityManager = HeroAbilityManager.Instance;
		pSlotInfo = GameGlobal.m_pSlotInfo;

		// Indexed by monster number and sprite number respectively. Those numbers must stay below
		// DATA_MONSTER_KIND_COUNT.
		m_nSprLoad = new int[DataUtil.DATA_MONSTER_KIND_COUNT];
		m_nImgLoad = new int[DataUtil.DATA_MONSTER_KIND_COUNT];
		m_nSummonImgLoad = new int[DataUtil.DATA_HEROSUMMON_KIND_COUNT];

		MonID = 0;
	}
	#endregion

	#region Load
	/// <summary>
	/// Puts every slot back into a blank, dead state before a map loads. nResponseTime of 100000000
	/// keeps Object_Proc from reviving a slot for practical purposes, and the raid delay of 3 means
	/// _RaidObject_Proc starts acting on its third call once a queue exists.
	/// </summary>
	public void Monster_LoadInit() {
		m_nTargetMon = -1;
		m_nTargetTime = -1;

		for( int i = 0 ; i < MAX_MONSTER_COUNT ; ++i ) {
			CMonObj pMon = m_pMon[i];
			pMon.bLive = false;
			pMon.nCode = 0;
			pMon.nAtt = 0;
			pMon.nResponseTime = 100000000;
			pMon.pRaidInfoQueue = null;
			pMon.nRaidDelay = 3;
			pMon.bBot = false;
			pMon.pScpObj.bScript = false;
			pMon.pScpObj.bMove = false;
			pMon.pScpObj.bAct = false;

			Damage_Init( pMon );
		}
	}

	/// <summary>
	/// Allocates one skill-debuff entry per row of the skill buff table the first time a slot is
	/// used, then reuses that array. Every call resets all entries and the three weapon-debuff
	/// entries, which must already exist on the CMonObj.
	/// </summary>
	public void Monster_Buff_Init(CMonObj pMon)
	{
		int nBuffCount = DataUtil.GetCount(DataUtil.DATA_SKILLBUFFTABLE, 0);

		if (pMon.pSkillDeBuff == null)
		{
			// Allocated only once per slot, so the buff table's row count must not change while
			// the slot lives.
			pMon.pSkillDeBuff = new CBuffInfo[nBuffCount];
			for (int i = 0; i < nBuffCount; i++) {
				pMon.pSkillDeBuff[i] = new CBuffInfo();
			}
		}
		for(int i = 0; i < nBuffCount; i++)
        {
			cBuffManager.BuffInfo_Init(pMon.pSkillDeBuff[i]);
        }
		for(int i = 0; i < 3; i++)
        {
			cBuffManager.WeaponDeBuffInfo_Init(pMon.pWeaponDeBuff[i]);
        }
	}

	/// <summary>
	/// Picks one of the three weapon-debuff slots from the weapon kind. Kind 48 uses slot 0 with
	/// time nAddValue / 10 (150 gives 15) and value 0. Kind 54 uses slot 1 with the value as a
	/// per-mille slow for 60 ticks. Any other kind uses slot 2 for 30 ticks. Get_MonMoveSpeed reads
	/// slot 1 and Monster_Control_Check reads slot 2.
	/// </summary>
	public void Set_WeaponDeBuff(CMonObj pMon, int nKind, int nAddValue)
	{
		int nBuffIndex;
		int nDebuffValue = 0;
		int nDebuffTime;

		if (nKind == 48)
		{
			nBuffIndex = 1;
			nDebuffTime = nAddValue / MAX_MONSUMMON_COUNT;
		}
		else if (nKind == 54)
		{
			nBuffIndex = 2;
			nDebuffValue = nAddValue;
			nDebuffTime = 60;
		}
		else
		{
			nBuffIndex = 3;
			nDebuffTime = MAX_MONSTER_COUNT;
		}

		// nBuffIndex runs 1 to 3, so the minus one maps it onto the array positions 0 to 2.
		CWeaponBuffInfo pBuffInfo = pMon.pWeaponDeBuff[nBuffIndex - 1];
		pBuffInfo.nValue = nDebuffValue;
		pBuffInfo.nRemainTime = nDebuffTime;
	}

	/// <summary>
	/// Reads three skill-type entries starting at column 29 and counts them up to the first zero;
	/// {5, 7, 0} gives 2, and a zero in the first entry gives 0.
	/// </summary>
	public int Get_SkillCount(CMonObj pMon)
	{
		int nSkillCount = 0;
		int[] pSkillType = DataUtil.GetInfoArray(pMon.nCode, 29, 3);
		for(int i = 0; i < 3; i++)
        {
			if(pSkillType[i] == 0) { break;}
			nSkillCount++;
        }

		return nSkillCount;
	}

	/// <summary>
	/// Registers every slot with the map's draw-sort table as kind 6 under its own index and marks
	/// it dead. It also re-arms Monster_Response.
	/// </summary>
	public void Monster_SortInit() {
		for( int i = 0 ; i < MAX_MONSTER_COUNT ; i++ ) {
			cMap.Set_ObjectSort_Info( cMap.m_pSort[i], 6 , 0 , i );
			m_pMon[i].bLive = false;
		}

		nResponseCount = 0;
		
	}

	/// <summary>
	/// Spawns a summoned monster into a slot chosen by the map and does nothing when the map
	/// reports no free slot. It uses load type 5, so Monster_Setting makes it live at once, and its
	/// respawn time of 100000000 keeps it from coming back.
	/// </summary>
	public void Monster_SummonLoad( int nCode, CPoint ptPos ) {
		int nIndex = cMap.GetSummonMonIndex();
		if( nIndex < 0 ) { return; }
		CMonObj pMon = m_pMon[nIndex];
		// The 200000000 base keeps summon IDs apart from the 100000000 base used for map-loaded
		// monsters. SetMonsterInfo and SetMonsterHPInfo look monsters up by nMonID.
		pMon.nMonID = 200000000 + nIndex; //specialMonID
		pMon.nCode = nCode;
		pMon.nLayer = 3;
		// The slot is counted only when its old nAtt is NORMAL, as it is after Monster_LoadInit.
		// Reusing a slot that already held a summon then does not grow m_nMonCount again.
		if (pMon.nAtt == MONSTER_ATT_NORMAL) m_nMonCount++;
		pMon.nAtt = MONSTER_ATT_SUMMON;
		Util.SetPoint( pMon.ptResponse , ptPos );
		pMon.nMaxResponseTime = 100000000;
		
		Monster_Sprite_Load( pMon , 5 , pMon.nMaxResponseTime , nIndex );
	}

	/// <summary>
	/// Parses one monster record at cursor nSkip[0] and fills slot nIndex[0]. Both arrays act as
	/// by-reference ints, so the caller sees the advanced cursor and the next slot index. The
	/// record is a layer byte, one skipped byte, three shorts (attribute, x, y), one skipped byte
	/// and two skipped shorts: the same widths Monster_LoadSkip steps over.
	/// </summary>
	public void Monster_Load( int nLoadType, int nCode, int[] nIndex, byte[] pData, int[] nSkip )
	{
		CMonObj pMon = m_pMon[nIndex[0]];
		pMon.nMonID = 100000000 + nIndex[0];
		pMon.nCode = nCode;
		// The mask keeps the byte unsigned, so a stored 200 stays 200 instead of becoming
		// negative.
		pMon.nLayer = (int)(pData[nSkip[0]++] & 0xFF);
		
		nSkip[0]++;
		pMon.nAtt = ByteUtil.ToShort( pData, nSkip );
		
		pMon.ptResponse.x = ByteUtil.ToShort( pData, nSkip );
		pMon.ptResponse.y = ByteUtil.ToShort( pData, nSkip );
        nSkip[0]++;
		
		nSkip[0] += 2;
		nSkip[0] += 2;

		// Chooses the respawn delay in frames. When the map's column-2 kind is 5, the main quest's
		// column 2 is 16 and is set on this map, and the player's level has reached the quest's
		// level, the monster never returns. Otherwise a NORMAL monster with a non-zero column 45
		// uses that value (600 means it revives 600 frames after death), and everything else never
		// returns.
		CQuestInfo pQuestInfo = cQuestManager.m_pCurMainQuest;
		int nMap = Util.GetCode(DataUtil.DATA_MAPTABLE, 0, pSlotInfo.nCurMap);
		int nMapIndex = DataUtil.GetInfo(nMap, 2);
		int nQuestIndex = DataUtil.GetInfo(pQuestInfo.nCode, 2);
		int nQuestMap = DataUtil.GetInfo(pQuestInfo.nCode, 12);
		int type = DataUtil.GetInfo(pMon.nCode, 45);

		int nQuestLevel = DataUtil.GetInfo(pQuestInfo.nCode, 0);
		int level = pSlotInfo.prLevel.GetValue();
		if ( nMapIndex == 5 && nQuestLevel <= level && nQuestIndex == 16 && nMap == nQuestMap ) {
			pMon.nMaxResponseTime = 100000000;
		} else if(pMon.nAtt == 0 && type != 0) {
            pMon.nMaxResponseTime = type;
        } else {
			pMon.nMaxResponseTime = 100000000;
		}
        // The load counts toward both this class's slot count and the map's alive-monster tally.
        Monster_Sprite_Load( pMon, nLoadType, pMon.nMaxResponseTime, nIndex[0] );
        nIndex[0]++;

		m_nMonCount++;
        cMap.m_nAliveMon++;
	}

	/// <summary>
	/// Works out which sprite and image numbers a monster code uses. With no sprite code in column
	/// 1, the type is 1 and the sprite number is the monster's own number; the image comes from
	/// column 2, or is the monster number when that is 0. With a sprite code, both numbers and the
	/// type come from that code. Each call returns a new object.
	/// </summary>
	public static CMonSprInfo GetMonsterSpriteNo(int nMonCode)
	{
		CMonSprInfo pMonSprInfo;
		pMonSprInfo = new CMonSprInfo();
		int nMonNo = Util.GetNo(nMonCode);
		int nSprCode = DataUtil.GetInfo(nMonCode, 1);
		int nImgCode = DataUtil.GetInfo(nMonCode, 2);			
		int nSprNo;
		int nImgNo;
		int nSprType;
		if(nSprCode == 0)
        {
			nSprType = 1;
			nSprNo = nMonNo;
			if(nImgCode == 0)
			{
				nImgNo = nMonNo;
			}
			else
            {
				nImgNo = Util.GetNo(nImgCode);
            }
		}
		else
		{
			nSprNo = Util.GetNo(nSprCode);
			nImgNo = nSprNo;
			nSprType = Util.GetType(nSprCode);
		}
		pMonSprInfo.nMonNo = nMonNo;
		pMonSprInfo.nSprType = nSprType;
		pMonSprInfo.nSprNo = nSprNo;
		pMonSprInfo.nImgNo = nImgNo;

		return pMonSprInfo;
	}

	/// <summary>
	/// Attaches shared sprite, image and effect assets to a monster, loading them only on the first
	/// use of a monster number, then runs Monster_Setting and registers the draw-sort position.
	/// Sprites are cached per monster number and images per sprite number, so two monster numbers
	/// can share one texture.
	/// </summary>
	public void Monster_Sprite_Load( CMonObj pMon , int nLoadType , int nResponseTime , int nIndex )
	{
		CMonSprInfo pMonSprInfo = GetMonsterSpriteNo(pMon.nCode);

		// First use of this monster number: the next free sprite slot is filled from the bundle.
		// The "{0:D3}" format pads the number to three digits, so 7 becomes "msd_z_007".
		if (m_nSprLoad[pMonSprInfo.nMonNo] == -1)
		{
			SpriteLoader.LoadSprite(m_pMonSpr[m_nMonSprCount], Bundles.Name(Bundles.TYPE.MONSTER), string.Format("msd_z_{0:D3}", pMonSprInfo.nSprNo));
			pMon.pSpr = m_pMonSpr[m_nMonSprCount];

			if (pMonSprInfo.nSprType == 1)
			{
                if (m_nImgLoad[pMonSprInfo.nSprNo] == -1)
				{
					// Sprite numbers 97 and 94 also load a second texture into pImg[1] next to the
					// main one.
					if (pMonSprInfo.nSprNo == 97)
					{
						TextureLoader.Load(m_pMonImg[m_nMonImgCount], Bundles.Name(Bundles.TYPE.MONSTER), string.Format("z_{0:D3}", pMonSprInfo.nImgNo));
						TextureLoader.Load(pMon.pSpr.pImg[1], Bundles.Name(Bundles.TYPE.MONSTER), "zc_000");
					}
					else if(pMonSprInfo.nSprNo == 94)
                    {
						//가슴핵
						if(pMonSprInfo.nMonNo == 164)
                        {
							// For monster number 164, the second texture follows the player's
							// class. nAtt = (class - 1) / ATTRIBUTE_COUNT, so class 1 always gives
							// 0 and loads "zc_010".
							int nClass = pSlotInfo.nClass; //전직을 위한 채크
							int nAtt=  (nClass- 1) / DataUtil.ATTRIBUTE_COUNT;
							TextureLoader.Load(m_pMonImg[m_nMonImgCount], Bundles.Name(Bundles.TYPE.MONSTER), string.Format("z_{0:D3}", pMonSprInfo.nImgNo));
							TextureLoader.Load(pMon.pSpr.pImg[1], Bundles.Name(Bundles.TYPE.MONSTER), string.Format("zc_{0:D3}", 10 + nAtt));
						}
						else{
							TextureLoader.Load(m_pMonImg[m_nMonImgCount], Bundles.Name(Bundles.TYPE.MONSTER), string.Format("z_{0:D3}", pMonSprInfo.nImgNo));
							TextureLoader.Load(pMon.pSpr.pImg[1], Bundles.Name(Bundles.TYPE.MONSTER), "zc_001");
						}
                    }
					else
					{
						TextureLoader.Load(m_pMonImg[m_nMonImgCount], Bundles.Name(Bundles.TYPE.MONSTER), string.Format("z_{0:D3}", pMonSprInfo.nImgNo));

                    }
					pMon.pSpr.pImg[0] = m_pMonImg[m_nMonImgCount];
					// Records the image slot under the sprite number, then advances the image
					// counter for the next new texture.
					m_nImgLoad[pMonSprInfo.nSprNo] = m_nMonImgCount++;
				}
				else
				{
					pMon.pSpr.pImg[0] = m_pMonImg[m_nImgLoad[pMonSprInfo.nSprNo]];
				}
				// The effect sprite goes into the same index as the body sprite, so one lookup
				// through m_nSprLoad finds both.
				m_nSprLoad[pMonSprInfo.nMonNo] = m_nMonSprCount++;
				// 이펙트 이미지 로드
				SpriteLoader.LoadSprite(m_pMonEffectSpr[m_nSprLoad[pMonSprInfo.nMonNo]], Bundles.Name(Bundles.TYPE.MONSTER), string.Format("msd_zn_{0:D3}", pMonSprInfo.nImgNo), string.Format("zn_{0:D3}",pMonSprInfo.nImgNo));
			}
			else
			{
				// Sprite types other than 1 use the summon image table and the "sm_" and "smn_"
				// asset names.
				if (m_nImgLoad[pMonSprInfo.nSprNo] == -1)
				{			
					TextureLoader.Load(m_pMonImg[m_nMonImgCount], Bundles.Name(Bundles.TYPE.MONSTER), string.Format("sm_{0:D3}", pMonSprInfo.nSprNo));
					pMon.pSpr.pImg[0] = m_pSummonImg[m_nSummonImgCount];
					m_nSummonImgLoad[pMonSprInfo.nSprNo] = m_nSummonImgCount++;
				}
				else
				{
					pMon.pSpr.pImg[0] = m_pSummonImg[m_nSummonImgLoad[pMonSprInfo.nSprNo]];
				}
				m_nSprLoad[pMonSprInfo.nMonNo] = m_nMonSprCount++;
				// 이펙트 이미지 로드
				SpriteLoader.LoadSprite(m_pMonEffectSpr[m_nSprLoad[pMonSprInfo.nMonNo]], Bundles.Name(Bundles.TYPE.MONSTER), string.Format("msd_smn_{0:D3}", pMonSprInfo.nImgNo), string.Format("smn_{0:D3}",pMonSprInfo.nImgNo));

			}
		}
		else {
			// Monster number already cached: the sprite and image slots are reused without loading
			// anything.
			pMon.pSpr = m_pMonSpr[m_nSprLoad[pMonSprInfo.nMonNo]];
			pMon.pSpr.pImg[0] = m_pMonImg[m_nImgLoad[pMonSprInfo.nSprNo]];

		}
		
		// Set on every path, so each monster's effect sprite matches its body sprite slot.
		pMon.pEffectSpr = m_pMonEffectSpr[m_nSprLoad[pMonSprInfo.nMonNo]];

		// Monster_Setting places the monster at its spawn point, and the sort entry is registered
		// only after that so it gets the final position.
		Monster_Setting( pMon, nLoadType , nResponseTime , nIndex );

		cMap.Set_ObjectSort_Info( 6 , 0 , nIndex , pMon.ptMon );
	}

	/// <summary>
	/// Steps the cursor over one 13-byte monster record without creating a monster, but still
	/// counts it in the map's alive tally.
	/// </summary>
	public void Monster_LoadSkip( int[] nSkip )
	{
		nSkip[0]++;
		nSkip[0]++;
		nSkip[0] += 2; //x
		nSkip[0] += 2; //y
		nSkip[0] += 2;

		nSkip[0]++;
		nSkip[0] += 2; //x
		nSkip[0] += 2; //y
		
		cMap.m_nAliveMon++;
	}

	#region 스크립트 몬스터
	/// <summary>
	/// Creates a cutscene monster at a tile position. nAtt is SCRIPT and load type is 0, so it is
	/// live at once. Object_Proc never runs the respawn countdown for script monsters.
	/// </summary>
	public void ScriptMonster_Load( int nCode, int nOrder, int nAni, int nDir, int nPosX, int nPosY , int[] nIndex )
	{
		CMonObj pMon = m_pMon[nIndex[0]];

		pMon.pScpObj.bScript = true;
		pMon.pScpObj.nIndex = nOrder;
		pMon.pScpObj.nRepeat = 1;

		pMon.nCode = nCode;
		pMon.nLayer = 3;
		pMon.nAtt = MONSTER_ATT_SCRIPT;
		pMon.nAniNo = nAni + nDir;

		// Converts tile coordinates into the pixel point used as the spawn point.
		Util.SetPointTile( pMon.ptResponse, nPosX, nPosY );

		if (DataUtil.GetInfo(pMon.nCode, 45) == 0)
			pMon.nMaxResponseTime = 100000000;
		else
			pMon.nMaxResponseTime = 100000000;

		// Monster_Setting starts it facing a random angle; the state call right after turns it to
		// the direction the script asked for.
		Monster_Sprite_Load( pMon , 0 , pMon.nMaxResponseTime , nIndex[0] );
		Monster_SetState( pMon, MONSTER_STATE_ROAMING, Util.Get_DirToAngle(nDir) );

		nIndex[0]++;
        m_nMonCount++;
        cMap.m_nAliveMon++;
    }
	#endregion

	#region 무한 몬스터
	/// <summary>
	/// Loads a RESPONSE monster with load type 0, so Monster_Setting leaves it dead. It appears
	/// when _ResponseTime_Proc has counted nResponseTime down and sets it up again with load type
	/// 6. Its max respawn time of 100000000 keeps it from returning after it is killed.
	/// </summary>
	public void InfiniteMonster_Load( int nCode, int[] nIndex, int nResponseTime, CPoint ptResponse )
	{
		CMonObj pMon = m_pMon[nIndex[0]];

		pMon.nCode = nCode;
		pMon.nLayer = 3; //monster drawLayer
		pMon.nAtt = MONSTER_ATT_RESPONSE;

		Util.SetPoint( pMon.ptResponse, ptResponse );

		pMon.nMaxResponseTime = 100000000;
		// nResponseTime is the delay before the first appearance; nMaxResponseTime is what
		// SetMonDie_Check arms after a death.
		Monster_Sprite_Load( pMon , 0 , nResponseTime , nIndex[0] );

		nIndex[0]++;
        m_nMonCount++;
        cMap.m_nAliveMon++;
    }
	#endregion

	#region 펫던전 몬스터
	/// <summary>
	/// Spawns a pet-dungeon monster into a slot chosen by the map and does nothing when none is
	/// free. Load type 6 makes it live at once.
	/// </summary>
	public void PetIslandMonster_Load(int nCode, CPoint ptResponse)
	{
		int nIndex = cMap.GetResponseMonIndex();
		if( nIndex < 0 ) { return; }

		CMonObj pMon = m_pMon[nIndex];

		pMon.bLive = true;
		pMon.bDieMotion = false;

		pMon.nCode = nCode;
		pMon.nLayer = 3;
		// Counted only when the slot's previous attribute was NORMAL, as in Monster_SummonLoad.
		if (pMon.nAtt == MONSTER_ATT_NORMAL)
			m_nMonCount++;
		
		pMon.nAtt = MONSTER_ATT_RESPONSE;
		
		Util.SetPoint( pMon.ptResponse , ptResponse );

        pMon.nMaxResponseTime = 100000000;

        Monster_Sprite_Load(pMon, 6, pMon.nMaxResponseTime, nIndex);
    }
	#endregion


	/// <summary>
	/// Decides whether this spawn takes motion 2 (the code's demon-realm form), which GetMonZoom,
	/// Get_MonMoveSpeed and the drawing code react to. nPer is a percent chance compared with
	/// Util.Rand(0, 99).
	/// </summary>
	public void Monster_SetMotion(CMonObj pMon)
	{
		int nShape = DataUtil.GetInfo(pMon.nCode, 3);
		int nMapKind = DataUtil.GetInfo(DataUtil.DATA_MAPTABLE, 0, pSlotInfo.nCurMap, 2);
		int nMonLevel = GetMonLevel(pMon.nCode);
		int nPer = 0;

		// On map kinds 3 to 5, any difficulty above 0 always gives the form. At difficulty 0 the
		// chance is 5 + level / 3, only in game mode 0 outside the script scene; level 30 gives
		// 15.
		if (nMapKind == 3 || nMapKind == 4 || nMapKind == 5)
		{
			if (GameGlobal.m_pSlotInfo.prDifficulty.GetValue() > 0)
			{
				nPer = 100; //100%
			}
			else
			{
				//pvp나 스크립트에서는 마족은 없다.
				if (cGameInfoManager.m_nGameMode == 0 &&
					!SceneController.IsCurrentScene("script_scene"))
				{
					nPer = 5 + (nMonLevel / 3);
				}
			}
		}
		//무한의탑 영웅몬스터
		else if(nMapKind == 6 && InfiniteManager.Instance.CurrentPage == 1)
        {
			nPer = 100;
        }

		// Only shapes 0 and 4 can take the form, and monster kinds 98 and 99 never do.
		int nRand = Util.Rand(0, 99);
		if (nPer > nRand)
		{
			int nMonKind = DataUtil.GetInfo(pMon.nCode, 28);
			if(nMonKind != 98 && nMonKind != 99) //가족애는 마족이 안된다.
				if (nShape == 0 || nShape == 4)
				{
					pMon.nMotion = 2; //마계
				}
		}
	}

	/// <summary>
	/// Full reset of a monster on load and on every revive. It resets motion, size, liveness,
	/// timers, HP, position, roam and follow boxes, action list, quest marker, debuffs, AI, attack
	/// info, anger and target. Load type 0 makes a monster live unless it is RESPONSE or TRAP;
	/// types 5 and 6 always make it live; any other type leaves it dead.
	/// </summary>
	public void Monster_Setting( CMonObj pMon , int nLoadType , int nResponseTime , int nIndex )
	{
		int nZoom = GetMonZoom( pMon );
		
		int nRange = DataUtil.GetInfo( pMon.nCode, 26 );
		int nRoamingRange = Get_Monster_FollowSize( pMon );
		int nTeamKind = DataUtil.GetInfo( pMon.nCode, 50 );

		pMon.nMotion = 0;
		this.Monster_SetMotion(pMon);

		pMon.nMonIndex = nIndex;
				
		// Sprite size is scaled by the zoom percent; 80 px at zoom 120 gives 96.
		pMon.nWidth = (Util.GetObjectWidth( pMon.pSpr , 0 ) * nZoom ) / 100;
		pMon.nHeight = (Util.GetObjectHeight( pMon.pSpr , 0 ) * nZoom ) / 100;
		
		// bDieMotion is cleared only on the paths that make the monster live.
		pMon.bLive = false;
		if( nLoadType == 0 ) 
		{
			if( pMon.nAtt != MONSTER_ATT_RESPONSE && pMon.nAtt != MONSTER_ATT_TRAP) {
				pMon.bLive = true;
				pMon.bDieMotion = false;
			}
		}
		else if (nLoadType == 5 || nLoadType == 6)
		{
			pMon.bLive = true;
			pMon.bDieMotion = false;
		}
		if (pMon.nAtt == MONSTER_ATT_TRAP) {
			pMon.nResponseTime = 100000000;
		}
		else {
			pMon.nResponseTime = nResponseTime;
		}

		pMon.nSpeedFrame = Get_MonSpeedFrame(pMon);

		pMon.nShotFrame = -1; 
		pMon.nKnockFrame = -1;
		pMon.nBlowFrame = -1;
		pMon.nFollowFrame = 0;
		pMon.nResponseFrame = -1;
		pMon.nDamageFrame = -1;

		Util.FrameInfo_Init( pMon.pStoneFrameInfo );
		Util.FrameInfo_Init( pMon.pEffectFrameInfo );
		Util.FrameInfo_Init( pMon.pShadowFrameInfo );
		Util.FrameInfo_Init( pMon.pTargetFrameInfo );

		// Starts at full HP, read through ability kind 7, which the anger bonus never raises.
		pMon.nCurHP = GetAbilityValue( pMon, 7 );

		Monster_SetState(pMon, MONSTER_STATE_ROAMING, Monster_RandAngle());
		pMon.nState = MONSTER_STATE_ROAMING;
		pMon.nUpperZ = 0;

		pMon.ptMon.x = pMon.ptResponse.x;
		pMon.ptMon.y = pMon.ptResponse.y;
		// Both boxes are squares centred on the spawn point. With nRange 100 and spawn (500, 400),
		// rtRoam is (400, 300) with width and height 200.
		Util.SetRect( pMon.rtRoam , pMon.ptResponse.x - nRange , pMon.ptResponse.y - nRange , nRange*2 , nRange*2 );
		Util.SetRect( pMon.rtFollow , pMon.ptResponse.x - nRoamingRange , pMon.ptResponse.y - nRoamingRange , nRoamingRange*2 , nRoamingRange*2 );

		ActionList_Init( pMon );
		Monster_QuestState_Check( pMon );
		Monster_Buff_Init(pMon);

		//AI
		cMonAI.MonAI_Init( pMon );

		Util.AttackInfo_Init( pMon.pAttackInfo);
		pMon.nAngryLevel = 0;
		pMon.nSkipFrame = 0;

		// Column 50 sets the team. Team 0 hunts target kind 5 on map kind 18 and kind 1 elsewhere;
		// team 1 hunts kind 5. Any other team keeps whatever target the slot had.
		if( nTeamKind == MONSTER_ATT_NORMAL) {
			int nMapKind = DataUtil.GetInfo(DataUtil.DATA_MAPTABLE,0,pSlotInfo.nCurMap,2);
			if (nMapKind == 18) //펫던전
			{
				pMon.nTargetKind = 5;
				pMon.nTargetIndex = 0;
			}
			else
			{
				pMon.nTargetKind = 1;
				pMon.nTargetIndex = 0;
			}
		}
		else if( nTeamKind == MONSTER_ATT_SCRIPT ) {
			pMon.nTargetKind = 5;
			pMon.nTargetIndex = 0;
		}
		
		pMon.nTeamKind = nTeamKind;
		// Post-increment: the monster takes the current counter value and the next setup gets one
		// more.
		pMon.MonID = MonID++;
	}

	/// <summary>
	/// Radius within which a roaming monster notices its target, from column 42. RESPONSE and TRAP
	/// monsters get 2000 when column 42 or their trap info is non-zero. Summons on map kinds 14 and
	/// 15 get 0, so they never notice anything while roaming.
	/// </summary>
	public int Get_Monster_RecognizeSize(CMonObj pMon)
	{
		int nIndex = DataUtil.GetInfo(pMon.nCode,42); //Recognize
		
		if(pMon.nAtt == MONSTER_ATT_RESPONSE || pMon.nAtt == MONSTER_ATT_TRAP) {
			//TrapDungeon
			int nTrap = MonsterHelper.GetMonInfo(pMon.nCode, 20, 0, 0);
			if (nIndex != 0 || nTrap != 0)
				nIndex = 2000;
		} else if (pMon.nAtt == MONSTER_ATT_SUMMON) {
			int nMap = DataUtil.GetInfo(DataUtil.DATA_MAPTABLE,0,pSlotInfo. nCurMap,2);
			if( nMap == 14 || nMap == 15 ) {
				nIndex = 0;
			}
		}
		return nIndex;
	}

	/// <summary>
	/// Half-size of the follow box from column 27. RESPONSE and TRAP monsters always get 2000, and
	/// so do summons on map kinds 14 and 15.
	/// </summary>
	public int Get_Monster_FollowSize(CMonObj pMon)
	{
		int nIndex = DataUtil.GetInfo(pMon.nCode,27); //Follow
		
		if(pMon.nAtt == MONSTER_ATT_RESPONSE || pMon.nAtt == MONSTER_ATT_TRAP) {
			nIndex = 2000;
		} else if(pMon.nAtt == MONSTER_ATT_SUMMON) {
			int nMap = DataUtil.GetInfo(DataUtil.DATA_MAPTABLE,0,pSlotInfo.nCurMap,2);
			if( nMap == 14 || nMap == 15 ) {
				nIndex = 2000;
			}
		}
		return nIndex;
	}

	/// <summary>
	/// A monster is a valid target only when it is live, not in action 3 or 8, not of kind 98 or
	/// 99, and on a team other than the attacker's.
	/// </summary>
	public bool MonTargetCheck(CMonObj pMon , int nTeamKind)
    {
		int nMonKind = DataUtil.GetInfo(pMon.nCode, 28);
		return (
			pMon.bLive &&
			pMon.nAction != 3 &&
			pMon.nAction != 8 &&
			nMonKind != 98 &&
			nMonKind != 99 &&
			pMon.nTeamKind != nTeamKind
			);
	}

	public bool MonTargetCheck(CMonObj pMon , int nAttacker , int nAttackerIndex )
    {
		int nTeamKind = cMap.GetAttackTeamKind(nAttacker, nAttackerIndex);

		return MonTargetCheck(pMon,nTeamKind);
	}

	/// <summary>
	/// Scans the first m_nMonCount slots for a valid enemy of the hero with the given code. It
	/// returns that code, or 0 when none exists.
	/// </summary>
	public int MonTargetCheck( int nTargetCode )
    {
		CHeroObj pHero = cHero.m_pHero;

		for( int i = 0 ; i < m_nMonCount ; i++ ) {
			CMonObj pMon = m_pMon[i];
			if (nTargetCode != pMon.nCode || !MonTargetCheck(pMon, pHero.nTeamKind)) { continue; }
			return nTargetCode;
		}
		return 0;
	}

	/// <summary>
	/// Frees every cached texture and rewinds the load counters and caches. It must run between
	/// maps, and before the first load, because Monster_Sprite_Load uses -1 as its "not loaded"
	/// marker.
	/// </summary>
	public void Monster_Release() {
		for( int i = 0 ; i < MAX_MONSUMMON_COUNT ; i++ ) {
			TextureLoader.Release( m_pMonImg[i] );
			TextureLoader.Release( m_pMonEffectSpr[i].pImg[0] );
		}
		for( int i = 0 ; i < 3 ; i++ ) {
			TextureLoader.Release( m_pSummonImg[i] );
		}

		m_nMonCount = 0;
		m_nMonSprCount = 0;
		m_nMonImgCount = 0;
		
		Util.Memset(m_nSprLoad, -1 );
		Util.Memset(m_nImgLoad, -1 );
	}
	#endregion

	#region 능력치
	//몬스터레벨
	public int GetMonLevel(int nCode)
	{
		// Level is column 0 of the monster's info.
		return DataUtil.GetInfo(nCode, 0);
	}

	//사이즈줌
	public int GetMonZoom(CMonObj pMon)
	{
		// A zoom of 0 in column 43 means 100 percent. The demon-realm form scales it by 120
		// percent, so 150 becomes 180.
		int zoom = DataUtil.GetInfo(pMon.nCode, 43);

		if(zoom == 0) { zoom = 100; }
		if(pMon.nMotion == DataUtil.HELLMON) { zoom = zoom * 120 / 100; } //마족이면 20% 더크게.

		return zoom;
	}

	/// <summary>
	/// Visual height; while moving, nUpperZ from lift motions is subtracted.
	/// </summary>
	public int Get_Monster_Height(CMonObj pMon, bool bMove)
	{
		int nHeight = pMon.nHeight;
		if (bMove)
		{
			nHeight -= pMon.nUpperZ;
		}
		return nHeight;
	}

	/// <summary>
	/// Column = base column for the kind + 7 per boss grade; kind 0 at grade 2 reads column 6 + 14
	/// = 20.
	/// </summary>
	public int GetAbilityOffset(int nKind, int nGrade)
	{
		return nAbilityOffset[nKind] + (7 * nGrade);
	}

	/// <summary>
	/// Raw table value for an ability, without map or difficulty scaling. Only shape 3 (the code's
	/// boss shape) uses the boss grade. Each anger level adds 100 per mille except for HP, so value
	/// 500 at anger 3 becomes 500 * 1300 / 1000 = 650. The long keeps the multiply from overflowing
	/// int before the divide.
	/// </summary>
	public int GetBasicAbilityValue(CMonObj pMon, int nKind)
	{
		int nGrade = DungeonBossManager.Instance.m_nBossGrade;
		int nShape = DataUtil.GetInfo(pMon.nCode, 3);

		if (nShape != 3) //보스몬스터가 아니면 0
		{
			nGrade = 0;
		}
		
		// Non-boss monsters always read grade 0 columns.
		long lValue = DataUtil.GetInfo(pMon.nCode, GetAbilityOffset(nKind, nGrade));
		
		//버프가 있다면.
		int nBuffPercent = 0;
		
		if (nKind != 7)
		{
			nBuffPercent += pMon.nAngryLevel * 100;
		}

		lValue = lValue * (1000 + nBuffPercent) / 1000;

		return (int)lValue;
	}

	//실제 계산된 몹 스탯
	public int GetAbilityValue(CMonObj pMon, int nKind)
	{
		// Ability value scaled for the current map and difficulty by MonsterHelper, with the anger
		// bonus as in GetBasicAbilityValue. When the boss-friend count is set, the HP of a shape-3
		// monster also gets the nHpBuff bonus.
		int nGrade = DungeonBossManager.Instance.m_nBossGrade;
		int nShape = DataUtil.GetInfo(pMon.nCode, 3);

		if (nShape != 3) //보스몬스터가 아니면 0
		{
			nGrade = 0;
		}

		int nOffset = GetAbilityOffset(nKind, nGrade);
		long lValue = MonsterHelper.GetMonInfo(pMon.nCode, nOffset, pSlotInfo.nCurMap, pSlotInfo.prDifficulty.GetValue());

		//버프가 있다면.
		int nBuffPercent = 0;
		if (nKind != 7)
		{
			nBuffPercent += pMon.nAngryLevel * 100;
		}

		//펫던전에서 보스일때 fx
		if (cDungeonBossManager.m_nBossFriend > 0 && nShape == 3)
        {
			if(nKind == 7)
            {
				nBuffPercent += nHpBuff[cDungeonBossManager.m_nBossFriend - 1];
            }
        }
		
		lValue = lValue * (1000 + nBuffPercent) / 1000;

		return (int)lValue;
	}

	//it is only using for cool-table
	public int GetAbilityValue( int nCode , int nKind ) {
		// Same map and difficulty lookup as the instance overload, but from a code alone, so there
		// is no anger or boss-friend bonus.
		int nGrade = DungeonBossManager.Instance.m_nBossGrade;
		int nShape = DataUtil.GetInfo(nCode, 3);

		if (nShape != 3) //보스몬스터가 아니면 0
		{
			nGrade = 0;
		}
		
		int nOffset = GetAbilityOffset(nKind, nGrade);
		int nValue = MonsterHelper.GetMonInfo(nCode, nOffset, pSlotInfo.nCurMap, pSlotInfo.prDifficulty.GetValue());
		return nValue;
	}

	/// <summary>
	/// Attack cooldown in frames. The table value is lowered by a random amount between 0 and a
	/// tenth-like share (value / ATTACKSPEED_RAND). Each anger level then removes another tenth: 40
	/// frames at anger 5 become 40 - 20 = 20, and anger 10 gives 0. A result of 0 makes
	/// Monster_Roaming and Monster_Follow treat the monster as one that never attacks.
	/// </summary>
	public int Get_MonSpeedFrame(CMonObj pMon)
	{
		int nSpeedFrame = MonsterHelper.GetMonInfo(pMon.nCode, 21, pSlotInfo.nCurMap, pSlotInfo.prDifficulty.GetValue());
		//공격속도 랜덤
		int nPlusValue = Util.Rand(0, nSpeedFrame / DataUtil.ATTACKSPEED_RAND) - (nSpeedFrame / DataUtil.ATTACKSPEED_RAND);
		nSpeedFrame += nPlusValue;

		nSpeedFrame -= (nSpeedFrame * pMon.nAngryLevel / MAX_MONSUMMON_COUNT);
		return nSpeedFrame;
	}

	/// <summary>
	/// Per-frame move speed in pixels. It starts from column 20, with at least 7 for the
	/// demon-realm form on map kind 6. A speed of 0 returns 0 at once, which marks a stationary
	/// monster. Otherwise it adds 2 per anger level and applies per-mille slows.
	/// </summary>
	public int Get_MonMoveSpeed(CMonObj pMon)
	{
		int nMonSpeed = DataUtil.GetInfo(pMon.nCode, 20);
		
		//보팬던전에서 마족일때 이동속도라도 7로
		int nMap = DataUtil.GetInfo(DataUtil.DATA_MAPTABLE, 0, cMap.m_nCurMap, 2);
		if (nMap == 6 && pMon.nMotion == DataUtil.HELLMON)
		{
			nMonSpeed = Util.MAX(nMonSpeed, 7);
		}

		// Stationary monsters stay at 0, so anger and slows never start them moving.
		if (nMonSpeed == 0) { return 0; }
		nMonSpeed += pMon.nAngryLevel * 2;

		int nPercent = 0;

		// Up to five skill-buff rows of buff type 4; a negative entry ends the list. Each active
		// one subtracts its column 15 per mille.
		int[] nBuffTypeSkillNo = cSkillManager.GetBuffType_SkillNo(4);

		CWeaponBuffInfo pMonDeBuffSpeed = pMon.pWeaponDeBuff[1];

		if (pMonDeBuffSpeed.nRemainTime > 0)
        {
			nPercent -= pMonDeBuffSpeed.nValue;
		}
		
		for (int i = 0; i < 5; i++)
		{
			if(nBuffTypeSkillNo[i] < 0) break;

            CBuffInfo pBuff = pMon.pSkillDeBuff[nBuffTypeSkillNo[i]];

			if (pBuff.nRemainTime <= 0) continue;

            int nTableCode = Util.GetCode(DataUtil.DATA_SKILLBUFFTABLE, 0, nBuffTypeSkillNo[i]);
			int nSpeed = DataUtil.GetInfo(nTableCode, 15);

			nPercent -= nSpeed;
		}

		// Applied once: speed 10 with 300 per mille of slows gives 10 + 10 * -300 / 1000 = 7.
		return nMonSpeed + nMonSpeed * nPercent / 1000;
	}
	#endregion

	#region Frame 체크
	public void Monster_SetPos( CMonObj pMon, int nPosX, int nPosY) {
		Util.SetPoint( pMon.ptMon , nPosX , nPosY );
	}

	/// <summary>
	/// It sets nAction, not nState. Callers that pass MONSTER_STATE_ROAMING get action 0 because
	/// both are 0.
	/// </summary>
	public void Monster_SetState(CMonObj pMon, int nState, int nAngle)
	{
		Monster_SetAction( pMon , nState , nAngle );
	}

	/// <summary>
	/// Changing action restarts the animation frame counter before the animation number is
	/// recomputed from the new action and angle.
	/// </summary>
	public void Monster_SetAction( CMonObj pMon , int nAction , int nAngle ) {
		pMon.nAction = nAction;
		Util.FrameInfo_Init( pMon.pFrameInfo );
		Monster_SetAngle( pMon , nAngle );
	}

	/// <summary>
	/// Stores the angle modulo 360 and picks the animation. It starts from the action's block in
	/// the sprite's nAct table and adds a direction index, with four directions per block. It also
	/// clears the sprite move offset and the attack counter.
	/// </summary>
	public void Monster_SetAngle(CMonObj pMon, int nAngle)
	{
		int[] nAct = pMon.pSpr.nAct;

		int nAction = pMon.nAction;
		int nDir = Util.Get_AngleToDir(nAngle);
		CAttackInfo pAttackInfo = pMon.pAttackInfo;
		Util.SetPoint(ptSprite, 0, 0);
		
		pMon.nAngle = nAngle % 360;

		pMon.pAttackInfo.nCurAttack = 0;

		// Hit reactions share block 2, and blows and dying share block 3.
		if ( nAction == 2 || nAction == 15 || nAction == 14 || nAction == 13 ) { 
			pMon.nAniNo = nAct[ 2 ] + nDir; 
		} else if( nAction == 16 || nAction == 17 || nAction == 3 ) { 
			pMon.nAniNo = nAct[ 3 ] + nDir; 
		} else if (nAction == 10 || nAction == 19) {
			pMon.nAniNo = nAct[5] + nDir + 8;
		} else if( nAction == 11 ) 
		{
			pMon.nAniNo = nAct[ 1 ] + nDir;
		}
		else if( nAction == 5 )
		{
			// Each skill has its own four-direction run after block 5: skill 1 facing direction 2
			// plays nAct[5] + 2 + 4. Action 9 is shifted one more run.
			pMon.nAniNo = nAct[nAction] + nDir + (pAttackInfo.nSkillNo << 2);
		}
		else if( nAction == 9 )
		{
			pMon.nAniNo = nAct[nAction] + nDir + ((pAttackInfo.nSkillNo + 1) << 2);
		}
		else if (nAction == 8)
		{
			pMon.nAniNo = nAct[0] + nDir;
		}
		else if (nAction == 18)
		{
			pMon.nAniNo = nAct[5] + nDir + 12;
		}
		else { 
			pMon.nAniNo = nAct[nAction] + nDir;
		}
	}

	/// <summary>
	/// Runs each frame of action 18 and returns true on the frame that actually powers the monster
	/// up, which the caller answers with a boss skill.
	/// </summary>
	public bool Set_MonsterAngry( CMonObj pMon ) {
		int nAtkFrame = pMon.pSpr.pSprAni[pMon.nAniNo].pActionValue[pMon.pFrameInfo.nAniFrame].nAtkFrame;

		if( !cMap.m_bAngryStart ) {
			cMap.SetAngryLight( 1 , (pMon.pFrameInfo.nAniFrame << 1 ) );
		}

		// Before the attack frame of the first repeat, the map's anger light is started once and
		// m_bAngryStart blocks further restarts. _Object_Proc clears that flag when it enters
		// action 18.
		if( nAtkFrame <= 0 || pMon.pFrameInfo.nRepeatCount != 0 ) {
			cMap.m_bAngryStart = true;
			return false;
		}

		// Anger is capped at 10. Above 2 the monster skips 1 frame and above 4 it skips 2, on top
		// of the speed, cooldown and stat bonuses that read nAngryLevel.
		if( ( pMon.nAngryLevel += 1 ) > MAX_MONSUMMON_COUNT ) {
			pMon.nAngryLevel = MAX_MONSUMMON_COUNT;
		}
        if (pMon.nAngryLevel > 4)
        {
			pMon.nSkipFrame = 2;
        }
        else if (pMon.nAngryLevel > 2)
        {
			pMon.nSkipFrame = 1;
        }

        cMap.SetAngryLight( 2 , 200 );
		Singleton<ToastManager>.Instance.ShowMessage( 40 );
		cMonAI.Monster_SetAIState( pMon , MonAI.AI_STATE_IDLE );
		return true;	
	}

	/// <summary>
	/// Picks a landing point for each summon when action 10 starts, before Set_MonsterSummon spawns
	/// them, and plays effect 430 at each point. Each summon starts on the boss and gets up to 10
	/// random tries; the first try whose tile attribute is not 1 wins.
	/// </summary>
	public void Set_SummonPos(CMonObj pMon)
	{
		int nCount = pMon.nSummonCount;
		for( int i = 0 ; i < nCount ; i++ ) {
			//이전값을 배치한다
			Util.SetPoint( ptSummon[i] , pMon.ptMon );
			//10번 시도해서 안되면 그냥 보스 좌표에
			for( int j = 0 ; j < MAX_MONSUMMON_COUNT ; j++ ) {
				//이전값보다 랜덤치 만큼 배치한다.
				int nRandX = Util.Rand(0, 200) - 100;
				int nRandY = Util.Rand(0, 160) - 80;
				int nSummonPosX = pMon.ptMon.x + nRandX;
				int nSummonPosY = pMon.ptMon.y + nRandY;
				// The random part is pushed outward, so the offset is 100 to 200 px on x and 80 to
				// 160 px on y. A roll of -30 on x lands 130 px left of the boss.
				if( nRandX < 0 ) {
					nSummonPosX -= 100;
				} else {
					nSummonPosX += 100;
				}
				if( nRandY < 0 ) {
					nSummonPosY -= 80;
				} else {
					nSummonPosY += 80;
				}
				// Tile attributes use 32-px tiles, so pixel 100 is in tile column 3.
				int nAtt = cMap.GetTileAtt( nSummonPosX/32 , nSummonPosY/32 );
				if( nAtt != 1 ) {
					Util.SetPoint( ptSummon[i] , nSummonPosX , nSummonPosY );
					break;
				}
			}
			cMap.Set_Effect( GameGlobal.m_pCommonSpr , Define.EFFECT_LAYER_OBJECT_BACK , 430 , ptSummon[i] );
		}
	}
	
	/// <summary>
	/// On the attack frame of the first repeat, spawns nSummonCount copies of nSummonMon at the
	/// points Set_SummonPos chose, then returns the AI to idle.
	/// </summary>
	public void Set_MonsterSummon( CMonObj pMon) {
		int nAtkFrame = pMon.pSpr.pSprAni[pMon.nAniNo].pActionValue[pMon.pFrameInfo.nAniFrame].nAtkFrame;

		if( nAtkFrame <= 0 || pMon.pFrameInfo.nRepeatCount != 0 ) { return; }

		int nCount = pMon.nSummonCount;
		for( int i = 0 ; i < nCount ; i++ ) {
			Monster_SummonLoad( pMon.nSummonMon , ptSummon[i] );
		}
		cMonAI.Monster_SetAIState( pMon , MonAI.AI_STATE_IDLE );
	}

	/// <summary>
	/// Column 5 limited to 0 to 2; anything outside that range counts as 0.
	/// </summary>
	public int Get_MonsterType(CMonObj pMon)
	{
		int nType = DataUtil.GetInfo(pMon.nCode,5);
		
		int nMonType = 0;
		if(nType >= 0 && nType <= 2) {
			nMonType = nType;
		}
		return nMonType;
	}

	/// <summary>
	/// Checks whether the current target is in attack reach and, if so, turns the monster toward
	/// it. Reach is taken as 80 percent of the given range (100 becomes 80), and a negative result
	/// from the range checks means out of reach.
	/// </summary>
	public bool SearchTarget(CMonObj pMon, int nRange)
	{
		int nAngle = (nRange << 3) / 10;
		int nTargetAngle = 0;
		if (pMon.nTargetKind == Define.TARGET_HERO) { //유저몬스터
			nTargetAngle = Range_Hero_Check(pMon, nAngle );
		}
		else if (pMon.nTargetKind == BattleChar.BATTLE_CHAR) { //전투캐릭터
			nTargetAngle = Range_Battle_Check(pMon, nAngle);
		}
		else if (pMon.nTargetKind == Define.ATTACKER_MONSTER) { //펫던전
			nTargetAngle = Range_Mon_Check(pMon, nAngle);
		}

        if (nTargetAngle >= 0) {
			Monster_SetAngle(pMon, nTargetAngle);
			return true;
		}
        return false;
    }
    
    
    #endregion

    #region 공격 대상 :: 유저, 전투캐릭터, 몬스터, 퀘스트체크
    /// <summary>
    /// Returns -1 when the hero is dead or on the monster's team, otherwise Util.Check_Range's
    /// result for the hero's position.
    /// </summary>
    public int Range_Hero_Check(CMonObj pMon, int nRange)
    {
		CHeroObj pHero = cHero.m_pHero;

		int nTargetAngle = -1;

		if (!pHero.bLive || pHero.nAction == Define.ACTION_DIE)
			return nTargetAngle;

        if (pMon.nTeamKind == pHero.nTeamKind)
            return nTargetAngle;

        return Util.Check_Range(nRange, pMon.ptMon, pHero.ptHero, pMon.nAngle);
    }

    /// <summary>
    /// Melee hit test against the hero. It puts the hero on the map's target list when
    /// Util.Check_AttackRange passes. nCurAttack is counted for every live enemy, whether it is hit
    /// or not.
    /// </summary>
    public void Range_Hero_Check( CMonObj pMon , int nRange , int nRangeAngle )
    {
        CHeroObj pHero = cHero.m_pHero;
        CAttackInfo pAttackInfo = pMon.pAttackInfo;
        Util.ActionValue_Init(pActionValue);

		if (!pHero.bLive || pHero.nAction == Define.ACTION_DIE) return;

        if( pMon.nTeamKind == pHero.nTeamKind ) { return; }
        pAttackInfo.nCurAttack++;
        if( Util.Check_AttackRange( nRange , nRangeAngle , pMon.nAngle , pMon.ptMon , pHero.ptHero ) )
        {
			cMap.Set_TargetList(Define.ATTACKER_MONSTER, pMon.nMonIndex, pAttackInfo, Define.TARGET_HERO, 0, pMon.nAngle, pActionValue);
        }
	}

    /// <summary>
    /// Same test as Range_Hero_Check against the battle character at nTargetIndex.
    /// </summary>
    public int Range_Battle_Check( CMonObj pMon , int nRange )
    {
		CBattleObj pBattle = cBattleChar.m_pBattle[pMon.nTargetIndex];

		int nTargetAngle = -1;

		if (!pBattle.bLive || pBattle.nAction == Define.ACTION_DIE)
			return nTargetAngle;

        if (pMon.nTeamKind == pBattle.pCharInfo.nTeamKind )
            return nTargetAngle;

        return Util.Check_Range(nRange, pMon.ptMon, pBattle.ptBattle, pMon.nAngle);
    }

    public void Range_Battle_Check( CMonObj pMon , int nRange , int nRangeAngle )
    {
        CBattleObj pBattle = cBattleChar.m_pBattle[pMon.nTargetIndex];
        CAttackInfo pAttackInfo = pMon.pAttackInfo;
        Util.ActionValue_Init(pActionValue);

        if ( !pBattle.bLive || pBattle.nAction == Define.ACTION_DIE ) return;

        if( pMon.nTeamKind == pBattle.pCharInfo.nTeamKind ) { return; }
        pAttackInfo.nCurAttack++;
        if( Util.Check_AttackRange( nRange , nRangeAngle , pMon.nAngle , pMon.ptMon , pBattle.ptBattle ) )
        {
			cMap.Set_TargetList(Define.ATTACKER_MONSTER, pMon.nMonIndex, pAttackInfo, BattleChar.BATTLE_CHAR, pMon.nTargetIndex, pMon.nAngle, pActionValue);
        }
    }

    /// <summary>
    /// Same test against the target monster; action 3 counts as already dead.
    /// </summary>
    public int Range_Mon_Check(CMonObj pMon, int nRange)
    {
        CMonObj pTargetMon = m_pMon[pMon.nTargetIndex];

		int nTargetAngle = -1;

		if (!pTargetMon.bLive || pTargetMon.nAction == 3)
			return nTargetAngle;

        if (pMon.nTeamKind == pTargetMon.nTeamKind)
            return nTargetAngle;

        return Util.Check_Range(nRange, pMon.ptMon, pTargetMon.ptMon, pMon.nAngle);
    }

    public void Range_Mon_Check( CMonObj pMon , int nRange , int nRangeAngle )
    {
        CMonObj pTargetMon = m_pMon[pMon.nTargetIndex];
        CAttackInfo pAttackInfo = pMon.pAttackInfo;
        Util.ActionValue_Init(pActionValue);

		if (!pTargetMon.bLive || pTargetMon.nAction == 3) return;

        if (pMon.nTeamKind == pTargetMon.nTeamKind) { return; }
        pAttackInfo.nCurAttack++;
        if (Util.Check_AttackRange(nRange, nRangeAngle, pMon.nAngle, pMon.ptMon, pTargetMon.ptMon))
        {
			cMap.Set_TargetList(Define.ATTACKER_MONSTER, pMon.nMonIndex, pAttackInfo, Define.ATTACKER_MONSTER, pMon.nTargetIndex, pMon.nAngle, pActionValue);
		}
    }

    /// <summary>
    /// Only the two boss shapes fire skills here, through MonSkill. Other shapes just count the
    /// attack.
    /// </summary>
    public void SetSkillTarget( CMonObj pMon, int nRange, int nRangeAngle)
    {
        CAttackInfo pAttackInfo = pMon.pAttackInfo;
		int nCode = DataUtil.GetInfo( pMon.nCode , 3 );

        Util.ActionValue_Init(pActionValue);

        pAttackInfo.nCurAttack++;
        if(nCode == DataUtil.BOSS || nCode == DataUtil.INFINITE_BOSS)
        {
			cMonSkill.SetBossSkill(pMon, pAttackInfo, nRange, nRangeAngle);
        }
	}

	#endregion


	#region 공격 방식 설정
	/// <summary>
	/// Fires one projectile on the attack frame of the first repeat. It takes the first idle entry
	/// of the 200-entry pool, and nothing fires when all are busy. Range, speed and size come from
	/// columns 23 to 25.
	/// </summary>
	public void Set_Distance(CMonObj pMon)
	{
		int nAtkFrame = pMon.pSpr.pSprAni[pMon.nAniNo].pActionValue[pMon.pFrameInfo.nAniFrame].nAtkFrame;
		if (nAtkFrame <= 0 || pMon.pFrameInfo.nRepeatCount != 0) { return; }

		CPoint ptPos = GetTargetPos(pMon);
		CAttackInfo pAttackInfo = pMon.pAttackInfo;

		int range = DataUtil.GetInfo(pMon.nCode, 23);
		int speed = DataUtil.GetInfo(pMon.nCode, 24);
		int size = DataUtil.GetInfo(pMon.nCode, 25);
		CEffectGroup pEffGroup = pMon.pSpr.pSprAni[pMon.nAniNo].pEffectGroup[pMon.pFrameInfo.nAniFrame];
		int height = cHero.Get_Hero_Height(false);

		int nOffset = -1;

		// Monster number 206 is the only one whose projectile image turns with its flight angle;
		// all others keep image angle -1.
		int nNo = Util.GetNo(pMon.nCode);
		if (nNo == 206)
			nOffset = 0;

		Util.ActionValue_Init(pActionValue);

		pAttackInfo.nCurAttack++;
		int effect_ani = cDistance.GetDistanceEffect(pEffGroup, ptEffect, false);

		for (int i = 0; i < 200; i++)
		{
			CDistance pDist = cDistance.m_pDistance[i];
			if (pDist.bShot) continue;

			pDist.pSpr = pMon.pEffectSpr;
			pDist.nKind = 0;
			pDist.nAttacker = 5;
			pDist.nAttackerIndex = pMon.nMonIndex;
			pDist.nAniNo = effect_ani;
			Util.FrameInfo_Init(pDist.pFrameInfo);
			Util.Memset(pDist.nTarget, 0);
			Util.Memset(pDist.nTargetIndex, 0);
			pDist.nCurTarget = 0;
			pDist.nMaxTarget = 2;
			Util.SetPoint(pDist.ptPos, pMon.ptMon, ptEffect);

			// Aims at half the hero's height above the target's feet.
			Util.SetPoint(ptTarget, ptPos.x, ptPos.y - (height >> 1));
			int nAngle = Util.Get_CalcuAngle(pDist.ptPos, ptTarget, pDist.nAngle);
			// Angle 0 gives a step of (0, -speed) and 90 gives (speed, 0); speed 10 at 90 degrees
			// moves 10 px right per tick.
			pDist.ptMove.x = Util.ROUND_OFF(Util.Get_MathSin(nAngle) * speed);
			pDist.ptMove.y = Util.ROUND_OFF(-(Util.Get_MathCos(nAngle) * speed));
			pDist.nTickMove = speed;
			pDist.nTotalMove = 0;
			pDist.nRange = range;
			pDist.nSize = size;
			pDist.nAngle = nAngle;

			if (nOffset == -1)
				pDist.nImageAngle = nOffset;
			else
				pDist.nImageAngle = (nAngle + nOffset) % 360;
			pDist.bShot = true;
			pDist.nShotFrame = 0;
			Util.SetActionValue(pDist.pActionValue, pActionValue);
			Util.SetAttackInfo(pDist.pAttackInfo, pAttackInfo);

			break;
		}
	}

	/// <summary>
	/// Skill variant of Set_Distance in which the caller supplies range, speed, size, image offset,
	/// aim height and an extra angle. Passing guide info limits the projectile to one target;
	/// without it up to five targets can be hit.
	/// </summary>
	public void Set_SkillDistance( CMonObj pMon , CPoint ptTargetPos , int nAtkRange , int nDistanceMove , int nDistanceSize , int nImgAngle, int nHeight , int nPlusAngle, CGuideInfo pGuideInfo, int nSpecialAction, int nSpecialTime)
	{
		int nAtkFrame = pMon.pSpr.pSprAni[pMon.nAniNo].pActionValue[pMon.pFrameInfo.nAniFrame].nAtkFrame;
		if( nAtkFrame <= 0 || pMon.pFrameInfo.nRepeatCount != 0  ) { return; }

		CAttackInfo pAttackInfo = pMon.pAttackInfo;
        CEffectGroup pEffGroup = pMon.pSpr.pSprAni[pMon.nAniNo].pEffectGroup[pMon.pFrameInfo.nAniFrame];

		Util.ActionValue_Init(pActionValue);

		pActionValue.nSpecialAction = nSpecialAction;
		pActionValue.nSpecialTime = nSpecialTime;

		pAttackInfo.nCurAttack++;
		int effect_ani = cDistance.GetDistanceEffect(pEffGroup, ptEffect , pGuideInfo!=null );

		for( int i = 0 ; i < 200 ; i++ ) {
			CDistance pDist = cDistance.m_pDistance[i];
			if( pDist.bShot ) { continue; }

            pDist.pSpr = pMon.pEffectSpr;
            pDist.nKind = 0;
            pDist.nAttacker = Define.ATTACKER_MONSTER;
            pDist.nAttackerIndex = pMon.nMonIndex;
            pDist.nAniNo = effect_ani;
            Util.FrameInfo_Init( pDist.pFrameInfo );
            Util.Memset( pDist.nTarget , 0 );
            Util.Memset( pDist.nTargetIndex , 0 );
            pDist.nCurTarget = 0;
            pDist.nMaxTarget = 5;
            Util.SetPoint( pDist.ptPos , pMon.ptMon , ptEffect );

			Util.SetPoint( ptTarget , ptTargetPos.x , ptTargetPos.y - ( nHeight >> 1 ) );
			// The extra angle is added after aiming, so 350 + 20 wraps to 10.
			int nAngle = ( Util.Get_CalcuAngle( pDist.ptPos , ptTarget , pDist.nAngle )+ nPlusAngle) %360;
            pDist.ptMove.x = Util.ROUND_OFF(Util.Get_MathSin(nAngle) * nDistanceMove);
			pDist.ptMove.y = Util.ROUND_OFF(-(Util.Get_MathCos(nAngle) * nDistanceMove));
			pDist.nTickMove = nDistanceMove;
			pDist.nTotalMove = 0;
            pDist.nRange = nAtkRange;
            pDist.nSize = nDistanceSize;
			pDist.nAngle = nAngle;

			if (nImgAngle == -1)
				pDist.nImageAngle = nImgAngle;
			else
				pDist.nImageAngle = (nAngle + nImgAngle) % 360;
            pDist.bShot = true;
            pDist.nShotFrame = 0;
            Util.SetActionValue( pDist.pActionValue , pActionValue );
            Util.SetAttackInfo( pDist.pAttackInfo , pAttackInfo );
			if( pGuideInfo == null ) { cDistance.GuideInfo_Reset( pDist.pGuideInfo ); } 
			else { 
				cDistance.Set_GuideInfo( pDist.pGuideInfo , pGuideInfo );
				pDist.nMaxTarget = 1;
			}

			break;
		}
	}

	/// <summary>
	/// Places a ground effect on the attack frame of the first repeat. Its animation is the first
	/// effect in the frame's group marked nShoot 1. A target beyond range puts the effect at full
	/// range along the look angle instead; range 150 at angle 90 puts it at (x + 150, y).
	/// </summary>
	public void Set_Appoint( CMonObj pMon ) {
		int nAtkFrame = pMon.pSpr.pSprAni[pMon.nAniNo].pActionValue[pMon.pFrameInfo.nAniFrame].nAtkFrame;
        if (nAtkFrame <= 0 || pMon.pFrameInfo.nRepeatCount != 0) { return; }

        CAttackInfo pAttackInfo = pMon.pAttackInfo;

        int range = DataUtil.GetInfo( pMon.nCode , 23 );
		int size = DataUtil.GetInfo( pMon.nCode , 25);
        CEffectGroup pEffGroup = pMon.pSpr.pSprAni[pMon.nAniNo].pEffectGroup[pMon.pFrameInfo.nAniFrame];
		int effCount = pEffGroup.nBackCount + pEffGroup.nFrontCount;
		CPoint pTarget = GetTargetPos( pMon );
		int nCheckRange = Util.Check_Range( range , pMon.ptMon , pTarget , pMon.nAngle );
		int nLookAngle = Util.Get_CalcuAngle( pMon.ptMon , pTarget , pMon.nAngle );
		int nAni = -1;
		Util.ActionValue_Init(pActionValue);

        pAttackInfo.nCurAttack++;

		for( int i = 0 ; i < effCount ; i++ ) {
			CEffectInfo pEffInfo = pEffGroup.pEffectInfo[i];
			if( pEffInfo.nShoot == 1 ) {
				nAni = pEffInfo.nAniNo;
				break;
			}
		}// for

		for( int i = 0 ; i < 40 ; i++ ) {
			CAppoint pApp = cAppoint.m_pAppoint[i];
			if( pApp.bShot ) { continue; }

			pApp.pSpr = pMon.pEffectSpr;
			pApp.nAttacker = Define.ATTACKER_MONSTER;
			pApp.nAttackerIndex = pMon.nMonIndex;
			pApp.nAniNo = nAni;
			pApp.nAniCnt = pApp.pSpr.pSprAni[nAni].nCnt;
			Util.FrameInfo_Init( pApp.pFrameInfo );
			// Util.Check_Range returns a negative value when the target is out of range.
			if( nCheckRange < 0 ) {
				pApp.ptPos.x = pMon.ptMon.x + Util.ROUND_OFF(Util.Get_MathSin(nLookAngle) * range);
				pApp.ptPos.y = pMon.ptMon.y + Util.ROUND_OFF(-(Util.Get_MathCos(nLookAngle) * range));
			} else {
				pApp.ptPos.x = pTarget.x;
				pApp.ptPos.y = pTarget.y;
			}
			pApp.nSize = size;
			pApp.nZoom = 100;
			pApp.bShot = true;
			pApp.nShotFrame = 0;
			pApp.nRepeat = 0; //1번하면 죽는다.
			pApp.nAngle = nLookAngle;
			Util.SetActionValue( pApp.pActionValue , pActionValue );
            Util.SetAttackInfo( pApp.pAttackInfo , pAttackInfo );

			break;
		}//for
	}

	/// <summary>
	/// Places a ground effect with the caller's sprite, animation, position and timing. The size is
	/// scaled by zoom, so 80 at zoom 150 becomes 120.
	/// </summary>
	public void Set_Appoint( CMonObj pMon , CSprite pEffectSpr , int nAniNo , CPoint ptTargetPos , int nShotFrame , int nAppSize , int nZoom , int nRepeat )
	{
		CAttackInfo pAttackInfo = pMon.pAttackInfo;
		Util.ActionValue_Init(pActionValue);

        pAttackInfo.nCurAttack++;

		for( int i = 0 ; i < 40 ; i++ ) {
			CAppoint pApp = cAppoint.m_pAppoint[i];
			if( pApp.bShot ) { continue; }

			pApp.pSpr = pEffectSpr;
			pApp.nAttacker = Define.ATTACKER_MONSTER;
			pApp.nAttackerIndex = pMon.nMonIndex;
			pApp.nAniNo = nAniNo;
			pApp.nAniCnt = pApp.pSpr.pSprAni[nAniNo].nCnt;
			Util.FrameInfo_Init( pApp.pFrameInfo );
			pApp.ptPos.x = ptTargetPos.x;
			pApp.ptPos.y = ptTargetPos.y;
			pApp.nSize = (nAppSize * nZoom) / 100;
			pApp.nZoom = nZoom;
			pApp.bShot = true;
			pApp.nShotFrame = nShotFrame;
			pApp.nRepeat = nRepeat; 
			Util.SetActionValue( pApp.pActionValue , pActionValue );
            Util.SetAttackInfo( pApp.pAttackInfo , pAttackInfo );

			break;
		}//for
	}
	#endregion

	#region 몬스터 타겟(탱커)
	/// <summary>
	/// Counts the marked target's time down each frame and clears the mark once it falls below 0.
	/// </summary>
	public void Monster_TargetProc() {
		if( (m_nTargetTime -= 1) < 0 ) {
			Monster_TargetInit(-1);
		}
	}

	/// <summary>
	/// -1 clears any mark. An index clears the mark only if it belongs to that monster, which is
	/// how a death releases it.
	/// </summary>
	public void Monster_TargetInit( int nIndex ) {
		if( nIndex < 0 ) {
			if( m_nTargetMon >= 0 ) {
				m_nTargetMon = -1;
				m_nTargetTime = -1;
			}
		} else {
			if( nIndex == m_nTargetMon ) {
				m_nTargetMon = -1;
				m_nTargetTime = -1;
			}
		}
	}

	/// <summary>
	/// The first caller keeps the mark for 60 frames; later calls are ignored until it expires.
	/// </summary>
	public void Monster_SetTarget( int nIndex ) {
		if( m_nTargetMon < 0 ) {
			m_nTargetMon = nIndex;
			m_nTargetTime = 60;
		}
	}
	#endregion

	#region 몬스터 Exp
	/// <summary>
	/// Experience is column 12. SetMonDie_Check sends a kill message only when it is above 0.
	/// </summary>
	public int GetMonExp( int nCode ) {
		return DataUtil.GetInfo( nCode , 12 );
	}
	#endregion

	#region 업데이트
	/// <summary>
	/// Advances a live monster's timers. The timers for shot, knock, blow and response are -1 while
	/// idle and count up to their action-list maximum, then put the monster back to action 0 if it
	/// is still in the matching action.
	/// </summary>
	public void Monster_Frame_Proc( CMonObj pMon )
	{
        // The attack cooldown only runs down while following; an attack is allowed once it is
        // below 0.
        if (pMon.nState == MONSTER_STATE_FOLLOW)
        {
			pMon.nSpeedFrame--;
		}
        pMon.nDamageFrame--;

		if (pMon.nShotFrame >= 0)
        {
            if ((pMon.nShotFrame += 1) >= Util.GetActionList_MaxFrame(1))
            {
				pMon.nShotFrame = -1;
				if (pMon.nAction == 2) Monster_SetState(pMon, 0, pMon.nAngle);
			}
		}
		if (pMon.nKnockFrame >= 0)
        {
            if ((pMon.nKnockFrame += 1) >= Util.GetActionList_MaxFrame(2))
            {
				pMon.nKnockFrame = -1;
				if (pMon.nAction == 13 || pMon.nAction == 15)
					Monster_SetState(pMon, 0, pMon.nAngle);
			}
		}
		if (pMon.nBlowFrame >= 0)
        {
			// The blow timer only advances on single-frame animations. Otherwise the method
			// returns here, which also skips the response timer that frame.
			if (pMon.pSpr.pSprAni[pMon.nAniNo].nCnt != 1) return;

            if ((pMon.nBlowFrame += 1) >= Util.GetActionList_MaxFrame(5))
            {
				pMon.nBlowFrame = -1;
				if (pMon.nAction == 16 || pMon.nAction == 17)
					Monster_SetState(pMon, 0, pMon.nAngle);
				else if (pMon.nAction == 3)
					Util.SetFrameInfo(pMon.pFrameInfo, pMon.pSpr.pSprAni[pMon.nAniNo].nCnt);
			}
		}

        if (pMon.nResponseFrame >= 0)
        {
            if ((pMon.nResponseFrame += 1) >= Util.GetActionList_MaxFrame(7))
            {
				pMon.nResponseFrame = -1;
				if (pMon.nAction == 8) Monster_SetState(pMon, 0, pMon.nAngle);
			}
		}
	}
    #endregion

    #region Object Proc
    /// <summary>
    /// Counts a dead monster's respawn delay. When it goes below 0 the slot is set up again: load
    /// type 6 for RESPONSE and TRAP so they come back live, type 0 for the rest.
    /// </summary>
    private void _ResponseTime_Proc( CMonObj pMon ) {
        if ((pMon.nResponseTime -= 1) >= 0) { return; }

        if (pMon.nAtt == MONSTER_ATT_RESPONSE || pMon.nAtt == MONSTER_ATT_TRAP)
            Monster_Setting(pMon, 6, pMon.nMaxResponseTime, pMon.nMonIndex);
        else
            Monster_Setting(pMon, 0, pMon.nMaxResponseTime, pMon.nMonIndex);

        //마계몹 리젠모션, 마법칸은 됨
        if (pMon.nMotion == DataUtil.HELLMON) //마족
        {
            // The demon-realm form plays action 8 directly and clears its damage records. Other
            // monsters queue action-list kind 7, which also leads to action 8 through
            // SetActionList.
            pMon.nResponseFrame = 0;
            Monster_SetState(pMon, 8, pMon.nAngle);
			Damage_Init(pMon);
        }
        else
        {
			SetActionList(pMon, 7, 0, pMon.nAngle, 0, -1, 0);
        }
    }

    /// <summary>
    /// Per-frame entry point: expires the target mark, then visits the first m_nMonCount slots.
    /// </summary>
    public void Object_Proc()
	{
		Monster_TargetProc();
		for (int i = 0; i < m_nMonCount; i++)
		{
			CMonObj pMon = m_pMon[i];
			// Dead script monsters are skipped entirely; other dead ones only tick their respawn
			// delay.
			if( !pMon.bLive ) {
				if( !pMon.pScpObj.bScript ) {
					_ResponseTime_Proc( pMon );
				}
				continue;
			}
			_Object_Proc(pMon);
		}
	}

	private void _Object_Proc(CMonObj pMon)
	{
        // Order matters: target choice, AI and timers update before the animation-end check reads
        // nAIState, nSpeedFrame and the target position.
        SetMonsterTarget(pMon);
        Monster_AI_Proc(pMon);
		Monster_QuestState_Check(pMon);
		Monster_Frame_Proc(pMon);
		Monster_Buff_Proc(pMon);

		// Column 23 is the attack range; SearchTarget uses 80 percent of it.
		int nFollowRange = DataUtil.GetInfo(pMon.nCode, 23);
		CPoint pTarget = GetTargetPos(pMon);
		int nDir = Util.Get_CalcuAngle(pMon.ptMon, pTarget, pMon.nAngle);
		CAttackInfo pAttackInfo = pMon.pAttackInfo;


		#region 액션종료후 처리
		// Runs when the current animation has played past its last frame.
		if (pMon.pFrameInfo.nAniFrame > pMon.pSpr.pSprAni[pMon.nAniNo].nCnt - 1)
        {
			if( pMon.nAction == 3 ) {
				SetMonDie_Check( pMon );
					
				return;
			}

            // A controlled monster (stunned by a debuff) just drops to idle and skips the rest of
            // this frame, including movement.
            if (!Monster_Control_Check(pMon))
            {
				Monster_SetState(pMon, 0, pMon.nAngle);
				return;
            }

            Monster_SetState(pMon, 0, pMon.nAngle);

			// The AI's requested state picks the next action: anger 18, summon 10, stone 11 or
			// all-follow 19. Otherwise nState decides between roaming, attacking or chasing, and
			// returning home.
			if( pMon.nAIState == MonAI.AI_STATE_ANGRY ) {
				cMap.m_bAngryStart = false;
				Monster_SetState( pMon , 18 , nDir );
			} else if( pMon.nAIState == MonAI.AI_STATE_SUMMON ) {
				Monster_SetState( pMon , 10 , nDir );
				Set_SummonPos( pMon );
			} else if( pMon.nAIState == MonAI.AI_STATE_STONE ) {
				Monster_SetState( pMon , 11 , nDir );
			} else if (pMon.nAIState == MonAI.AI_STATE_ALLFOLLOW)
            {
				Monster_SetState(pMon, 19, nDir);
            }//idle
            else if (pMon.nState == MONSTER_STATE_ROAMING) {
				Monster_Roaming(pMon);
			}
            else if (pMon.nState == MONSTER_STATE_FOLLOW)
            {
				// When the target is in reach, an expired cooldown lets the monster attack, using
				// a skill when the AI asked for one; otherwise it idles facing the target. Out of
				// reach it chases, and bReturn true lets a long chase turn into a return home.
				if (SearchTarget(pMon, nFollowRange))
                {
                    if (pMon.nSpeedFrame < 0)
                    {
                        if (pMon.nAIState >= MonAI.AI_STATE_SKILL_01
                            && pMon.nAIState <= MonAI.AI_STATE_SKILL_03)
                        {
                            Monster_SetSkill(pMon, pMon.nAIState - MonAI.AI_STATE_SKILL_01, nDir);
                        }
                        else
                        {
                            Monster_SetAttack(pMon, nDir);
						}
                    }
                    else
                    {
						Monster_SetState(pMon, 0, nDir);
                    }
                }
                else
                {
					Monster_Follow(pMon, true);
				}
			}
            else if (pMon.nState == MONSTER_STATE_RETURN)
            {
				Monster_Return(pMon);
			}

			//돌진, 범위스킬 사용후 공격스킬 초기화
			if (pMon.nAction != 5)
			{
				// After a skill, the skill number and level are cleared so the next attack is
				// plain; action 5 keeps them while it is still playing.
				pAttackInfo.nSkillNo = -1;
				pAttackInfo.nSkillLevel = 0;
			}
		}
        #endregion

        #region action에 따른 분기
        // While controlled, only queued knockback and lift motions move the monster.
        if (!Monster_Control_Check(pMon)) //몬스터 컨트롤 제한
		{
			MonsterMove_Proc(pMon);
			return;
		}
		if( pMon.nAction == 18 ) {
			if( Set_MonsterAngry( pMon ) ) {
				pAttackInfo.nSkillNo = DataUtil.BOSS_SKILL;
				SetSkillTarget( pMon , 300 , 180 );
			}
		} else if( pMon.nAction == 10 ) {
			Set_MonsterSummon( pMon );
		} else if( pMon.nAction == 11 ) {
			Monster_Escape(pMon);
		} else if (pMon.nAction == 19)
        {
            Monster_All_Follow(pMon);
        } else if( pMon.nAction == 4 ) {
		    // Column 22 picks the attack style: 1 is a melee hit test, 2 a projectile and 3 a
		    // ground effect.
		    int nAtkType = DataUtil.GetInfo( pMon.nCode, 22 );
		    if( nAtkType == 1 ) { Target_Proc( pMon ); }
		    else if( nAtkType == 2 ) { Set_Distance( pMon ); }
		    else if( nAtkType == 3 ) { Set_Appoint( pMon ); }

		} else if( pMon.nAction == 5 ) {
			SkillTarget_Proc( pMon );
		} else if( pMon.nState == MONSTER_STATE_ROAMING) {
			if( pMon.nAction == 1 ) { Monster_Roaming( pMon );
			}
			
		} else if( pMon.nState == MONSTER_STATE_RETURN) {
			Monster_Return(pMon);
		} else if (pMon.nState == MONSTER_STATE_FOLLOW)
        {
			// nFollowFrame counts chase frames; Monster_Follow sends the monster home after 100
			// frames outside its follow box.
			pMon.nFollowFrame++;
            if (pMon.nAction == 0 || pMon.nAction == 1)
            {
                if (SearchTarget(pMon, nFollowRange))
                {
                    if (pMon.nSpeedFrame < 0)
                    {
                        if (pMon.nAIState >= MonAI.AI_STATE_SKILL_01 
                            && pMon.nAIState <= MonAI.AI_STATE_SKILL_03)
                        {
                            Monster_SetSkill(pMon, pMon.nAIState - MonAI.AI_STATE_SKILL_01, nDir);
                        }
                        else
                        {
                            Monster_SetAttack(pMon, nDir);
                        }
                    }
                    else if (pMon.nAction == 1)
                    {
						Monster_SetState(pMon, 0, nDir);
                    }
                }
                else
				{
					Monster_Follow(pMon, false);
                }
            }
		}

		#endregion

		MonsterMove_Proc(pMon);
    }


    /// <summary>
    /// Returns false while the monster cannot act. A monster whose shape is not the boss shape is
    /// held by any active skill debuff whose column 13 type is 1. Every monster is held while
    /// weapon debuff slot 2 runs.
    /// </summary>
    public bool Monster_Control_Check(CMonObj pMon)
    {
		int nShape = DataUtil.GetInfo(pMon.nCode, 3);
		if (nShape != DataUtil.BOSS) //안씌이게 한다.
		{
			int nBuffCount = DataUtil.GetCount(DataUtil.DATA_SKILLBUFFTABLE, 0);
			for (int i = 0; i < nBuffCount; i++)
			{
				CBuffInfo bBuff = pMon.pSkillDeBuff[i];
				if (bBuff.nRemainTime <= 0) continue;

				int nTableCode = Util.GetCode(DataUtil.DATA_SKILLBUFFTABLE, 0, i);
				int nAbnormalType = DataUtil.GetInfo(nTableCode, 13);

				if(nAbnormalType == 1)
                {
					return false;
                }
			}
		}

        return pMon.pWeaponDeBuff[2].nRemainTime <= 0;
    }

    /// <summary>
    /// Runs away from the target along the reversed look angle until its AI move budget is spent.
    /// nAIMove 50 at speed 8 lasts 7 frames, and then the monster idles and its AI returns to idle.
    /// </summary>
    public void Monster_Escape(CMonObj pMon)
    {
        int nMoveSpeed = Get_MonMoveSpeed(pMon);
        CPoint pTarget = GetTargetPos(pMon);

        pMon.nAngle = Util.Get_CalcuAngle(pTarget, pMon.ptMon, pMon.nAngle);
        Monster_MoveValue(pMon, pMon.nAngle, nMoveSpeed, 0);
        pMon.nAIMove -= nMoveSpeed;
        if (pMon.nAIMove < 0)
        {
            pMon.nAIMove = 0;
            Monster_SetState(pMon, 0, pMon.nAngle);
            cMonAI.Monster_SetAIState( pMon , MonAI.AI_STATE_IDLE );
        }

        pMon.nFollowFrame = 0;
    }

    /// <summary>
    /// Switches every live, non-dying monster to follow, shows toast 33 and returns the caller's AI
    /// to idle.
    /// </summary>
    public void Monster_All_Follow(CMonObj pBossMon)
    {
        for (int i = 0; i < m_nMonCount; i++)
        {
            CMonObj pMon = m_pMon[i];

            if (!pMon.bLive || pMon.nAction == 3)
                continue;

            Monster_SetFollow(pMon);
        }

		Singleton<ToastManager>.Instance.ShowMessage(33);

        cMonAI.Monster_SetAIState(pBossMon, MonAI.AI_STATE_IDLE);
    }

    /// <summary>
    /// Ends every live summon (nAtt 2): HP goes to 0 and action-list kind 6 starts the dying action
    /// 3 with a push opposite its facing.
    /// </summary>
    public void All_SummonMon_Kill()
    {
        for (int i = 0; i < m_nMonCount; i++)
        {
            CMonObj pMon = m_pMon[i];

            if (!pMon.bLive || pMon.nAction == 3 || pMon.nAtt != 2)
                continue;

            pMon.nCurHP = 0;
            // Kind 6 maps to action 3 in SetActionList; the push angle is the facing turned 180
            // degrees, so 30 becomes 210.
            SetActionList(pMon, 6, 0, pMon.nAngle, (pMon.nAngle + 180) % 360, -1, 0);
        }
    }

    /// <summary>
    /// Runs once the dying animation has ended. It marks the monster dead, releases the target mark
    /// and arms the respawn delay, then applies the map kind's outcome. The monster ends in action
    /// 0 so a later revive starts clean.
    /// </summary>
    public void SetMonDie_Check(CMonObj pMon)
    {
		int nMap = pSlotInfo.nCurMap;
		int nMapKind = DataUtil.GetInfo(DataUtil.DATA_MAPTABLE, 0, nMap, 2);
        int nMonExp = GetMonExp(pMon.nCode);

        // Clearing bLive here hands the slot to _ResponseTime_Proc on the next frame.
        pMon.bLive = false;
        Monster_TargetInit(pMon.nMonIndex);

        pMon.nResponseTime = pMon.nMaxResponseTime;

        // On pet-dungeon maps, losing a monster of the hero's own team fails the dungeon.
        if (nMapKind == 18) //펫던전
        {
            if (pMon.nTeamKind == cHero.m_pHero.nTeamKind)
            {
                //실패하면 끝...
                DungeonManager.Instance.PetDungeonFail();
            }
        }
        else if (nMapKind == 14 || nMapKind == 15)
        {
            //두 마족보스가 셋팅된 시간이 되면 자동으로 사라진다.
            cDungeonManager.SetGiveValue(pMon.nCode, nMonExp);
        }
        else if (pMon.nAtt != MONSTER_ATT_SUMMON && nMapKind != 8)
        {
            // On map kind 6, clearing the wave advances CurrentPage. Pages 0 and 1 load the next
            // wave, and reaching 3 reports success, so a floor has three waves.
            if (nMapKind == 6) //무한의 탑
            {
                if (cMap.AllKillMonster())
                {
					InfiniteManager pInfinite = InfiniteManager.Instance;
					if( ( pInfinite.CurrentPage += 1 ) > 2 ) {
						InfiniteManager.Instance.SuccessInfinite( pMon );
					} else {
						Singleton<ToastManager>.Instance.ShowMessage(string.Format(Lean.LeanLocalization.GetText("UI_TEXT_991", true),
						InfiniteManager.Instance.prCurrentFloor.GetValue() + 1, InfiniteManager.Instance.CurrentPage + 1));
						cMap.InfiniteMap_LoadMonster();
					}
                }
            }
            else if (nMapKind == 16)
            {
                int nShape = DataUtil.GetInfo(pMon.nCode, 3);
                if (nShape == DataUtil.BOSS)
                {
                    cMapObject.SetWithDie();
                }
            }
            else
            {
                int nShape = DataUtil.GetInfo(pMon.nCode, 3);
                // When MapEntrance is above 0, only a boss kill on map kind 9 matters and it
                // clears the dungeon. Otherwise rewards, portal and quest checks run locally.
                if (Singleton<RealTimeNetwork>.Instance.MapEntrance > 0)
                {
                    if (nMapKind == 9 && nShape == DataUtil.BOSS)
                    {
                        cMapObject.SetWithDie();
                        RealTimeDungeonManager.Instance.DungeonClear();
                    }
                }
                else
                {
                    if (nMapKind == 9 && nShape == DataUtil.BOSS)
                    {
                        cMap.BossMapPortal_Open();
                        cMapObject.SetWithDie();
                    }

                    // Only NORMAL monsters worth experience send the kill message to the server.
                    if( nMonExp > 0 && pMon.nAtt == 0 ) {
						KillMonsterProtocol protocol = (KillMonsterProtocol)(ProtocolFactory.Create(120));
						protocol.Setup(pMon);
						Singleton<GameNetwork>.Instance.SendProtocol(protocol);
                    }

                    CQuestInfo pQuestInfo = cQuestManager.m_pCurMainQuest;
                    int nQuestIndex = DataUtil.GetInfo(pQuestInfo.nCode, 2);
					// Quest type 16 is checked by the current map's table code instead of the
					// monster's code.
					if (nQuestIndex == 16) { //헬몬, 마몬 2마리 처치
						int nTableCode = Util.GetCode(DataUtil.DATA_MAPTABLE, 0, pSlotInfo.nCurMap);
						cQuestManager.Quest_CompleteCheck(nTableCode); 
					} else {
						cQuestManager.Quest_CompleteCheck(pMon.nCode);
                    }
					cQuestManager.CheckSubQuest( pMon.nCode );
                }
            }
        }

        Monster_SetState(pMon, 0, pMon.nAngle);
    }

    #endregion

    #region 공격모션
    //몬스터 공격 모션 처리
    public void Monster_SetAttack(CMonObj pMon , int nAngle) {
        // Enters the attack action, restarts the cooldown and resets the chase counter.
        Monster_SetState(pMon, 4, nAngle);
        pMon.nSpeedFrame = Get_MonSpeedFrame(pMon);
        pMon.nFollowFrame = 0;
    }

    /// <summary>
    /// BOSS_SKILL uses action 9 and any other skill action 5; Monster_SetAngle picks the skill's
    /// animation from nSkillNo, so it is stored first.
    /// </summary>
    public void Monster_SetSkill(CMonObj pMon, int nSkillNo, int nAngle)
    {
		pMon.pAttackInfo.nSkillNo = nSkillNo;
		if (nSkillNo == DataUtil.BOSS_SKILL)
		{
			Monster_SetState(pMon, 9, nAngle); //2번 보스스킬
		}
		else
		{
			Monster_SetState(pMon, 5, nAngle);
		}
        pMon.nSpeedFrame = Get_MonSpeedFrame(pMon);
        pMon.nFollowFrame = 0;
		cMonAI.Monster_SetAIState(pMon, MonAI.AI_STATE_IDLE); 
    }
	#endregion

	#region 액션리스트
	/// <summary>
	/// Empties all ten queued motion slots.
	/// </summary>
	public void ActionList_Init(CMonObj pMon)
	{
		for(int i = 0; i < MAX_MONSUMMON_COUNT; i++)
        {
			Util.ActionList_Init(pMon.pActionList[i]);
        }
	}

	/// <summary>
	/// Applies queued motions, then any movement baked into the sprite animation. Stationary
	/// monsters (speed 0) skip all of it, so their queued entries do not advance either.
	/// </summary>
	public void MonsterMove_Proc(CMonObj pMon)
	{
		int nMoveSpeed = Get_MonMoveSpeed(pMon);
		int nAI = DataUtil.GetInfo(pMon.nCode, 28);
		if (nMoveSpeed == 0) return;

		for (int i = 0; i < MAX_MONSUMMON_COUNT; i++)
		{
			CActionList pAction = pMon.pActionList[i];
			if (pAction.nKind == 0) continue;

			if (pAction.nKind == 2)
			{
				// Knock distance is a percent of nValue from the frame table, rounded: value 40
				// with table 30 gives (1200 + 50) / 100 = 12.
				int move = (pAction.nValue * GameGlobal.m_nKnockMove[pAction.nCurFrame] + 50) / 100;
				Monster_MoveValue(pMon, pAction.nAngle, move, 4);
			}
			else if (pAction.nKind == 3)
			{
				int move = (pAction.nValue * GameGlobal.m_nKnockMove[pAction.nCurFrame] + 50) / 100;
				Monster_MoveValue(pMon, (pAction.nAngle + 180) % 360, move, 4);
			}
			else if (pAction.nKind == 4)
			{
				pMon.nUpperZ += (pAction.nValue * GameGlobal.m_nUpperMove[pAction.nCurFrame]) / 100;
			}
			else if (pAction.nKind == 5)
			{
				int move = GameGlobal.m_nBlowMove[pAction.nCurFrame];
				Monster_MoveValue(pMon, pAction.nAngle, move, 4);
				pMon.nUpperZ += GameGlobal.m_nUpperMove[pAction.nCurFrame];
			}
			else if (pAction.nKind == 6)
			{
				// Kind 6 moves only monsters whose column 28 is 0 or 1, and lifts only those with
				// 0.
				if (nAI <= 1) {
					int move = GameGlobal.m_nBlowMove[pAction.nCurFrame];
					Monster_MoveValue(pMon, pAction.nAngle, move, 4);
				}
				if (nAI == 0) {
					pMon.nUpperZ += GameGlobal.m_nUpperMove[pAction.nCurFrame];
				}
			}
			else if (pAction.nKind == 7)
			{
				pMon.nUpperZ += GameGlobal.m_nResponseMove[pAction.nCurFrame];
			}

            // Each entry frees itself after its kind's last frame.
            if ((pAction.nCurFrame += 1) >= Util.GetActionList_MaxFrame(pAction.nKind))
            {
				Util.ActionList_Init(pAction);
			}
		}

		// Hit, blow and dying actions get no sprite-driven movement.
		if (pMon.nAction == 2 ||
			pMon.nAction == 13 ||
			pMon.nAction == 15 ||
			pMon.nAction == 16 ||
			pMon.nAction == 17 ||
			pMon.nAction == 3) return;

		Monster_SpriteMove(pMon);
	}

	/// <summary>
	/// Moves the monster by the current animation frame's built-in offset, turned relative to its
	/// facing. x takes precedence over y, and nothing moves on repeat frames.
	/// </summary>
	public void Monster_SpriteMove(CMonObj pMon) {
		int sprMoveX = pMon.pSpr.pSprAni[pMon.nAniNo].nMoveX[pMon.pFrameInfo.nAniFrame];
		int sprMoveY = pMon.pSpr.pSprAni[pMon.nAniNo].nMoveY[pMon.pFrameInfo.nAniFrame];
		if (pMon.pFrameInfo.nRepeatCount != 0 || ( sprMoveX == 0 && sprMoveY == 0 )) return;

		double angleX, angleY;
		int batt_x, batt_y, loofcount0, loofcount1, deg, sprMove;

		int nDir = Util.Get_AngleToDir(pMon.nAngle);

		// The direction index and the offset's sign pick which way relative to the facing angle
		// the step goes.
		if (sprMoveX != 0) {
			if (nDir == 0) {
				if (sprMoveX < 0) { deg = pMon.nAngle + 90; }
				else { deg = pMon.nAngle - 90; }
			} else if (nDir == 1) {
				if (sprMoveX < 0) { deg = pMon.nAngle; }
				else { deg = (pMon.nAngle + 180) % 360; }
			} else if (nDir == 2) {
				if (sprMoveX < 0) { deg = (pMon.nAngle + 270) % 360; }
				else { deg = (pMon.nAngle + 90) % 360; }
			} else {
				if (sprMoveX < 0) { deg = pMon.nAngle + 180; }
				else { deg = pMon.nAngle; }
			}
			sprMove = sprMoveX;
		} else {
			if (nDir == 0) {
				if (sprMoveY < 0) { deg = (pMon.nAngle + 180) % 360; }
				else { deg = pMon.nAngle; }
			} else if (nDir == 1) {
				if (sprMoveY < 0) { deg = (pMon.nAngle + 90) % 360; }
				else { deg = pMon.nAngle - 180; }
			} else if (nDir == 2) {
				if (sprMoveY < 0) { deg = pMon.nAngle; }
				else { deg = (pMon.nAngle + 180) % 360; }
			} else {
				if (sprMoveY < 0) { deg = (pMon.nAngle + 270) % 360; }
				else { deg = pMon.nAngle + 90; }
			}
			sprMove = sprMoveY;
		}

		angleX = Util.Get_MathSin(deg);
		angleY = -Util.Get_MathCos(deg);

		// The distance is walked in 16-px steps plus a remainder, each checked for walkability,
		// stopping at the first blocked step: 37 px is two 16-px steps and then 5. Passed steps
		// are also added to ptSprite.
		loofcount0 = Util.ABS(sprMove) / 16;
		loofcount1 = Util.ABS(sprMove) - (loofcount0 * 16);

		for (int i = 0; i < loofcount0; i++) {
			batt_x = Util.ROUND_OFF(angleX * 16);
			batt_y = Util.ROUND_OFF(angleY * 16);

			ptChar.x = pMon.ptMon.x + batt_x;
			ptChar.y = pMon.ptMon.y + batt_y;

			if (!Monster_Moveable_Check(pMon, ptChar, 2)) return;
			else Util.SetMovePoint(ptSprite, batt_x, batt_y);
		}
		if (loofcount1 != 0) {
			batt_x = Util.ROUND_OFF(angleX * loofcount1);
			batt_y = Util.ROUND_OFF(angleY * loofcount1);

			ptChar.x = pMon.ptMon.x + batt_x;
			ptChar.y = pMon.ptMon.y + batt_y;

			if (!Monster_Moveable_Check(pMon, ptChar, 2)) return;
			else Util.SetMovePoint(ptSprite, batt_x, batt_y);
		}

	}

	/// <summary>
	/// Same stepwise walk for a given speed and angle; used for skill dashes.
	/// </summary>
	public void Monster_SpriteMove( CMonObj pMon , int nMoveSpeed , int MoveAngle) {
		double angleX, angleY;
		int batt_x, batt_y, loofcount0, loofcount1;

		angleX = Util.Get_MathSin(MoveAngle);
		angleY = -Util.Get_MathCos(MoveAngle);

		loofcount0 = Util.ABS(nMoveSpeed) / 16;
		loofcount1 = Util.ABS(nMoveSpeed) - (loofcount0 * 16);

		for (int i = 0; i < loofcount0; i++) {
			batt_x = Util.ROUND_OFF(angleX * 16);
			batt_y = Util.ROUND_OFF(angleY * 16);

			ptChar.x = pMon.ptMon.x + batt_x;
			ptChar.y = pMon.ptMon.y + batt_y;

			if (!Monster_Moveable_Check(pMon, ptChar, 2)) return;
			else Util.SetMovePoint(ptSprite, batt_x, batt_y);
		}
		if (loofcount1 != 0) {
			batt_x = Util.ROUND_OFF(angleX * loofcount1);
			batt_y = Util.ROUND_OFF(angleY * loofcount1);

			ptChar.x = pMon.ptMon.x + batt_x;
			ptChar.y = pMon.ptMon.y + batt_y;

			if (!Monster_Moveable_Check(pMon, ptChar, 2)) return;
			else Util.SetMovePoint(ptSprite, batt_x, batt_y);
		}

	}
	#endregion

	#region 몬스터 AI
	/// <summary>
	/// False when the target is dead or dying. It is also false while the main quest has a column
	/// 17 value above 0 that is not QUEST_CREATE, which stops monsters from noticing anyone.
	/// </summary>
	public bool GetRecognizeCheck( CMonObj pMon ) {
		if( pMon.nTargetKind == Define.TARGET_HERO ) {
			if( !cHero.m_pHero.bLive || cHero.m_pHero.nAction == Define.ACTION_DIE ) { return false; }
		} else if( pMon.nTargetKind == BattleChar.BATTLE_CHAR ) {
			CBattleObj pBattle = cBattleChar.m_pBattle[pMon.nTargetIndex];
			if( !pBattle.bLive || pBattle.nAction == Define.ACTION_DIE ) { return false; }
		}  else if (pMon.nTargetKind == Define.ATTACKER_MONSTER) {
			CMonObj pTargetMon = m_pMon[pMon.nTargetIndex];
			if (!pTargetMon.bLive || pTargetMon.nAction == 3) { return false; }
		} 
		// The quest may be null; then only the target test applies.
		CQuestInfo pQuestInfo = cQuestManager.m_pCurMainQuest;
		if (pQuestInfo != null) {
			int nQuestIndex = DataUtil.GetInfo(pQuestInfo.nCode, 17);
			if( nQuestIndex >  0 && nQuestIndex != QuestManager.QUEST_CREATE ) { return false; }
		}

		return true;
	}

	/// <summary>
	/// One roaming decision per call: start following if the target is seen, wander without
	/// attacking if the cooldown is 0, walk back toward the spawn point when outside rtRoam, or
	/// else randomly start or keep walking.
	/// </summary>
	public void Monster_Roaming(CMonObj pMon)
	{
		int nRecognizeRange = Get_Monster_RecognizeSize(pMon);
		int nMoveSpeed = Get_MonMoveSpeed(pMon);

		CPoint pTarget = GetTargetPos(pMon);
		// A non-negative result means the target is inside the recognize radius.
		int nDir = Util.Check_Range(nRecognizeRange, pMon.ptMon, pTarget, pMon.nAngle);
		bool bInRange = Util.Check_PtInRect(pMon.ptMon, pMon.rtRoam);

		int nRand = Util.Rand(0, 99);
		int nFrame = DataUtil.DEFAULT_STOP;	
		bool bRecognize = GetRecognizeCheck( pMon );

        // Stationary monsters can only switch to follow; they never wander.
        if (nMoveSpeed == 0) {
			if (nDir >= 0 && bRecognize) {
				Monster_SetFollow(pMon);
			}
			return;
		}

		int nSpeedFrame = Get_MonSpeedFrame(pMon);

        if (nDir >= 0 && bRecognize) {
			Monster_SetFollow(pMon);
		}
		else if( nSpeedFrame == 0 ) {
			Monster_SetFollow_NotAttack( pMon );
		} else if (!bInRange) {
			// Outside the roam box the monster heads straight for its spawn point.
			nDir = Util.Get_CalcuAngle(pMon.ptMon, pMon.ptResponse, pMon.nAngle);
			if (pMon.nAction != 1)
            {
				Monster_SetState(pMon, 1, nDir);
            }
			else
            {
				Monster_MoveValue(pMon, pMon.nAngle, nMoveSpeed, 0);
            }
		}
		else {
            if (pMon.nAction != 1)
            {
				int nMap = DataUtil.GetInfo(DataUtil.DATA_MAPTABLE, 0, pSlotInfo.nCurMap,2);
				if( nMap == 14 || nMap == 15 ) {
					nFrame = 20;
				}

				// nFrame is the percent chance to stay idle this frame: DEFAULT_STOP normally, 20
				// on map kinds 14 and 15.
				if (nRand < nFrame) return;
				Monster_SetState(pMon, 1, Monster_RandAngle());
			}
            else
            {
				Monster_MoveValue(pMon, pMon.nAngle, nMoveSpeed, 0);
            }
		}

        return;
    }

    /// <summary>
    /// For monsters that never attack: while following they wander like roamers (pause chance 10 on
    /// map kinds 14 and 15); otherwise they idle.
    /// </summary>
    public void Monster_SetFollow_NotAttack(CMonObj pMon)
    {
        if (pMon.nState == MONSTER_STATE_FOLLOW)
        {
            int nMoveSpeed = Get_MonMoveSpeed(pMon);

            int nRand = Util.Rand(0, 99);
            int nFrame = DataUtil.DEFAULT_STOP;

            if (pMon.nAction != 1)
            {
                int nMap = DataUtil.GetInfo(DataUtil.DATA_MAPTABLE, 0, pSlotInfo.nCurMap, 2);
                if (nMap == 14 || nMap == 15)
                {
                    nFrame = 10;
                }

                if (nRand < nFrame) return;

                Monster_SetState(pMon, 1, Monster_RandAngle());
            }
            else
            {
                Monster_MoveValue(pMon, pMon.nAngle, nMoveSpeed, 0);
            }
        }
        else if (pMon.nAction != 0)
        {
            Monster_SetState(pMon, 0, pMon.nAngle);
        }
    }

    /// <summary>
    /// Enters follow and resets the chase counter. The emoticon shows when a monster first starts
    /// following, even for a guardian, which then stays in its current state.
    /// </summary>
    public void Monster_SetFollow( CMonObj pMon ) {
        if (pMon.nState != MONSTER_STATE_FOLLOW)
        {
			cScript.Set_Emoticon( pMon.pEmoticon , 12 , 0 );
        }

		int nShape = DataUtil.GetInfo( pMon.nCode , 3 );
		if( nShape == DataUtil.GUARDIAN ) { return; } //가드몹이면 쫒지 않는다

		pMon.nState = MONSTER_STATE_FOLLOW;
        pMon.nFollowFrame = 0;
    }

    /// <summary>
    /// One chase step toward the target. bReturn is true only from the animation-end path, so only
    /// that path can send a monster home after more than 100 chase frames outside rtFollow.
    /// </summary>
    public void Monster_Follow(CMonObj pMon, bool bReturn)
    {
		int nMoveSpeed = Get_MonMoveSpeed(pMon);
		
		CPoint pTarget = GetTargetPos(pMon);
        int nDir = Util.Get_CalcuAngle(pMon.ptMon, pTarget, pMon.nAngle);
        bool bInRange = Util.Check_PtInRect(pMon.ptMon, pMon.rtFollow);

        if (nMoveSpeed == 0) return; //정지몬스터
        if( !GetRecognizeCheck( pMon ) ) {
			pMon.nState = MONSTER_STATE_ROAMING;
			Monster_SetState(pMon, 0, pMon.nAngle);
			return;
        }

		int nSpeedFrame = Get_MonSpeedFrame(pMon);

		if( nSpeedFrame == 0 ) {
			Monster_SetFollow_NotAttack( pMon );
			return;
		}
		
        // Once the monster has gone home, Monster_Return walks the path that PathSearch fills from
        // ptMon to ptResponse.
        if (!bInRange && bReturn)
        {
            //어그로가 특정시간 끌면 원래대로 복귀.
            if (pMon.nFollowFrame > 100)
            {
                pMon.nState = MONSTER_STATE_RETURN;
                Monster_SetState(pMon, 1, nDir);
                cMap.PathSearch(pMon.pFindPath, pMon.ptMon, pMon.ptResponse);

            }
            else if (pMon.nAction != 1)
            {
                Monster_SetState(pMon, 1, nDir);
            }
            else
            {
                Monster_MoveValue(pMon, pMon.nAngle, nMoveSpeed, 0);
            }
        }
        else
        {
            if (pMon.nAction != 1)
            {
                Monster_SetState(pMon, 1, nDir);
            }
            else
            {
                Monster_MoveValue(pMon, pMon.nAngle, nMoveSpeed, 0);
            }
        }
    }

    /// <summary>
    /// Walks the stored path from its highest index down to 0, two sub-steps per node pair. The
    /// first call only switches to the walk action; later calls interpolate, and at index 0 the
    /// monster stands at home roaming.
    /// </summary>
    public void Monster_Return( CMonObj pMon) {
		CFindPath pPath = pMon.pFindPath;
		int nFixFrame = 16;
		// 32 / 16 gives 2 sub-steps per node pair.
		int nFrame = 32 / nFixFrame;

        if (pMon.nAction != 1)
        {
            Monster_SetState(pMon, 1, pMon.nAngle);
        }
        else
        {
            //target pos
            if ((pPath.nFrame += 1) < nFrame)
            {
                //이동하려는 패스가 존재해야 한다.
                if (pPath.nIndex < 1)
                {
                    Monster_SetState(pMon, 0, pMon.nAngle);
                    Util.FindPath_Init(pPath);
                    return;
                }

                // Segments with a negative coordinate are skipped by moving down the path. Running
                // out of nodes ends the walk in idle.
                CPoint ptPos0 = pPath.ptPos[pPath.nIndex];
                CPoint ptPos1 = pPath.ptPos[pPath.nIndex - 1];

                while (true)
                {
                    if (ptPos1.x < 0 || ptPos1.y < 0 || ptPos0.x < 0 || ptPos0.y < 0)
                    {
                        if ((pPath.nIndex -= 1) < 1)
                        {
                            Monster_SetState(pMon, 0, pMon.nAngle);
                            Util.FindPath_Init(pPath);
                            return;
                        }
                        ptPos0 = pPath.ptPos[pPath.nIndex];
                        ptPos1 = pPath.ptPos[pPath.nIndex - 1];
                    }
                    else
                    {
                        break;
                    }
                }

                pMon.nAngle = Util.Get_CalcuAngle(pMon.ptMon, ptPos1, pMon.nAngle);
                Monster_SetAngle(pMon, pMon.nAngle);
                // Interpolated point: at sub-step 1 of 2 the monster stands halfway from ptPos0 to
                // ptPos1.
                Util.SetPoint(pMon.ptMon, ptPos0.x + (((ptPos1.x - ptPos0.x) * pPath.nFrame) / nFrame), ptPos0.y + (((ptPos1.y - ptPos0.y) * pPath.nFrame) / nFrame));
                if (nFrame == 2)
                {
                    // With two sub-steps, the animation frame is held so the walk cycle does not
                    // run ahead of the path.
                    pMon.pFrameInfo.nRepeatCount = pMon.pSpr.pSprAni[pMon.nAniNo].nRepeatFrame[pMon.pFrameInfo.nAniFrame] - 1;
                }
            }
            else
            {
                // After the last sub-step the index moves down and the monster snaps onto that
                // node.
                if ((pPath.nIndex -= 1) < 0)
                {
                    Monster_SetState(pMon, 0, pMon.nAngle);
                    Util.FindPath_Init(pPath);
                    return;
                }

                CPoint ptPos = pPath.ptPos[pPath.nIndex];
                pPath.nFrame = 0;

                if (pPath.nIndex <= 0)
                {
                    pMon.nState = MONSTER_STATE_ROAMING;
                    Monster_SetState(pMon, 0, pMon.nAngle);
                    Util.SetPoint(pMon.ptMon, ptPos);

                }
                else
                {
                    pMon.nAngle = Util.Get_CalcuAngle(pMon.ptMon, ptPos, pMon.nAngle);
                    Monster_SetAngle(pMon, pMon.nAngle);
                    Util.SetPoint(pMon.ptMon, ptPos);
                }
            }
		}
	}
	#endregion

	#region 리젠
	public int GetResponseCount() { return nResponseCount; }

	/// <summary>
	/// Runs once until Monster_SortInit resets the counter; later calls do nothing.
	/// </summary>
	public void Monster_Response()
	{
		if (nResponseCount > 0) { return; }
		nResponseCount++;
		cMap.TileAttChange();
	}

	/// <summary>
	/// A zero delay makes each trap go below 0 on its next countdown in Object_Proc, which revives
	/// it.
	/// </summary>
	public void TrapMonster_Response() {
		for( int i = 0 ; i < MAX_MONSTER_COUNT ; i++ ) {
			if( m_pMon[i].nAtt != MONSTER_ATT_TRAP ) { continue; }
			m_pMon[i].nResponseTime = 0;
		}
	}
    #endregion

    #region 기타
    /// <summary>
    /// Path walk for scripted movement. nSpeed sets the sub-steps per node pair (speed 8 gives 32 /
    /// 8 = 4). On arrival the monster faces nMoveDir, idles and clears bMove.
    /// </summary>
    public void ScriptMonster_Move( CMonObj pMon , int nSpeed , int nMoveDir) {
        CFindPath pPath = pMon.pFindPath;
        int nFrame = 32 / nSpeed;

		int nMaxCount = nFrame;
		pPath.nFrame++;
		if (pPath.nFrame < nFrame)
		{
			if (pPath.nIndex < 1)
			{
				if (pMon.nAction != 0)
				{
					Monster_SetState(pMon, 0, pMon.nAngle);
				}
				Util.FindPath_Init(pPath);
				return;
			}

			CPoint ptPos0 = pPath.ptPos[pPath.nIndex];
			CPoint ptPos1 = pPath.ptPos[pPath.nIndex - 1];

			while (true)
			{
				if (ptPos1.x < 0 || ptPos1.y < 0 || ptPos0.x < 0 || ptPos0.y < 0)
                {
					if ((pPath.nIndex -= 1) < 1)
					{
						if (pMon.nAction != 0)
						{
							Monster_SetState(pMon, 0, pMon.nAngle);
						}
						Util.FindPath_Init(pPath);
						return;
					}
					ptPos0 = pPath.ptPos[pPath.nIndex];
					ptPos1 = pPath.ptPos[pPath.nIndex - 1];
				}
                else
                {
					break;
                }
			}

            pMon.nAngle = Util.Get_CalcuAngle(pMon.ptMon, ptPos1, pMon.nAngle);
			// Keeps the animation's four-direction block and swaps only the direction: animation
			// 13 facing direction 2 becomes 12 + 2 = 14.
			pMon.nAniNo = (pMon.nAniNo - (pMon.nAniNo % 4)) + Util.Get_AngleToDir(pMon.nAngle);
			Util.SetPoint(pMon.ptMon, ptPos0.x + (((ptPos1.x - ptPos0.x) * pPath.nFrame) / nFrame), ptPos0.y + (((ptPos1.y - ptPos0.y) * pPath.nFrame) / nFrame));
			if (nMaxCount == 2) {
				pMon.pFrameInfo.nRepeatCount = pMon.pSpr.pSprAni[pMon.nAniNo].nRepeatFrame[pMon.pFrameInfo.nAniFrame] - 1;
			}
		}
		else
		{
			if ((pPath.nIndex -= 1) < 1)
			{
				if (pMon.nAction != 0)
				{
					Monster_SetState(pMon, 0, pMon.nAngle);
				}
				Util.FindPath_Init(pPath);
				return;
			}

			CPoint ptPos = pPath.ptPos[pPath.nIndex];
			pPath.nFrame = 0;

			if (pPath.nIndex <= 0)
			{
				pMon.nAngle = Util.Get_DirToAngle(nMoveDir);
				Monster_SetState(pMon, 0, pMon.nAngle);
				Util.SetPoint(pMon.ptMon, ptPos);
				pMon.pScpObj.bMove = false;
			}
			else
			{
				pMon.nAngle = Util.Get_CalcuAngle(pMon.ptMon, ptPos, pMon.nAngle);
				pMon.nAniNo = (pMon.nAniNo - (pMon.nAniNo % 4)) + Util.Get_AngleToDir(pMon.nAngle);
				Util.SetPoint(pMon.ptMon, ptPos);
			}
		}
	}

	/// <summary>
	/// Returns 1 to 360; Monster_SetAngle stores it modulo 360, so 360 becomes 0.
	/// </summary>
	public int Monster_RandAngle()
	{
		return Util.Rand(1, 360);
	}

	/// <summary>
	/// True when the point's tile falls inside the tile footprint of any live, non-dying monster.
	/// </summary>
	public bool Monster_ExistCheck( CPoint ptTarget ) {
		int nTargetX = ptTarget.x / 32;
		int nTargetY = ptTarget.y / 32;
		for( int i = 0 ; i < m_nMonCount ; i++ ) {
			CMonObj pMon = m_pMon[i];
			if( !pMon.bLive || pMon.nAction == 3 ) { continue; }

			// Column 38 holds half-widths in tiles: a monster on tile (10, 5) with {1, 2} covers x
			// 9 to 11 and y 3 to 7.
			int[] nTileSize = DataUtil.GetInfoArray( pMon.nCode , 38 , 2 );
			int nMonX = pMon.ptMon.x / 32;
			int nMonY = pMon.ptMon.y / 32;
			if( nTargetX >= ( nMonX - nTileSize[0] ) && nTargetX <= ( nMonX + nTileSize[0] ) && 
				nTargetY >= ( nMonY - nTileSize[1] ) && nTargetY <= ( nMonY + nTileSize[1] ) )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Walks nMoveSpeed pixels at an angle in 16-px steps plus a remainder, stopping at the first
	/// refused step. Move type 0 is ordinary walking, which may sidestep; type 4 is used for knock
	/// and blow motions.
	/// </summary>
	public void Monster_MoveValue(CMonObj pMon, int nAngle, int nMoveSpeed, int nMoveType) {
		if (nMoveSpeed == 0) return;

		double angleX = Util.Get_MathSin(nAngle);
		double angleY = -Util.Get_MathCos(nAngle);

		int loofcount0 = Util.ABS(nMoveSpeed) / 16;
		int loofcount1 = Util.ABS(nMoveSpeed) - (loofcount0 * 16);

		for (int i = 0; i < loofcount0; i++) {
			int batt_x = Util.ROUND_OFF(angleX * 16);
			int batt_y = Util.ROUND_OFF(angleY * 16);

			ptChar.x = pMon.ptMon.x + batt_x;
			ptChar.y = pMon.ptMon.y + batt_y;

			if (!Monster_Moveable_Check(pMon, ptChar, nMoveType))
				return;
		}

		if (loofcount1 != 0) {
			int batt_x = Util.ROUND_OFF(angleX * loofcount1);
			int batt_y = Util.ROUND_OFF(angleY * loofcount1);

			ptChar.x = pMon.ptMon.x + batt_x;
			ptChar.y = pMon.ptMon.y + batt_y;

			// The result of the last partial step is not needed because nothing follows it.
			Monster_Moveable_Check(pMon, ptChar, nMoveType);
		}
	}

	/// <summary>
	/// Decides a single step and performs it. A -1 tile result moves the monster. Any result other
	/// than 1 moves it as well, except that walking (type 0) also checks the step against the
	/// hero's position and idles the monster on -1. For walking, a result of 1 tries a sidestep
	/// through Monster_MoveablePos and counts as moved.
	/// </summary>
	public bool Monster_Moveable_Check(CMonObj pMon, CPoint pt, int nMoveType) {
		int att = cMap.GetTileAtt(pt, pMon.ptMon, -1);
		if (att == -1) {
			Monster_SetPos(pMon, pt.x, pt.y);
			return true;
		} else if (att != 1) {
			if (nMoveType == 0) {
				int att2 = cMap.GetTileAtt(pt, cHero.m_pHero.ptHero, -1);
				if (att2 == -1) {
					Monster_SetState(pMon, 0, pMon.nAngle);
				} else {
					Monster_SetPos(pMon, pt.x, pt.y);
					return true;
				}
			} else {
				Monster_SetPos(pMon, pt.x, pt.y);
				return true;
			}
		} else if (nMoveType == 0) {
			Monster_MoveablePos(pMon);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Tries the four right-angle directions in turn and moves one full speed step along the first
	/// whose tile result is neither 1 nor -1. The start is random, or toward the target while
	/// following (angle 200 gives 200 / 90 = 2). If all four fail it idles and goes back to
	/// roaming.
	/// </summary>
	public void Monster_MoveablePos(CMonObj pMon)
	{
		int nMonMoveSpeed = Get_MonMoveSpeed(pMon);

		int nRandDir = Util.Rand(0, 3);

		CPoint pTarget = GetTargetPos(pMon);
		if (pMon.nState == MONSTER_STATE_FOLLOW)
		{
			nRandDir = Util.Get_CalcuAngle(pMon.ptMon, pTarget, pMon.nAngle) / 90;
		}
		for (int i = 0; i < 4; i++)
		{
			int nCheckDir = (nRandDir + i) % 4;
			int nBlock = cMap.GetTileAtt(pMon.ptMon, cHero.m_pHero.ptHero, nCheckDir);
			if (nBlock == 1 || nBlock == -1) {
				continue;
			}
			else
			{
				// This step is not checked again; the direction test above stands in for it.
				Monster_SetAngle(pMon, nCheckDir * 90);
				int moveX = Util.ROUND_OFF(Util.Get_MathSin(pMon.nAngle) * nMonMoveSpeed);
				int moveY = Util.ROUND_OFF(-(Util.Get_MathCos(pMon.nAngle) * nMonMoveSpeed));
				pMon.ptMon.x += moveX;
				pMon.ptMon.y += moveY;
				return;
			}
		}
		Monster_SetState(pMon, 0, pMon.nAngle);
		pMon.nState = MONSTER_STATE_ROAMING;
	}
	#endregion

    #region 스킬루틴

    /// <summary>
    /// Melee hit on the attack frame of the first repeat, using column 23 as range and 90 as the
    /// range angle against whatever the monster targets.
    /// </summary>
    public void Target_Proc(CMonObj pMon) {
		int nRange = DataUtil.GetInfo( pMon.nCode , 23 );
		int nAngle = 90;
		int nAtkFrame = pMon.pSpr.pSprAni[pMon.nAniNo].pActionValue[pMon.pFrameInfo.nAniFrame].nAtkFrame;
		if( nAtkFrame <= 0 || pMon.pFrameInfo.nRepeatCount != 0 ) { return; }
		
		if( pMon.nTargetKind == Define.TARGET_HERO ) {
			Range_Hero_Check( pMon , nRange , nAngle );
		} else if( pMon.nTargetKind == BattleChar.BATTLE_CHAR ) {
			Range_Battle_Check( pMon , nRange , nAngle );
		} else if (pMon.nTargetKind == Define.ATTACKER_MONSTER) {
			Range_Mon_Check( pMon , nRange , nAngle );
		}
        
    }

    /// <summary>
    /// During a skill the monster may dash on every frame unless MapEntrance is 1, but hits land
    /// only on attack frames.
    /// </summary>
    public void SkillTarget_Proc(CMonObj pMon) {
        int nRange = DataUtil.GetInfo( pMon.nCode , 23 );
        int nAngle = 90;
        int nAtkFrame = pMon.pSpr.pSprAni[pMon.nAniNo].pActionValue[pMon.pFrameInfo.nAniFrame].nAtkFrame;

        //위치를 움직여준다
        if (Singleton<RealTimeNetwork>.Instance.MapEntrance != 1) {
			Monster_SkillMove_Check(pMon);
		}

		if (nAtkFrame <= 0 || pMon.pFrameInfo.nRepeatCount != 0) { return; }

		SetSkillTarget(pMon, nRange, nAngle); 
    }
    #endregion

	#region 스킬/공격시 이동 처리
	/// <summary>
	/// Dashes toward the target at double speed during set animation frames: frames 22 to 25 of
	/// skill 1 for the listed monster numbers, or frames 21 to 24 of skill 0 for number 179. It
	/// dashes only while more than 100 px away.
	/// </summary>
	public void Monster_SkillMove_Check(CMonObj pMon)
	{
		int nCode = Util.GetNo(pMon.nCode);
        CAttackInfo pAttackInfo = pMon.pAttackInfo;
        int nSpeed = Get_MonMoveSpeed(pMon);
        CPoint pTargetPos = GetTargetPos(pMon);
        int nAngle = Util.Get_CalcuAngle(pMon.ptMon, pTargetPos, pMon.nAngle);
        int nDis = (int)Util.Get_CalcuDistance(pMon.ptMon, pTargetPos);
        int nAniFrame = pMon.pFrameInfo.nAniFrame;

        if (nCode == 94 || nCode == 156 ||
			nCode == 251 || nCode == 258 ||
			nCode == 265 || nCode == 272)
		{
            if( pAttackInfo.nSkillNo == 1 && nAniFrame >= 22 && nAniFrame <= 25 && nDis > 100) {
				Monster_SpriteMove( pMon , nSpeed*2 , nAngle);
            }
            
        }
        else if (nCode == 179)
        {
            if (pAttackInfo.nSkillNo == 0 && nAniFrame >= 21 && nAniFrame <= 24 && nDis > 100) {
				Monster_SpriteMove( pMon , nSpeed*2 , nAngle);
            }
        }
	}
	#endregion

	#region 몬스터 AI
	/// <summary>
	/// Runs each of the five AI slots that has a code; empty slots have code 0.
	/// </summary>
	public void Monster_AI_Proc(CMonObj pMon)
	{
		for (int i = 0; i < 5; i++) {
			CMonsterAI pMonAI = pMon.pMonAI[i];

			if (pMonAI.nCode == 0) continue;

			cMonAI.SetMonAI_Check(pMon, i);
		}
	}

	//몬스터 도망모션
	public void Monster_EscapeAI_Proc(CMonObj pMon)
	{
		// Escape checks over the same five AI slots; the per-frame path above does not call it.
		for (int i = 0; i < 5; i++)
		{
			CMonsterAI pMonAI = pMon.pMonAI[i];

			if (pMonAI.nCode == 0) continue;

			cMonAI.SetMonAI_Escape(pMon, i);
		}
	}
	#endregion

	#region 스킬 버프
	/// <summary>
	/// Advances every skill debuff and the three weapon debuffs by one tick.
	/// </summary>
	public void Monster_Buff_Proc(CMonObj pMon)
	{
		int nBuffCount = DataUtil.GetCount(DataUtil.DATA_SKILLBUFFTABLE, 0);
		for (int i = 0; i < nBuffCount; i++)
		{
			cBuffManager.BuffInfo_Proc(pMon.pSkillDeBuff[i]);
		}

		for(int i = 0; i < 3; i++)
        {
			cBuffManager.WeaponDeBuffInfo_Proc(pMon.pWeaponDeBuff[i]);
		}
	}


	/// <summary>
	/// Debuffs are stored by skill number, so each skill has one slot per monster and a repeat
	/// overwrites it.
	/// </summary>
	public void Monster_SetSkillBuff(CMonObj pMon, int nBuffKind, int nSkillNo, int nSkillLevel)
	{
		if (nSkillNo == BattleChar.SKILLNO_NONE)
			return;

		CBuffInfo pBuff = pMon.pSkillDeBuff[nSkillNo];
		
		cBuffManager.SetSkillBuff(pBuff, nBuffKind, nSkillNo, nSkillLevel);
	}

	#endregion

	#region 모션시스템
	//무적시에는 캔셀되지 않는 모션
	public void SetActionList(CMonObj pMon, int nKind, int nValue, int nActionAngle, int nMoveAngle, int nSkillNo, int nSkillLevel)
	{
		// Queues a motion and switches to its action, doing nothing while MapEntrance is 1. Column
		// 28 changes it first: 1 turns blows into knocks, 2 and 3 accept only kind 6, and the
		// demon-realm form ignores everything but kind 6 unless a leveled skill caused it.
		if (Singleton<RealTimeNetwork>.Instance.MapEntrance == 1) return;

		int aiMotion = DataUtil.GetInfo(pMon.nCode, 28);
		// Kind-to-action table: 1 gives 2, 2 gives 13, 3 gives 15, 4 gives 16, 5 gives 17, 6 gives
		// 3 and 7 gives 8.
		int[] nActionKind = new int[]{0, 2, 13, 15, 16, 17, 3, 8};

		//StaticMonster
		if (aiMotion == 1) {
			// Kind 4 becomes kind 1 with value 0, and kind 5 becomes knock kind 2 with value 200.
			if (nKind == 4) {
				nKind = 1;
				nValue = 0;
			} else if (nKind == 5) {
				nKind = 2;
				nValue = 200;
			}
		} else {
			//GaussianMonster
			if( aiMotion == 2 || aiMotion == 3 ) {
				// Only kind 6, which leads to the dying action, gets through for these monsters.
				if( nKind != 6 ) { return; }
            }

			//또는 스킬을 쓰지 않거나 스킬의 레벨이 없으면
			//마계마수인 경우에만
			if (pMon.nMotion == DataUtil.HELLMON && nKind != 6)
			{
				//자동공격이다...
                if (nSkillNo == -1 || nSkillLevel == 0 )
                    return;
            }
		}

		// The motion goes into the first empty slot; when all ten are busy it is not queued, but
		// the action change below still happens.
		for (int i = 0; i < MAX_MONSUMMON_COUNT; i++) {
			CActionList pAction = pMon.pActionList[i];

			if (pAction.nKind != 0) continue;

			pAction.nKind = nKind;
			pAction.nValue = nValue;
			pAction.nAngle = nMoveAngle;
			pAction.nCurFrame = 0;

			break;
		}

        // A plain hit does not break the knock and blow actions 13 to 17.
        if (nKind == 1)
        {
			//스핀공격인김에 피격이 취소되선 안된다.
			if(pMon.nAction != 13 && 
				pMon.nAction != 15 &&
				pMon.nAction != 16 &&
				pMon.nAction != 17)
			{ 
                pMon.nShotFrame = 0;
                Monster_SetState(pMon, nActionKind[nKind], nActionAngle);
            }
		}
        else if (nKind == 2 || nKind == 3)
        {
            pMon.nKnockFrame = 0;
            if (pMon.nAction != 16 && 
				pMon.nAction != 17)
            {
                Monster_SetState(pMon, nActionKind[nKind], nActionAngle);
            }
		}
        else if (nKind == 4 || nKind == 5 || nKind == 6)
        {
            pMon.nBlowFrame = 0;
            Monster_SetState(pMon, nActionKind[nKind], nActionAngle);
            
		}
        else if (nKind == 7)
        {
            pMon.nResponseFrame = 0;
			Monster_SetState(pMon, nActionKind[nKind], nActionAngle);
			Damage_Init(pMon);
		}
	}
	#endregion

	#region 퀘스트 상태 프로세스
	public void Monster_QuestState_Check()
	{
		for (int i = 0; i < m_nMonCount; i++)
		{
			if (!m_pMon[i].bLive) continue;

			Monster_QuestState_Check(m_pMon[i]);
		}
	}

	//현재진행중인 퀘스트를 체크
	public void Monster_QuestState_Check(CMonObj pMon)
	{
		// The marker is reset every frame and set again only while the main quest still asks for
		// this monster.
		pMon.pQuestState.nMainState = 0;

		//메인퀘스트
		Quest_MonStateCheck(cQuestManager.m_pCurMainQuest, pMon);
	}

	/// <summary>
	/// Quest types 2, 3, 4, 5 and 15 in action state mark monsters whose code equals the quest's
	/// column 3, which QuestState_Draw shows overhead.
	/// </summary>
	public void Quest_MonStateCheck(CQuestInfo pQuestInfo, CMonObj pMon)
	{
		if (pQuestInfo == null) return;

		int nQuestIndex = DataUtil.GetInfo(pQuestInfo.nCode, 2);
		int nQuestMon = DataUtil.GetInfo(pQuestInfo.nCode, 3);

		int nState = cQuestManager.Get_QuestState(pQuestInfo);

		if (nQuestIndex == 2 || nQuestIndex == 3 ||
			nQuestIndex == 4 || nQuestIndex == 5 || nQuestIndex == 15)
		{
			if (nState == QuestManager.QUESTSTATE_ACTION && nQuestMon == pMon.nCode)
			{
				pMon.pQuestState.nMainState = 1;
			}
		}
	}
	#endregion

	#region 보스몬스터 토탈 데미지
	/// <summary>
	/// Adds damage to the attacker's running total, only on map kind 16 for shape-3 monsters, where
	/// SetMonsterTarget uses the totals to choose whom to chase.
	/// </summary>
	public void SetTotalDamage(CMonObj pMon, int nAttacker, int nAttackerIndex, int nDamage)
	{
		int nMap = DataUtil.GetInfo(DataUtil.DATA_MAPTABLE, 0, cMap.m_nCurMap, 2);
        int nShape = DataUtil.GetInfo(pMon.nCode, 3);

		if (nMap != 16 || nShape != 3) return;
		
        if (nAttacker == Define.TARGET_HERO)
        {
			cHero.m_pHero.nTotalDamage += nDamage;
		}
		else if (nAttacker == BattleChar.BATTLE_CHAR)
		{
			cBattleChar.m_pBattle[nAttackerIndex].nTotalDamage += nDamage;
		}
	}

	/// <summary>
	/// On map kind 16 for shape 3, targets whoever has dealt the most total damage. The hero is
	/// checked first and then three battle characters, and ties keep the earlier one.
	/// </summary>
	public void SetMonsterTarget(CMonObj pMon)
    {
        int nMap = DataUtil.GetInfo(DataUtil.DATA_MAPTABLE, 0, cMap.m_nCurMap, 2);
        int nShape = DataUtil.GetInfo(pMon.nCode, 3);

        if (nMap != 16 || nShape != 3)
            return;
        
        // Starting below 0 lets a live attacker with 0 damage still be chosen. When none is live
        // the old target stays.
        int nDamage = -1;

        //유저와 파티원들의 데미지를 체크한다. 현재타겟보다 높으면 변경
        if (cHero.m_pHero.bLive && cHero.m_pHero.nAction != Define.ACTION_DIE)
        {
            int value = cHero.m_pHero.nTotalDamage;

            if (value > nDamage)
            {
                nDamage = value;
                pMon.nTargetKind = Define.TARGET_HERO;
                pMon.nTargetIndex = 0;
            }
        }

        for (int i = 0; i < 3; i++)
        {
            CBattleObj pBattle = cBattleChar.m_pBattle[i];

            if (!pBattle.bLive || pBattle.nAction == Define.ACTION_DIE) 
                continue;

            int value = pBattle.nTotalDamage;

            if (value > nDamage)
            {
                nDamage = value;
                pMon.nTargetKind = BattleChar.BATTLE_CHAR;
                pMon.nTargetIndex = i;
            }
        }
    }

    /// <summary>
    /// Copies the target's position into the shared point and returns that point; an unknown target
    /// kind returns its previous contents.
    /// </summary>
    public CPoint GetTargetPos(CMonObj pMon)
    {
        if (pMon.nTargetKind == Define.TARGET_HERO)
        {
            Util.SetPoint(ptMonTarget, cHero.m_pHero.ptHero);
        }
        else if (pMon.nTargetKind == BattleChar.BATTLE_CHAR)
        {
            Util.SetPoint(ptMonTarget, cBattleChar.m_pBattle[pMon.nTargetIndex].ptBattle);
        } else if (pMon.nTargetKind == Define.ATTACKER_MONSTER)
        {
            Util.SetPoint(ptMonTarget, m_pMon[pMon.nTargetIndex].ptMon);
        }

        return ptMonTarget;
    }
    #endregion

    #region 그래픽
    /// <summary>
    /// Draws a live monster at its screen position, lifted by nUpperZ, picking the frame or
    /// animation by action. It then draws the quest marker, emoticon, HP bar and debuff effects
    /// above it.
    /// </summary>
    public void Object_Draw(int nMonIndex)
    {
        CMonObj pMon = m_pMon[nMonIndex];

        if (!pMon.bLive)
			return;

        int nZoom = GetMonZoom(pMon);
        int nDir = Util.Get_AngleToDir(pMon.nAngle);
        int nBlowAni = pMon.pSpr.nAct[2] + nDir;
        int nDieFrame = Util.Get_DieAlphaFrame();
        // The death fade runs from 100 down by 10 per frame after the die frame: 3 frames past
        // gives 70.
        int nDieAlpha = Util.MIN(100 - ((pMon.nBlowFrame - nDieFrame) * 10), 100);
        // The spawn squash grows 20 per response frame from 20 to 100: response frame 2 gives 60
        // percent height.
        int nResponseAlpha = Util.MIN(20 + (pMon.nResponseFrame * 20), 100);
        int nResponseAlpha2 = Util.MIN(40 + (pMon.nResponseFrame * 20), 100);
        int nShadowZoom = Util.GetShadowZoom(pMon.nWidth);

        int screenX = pMon.ptMon.x - cMap.ptScreenStart.x;
        int screenY = pMon.ptMon.y - cMap.ptScreenStart.y;
        int x = screenX;
        int y = screenY + pMon.nUpperZ;

        // When no response is running (frame -1) the alpha is 0 and the sprite draws at full zoom.
        if (nResponseAlpha <= 0)
        {
            cGraphics.Set_ZoomEffect(200, x, y, 0, nZoom, nZoom, 100);
        } else {
            cGraphics.Set_ZoomEffect(200, x, y, 0, nZoom, nZoom * nResponseAlpha / 100, 100);
        }

        // Hit reaction: the sprite is pushed back opposite its facing by the shot-move table.
        if(pMon.nAction == 2 )
        {
            int angle = (pMon.nAngle + 180) % 360;
            double angleX = Util.Get_MathSin(angle);
            double angleY = -Util.Get_MathCos(angle);
            int ofsx;
            int ofsy;
            int move = GameGlobal.m_nShotMove[pMon.nShotFrame];

            ofsx = Util.ROUND_OFF(angleX * move);
            ofsy = Util.ROUND_OFF(angleY * move);
            cSprite.Sprite_draw(pMon.pSpr, pMon.pEffectSpr, pMon.nAniNo, 0, x + ofsx, y + ofsy);
        }
        else if (pMon.nAction == 13 || pMon.nAction == 15)
        {
            cSprite.Sprite_draw(pMon.pSpr, pMon.pEffectSpr, pMon.nAniNo, 0, x, y);
        }
        else if( pMon.nAction == 16 || pMon.nAction == 17) {
            // Blow and die wait on the blow animation until MON_BLOW_WAIT_FRAME before switching
            // to the current animation.
            if (pMon.nBlowFrame < DataUtil.MON_BLOW_WAIT_FRAME) {
                cSprite.Sprite_draw( pMon.pSpr, pMon.pEffectSpr , nBlowAni , 0 , x , y );
            } else {
                cSprite.Sprite_draw( pMon.pSpr, pMon.pEffectSpr , pMon.nAniNo , 0 , x , y );
            }
        }
        else if (pMon.nAction == 3)
        {
            // Multi-frame death animations play out; single-frame ones wait, hold, then fade.
            if (pMon.pSpr.pSprAni[pMon.nAniNo].nCnt != 1)
            {
                cSprite.Sprite_drawAni(pMon.pSpr, pMon.pEffectSpr, pMon.nAniNo, pMon.pFrameInfo, x, y, 1);
            }
            else
            {
                if (pMon.nBlowFrame < DataUtil.MON_BLOW_WAIT_FRAME)
                {
                    cSprite.Sprite_draw(pMon.pSpr, pMon.pEffectSpr, nBlowAni, 0, x, y);

                }
                else if (pMon.nBlowFrame < nDieFrame)
                {
                    cSprite.Sprite_draw(pMon.pSpr, pMon.pEffectSpr, pMon.nAniNo, 0, x, y);
                }
                else
                {
                    cSprite.Sprite_draw(pMon.pSpr, pMon.pEffectSpr, pMon.nAniNo, 0, x, y, nDieAlpha);
                }
            }
            
        }
		else if( pMon.nAction == 8) {
            // Respawn draws the monster faded with two ground effects sized from its shadow.
            cSprite.Sprite_draw( pMon.pSpr, pMon.pEffectSpr , pMon.nAniNo , 0 , x , y , nResponseAlpha2 );
            cGraphics.Set_ZoomEffect(200, screenX, screenY, 0, nShadowZoom >> 1, nShadowZoom >> 1, 100);
            cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 104, pMon.pEffectFrameInfo, screenX, screenY, 0);
            cGraphics.Set_ZoomEffect(200, screenX, screenY, 0, nShadowZoom >> 2, nShadowZoom >> 2, 100);
            cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 231, pMon.pStoneFrameInfo, screenX, screenY, 0);
		}
		else if( SceneController.IsCurrentScene("script_scene") ){
			cSprite.ScriptSprite_drawAni(pMon.pSpr, pMon.pEffectSpr, pMon.nAniNo, pMon.pFrameInfo, x, y , pMon.pScpObj );
			// In the script scene, when a one-shot animation ends the monster drops back to its
			// stand animation and is drawn again that frame.
			if( pMon.pScpObj.nRepeat == 0 && pMon.pFrameInfo.nAniFrame < 0 ) {
				pMon.nAniNo = pMon.pScpObj.nStandAniNo;
				Util.SetFrameInfo( pMon.pFrameInfo , 0 );
				pMon.pScpObj.nRepeat = 1;
				pMon.pScpObj.nStopFrame = -1;
				pMon.nAction = 0;
				cSprite.ScriptSprite_drawAni(pMon.pSpr, pMon.pEffectSpr, pMon.nAniNo, pMon.pFrameInfo, x, y , pMon.pScpObj );
			}
		}
		else
        {
			cSprite.Sprite_drawAni( pMon.pSpr , pMon.pEffectSpr , pMon.nAniNo , pMon.pFrameInfo, x, y, 1, ptSprite);
        }

        // Sprite movement gathered this frame is consumed here, so it must be cleared before the
        // next monster draws.
        Util.SetPoint(ptSprite, 0, 0);
		cGraphics.ZoomEffect_Init();

		QuestState_Draw( pMon , x , y - pMon.nHeight );
		cSprite.Sprite_drawAni( GameGlobal.m_pEmotiSpr , null , pMon.pEmoticon.nAni , pMon.pEmoticon.pFrameInfo , x , y - pMon.nHeight , pMon.pEmoticon.nRepeat );
		MonsterHP_Draw(pMon, screenX, screenY - pMon.nHeight);
		DeBuffEffect_Draw(pMon);
    }

	/// <summary>
	/// Hidden in the script scene and for kinds 98 and 99. The bar width comes from
	/// Util.GetClipValue with 70 and current against max HP.
	/// </summary>
	public void MonsterHP_Draw(CMonObj pMon, int nPosX, int nPosY)
    {
		if (SceneController.IsCurrentScene("script_scene")) return;
        //패시브 몬스터 체력바 표시 X
        int nMonKind = DataUtil.GetInfo(pMon.nCode, 28);
        if (nMonKind == 98 || nMonKind == 99) return;
		
        int nHP = GetAbilityValue(pMon, 7);
		int nHPWidth = Util.GetClipValue(70, pMon.nCurHP, nHP);
		cSprite.Sprite_draw(GameGlobal.m_pWarSpr, null, 5, 10, nPosX, nPosY - 10);
		cSprite.Sprite_Clipdraw(GameGlobal.m_pWarSpr, 5, 11, nPosX, nPosY - 10, nHPWidth, 1);
    }

    /// <summary>
    /// Draws active debuffs. Abnormal types 1 and 7 appear at head height and 3, 4 and 8 at the
    /// feet, each using nDebuffAniNo[type - 1]. Each weapon debuff slot has its own fixed
    /// animation.
    /// </summary>
    public void DeBuffEffect_Draw(CMonObj pMon)
    {
        int count = DataUtil.GetCount(DataUtil.DATA_SKILLBUFFTABLE, 0);
        int screenX = pMon.ptMon.x - cMap.ptScreenStart.x;
        int screenY = pMon.ptMon.y - cMap.ptScreenStart.y;
        int nHeight = Get_Monster_Height(pMon, true);

        for (int i = 0; i < count; i++)
        {
            CBuffInfo pBuff = pMon.pSkillDeBuff[i];
            if (pBuff.nRemainTime <= 0) continue;

            int tablecode = Util.GetCode(DataUtil.DATA_SKILLBUFFTABLE, 0, i);
            int abnormal = DataUtil.GetInfo(tablecode, 13);

            if (abnormal == 1 || abnormal == 7)
            {
                cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, nDebuffAniNo[abnormal - 1], pMon.pDeBuffFrameInfo[abnormal - 1], screenX, screenY - nHeight, 1);
            }
            else if (abnormal == 3 || abnormal == 4 || abnormal == 8)
                cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, nDebuffAniNo[abnormal - 1], pMon.pDeBuffFrameInfo[abnormal - 1], screenX, screenY, 1);
        }

        if (pMon.pWeaponDeBuff[0].nRemainTime > 0)
        {
            cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 246, pMon.pWeaponFrameInfo[0], screenX, screenY - nHeight, 1);
        }

        if (pMon.pWeaponDeBuff[1].nRemainTime > 0)
        {
            cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 243, pMon.pWeaponFrameInfo[1], screenX, screenY, 1);
        }

        if (pMon.pWeaponDeBuff[2].nRemainTime > 0)
        {
            cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 240, pMon.pWeaponFrameInfo[2], screenX, screenY - nHeight, 1);
        }
    }

    /// <summary>
    /// Shows the quest marker set by Quest_MonStateCheck, except in the script scene.
    /// </summary>
    public void QuestState_Draw( CMonObj pMon , int nPosX , int nPosY ) {
		CQuestState pState = pMon.pQuestState;
		if( SceneController.IsCurrentScene("script_scene") ) { return; }
		
		if( pState.nMainState == 1 ) {
			cSprite.Sprite_drawAni( GameGlobal.m_pWarSpr , null , 8 , pState.pFrameInfo, nPosX, nPosY, 1);
		}
	}

	/// <summary>
	/// Draws the shadow under a live monster, except kind 98. During respawn it uses a quarter-size
	/// animated shadow. At difficulty 0 the demon-realm form adds an overlay.
	/// </summary>
	public void Shadow_Draw(int nMonIndex)
    {
        CMonObj pMon = m_pMon[nMonIndex];
        int nZoom = GetMonZoom(pMon);
        int nShadow = Util.GetShadowZoom(pMon.nWidth);
        int nMonKind = DataUtil.GetInfo(pMon.nCode, 28);
        
        if (!pMon.bLive || nMonKind == 98)
            return;

        int screenX = pMon.ptMon.x - cMap.ptScreenStart.x;
        int screenY = pMon.ptMon.y - cMap.ptScreenStart.y;

        if (pMon.nAction == 8)
        {
            int zoom = (nZoom * (nShadow >> 2)) / 100;
            cGraphics.Set_ZoomEffect(200, screenX, screenY, 0, zoom, zoom, 100);
            cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 475, pMon.pShadowFrameInfo, screenX, screenY, 0);
        } else {
            int zoom = (nZoom * nShadow) / 100;
            cGraphics.Set_ZoomEffect(200, screenX, screenY, 0, zoom, zoom, 100);
            cSprite.Sprite_draw(GameGlobal.m_pCommonSpr, null, 7, 0, screenX, screenY);
        }

        cGraphics.ZoomEffect_Init();
		if( pSlotInfo.prDifficulty.GetValue() == 0 && pMon.nMotion == DataUtil.HELLMON ) {
			int zoom = (nZoom * (nShadow >> 2)) / 100;
			cGraphics.Set_ZoomEffect( 200 , screenX , screenY , 0 , zoom , zoom , 100 );
			cSprite.Sprite_drawAni( GameGlobal.m_pCommonSpr , null , 14 , pMon.pMotionFrameInfo , screenX , screenY , 1 );
			cGraphics.ZoomEffect_Init();
		}
	}
    #endregion

    #region 레이드 정보 관련

	/// <summary>
	/// Routes a server update to the slot whose nMonID equals the update's user ID; updates with no
	/// matching slot are dropped.
	/// </summary>
	public void SetMonsterInfo( RaidUserInfo pUserInfo ) {
		for( int i = 0 ; i < MAX_MONSTER_COUNT ; ++i ) {
			CMonObj pMon = m_pMon[i];
			if( pMon.nMonID != pUserInfo.UserID ) { continue; }
			SetMonsterInfo( pMon , pUserInfo );
			return;
		}
	}

	/// <summary>
	/// Updates are buffered in a queue created on first use and drained by _RaidObject_Proc.
	/// </summary>
	public void SetMonsterInfo( CMonObj pMon , RaidUserInfo pUserInfo ) {
		if( pMon.pRaidInfoQueue == null ) {
			pMon.pRaidInfoQueue = new Queue<RaidUserInfo>( 20 );
		}
		pMon.pRaidInfoQueue.Enqueue( pUserInfo );
	}

	/// <summary>
	/// Raid per-frame entry: bots run the local AI, other live monsters replay server updates.
	/// </summary>
	public void RaidObject_Proc() {
		Monster_TargetProc();
		for( int i = 0 ; i < m_nMonCount ; i++ ) {
			CMonObj pMon = m_pMon[i];
			if( !pMon.bLive ) { continue; }
			if( pMon.bBot ) {
				_Object_Proc( pMon );
			}
			else {
				_RaidObject_Proc(pMon);
			}
		}
	}

	private void _RaidObject_Proc(CMonObj pMon) {
		CPoint pTarget = GetTargetPos(pMon);
		// Computed before the early return below, which fires when no updates have arrived or the
		// start delay is still running.
		int nDir = Util.Get_CalcuAngle(pMon.ptMon, pTarget, pMon.nAngle);

		//info가 존재하지 않으면 아무행동도 하지 않는다.
		if( pMon.pRaidInfoQueue == null || ( pMon.nRaidDelay -= 1 ) > 0 ) { return; }
		
		// Normally one update is applied per frame. When more than ten are waiting, two are
		// applied, so 12 queued drop to 10.
		CAttackInfo pAttackInfo = pMon.pAttackInfo;

		if( pMon.pRaidInfoQueue.Count > MAX_MONSUMMON_COUNT ) {
			_SetRaidInfoQueue( pMon.pRaidInfoQueue.Dequeue() , pMon );
		}
		if( pMon.pRaidInfoQueue.Count > 0 ) {
			_SetRaidInfoQueue( pMon.pRaidInfoQueue.Dequeue() , pMon );
		}

		#region action 종료 후 처리
		// A finished dying animation only marks the monster dead. Death rewards belong to
		// SetMonDie_Check, which this path does not call.
		if (pMon.pFrameInfo.nAniFrame > pMon.pSpr.pSprAni[pMon.nAniNo].nCnt - 1)
        {
			if( pMon.nAction == 3 ) {
				pMon.bLive = false;
				Monster_SetState(pMon, 0, pMon.nAngle);					
				return;
			}

            if ( !Monster_Control_Check(pMon) )
            {
				Monster_SetState(pMon, 0, pMon.nAngle);
				return;
            }

            Monster_SetState(pMon, 0, pMon.nAngle);

			pAttackInfo.nSkillNo = -1;
			pAttackInfo.nSkillLevel = 0;
		}
		#endregion

		#region action에 따른 분기
		if( !Monster_Control_Check( pMon ) ) { return; } //몬스터 컨트롤 제한
		if( pMon.nAction == 18 ) {
			if( Set_MonsterAngry( pMon ) ) {
				pAttackInfo.nSkillNo = DataUtil.BOSS_SKILL;
				SetSkillTarget( pMon , 300 , 180 );
			}
		} else if( pMon.nAction == 4 ) {
		    int nAtkType = DataUtil.GetInfo( pMon.nCode, 22 );
		    if( nAtkType == 1 ) { Target_Proc( pMon ); }
		    else if( nAtkType == 2 ) { Set_Distance( pMon ); }
		    else if( nAtkType == 3 ) { Set_Appoint( pMon ); }

		} else if( pMon.nAction == 5 ) {
			SkillTarget_Proc( pMon );
		}
		#endregion
	}

	/// <summary>
	/// Applies one server update: action and facing, position, then damage to the hero or battle
	/// characters by target ID. A dying monster ignores updates.
	/// </summary>
	private void _SetRaidInfoQueue( RaidUserInfo info , CMonObj pMon ) {
		if( pMon.nAction == 3 ) { return; }

		if (pMon.nAction != info.Action)
        {
			// The skill number is set before the state because Monster_SetAngle uses it to pick
			// the skill animation.
			if (info.Action == 5)
            {
				pMon.pAttackInfo.nSkillNo = info.SkillNo;
			}
            Monster_SetState(pMon, info.Action, info.Angle);
        }
        else
        {
			Monster_SetAngle(pMon, info.Angle);
        }

		Monster_SetPos( pMon , info.XPos , info.YPos );

		for( int i = info.DmgInfo.Count , j = 0 ; j < i ; j++ ) {
			RaidDamage pDmg = info.DmgInfo[j];
			if( pDmg.TargetID == CAccountInfo.CurrentID ) {
				Hero.Instance.SetHeroHPInfo( pDmg.DmgKind , pDmg.DmgValue );
			} else {
				BattleChar.Instance.SetBattleHPInfo( pDmg.TargetID , pDmg.DmgKind , pDmg.DmgValue );
			}
		}
	}

	/// <summary>
	/// Sets a live monster's HP from the server. Reaching 0 starts the dying action, and for a boss
	/// it also clears the dungeon.
	/// </summary>
	public void SetMonsterHPInfo( RaidHPInfo info ) {
		for( int i = 0 ; i < MAX_MONSTER_COUNT ; ++i ) {
			CMonObj pMon = m_pMon[i];
			if( !pMon.bLive ){ continue; }
			if ( pMon.nAction == 3 ) { continue; }
			if( pMon.nMonID != info.TargetID ) { continue; }

			pMon.nCurHP = info.CurHP;

			if( info.CurHP == 0 ) {
				int nShape = DataUtil.GetInfo( pMon.nCode , 3 );
				Monster_SetState( pMon , 3 , pMon.nAngle );
				if( nShape == DataUtil.BOSS ) {
					cMapObject.SetWithDie();
					RealTimeDungeonManager.Instance.DungeonClear();
				}
			}
			return;
		}
	}

	/// <summary>
	/// Makes every slot a bot, so RaidObject_Proc runs the local AI for all of them.
	/// </summary>
	public void AllLeaveMonster() {
		for( int i = 0 ; i < MAX_MONSTER_COUNT ; ++i ) {
			CMonObj pMon = m_pMon[i];
			pMon.bBot = true;
		}
	}

	#endregion

	#region 데미지 설정
	/// <summary>
	/// Empties the list of recorded damage events for this monster.
	/// </summary>
	public void Damage_Init( CMonObj pMon ) {
		pMon.pDamage.Clear();
	}

	/// <summary>
	/// Records one damage event with attacker, amount, skill, kind and target ID.
	/// </summary>
	public void SetDamage( CMonObj pMon , CTargetInfo pTarget , int skill ) {
		// Hits from non-monster attackers are dropped while the monster shows its death motion or
		// when they deal 0; monster attackers are always recorded.
		if( pTarget.nAttacker != Define.ATTACKER_MONSTER ) {
			//죽은몹 보호
			if( pMon.bDieMotion || pTarget.nDamage == 0 ) { return; }
		}

		DamageInfo pInfo = new DamageInfo();
		pInfo.CopyTo( pTarget.nAttacker , pTarget.nDamage , skill , pTarget.nKind , pTarget.nTargetID );
		pMon.pDamage.Add( pInfo );
	}
    #endregion
}
