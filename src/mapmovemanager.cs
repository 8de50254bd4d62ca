/*
 * Prepares map changes by filling GameGlobal's slot info (next map, exit point, exit angle) and
 * Map.m_nOutPortal, and reports quest results for the destination. Initialize must run before any
 * other method; it caches the singletons and slot info and builds per-area minimum and maximum
 * levels from the map table. Town NPC and Pure Engine teleports use fixed tile tables. When the
 * target is the current map, the hero is moved in place; otherwise the move is staged and most
 * paths end in MapMove_QuestCheck. The last three methods gate PvP, pet battle and guild entry
 * behind system-open checks before opening a popup or sending a request.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using System;

public class MapMoveManager 
{
	public const int MAX_TOWNNPC_COUNT = 10;
	private static MapMoveManager _instance = null;

	private Inventory cInventory;
	private Util cUtil;
	private Map cMap;
	private Hero cHero;
	private Npc cNpc;
	private QuestManager cQuestManager;		
	private SystemManager cSystemManager;
	private AutoMove cAutoMove;
	private CSlotInfo pSlotInfo;

	/// <summary>
	/// Teleport targets filled by SetTownNpcInfo. Only the first N slots are set; the rest keep map
	/// −1 and code 0.
	/// </summary>
	public CTownNpc[] m_pTownNpc = new CTownNpc[MAX_TOWNNPC_COUNT];
	public CPureEngine m_pPureEngine = new CPureEngine();

	private Dictionary<int, int> pMinLevel = new Dictionary<int, int>();
	private Dictionary<int, int> pMaxLevel = new Dictionary<int, int>();
	private CPoint ptCurPos = new CPoint();

	private MapMoveManager()
	{
		for(int i = 0; i < MAX_TOWNNPC_COUNT; i++) { m_pTownNpc[i] = new CTownNpc();  }
	}

	public static MapMoveManager Instance
	{
		get{
			if(_instance == null) { _instance = new MapMoveManager(); }

			return _instance;
		}
	}

	public void Initialize() 
	{
		cInventory = Inventory.Instance;
		cUtil = Util.Instance;
		cMap = Map.Instance;
		cHero = Hero.Instance;
		cNpc = Npc.Instance;
		cQuestManager = QuestManager.Instance;
		cSystemManager = SystemManager.Instance;
		cAutoMove = AutoMove.Instance;

		pSlotInfo = GameGlobal.m_pSlotInfo;

		_SetAreaMapLevel();
	}

	/// <summary>
	/// Maps with level 0 are ignored. Example: area maps of levels 5, 12 and 8 give min 5 and max
	/// 12. The ContainsKey checks keep Add from throwing on an area already seen.
	/// </summary>
	private void _SetAreaMapLevel() 
	{
		int nCount = DataUtil.GetCount(eListFile.MAP, eParameter.CODE);
		for(int i = 0; i < nCount; i++)
		{
			int nCode = Util.GetCode(eListFile.MAP, eParameter.CODE, i);
			int nArea = DataUtil.GetInfo(nCode, eMapParam.ID_AREA);
			int nLevel = DataUtil.GetInfo(nCode, eMapParam.LEVEL);
			if (nLevel == 0) { continue; }
			if (pMinLevel.ContainsKey(nArea)) 
			{
				if(nLevel < pMinLevel[nArea]) { pMinLevel[nArea] = nLevel; }
			} else { pMinLevel.Add(nArea, nLevel); }
			if (pMaxLevel.ContainsKey(nArea)) 
			{
				if(nLevel > pMaxLevel[nArea]) { pMaxLevel[nArea] = nLevel; }
			} else { pMaxLevel.Add(nArea, nLevel); }
		}
	}

	/// <summary>
	/// Returns 0 for areas that have no map with a nonzero level.
	/// </summary>
	public int GetAreaMinLevel(int area)
	{
		if (pMinLevel.ContainsKey(area)) { return pMinLevel[area]; }
		
		return 0;
	}
	public int GetAreaMaxLevel(int area)
	{
		if (pMaxLevel.ContainsKey(area)) { return pMaxLevel[area]; }
		
		return 0;
	}

	/// <summary>
	/// Returns the first slot whose NPC code matches, or −1.
	/// </summary>
	public int GetTownNpcIndex(int nNpcCode) 	// NetTownNpc[]번호
	{
		int nTotal = m_pTownNpc.Length;
	
		for(int i = 0; i < nTotal; i++)
		{
			int nCode = m_pTownNpc[i].nNpcCode;
			if(nCode == nNpcCode) { return i; }
		}
		return -1;
	}

	/// <summary>
	/// Resets all slots, then fills them from the parallel tables for the town kind. Any kind that
	/// is not LOCAL, GUILD or UNION uses the PvP tables. Returns how many slots were filled: 7, 5,
	/// 4 or 4.
	/// </summary>
	public int SetTownNpcInfo(int nType) 
	{
		int[] nNormalMap = { 32, 1, 1, 1, 1, 2, 2 };
		int[] nGuildMap = { 5, 5, 5, 5, 5 };
		int[] nUnionMap = { 6, 6, 6, 6 };
		int[] nPvpMap = { 4, 3, 3, 4 };

		int[] nNormalCode = { 41, 9, 13, 7, 52, 0, 43 };
		int[] nGuildCode = { 22, 26, 10, 14, 7 };
		int[] nUnionCode = { 23, 11, 15, 7 };
		int[] nPvpCode = { 25, 12, 16, 7 };

		int[] nNormalPosX = { 24, 28, 60, 41, 39, 46, 24 };
		int[] nNormalPosY = { 11, 32, 51, 18, 37, 23, 27 };
		int[] nGuildPosX = { 28, 37, 38, 16, 39 };
		int[] nGuildPosY = { 11, 11, 20, 10, 27 };
		int[] nUnionPosX = { 42, 17, 40, 31 };
		int[] nUnionPosY = { 10, 31, 28, 12 };
		int[] nPvpPosX = { 28, 22, 61, 13 };
		int[] nPvpPosY = { 12, 43, 15, 21 };

		int nTotal;

		for(int i = 0; i < MAX_TOWNNPC_COUNT; i++)
		{
			m_pTownNpc[i].nMapNo = -1;
			m_pTownNpc[i].nNpcCode = 0;
			m_pTownNpc[i].nPosX = 0;
			m_pTownNpc[i].nPosY = 0;
		}
		
		if(nType == eTown_Kind.LOCAL) 
		{ 
			nTotal = nNormalCode.Length;
			for(int i = 0; i < nTotal; i++)
			{
				m_pTownNpc[i].nMapNo = nNormalMap[i];
				// The table value is a row index into the NPC list and is turned into that row's
				// code.
				m_pTownNpc[i].nNpcCode = Util.GetCode(eListFile.NPC, eNpcParam.KIND, nNormalCode[i]);
				m_pTownNpc[i].nPosX = nNormalPosX[i];
				m_pTownNpc[i].nPosY = nNormalPosY[i];
			}
		}
		else if (nType == eTown_Kind.GUILD) 
		{ 
			nTotal = nGuildCode.Length;
			for(int i = 0; i < nTotal; i++)
			{
				m_pTownNpc[i].nMapNo = nGuildMap[i];
				m_pTownNpc[i].nNpcCode = Util.GetCode(eListFile.NPC, eNpcParam.KIND, nGuildCode[i]);
				m_pTownNpc[i].nPosX = nGuildPosX[i];
				m_pTownNpc[i].nPosY = nGuildPosY[i];
			}
		}
		else if (nType == eTown_Kind.UNION) 
		{ 
			nTotal = nUnionCode.Length;
			for(int i = 0; i < nTotal; i++)
			{
				m_pTownNpc[i].nMapNo = nUnionMap[i];
				m_pTownNpc[i].nNpcCode = Util.GetCode(eListFile.NPC, eNpcParam.KIND, nUnionCode[i]);
				m_pTownNpc[i].nPosX = nUnionPosX[i];
				m_pTownNpc[i].nPosY = nUnionPosY[i];
			}
		}
		else 
		{ 
			nTotal = nPvpCode.Length;
			for(int i = 0; i < nTotal; i++)
			{
				m_pTownNpc[i].nMapNo = nPvpMap[i];
				m_pTownNpc[i].nNpcCode = Util.GetCode(eListFile.NPC, eNpcParam.KIND, nPvpCode[i]);
				m_pTownNpc[i].nPosX = nPvpPosX[i];
				m_pTownNpc[i].nPosY = nPvpPosY[i];
			}
		}
		return nTotal;
	}

	/// <summary>
	/// On the same map the hero is moved at once, with no quest check, and 0 is returned. Otherwise
	/// the move is staged with portal movement on and the quest check result is returned.
	/// </summary>
	public int MoveNpcDirect(int nIndex) 
	{
		int nNextMap = Util.GetNo(m_pTownNpc[nIndex].nMapNo);
		cAutoMove.SetAutoMoveInfo_Init();
		Util.SetPointTile(ptCurPos, m_pTownNpc[nIndex].nPosX, m_pTownNpc[nIndex].nPosY);

		if(nNextMap == cMap.m_nCurMap) 
		{
			cHero.Hero_SetPos(ptCurPos.x, ptCurPos.y);
			cHero.Hero_SetState(Define.ACTION_STAND, Define.ANGLE_VALUE_LEFT);
		}
		else
		{
			cNpc.m_nTargetNpc = -1;
			pSlotInfo.nNextMap = Util.GetNo(m_pTownNpc[nIndex].nMapNo);
			Util.SetPoint(pSlotInfo.ptOutPos, ptCurPos);
			pSlotInfo.nOutAngle = 0;
			cMap.m_nOutPortal = 0;
			cMap.SetPortalMove(true);
			return MapMove_QuestCheck(pSlotInfo.nNextMap);
		}
		return 0;
	}

	/// <summary>
	/// Always targets map 1 at tile (45, 25), with no same-map shortcut.
	/// </summary>
	public int MoveMamamooDirect()
	{
		int nMap = 1;
		Util.SetPointTile(ptCurPos, 45, 25);
		cAutoMove.SetAutoMoveInfo_Init();

		pSlotInfo.nNextMap = nMap;
		Util.SetPoint(pSlotInfo.ptOutPos, ptCurPos);
		pSlotInfo.nOutAngle = 0;
		cMap.m_nOutPortal = 0;
		cMap.SetPortalMove(true);

		return MapMove_QuestCheck(pSlotInfo.nNextMap);
	}

	/// <summary>
	/// Recomputes the engine position from the save town first; the quest check result is dropped.
	/// </summary>
	public void MovePureEngineDirect() 
	{
		SetPureEnginePos();
		cAutoMove.SetAutoMoveInfo_Init();
		
		int nNextMap = Util.GetNo(m_pPureEngine.nMapNo);  //퓨어엔진 이동
		Util.SetPointTile(ptCurPos, m_pPureEngine.ptPos.x, m_pPureEngine.ptPos.y);

		if(nNextMap == cMap.m_nCurMap) 
		{
			cHero.Hero_SetPos(ptCurPos.x, ptCurPos.y);
			cHero.Hero_SetState(Define.ACTION_STAND, Define.ANGLE_VALUE_LEFT);
		}
		else
		{
			pSlotInfo.nNextMap = nNextMap;
			Util.SetPoint(pSlotInfo.ptOutPos, ptCurPos);
			pSlotInfo.nOutAngle = 0;
			cMap.m_nOutPortal = 0;
			cMap.SetPortalMove(true);
			MapMove_QuestCheck(pSlotInfo.nNextMap);
		}
	}
	
	public void SetPureEnginePos() 
	{
		// Both steam towns share the STEAM map. Any other save town is used as the map number,
		// with a per-town tile.
		if (pSlotInfo.nSaveTown == eTown.STEAM1 || pSlotInfo.nSaveTown == eTown.STEAM2) 
		{
			m_pPureEngine.nMapNo = eMAP.STEAM;
			Util.SetPoint(m_pPureEngine.ptPos, 29, 14);
		} 
		else 
		{
			if (pSlotInfo.nSaveTown == eTown.PORT6) 	{ Util.SetPoint(m_pPureEngine.ptPos, 8, 21); } 
			else if (pSlotInfo.nSaveTown == eTown.MU) 	{ Util.SetPoint(m_pPureEngine.ptPos, 13, 15); } 
			else 										{ Util.SetPoint(m_pPureEngine.ptPos, 14, 16); }
			
			m_pPureEngine.nMapNo = pSlotInfo.nSaveTown;
		}
	}

	/// <summary>
	/// Returns the row index of the first map whose net-town kind matches, or −1 if none does.
	/// </summary>
	public int LobbyMapNo(int nNetTown) 
	{
		int nTotal = DataUtil.GetCount(eListFile.MAP, eParameter.CODE);

		for(int i = 0; i < nTotal; i++) 
		{
			int nTown = DataUtil.GetInfo(eListFile.MAP, eParameter.CODE, i, eMapParam.NET_TOWN);
			if (nNetTown == nTown) { return i; }
		}

		return -1;
	}

	public int SetLobbyMoveMap(int nNextMap) 
	{
		// Returns 0 and stages nothing when already on that map.
		if (cMap.m_nCurMap == nNextMap) { return 0; }

		int nMode = DataUtil.GetInfo(eListFile.MAP, eParameter.CODE, nNextMap, eMapParam.NET_TOWN);

		cNpc.m_nTargetNpc = -1;
		pSlotInfo.nNextMap = Util.GetNo(nNextMap);
		
		// Only net-town kinds 3 and 4 set an exit point; any other kind keeps the previous
		// ptOutPos. Portal movement is not switched on here.
		if (nMode == 3) { Util.SetPoint(pSlotInfo.ptOutPos, 910, 590); } 
		else if (nMode == 4) { Util.SetPoint(pSlotInfo.ptOutPos, 960, 1000); }

		pSlotInfo.nOutAngle = 0;
		cMap.m_nOutPortal = 0;

		return MapMove_QuestCheck(pSlotInfo.nNextMap);
	}

	/// <summary>
	/// Decides whether the main quest reward still has room. A unit reward needs one free pet slot.
	/// Any other nonzero reward category needs one free inventory slot, unless it is a script quest
	/// whose script has reached its end state. SIGN quests return 0 without a completion check.
	/// </summary>
	public int MapMove_QuestCheck(int nMap) 
	{	// 퀘스트 맵 이동 검사
		int nMapCode = Util.GetCode(eListFile.MAP, eParameter.CODE, nMap);
		CQuestInfo pMainQuest = cQuestManager.m_pCurMainQuest;

		int nQuestKind = DataUtil.GetInfo(pMainQuest.nCode, DataOffset.QUEST_KIND);
		int nPrizeCode = DataUtil.GetInfo(pMainQuest.nCode, DataOffset.QUEST_REWARDITEM);
		int nPrizeCategory = Util.GetCategory(nPrizeCode);

		bool bCheck = true;

		if (nPrizeCategory == DataCate.UNIT) 
		{ 
			bCheck = cInventory.CheckEmptyPet(1); 
		} 
		else 
		{
			if (nQuestKind != eQuestKind.SCRIPT || ForceScript.Instance.m_nScriptState[Util.GetNo(pMainQuest.nCode)] != ForceScript.SCRIPT_STATE_END) {
				if (nPrizeCategory != 0) 
					bCheck = cInventory.CheckEmptyInven(1);
			}
		}

		if (nQuestKind == eQuestKind.SIGN) { return 0; }

		return cQuestManager.Quest_CompleteCheck(pMainQuest, nMapCode, bCheck);
	}

	/// <summary>
	/// Returns 0 when the move is allowed. Being on the same map takes priority over the map being
	/// closed.
	/// </summary>
	public int MapMove_Check(int nMap) 
	{
		int nResult = 0;
		int[] markOpen = cSystemManager.GetMapOpen();
		nMap = Util.GetNo(nMap);

		if (cMap.m_nCurMap == nMap) 		{ nResult = Define.MAPMOVE_IMPOSSIBLE_CURMAP; } 
		else if (markOpen[nMap] == 0) 		{ nResult = Define.MAPMOVE_IMPOSSIBLE_CLOSE; }

		return nResult;
	}

	public bool CheckOpenMap(int mapCode) 
	{
		int[] markOpen = cSystemManager.GetMapOpen();

		int nMap = Util.GetNo(mapCode);
		return (markOpen[nMap] == 0) ? false : true;
	}

	/// <summary>
	/// Portal and net-town data are read for the requested map, before MapChange_Story can swap it
	/// for a story variant.
	/// </summary>
	public int SetMapMove(int nMap) 
	{	// 마을 포탈 이동 동의
		int nMapCode = Util.GetCode(eListFile.MAP, eParameter.CODE, nMap);
		int[] pPortal = DataUtil.GetInfoArray(nMapCode, eMapParam.PORTAL, eMapParam.PORTAL_LIMIT);
		int nNetTown = DataUtil.GetInfo(nMapCode, eMapParam.NET_TOWN);

		nMap = Util.GetNo(nMap);
		nMap = MapChange_Story(nMap); // 예외맵 사용

		cNpc.m_nTargetNpc = -1;

		// PvP and pet battle lobbies close the current view and take the lobby path instead of
		// portals.
		if (nNetTown == eTown_Kind.PVP || nNetTown == eTown_Kind.PET_BATTLE) 
		{
			Singleton<SceneController>.Instance.CloseView();
			return SetLobbyMoveMap(nMap);
		} 
		
		// The first nonzero portal slot picks the exit portal and runs the quest check. With no
		// portals the hero exits at (0, 0) on the default portal and 0 is returned.
		for (int i = 0; i < eMapParam.PORTAL_LIMIT; i++) 
		{
			if (pPortal[i] == 0) { continue; }
			pSlotInfo.nNextMap = Util.GetNo(nMap);
			cMap.m_nOutPortal = eMAP.PORTAL_INIT + i;
			return MapMove_QuestCheck(pSlotInfo.nNextMap);	// 퀘스트 맵 이동여부
		}

		Util.SetPoint(pSlotInfo.ptOutPos, 0, 0);
		pSlotInfo.nNextMap = Util.GetNo(nMap);
		cMap.m_nOutPortal = eMAP.PORTAL_INIT;

		return  0;
	}
	
	/// <summary>
	/// Only nNextMap is always set. The other slot fields change only for the three handled move
	/// kinds.
	/// </summary>
	public void SetNetMapMove(int nMap, int nMoveKind) 
	{	// 서버 이동 (포탈 위치, 앵글, 맵전환 값 수정)
		nMap = Util.GetNo(nMap);
		cNpc.m_nTargetNpc = -1;
		
		if (nMoveKind == eMoveKind.DISCONNECT_GAME) 
		{	// 게임접속 끊어줘 (접속끊김이면 앵글값 아래로)
			Util.SetPoint(pSlotInfo.ptOutPos, 0, 0);
			pSlotInfo.nOutAngle = Define.ANGLE_VALUE_RIGHT;
			cMap.m_nOutPortal = eMAP.PORTAL_INIT;
		}
		else if (nMoveKind == eMoveKind.GM_MOVE) 
		{	// 관리자 이동명령(계속)
			// A GM move restores the hero's previous position and facing and clears the exit
			// portal.
			Util.SetPoint(pSlotInfo.ptOutPos, cHero.m_pHero.ptBefore);
			pSlotInfo.nOutAngle = cHero.m_pHero.nBeforeAngle;
			cMap.m_nOutPortal = 0;
		}
		else if (nMoveKind == eMoveKind.SYSTEM_TOWN_MAP) 
		{
			int[] pPortal = DataUtil.GetInfoArray(eListFile.MAP, eParameter.CODE, nMap, eMapParam.PORTAL, eMapParam.PORTAL_LIMIT);
			// The loop does not stop at a match, so the last nonzero portal slot sets
			// m_nOutPortal.
			for (int i = 0; i < eMapParam.PORTAL_LIMIT; i++) 
			{
				if (pPortal[i] == 0) { continue; }
				
				cMap.m_nOutPortal = eMAP.PORTAL_INIT + i;
			}
		}
		pSlotInfo.nNextMap = Util.GetNo(nMap);
	}

	/// <summary>
	/// Swaps a base town for its story variant while the main quest is in a given range.
	/// MapChange_Move below maps each variant back to its base. Example: on SATIYA with a main
	/// quest between the codes of quest rows 115 and 133 inclusive, VILL_1_400_INIT is returned.
	/// </summary>
	public int MapChange_Story(int nChangeMap) 
	{	// 맵 전환 (change)
		CQuestInfo pMainQuest = cQuestManager.m_pCurMainQuest;
		
		nChangeMap = Util.GetNo(nChangeMap);
		if (nChangeMap == eMAP.VILL_1_100_SATIYA)
		{
			if (pMainQuest.nCode >= Util.GetCode(eListFile.QUEST, eParameter.CODE, 115) && pMainQuest.nCode <= Util.GetCode(eListFile.QUEST, eParameter.CODE, 133))
			{
				nChangeMap = eMAP.VILL_1_400_INIT;
			}
		} 
		else if (nChangeMap == eMAP.VILL_1_300_INIT && pMainQuest.nCode == Util.GetCode(eListFile.QUEST, eParameter.CODE, 111)) {
			nChangeMap = eMAP.VILL_1_300_SECRET;
		}

		return nChangeMap;
	}

	public int MapChange_Move(int nChangeMap) 
	{	// 맵 전환 (change)
		nChangeMap = Util.GetNo(nChangeMap);
		if (nChangeMap == eMAP.VILL_1_400_INIT)
		{
			nChangeMap = eMAP.VILL_1_100_SATIYA;
		} 
		else if (nChangeMap == eMAP.VILL_1_300_SECRET)
		{
			nChangeMap = eMAP.VILL_1_300_INIT;
		}

		return nChangeMap;
	}	

	
	/// <summary>
	/// Resets the exit point and portal and sets the exit angle to ANGLE_VALUE_RIGHT; nNextMap is
	/// left for the caller.
	/// </summary>
	public void SetInfiniteMapMove() 
	{	// 무한의 탑 이동
		Util.SetPoint(pSlotInfo.ptOutPos, 0, 0);
		pSlotInfo.nOutAngle = Define.ANGLE_VALUE_RIGHT;
		cMap.m_nOutPortal = eMAP.PORTAL_INIT;
	}

	public void PvpBattle_MapMoveCheck() 
	{
		// When the system is not open, a closed-system popup explains it and no move is offered.
		if (!cSystemManager.CheckSystemOpen(TutorialController.KIND_PVP))
		{
			SystemClosedPopup popup = (SystemClosedPopup)PopupController.Instance.AppendPopup("prefabs/popup/etc/systemclosed_popup");
			popup.InitializeDescription(TutorialController.KIND_PVP);
			return;
		}

		// Looks up the lobby map row and passes it to a confirmation popup, which carries out the
		// actual move.
		int pvpMapCode = LobbyMapNo(eTown_Kind.PVP);  //이동할 맵 코드 구하기
		PopupCreate.Instance.CreateMapMovePopup(pvpMapCode, Lean.LeanLocalization.GetText("UI_TEXT_132", true) ,Lean.LeanLocalization.GetText("FM_LOBBY_MAP", true), true, false); 
	}

	public void PetBattle_MapMoveCheck() 
	{
		if (!cSystemManager.CheckSystemOpen(TutorialController.KIND_PETBATTLE))
		{
			SystemClosedPopup popup = (SystemClosedPopup)PopupController.Instance.AppendPopup("prefabs/popup/etc/systemclosed_popup");
			popup.InitializeDescription(TutorialController.KIND_PETBATTLE);
			return;
		}

		int petMapCode = LobbyMapNo(eTown_Kind.PET_BATTLE);
		PopupCreate.Instance.CreateMapMovePopup(petMapCode, Lean.LeanLocalization.GetText("UI_TEXT_132", true) ,Lean.LeanLocalization.GetText("FM_LOBBY_MAP", true), true, false);
	}

	public void Guild_MapMoveCheck(int state = 1) 
	{
		if (!cSystemManager.CheckSystemOpen(TutorialController.KIND_NEWBIE_GUILD))
		{
			SystemClosedPopup popup = (SystemClosedPopup)PopupController.Instance.AppendPopup("prefabs/popup/etc/systemclosed_popup");
			popup.InitializeDescription(TutorialController.KIND_NEWBIE_GUILD);
			return;
		}

		// Asks the server for guild info. On Result 0 the listener opens the loading menu with
		// state; on any other result it opens the guild join menu.
		GuildInfoProtocol protocol = (GuildInfoProtocol)ProtocolFactory.Create(server.ProtocolGameServer.GUILD_INFO);
		protocol.Type = 1;
		protocol.SetListener(() =>
		{
			if (protocol.Result == 0) {
				Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(ChangeMenuInfo.TYPE_CHANGE, "prefabs/menu/loading/loading_menu", state));
			} else {
				Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(ChangeMenuInfo.TYPE_CHANGE, "prefabs/menu/guild/guild_join_menu"));
			}
		});
		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}
}
