/*
 * Holds the one shared map state of the game and drives map loading, per-frame updates and
 * drawing. Each frame's Proc method first calls Map_Change. When the requested map differs from
 * the loaded one, Map_Change picks one of four loaders by map type. Each loader clears the pools
 * through MapLoad_Init, reads the tile section and then the object section of the map asset
 * through the shared nSkip cursor, places the hero and points the camera. The Proc methods then
 * advance entities, pooled effects, skill hit checks, shake and zoom, and Map_Draw paints tiles,
 * y-sorted objects, overlays and effects relative to ptScreenStart. Initialize must run once
 * before any load, because every method uses the singleton references it caches.
 */
using System;
using System.Collections.Generic;
using Lean;
using AssetBundles;

/// <summary>
/// One instance is shared through Instance. Its arrays are fixed pools whose sizes (423 sort slots,
/// 150 effects, 5 skill targets, 5000 search entries, a 100 by 100 status grid) are repeated as
/// literal loop bounds in the methods below, so a size change has to be made in both places.
/// </summary>
public class Map
{
	public const int TYPE_FIELD = 0;
	public const int TYPE_TOWN = 1;
	public const int TYPE_DUNGEON = 2;
	public const int TYPE_GUILD = 3;

	private static Map _instance;
	
	/// <summary>
	/// Frames spent on the current map. Map_Change adds one per call while the map is unchanged and
	/// sets it back to 0 after a successful load.
	/// </summary>
	public int m_nMapCurTime;
	/// <summary>
	/// Number of the map that is actually loaded. It is -1 until the first load, so the first
	/// Map_Change always loads. pSlotInfo.nCurMap is the requested map and is put back to this
	/// value when a load fails.
	/// </summary>
	public int m_nCurMap;
	/// <summary>
	/// Portal tile attribute (10 to 13) at which the hero appears on the next map. Values under 10
	/// make Map_SetPortalInit and Map_SetPortalInfo leave the slot's out position alone.
	/// </summary>
	public int m_nOutPortal;
	/// <summary>
	/// Zoom animation state used by MapZoom_Proc: 0 idle, 1 zooming in, 2 holding, 3 zooming out.
	/// m_nMapZoom is the percentage that Map_Scroll divides by.
	/// </summary>
	public int m_nMapZoomState;
	public int m_nMapZoomFrame;
	public int m_nMapZoom;
	/// <summary>
	/// Selects the pass in which MapDark_Draw paints its black overlay: 1 under the shadows, 0 over
	/// the front objects. The value -1, set on each load, matches neither pass.
	/// </summary>
	public int m_nMapDark;
	public bool m_bAngryStart;
	/// <summary>
	/// Kind and alpha of the white overlay. Kind 2 fades by 10 alpha per frame in AngryLight_Proc;
	/// other nonzero kinds stay until reset.
	/// </summary>
	public int m_nAngryLightKind;
	public int m_nAngryLightAlpha;
	/// <summary>
	/// Running counter that Set_TargetList copies into each target record and then increases.
	/// </summary>
	public int TargetID;
	/// <summary>
	/// Callback run by LoadMap_Setting after a load on map types that get dungeon info; it is set
	/// through SetUIListener.
	/// </summary>
	private Action _UIListener;

	/// <summary>
	/// Count of living monsters that AllKillMonster counts down; MapLoad_Init sets it to 0.
	/// </summary>
	public int m_nAliveMon;
	/// <summary>
	/// Pet island spawn state. The index picks which of the four ptPetIsland points get the next
	/// pair of monsters, and the frame is the countdown to that spawn.
	/// </summary>
	public int m_nPetIslandIndex;
	public int m_nPetIslandFrame;

	private Graphics cGraphics;
	private ForceSprite cSprite;
	private Hero cHero;
	private Mercenary cMerce;
	private Monster cMonster;
	private Npc cNpc;
	private MapObject cMapObject;
	private Inventory cInventory;
	private Util cUtil;
	private MathCalcu cMath;
	private GameUI cGameUI;
	private DropItem cDropItem;
	private Damage cDamage;
	private Weather cWeather;
	private SuckEffect cSuckEffect;
	private SkillManager cSkillManager;
	private Pet cPet;
	private CharSummon cCharSummon;
	private Distance cDistance;
	private Appoint cAppoint;
	private Particle cParticle;
	private AutoMove cAutoMove;
	private ItemManager cItemManager;
	private QuestManager cQuestManager;
	private LoadEffect cLoadEffect;
	private SelectEffect cSelectEffect;
	private PetSkillEffect cPetSkillEffect;
	private AutoAttack cAutoAttack;
	private BattleChar cBattleChar;
	private TownUser cTownUser;
	private TownPet cTownPet;
	private PetBattle cPetBattle;
	private GameInfoManager cGameInfoManager;
	private ForceScript cScript;
	private TutorialController _cTutorial;
	private SystemManager cSystemManager;
	private MapMoveManager cMapMoveManager;
	private HotkeyManager cHotkeyManager;
	private AbilityManager cAbilityManager;
	private HeroAbilityManager cHeroAbilityManager;
	private PopupCreate cPopupCreate;
	private ComboManager cComboManager;
	private DungeonBossManager _cDungeonBossManager;
	private InfiniteManager cInfiniteManager;
	private MiniMapManager cMiniMapManager;
	
	public CMapInfo m_pMapInfo = new CMapInfo();	
	/// <summary>
	/// Draw-order slots. Each entry refers to an object's type, owner index and position point, and
	/// Map_SortObject orders them by y before shadows and objects are drawn.
	/// </summary>
	public CSortObj[] m_pSort = new CSortObj[423];
	public CShakeMap m_pShake = new CShakeMap();
	/// <summary>
	/// Shake that waits to start when the shake running in m_pShake ends.
	/// </summary>
	public CShakeMap m_pReserveShake = new CShakeMap();

	private CSBInfo sb;
	private CSlotInfo pSlotInfo;
	private CHeroObj pHero;

	/// <summary>
	/// Five skill-effect slots; nAttacker 0 marks a free slot.
	/// </summary>
	public CSkillTarget[] m_pSkillTarget = new CSkillTarget[5];
	/// <summary>
	/// Scratch record that Set_TargetList fills for one hit and resets right after the damage is
	/// computed.
	/// </summary>
	public CTargetInfo m_pTargetInfo = new CTargetInfo();	
	public CEffect[] m_pEffect = new CEffect[150];
	/// <summary>
	/// Trap tile positions collected from attribute 8 tiles while loading; unused entries are
	/// (-1,-1).
	/// </summary>
	public CPoint[] ptTrapPos = new CPoint[30];

	public CPoint ptScreenStart = new CPoint();
	public CPoint ptScreenCenter = new CPoint();
	public CPoint ptScreenMax = new CPoint();
	/// <summary>
	/// Spawn points read from attribute 20 to 23 tiles on map type 6. Attribute 21 fills entries 0
	/// and 1, 22 fills 2 and 3, 23 fills 4 and 5, and 20 fills entry 6, which is used for the boss.
	/// </summary>
	public CPoint[] ptInfinite = new CPoint[7];
	/// <summary>
	/// Four spawn points read from attribute 20 to 23 tiles on pet island maps.
	/// </summary>
	public CPoint[] ptPetIsland = new CPoint[4];
	/// <summary>
	/// Pixel centre of the chosen attribute 7 tile. (0,0) means none has been chosen yet, so only
	/// one tile is taken per load.
	/// </summary>
	public CPoint ptResponseTile = new CPoint();
	private int nMapState;
	private int nMapZoom;
	/// <summary>
	/// Set by Map_ChangeReady when the hero uses a portal and cleared at the end of Map_LoadTile.
	/// While it is set, town response tiles (attribute 9) are ignored, so the hero appears at the
	/// portal instead.
	/// </summary>
	private bool isPortalMove;

	private CPoint ptCurrent = new CPoint();
	private CPoint ptDir = new CPoint();
	/// <summary>
	/// Breadth-first search queue for PathSearch. origin[k] is the tile from which queue[k] was
	/// reached, which lets the path be traced back.
	/// </summary>
	private CPoint[] queue = new CPoint[5000];
	private CPoint[] origin = new CPoint[5000];
	/// <summary>
	/// Search status per tile, indexed [y][x]: 0 unseen, 1 queued, 2 expanded. Its 100 by 100 size
	/// bounds the maps PathSearch can handle.
	/// </summary>
	private int[][] nPathStatus = new int[100][];
	private CPoint ptSkillTarget = new CPoint();
	private CPoint ptQueue = new CPoint();
	private CPoint ptOrigin = new CPoint();
	/// <summary>
	/// Explicit stack of pending subranges for the iterative quicksort in Map_SortObject.
	/// </summary>
	private int[] nLowPtr = new int[423];
	private int[] nHighPtr = new int[423];

	private CRect tex = new CRect();
	private CRect vert = new CRect();
	/// <summary>
	/// One-element arrays act as counters passed by reference. nSkip is the read cursor into the
	/// map bytes, shared by the tile and object loaders; front and rear are the two ends of the
	/// search queue; and the index arrays count loaded objects, monsters and NPCs.
	/// </summary>
	private int[] nSkip = new int[1];
	private int[] front = new int[1];
	private int[] rear = new int[1];
	private int[] nObjIndex = new int[1];
	private int[] nMonIndex = new int[1];
	private int[] nNpcIndex = new int[1];
	/// <summary>
	/// Counts of the six record groups at the start of the object section. Groups 0 and 1 are tile
	/// objects, groups 2 and 3 are monsters, NPCs and objects, and group 4 is front objects.
	/// </summary>
	private int[] nLayerCount = new int[6];
	/// <summary>
	/// Shake pattern. Each of the eight steps lasts three frames, and the offset is the direction
	/// sign times the magnitude: step 0 gives (-6,-6), step 2 gives (4,-4) and the odd steps give
	/// (0,0). The image therefore jumps and returns with falling amplitude.
	/// </summary>
	private int[] nShakeMoveValue = new int[]{6, 0, 4, 0, 2, 0, 1, 0};
	private int[] nShakeMoveX = new int[]{-1, 0, 1, 0, 1, 0, -1, 0};
	private int[] nShakeMoveY = new int[]{-1, 0, -1, 0, 1, 0, 1, 0};
	private CPoint ptMap = new CPoint();
	/// <summary>
	/// Per-portal sums of tile coordinates and tile counts, used to place each portal at the
	/// average of its tiles.
	/// </summary>
	private CPoint[] ptPortalAtt = new CPoint[4];
	private int[] nPortalAtt = new int[4];
	private CPoint ptTownResponse = new CPoint();
	/// <summary>
	/// Tile image numbers whose background is split over two textures, loaded with the suffixes _0
	/// and _1.
	/// </summary>
	private int[] nDivideTile = new int[]{0, 1, 19, 22, 24, 26, 30, 45, 46};
	private List<int> pAverageMapList = new List<int>();
	
	/// <summary>
	/// Fills every pool with objects up front so that no slot is ever null. The loop bounds must
	/// match the array sizes declared above.
	/// </summary>
	private Map()
	{
		for (int i = 0; i < 30; ++i)
		{
			ptTrapPos[i] = new CPoint();
		}
		for (int i = 0; i < 423; ++i)
		{
			m_pSort[i] = new CSortObj();
		}
		for (int i = 0; i < 5; ++i)
		{
			m_pSkillTarget[i] = new CSkillTarget();
		}		
		for (int i = 0; i < 150; ++i)
		{
			m_pEffect[i] = new CEffect();
		}
		for (int i = 0; i < 5000; ++i)
		{
			queue[i] = new CPoint();
		}
		for (int i = 0; i < 5000; ++i)
		{
			origin[i] = new CPoint();
		}
		for (int i = 0; i < 4; ++i)
		{
			ptPortalAtt[i] = new CPoint();
		}
		for (int i = 0; i < 100; ++i)
		{
			nPathStatus[i] = new int[100];
		}
		for (int i = 0; i < 7; ++i)
		{
			ptInfinite[i] = new CPoint();
		}
		for (int i = 0; i < 4; ++i)
		{
			ptPetIsland[i] = new CPoint();
		}
	}

	/// <summary>
	/// Created on first access. Initialize still has to be called before use, because the
	/// constructor only allocates pools.
	/// </summary>
	public static Map Instance 
	{
		get 
		{
			if (_instance == null)
			{
				_instance = new Map();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Caches the other singletons and the slot and hero records, so it must run after those
	/// singletons exist and before any load or Proc call. Setting m_nCurMap to -1 makes the first
	/// Map_Change load the requested map.
	/// </summary>
	public void Initialize()
	{
		cGraphics = Graphics.Instance;
		cSprite = ForceSprite.Instance;
		cHero = Hero.Instance;
		cMerce = Mercenary.Instance;
		cMonster = Monster.Instance;
		cNpc = Npc.Instance;
		cMapObject = MapObject.Instance;
		cInventory = Inventory.Instance;
		cUtil = Util.Instance;
		cGameUI = GameUI.Instance;
		cMath = MathCalcu.Instance;
		cDropItem = DropItem.Instance;
		cDamage = Damage.Instance;
		cWeather = Weather.Instance;
		cSuckEffect = SuckEffect.Instance;
		cSkillManager = SkillManager.Instance;
		cPet = Pet.Instance;
		cCharSummon = CharSummon.Instance;
		cDistance = Distance.Instance;
		cAppoint = Appoint.Instance;
		cParticle = Particle.Instance;
		cAutoMove = AutoMove.Instance;
		cItemManager = ItemManager.Instance;
		cQuestManager = QuestManager.Instance;
		cLoadEffect = LoadEffect.Instance;
		cSelectEffect = SelectEffect.Instance;
		cPetBattle = PetBattle.Instance;
		cPetSkillEffect = PetSkillEffect.Instance;
		cAutoAttack = AutoAttack.Instance;
		cBattleChar = BattleChar.Instance;
		cTownUser = TownUser.Instance;
		cTownPet = TownPet.Instance;
		cGameInfoManager = GameInfoManager.Instance;
		cScript = ForceScript.Instance;
		_cTutorial = Singleton<TutorialController>.Instance;
		cSystemManager = SystemManager.Instance;
		cMapMoveManager = MapMoveManager.Instance;
		cHotkeyManager = HotkeyManager.Instance;
		cAbilityManager = AbilityManager.Instance;
		cHeroAbilityManager = HeroAbilityManager.Instance;
		cPopupCreate = PopupCreate.Instance;
		cComboManager = ComboManager.Instance;
		_cDungeonBossManager = DungeonBossManager.Instance;
		cInfiniteManager = InfiniteManager.Instance;
		cMiniMapManager = MiniMapManager.Instance;

		sb = CSBInfo.Instance;
		// Cached once here. The whole class reads and writes the requested map, the out position
		// and the out angle through pSlotInfo.
		pSlotInfo = GameGlobal.m_pSlotInfo;
		pHero = cHero.m_pHero;

		m_nCurMap = -1;
		m_nOutPortal = 10;

		m_nMapZoomState = 0;
		m_nMapZoomFrame = 0;
		m_nMapZoom = 100;
		TargetID = 0;
	}

	/// <summary>
	/// Clears all per-map state before a new map's data is read. Map_Release runs first, so the old
	/// map's textures and entity resources are freed before the pools are reset. The sort slots are
	/// reset before MapInfo_Init or PetBattleMapInfo_Init has the managers register their slots
	/// again. Pet battle maps take the second path.
	/// </summary>
	public void MapLoad_Init(int nMap)
	{
		int type = DataUtil.GetInfo(8, 0, nMap, DataOffset.MAP_TYPE);

		Map_Release();

		for (int i = 0; i < 50; ++i)
		{
			CDamage pDamage = cDamage.m_pDamage[i];
			cDamage.Set_DamageInit(pDamage);
		}
		Set_Target_Reset(m_pTargetInfo);
		for (int i = 0; i < 5; ++i)
		{
			Set_SkillTarget_Reset(m_pSkillTarget[i]);
		}
		for (int i = 0; i < 150; ++i)
		{
			Set_Effect_Reset(m_pEffect[i]);
		}
		for (int i = 0; i < 423; ++i)
		{
			ObjectSort_Init(m_pSort[i]);
		}

		cDropItem.DropItem_Memset();

		for (int i = 0; i < 4; ++i)
		{
			Util.SetPoint(ptPortalAtt[i], 0, 0);
		}
		Util.Memset(nPortalAtt, 0);
		for (int i = 0; i < 30; ++i)
		{
			// (-1,-1) marks unused trap entries.
			Util.SetPoint(ptTrapPos[i], -1, -1);
		}
		Util.SetPoint(ptTownResponse, 0, 0);

		if (type == Define.MAP_TYPE_PETBATTLE)
		{
			PetBattleMapInfo_Init();
		}
		else
		{
			MapInfo_Init();
		}

		cMonster.Monster_LoadInit();
		SetMapShake_Init(m_pShake);
		SetMapShake_Init(m_pReserveShake);

		Set_MapDark(-1);
		SetAngryLight(0, 0);

		cSuckEffect.Set_SuckEffect_Reset();
		cParticle.Set_Particle_Reset();
		cDistance.Set_Distance_Reset();
		cAppoint.Set_Appoint_Reset();
		
		for (int i = 0; i < 3; ++i)
		{
			cHero.HeroEffect_Init(i);
		}

		cTownUser.TownUser_InfoInit();

		// Rewinds the shared read cursor so Map_LoadTile starts at the first byte of the map data.
		Util.Memset(nSkip, 0);
		m_nAliveMon = 0;
		// Cleared so that Map_LoadTile can take the first attribute 7 tile of the new map.
		Util.SetPoint(ptResponseTile, 0, 0);
		pHero.nDieCount = 0;

		cHero.AutoInvoke_Init();
		Singleton<SoundManager>.Instance.Sound_Stop();
		
		m_nPetIslandIndex = 0;
		m_nPetIslandFrame = 0;
		cInfiniteManager.CurrentPage = 0;
	}

	private byte[] GetMapData(int nCurMap)
	{
		// Loads the map asset synchronously from the map bundle. The asset name is the map number
		// padded to three digits; for example, map 7 reads m_007.
		return AssetBundleManager.LoadAssetSync<UnityEngine.TextAsset>(Bundles.Name(Bundles.TYPE.MAP), string.Format("m_{0:D3}", nCurMap)).bytes;
	}

	public bool Map_Load()
	{
		// Loader for ordinary maps, and its order matters. The game mode is set from the current
		// main quest before MapLoad_Init clears state. Tiles are read before objects because both
		// advance nSkip. The hero is placed at the slot's out position, which the tile loader may
		// have just rewritten, and the scroll limits are set before the camera is attached to the
		// hero. Returns false without changing state when the asset gives no data.
		CQuestInfo pQuest = cQuestManager.m_pCurMainQuest;
		int nMap = pSlotInfo.nCurMap;
		CPoint ptOutPos = pSlotInfo.ptOutPos;
		byte[] pData = GetMapData(nMap);
		int type = DataUtil.GetInfo(8, 0, nMap, DataOffset.MAP_TYPE);

		if (pData == null)
		{
			return false;
		}

		Singleton<SceneController>.Instance.GameContinue = false;
		cGameInfoManager.GameMode_Setting(pQuest, nMap);

		MapLoad_Init(nMap);

		// Map type 16 and every type other than 9 clear the boss mode. Type 9 keeps a running boss
		// mode and only sets the friend count.
		if (type == 16)
		{
			_cDungeonBossManager.m_nBossMode = DungeonBossData.BOSS_MODE_NORMAL;
			_cDungeonBossManager.m_nBossGrade = 0;
			_cDungeonBossManager.m_nBossMapNo = -1;
		}
		else if (type == 9 && _cDungeonBossManager.m_nBossMode != DungeonBossData.BOSS_MODE_NORMAL)
		{
			_cDungeonBossManager.SetBattleFriendCount();
		}
		else 
		{
			_cDungeonBossManager.m_nBossMode = DungeonBossData.BOSS_MODE_NORMAL;
			_cDungeonBossManager.m_nBossGrade = 0;
			_cDungeonBossManager.m_nBossMapNo = -1;
			cBattleChar.Battle_InfoInit();

			// A real-time session is handled here by MapEntrance: 1 sends a room status message
			// with Type 0, and 2 disconnects.
			if (Singleton<RealTimeNetwork>.Instance.MapEntrance == 1)
			{
				RoomStatusProtocol pSend = (RoomStatusProtocol)ProtocolFactory.Create(1005);
				pSend.Type = 0;
				Singleton<RealTimeNetwork>.Instance.SendProtocol(pSend);
			}
			else if (Singleton<RealTimeNetwork>.Instance.MapEntrance == 2)
			{
				Singleton<RealTimeNetwork>.Instance.Disconnect(false);
			}			
		}
		
		Map_LoadTile(nMap, 0, pData, nSkip);
		Map_LoadObject(pData, nSkip);		

		cHero.Hero_Setting(ptOutPos.x, ptOutPos.y);
		_cDungeonBossManager.BattleFriendPos_Setting(ptOutPos);
		Map_ScrollMaxSize(m_pMapInfo.nWidth, m_pMapInfo.nHeight);
		// ptScreenCenter now shares the hero's position point, so the camera follows the hero
		// without further calls.
		Map_ScrollTarget(pHero.ptHero);

		cMiniMapManager.SetMiniMap();
		
		cWeather.Weather_Setting(nMap);
		cNpc.Npc_QuestState_Check();
		cMonster.Monster_QuestState_Check();
		cSelectEffect.Map_SelectEffect_Load(nMap);

		LoadMap_Setting(nMap);

		ReservekeyManager.Instance.OnProcess();
		return true;
	}
	
	public void LoadMap_Setting(int nCurMap)
	{
		// Resets pets, summons 1 to 4 and auto attack for the new map. Dungeon info is set up and
		// the UI listener is run only for map types outside the listed cases; for types 6, 7, 8,
		// 14 and 15 and for pet battle, guild and pet island maps nothing more happens.
		int nMapCode = Util.GetCode(8, 0, nCurMap);
		int nMapType = DataUtil.GetInfo(nMapCode, DataOffset.MAP_TYPE);

		cPet.Pet_Setting(true);
		for (int i = 1; i <= 4; ++i)
		{
			cCharSummon.Summon_ReSetting(i);
		}

		cAutoAttack.AutoAttack_Reset(nCurMap);

		switch (nMapType)
		{
		case 7:
		case Define.MAP_TYPE_PETBATTLE:
		case 6:
		case 8:
		case 14:
		case 15:
		case Define.MAP_TYPE_GUILD:
		case Define.MAP_TYPE_PET_ISLAND:
			break;
		default:
			DungeonManager.Instance.DungeonInfo_Init();
			// No callback is made until SetUIListener has supplied one.
			if (_UIListener != null) 
			{
				_UIListener();
			}
			break;
		}
	}

	public bool GuildMap_Load()
	{
		// Loader for guild maps. It works like Map_Load but has no quest game mode, boss or
		// network handling, weather setup or final LoadMap_Setting. Instead it resets auto-move,
		// auto attack and battle info and shows select image 5.
		int nMap = pSlotInfo.nCurMap;
		CPoint ptOutPos = pSlotInfo.ptOutPos;
		byte[] pData = GetMapData(nMap);

		if (pData == null)
		{
			return false;
		}

		MapLoad_Init(nMap);
		cAutoMove.AutoMove_Info_Init(true);
		cAutoAttack.AutoAttack_Reset();
		cBattleChar.Battle_InfoInit();
		
		Map_LoadTile(nMap, 0, pData, nSkip);
		Map_LoadObject(pData, nSkip);

		cHero.Hero_Setting(ptOutPos.x, ptOutPos.y);
		Map_ScrollMaxSize(m_pMapInfo.nWidth, m_pMapInfo.nHeight);
		Map_ScrollTarget(pHero.ptHero);
		cMiniMapManager.SetMiniMap();
		cNpc.Npc_QuestState_Check();
		cSelectEffect.Set_SelectImage(5);

		ReservekeyManager.Instance.OnProcess();
		return true;
	}

	public bool BattleMap_Load()
	{
		// Loader for map type 7. Objects come from BattleMap_LoadObject, which skips monsters and
		// NPCs and loads the first battle character's sprite. BattlePos_Setting then places that
		// character, and auto attack starts at once when PvpState.Type is 1.
		int nMap = pSlotInfo.nCurMap;
		CPoint ptOutPos = pSlotInfo.ptOutPos;
		byte[] pData = GetMapData(nMap);

		if (pData == null)
		{
			return false;
		}

		MapLoad_Init(nMap);
		cAutoMove.AutoMove_Info_Init(true);
		cAutoAttack.AutoAttack_Reset();

		Map_LoadTile(nMap, 0, pData, nSkip);
		BattleMap_LoadObject(pData, nSkip);

		cHero.Hero_Setting(ptOutPos.x, ptOutPos.y);
		Map_ScrollMaxSize(m_pMapInfo.nWidth, m_pMapInfo.nHeight);
		Map_ScrollTarget(pHero.ptHero);
		cWeather.Weather_Setting(nMap);

		cBattleChar.BattlePos_Setting(cBattleChar.m_pBattle[0]);
		if (PvpState.Type == 1)
		{
			AutoAttack.Instance.BattelAutoAttack();
		}

		return true;
	}
	
	public bool PetBattleMap_Load()
	{
		// Pet battle loader. The camera is fixed on a point 50 pixels below the map's centre
		// rather than on the hero; for example, a 1600 by 960 map gives ptMap (800, 530). The same
		// point is passed to PetBattlePos_Setting.
		int nMap = pSlotInfo.nCurMap;
		CPoint ptOutPos = pSlotInfo.ptOutPos;
		byte[] pData = GetMapData(nMap);

		if (pData == null)
		{
			return false;
		}

		MapLoad_Init(nMap);
		cAutoMove.AutoMove_Info_Init(true);
		cAutoAttack.AutoAttack_Reset();
		
		Map_LoadTile(nMap, 0, pData, nSkip);
		PetBattleMap_LoadObject(pData, nSkip);

		cHero.Hero_Setting(ptOutPos.x, ptOutPos.y);
		cPetSkillEffect.PetSkillEffect_ImageLoad();

		Util.SetPoint(ptMap, m_pMapInfo.nWidth >> 1, (m_pMapInfo.nHeight >> 1) + 50);
		Map_ScrollMaxSize(m_pMapInfo.nWidth, m_pMapInfo.nHeight);
		Map_ScrollTarget(ptMap);

		cPetBattle.PetBattlePos_Setting(cBattleChar.m_pBattle[0], ptMap);
		return true;
	}
	
	public bool ScriptMap_Load(int nMap, int nLoadType, CPoint ptMap)
	{
		// Loads a map for a script, passing nLoadType to the tile and object readers and putting
		// the camera on ptMap. Unlike the other loaders, it sets m_nCurMap itself and does not
		// place the hero.
		byte[] pData = GetMapData(nMap);
		CQuestInfo pQuest = cQuestManager.m_pCurMainQuest;

		if (pData == null)
		{
			return false;
		}

		cGameInfoManager.ScriptGameMode_Setting(pQuest, nMap);
		MapLoad_Init(nMap);

		Map_LoadTile(nMap, nLoadType, pData, nSkip);
		ScriptMap_LoadObject(nLoadType, pData, nSkip);

		Map_ScrollMaxSize(m_pMapInfo.nWidth, m_pMapInfo.nHeight);
		Map_ScrollTarget(ptMap);
		cMiniMapManager.SetMiniMap();
		cWeather.Weather_Setting(nMap);

		m_nCurMap = nMap;
		cSelectEffect.Map_SelectEffect_Load(nMap);

		return true;
	}

	public void DayDungeonPos_Setting(CBattleObj pBattle, CPoint ptPos)
	{
		// Acts only on map type 16: it loads a battle character's sprite and places it one pixel
		// below ptPos, facing the hero's angle. Other map types return at once.
		int type = DataUtil.GetInfo(8, 0, pSlotInfo.nCurMap, DataOffset.MAP_TYPE);

		if (type != 16)
		{
			return;
		}

		cBattleChar.Battle_SpriteLoad(pBattle);
		cBattleChar.Battle_SetPos(pBattle, ptPos.x, ptPos.y + 1);
		cBattleChar.Battle_SetState(pBattle, 0, pHero.nAngle);
	}

	/* map info */
	public void MapInfo_Init()
	{   
		// Closes all four portals and resets combo, zoom and the boss gate. Each manager then
		// claims its draw-order slots in m_pSort. The sprite and text object pools are also
		// reinitialized here, which PetBattleMapInfo_Init does not do.
		for (int i = 0; i < 4; ++i)
		{
			SetPortal_Init(m_pMapInfo.pPortal[i]);
		}

		cComboManager.Combo_Init();
		m_nMapZoomState = 0;
		m_nMapZoomFrame = 0;
		m_nMapZoom = 100;
		
		_cDungeonBossManager.m_nBossFriend = 0;
		_cDungeonBossManager.m_nCurGate = -1;
		
		cMonster.Monster_SortInit();
		cNpc.Npc_SortInit();
		cMapObject.MapObject_SortInit();
		cHero.Hero_SortInit();
		cPet.Pet_SortInit();
		cMerce.Merce_SortInit();
		cCharSummon.Summon_SortInit();
		cAppoint.Appoint_SortInit();
		SkillEffect_SortInit();
		cTownUser.TownUser_SortInit();
		cTownPet.Pet_SortInit();
		cBattleChar.Battle_SortInit();
		cSprite.SpriteObj_Init(true);
		ForceText.Instance.TextObj_Init(true);
	}

	public void PetBattleMapInfo_Init()
	{   
		// Performs the same resets as MapInfo_Init, but battle pets register sort slots in place
		// of normal pets, and the sprite and text pools are left as they are.
		for (int i = 0; i < 4; ++i)
		{
			SetPortal_Init(m_pMapInfo.pPortal[i]);
		}

		cComboManager.Combo_Init();
		m_nMapZoomState = 0;
		m_nMapZoomFrame = 0;
		m_nMapZoom = 100;
		
		_cDungeonBossManager.m_nBossFriend = 0;
		_cDungeonBossManager.m_nCurGate = -1;

		cMonster.Monster_SortInit();
		cNpc.Npc_SortInit();
		cMapObject.MapObject_SortInit();
		cHero.Hero_SortInit();
		cPetBattle.Pet_SortInit();
		cMerce.Merce_SortInit();
		cCharSummon.Summon_SortInit();
		cAppoint.Appoint_SortInit();
		SkillEffect_SortInit();
		cTownUser.TownUser_SortInit();
		cTownPet.Pet_SortInit();
		cBattleChar.Battle_SortInit();
	}

	public void SetPortal_Init(CPortal pPortal)
	{
		// Returns a portal to its empty state: closed, with no link (-1). SetPortalInfo will then
		// configure it on the first tile that carries it.
		pPortal.pSpr = null;
		pPortal.nKind = 0;
		pPortal.nState = Define.PORTAL_STATE_CLOSE;
		pPortal.nLinkMap = -1;
		pPortal.nLinkPortal = 0;
		Util.SetPoint(pPortal.ptPortal, 0, 0);
		Util.SetPoint(pPortal.ptTile, 0, 0);
	}

	public void SkillEffect_SortInit()
	{
		// Registers every skill effect in sort slots 230 to 379 (five targets by thirty effects)
		// and stores a reference to each effect's position, so the sort sees its live y. For
		// example, target 2, effect 4 goes to slot 230 + 2*30 + 4 = 294.
		int nCount = 0;
		int nStart = 230;
		for (int i = 0; i < 5; ++i)
		{
			CSkillTarget pSkillTarget = m_pSkillTarget[i];
			for (int j = 0; j < 30; ++j)
			{
				CSkillEffect pEffect = pSkillTarget.pEffect[j];
				Set_ObjectSort_Info(m_pSort[nStart + nCount++], Define.OBJECT_TYPE_SKILLEFFECT, i, j, pEffect.ptPos);
			}
		}
	}
	
	public void Map_Change()
	{
		// Called every frame by the Proc methods. It loads only when pSlotInfo.nCurMap differs
		// from the loaded map; otherwise it counts frames on this map in m_nMapCurTime.
		// A move is asked for through nNextMap; it becomes the map to load here.
		if (pSlotInfo.nNextMap != m_nCurMap)
			pSlotInfo.nCurMap = pSlotInfo.nNextMap;
		// The map type of the requested map decides which loader runs.
		int type = DataUtil.GetInfo(8, 0, pSlotInfo.nCurMap, DataOffset.MAP_TYPE);

		if (m_nCurMap == pSlotInfo.nCurMap)
		{
			++m_nMapCurTime;
		}
		else 
		{
			// The fade is prepared before loading and played afterwards, whether or not the load
			// succeeded.
			CAccountInfo.CurrentMap = pSlotInfo.nCurMap;
			Singleton<FadeOutController>.Instance.Ready();
			if (type == Define.MAP_TYPE_PETBATTLE)
			{
				if (PetBattleMap_Load())
				{
					m_nMapCurTime = 0;
					m_nCurMap = pSlotInfo.nCurMap;
				}
				else 
				{
					// A failed load puts the request back to the loaded map. nNextMap still
					// differs, so the next call tries the load again.
					pSlotInfo.nCurMap = m_nCurMap;
				}
			}
			else if (type == Define.MAP_TYPE_GUILD)
			{
				if (GuildMap_Load())
				{
					m_nMapCurTime = 0;
					m_nCurMap = pSlotInfo.nCurMap;
				}
				else 
				{
					pSlotInfo.nCurMap = m_nCurMap;
				}
			}
			else if (type == 7)
			{
				if (BattleMap_Load())
				{
					m_nMapCurTime = 0;
					m_nCurMap = pSlotInfo.nCurMap;
					int code = Util.GetCode(8, 0, m_nCurMap);
					Singleton<ToastManager>.Instance.ShowMessage(DataUtil.GetText(code));
				}
				else 
				{
					pSlotInfo.nCurMap = m_nCurMap;
				}
			}
			else 
			{
				if (Map_Load())
				{
					m_nMapCurTime = 0;
					m_nCurMap = pSlotInfo.nCurMap;

					// Type 6 shows the current floor and page, both counted from 0 and shown from
					// 1; for example, floor 4, page 0 is shown as 5 and 1.
					if (type == 6)
					{
						cAutoMove.AutoMove_Info_Init(true);
						Singleton<ToastManager>.Instance.ShowMessage(string.Format(LeanLocalization.GetText("UI_TEXT_991"), cInfiniteManager.prCurrentFloor.GetValue() + 1, cInfiniteManager.CurrentPage + 1));
					}
					else if (type == 18)
					{
						cAutoMove.AutoMove_Info_Init(true);
						Singleton<ToastManager>.Instance.ShowMessage(MessageTable.UI_TEXT_82);
					}
					else 
					{
						// Types 1 and 2 also send a character info update with Type 3 to the game
						// server.
						if (type == 1 || type == 2)
						{
							Singleton<ToastManager>.Instance.ShowMessage(DataUtil.GetText(Util.GetCode(8, 0, m_nCurMap)));
							UpdateCharInfoProtocol pSend = (UpdateCharInfoProtocol)ProtocolFactory.Create(101);
							pSend.Type = 3;
							Singleton<GameNetwork>.Instance.SendProtocol(pSend);
						}
						else 
						{
							Singleton<ToastManager>.Instance.ShowMessage(DataUtil.GetText(Util.GetCode(8, 0, m_nCurMap)));
						}
					}
					
					cAutoMove.SetAutoMove_MoveMap(false);
				}
				else 
				{
					pSlotInfo.nCurMap = m_nCurMap;
				}
			}

			// Joins or leaves the networked town for whichever map is now loaded, including after
			// a failed load.
			CheckTown();

			Singleton<FadeOutController>.Instance.Play();
		}
	}

	public void CheckTown(bool reconnect = false)
	{
		// Enters the town channel when the map's NETTOWN field is nonzero and the current scene is
		// game_scene. Otherwise it leaves, unless reconnect is true, in which case nothing
		// changes.
		int nMapCode = Util.GetCode(8, 0, m_nCurMap);
		int town = DataUtil.GetInfo(nMapCode, DataOffset.MAP_NETTOWN);

		if (town != 0 && "game_scene".Equals(SceneController.CurrentScene))
		{
			cTownUser.EnterMap(nMapCode);
		}
		else if (!reconnect)
		{
			cTownUser.LeaveMap();
		}
	}

	public int GetTileAtt(int nPosX, int nPosY)
	{
		// Takes tile coordinates and returns the attribute. The outermost row and column, and
		// everything beyond them, report 1, so the grid is never indexed out of range. For
		// example, a 640 by 480 map has 20 by 15 tiles, and only x 1 to 18 and y 1 to 13 are read
		// from the grid.
		int nTileXNum = m_pMapInfo.nWidth / 32;
		int nTileYNum = m_pMapInfo.nHeight / 32;

		if (nPosX < 1 || nPosY < 1 || nPosX >= (nTileXNum - 1) || nPosY >= (nTileYNum - 1))
		{
			return 1;
		}

		return m_pMapInfo.pTile.nTileAtt[nPosY][nPosX];
	}

	public int GetTileAtt(CPoint ptPos, int nIndex)
	{
		// Returns the attribute of the tile next to a pixel position: nIndex 0 is above, 1 is
		// right, 2 is below and any other value is left.
		int nTileXPos = ptPos.x / 32;
		int nTileYPos = ptPos.y / 32;
		int nTileX, nTileY;

		if (nIndex == 0)
		{
			nTileX = nTileXPos;
			nTileY = nTileYPos - 1;
		}
		else if (nIndex == 1)
		{
			nTileX = nTileXPos + 1;
			nTileY = nTileYPos;
		}
		else if (nIndex == 2)
		{
			nTileX = nTileXPos;
			nTileY = nTileYPos + 1;
		}
		else 
		{
			nTileX = nTileXPos - 1;
			nTileY = nTileYPos;
		}

		return GetTileAtt(nTileX, nTileY);
	}

	public int GetTileAtt(CPoint ptTarget, CPoint ptCurPos, int nIndex = -1)
	{
		// Works like the neighbour lookup, but an nIndex below 0 means the target's own tile.
		// Returns -1 when the chosen tile is the one that contains ptCurPos.
		int nTileXPos = ptTarget.x / 32;
		int nTileYPos = ptTarget.y / 32;
		int nTileCurXPos = ptCurPos.x / 32;
		int nTileCurYPos = ptCurPos.y / 32;
		int nTileX, nTileY;

		if (nIndex < 0)
		{
			nTileX = nTileXPos;
			nTileY = nTileYPos;
		}
		else if (nIndex == 0)
		{
			nTileX = nTileXPos;
			nTileY = nTileYPos - 1;
		}
		else if (nIndex == 1)
		{
			nTileX = nTileXPos + 1;
			nTileY = nTileYPos;
		}
		else if (nIndex == 2)
		{
			nTileX = nTileXPos;
			nTileY = nTileYPos + 1;
		}
		else 
		{
			nTileX = nTileXPos - 1;
			nTileY = nTileYPos;
		}

		if (nTileX == nTileCurXPos && nTileY == nTileCurYPos)
		{
			return -1;
		}

		return GetTileAtt(nTileX, nTileY);
	}

	public void Map_ChangeReady(int nPortal)
	{
		// Called with a portal attribute (10 to 13). It stops any auto-move, refuses closed
		// portals and active auto attack, and checks that the linked map is open. It then sets
		// pSlotInfo.nNextMap so that the next Map_Change performs the move. A negative link means
		// the current map. Boss rooms go through a confirm popup and BossMap_Entrance instead of
		// setting nNextMap here.
		int nPortalIndex = nPortal - 10;
		int nLinkMap = m_pMapInfo.pPortal[nPortalIndex].nLinkMap;
		int nState = m_pMapInfo.pPortal[nPortalIndex].nState;
		int nAutoAttack = cAutoAttack.GetAutoAttack();

		if (cAutoMove.IsPlayingAuto())
		{
			cAutoMove.SetAutoMoveInfo_Init(1, cAutoMove.GetAutoMoveKind());
		}
		if (nState == Define.PORTAL_STATE_CLOSE || nAutoAttack != 0)
		{
			return;
		}

		int nLinkPortal = m_pMapInfo.pPortal[nPortalIndex].nLinkPortal;
		int[] nMapOpen = cSystemManager.GetMapOpen();
		// nMapOpen is indexed by map number.
		int open = nMapOpen[nLinkMap];

		if (open == 0)
		{
			Singleton<ToastManager>.Instance.ShowMessage(MessageTable.UI_TEXT_28);
			return;
		}

		// Returns either a MAP_STATE constant for a special transition or the target map number.
		int nNextMap = NextMapType_Check(nLinkMap);
		if (nNextMap == MapConstants.MAP_STATE_SCRIPT_MOVE)
		{
			// For script and exit moves, a state 1 portal only shows a message.
			if (nState == 1)
			{
				Singleton<ToastManager>.Instance.ShowMessage(MessageTable.UI_TEXT_25);
			}
			else 
			{
				nNextMap = nLinkMap < 0 ? m_nCurMap : nLinkMap;
				pSlotInfo.nNextMap = MapMoveManager.Instance.MapChange_Story(nNextMap);
				m_nOutPortal = nLinkPortal;
				cMapMoveManager.MapMove_QuestCheck(pSlotInfo.nNextMap);
			}
		}
		else if (nNextMap == MapConstants.MAP_STATE_BOSS_ROOM)
		{
			// The boss room is entered only through portals above state 1, and only after the
			// popup returns result 0.
			if (nState > 1)
			{
				int nMap = nLinkMap < 0 ? m_nCurMap : nLinkMap;
				ConfirmPopup pPopup = (ConfirmPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
				pPopup.SetTitle(LeanLocalization.GetText("DT_POPUP_114_TITLE"));
				pPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_ENTER_BOSS_ROOM"));
				pPopup.AddListener(
					(int result) => 
					{
						if (result == 0)
						{
							_cDungeonBossManager.BossMap_Entrance(nMap, nPortalIndex, nLinkPortal);
						}
					});
				cAutoMove.AutoMove_Info_Init(false);
			}
		}
		else if (nNextMap == MapConstants.MAP_STATE_EXIT_MOVE)
		{
			if (nState == 1)
			{
				Singleton<ToastManager>.Instance.ShowMessage(MessageTable.UI_TEXT_24);
			}
			else 
			{
				pSlotInfo.nNextMap = nLinkMap < 0 ? m_nCurMap : nLinkMap;
				m_nOutPortal = nLinkPortal;
			}
			cAutoMove.AutoMove_Info_Init(true);
		}
		else 
		{
			pSlotInfo.nNextMap = MapMoveManager.Instance.MapChange_Story(nNextMap);
			m_nOutPortal = nLinkPortal;
			cMapMoveManager.MapMove_QuestCheck(pSlotInfo.nNextMap);
		}
		// Tells the next Map_LoadTile to ignore town response tiles, so the hero appears at the
		// linked portal.
		SetPortalMove(true);
	}

	public void TileAttChange()
	{
		// Rewrites the loaded grid in place, turning attribute 30 into 1 and attribute 6 into 0,
		// then has Monster respond to the traps. The change lasts until the next load rebuilds the
		// grid.
		int type = DataUtil.GetInfo(8, 0, m_nCurMap, DataOffset.MAP_TYPE);
		int width = m_pMapInfo.nWidth / 32;
		int height = m_pMapInfo.nHeight / 32;

		int[][] nTileAtt = m_pMapInfo.pTile.nTileAtt;

		for (int i = 0; i < height; ++i)
		{
			for (int j = 0; j < width; ++j)
			{
				if (nTileAtt[i][j] == 30)
				{
				    nTileAtt[i][j] = 1;
				}
				else if (nTileAtt[i][j] == 6)
				{
				    nTileAtt[i][j] = 0;
				}
			}
		}

		cMonster.TrapMonster_Response();
	}

	public void MapMovePopup_Check(int nTargetMap, int nMoveType)
	{
		// Handles a request to move to nTargetMap. When field 17 of the main quest is 9, the move
		// is attempted at once. Otherwise, move type 3 is a direct move: it uses the VIP move
		// count if that is nonzero, and otherwise spends one move scroll after the server accepts
		// the item use. Other move types open the quick move popup.
		int nMoveScroll = cInventory.GetBundle(ItemManager.FUNCITEM_MOVE_SCROLL);
		CQuestInfo pQuest = cQuestManager.m_pCurMainQuest;
		int questType = DataUtil.GetInfo(pQuest.nCode, 17);

		if (questType == 9)
		{
			if (cMapMoveManager.SetMapMove(nTargetMap) != MapConstants.MAP_MOVE_SUCCEED)
			{
				Singleton<TutorialController>.Instance.CompleteTutorial();
				Singleton<SceneController>.Instance.ChangeScene("game_scene");
				cAutoMove.SetAutoMove_MoveMap(true);
			}
		}
		else 
		{	
			int nMoveVipCount = PaymentManager.m_pVipInfo.prMoveScroll.GetValue();

			if (nMoveType == 3)
			{
				if (nMoveVipCount == 0)
				{
					if (nMoveScroll == 0)
					{
						// not enough item
						cPopupCreate.CreateNotEnoughPopup(4, ItemManager.FUNCITEM_MOVE_SCROLL);
					}
					else 
					{
						UseItemProtocol pSend = (UseItemProtocol)ProtocolFactory.Create(143);
						pSend.Code = ItemManager.FUNCITEM_MOVE_SCROLL;
						pSend.SetListener(
						() =>
						{
							// The scroll is removed locally only after the server reports result
							// 0, and the move is made in the same callback.
							if (pSend.Result == 0)
							{
								Inventory.Instance.SubtractFuncItem(ItemManager.FUNCITEM_MOVE_SCROLL, 1);
								if (cMapMoveManager.SetMapMove(nTargetMap) != MapConstants.MAP_MOVE_SUCCEED)
								{
									Singleton<SceneController>.Instance.CloseView();
								}
							}
						});
						Singleton<GameNetwork>.Instance.SendProtocol(pSend);
					}
				}
				else 
				{
					if (cMapMoveManager.SetMapMove(nTargetMap) != MapConstants.MAP_MOVE_SUCCEED)
					{
						Singleton<SceneController>.Instance.CloseView();
					}
				}
			}
			else 
			{
				cPopupCreate.CreateQuickMovePopup(nTargetMap, nMoveType);
			}
		}
	}

	public void SetPortalMove(bool bPortalMove)
	{
		isPortalMove = bPortalMove;
	}

	public int NextMapType_Check(int nLinkMap)
	{
		// Classifies a move by the types of the current and target maps: type 9 to 10 is a script
		// move, 10 to 9 is a boss room and 8 to 8 is an exit move. Every other pair returns the
		// target map number itself.
		int nTargetMap = nLinkMap < 0 ? m_nCurMap : nLinkMap;
		int nMapType = DataUtil.GetInfo(8, 0, m_nCurMap, DataOffset.MAP_TYPE);
		int nNextMapType = DataUtil.GetInfo(8, 0, nTargetMap, DataOffset.MAP_TYPE);
		if (nMapType == 9)
		{
			if (nNextMapType == 10)
			{
				return MapConstants.MAP_STATE_SCRIPT_MOVE;
			}
		}
		else if (nMapType == 10)
		{
			if (nNextMapType == 9)
			{
				return MapConstants.MAP_STATE_BOSS_ROOM;
			}
		}
		else if (nMapType == 8 && nNextMapType == 8)
		{
			return MapConstants.MAP_STATE_EXIT_MOVE;
		}

		return nTargetMap;		
	}

	public void Map_Release()
	{
		// Frees the old map's select effects, tile textures and entity resources, then lets Unity
		// unload assets that nothing references any more.
		cSelectEffect.Map_SelectEffect_AllRelease();
		
		TextureLoader.Release(m_pMapInfo.pTile.pTileImg);
		TextureLoader.Release(m_pMapInfo.pTile.pTileImg2);

		cMonster.Monster_Release();
		cNpc.Npc_Release();
		cMapObject.MapObject_Release();
		cBattleChar.Battle_Release();
		cTownUser.TownUser_Release();
		cPet.Pet_Release();
		cPetBattle.BattlePet_Release();

		UnityEngine.Resources.UnloadUnusedAssets();
	}

	public bool PathSearch(CFindPath pPath, CPoint ptStart, CPoint ptTarget)
	{
		// Breadth-first search over the tile grid, from the start pixel's tile to the target
		// pixel's tile, with eight neighbours per tile. It fails at once on a not-moveable target
		// tile. It also fails on a full queue, on an expanded tile outside the status grid, or
		// when the target is never reached. On success, pPath.ptPos holds the path from the target
		// back to the start; on failure, pPath.nIndex is 0.
		int nTileXNum = m_pMapInfo.nWidth / 32;
		int nTileYNum = m_pMapInfo.nHeight / 32;
		int nPosX = ptTarget.x / 32;
		int nPosY = ptTarget.y / 32;
		int nTargetAtt = GetTileAtt(nPosX, nPosY);

		if (nTargetAtt == Define.TILE_ATT_NOTMOVEABLE)
		{
			pPath.nIndex = 0;
			return false;
		}

		// All search buffers are shared fields, so they are cleared on every call.
		for (int i = 0; i < 5000; ++i)
		{
			Util.SetPoint(queue[i], 0, 0);
			Util.SetPoint(origin[i], 0, 0);
		}
		for (int i = 0; i < 200; ++i)
		{
			Util.SetPoint(pPath.ptPos[i], -1, -1);
		}
		for (int i = 0; i < 100; ++i)
		{
			Util.Memset(nPathStatus[i], 0);
		}
		
		Util.Memset(front, 0);
		Util.Memset(rear, 0);
		pPath.nIndex = 0;
		pPath.nFrame = 0;

		// The start tile has no origin, which is marked as (-1,-1).
		Util.SetPoint(queue[rear[0]], ptStart.x / 32, ptStart.y / 32);
		Util.SetPoint(origin[rear[0]], -1, -1);
		++rear[0];

		while (front[0] != rear[0])
		{
			Util.SetPoint(ptCurrent, queue[front[0]]);
			if (ptCurrent.x == ptTarget.x / 32 && ptCurrent.y == ptTarget.y / 32) break;

			// Neighbours are queued in a fixed order, four straight moves and then four diagonals.
			// This order decides which of several equally short paths is found.
			Util.SetPoint(ptDir, ptCurrent.x, ptCurrent.y + 1, nTileXNum, nTileYNum);
			if (!PathPossibleCheck(queue, origin, ptCurrent, ptDir, nPathStatus, rear))
			{
				pPath.nIndex = 0;
				return false;
			}
			
			Util.SetPoint(ptDir, ptCurrent.x - 1, ptCurrent.y, nTileXNum, nTileYNum);
			if (!PathPossibleCheck(queue, origin, ptCurrent, ptDir, nPathStatus, rear))
			{
				pPath.nIndex = 0;
				return false;
			}
			
			Util.SetPoint(ptDir, ptCurrent.x, ptCurrent.y - 1, nTileXNum, nTileYNum);
			if (!PathPossibleCheck(queue, origin, ptCurrent, ptDir, nPathStatus, rear))
			{
				pPath.nIndex = 0;
				return false;
			}
			
			Util.SetPoint(ptDir, ptCurrent.x + 1, ptCurrent.y, nTileXNum, nTileYNum);
			if (!PathPossibleCheck(queue, origin, ptCurrent, ptDir, nPathStatus, rear))
			{
				pPath.nIndex = 0;
				return false;
			}
			
			Util.SetPoint(ptDir, ptCurrent.x - 1, ptCurrent.y + 1, nTileXNum, nTileYNum);
			if (!PathPossibleCheck(queue, origin, ptCurrent, ptDir, nPathStatus, rear))
			{
				pPath.nIndex = 0;
				return false;
			}
			
			Util.SetPoint(ptDir, ptCurrent.x - 1, ptCurrent.y - 1, nTileXNum, nTileYNum);
			if (!PathPossibleCheck(queue, origin, ptCurrent, ptDir, nPathStatus, rear))
			{
				pPath.nIndex = 0;
				return false;
			}
			
			Util.SetPoint(ptDir, ptCurrent.x + 1, ptCurrent.y - 1, nTileXNum, nTileYNum);
			if (!PathPossibleCheck(queue, origin, ptCurrent, ptDir, nPathStatus, rear))
			{
				pPath.nIndex = 0;
				return false;
			}
			
			Util.SetPoint(ptDir, ptCurrent.x + 1, ptCurrent.y + 1, nTileXNum, nTileYNum);
			if (!PathPossibleCheck(queue, origin, ptCurrent, ptDir, nPathStatus, rear))
			{
				pPath.nIndex = 0;
				return false;
			}
			
			if (ptCurrent.x < 0 || ptCurrent.y < 0 || ptCurrent.x >= 100 || ptCurrent.y >= 100)
			{
				pPath.nIndex = 0;
				return false;
			}
			// The tile is marked as expanded after its neighbours are queued; PathPossibleCheck
			// queues only tiles whose status is 0.
			nPathStatus[ptCurrent.y][ptCurrent.x] = 2;
			
			// Each expanded tile advances the head of the queue, and a head that reaches 5000 ends
			// the search with failure.
			if (++front[0] >= 5000) 
			{
				pPath.nIndex = 0;
				return false;
			}
		}

		// Backtracking walks the queue from its tail towards the head. Whenever an entry equals
		// the current tile, it steps to that entry's origin and records it, until the start tile
		// is reached.
		Util.SetPoint(ptCurrent, ptTarget.x / 32, ptTarget.y / 32);
		Util.SetPointTile(pPath.ptPos[pPath.nIndex++], ptCurrent.x, ptCurrent.y);
		int nIndex = Util.GetTailPosIndex(queue);
		int nIndexOrg = Util.GetTailPosIndex(origin);

		while (nIndex != 0)
		{
			Util.SetPoint(ptQueue, queue[Util.MAX(0, --nIndex)]);
			Util.SetPoint(ptOrigin, origin[Util.MAX(0, --nIndexOrg)]);

			if (!(ptQueue.x == ptCurrent.x && ptQueue.y == ptCurrent.y))
			{
				continue;
			}

			Util.SetPoint(ptCurrent, ptOrigin);
			if (ptCurrent.x == ptStart.x / 32 && ptCurrent.y == ptStart.y / 32)
			{
				// The start tile is written without advancing nIndex, so nIndex ends pointing at
				// the start entry.
				Util.SetPointTile(pPath.ptPos[pPath.nIndex], ptCurrent.x, ptCurrent.y);
				return true;
			}

			Util.SetPointTile(pPath.ptPos[pPath.nIndex++], ptCurrent.x, ptCurrent.y);
		}

		pPath.nIndex = 0;
		return false;
	}

	public bool PathPossibleCheck(CPoint[] queue, CPoint[] origin, CPoint ptCurrent, CPoint ptDir, int[][] nStatus, int[] rear)
	{
		// Queues ptDir with ptCurrent as its origin when its tile is not marked not-moveable and
		// has not been seen. It returns false only when the queue is already full; a blocked or
		// already seen tile still returns true.
		if (rear[0] >= 5000)
		{
			return false;
		}		

		int nTargetAtt = GetTileAtt(ptDir.x, ptDir.y);

		if (nTargetAtt != Define.TILE_ATT_NOTMOVEABLE && nStatus[ptDir.y][ptDir.x] == 0)
		{
			Util.SetPoint(queue[rear[0]], ptDir);
			Util.SetPoint(origin[rear[0]], ptCurrent);
			nStatus[ptDir.y][ptDir.x] = 1;
			++rear[0];
		}

		return true;
	}

	public int GetAverageLevel(int mapNo)
	{
		// Returns the level field of map mapNo, including 0.
		int level = DataUtil.GetInfo(8, 0, mapNo, DataOffset.MAP_LEVEL);

		if (level == 0)
		{
			return level;
		}

		return level;
	}

	public int Get_AverageMap()
	{
		// Picks a random open map of type 3 or 4 with a nonzero field 15 whose level fits the
		// player. The allowed window grows from [level, level] to [level, level+10], one step per
		// pass, and stops at the first pass with any match. For example, a level 25 player with
		// open maps of level 22 and 24 gets the level-24 map on the second pass, and the level-22
		// map is never a candidate. Returns a map code, or -1 after eleven passes with no match.
		int count = DataUtil.GetCount(8, 0);
		int nValue = 0;
		int[] nOpen = cSystemManager.GetMapOpen();
		int nLevel = pSlotInfo.prLevel.GetValue();

		pAverageMapList.Clear();
		int nTemp = 0;

		while (true)
		{
			if (nTemp > 0)
			{
				break;
			}
			if (nValue > 10)
			{
				break;
			}
			for (int i = 0; i < count; ++i)
			{
				int nCode = Util.GetCode(8, 0, i);
				int type = DataUtil.GetInfo(nCode, DataOffset.MAP_TYPE); 
				int quest = DataUtil.GetInfo(nCode, 15);
				int level = DataUtil.GetInfo(nCode, DataOffset.MAP_LEVEL);

				if (nOpen[i] == 0 || quest == 0 || (type != 3 && type != 4))
				{
					continue;
				}
				if (level <= nLevel && nLevel <= level + nValue)
				{
					++nTemp;
					pAverageMapList.Add(Util.GetCode(8, 0, i));
				}
			}
			++nValue;
		}

		if (nTemp == 0)
		{
			return -1;
		}
		return pAverageMapList[Util.Rand(0, nTemp - 1)];
	}

	/* load tile */	
	public void Map_LoadTile(int nMap, int nLoadType, byte[] pData, int[] nSkip)
	{
		// Reads the tile section. It holds the width and height in tiles as shorts, the tile image
		// number byte, the image offset x and y, the zoom percent and the mirror flag, followed by
		// one attribute byte per tile, row by row. Sizes are stored in pixels, as tiles times 32.
		int nWidth = ByteUtil.ToShort(pData, nSkip);
		int nHeight = ByteUtil.ToShort(pData, nSkip);
		CTileInfo pTile = m_pMapInfo.pTile;		
		int count = 0;
		int nPortal = 0;
		int nTown = 0;
		int nmon0 = 0;
		int nmon2 = 0;
		int nmon4 = 0;
		int type = DataUtil.GetInfo(8, 0, nMap, DataOffset.MAP_TYPE);
		int lv = pSlotInfo.prLevel.GetValue();
		int nCount = 0;

		m_pMapInfo.nWidth = nWidth * 32;
		m_pMapInfo.nHeight = nHeight * 32;
		pTile.nTileNo = pData[nSkip[0]++] & 0xFF;
		pTile.ptPos.x = ByteUtil.ToShort(pData, nSkip);
		pTile.ptPos.y = ByteUtil.ToShort(pData, nSkip);
		pTile.nZoom = ByteUtil.ToShort(pData, nSkip);
		pTile.nMirror = pData[nSkip[0]++] & 0xFF;
		pTile.nTileAtt = new int[nHeight][];
		for (int i = 0; i < nHeight; ++i)
		{
			pTile.nTileAtt[i] = new int[nWidth];
			for (int j = 0; j < nWidth; ++j)
			{
				int att = pTile.nTileAtt[i][j] = pData[nSkip[0]++] & 0xFF;
				// Attribute 8 marks a trap tile, and the first one also sets select image 9.
				if (att == 8)
				{
					if (count == 0) 
					{
						cSelectEffect.Set_SelectImage(9);
					}
					Util.SetPointTile(ptTrapPos[count++], j, i);
				}
				else if (att == 7)
				{
					// Attribute 7 marks a response tile. Only the first accepted tile is kept; on
					// type 14 maps, the player's level decides which of these tiles counts.
					if (ptResponseTile.x != 0 || ptResponseTile.y != 0) 
					{
						continue;
					}
					// For example, on map 166 a level 25 player skips the first three attribute 7
					// tiles and takes the fourth. Other type 14 maps use the thresholds 60, 70 and
					// 80 instead of 20, 30 and 40.
					if (type == 14)
					{
						nCount++;
						if (nMap == 166)
						{
							if (lv < 20)
							{
								if (nCount != 2)
								{
									continue;
								}
							}
							else if (lv < 30)
							{
								if (nCount != 4)
								{
									continue;
								}
							}
							else if (lv < 40)
							{
								if (nCount != 3)
								{
									continue;
								}
							}
							else if (nCount != 1)
							{
								continue;
							}
						}
						else 
						{
							if (lv < 60)
							{
								if (nCount != 2)
								{
									continue;
								}
							}
							else if (lv < 70)
							{
								if (nCount != 4)
								{
									continue;
								}
							}
							else if (lv < 80)
							{
								if (nCount != 3)
								{
									continue;
								}
							}
							else if (nCount != 1)
							{
								continue;
							}
						}
					}
					// Stored as the pixel centre of the tile; for example, tile (3,5) gives
					// (112,176).
					ptResponseTile.x = j * 32 + 16;
					ptResponseTile.y = i * 32 + 16;
				}
				else if (att == 9)
				{
					// Town response tiles count only when the load does not follow a portal move.
					if (!isPortalMove)
					{
						Util.SetPointTownResponse(ptTownResponse, j, i);
						++nTown;
					}
				}
				else if (att >= 10 && att <= 13)
				{
					// Each tile of a portal adds to that portal's sum and count. The first tile
					// sets the sum and later tiles add to it with Util.SetMovePoint, so
					// Map_SetPortalTile can take the average.
					SetPortalInfo(nMap, nLoadType, att);

					int nPortalIndex = att - Define.TILE_ATT_PORTAL_START;
					if (nPortalAtt[nPortalIndex]++ == 0)
					{
						Util.SetPoint(ptPortalAtt[nPortalIndex], j, i);
					}
					else 
					{
						Util.SetMovePoint(ptPortalAtt[nPortalIndex], j, i);
					}
					++nPortal;
				}
				else if (att >= 20 && att < 30)
				{
					// Spawn markers 20 to 29 matter only on type 6 and pet island maps.
					if (type == 6)
					{
						int mon = att - 20;

						if (mon == 0)
						{
							Util.SetPointTile(ptInfinite[6], j, i);
						}
						else if (mon == 1)
						{
							Util.SetPointTile(ptInfinite[nmon0++], j, i);
						}
						else if (mon == 2)
						{
							Util.SetPointTile(ptInfinite[2 + nmon2++], j, i);
						}
						else if (mon == 3)
						{
							Util.SetPointTile(ptInfinite[4 + nmon4++], j, i);
						}
					}
					else if (type == Define.MAP_TYPE_PET_ISLAND)
					{
						int idx = att - 20;
						Util.SetPointTile(ptPetIsland[idx], j, i);
					}
				}
			}
		}
		// Decides where the hero appears. With no portal tile, the map centre is used if nothing
		// else is set; with town response tiles, the town point is used; otherwise, the point next
		// to the entry portal is used.
		Map_SetPortalTile();
		if (nPortal == 0)
		{
			Map_SetPortalInit();
		}
		else if (nTown > 0)
		{
			SetTownResponse();
		}
		else 
		{
			Map_SetPortalInfo();
		}

		// Tile number 0xff means the map has no background texture.
		if (pTile.nTileNo != 0xff)
		{			
			if (_DivideTile_Check(pTile.nTileNo))
			{
				TextureLoader.Load(pTile.pTileImg, Bundles.Name(Bundles.TYPE.MAP), string.Format("t_{0:D3}_0", pTile.nTileNo));
				TextureLoader.Load(pTile.pTileImg2, Bundles.Name(Bundles.TYPE.MAP), string.Format("t_{0:D3}_1", pTile.nTileNo));
			}
			else 
			{
				TextureLoader.Load(pTile.pTileImg, Bundles.Name(Bundles.TYPE.MAP), string.Format("t_{0:D3}", pTile.nTileNo));
			}
		}

		// The portal flag affects only this one load.
		SetPortalMove(false);
	}

	private bool _DivideTile_Check(int nTileNo)
	{		
		// Returns true when nTileNo is listed in nDivideTile, meaning the background is stored as
		// two textures.
		for (int i = 0; i < nDivideTile.Length; ++i)
		{
			if (nDivideTile[i] == nTileNo)
			{
				return true;
			}
		}
		return false;
	}

	public void Map_SetPortalTile()
	{
		// Turns each portal's coordinate sum into the average tile using integer division; for
		// example, tiles (4,7) and (5,7) sum to (9,14) over 2 tiles and give (4,7). Portals
		// without tiles keep (0,0).
		for (int i = 0; i < Define.MAX_PORTAL_COUNT; ++i)
		{
			// empty
			if (nPortalAtt[i] == 0)
			{
				continue;
			}
			Util.SetPoint(m_pMapInfo.pPortal[i].ptTile, ptPortalAtt[i].x / nPortalAtt[i], ptPortalAtt[i].y / nPortalAtt[i]);
		}		
	}	

	public void SetPortalInfo(int nMap, int nLoadType, int nAtt)
	{
		// Configures a portal from the map table on the first tile that carries it; later tiles
		// return at the nLinkMap check. A link value holds the target map in its last three digits
		// and the arrival portal above them, so 12045 links to map 45 at portal 12. A zero link
		// leaves the portal closed.
		int nPortalIndex = nAtt - Define.TILE_ATT_PORTAL_START;
		CPortal pPortal = m_pMapInfo.pPortal[nPortalIndex];
		int nMapCode = Util.GetCode(8, 0, nMap);
		int[] nLinkMap = DataUtil.GetInfoArray(nMapCode, DataOffset.MAP_PORTAL, Define.MAX_PORTAL_COUNT);
		int type = DataUtil.GetInfo(nMapCode, DataOffset.MAP_TYPE);

		if (pPortal.nLinkMap >= 0 || nLinkMap[nPortalIndex] == 0)
		{
			return;
		}

		// The portal state then depends on the link. A link to a type 9 map gets state 2 only when
		// the boss gate of this map is open. A link from type 9 to type 10 gets state 3 only for
		// load type 4. A link between two type 8 maps closes when it leads back to this map. Any
		// other link gets state 3.
		pPortal.nState = 1;
		pPortal.nLinkMap = nLinkMap[nPortalIndex] % 1000;
		pPortal.nLinkPortal = nLinkMap[nPortalIndex] / 1000;
		int linkType = DataUtil.GetInfo(8, 0, pPortal.nLinkMap, DataOffset.MAP_TYPE);

		if (linkType == 9)
		{
			pPortal.nKind = 1;
			if (_cDungeonBossManager.GetBossGateOpen(nMap))
			{
				pPortal.nState = 2;
			}
			else 
			{
				pPortal.nState = Define.PORTAL_STATE_CLOSE;
			}
		}
		else if (linkType == 10 && type == 9)
		{
			pPortal.nKind = Define.PORTAL_KIND_NORMAL;
			if (nLoadType == 4)
			{
				pPortal.nState = 3;
			}
		}
		else if (linkType == 8 && type == 8)
		{
			pPortal.nKind = Define.PORTAL_KIND_NORMAL;
			bool cleared = false;
			if (pPortal.nLinkMap == nMap || cleared)
			{
				pPortal.nState = Define.PORTAL_STATE_CLOSE;
			}
		}
		else 
		{
			pPortal.nKind = Define.PORTAL_KIND_NORMAL;
			pPortal.nState = 3;
		}
	}

	public void Map_SetPortalInit()
	{
		// Used when the map has no portal tiles. Only when the out position is still (0,0) and an
		// entry portal is set does it place the hero at the map centre, facing 180.
		CPoint ptOutPos = pSlotInfo.ptOutPos;
		int nCurMap = pSlotInfo.nCurMap;
		
		if (ptOutPos.x != 0 || ptOutPos.y != 0 || m_nOutPortal < 10)
		{
			return;
		}

		ptOutPos.x = m_pMapInfo.nWidth >> 1;
		ptOutPos.y = m_pMapInfo.nHeight >> 1;
		pSlotInfo.nOutAngle = 180;

		SetBeforePos_Check(nCurMap, ptOutPos, pSlotInfo.nOutAngle);
	}

	public void SetBeforePos_Check(int nCurMap, CPoint ptOutPos, int nOutAngle)
	{
		// Records the hero's spawn as the before position, except when the map is being reloaded
		// or is a guild, type 8 or type 6 map.
		int type = DataUtil.GetInfo(8, 0, nCurMap, DataOffset.MAP_TYPE);

		if (m_nCurMap == nCurMap || type == Define.MAP_TYPE_GUILD || type == 8 || 
			type == 6)
		{
			return;
		}

		cHero.Hero_SetBeforePos(ptOutPos.x, ptOutPos.y, nOutAngle);
	}

	public void SetTownResponse()
	{
		// Places the hero on the town response point, with an angle that is a random multiple of
		// 90 from Util.Rand(0, 3).
		CPoint ptOutPos = pSlotInfo.ptOutPos;
		
		Util.SetPoint(ptOutPos, ptTownResponse);
		pSlotInfo.nOutAngle = Util.Rand(0, 3) * 90;
		
		SetBeforePos_Check(pSlotInfo.nCurMap, ptOutPos, pSlotInfo.nOutAngle);
	}

	public void Map_SetPortalInfo()
	{
		// Places the hero 64 pixels from the entry portal's tile, facing the portal's direction.
		// Slot 0 (attribute minus TILE_ATT_PORTAL_START) is up, 1 is right, 2 is down and 3 is
		// left; for example, slot 1 gives an offset of (64,0) and angle 90.
		if (m_nOutPortal < 10)
		{
			return;
		}

		CPoint pOut = pSlotInfo.ptOutPos;
		CPoint pPortal = m_pMapInfo.pPortal[m_nOutPortal - Define.TILE_ATT_PORTAL_START].ptTile;
		int[] n64x = new int[]{0, 64, 0, -64};
		int[] n64y = new int[]{-64, 0, 64, 0};

		Util.SetPointTile(pOut, pPortal.x, pPortal.y);
		Util.SetMovePoint(pOut, n64x[m_nOutPortal - Define.TILE_ATT_PORTAL_START], n64y[m_nOutPortal - Define.TILE_ATT_PORTAL_START]);

		pSlotInfo.nOutAngle = (m_nOutPortal - Define.TILE_ATT_PORTAL_START) * 90;
		SetBeforePos_Check(pSlotInfo.nCurMap, pOut, pSlotInfo.nOutAngle);
	}

	public void BossMapPortal_Open()
	{
		// Sets state 3 on every portal of the current map whose link in the map table is nonzero.
		int[] nLinkMap = DataUtil.GetInfoArray(8, 0, m_nCurMap, DataOffset.MAP_PORTAL,  Define.MAX_PORTAL_COUNT);

		for (int i = 0; i < Define.MAX_PORTAL_COUNT; ++i)
		{
			CPortal pPortal = m_pMapInfo.pPortal[i];

			if (nLinkMap[i] == 0)
			{
				continue;
			}
			pPortal.nState = 3;
		}
	}

	public bool AllKillMonster()
	{
		// Counts one monster death and returns true once the alive count is 0 or below.
		if (--m_nAliveMon <= 0)
		{
			return true;
		}
		
		return false;
	}

	public int GetSummonMonIndex()
	{
		// Returns the first of the 30 monster slots that is empty or holds a dead monster with
		// nAtt 2, or -1 when there is none.
		for (int i = 0; i < 30; ++i)
		{
			CMonObj pMon = cMonster.m_pMon[i];
			if (pMon.nCode == 0 || (pMon.nAtt == 2 && !pMon.bLive))
			{
				return i;
			}
		}

		return -1;
	}

	public int GetResponseMonIndex()
	{
		// Same as the search above, but for dead monsters with nAtt 3.
		for (int i = 0; i < 30; ++i)
		{
			CMonObj pMon = cMonster.m_pMon[i];
			if (pMon.nCode == 0 || (pMon.nAtt == 3 && !pMon.bLive))
			{
				return i;
			}
		}

		return -1;
	}

	/* load object */
	public void Map_LoadObject(byte[] pData, int[] nSkip)
	{
		// Reads the object section right after the tiles, continuing at nSkip. It holds six group
		// counts, the tile objects of groups 0 and 1, and then the records of groups 2 and 3,
		// whose leading int gives the category and type. Monster, Npc and MapObject each receive
		// the shared cursor to read their record. Front objects of group 4 follow. Type 6 maps
		// then add monsters from the floor table.
		int nCurMap = pSlotInfo.nCurMap;
		int type = DataUtil.GetInfo(8, 0, nCurMap, DataOffset.MAP_TYPE);

		Util.Memset(nObjIndex, 0);
		Util.Memset(nMonIndex, 0);
		Util.Memset(nNpcIndex, 0);
		Util.Memset(nLayerCount, 0);

		for (int i = 0; i < 6; ++i)
		{
			nLayerCount[i] = ByteUtil.ToShort(pData, nSkip);
		}

		cMapObject.TileObject_Load(pData, nSkip, nLayerCount[0] + nLayerCount[1]);
		for (int i = 0, nTotalCount = nLayerCount[2] + nLayerCount[3]; i < nTotalCount; ++i)
		{
			int nTypeCategory = ByteUtil.ToInt(pData, nSkip);
			int category = Util.GetCategory(nTypeCategory);

			if (category == ObjectCategory.GROUP)
			{
				int subgubun = Util.GetType(nTypeCategory);
				if (subgubun == ObjectCategory.MONSTER)
				{
					cMonster.Monster_Load(Define.LOAD_TYPE_ALL, nTypeCategory, nMonIndex, pData, nSkip);	
				}
				else if (subgubun == ObjectCategory.NPC)
				{
					cNpc.Npc_Load(Define.LOAD_TYPE_ALL, nTypeCategory, nNpcIndex, pData, nSkip);
				}
			}
			else if (category == ObjectCategory.OBJECT)
			{
				cMapObject.MapObject_Load(nTypeCategory, nObjIndex, pData, nSkip);
			}
		}

		cMapObject.m_nFrontObjCount = nLayerCount[4];
		cMapObject.FrontObject_LoadInit();

		for (int i = 0; i < nLayerCount[4]; ++i)
		{
			cMapObject.FrontObject_Load(i, pData, nSkip);
		}

		if (type == 6)
		{
			InfiniteMap_LoadMonster();
		}
	}

	public void ScriptMap_LoadObject(int nLoadType, byte[] pData, int[] nSkip)
	{
		// Reads the same layout as Map_LoadObject, passing nLoadType to the monster and NPC
		// loaders. For load type 4, monster records are skipped with Monster_LoadSkip instead of
		// loaded.
		Util.Memset(nObjIndex, 0);
		Util.Memset(nMonIndex, 0);
		Util.Memset(nNpcIndex, 0);
		Util.Memset(nLayerCount, 0);

		for (int i = 0; i < 6; ++i)
		{
			nLayerCount[i] = ByteUtil.ToShort(pData, nSkip);
		}

		cMapObject.TileObject_Load(pData, nSkip, nLayerCount[0] + nLayerCount[1]);
		for (int i = 0, nTotalCount = nLayerCount[2] + nLayerCount[3]; i < nTotalCount; ++i)
		{
			int nTypeCategory = ByteUtil.ToInt(pData, nSkip);
			int category = Util.GetCategory(nTypeCategory);
			int subgubun = Util.GetType(nTypeCategory);

			if (category == ObjectCategory.GROUP)
			{
				if (subgubun == ObjectCategory.MONSTER)
				{
					if (nLoadType == 4)
					{
						cMonster.Monster_LoadSkip(nSkip);
					}
					else
					{
						cMonster.Monster_Load(nLoadType, nTypeCategory, nMonIndex, pData, nSkip);	
					}
				}
				else if (subgubun == ObjectCategory.NPC)
				{
					cNpc.Npc_Load(nLoadType, nTypeCategory, nNpcIndex, pData, nSkip);
				}
			}
			else if (category == ObjectCategory.OBJECT)
			{
				cMapObject.MapObject_Load(nTypeCategory, nObjIndex, pData, nSkip);
			}
		}

		cMapObject.m_nFrontObjCount = nLayerCount[4];
		cMapObject.FrontObject_LoadInit();

		for (int i = 0; i < nLayerCount[4]; ++i)
		{
			cMapObject.FrontObject_Load(i, pData, nSkip);
		}
	}
	
	public void BattleMap_LoadObject(byte[] pData, int[] nSkip)
	{
		// Reads the same layout but loads only the map objects from groups 2 and 3, then loads the
		// first battle character's sprite.
		Util.Memset(nObjIndex, 0);
		Util.Memset(nLayerCount, 0);

		for (int i = 0; i < 6; ++i)
		{
			nLayerCount[i] = ByteUtil.ToShort(pData, nSkip);
		}

		cMapObject.TileObject_Load(pData, nSkip, nLayerCount[0] + nLayerCount[1]);
		for (int i = 0, nTotalCount = nLayerCount[2] + nLayerCount[3]; i < nTotalCount; ++i)
		{
			int nTypeCategory = ByteUtil.ToInt(pData, nSkip);
			int category = Util.GetCategory(nTypeCategory);

			if (category == ObjectCategory.OBJECT)
			{
				cMapObject.MapObject_Load(nTypeCategory, nObjIndex, pData, nSkip);
			}
		}

		cMapObject.m_nFrontObjCount = nLayerCount[4];
		cMapObject.FrontObject_LoadInit();

		for (int i = 0; i < nLayerCount[4]; ++i)
		{
			cMapObject.FrontObject_Load(i, pData, nSkip);
		}

		cBattleChar.Battle_SpriteLoad(cBattleChar.m_pBattle[0]);
	}
	
	public void PetBattleMap_LoadObject(byte[] pData, int[] nSkip)
	{
		// Works like BattleMap_LoadObject, then also loads the battle pets.
		Util.Memset(nObjIndex, 0);
		Util.Memset(nLayerCount, 0);

		for (int i = 0; i < 6; ++i)
		{
			nLayerCount[i] = ByteUtil.ToShort(pData, nSkip);
		}

		cMapObject.TileObject_Load(pData, nSkip, nLayerCount[0] + nLayerCount[1]);
		for (int i = 0, nTotalCount = nLayerCount[2] + nLayerCount[3]; i < nTotalCount; ++i)
		{
			int nTypeCategory = ByteUtil.ToInt(pData, nSkip);
			int category = Util.GetCategory(nTypeCategory);

			if (category == ObjectCategory.OBJECT)
			{
				cMapObject.MapObject_Load(nTypeCategory, nObjIndex, pData, nSkip);
			}
		}

		cMapObject.m_nFrontObjCount = nLayerCount[4];
		cMapObject.FrontObject_LoadInit();

		for (int i = 0; i < nLayerCount[4]; ++i)
		{
			cMapObject.FrontObject_Load(i, pData, nSkip);
		}

		cBattleChar.Battle_SpriteLoad(cBattleChar.m_pBattle[0]);
		cPetBattle.Pet_Load();
	}

	public void InfiniteMap_LoadMonster()
	{
		// Spawns the current floor's monsters from table 21, where fields 2 to 7 are three pairs
		// of code and count and field 8 is the boss. Pages 0 and 1 spawn the three groups, with
		// group i alternating between ptInfinite[2i] and ptInfinite[2i+1]. Later pages spawn only
		// the boss, at ptInfinite[6] with index 30.
		int nFloor = cInfiniteManager.prCurrentFloor.GetValue();
		int[] nMon = DataUtil.GetInfoArray(21, 0, nFloor, 2, 6);
		int nBossMon = DataUtil.GetInfo(21, 0, nFloor, 8);

		Util.Memset(nMonIndex, 0);
		cMonster.m_nMonCount = 0;

		if (cInfiniteManager.CurrentPage < 2)
		{
			for (int i = 0; i < 3; ++i)
			{
				int nMonCode = nMon[i * 2];
				int monSize = nMon[i * 2 + 1];
				
				// The index passed to the loader steps by 4 for groups of 8 and by 8 otherwise;
				// for example, the fourth monster (j 3) of a group of 8 gets 42 and point 2i+1.
				if (monSize == 8)
				{
					for (int j = 0; j < monSize; ++j)
					{
						int nIndex = j * 4 + 30;
						CPoint pPos = ptInfinite[(i << 1) + (j % 2)];

						cMonster.InfiniteMonster_Load(nMonCode, nMonIndex, nIndex, pPos);
					}
				}
				else 
				{
					for (int j = 0; j < monSize; ++j)
					{
						int nIndex = j * 8 + 30;
						CPoint pPos = ptInfinite[(i << 1) + (j % 2)];

						cMonster.InfiniteMonster_Load(nMonCode, nMonIndex, nIndex, pPos);
					}
				}
			}
		}
		else 
		{
			CPoint pPos = ptInfinite[6];
			
			cMonster.InfiniteMonster_Load(nBossMon, nMonIndex, 30, pPos);
		}
	}

	/* info & status */
	public void ObjectSort_Init(CSortObj pSort)
	{
		// Empties a sort slot. Its point is moved to (-10000,-10000), so an unused slot sorts
		// ahead of on-map objects.
		pSort.nType = 0;
		pSort.nTarget = 0;
		pSort.nIndex = 0;
		Util.SetPoint(pSort.ptObj, -10000, -10000);
	}	

	public void Set_ObjectSort_Info(CSortObj pSort, int nType, int nTarget, int nIndex)
	{
		// This overload keeps the slot's current point.
		pSort.nType = nType;
		pSort.nTarget = nTarget;
		pSort.nIndex = nIndex;
	}

	public void Set_ObjectSort_Info(CSortObj pSort, int nType, int nTarget, int nIndex, CPoint ptObj)
	{
		// Stores the point by reference, so the slot follows the object's later moves.
		pSort.nType = nType;
		pSort.nTarget = nTarget;
		pSort.nIndex = nIndex;
		pSort.ptObj = ptObj;
	}

	public void Set_ObjectSort_Info(int nType, int nTarget, int nIndex, CPoint ptObj)
	{
		// Updates every slot with the same type, target and index to use ptObj.
		for (int i = 0; i < 423; ++i)
		{
			CSortObj pSort = m_pSort[i];

			if (pSort.nType == nType && pSort.nTarget == nTarget && pSort.nIndex == nIndex)
			{
				Set_ObjectSort_Info(pSort, nType, nTarget, nIndex, ptObj);	
			}
		}
	}

	/* map dark */
	public void Set_MapDark(int nDark)
	{
		m_nMapDark = nDark;
	}

	/* angry light */
	public void SetAngryLight(int nKind, int nAlpha)
	{
		m_nAngryLightKind = nKind;
		m_nAngryLightAlpha = nAlpha;
	}

	public void AngryLight_Proc()
	{
		// Only kind 2 fades: the alpha falls by 10 per frame, and the light is cleared once the
		// alpha reaches 0. For example, alpha 35 gives 25, 15 and 5, and the fourth frame clears
		// it.
		if (m_nAngryLightKind != 2)
		{
			return;
		}
		m_nAngryLightAlpha -= 10;
		if (m_nAngryLightAlpha <= 0)
		{
			SetAngryLight(0, 0);
		}
	}
	
	/* shake */
	public void SetMapShake_Init(CShakeMap pShake)
	{
		pShake.nStrength = 0;
		pShake.nFrame = 0;
		pShake.nContinue = 0;
		Util.SetPoint(pShake.ptShake, 0, 0);
	}

	public void SetMapShake(int nStrengh, int nContiune)
	{
		// Accepts only a shake that is stronger than the running one. With nothing running, the
		// shake starts at once; otherwise it replaces any waiting shake in m_pReserveShake.
		if (nStrengh <= m_pShake.nStrength)
		{
			return;
		}

		if (m_pShake.nStrength == 0)
		{
			m_pShake.nFrame = 0;
			m_pShake.nContinue = nContiune;
			m_pShake.nStrength = nStrengh;
		}
		else 
		{
			m_pReserveShake.nFrame = 0;
			m_pReserveShake.nContinue = nContiune;
			m_pReserveShake.nStrength = nStrengh;
		}
	}

	public void MapShake_Proc()
	{		
		// Writes this frame's offset from the pattern tables, indexed by nFrame / 3, and counts
		// nContinue down. After the 24th frame the pattern repeats while nContinue is 0 or more;
		// once it is negative, the shake ends and any waiting shake starts. For example,
		// SetMapShake(12, 23) leaves nContinue at -1 after 24 frames, so it plays once.
		if (m_pShake.nStrength == 0)
		{
			return;
		}

		m_pShake.ptShake.x = nShakeMoveX[m_pShake.nFrame / 3] * nShakeMoveValue[m_pShake.nFrame / 3];
		m_pShake.ptShake.y = nShakeMoveY[m_pShake.nFrame / 3] * nShakeMoveValue[m_pShake.nFrame / 3];
		m_pShake.nFrame++;
		m_pShake.nContinue--;
		if (m_pShake.nFrame > nShakeMoveValue.Length * 3 - 1)
		{
			if (m_pShake.nContinue < 0)
			{
				if (m_pReserveShake.nStrength > 0)
				{
					// Clearing the current shake first sets its strength to 0, so SetMapShake
					// starts the reserved shake immediately.
					SetMapShake_Init(m_pShake);
					SetMapShake(m_pReserveShake.nStrength, m_pReserveShake.nContinue);
					SetMapShake_Init(m_pReserveShake);
				}
				else 
				{
					SetMapShake_Init(m_pShake);
				}				
			}
			else 
			{
				m_pShake.nFrame = 0;
			}			
		}
	}

	public void Set_MapZoom_Init()
	{

	}

	public void Set_MapZoom()
	{

	}

	public void Set_MapZoomState(int nState)
	{
		// A new zoom starts only when none is running.
		if (m_nMapZoomState != 0)
		{
			return;
		}
		m_nMapZoomState = nState;
		m_nMapZoomFrame = 0;
	}

	public void MapZoom_Proc()
	{
		// Zooms in by 10 per frame to 130, holds for six frames, then zooms out by 10 per frame
		// back to 100. That makes three frames up, six held and three down.
		if (m_nMapZoomState == 1)
		{
			m_nMapZoom += 10;
			if (m_nMapZoom >= 130)
			{
				m_nMapZoom = 130;
				m_nMapZoomState = 2;
				m_nMapZoomFrame = 0;
			}
		}
		else if (m_nMapZoomState == 2)
		{
			if ((++m_nMapZoomFrame) > 5)
			{
				m_nMapZoomFrame = 0;
				m_nMapZoomState = 3;
			}
		}
		else if (m_nMapZoomState == 3)
		{
			m_nMapZoom -= 10;
			if (m_nMapZoom <= 100)
			{
				m_nMapZoom = 100;
				m_nMapZoomState = 0;
			}
		}
	}

	/* scroll */
	public void Map_Scroll()
	{
		// Computes the top-left corner of the visible 1100 by 660 area as the centre minus half
		// the size plus the shake offset, clamped to the map. The zoom then pulls the corner
		// towards the centre, and the corner is clamped again.
		Map_ScrollMaxSize(m_pMapInfo.nWidth, m_pMapInfo.nHeight);
		
		ptScreenStart.x = ptScreenCenter.x - 550 + m_pShake.ptShake.x;
		ptScreenStart.y = ptScreenCenter.y - 330 + m_pShake.ptShake.y;

		if (ptScreenStart.x < 0)
		{
			ptScreenStart.x = 0;
		}
		else if (ptScreenStart.x > ptScreenMax.x)
		{
			ptScreenStart.x = ptScreenMax.x;
		}
		
		if (ptScreenStart.y < 0)
		{
			ptScreenStart.y = 0;
		}
		else if (ptScreenStart.y > ptScreenMax.y)
		{
			ptScreenStart.y = ptScreenMax.y;
		}
		
		Set_MapZoom();
		
		// For example, centre x 1000, start x 450 and zoom 130 give 1000 - 550*100/130 = 577.
		ptScreenStart.x = ptScreenCenter.x - (ptScreenCenter.x - ptScreenStart.x) * 100 / m_nMapZoom;
		ptScreenStart.y = ptScreenCenter.y - (ptScreenCenter.y - ptScreenStart.y) * 100 / m_nMapZoom;

		if (ptScreenStart.x < 0)
		{
			ptScreenStart.x = 0;
		}
		else if (ptScreenStart.x > ptScreenMax.x)
		{
			ptScreenStart.x = ptScreenMax.x;
		}
		
		if (ptScreenStart.y < 0)
		{
			ptScreenStart.y = 0;
		}
		else if (ptScreenStart.y > ptScreenMax.y)
		{
			ptScreenStart.y = ptScreenMax.y;
		}
	}

	public void Map_ScrollMaxSize(int nWidth, int nHeight)
	{
		// Largest top-left corner, equal to the map size minus the view; for example, a 2000 by
		// 1200 map gives (900, 540).
		ptScreenMax.x = nWidth - 1100;
		ptScreenMax.y = nHeight - 660;
	}

	public void Map_ScrollTarget(CPoint pt)
	{
		// Stores the point itself, not a copy, so the camera follows that point's later changes.
		ptScreenCenter = pt;
	}

	/* skill target */
	public int GetAttackTeamKind(int nAttacker, int nAttackerIndex)
	{
		// Returns the team of an attacker. The hero and attacker kind 3 use the hero's team, a
		// summon (kind 4) uses its owner's team, and monsters and battle characters use their own.
		// Unknown kinds give 0.
		int nTeamKind = 0;

		if (nAttacker == Define.ATTACKER_HERO || nAttacker == 3)
		{
			nTeamKind = pHero.nTeamKind;
		}
		else if (nAttacker == 4)
		{
			CSummonObj pSummon = cCharSummon.m_pSummon[nAttackerIndex];
			if (pSummon.nOwnerType == Define.ATTACKER_HERO)
			{
				nTeamKind = pHero.nTeamKind;
			}
			else 
			{
				nTeamKind = cBattleChar.m_pBattle[pSummon.nOwnerIndex].pCharInfo.nTeamKind;
			}
		}
		else if (nAttacker == Define.ATTACKER_MONSTER)
		{
			CMonObj pMon = cMonster.m_pMon[nAttackerIndex];
			nTeamKind = pMon.nTeamKind;
		}
		else if (nAttacker == Define.ATTACKER_BATTLECHAR)
		{
			CBattleObj pChar = cBattleChar.m_pBattle[nAttackerIndex];
			nTeamKind = pChar.pCharInfo.nTeamKind;
		}

		return nTeamKind;
	}

	public void Set_TargetList(int nAttacker, int nAttackerIndex, CAttackInfo pAttackInfo, int nTarget, int nTargetIndex, int nAngle, CActionValue pActionValue)
	{
		// Fills the shared scratch record for one hit and assigns the next TargetID. SkillManager
		// then adds the attack info and MathCalcu computes the damage. The record is cleared as
		// soon as Setting_Damage returns, so nothing later in the frame can read it.
		m_pTargetInfo.nAttacker = nAttacker;
		m_pTargetInfo.nAttackerIndex = nAttackerIndex;
		m_pTargetInfo.nTarget = nTarget;
		m_pTargetInfo.nTargetIndex = nTargetIndex;
		m_pTargetInfo.nAngle = nAngle;
		m_pTargetInfo.nTargetID = TargetID++;

		cSkillManager.SetTargetAttackInfo(m_pTargetInfo, pAttackInfo);
		Util.SetActionValue(m_pTargetInfo.pActionValue, pActionValue);
		cMath.Setting_Damage(m_pTargetInfo);
		Set_Target_Reset(m_pTargetInfo);
	}

	public void Set_TargetList(int nAttacker, int nAttackerIndex, CAttackInfo pAttackInfo, CSkillDamage pDamage, int nTarget, int nTargetIndex, int nAngle)
	{
		// Same as the other overload, but the action values are taken from the damage entry.
		m_pTargetInfo.nAttacker = nAttacker;
		m_pTargetInfo.nAttackerIndex = nAttackerIndex;
		m_pTargetInfo.nTarget = nTarget;
		m_pTargetInfo.nTargetIndex = nTargetIndex;
		m_pTargetInfo.nAngle = nAngle;
		m_pTargetInfo.nTargetID = TargetID++;

		cSkillManager.SetTargetAttackInfo(m_pTargetInfo, pAttackInfo);
		Util.SetActionValue(m_pTargetInfo.pActionValue, pDamage.pActionValue);
		cMath.Setting_Damage(m_pTargetInfo);
		Set_Target_Reset(m_pTargetInfo);
	}

	public void Set_Target_Reset(CTargetInfo pTarget)
	{
		pTarget.nAttacker = 0;
		pTarget.nAttackerIndex = -1;
		pTarget.nTarget = 0;
		pTarget.nTargetIndex = -1;
		pTarget.nAngle = 0;
		pTarget.nTargetID = 0;
		pTarget.nKind = 0;
		pTarget.nDamage = 0;
		pTarget.nDmgPer = 0;
		pTarget.nDmgType = -1;
		Util.AttackInfo_Init(pTarget.pAttackInfo);
	}

	/* effect */
	public void Set_Effect_Reset(CEffect pEffect)
	{
		// Frees an effect slot; the pool treats bEffect false as free.
		pEffect.pSpr = null;
		pEffect.nCode = 0;
		pEffect.nIndex = -1;
		pEffect.nLayer = 0;
		Util.SetPoint(pEffect.ptPos, 0, 0);
		Util.SetPoint(pEffect.ptMove, 0, 0);
		pEffect.nAniNo = 0;
		pEffect.nAniCnt = 0;
		Util.SetFrameInfo(pEffect.pFrameInfo, -1);
		pEffect.bEffect = false;
		pEffect.nRepeat = CDefinePack.animDefine.RALPHAANI_0;
		pEffect.nStopFrame = -1;
	}

	public void Set_SkillTarget_Reset(CSkillTarget pSkillTarget)
	{
		// Frees a skill slot (nAttacker 0) and clears its 20 damage entries and 30 effects. The
		// effects' position objects are zeroed in place rather than replaced, so the sort slots
		// from SkillEffect_SortInit stay attached to them.
		pSkillTarget.nAttacker = 0;
		pSkillTarget.nAttackerIndex = -1;
		pSkillTarget.nAniCnt = 0;
		pSkillTarget.nCurFrame = -1;
		Util.SetPoint(pSkillTarget.ptPos, 0, 0);
		Util.SetPoint(pSkillTarget.ptMove, 0, 0);
		pSkillTarget.nSkillType = 0;
		Util.AttackInfo_Init(pSkillTarget.pAttackInfo);
		for (int i = 0; i < 20; ++i)
		{
			Set_SkillDamage_Reset(pSkillTarget.pDamage[i]);
		}
		pSkillTarget.nHoldStart = -1;
		pSkillTarget.nHoldEnd = -1;
		pSkillTarget.nFlyStart = -1;
		pSkillTarget.nFlyEnd = -1;
		pSkillTarget.nPullStart = -1;
		pSkillTarget.nPullEnd = -1;
		for (int i = 0; i < 30; ++i)
		{
			pSkillTarget.pEffect[i].nLayer = 0;
			pSkillTarget.pEffect[i].nZoom = 100;
			pSkillTarget.pEffect[i].nAniNo = 0;
			pSkillTarget.pEffect[i].nTime = 0;
			pSkillTarget.pEffect[i].ptPos.x = 0;
			pSkillTarget.pEffect[i].ptPos.y = 0;
			Util.SetFrameInfo(pSkillTarget.pEffect[i].pFrameInfo, -1);
			pSkillTarget.pEffect[i].nRepeat = CDefinePack.animDefine.RALPHAANI_0;
		}
	}

	public void Set_SkillDamage_Reset(CSkillDamage pDamage)
	{
		pDamage.nDmgShake = 0;
		pDamage.nDmgFrame = 0;
		pDamage.nDmgStartAngle = 0;
		pDamage.nDmgEndAngle = 0;
		pDamage.nDmgRangeW = 0;
		pDamage.nDmgRangeH = 0;
		Util.SetPoint(pDamage.ptDmg, 0, 0);
		Util.AttackInfo_Init(pDamage.pAttackInfo);
		Util.ActionValue_Init(pDamage.pActionValue);
	}

	/* effect */
	public void Effect_Proc()
	{
		// Moves each active effect by ptMove and frees a non-repeating effect once its frame
		// counter has passed the last frame; for example, an 8-frame animation is freed when
		// nAniFrame exceeds 7.
		for (int i = 0; i < 150; ++i)
		{
			CEffect pEffect = m_pEffect[i];

			if (!pEffect.bEffect)
			{
				continue;
			}

			pEffect.ptPos.x += pEffect.ptMove.x;
			pEffect.ptPos.y += pEffect.ptMove.y;

			if (pEffect.nRepeat == CDefinePack.animDefine.RALPHAANI_0 && pEffect.pFrameInfo.nAniFrame > pEffect.nAniCnt - 1)
			{
				Set_Effect_Reset(pEffect);
			}
		}
	}

	public void Set_Effect(CSprite pSpr, int nLayer, int nAniNo, CPoint pt)
	{
		// Claims the first free one of the 150 effect slots for a one-shot effect at pt. The
		// request is dropped when the sprite lacks animation nAniNo or when every slot is busy.
		if (pSpr.nAni < nAniNo + 1)
		{
			return;
		}

		int nFrame = pSpr.pSprAni[nAniNo].nCnt;

		for (int i = 0; i < 150; ++i)
		{
			CEffect pEffect = m_pEffect[i];

			if (pEffect.bEffect)
			{
				continue;
			}

			pEffect.pSpr = pSpr;
			pEffect.nCode = 0;
			pEffect.nIndex = -1;
			pEffect.nLayer = nLayer;
			pEffect.nAniNo = nAniNo;
			pEffect.nAniCnt = nFrame;
			Util.FrameInfo_Init(pEffect.pFrameInfo);
			Util.SetPoint(pEffect.ptPos, pt.x, pt.y);
			Util.SetPoint(pEffect.ptMove, 0, 0);
			pEffect.nRepeat = CDefinePack.animDefine.RALPHAANI_0;
			pEffect.nStopFrame = -1;
			pEffect.bEffect = true;

			break;
		}
	}

	public void Set_Effect(CSprite pSpr, int nLayer, int nAniNo, CPoint pt, int nRepeat, int nMoveX, int nMoveY)
	{
		// Same as the overload above, but with a repeat mode and a per-frame movement.
		if (pSpr.nAni < nAniNo + 1)
		{
			return;
		}

		int nFrame = pSpr.pSprAni[nAniNo].nCnt;

		for (int i = 0; i < 150; ++i)
		{
			CEffect pEffect = m_pEffect[i];

			if (pEffect.bEffect)
			{
				continue;
			}

			pEffect.pSpr = pSpr;
			pEffect.nCode = 0;
			pEffect.nIndex = -1;
			pEffect.nLayer = nLayer;
			pEffect.nAniNo = nAniNo;
			pEffect.nAniCnt = nFrame;
			Util.FrameInfo_Init(pEffect.pFrameInfo);
			Util.SetPoint(pEffect.ptPos, pt.x, pt.y);
			Util.SetPoint(pEffect.ptMove, nMoveX, nMoveY);
			pEffect.nRepeat = nRepeat;
			pEffect.nStopFrame = -1;
			pEffect.bEffect = true;

			break;
		}
	}

	public void Set_ScriptEffect(CSprite pSpr, int nCode, int nIndex, int nLayer, int nAniNo, CPoint pt, int nRepeat, int nStopFrame)
	{
		// Handles effects tagged with nCode and nIndex. The loop stops at the first slot that is
		// either busy with the same tag, in which case it restarts with the new settings but keeps
		// its sprite, or free, in which case it is claimed. Unlike Set_Effect, it also returns
		// when pSpr is null.
		if (pSpr == null || pSpr.nAni < nAniNo + 1)
		{
			return;
		}

		int nFrame = pSpr.pSprAni[nAniNo].nCnt;

		for (int i = 0; i < 150; ++i)
		{
			CEffect pEffect = m_pEffect[i];

			if (pEffect.bEffect)
			{
				if (pEffect.nCode != nCode || pEffect.nIndex != nIndex)
				{
					continue;
				}

				pEffect.nLayer = nLayer;
				pEffect.nAniNo = nAniNo;
				pEffect.nAniCnt = nFrame;
				Util.FrameInfo_Init(pEffect.pFrameInfo);
				Util.SetPoint(pEffect.ptPos, pt.x, pt.y);
				Util.SetPoint(pEffect.ptMove, 0, 0);
				pEffect.nRepeat = nRepeat;
				pEffect.nStopFrame = nStopFrame;
			}
			else 
			{		
				pEffect.pSpr = pSpr;
				pEffect.nCode = nCode;
				pEffect.nIndex = nIndex;
				pEffect.nLayer = nLayer;
				pEffect.nAniNo = nAniNo;
				pEffect.nAniCnt = nFrame;
				Util.FrameInfo_Init(pEffect.pFrameInfo);
				Util.SetPoint(pEffect.ptPos, pt.x, pt.y);
				Util.SetPoint(pEffect.ptMove, 0, 0);
				pEffect.nRepeat = nRepeat;
				pEffect.nStopFrame = nStopFrame;
				pEffect.bEffect = true;
			}

			break;
		}
	}

	/* damage info */
	public void Set_SkillTarget(int nAttacker, int nAttackerIndex, CAttackInfo pAttackInfo, CSprite pSpr, CPoint pt)
	{
		// Claims the first free one of the five skill slots and hands it to the hero or the battle
		// character, which fill in the damage frames and effects; other attackers get only the
		// basic fields. The request is dropped when all five slots are busy.
		for (int i = 0; i < 5; ++i)
		{
			CSkillTarget pSkillTarget = m_pSkillTarget[i];

			if (pSkillTarget.nAttacker != 0)
			{
				continue;
			}
			pSkillTarget.pSpr = pSpr;
			pSkillTarget.nAttacker = nAttacker;
			pSkillTarget.nAttackerIndex = nAttackerIndex;
			Util.SetPoint(pSkillTarget.ptPos, pt.x, pt.y);
			pSkillTarget.nCurFrame = -1;
			Util.SetAttackInfo(pSkillTarget.pAttackInfo, pAttackInfo);

			if (nAttacker == Define.ATTACKER_HERO)
			{
				cHero.Hero_SetSkillAttack(pSkillTarget);
			}
			else if (nAttacker == Define.ATTACKER_BATTLECHAR)
			{
				cBattleChar.Battle_SetSkillAttack(nAttackerIndex, pSkillTarget);
			}

			break;
		}
	}

	public bool SkillTarget_Check(CSkillTarget pSkillTarget, CSkillDamage pDamage, CPoint ptTarget)
	{
		// Hit test against the damage area, placed at the skill position plus ptDmg. Skill type 1
		// uses Check_Range and type 2 uses Check_ArcRange. The target is hit when the returned
		// angle lies between nDmgStartAngle and nDmgEndAngle, inclusive. Other skill types keep
		// the angle at -1, which is tested the same way.
		int nAngle = -1;
		
		Util.SetPoint(ptSkillTarget, pSkillTarget.ptPos.x + pDamage.ptDmg.x, pSkillTarget.ptPos.y + pDamage.ptDmg.y);
		if (pSkillTarget.nSkillType == 1)
		{
			nAngle = Util.Check_Range(pDamage.nDmgRangeW, ptSkillTarget, ptTarget, pDamage.nDmgStartAngle);
		}
		else if (pSkillTarget.nSkillType == 2)
		{
			nAngle = Util.Check_ArcRange(pDamage.nDmgRangeW, pDamage.nDmgRangeH, 180, ptSkillTarget, ptTarget);
		}
		
		return !(nAngle < pDamage.nDmgStartAngle || nAngle > pDamage.nDmgEndAngle);
	}

	public bool MonSkillTarget_Check(CSkillTarget pSkillTarget, CSkillDamage pDamage, CPoint ptTarget)
	{
		// Monster version of the hit test: it always uses the arc test, centred on the skill
		// position with no damage offset.
		int nAngle = Util.Check_ArcRange(pDamage.nDmgRangeW, pDamage.nDmgRangeH, 180, pSkillTarget.ptPos, ptTarget);
		return !(nAngle < pDamage.nDmgStartAngle || nAngle > pDamage.nDmgEndAngle);
	}

	public void SkillTarget_Proc()
	{
		// Runs each frame for every busy skill slot. It advances nCurFrame and frees the slot when
		// the frame reaches nAniCnt; when a damage entry is due on this frame, it hit tests the
		// opposing side. For example, nAniCnt 10 runs frames 0 to 9, and the slot is freed when
		// nCurFrame becomes 10.
		int nMonCount = cMonster.m_nMonCount;
		int type = DataUtil.GetInfo(8, 0, m_nCurMap, DataOffset.MAP_TYPE);

		for (int i = 0; i < 5; ++i)
		{
			CSkillTarget pSkillTarget = m_pSkillTarget[i];
			CAttackInfo pAttackInfo = pSkillTarget.pAttackInfo;
			int skill = DataUtil.GetInfo(pAttackInfo.nSkillNo, 4);
			int nAttacker = pSkillTarget.nAttacker;
			int nAttackerIndex = pSkillTarget.nAttackerIndex;

			if (nAttacker == 0)
			{
				continue;
			}

			++pSkillTarget.nCurFrame;
			if (pSkillTarget.nAniCnt < pSkillTarget.nCurFrame + 1)
			{
				Set_SkillTarget_Reset(pSkillTarget);
				continue;
			}

			int nDamageSector = Skill_DamageFrame_Check(pSkillTarget);
			if (nDamageSector < 0)
			{
				continue;
			}

			CSkillDamage pDamage = pSkillTarget.pDamage[nDamageSector];
			// Monster skills hit the hero, if the hero is alive, and each battle character slot.
			if (nAttacker == Define.ATTACKER_MONSTER)
			{
				CMonObj pMon = cMonster.m_pMon[nAttackerIndex];
				if (!pHero.bLive || pHero.nAction == Define.ACTION_DIE)
				{
					continue;
				}
				
				if (MonSkillTarget_Check(pSkillTarget, pDamage, pHero.ptHero))
				{
					int nAngle = Util.Get_CalcuAngle(pMon.ptMon, pHero.ptHero, pMon.nAngle);
					Set_TargetList(nAttacker, nAttackerIndex, pSkillTarget.pAttackInfo, pDamage, Define.ATTACKER_HERO, 0, nAngle);
				}
				for (int j = 0; j < BattleChar.MAX_BATTLECHAR_COUNT; ++j)
				{
					CBattleObj pChar = cBattleChar.m_pBattle[j];
					if (MonSkillTarget_Check(pSkillTarget, pDamage, pChar.ptBattle))
					{
						int nAngle = Util.Get_CalcuAngle(pMon.ptMon, pChar.ptBattle, pMon.nAngle);
						Set_TargetList(nAttacker, nAttackerIndex, pSkillTarget.pAttackInfo, pDamage, Define.ATTACKER_BATTLECHAR, j, nAngle);
					}
				}
			}
			else if (nAttacker == Define.ATTACKER_BATTLECHAR)
			{
				// Battle characters and the hero deal damage only when field 4 of the skill equals
				// RALPHAANI_0. On map type 7 they hit each other; elsewhere they hit living
				// monsters among the first m_nMonCount slots.
				if (skill == CDefinePack.animDefine.RALPHAANI_0)
				{
					CBattleObj pAttknew = cBattleChar.m_pBattle[nAttackerIndex];
					if (type == 7)
					{
						if (!pHero.bLive || pHero.nAction == Define.ACTION_DIE)
						{
							continue;
						}

						if (SkillTarget_Check(pSkillTarget, pDamage, pHero.ptHero))
						{
							int nAngle = Util.Get_CalcuAngle(pAttknew.ptBattle, pHero.ptHero, pAttknew.nAngle);
							Set_TargetList(nAttacker, nAttackerIndex, pSkillTarget.pAttackInfo, pDamage, Define.ATTACKER_HERO, 0, nAngle);
						}
					}
					else 
					{
						for (int j = 0; j < nMonCount; ++j)
						{
							CMonObj pMon = cMonster.m_pMon[j];
							if (!pMon.bLive || pMon.nAction == Define.ACTION_DIE)
							{
								continue;
							}

							if (SkillTarget_Check(pSkillTarget, pDamage, pMon.ptMon))
							{
								int nAngle = Util.Get_CalcuAngle(pAttknew.ptBattle, pMon.ptMon, pAttknew.nAngle);
								Set_TargetList(nAttacker, nAttackerIndex, pSkillTarget.pAttackInfo, pDamage, Define.ATTACKER_MONSTER, j, nAngle);
							}
						}
					}
				}
			}
			else if (nAttacker == Define.ATTACKER_HERO && skill == CDefinePack.animDefine.RALPHAANI_0)
			{
				// Damage entries flagged with nDmgShake 1 shake the map with strength 12 for one
				// pattern cycle.
				if (pDamage.nDmgShake == 1)
				{
					SetMapShake(12, 23);
				}
				if (type == 7)
				{
					for (int j = 0; j < BattleChar.MAX_BATTLECHAR_COUNT; ++j)
					{
						CBattleObj pChar = cBattleChar.m_pBattle[j];
						if (!pChar.bLive || pChar.nAction == Define.ACTION_DIE)
						{
							continue;
						}

						if (SkillTarget_Check(pSkillTarget, pDamage, pChar.ptBattle))
						{
							int nAngle = Util.Get_CalcuAngle(pHero.ptHero, pChar.ptBattle, pHero.nAngle);
							Set_TargetList(nAttacker, nAttackerIndex, pSkillTarget.pAttackInfo, pDamage, Define.ATTACKER_BATTLECHAR, j, nAngle);
						}
					}
				}
				else 
				{
					for (int j = 0; j < nMonCount; ++j)
					{
						CMonObj pMon = cMonster.m_pMon[j];
						if (!pMon.bLive || pMon.nAction == Define.ACTION_DIE)
						{
							continue;
						}

						if (SkillTarget_Check(pSkillTarget, pDamage, pMon.ptMon))
						{
							int nAngle = Util.Get_CalcuAngle(pHero.ptHero, pMon.ptMon, pHero.nAngle);
							Set_TargetList(nAttacker, nAttackerIndex, pSkillTarget.pAttackInfo, pDamage, Define.ATTACKER_MONSTER, j, nAngle);
						}
					}
				}
			}
		}
	}

	public int Skill_DamageFrame_Check(CSkillTarget pSkillTarget)
	{
		// Returns the index of the first of the 20 damage entries due on the current frame, or -1.
		// An entry with nDmgFrame 0 is treated as unused, so frame 0 never deals damage.
		for (int i = 0; i < 20; ++i)
		{
			CSkillDamage pDamage = pSkillTarget.pDamage[i];

			if (pDamage.nDmgFrame != 0 && pDamage.nDmgFrame == pSkillTarget.nCurFrame)
			{
				return i;
			}			
		}

		return -1;
	}

	public void CoolTime_Proc()
	{
		// Counts every item and skill cooldown down by one per frame, stopping at 0. Each skill
		// whose cooldown is already 0 hides the hotkey gauge object.
		int nCount = DataUtil.GetCount(4, 0);
		for (int i = 0; i < nCount; ++i)
		{
			if (--cItemManager.m_nItemCoolTime[i] < 0)
			{
				cItemManager.m_nItemCoolTime[i] = 0;
			}
		}
		nCount = DataUtil.GetCount(12, 0);
		for (int i = 0; i < nCount; ++i)
		{
			int nCoolTime = cSkillManager.prSkillCoolTime[i].GetValue();
			if ((nCoolTime -= 1) < 0)
			{
				nCoolTime = 0;
				HotkeyButton pButton = HotkeyButton.Instance;
				if (pButton == null)
				{
					return;
				}
				pButton.ObjCoolTimeGauge.gameObject.SetActive(false);
			}
			cSkillManager.prSkillCoolTime[i].SetValue(nCoolTime);
		}
		
		cHotkeyManager.HotkeyCoolTime_Proc();
	}

	public void SetMapState(int nState)
	{
		nMapState = nState;
	}

	public int GetMapState()
	{
		return nMapState;
	}

	public void SetMapZoom(int nZoom)
	{
		nMapZoom = nZoom;
	}

	public int GetMapZoom()
	{
		return nMapZoom;
	}

	/* proc */
	public void NormalMap_Proc()
	{
		// Frame update for ordinary maps. Map_Change runs before the pause check, so a pending map
		// move is still loaded while the display is paused; everything else is skipped. The raid
		// variants of the monster and battle character updates run while a real-time session is
		// active, and town users are updated only on networked town maps.
		Map_Change();

		if (GameGlobal.m_bDisplayPause)
		{
			return;
		}

		int nTown = DataUtil.GetInfo(8, 0, m_nCurMap, DataOffset.MAP_NETTOWN);
		CoolTime_Proc();

		cMerce.Merce_CoolTime_Proc();

		if (nTown > 0)
		{
			cTownUser.Object_Proc();
		}
		cHero.Object_Proc();
		cMerce.Object_Proc();
		cNpc.Object_Proc();
		cPet.Object_Proc();

		if (Singleton<RealTimeNetwork>.Instance.MapEntrance > 0)
		{
			cMonster.RaidObject_Proc();
			cBattleChar.RaidObject_Proc();
		}
		else
		{
			cMonster.Object_Proc();
			cBattleChar.Object_Proc();	
		}

		cMapObject.Object_Proc();
		cCharSummon.Object_Proc();
		cDropItem.DropItem_Proc();
		cSuckEffect.SuckEffect_Proc();
		SkillTarget_Proc();
		cDistance.Distance_Proc();
		cAppoint.Appoint_Proc();

		Effect_Proc();
		cLoadEffect.LoadEffect_Proc();
		cParticle.Particle_Proc();
		MapZoom_Proc();
		MapShake_Proc();
		cComboManager.Combo_Proc();
		cWeather.Weather_Proc();
		AngryLight_Proc();
		DungeonManager.Instance.TimeDungeon_Proc();
		PetIslandMap_Proc();
	}

	public void PetIslandMap_Proc()
	{
		// On pet island maps, counts m_nPetIslandFrame down. When it reaches 0, two monsters spawn
		// at opposite points, index and index+2 modulo 4, and the countdown restarts from field 45
		// of that monster's data. Because the countdown is 0 after a load, the first pair appears
		// on the first frame; for example, index 1 uses points 1 and 3.
		int nCurMap = pSlotInfo.nCurMap;
		int nMapCode = Util.GetCode(8, 0, nCurMap);
		int type = DataUtil.GetInfo(nMapCode, DataOffset.MAP_TYPE);
		
		if (type != Define.MAP_TYPE_PET_ISLAND)
		{
			return;
		}

		if (--m_nPetIslandFrame > 0)
		{
			return;
		}

		int[] nPetIslandMonInfo = DataUtil.GetInfoArray(nMapCode, 10, 3);
		int nfrontMon = DataUtil.GetInfo(nPetIslandMonInfo[0], 45);
		
		cMonster.PetIslandMonster_Load(nPetIslandMonInfo[0], ptPetIsland[m_nPetIslandIndex % 4]);
		cMonster.PetIslandMonster_Load(nPetIslandMonInfo[0], ptPetIsland[(m_nPetIslandIndex + 2) % 4]);
		++m_nPetIslandIndex;
		m_nPetIslandFrame = nfrontMon;
	}

	public void GuildMap_Proc()
	{
		// Reduced frame update for guild maps that runs only heroes, town users, NPCs, pets,
		// objects and particles.
		Map_Change();

		if (GameGlobal.m_bDisplayPause)
		{
			return;
		}

		CoolTime_Proc();
		
		cMerce.Merce_CoolTime_Proc();
		cHero.Object_Proc();
		cTownUser.Object_Proc();
		cNpc.Object_Proc();
		cPet.Object_Proc();
		cMapObject.Object_Proc();
		cParticle.Particle_Proc();
	}
	
	public void BattleMap_Proc()
	{
		// Frame update for battle maps, using the battle variants of the distance and appoint
		// updates. It runs no monsters, NPCs or drops.
		Map_Change();

		if (GameGlobal.m_bDisplayPause)
		{
			return;
		}

		CoolTime_Proc();
		
		cMerce.Merce_CoolTime_Proc();
		cHero.Object_Proc();
		cBattleChar.Object_Proc();
		cMapObject.Object_Proc();
		cCharSummon.Object_Proc();
		cSuckEffect.SuckEffect_Proc();
		SkillTarget_Proc();
		cDistance.BattleDistance_Proc();
		cAppoint.BattleAppoint_Proc();
		Effect_Proc();
		cParticle.Particle_Proc();
		MapZoom_Proc();
		MapShake_Proc();
		cComboManager.Combo_Proc();
		cWeather.Weather_Proc();
	}

	public void PetBattleMap_Proc()
	{
		Map_Change();

		if (GameGlobal.m_bDisplayPause)
		{
			return;
		}

		CoolTime_Proc();

		cMerce.Merce_CoolTime_Proc();
		cPetBattle.Object_Proc();
		cAppoint.PetBattleAppoint_Proc();		
		Effect_Proc();
		cParticle.Particle_Proc();
		cPetSkillEffect.CutSeenFrame_Proc();
		MapZoom_Proc();
		MapShake_Proc();
	}

	/* draw */	
	public void Map_SortObject(CSortObj[] pSort, int nCount)
	{
		// Sorts the first nCount slots by ascending y, so drawing them in order paints farther
		// objects first. It is an iterative quicksort that uses the first element of each range as
		// the pivot. After each partition, the larger part is pushed onto nLowPtr and nHighPtr and
		// the smaller part is handled next, which keeps the stack small.
		Util.Memset(nLowPtr, 0);
		Util.Memset(nHighPtr, 0);
		int i = 0;
		int j = nCount - 1;
		int nPtr = 0;

		while (true)
		{
			int low = i;
			int high = j + 1;
			while (true)
			{
				do
				{
					++low;
				} while (low <= j && pSort[low].ptObj.y <= pSort[i].ptObj.y);

				do
				{
					--high;
				} while (high > i && pSort[high].ptObj.y >= pSort[i].ptObj.y);

				if (high <= low)
				{
					break;
				}

				Map_SortSwap(pSort, low, high);
			}

			// Places the pivot between the two parts.
			Map_SortSwap(pSort, i, high);

			if (high - i - 1 >= j - low)
			{
				if (i + 1 < high)
				{
					nLowPtr[nPtr] = i;
					nHighPtr[nPtr] = high - 1;
					++nPtr;
				}
				if (low < j)
				{
					i = low;
					continue;
				}
			}
			else 
			{
				if (low < j)
				{
					nLowPtr[nPtr] = low;
					nHighPtr[nPtr] = j;
					++nPtr;
				}
				if (i + 1 < high)
				{
					j = high - 1;
					continue;
				}
			}

			if ((--nPtr) < 0)
			{
				break;
			}
			i = nLowPtr[nPtr];
			j = nHighPtr[nPtr];
		}

		// same
		for (int k = 0; k < nCount - 1; ++k)
		{
			// A single left-to-right pass: each neighbouring pair with equal y is swapped when the
			// first has the lower nIndex.
			if (pSort[k].ptObj.y == pSort[k + 1].ptObj.y && pSort[k].nIndex < pSort[k + 1].nIndex)
			{
				Map_SortSwap(pSort, k, k + 1);
			}
		}
	}

	public void Map_SortSwap(CSortObj[] pSort, int i, int j)
	{
		CSortObj pTemp;
		pTemp = pSort[i];
		pSort[i] = pSort[j];
		pSort[j] = pTemp;
	}

	public void PauseMap_Draw()
	{
		// Draws the current frame without running updates, with the pause flag set only for the
		// duration of the draw. Does nothing before the first map has loaded.
		if (m_nCurMap < 0)
		{
			return;
		}
		GameGlobal.m_bDisplayPause = true;
		Map_Draw();
		GameGlobal.m_bDisplayPause = false;
	}

	public void Map_Draw()
	{
		// Draws from back to front: background tiles, tile objects, the y-sorted shadows and
		// objects, front objects and the dark overlay, weather, front-layer effects and skill
		// effects, particles, damage numbers, and the remaining load effect layers. The sort must
		// run before Shadow_Draw and SortObj_Draw, which walk m_pSort in order.
		Map_Scroll();
		MapTile_Draw();
		cMapObject.TileObject_Draw();
		
		Map_SortObject(m_pSort, MapConstants.MAX_NUM_SORT);
		Shadow_Draw();

		cLoadEffect.LoadEffect_Draw(1);
		
		SortObj_Draw();

		cMapObject.FrontObject_Draw();
		MapDark_Draw(0);
		cSuckEffect.SuckEffect_Draw();
		cDistance.Distance_Draw();
		cWeather.Weather_Draw(ptScreenStart);
	
		Effect_Draw(MapConstants.EFFECT_LAYER_FRONT);
		SkillEffect_Draw(MapConstants.EFFECT_LAYER_FRONT);
		cParticle.Particle_Draw(MapConstants.EFFECT_LAYER_FRONT, ptScreenStart);
		cDamage.Damage_Draw(ptScreenStart);
		cLoadEffect.LoadEffect_Draw(3);
		cLoadEffect.LoadEffect_Draw(0);
		cLoadEffect.LoadEffect_Draw(2);
		Set_MapZoom_Init();
	}

	public void MapTile_Draw()
	{
		// Draws the background image, scaled by nZoom percent and offset by the tile's ptPos, into
		// a map-sized rectangle at -ptScreenStart. Divided backgrounds continue in a second
		// texture below source row 1024.
		CTileInfo pTile = m_pMapInfo.pTile;
		UnityEngine.Texture pPrimaryTileImg = pTile.pTileImg.texture;
		UnityEngine.Texture pSubTileImg = pTile.pTileImg2.texture;
		
		if (pPrimaryTileImg == null)
		{
			return;
		}

		int dx = -ptScreenStart.x;
		int dy = -ptScreenStart.y;
		int dw = m_pMapInfo.nWidth;	
		int dh = m_pMapInfo.nHeight;

		int nPrimaryWidthTileImg = pTile.pTileImg.nWidth;
		int nPrimaryHeightTileImg = pTile.pTileImg.nHeight;
		int nSubWidthTileImg = pTile.pTileImg2.nWidth;
		int nSubHeightTileImg = pTile.pTileImg2.nHeight;

		int sx = -(pTile.ptPos.x * 100) / pTile.nZoom;
		int sy = -(pTile.ptPos.y * 100) / pTile.nZoom;
		int sw = m_pMapInfo.nWidth * 100 / pTile.nZoom;
		int sh = m_pMapInfo.nHeight * 100 / pTile.nZoom;

		// Mirroring starts the source at the right edge and gives it a negative width.
		if (pTile.nMirror == 1)
		{
			sx = nPrimaryWidthTileImg + pTile.ptPos.x *  100 / pTile.nZoom;
			sw = -(m_pMapInfo.nWidth * 100) / pTile.nZoom;
		}

		if (nSubHeightTileImg != 0)
		{
			// For example, at zoom 100 with ptPos.y -200, sy is 200, so the first texture covers
			// 824 rows of the screen. A 1280-high map then draws its last 456 rows from the second
			// texture, starting at its row 0.
			if (sy < 1024)
			{
				int dh1 = (1024 - sy) * pTile.nZoom / 100;
				if (dh1 >= m_pMapInfo.nHeight)
				{
					dh1 = m_pMapInfo.nHeight;

					int sy0 = sy;
					int sh0 = dh1 * 100 / pTile.nZoom;

					Util.SetImgRectF(tex, sx, sy0, sw, sh0, nPrimaryWidthTileImg, nPrimaryHeightTileImg);
					Util.SetRect(vert, dx, dy, dw, dh1);
					cGraphics.DrawClipImage(pPrimaryTileImg, tex, vert);
				}
				else 
				{
					int i2nd_TileH = m_pMapInfo.nHeight - dh1;
					int sy0 = sy, sy1 = 0;
					int sh0 = dh1 * 100 / pTile.nZoom, sh1 = i2nd_TileH * 100 / pTile.nZoom;

					Util.SetImgRectF(tex, sx, sy0, sw, sh0, nPrimaryWidthTileImg, nPrimaryHeightTileImg);
					Util.SetRect(vert, dx, dy, dw, dh1);
					cGraphics.DrawClipImage(pPrimaryTileImg, tex, vert);

					Util.SetImgRectF(tex, sx, sy1, sw, sh1, nSubWidthTileImg, nSubHeightTileImg);
					Util.SetRect(vert, dx, dy + dh1, dw, i2nd_TileH);
					cGraphics.DrawClipImage(pSubTileImg, tex, vert);
				}
			}
			else 
			{
				// The source starts past row 1024, so only the second texture is used, shifted up
				// by 1024.
				int i2nd_TileH = m_pMapInfo.nHeight;
				int sy1 = sy - 1024;
				int sh1 = i2nd_TileH * 100 / pTile.nZoom;

				Util.SetImgRectF(tex, sx, sy1, sw, sh1, nSubWidthTileImg, nSubHeightTileImg);
				Util.SetRect(vert, dx, dy, dw, i2nd_TileH);
				cGraphics.DrawClipImage(pSubTileImg, tex, vert);
			}
		}
		else 
		{
			Util.SetImgRectF(tex, sx, sy, sw, sh, nPrimaryWidthTileImg, nPrimaryHeightTileImg);
			Util.SetRect(vert, dx, dy, dw, dh);
			cGraphics.DrawClipImage(pPrimaryTileImg, tex, vert);
		}
	}

	public void MapDark_Draw(int nDark)
	{
		// Draws the black overlay only in the pass whose number matches m_nMapDark; a dark value
		// of 0 uses BlackImg_Draw(100), and any other matching value uses 99.
		if (m_nMapDark != nDark)
		{
			return;
		}

		if (m_nMapDark == 0)
		{
			cGraphics.BlackImg_Draw(100);
		}
		else 
		{
			cGraphics.BlackImg_Draw(99);
		}
	}

	public void AngryLight_Draw()
	{
		if (m_nAngryLightKind == 0)
		{
			return;
		}

		cGraphics.WhiteImg_Draw(m_nAngryLightAlpha);
	}

	public void Shadow_Draw()
	{
		// The pass under the objects draws the dark overlay for value 1, the angry light, drop
		// shadows, each sorted object's shadow in sort order, and the layer 2 effects. On pet
		// battle maps, pet slots draw battle pets.
		int type = DataUtil.GetInfo(8, 0, m_nCurMap, DataOffset.MAP_TYPE);

		MapDark_Draw(1);
		AngryLight_Draw();
		cDropItem.Shadow_Draw();

		for (int i = 0; i < MapConstants.MAX_NUM_SORT; ++i)
		{
			int nType = m_pSort[i].nType;
			int nIndex = m_pSort[i].nIndex;

			if (nType == Define.OBJECT_TYPE_HERO)
			{
				cHero.Shadow_Draw();
			}
			else if (nType == Define.OBJECT_TYPE_BATTLE)
			{
				cBattleChar.Shadow_Draw(nIndex);
			}
			else if (nType == Define.OBJECT_TYPE_TOWNUSER)
			{
				cTownUser.Shadow_Draw(nIndex);
			}
			else if (nType == Define.OBJECT_TYPE_TOWNPET)
			{
				cTownPet.Shadow_Draw(nIndex);
			}
			else if (nType == Define.OBJECT_TYPE_MERCE)
			{
				cMerce.Shadow_Draw(nIndex);
			}
			else if (nType == Define.OBJECT_TYPE_PET)
			{
				if (type == Define.MAP_TYPE_PETBATTLE)
				{
					cPetBattle.Shadow_Draw(nIndex);
				}
				else 
				{
					cPet.Shadow_Draw(nIndex);
				}
			}
			else if (nType == Define.OBJECT_TYPE_MONSTER)
			{
				cMonster.Shadow_Draw(nIndex);
			}
			else if (nType == Define.OBJECT_TYPE_NPC)
			{
				cNpc.Shadow_Draw(nIndex);
			}
			else if (nType == Define.OBJECT_TYPE_SUMMON)
			{
				cCharSummon.Shadow_Draw(nIndex);
			}
		}

		Effect_Draw(2);
	}

	public void SortObj_Draw()
	{
		// Draws the drops, then each sort slot's object in y order. Skill effect slots go to
		// SortSkillEffect_Draw with their skill target and effect index.
		int type = DataUtil.GetInfo(8, 0, m_nCurMap, DataOffset.MAP_TYPE);

		cDropItem.DropItem_Draw();

		for (int i = 0; i < MapConstants.MAX_NUM_SORT; ++i)
		{
			int nType = m_pSort[i].nType;
			int nTarget = m_pSort[i].nTarget;
			int nIndex = m_pSort[i].nIndex;

			if (nType == Define.OBJECT_TYPE_HERO)
			{
				cHero.Object_Draw();
			}
			else if (nType == Define.OBJECT_TYPE_BATTLE)
			{
				cBattleChar.Object_Draw(nIndex);
			}
			else if (nType == Define.OBJECT_TYPE_TOWNUSER)
			{
				cTownUser.Object_Draw(nIndex);
			}
			else if (nType == Define.OBJECT_TYPE_TOWNPET)
			{
				cTownPet.Object_Draw(nIndex);
			}
			else if (nType == Define.OBJECT_TYPE_MERCE)
			{
				cMerce.Object_Draw(nIndex);
			}
			else if (nType == Define.OBJECT_TYPE_PET)
			{
				if (type == Define.MAP_TYPE_PETBATTLE)
				{
					cPetBattle.Object_Draw(nIndex);
				}
				else 
				{
					cPet.Object_Draw(nIndex);
				}
			}
			else if (nType == Define.OBJECT_TYPE_MONSTER)
			{
				cMonster.Object_Draw(nIndex);
			}
			else if (nType == Define.OBJECT_TYPE_NPC)
			{
				cNpc.Object_Draw(nIndex);
			}
			else if (nType == Define.OBJECT_TYPE_NORMAL)
			{
				cMapObject.Object_Draw(nIndex);
			}
			else if (nType == Define.OBJECT_TYPE_SUMMON)
			{
				cCharSummon.Object_Draw(nIndex);
			}
			else if (nType == Define.OBJECT_TYPE_SKILLEFFECT)
			{
				SortSkillEffect_Draw(nTarget, nIndex);
			}
			else if (nType == Define.OBJECT_TYPE_APPOINT)
			{
				cAppoint.Appoint_Draw(nIndex);
			}
		}
	}

	public void Effect_Draw(int nLayer)
	{
		// Draws the active effects of one layer. Layers 5 and 6 use their positions as screen
		// coordinates; all other layers are shifted by the scroll.
		for (int i = 0; i < 150; ++i)
		{
			CEffect pEffect = m_pEffect[i];

			if (pEffect.bEffect && pEffect.nLayer == nLayer)
			{
				int x, y;
				if (pEffect.nLayer == 5 || pEffect.nLayer == 6)
				{
					x = pEffect.ptPos.x;
					y = pEffect.ptPos.y;
				}
				else 
				{
					x = pEffect.ptPos.x - ptScreenStart.x;
					y = pEffect.ptPos.y - ptScreenStart.y;
				}

				cSprite.Sprite_drawAni(pEffect.pSpr, null, pEffect.nAniNo, pEffect.pFrameInfo, x, y, pEffect.nRepeat);
			}
		}
	}

	public void SkillEffect_Draw(int nLayer)
	{
		// Draws, for each busy skill slot, the effects on nLayer once their nTime delay has run
		// out: nTime drops by one per call, and the effect appears only when it goes below 0. The
		// position shifts by ptMove for each animation frame; for example, ptMove (3,0) at frame 4
		// adds 12 pixels in x.
		for (int i = 0; i < 5; ++i)
		{
			CSkillTarget pSkillTarget = m_pSkillTarget[i];

			if (pSkillTarget.nAttacker == 0)
			{
				continue;
			}

			int nMoveX = pSkillTarget.ptMove.x;
			int nMoveY = pSkillTarget.ptMove.y;

			for (int j = 0; j < 30; ++j)
			{
				CSkillEffect pEffect = pSkillTarget.pEffect[j];

				if (pEffect.nLayer != nLayer || (--pEffect.nTime) >= 0)
				{
					continue;
				}

				int x = pEffect.ptPos.x - ptScreenStart.x + pEffect.pFrameInfo.nAniFrame * nMoveX;
				int y = pEffect.ptPos.y - ptScreenStart.y + pEffect.pFrameInfo.nAniFrame * nMoveY;

				cSprite.Sprite_drawAni(pSkillTarget.pSpr, null, pEffect.nAniNo, pEffect.pFrameInfo, x, y, pEffect.nRepeat);
			}
		}
	}

	public void SortSkillEffect_Draw(int nTarget, int nIndex)
	{
		// Sorted counterpart for layer 3 skill effects, with the same delay and per-frame shift.
		CSkillTarget pSkillTarget = m_pSkillTarget[nTarget];
		CSkillEffect pEffect = pSkillTarget.pEffect[nIndex];

		if (pSkillTarget.nAttacker == 0 || pEffect.nLayer != 3 || (--pEffect.nTime) >= 0)
		{
			return;
		}

		int x = pEffect.ptPos.x - ptScreenStart.x + pEffect.pFrameInfo.nAniFrame * pSkillTarget.ptMove.x;
		int y = pEffect.ptPos.y - ptScreenStart.y + pEffect.pFrameInfo.nAniFrame * pSkillTarget.ptMove.y;

		cSprite.Sprite_drawAni(pSkillTarget.pSpr, null, pEffect.nAniNo, pEffect.pFrameInfo, x, y, pEffect.nRepeat);
	}

	public void SetUIListener(Action listener)
	{
		// The listener replaces any earlier one, and null removes it.
		_UIListener = listener;
	}
}
