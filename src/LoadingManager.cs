/*
 * Runs the loading step between scenes. MoveMap_Setting picks the destination map for a loading
 * state, starts the map move and resets a frame counter. OnProcess, called on a fixed tick, fills
 * a gauge for the first 60 ticks, then resets hero state and switches to the scene for that state.
 * PvP, pet battle and boss-friend loads also wait for their entrance flags and return early on
 * each tick until the flag is set. Initialize must run first, since both methods use the
 * references it caches.
 */
using UnityEngine;
using System;


public class LoadingManager {
	/// <summary>
	/// NONE keeps OnProcess idle; the other values pick both the destination map and the scene to
	/// load.
	/// </summary>
	public const int STATE_LOADING_NONE = 0;
	public const int STATE_LOADING_GUILD = 1;
	public const int STATE_LOADING_VISITGUILD_TOWN = 2;
	public const int STATE_LOADING_VISITGUILD_GUILD = 3;
	public const int STATE_LOADING_TOWN = 4;
	public const int STATE_LOADING_ANCIENT = 5;
	public const int STATE_LOADING_INFINITE = 6;
	public const int STATE_LOADING_PVP = 7;
	public const int STATE_LOADING_PVP_LOBBY = 8;
	public const int STATE_LOADING_PETBATTLE = 9;
	public const int STATE_LOADING_PETBATTLE_LOBBY = 10;
	public const int STATE_LOADING_BOSSFRIEND = 11;
	public const int STATE_LOADING_DUNGEON = 12;
	public const int STATE_LOADING_PVP_MENU = 13;
	public const int STATE_LOADING_PETBATTLE_MENU = 14;
	public const int STATE_LOADING_INFINITE_MENU = 15;
	public const int STATE_LOADING_BOSSDUNGEON_MENU = 16;
	public const int STATE_LOADING_TIMEDUNGEON_MENU = 17;
	public const int STATE_LOADING_PETISLAND_MENU = 18;
	public const int STATE_LOADING_GUILDBATTLE_MENU = 19;

	/// <summary>
	/// Number of ticks the gauge takes before the scene change; at the 0.02 s tick noted on
	/// OnProcess, that is about 1.2 seconds.
	/// </summary>
	public const int MAX_LOADING_FRAME = 60;

	/// <summary>
	/// Set by MoveMap_Setting and read by OnProcess and _SetReservekey.
	/// </summary>
	private int nCurState = STATE_LOADING_NONE;
	private CCharInfo pCharInfo;
	private int nCurFrame = 0;

	private MapMoveManager cMapMoveManager;
	private Hero cHero;
	private BattleManager cBattleManager;
	private BattleChar cBattleChar;
	private DungeonBossManager cDungeonBossManager;

	private CSlotInfo pSlotInfo;

	//=================================================
	//---- Instance ----
	//=================================================
	private static LoadingManager _instance = null;
	
	public static LoadingManager Instance {
		get {
			if (_instance == null) {
				_instance = new LoadingManager();
			}
			return _instance;
		}
	}
	
	//=================================================
	//---- Initialize ----
	//=================================================
	public void Initialize()
	{
		cMapMoveManager = MapMoveManager.Instance;
		cHero = Hero.Instance;
		cBattleManager = BattleManager.Instance;
		cBattleChar = BattleChar.Instance;
		cDungeonBossManager = DungeonBossManager.Instance;
		pSlotInfo = GameGlobal.m_pSlotInfo;
	}
	
	#region [ MoveMap ]
	//=================================================
	//---- MoveMap ----
	//=================================================
	public void MoveMap_Setting(int nState)
	{
		// Map numbers and the second argument are passed to the map move as they are; several
		// branches pass a loading-state constant as that argument.
		if(nState == STATE_LOADING_GUILD || nState == STATE_LOADING_VISITGUILD_TOWN || nState == STATE_LOADING_GUILDBATTLE_MENU) {
			
			// Only these guild states save the hero's position before moving; the visiting-guild
			// branch below does not.
			cHero.Hero_SetBeforePos();
			cMapMoveManager.SetNetMapMove(135, STATE_LOADING_BOSSFRIEND);

		} else if(nState == STATE_LOADING_VISITGUILD_GUILD) {
			
			cMapMoveManager.SetNetMapMove(135, STATE_LOADING_BOSSFRIEND);
			
		} else if(nState == STATE_LOADING_TOWN || nState == STATE_LOADING_INFINITE_MENU || nState == STATE_LOADING_BOSSDUNGEON_MENU || nState == STATE_LOADING_TIMEDUNGEON_MENU || nState == STATE_LOADING_PETISLAND_MENU) {
			
			// Town and these menu states return to the slot's saved town.
			cMapMoveManager.SetNetMapMove(pSlotInfo.nSaveTown, 8);
			
		} else if(nState == STATE_LOADING_ANCIENT) {
			
			cMapMoveManager.SetNetMapMove(139, 9);
			
		} else if(nState == STATE_LOADING_INFINITE) {
			
			cMapMoveManager.SetNetMapMove(130, STATE_LOADING_BOSSFRIEND);
			
		} else if(nState == STATE_LOADING_PVP_LOBBY || nState == STATE_LOADING_PVP_MENU) {
			
			// Lobby states use the lobby move with a map from LobbyMapNo instead of a network map
			// move.
			cMapMoveManager.SetLobbyMoveMap(cMapMoveManager.LobbyMapNo(3));
			
		} else if(nState == STATE_LOADING_PVP) {
			
			cMapMoveManager.SetNetMapMove(131, STATE_LOADING_BOSSFRIEND);
			
		} else if(nState == STATE_LOADING_PETBATTLE_LOBBY || nState == STATE_LOADING_PETBATTLE_MENU) {
			
			cMapMoveManager.SetLobbyMoveMap(cMapMoveManager.LobbyMapNo(4));
			
		} else if(nState == STATE_LOADING_PETBATTLE) {
			
			cMapMoveManager.SetNetMapMove(160, STATE_LOADING_BOSSFRIEND);
			
		} else if(nState == STATE_LOADING_BOSSFRIEND) {
			
			cMapMoveManager.SetNetMapMove(cDungeonBossManager.m_nBossMapNo, STATE_LOADING_PETBATTLE_LOBBY);
			
		} else if(nState == STATE_LOADING_DUNGEON) {
			
			// The field map is read from the data table entry for the current dungeon's code.
			CDungeonInfo pInfo = DungeonManager.Instance.GetDungeonInfo();
			int nDungeonCode = DataUtil.GetInfo(pInfo.nDungeonCode, (int)SEnum.DTDungeon.FIELDMAP);
			 cMapMoveManager.SetNetMapMove(nDungeonCode, STATE_LOADING_BOSSFRIEND);

			
		}
		
		// Set for every state, including ones that match no branch above, and the frame count
		// restarts so the gauge refills.
		nCurState = nState;
		nCurFrame = 0;
	}
		
	// 0.02초 주기
	public void OnProcess()
	{
		if(nCurState == STATE_LOADING_NONE) return;
		
		// Because of the pre-increment, ticks 1 to 60 only refresh the gauge, and tick 61 is the
		// first to reach the scene change.
		if(++nCurFrame <= MAX_LOADING_FRAME) 
		{
			LoadingMenu.Instance.RefreshGauge(nCurFrame, MAX_LOADING_FRAME);
			return;
		}

		// Runs on every tick past the gauge, including ticks that return early below while waiting
		// for an entrance flag.
		_HeroAbilityInit();

		switch(nCurState) {
		case STATE_LOADING_GUILD:
			Singleton<SceneController>.Instance.ChangeScene("game_scene");
			_SetReservekey();
			break;
		case STATE_LOADING_GUILDBATTLE_MENU:
			Singleton<SceneController>.Instance.ChangeScene("game_scene");
			_SetReservekey();
			break;
		case STATE_LOADING_VISITGUILD_TOWN: //다음 루트에서 게임씬으로 변경
		case STATE_LOADING_VISITGUILD_GUILD:
			break;
		case STATE_LOADING_TOWN:
		case STATE_LOADING_PVP_LOBBY:
		case STATE_LOADING_PETBATTLE_LOBBY:
		// Changes to the game scene only when the quest check on the next map does not return 1;
		// hero values are recomputed either way.
		if(cMapMoveManager.MapMove_QuestCheck(pSlotInfo.nNextMap) != 1)
		{
			Singleton<SceneController>.Instance.ChangeScene("game_scene");
		}
		HeroAbilityManager.Instance.SetHeroInfoValue();
			break;
		case STATE_LOADING_INFINITE_MENU:
		case STATE_LOADING_BOSSDUNGEON_MENU:
		case STATE_LOADING_TIMEDUNGEON_MENU:
		case STATE_LOADING_PETISLAND_MENU:
		case STATE_LOADING_PVP_MENU:
		case STATE_LOADING_PETBATTLE_MENU:
			if(cMapMoveManager.MapMove_QuestCheck(pSlotInfo.nNextMap) != 1)
			{
				Singleton<SceneController>.Instance.ChangeScene("game_scene");
			}
			HeroAbilityManager.Instance.SetHeroInfoValue();
			_SetReservekey();
			break;
		case STATE_LOADING_ANCIENT:
		case STATE_LOADING_INFINITE:
		case STATE_LOADING_DUNGEON:
			Singleton<SceneController>.Instance.ChangeScene("dungeon_scene");
			break;
		case STATE_LOADING_PVP:
			// Returns without changing scene until the entrance flag is set; later ticks try
			// again.
			if(!PvpState.Entrance) return;		
			// Battle characters are loaded with 2 for PvP and pet battle and with 1 for
			// boss-friend raids, just before the scene change.
			cBattleChar.BattleChar_Load(2);
			Singleton<SceneController>.Instance.ChangeScene("pvp_scene");
			break;
		case STATE_LOADING_PETBATTLE:
			if(!PetBattleManager.Instance.m_bEntrance) return;
			cBattleChar.BattleChar_Load(2);
			Singleton<SceneController>.Instance.ChangeScene("pet_battle_scene");
			break;
		case STATE_LOADING_BOSSFRIEND:
			if(!cDungeonBossManager.m_bBossFriendEntrance) return;
			cBattleChar.BattleChar_Load(1);
			Singleton<SceneController>.Instance.ChangeScene("raid_scene");
			
			// The room status goes out on the realtime connection right after the change to the
			// raid scene.
			RoomStatusProtocol pProtocol = (RoomStatusProtocol)ProtocolFactory.Create (server.ProtocolRaidServer.ROOM_STATUS);
			pProtocol.Type = 5; //맵에 진입하였음
			Singleton<RealTimeNetwork>.Instance.SendProtocol (pProtocol);
			break;
		default:
			break;
		}
	}
	
	//=================================================
	//---- Hero 초기화 ----
	//=================================================
	private void _HeroAbilityInit()
	{
		// Cooldowns are reset, hero values recomputed and summons released before any scene
		// change.
		cHero.CoolTime_Init();
		HeroAbilityManager.Instance.SetHeroInfoValue();
		
		cHero.CharSummon_Release();	
	}

	//=================================================
	//---- 예약키 설정 ----
	//=================================================
	private void _SetReservekey()
	{
		ReservekeyManager cReservekeyManager = ReservekeyManager.Instance;
		// States with no case below, such as STATE_LOADING_GUILD, keep window number 0.
		int nWindowNo = 0;
		switch(nCurState)
		{
			case STATE_LOADING_PETBATTLE_MENU :
				nWindowNo = (int)SEnum.Window.PetBattle;
				break;
			case STATE_LOADING_PVP_MENU:
				nWindowNo = (int)SEnum.Window.Character;
				break;
			case STATE_LOADING_INFINITE_MENU:
				nWindowNo = (int)SEnum.Window.PetManage;
				break;
			case STATE_LOADING_BOSSDUNGEON_MENU:
				nWindowNo = (int)SEnum.Window.Equipment;
				break;
			case STATE_LOADING_TIMEDUNGEON_MENU:
				nWindowNo = (int)SEnum.Window.Skill;
				break;
			case STATE_LOADING_PETISLAND_MENU:
				nWindowNo = (int)SEnum.Window.Rest;
				break;
			case STATE_LOADING_GUILDBATTLE_MENU:
				nWindowNo = (int)SEnum.Window.GuildBattle;
				break;
		}
		cReservekeyManager.SetReservekey(nWindowNo);
	}
	#endregion
}
