/// <summary>
/// Drives quest and world-map auto-travel. It chooses a destination map from quest data or a picked
/// map, finds a chain of linked maps with a breadth-first search, and, once the hero is on the
/// destination, sets a tile target (an NPC or a portal). AutoMoveTarget_Proc turns that tile target
/// into a tile path and feeds it to the hero. State moves NONE → START (destination chosen) →
/// SETTING (tile target set) → APPLY (path computed), and the parameterless init returns it to
/// NONE. The route is stored reversed in pAutoSearch.nSearchMap; AutoPathMove takes the next hop
/// from the end, and MovePortal_Check aims at the portal that leads there.
/// </summary>
public class AutoMove
{
	public const int AUTOMOVE_STATE_NONE = 0;
	public const int AUTOMOVE_STATE_START = 1;
	public const int AUTOMOVE_STATE_SETTING = 2;
	public const int AUTOMOVE_STATE_APPLY = 3;
	
	public const int AUTOMOVE_KIND_NONE = -1;
	public const int AUTOMOVE_KIND_MAINQUEST = 0;
	public const int AUTOMOVE_KIND_SUBQUEST = 1;
	public const int AUTOMOVE_KIND_WORLDMAP = 2;
	
	private bool bAutoMove = false;
	
	private static AutoMove _instance;
	
	private Map cMap;
	private Hero cHero;
	private Npc cNpc;
	private AutoAttack cAutoAttack;
	private QuestManager cQuestManager;
	private MapMoveManager cMapMoveManager;
	private SystemManager cSystemManager;
	
	/// <summary>
	/// pAutoMove holds tile-level travel state; pAutoSearch holds the map-level search buffers.
	/// </summary>
	private CAutoMove pAutoMove = new CAutoMove();
	private CAutoSearch pAutoSearch = new CAutoSearch();
	
	public AutoMove()
	{
		
	}
	
	
	//accessors
	public static AutoMove Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AutoMove();
			}
			return _instance;
		}
	}
	
	public void Initialize()
	{
		this.cMap = Map.Instance;
		this.cHero = Hero.Instance;
		this.cNpc = Npc.Instance;
		this.cAutoAttack = AutoAttack.Instance;
		this.cQuestManager = QuestManager.Instance;
		this.cMapMoveManager = MapMoveManager.Instance;
		this.cSystemManager = SystemManager.Instance;
		this.SetAutoMoveInfo_Init();
	}
	
	/// <summary>
	/// Stops auto-move. init true also clears the selected quest. The selection is copied into
	/// m_nTempAutoQuest before the reset, so callers can copy it back later. Auto-attack then
	/// re-evaluates for the slot's current map.
	/// </summary>
	public void AutoMove_Info_Init(bool init = false)
	{
		if (init)
			QuestManager.Instance.m_nAutoQuest = -1;
		
		QuestManager.Instance.m_nTempAutoQuest = QuestManager.Instance.m_nAutoQuest;
		
		this.SetAutoMoveInfo_Init();
		this.AutoPathSearch_Init();
		
		this.cAutoAttack.AutoAttack_Reset(GameGlobal.m_pSlotInfo.nCurMap);
	}
	
	//return : -1(not move), 0<(mapcode)
	public int SetAutoMove(bool bQuickMove, bool bMovecheck, int nMoveKind = AUTOMOVE_KIND_NONE)
	{
		this.AutoPathSearch_Init();
		if (nMoveKind == AUTOMOVE_KIND_NONE)
		{
			//update target by current select auto move quest
			this.SetAutoMoveInfo_Init(AUTOMOVE_STATE_START, this.cQuestManager.m_nAutoQuest);
		}
		else
		{
			this.SetAutoMoveInfo_Init(AUTOMOVE_STATE_START, nMoveKind);
		}
	
		return this.SetAutoMove_MoveMap(bQuickMove, bMovecheck);
	}
	
	public void SetAutoMove(bool bMove)
	{
		this.bAutoMove = bMove;
	}
	
	//return : -1(not move), 0<(mapcode)
	public int SetAutoMove_MoveMap(bool bQuickMove, bool bMoveCheck = false)
	{
		if (this.pAutoMove.nState == AUTOMOVE_STATE_NONE)
		{
			return -1;
		}
	
		CQuestInfo pQuest;
		int nQuestCode, nCount, nKind, nTarget, nMapCode, nMonCode;
	
		// World-map travel re-runs its own routing each time, using the map stored when it
		// started.
		if (this.pAutoMove.nKind == AUTOMOVE_KIND_WORLDMAP)
		{
			this.SetAutoMove_WorldMap(this.pAutoMove.nMoveMapNo, bQuickMove, bMoveCheck);
			
			return -1;
		}
		else if (this.pAutoMove.nKind == AUTOMOVE_KIND_MAINQUEST)
		{
			pQuest = this.cQuestManager.m_pCurMainQuest;
			nQuestCode = pQuest.nCode;
	
			nCount = 0;
			nKind = DataUtil.GetInfo(nQuestCode, 2);//move_type
			nMonCode = DataUtil.GetInfo(nQuestCode, 14);
			if (pQuest.nState == 2)
			{
				nTarget = DataUtil.GetInfo(nQuestCode, 11);//complete
			}
			else
			{
				nTarget = DataUtil.GetInfo(nQuestCode, 12);//goal
			}
		}
		else
		{
			pQuest = this.cQuestManager.m_pCurSubQuest;
			// A finished subquest (state 3), or no subquest at all, opens the quest menu and stops
			// travel.
			if (pQuest.nState == 3 || pQuest.nCode == 0)//main tab to set auto move, complete state
			{
				Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/quest/quest_menu", 1));
				this.AutoMove_Info_Init(false);
				return -1;
			}
			else
			{
				nQuestCode = pQuest.nCode;
		
				nCount = 1;
				nKind = DataUtil.GetInfo(nQuestCode, 2);//move_type
				nTarget = DataUtil.GetInfo(nQuestCode, 8);//target_portal
				nMonCode = DataUtil.GetInfo(nQuestCode, 9);//target_monster
			}
		}
	
		int nQuestType = DataUtil.GetInfo(nTarget, 2);//target_type
		
		// nMoveMap always comes from field 12, even for subquests.
		int nMoveMap = Util.GetNo(DataUtil.GetInfo(nQuestCode, 12));
		nTarget = Util.GetNo(nTarget);
		
		// Despite its name, nCurMap holds the current map's kind here, not a map number.
		int nCurMap = DataUtil.GetInfo(8, 0, (int)this.cMap.m_nCurMap, 2);//0: map info, 1: map_kind, 2: main kind
		if (nCurMap == 6 || nCurMap == 8) //agit, arena
		{
			Singleton<ToastManager>.Instance.ShowMessage(20);
			this.AutoMove_Info_Init(false);
		}
		else if (nKind == 8)//town
		{
			this.AutoMove_Info_Init(false);
		}
		else if (this.cMap.m_nCurMap == nTarget)
		{
			if (nKind == 0)//portal or hunting
			{
				//gate of boss
				if (nQuestType == 10)
				{
					DungeonBossManager.Instance.BossGateState_Check(nCount, nQuestCode);
				}
				else if (bMoveCheck)
				{
					Singleton<ToastManager>.Instance.ShowMessage(46);
					this.AutoMove_Info_Init(false);
				}
			}
			else if (nKind == 1)//npc
			{
				// GetNpcIndex below 0 means the NPC is absent from this map; otherwise the NPC's
				// tile becomes a type-2 target.
				nMapCode = this.cNpc.GetNpcIndex(nMonCode);
				if (nMapCode < 0)
				{
					this.AutoMove_Info_Init(false);
				}
				else
				{
					this.SetAutoMoveInfo(2, nMapCode, this.cNpc.m_pNpc[nMapCode].ptNpc);
				}
			}
			else if (nKind == 12)//potion
			{
				nMapCode = this.cNpc.GetFuncNpcIndex(13);
				if (nMapCode < 0)
				{
					this.AutoMove_Info_Init(false);
				}
				else
				{
					this.SetAutoMoveInfo(2, nMapCode, this.cNpc.m_pNpc[nMapCode].ptNpc);
				}
			}
			else if (nKind == 19)//npc_form_8_1
			{
				nMapCode = this.cNpc.GetFuncNpcIndex(7);
				if (nMapCode < 0)
				{
					this.AutoMove_Info_Init(false);
				}
				else
				{
					this.SetAutoMoveInfo(2, nMapCode, this.cNpc.m_pNpc[nMapCode].ptNpc);
				}
			}
			
			//act hunting target type : mapeffect yellow particle
			else if (nKind == 7)
			{
				// Restoring m_nAutoQuest before the init keeps the quest selected while movement
				// state clears.
				this.cQuestManager.m_nAutoQuest = this.cQuestManager.m_nTempAutoQuest;
				this.AutoMove_Info_Init(false);
			}
			else if (nKind == 2 || nKind == 3 || nKind == 15)
			{
				//quest result
				if (pQuest.nState == 2)
				{
					this.cQuestManager.m_nAutoQuest = this.cQuestManager.m_nTempAutoQuest;
					this.AutoMove_Info_Init(false);
				}
				else//quest goal//rand : replace monster
				{
					nMapCode = this.cNpc.GetNpcIndex(nMonCode);
					if (nMapCode < 0)
					{
						this.AutoMove_Info_Init(false);
					}
					else
					{
						this.SetAutoMoveInfo(2, nMapCode, this.cNpc.m_pNpc[nMapCode].ptNpc);
					}
				}
			}
			else if (nKind == 4 || nKind == 5)//hunting target
			{
				if (nQuestType == 10)
				{
					DungeonBossManager.Instance.BossGateState_Check(nCount, nQuestCode);
				}
				else
				{
					this.cQuestManager.m_nAutoQuest = this.cQuestManager.m_nTempAutoQuest;
					this.AutoMove_Info_Init(false);
				}
			}
			else if (nKind == 16) //warmove
			{
				this.cQuestManager.m_nAutoQuest = this.cQuestManager.m_nTempAutoQuest;
				this.AutoMove_Info_Init(false);
			}
		}
		else if (nQuestType == 10 && nMoveMap == this.cMap.m_nCurMap)
		{
			this.cQuestManager.m_nAutoQuest = this.cQuestManager.m_nTempAutoQuest;
			this.AutoMove_Info_Init(false);
		}
		else
		{
			//for move map, move map after pathfind
			nTarget = MapMoveManager.Instance.MapChange_Move(nTarget);
	
			if (!bQuickMove)
			{
				int nStartMap;
				// Only with bMoveCheck does the search start from the save town after warping
				// there. If SetMapMove does not return 1, the game scene is reloaded.
				if (nCurMap == 12)//rest : warp to savetown
				{
					if (bMoveCheck)
					{
						nStartMap = GameGlobal.m_pSlotInfo.nSaveTown;
						if (this.cMapMoveManager.SetMapMove(nStartMap) != 1)
						{
							Singleton<SceneController>.Instance.ChangeScene("game_scene");
						}
					}
					else
					{
						this.AutoMove_Info_Init(false);
						return -1;
					}
				}
				else if (nCurMap == 11)//work
				{
					if (bMoveCheck)
					{
						nStartMap = GameGlobal.m_pSlotInfo.nSaveTown;
						// The route starts from the save town while the loading menu is opened.
						Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/loading/loading_menu", 4));
					}
					else
					{
						this.AutoMove_Info_Init(false);
						return -1;
					}
				}
				else
				{
					nStartMap = this.cMap.m_nCurMap;
				}
	
				// On a failed search only message 28 is shown, and the state stays START.
				if (!this.AutoPathSearch(nStartMap, nTarget))
				{
					Singleton<ToastManager>.Instance.ShowMessage(28);
				}
				else
				{
					this.AutoPathMove();
				}
			}
			else
			{
				// Quick move skips the search and returns the possibly remapped target.
				return nTarget;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// Returns true only when a route was found and the first hop issued. Being already on the
	/// target map, or passing bQuickMove, just stops travel. On success SetAutoMoveInfo_Init does
	/// not touch pAutoSearch, so the route survives, and nMoveMapNo stores the destination for
	/// later SetAutoMove_MoveMap calls.
	/// </summary>
	public bool SetAutoMove_WorldMap(int nTargetMap, bool bQuickMove, bool bMoveCheck)
	{
		if (this.cMap.m_nCurMap == nTargetMap)
		{
			if (bMoveCheck)
			{
				Singleton<ToastManager>.Instance.ShowMessage(46);
			}
			
			this.AutoMove_Info_Init(false);	
		}
		else if (!bQuickMove)
		{
			//for move map, move map after pathfind
			nTargetMap = MapMoveManager.Instance.MapChange_Move(nTargetMap);

			// These two destinations are swapped for other map numbers before the search.
			if (nTargetMap == 138)//lvl town -> arena_town
			{
				nTargetMap = 32;
			}
			else if (nTargetMap == 137)//new town -> gold_town
			{
				nTargetMap = 3;
			}

			int nCurMap;
			int nCurMapKind = DataUtil.GetInfo(8, 0, (int)this.cMap.m_nCurMap, 2);//0: map info, 1: map_kind, 2: main kind
			if (nCurMapKind == 6 || nCurMapKind == 8) //agit, arena
			{
				Singleton<ToastManager>.Instance.ShowMessage(20);
				this.AutoMove_Info_Init(false);
				return false;
			}
			if (nCurMapKind == 12)//rest : warp to savetown
			{
				if (bMoveCheck)
				{
					nCurMap = GameGlobal.m_pSlotInfo.nSaveTown;
					if (this.cMapMoveManager.SetMapMove(nCurMap) != 1)
					{
						Singleton<SceneController>.Instance.ChangeScene("game_scene");
					}
				}
				else
				{
					this.AutoMove_Info_Init(false);
					return false;
				}
			}
			else if (nCurMapKind == 11)//work
			{
				if (bMoveCheck)
				{
					nCurMap = GameGlobal.m_pSlotInfo.nSaveTown;
					Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/loading/loading_menu", 4));
				}
				else
				{
					this.AutoMove_Info_Init(false);
					return false;
				}
			}
			else
			{
				nCurMap = (int)this.cMap.m_nCurMap;
			}

			if (!this.AutoPathSearch(nCurMap, nTargetMap))
			{
				Singleton<ToastManager>.Instance.ShowMessage(28);
			}
			else
			{
				this.SetAutoMoveInfo_Init(AUTOMOVE_STATE_START, AUTOMOVE_KIND_WORLDMAP);
				this.pAutoMove.nMoveType = 1;//giant mon
				this.pAutoMove.nMoveMapNo = nTargetMap;
	
				this.AutoPathMove();
				return true;
			}
		}
		else
		{
			this.AutoMove_Info_Init(false);	
		}

		return false;
	}

	//check portal
	public int MovePortal_Check(int nTargetMap)
	{
		nTargetMap = Util.GetNo(nTargetMap);
		
		for (int i = 0; i < 4; i++)
		{
			CPortal pPortal = this.cMap.m_pMapInfo.pPortal[i];

			int nX = pPortal.ptTile.x;
			int nY = pPortal.ptTile.y;

			if (nX == 0 && nY == 0)
			{
				continue;
			}

			Util.SetPointTile(this.pAutoMove.ptTarget, nX, nY);
			if (pPortal.nLinkMap == nTargetMap)
			{
				this.SetAutoMoveInfo(1, (10 + i), this.pAutoMove.ptTarget);
				return -1;
			}
			else if (pPortal.nLinkMap == 47)//hive base
			{
				if (nTargetMap == 45 || nTargetMap == 46)
				{
					this.SetAutoMoveInfo(1, (10 + i), this.pAutoMove.ptTarget);
					return -1;
				}
			}
		}
	
		return nTargetMap;
	}

	//automove main
	public void SetAutoMoveInfo_Init()
	{
		this.pAutoMove.nKind = AUTOMOVE_KIND_NONE;
		this.pAutoMove.nState = AUTOMOVE_STATE_NONE;
		this.pAutoMove.nMoveType = 0;
		this.pAutoMove.nMoveNo = 0;
		this.pAutoMove.nMoveMapNo = -1;
		Util.SetPoint(this.pAutoMove.ptTarget, 0, 0);
		Util.FindPath_Init(this.pAutoMove.pFindPath);
	
		if (this.cHero.m_pHero.nAction == 1)
		{
			this.cHero.Hero_SetState(0, this.cHero.m_pHero.nAngle);
		}
	}
	
	public void SetAutoMoveInfo_Init(int nState, int nKind)
	{
		this.pAutoMove.nKind = nKind;
		this.pAutoMove.nState = nState;
		this.pAutoMove.nMoveType = 0;
		this.pAutoMove.nMoveNo = 0;
		Util.SetPoint(this.pAutoMove.ptTarget, 0, 0);
		Util.FindPath_Init(this.pAutoMove.pFindPath);
	}
	
	/// <summary>
	/// Setting a target copies the saved quest selection back and hides the auto display.
	/// </summary>
	public void SetAutoMoveInfo(int nMoveType, int nMoveNo, CPoint ptTarget)
	{
		this.pAutoMove.nState = AUTOMOVE_STATE_SETTING;//start = 1, setting = 2: target set
		this.pAutoMove.nMoveType = nMoveType;
		this.pAutoMove.nMoveNo = nMoveNo;
		Util.SetPoint(this.pAutoMove.ptTarget, ptTarget);
		
		this.cQuestManager.m_nAutoQuest = this.cQuestManager.m_nTempAutoQuest;
		
		AutoAttackModule autoAttackModule = AutoAttackModule.Instance;
		if (autoAttackModule != null)
		{
			autoAttackModule.SetDisplayAuto(false);
		}
	}

	public bool IsPlayingAuto()
	{
		return !(this.pAutoMove.nState == AUTOMOVE_STATE_NONE);
	}
	
	public int GetAutoMoveKind()
	{
		return this.pAutoMove.nKind;
	}

	//return : is auto move end(true, false)
	public bool AutoMoveTarget_Proc()
	{
		if (this.pAutoMove.nState == AUTOMOVE_STATE_NONE || this.pAutoMove.nMoveType == 0)
		{
			return false;
		}
	
		if (this.pAutoMove.nState == AUTOMOVE_STATE_SETTING)
		{
			this.cMap.PathSearch(
				this.pAutoMove.pFindPath,
				this.cHero.m_pHero.ptHero,
				this.pAutoMove.ptTarget);
			this.pAutoMove.nState = AUTOMOVE_STATE_APPLY;
		}
		else if (this.pAutoMove.nState == AUTOMOVE_STATE_APPLY)
		{
			return this.cHero.Hero_AutoMove(this.pAutoMove);
		}
	
		return false;
	}

	public void AutoPathSearch_Init()
	{
		Util.Memset(this.pAutoSearch.queue, 0);
		Util.Memset(this.pAutoSearch.origin, 0);
		Util.Memset(this.pAutoSearch.nPathStatus, 0);
		this.pAutoSearch.front = 0;
		this.pAutoSearch.rear = 0;
		this.pAutoSearch.nIndex = 0;
		// nSearchMap entries are cleared to -1, not 0.
		Util.Memset(this.pAutoSearch.nSearchMap, -1);
	}
	
	/// <summary>
	/// Breadth-first search: queue lists maps in discovery order, and origin holds each one's
	/// predecessor at the same index. nPathStatus marks maps as 1 (queued) or 2 (expanded). Each
	/// map has four link values, where 0 means none and the value mod 1000 is the map number. The
	/// search returns false once 1000 entries are exceeded.
	/// </summary>
	public bool AutoPathSearch(int nStartMap, int nTargetMap)
	{
		this.AutoPathSearch_Init();
		
		this.pAutoSearch.queue[this.pAutoSearch.rear] = nStartMap;
		this.pAutoSearch.origin[this.pAutoSearch.rear] = -1;
		this.pAutoSearch.rear++;
		
		int nCurMap;
		while (this.pAutoSearch.front != this.pAutoSearch.rear)
		{
			nCurMap = this.pAutoSearch.queue[this.pAutoSearch.front];
			if (nCurMap == nTargetMap)
			{
				break;
			}
	
			int[] mapList = DataUtil.GetInfoArray(8, 0, nCurMap, 6, 4); // tb_map.mapno:linkmap1~4 ex ) 13:24:0:0:0
			for (int i = 0; i < 4; i++)
			{
				if (mapList[i] == 0)
				{
					continue;//parallel pathfind next element
				}
				
				int nNextMap = mapList[i] % 1000;
				
				if ( !this.PathPossibleCheck(nCurMap, nNextMap) )
				{
					//queue overflow
					return false;
				}
			}
	
			//change map status, check : complete
			this.pAutoSearch.nPathStatus[nCurMap] = 2;
			if (++this.pAutoSearch.front >= 1000)
			{
				//queue overflow
				return false;
			}
		}
		
		// The target is written first, then each predecessor found walking backwards; the start
		// map is stored without advancing nIndex. Example: route A→B→C gives nSearchMap C, B, A
		// with nIndex 2, so AutoPathMove next takes index 1, which is B.
		this.pAutoSearch.nSearchMap[this.pAutoSearch.nIndex++] = nCurMap = nTargetMap;
		
		//from tail to head
		int nTail = Util.GetTailMapIndex(this.pAutoSearch.queue);
		int nTmpTail = Util.GetTailMapIndex(this.pAutoSearch.origin);
	
		int nTmpCurMap, nOriginMap;
		while (nTail != 0)
		{
			nTmpCurMap = this.pAutoSearch.queue[Util.MAX(0, --nTail)];
			nOriginMap = this.pAutoSearch.origin[Util.MAX(0, --nTmpTail)];
			// Entries for other maps are passed over; only the entry matching the current map
			// gives its predecessor.
			if (nTmpCurMap != nCurMap)
			{
				continue;
			}
			
			nCurMap = nOriginMap; //node map == origin map
			if (nCurMap == nStartMap) //complete search path
			{
				this.pAutoSearch.nSearchMap[this.pAutoSearch.nIndex] = nCurMap;
				return true;
			}
			else
			{
				this.pAutoSearch.nSearchMap[this.pAutoSearch.nIndex++] = nCurMap; //auto move position elements			
			}
		}
	
		return false;
	}
	
	/// <summary>
	/// Returns false only when the queue is full. A negative map, a map whose open entry is 0, or
	/// an already queued map is skipped and still returns true.
	/// </summary>
	public bool PathPossibleCheck(int nCurMap, int nNextMap)
	{
		int[] nOpenList = this.cSystemManager.GetMapOpen();
		if (this.pAutoSearch.rear >= 1000)
		{
			return false;
		}
		
		if (nNextMap < 0 || nOpenList[nNextMap] == 0 || this.pAutoSearch.nPathStatus[nNextMap] > 0)
		{
			return true;
		}
	
		this.pAutoSearch.queue[this.pAutoSearch.rear] = nNextMap;//map element
		this.pAutoSearch.origin[this.pAutoSearch.rear] = nCurMap;//origin element 
		this.pAutoSearch.nPathStatus[nNextMap] = 1;//change map status
		this.pAutoSearch.rear++;
		
		return true;
	}
	
	/// <summary>
	/// Decrements nIndex to reach the next hop. If it drops below 0, the reset sets nIndex to 0 and
	/// entry 0 reads -1.
	/// </summary>
	public void AutoPathMove()
	{
		if (--this.pAutoSearch.nIndex < 0)
		{
			this.AutoPathSearch_Init();
		}
	
		int nAutoMoveMap = this.pAutoSearch.nSearchMap[this.pAutoSearch.nIndex];
		
		this.MovePortal_Check(nAutoMoveMap);
	}
}
