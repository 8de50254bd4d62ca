/// <summary>
/// Tracks seven boss gates, tied to map objects 30 to 36, and drives entry into boss and raid
/// dungeons. A gate's state is a map number and a mode. SetBossGateOpen records the current map on
/// the gate when one of the map's first four portals has nKind 1, and marks that portal state 2.
/// GetBossGateOpen and HellOpen_Check later look gates up by map number. BossGateState_Check either
/// hands off to portal auto-move for an opened gate or walks the hero to the gate object.
/// Initialize must run before any method that uses the cached Map, BattleChar, MapObject or Hero.
/// </summary>
public class DungeonBossManager
{
	public const int TYPE_PURE = 0;
	public const int TYPE_GATEKEY = 1;

	private Hero cHero;
	private Map cMap;
	private BattleChar cBattleChar;
	private MapObject cMapObject;

	public CBossGate[] m_pBossGate =  new CBossGate[7];
	CPoint ptTarget = new CPoint();

	/// <summary>
	/// Fills all seven slots so every gate index from 0 to 6 is non-null before any lookup.
	/// </summary>
	private DungeonBossManager()
	{
		for (int i = 0; i < 7; i++)
		{
			m_pBossGate[i] = new CBossGate();
		}
	}

	private static DungeonBossManager _instance = null;
	public int m_nCurGate { get; set; }

	public int m_nBossFriend { get; set; }		// 파티원 수 저장 레이드던전 이외에는 사용하지 않는다.
	public int m_nBossMode { get; set; }				// 던전 모드 (0 : 레이드 던전 이외 1 : 레이드 던전)
	public int m_nBossGrade { get; set; }				// 난이도
	public int m_nBossMapNo { get; set; }				// 레이드 던전 맵 번호
	public bool m_bBossFriendEntrance { get; set; }		// 던전맵 이동이 서버로부터의 입장지시로 확인 / false면 그냥 던전 입장

	public static DungeonBossManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new DungeonBossManager();
			}
			return _instance;
		}
	}

	public void Initialize()
	{
		cHero = Hero.Instance;
		cMap = Map.Instance;
		cBattleChar = BattleChar.Instance;
		cMapObject = MapObject.Instance;
	}

	/// <summary>
	/// Pure mode passes operation 0 and gate keys pass operation 1, so the stored nMode becomes -1
	/// or 0. The view is closed afterwards.
	/// </summary>
	public void DoBossGate(int type, int mapCode)
	{
		if (type == TYPE_PURE)
		{
			SetBossGateOpen(m_nCurGate, 0);
		}
		else
		{
			SetBossGateOpen(m_nCurGate, 1);
		}

		Singleton<SceneController>.Instance.CloseView();
	}

	/// <summary>
	/// Pure counts come from PureManager. Otherwise the count is the bundle value of the inventory
	/// item found under the negated gate-key id, or 0 when the player holds none.
	/// </summary>
	public int GetHaveBossGateMaterial(int type, int mapType)
	{
		if (type == TYPE_PURE)
		{
			return PureManager.Instance.GetCurPure();
		}

		int havePure = 0;
		Inventory inven = Inventory.Instance;

		CItem item = inven.GetItem(-ItemManager.FUNCITEM_GATEKEY);

		if(item != null)
		{
			havePure = item.prBundle.GetValue ();
		}

		return havePure;
	}

	/// <summary>
	/// 보스맵 하트 조건를 체크해서 자동이동셋팅까지 한다.
	/// </summary>
	public int BossGateState_Check(int nDataKind, int nCode)
	{
		Util util = Util.Instance;
		AutoMove autoMove = AutoMove.Instance;

		// Object indices 30 to 36 map to gates 0 to 6. Missing objects are skipped, and the first
		// object found ends the loop.
		for (int i = 30; i < 37; i++)
		{
			int m = cMapObject.GetQbjectIndex(i);

			if (m < 0)
			{
				continue;
			}

			if(m_pBossGate[i-30].nMap > 0)
			{
				// A gate that already holds a map sends the hero through portal auto-move toward
				// the map in column 12 of nCode's data, and returns that result.
				int nMap = DataUtil.GetInfo(nCode, 12);
				return autoMove.MovePortal_Check(nMap);
			}
			else
			{// 인장 또는 문지기가 없는 경우
				Util.SetPoint(ptTarget, cMapObject.m_pMapObj[m].ptObj);

				// 문지기 로딩한 위치에서 y축으로 96픽셀 내려준다.
				Util.SetPoint(ptTarget, ptTarget.x, ptTarget.y + 96);
				  

				cMapObject.m_nTargetObj = m;								// 해당 문지기의 위치를 기억한다.
				autoMove.SetAutoMoveInfo(3, m, ptTarget); // 해당 위치까지 오토무브 설정
			}

			break;
		}

		// -1 means no portal move was started: either no gate object exists, or the hero was set
		// walking to one.
		return -1;
	}

	/// <summary>
	/// 서버에서 문지기의 열임 상태 전송시 이 함수로 들어옴ㄴ
	/// </summary>
	public void SetBossGateOpen(int gateNo, int operation, byte[] packets, int[] offset)
	{
		Inventory pInven = Inventory.Instance;

		CBossGate pBossGate = (CBossGate)m_pBossGate[gateNo];
		int objectNo = gateNo + 30;

		// This server-side overload also plays the open sound, and it sets nMode after the portal
		// scan. If no portal has nKind 1, nMap keeps its old value.
		for (int i = 0; i < 4; i++)
		{
			CPortal pPortal = (CPortal)cMap.m_pMapInfo.pPortal[i];

			if(pPortal.nKind != 1)
			{
				continue;
			}

			pBossGate.nMap = cMap.m_nCurMap;
            pPortal.nState = 2;
			Singleton<SoundManager>.Instance.Sound_Play(SoundManager.SOUND_BOSSGATE_OPEN, true);

			break;
		}


		pBossGate.nMode = operation - 1;
	}

	/// <summary>
	/// 보스맵 던전, 지옥알림사, 악마의 문 접속 시 이 함수로 들어옴ㄴ
	/// </summary>
	public void SetBossGateOpen(int gateNo, int operation)
	{
		Inventory pInven = Inventory.Instance;

		CBossGate pBossGate = (CBossGate)m_pBossGate[gateNo];
		int objectNo = gateNo + 30;

		// nMode is operation - 1, so operation 1 gives 0. Only the first of the four portals with
		// nKind 1 is opened.
		pBossGate.nMode = operation - 1;

		for (int i = 0; i < 4; i++)
		{
			CPortal pPortal = (CPortal)cMap.m_pMapInfo.pPortal[i];

			if (pPortal.nKind != 1)
			{
				continue;
			}

			pBossGate.nMap = cMap.m_nCurMap;
			pPortal.nState = 2;

			return;
		}
	}

	/// <summary>
	/// Gates reset by BossMap_Entrance hold nMap 0, so a query for map 0 also matches them.
	/// </summary>
	public bool GetBossGateOpen(int nMap)
	{
		for (int i = 0; i < 7; i++)
		{
			if (m_pBossGate[i].nMap == nMap)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns the mode of the first gate on nMap, or 0 when none matches. A gate-key open also
	/// stores 0, so the two cases look the same.
	/// </summary>
	public int HellOpen_Check(int nMap)
	{
		for (int i = 0; i < 7; i++)
		{
			if (m_pBossGate[i].nMap == nMap)
			{
				return m_pBossGate[i].nMode;
			}
		}

		return 0;
	}

	public void BossMap_Entrance(int nMap, int nClosePortal, int nLinkPortal)
	{
		CSlotInfo pSlotInfo = GameGlobal.m_pSlotInfo;

		// The entry portal is set to state 1, and the current gate is reset so it no longer
		// reports open for its map.
		cMap.m_pMapInfo.pPortal[nClosePortal].nState = 1;

		m_pBossGate[m_nCurGate].nMap = 0;
		m_pBossGate[m_nCurGate].nMode = 0;

		m_nBossMode = 0;			// 레이드던전 모드
		m_nBossGrade = 0;				// 난이도
		m_nBossMapNo = nMap;

		// nNextMap must be set before MapMove_QuestCheck, which receives it.
		pSlotInfo.nNextMap = Util.GetNo(nMap);		// 보스맵 번호

		cMap.m_nOutPortal = nLinkPortal;

		MapMoveManager.Instance.MapMove_QuestCheck(pSlotInfo.nNextMap);		// 여기서 아이템 사용 받아온다.
	}

	/// <summary>
	/// 레이드던전 입장
	/// </summary>
	public void BossMap_Entrance(int nMap)
	{
		// Raid entry sets mode 1 and the entrance flag before the request is sent. The grade is
		// derived from the same dungeon code.
		m_nBossMode = 1;
		m_nBossMapNo = nMap;
		Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/loading/loading_menu", 11));
		m_bBossFriendEntrance = true;

		EnterDungeonProtocol eProto = (EnterDungeonProtocol)ProtocolFactory.Create(139);
		eProto.DungeonCode = RealTimeDungeonManager.Instance.DungeonCode;
		Singleton<GameNetwork>.Instance.SendProtocol(eProto);
		
		m_nBossGrade = Util.GetType(RealTimeDungeonManager.Instance.DungeonCode);		// 난이도
	}

	public void BattleFriendPos_Setting(CPoint ptPos)
	{
		// m_nBossFriend is counted only by SetBattleFriendCount, in raid mode. At 0, no companions
		// are placed.
		if(m_nBossFriend == 0 )
		{
			return;
		}

		// Slots with a character DB id of 0 are empty. Occupied slots are loaded, placed at ptPos
		// and set to state 0, facing the hero's angle.
		for (int i = 0; i < 3; i++)
		{
			CBattleObj pBattle = cBattleChar.m_pBattle[i];

			if(pBattle.pCharInfo.nCharDBID == 0)
			{
				continue;
			}

			cBattleChar.Battle_SpriteLoad(pBattle);
			cBattleChar.Battle_SetPos(pBattle, ptPos.x, ptPos.y);
			cBattleChar.Battle_SetState(pBattle, 0, cHero.m_pHero.nAngle);
		}
	}

	public void SetBattleFriendCount()
	{
		if(m_nBossMode == 0)
		{
			return;
		}

		// The count starts at 1 for the hero and adds one per occupied slot, so it ranges from 1
		// to 4. For example, two companions give 3.
		m_nBossFriend = 1;

		for (int i = 0; i < 3; i++)
		{
			CBattleObj pBattle = cBattleChar.m_pBattle[i];

			if (pBattle.pCharInfo.nCharDBID == 0)
			{
				continue;
			}

			m_nBossFriend += 1;
		}		

		RealTimeDungeonManager.Instance.m_nAliveFriend = m_nBossFriend;

		AutoMove.Instance.AutoMove_Info_Init(true);
	}
}
