/// <summary>
/// Loads, updates and draws a map's placed objects in three groups: up to 100 interactive map
/// objects, tile objects drawn on their own, and front objects drawn last. Loaders read each record
/// from a byte buffer through a one-element cursor array. They share a ten-slot sprite cache keyed
/// by object number, so objects with the same number reuse one sprite. Object_Proc moves each
/// object between idle state 0 and selected state 1 as the hero comes near, and Object_TouchCheck
/// turns a touch on a selected object into lifting, a menu or a popup. Initialize must run before
/// any loader.
/// </summary>
public class MapObject {
	/// <summary>
	/// Size of m_pMapObj and of the block of map sort slots reserved in MapObject_SortInit.
	/// </summary>
	public const int MAX_MAPOBJECT_COUNT = 100;

	private static MapObject _instance = null;

	/// <summary>
	/// Entries are created once and reused; the loaders fill them from index 0 upward, and
	/// m_nMapObjCount tells the update and touch loops how many are filled.
	/// </summary>
	public CMapObj[] m_pMapObj;
	/// <summary>
	/// Ten sprite slots filled in order by the loaders; m_nMapObjSprCount is the next free slot.
	/// </summary>
	public CSprite[] m_pMapObjSpr;
	public CMapObj[] m_pTileObj;
	public CMapObj[] m_pFrontObj;
	/// <summary>
	/// Maps an object number from Util.GetNo to its slot in m_pMapObjSpr, with -1 meaning not
	/// loaded yet. After construction every entry is 0, and only MapObject_Release sets them to -1,
	/// so it has to run before the first load.
	/// </summary>
	public int[] m_nMapObjLoad;
	public int m_nTileObjCount;
	public int m_nMapObjCount;
	public int m_nFrontObjCount;
	public int m_nMapObjSprCount;
	public int m_nTargetObj = -1;

	private ForceSprite cSprite;
	private Map cMap;
	private Hero cHero;
	private Util cUtil;
	private Graphics cGraphics;
	private Particle cParticle;
	private QuestManager cQuestManager;
	private SelectEffect cSelectEffect;
	private SystemManager cSystemManager;
	private DungeonBossManager cDungeonBossManager;
	private CSBInfo sb;
	
	/// <summary>
	/// Scratch shapes reused by the hit tests; each call overwrites them.
	/// </summary>
	private CRect pTouch = new CRect();
	private CRect pRect = new CRect();
	private CPoint ptCenter = new CPoint();

	public static MapObject Instance {
		get {
			if( _instance == null ) {
				_instance = new MapObject();
			}
			return	_instance;
		}
	}
	public MapObject() {
		m_pMapObj = new CMapObj[MAX_MAPOBJECT_COUNT];

		for(int i=0;i<MAX_MAPOBJECT_COUNT;i++) {
			m_pMapObj[i] = new CMapObj();
		}

		m_pMapObjSpr = new CSprite[10];
		for(int i=0;i<10;i++) {
			m_pMapObjSpr[i] = new CSprite();
		}

		m_nMapObjLoad = new int[60];
	}

	/// <summary>
	/// Caches the other singletons that every loader, update and draw method reads, so this has to
	/// run before any of them.
	/// </summary>
	public void Initialize() {
		cSprite = ForceSprite.Instance;
		cMap = Map.Instance;
		cHero = Hero.Instance;
		cUtil = Util.Instance;
		cGraphics = Graphics.Instance;
		cParticle = Particle.Instance;
		cQuestManager = QuestManager.Instance;
		cSelectEffect = SelectEffect.Instance;
		cSystemManager = SystemManager.Instance;
		cDungeonBossManager = DungeonBossManager.Instance;
		sb = CSBInfo.Instance;

		Util.SetPoint( ptCenter, 400, 240 );
	}

	/// <summary>
	/// Registers map object i in sort slot 60 + i with the values 8, 0 and i, so object 5 uses slot
	/// 65. It also marks every object as not live until a loader fills it.
	/// </summary>
	public void MapObject_SortInit() {
		int	i, ii;
		ii = 60;

		for( i = 0; i < MAX_MAPOBJECT_COUNT; i++ ) {
			cMap.Set_ObjectSort_Info( cMap.m_pSort[ ii + i ], 8, 0, i );
			m_pMapObj[i].bLive = false;
		}
	}

	/// <summary>
	/// Allocates new front objects once m_nFrontObjCount has been set; a count of zero or less
	/// keeps the earlier array.
	/// </summary>
	public void FrontObject_LoadInit() {
		int	i;

		if( m_nFrontObjCount <= 0 )
			return;

		m_pFrontObj = new CMapObj[ m_nFrontObjCount ];

		for( i = 0; i < m_nFrontObjCount; i++ ) {
			m_pFrontObj[i] = new CMapObj();
		}
	}

	/// <summary>
	/// Replaces the tile list with nCount objects read back to back from pData, with nSkip[0]
	/// advanced past each record. A zero or negative count leaves the current list and count
	/// unchanged.
	/// </summary>
	public void TileObject_Load( byte[] pData, int[] nSkip, int nCount ) {
		int	i;

		if( nCount <= 0 )
			return;

		m_nTileObjCount = nCount;

		m_pTileObj = new CMapObj[ nCount ];
		for( i = 0; i < nCount; i++ ) {
			m_pTileObj[i] = new CMapObj();
			TileObject_Load( m_pTileObj[i], pData, nSkip );
		}
	}

	/// <summary>
	/// Reads one record at the cursor nSkip[0] and advances it: the code as an int, a layer byte,
	/// one ignored byte, then the attribute, x and y as shorts, an animation byte, and width and
	/// height as shorts. Runtime state starts at state 0, alpha 100 and energy 10.
	/// </summary>
	public void ObjectInfo_Load( CMapObj pObj, byte[] pData, int[] nSkip ) {
		pObj.bLive = true;
		pObj.nCode = ByteUtil.ToInt( pData, nSkip );
		pObj.nLayer = ( pData[ nSkip[0]++ ] & 0xFF );
		nSkip[0]++;
		pObj.nAtt = ByteUtil.ToShort( pData, nSkip );
		pObj.ptObj.x = ByteUtil.ToShort( pData, nSkip );
		pObj.ptObj.y = ByteUtil.ToShort( pData, nSkip );
		pObj.nAniNo = ( pData[ nSkip[0]++ ] & 0xFF );
		pObj.nWidth = ByteUtil.ToShort( pData, nSkip );
		pObj.nHeight = ByteUtil.ToShort( pData, nSkip );

		pObj.pAttObjInfo.nState = 0;
		pObj.pAttObjInfo.nAlpha = 100;
		pObj.pAttObjInfo.nEnergy = 10;
		Util.FrameInfo_Init( pObj.pAttObjInfo.pFrameInfo );
	}

	/// <summary>
	/// Uses the same record layout without the leading code, which the caller supplies instead. It
	/// also marks the object as not scripted.
	/// </summary>
	public void ObjectInfo_Load( CMapObj pObj, int nCode, byte[] pData, int[] nSkip ) {
		pObj.pScpObj.bScript = false;
		pObj.bLive = true;
		pObj.nCode = nCode;
		pObj.nLayer = ( pData[ nSkip[0]++ ] & 0xFF );
		nSkip[0]++;
		pObj.nAtt = ByteUtil.ToShort( pData, nSkip );
		pObj.ptObj.x = ByteUtil.ToShort( pData, nSkip );
		pObj.ptObj.y = ByteUtil.ToShort( pData, nSkip );
		pObj.nAniNo = ( pData[ nSkip[0]++ ] & 0xFF );
		pObj.nWidth = ByteUtil.ToShort( pData, nSkip );
		pObj.nHeight = ByteUtil.ToShort( pData, nSkip );

		pObj.pAttObjInfo.nState = 0;
		pObj.pAttObjInfo.nAlpha = 100;
		pObj.pAttObjInfo.nEnergy = 10;
		Util.FrameInfo_Init( pObj.pAttObjInfo.pFrameInfo );

		//////////////////////////////////////////////////////////////
		//게이트 최종 해금 연출 검사임
		if( pObj.nAtt >= 30 && pObj.nAtt <= 36 ) {
			// Attributes 30 to 36 name gates 0 to 6, so 32 becomes gate 2. The gate opens at load
			// time only when field 11 of the current main quest, reduced by Util.GetNo, equals the
			// slot's current map.
			cDungeonBossManager.m_nCurGate = pObj.nAtt - 30;
			CQuestInfo	pInfo = cQuestManager.m_pCurMainQuest;

			int	nLink = DataUtil.GetInfo( pInfo.nCode, 11 );

			if( Util.GetNo( nLink ) == GameGlobal.m_pSlotInfo.nCurMap ) {
				cDungeonBossManager.SetBossGateOpen( cDungeonBossManager.m_nCurGate, 0 );
			}
		}
	}
	
	public void TileObject_Load( CMapObj pTileObj, byte[] pData, int[] nSkip ) {
		ObjectInfo_Load( pTileObj, pData, nSkip );

		int	nNo = Util.GetNo( pTileObj.nCode );

		// A number seen for the first time takes the next free slot. Attribute 100 takes the
		// guild's current theme sprite. Any other attribute loads bundle msd_y_NNN with sprite
		// y_NNN, where NNN is the number padded to three digits, so number 7 gives msd_y_007 and
		// y_007. Later objects with the same number share that slot.
		if( m_nMapObjLoad[nNo] == -1) {
			if(pTileObj.nAtt == 100) {
				int	nInfo = SetThemeInfo(GuildManager.Instance.m_pMyGuild);
				HouseManager.Instance.SetThemeSpr(m_pMapObjSpr[ m_nMapObjSprCount ], nInfo);
			} else {
				SpriteLoader.LoadSprite( m_pMapObjSpr[ m_nMapObjSprCount ], AssetBundles.Bundles.Name( AssetBundles.Bundles.TYPE.OBJECT ), "msd_y_" + string.Format( "{0:D3}", nNo ), "y_" + string.Format("{0:D3}", nNo ) );
			}
			pTileObj.pSpr = m_pMapObjSpr[ m_nMapObjSprCount ];

			m_nMapObjLoad[ nNo ] = m_nMapObjSprCount++;
		} else {
			pTileObj.pSpr = m_pMapObjSpr[ m_nMapObjLoad[ nNo ] ];
		}
	}

	/// <summary>
	/// nIndex[0] is a write cursor into m_pMapObj that this method and the script loaders share, so
	/// their call order fixes each object's index and sort slot.
	/// </summary>
	public void MapObject_Load( int nCode, int[] nIndex, byte[] pData, int[] nSkip ) {
		CMapObj	pMapObj = m_pMapObj[ nIndex[0] ];

		int	nNo = Util.GetNo( nCode );

		ObjectInfo_Load( pMapObj, nCode, pData, nSkip );
		
		// For attribute 200 and above, this looks up the guild's current piece for group nAtt /
		// 100 - 2, so 312 gives group 1.
		int	nInfo = SetFurnitureInfo(GuildManager.Instance.m_pMyGuild, pMapObj.nAtt);
		
		// A furniture piece always takes a new sprite slot, even when its number is cached, and
		// repoints the cache entry to that slot.
		if(nInfo >= 0) {
			HouseManager.Instance.SetFurnitureSpr(m_pMapObjSpr[ m_nMapObjSprCount ], nInfo);
			pMapObj.pSpr = m_pMapObjSpr[ m_nMapObjSprCount ];
			m_nMapObjLoad[ nNo ] = m_nMapObjSprCount++;
		} else if( m_nMapObjLoad[ nNo ] == -1) {
			if(pMapObj.nAtt == 100) {
				int	nTheme = SetThemeInfo(GuildManager.Instance.m_pMyGuild);
				HouseManager.Instance.SetThemeSpr(m_pMapObjSpr[ m_nMapObjSprCount ], nTheme);
			} else {
				SpriteLoader.LoadSprite( m_pMapObjSpr[ m_nMapObjSprCount ], AssetBundles.Bundles.Name( AssetBundles.Bundles.TYPE.OBJECT ), "msd_y_" + string.Format( "{0:D3}", nNo ), "y_" + string.Format("{0:D3}", nNo ) );
			}
			pMapObj.pSpr = m_pMapObjSpr[ m_nMapObjSprCount ];

			m_nMapObjLoad[ nNo ] = m_nMapObjSprCount++;
		} else {
			pMapObj.pSpr = m_pMapObjSpr[ m_nMapObjLoad[ nNo ] ];
		}

		cMap.Set_ObjectSort_Info( 8, 0, nIndex[0], pMapObj.ptObj );

		nIndex[0]++;
		m_nMapObjCount++;

		// Attributes 10 to 13 link to portals 0 to 3. A portal with a negative nLinkMap is given
		// no sprite or position.
		if( pMapObj.nAtt >= 10 && pMapObj.nAtt <= 13 ) {
			CPortal	pPortal = cMap.m_pMapInfo.pPortal[ pMapObj.nAtt - 10 ];

			if( pPortal.nLinkMap >= 0 ) {
				pPortal.pSpr = pMapObj.pSpr;
				Util.SetPoint( pPortal.ptPortal, pMapObj.ptObj );
			}
		}
	}

	/// <summary>
	/// Places a scripted object at tile position nPosX, nPosY on layer 2 with attribute 0, and
	/// keeps nOrder as its script index. Unlike the data loaders, width and height come from the
	/// sprite's animation rather than from a record.
	/// </summary>
	public void ScriptMapObject_Load( int nCode, int nOrder, int nAni, int nDir, int nPosX, int nPosY, int[] nIndex )
	{
		CMapObj pMapObj = m_pMapObj[nIndex[0]];
		int	nNo = Util.GetNo( nCode );

		pMapObj.pScpObj.bScript = true;

		pMapObj.pScpObj.nIndex = nOrder;
		pMapObj.bLive = true;
		pMapObj.nCode = nCode;
		pMapObj.nLayer = 2;
		pMapObj.nAtt = 0;
		Util.SetPointTile( pMapObj.ptObj, nPosX, nPosY );
		pMapObj.nAniNo = nAni;

		pMapObj.pAttObjInfo.nState = 0;
		pMapObj.pAttObjInfo.nAlpha = 100;
		pMapObj.pAttObjInfo.nEnergy = 10;
		Util.FrameInfo_Init( pMapObj.pAttObjInfo.pFrameInfo );

		// Uses the same cache as the data loaders but has no theme case, so a new number is always
		// loaded from the bundle.
		if( m_nMapObjLoad[ nNo ] == -1 ) {
			SpriteLoader.LoadSprite( m_pMapObjSpr[ m_nMapObjSprCount ], AssetBundles.Bundles.Name( AssetBundles.Bundles.TYPE.OBJECT ), "msd_y_" + string.Format( "{0:D3}", nNo ), "y_" + string.Format("{0:D3}", nNo ) );

			pMapObj.pSpr = m_pMapObjSpr[ m_nMapObjSprCount ];

			m_nMapObjLoad[ nNo ] = m_nMapObjSprCount++;
		} else {
			pMapObj.pSpr = m_pMapObjSpr[ m_nMapObjLoad[ nNo ] ];
		}

		pMapObj.nWidth = Util.GetObjectWidth( pMapObj.pSpr, pMapObj.nAniNo );
		pMapObj.nHeight = Util.GetObjectHeight( pMapObj.pSpr, pMapObj.nAniNo );

		cMap.Set_ObjectSort_Info( 8, 0, nIndex[0], pMapObj.ptObj );

		nIndex[0]++;
		m_nMapObjCount++;

		if( pMapObj.nAtt >= 10 && pMapObj.nAtt <= 13 ) {
			CPortal	pPortal = cMap.m_pMapInfo.pPortal[ pMapObj.nAtt - 10 ];

			if( pPortal.nLinkMap >= 0 ) {
				pPortal.pSpr = pMapObj.pSpr;
				Util.SetPoint( pPortal.ptPortal, pMapObj.ptObj );
			}
		}
	}

	/// <summary>
	/// Matches the overload above but takes the attribute from the caller, so the portal link below
	/// can apply.
	/// </summary>
	public void ScriptMapObject_Load( int nCode, int nOrder, int nAni, int nDir, int nPosX, int nPosY, int[] nIndex, int nAtt ) {
		CMapObj pMapObj = m_pMapObj[nIndex[0]];
		int	nNo = Util.GetNo( nCode );

		pMapObj.pScpObj.bScript = true;
		pMapObj.pScpObj.nIndex = nOrder;
		pMapObj.bLive = true;
		pMapObj.nCode = nCode;
		pMapObj.nLayer = 2;
		pMapObj.nAtt = nAtt;
		Util.SetPointTile( pMapObj.ptObj, nPosX, nPosY );
		pMapObj.nAniNo = nAni;

		pMapObj.pAttObjInfo.nState = 0;
		pMapObj.pAttObjInfo.nAlpha = 100;
		pMapObj.pAttObjInfo.nEnergy = 10;
		Util.FrameInfo_Init( pMapObj.pAttObjInfo.pFrameInfo );

		if( m_nMapObjLoad[ nNo ] == -1 ) {
			SpriteLoader.LoadSprite( m_pMapObjSpr[ m_nMapObjSprCount ], AssetBundles.Bundles.Name( AssetBundles.Bundles.TYPE.OBJECT ), "msd_y_" + string.Format( "{0:D3}", nNo ), "y_" + string.Format("{0:D3}", nNo ) );

			pMapObj.pSpr = m_pMapObjSpr[ m_nMapObjSprCount ];

			m_nMapObjLoad[ nNo ] = m_nMapObjSprCount++;
		} else {
			pMapObj.pSpr = m_pMapObjSpr[ m_nMapObjLoad[ nNo ] ];
		}

		pMapObj.nWidth = Util.GetObjectWidth( pMapObj.pSpr, pMapObj.nAniNo );
		pMapObj.nHeight = Util.GetObjectHeight( pMapObj.pSpr, pMapObj.nAniNo );

		cMap.Set_ObjectSort_Info( 8, 0, nIndex[0], pMapObj.ptObj );

		nIndex[0]++;
		m_nMapObjCount++;

		if( pMapObj.nAtt >= 10 && pMapObj.nAtt <= 13 ) {
			CPortal	pPortal = cMap.m_pMapInfo.pPortal[ pMapObj.nAtt - 10 ];

			if( pPortal.nLinkMap >= 0 ) {
				pPortal.pSpr = pMapObj.pSpr;
				Util.SetPoint( pPortal.ptPortal, pMapObj.ptObj );
			}
		}
	}

	/// <summary>
	/// Needs FrontObject_LoadInit to have sized m_pFrontObj, and nIndex must be below
	/// m_nFrontObjCount.
	/// </summary>
	public void FrontObject_Load( int nIndex, byte[] pData, int[] nSkip ) {
		CMapObj	pMapObj = m_pFrontObj[ nIndex ];

		ObjectInfo_Load( pMapObj, pData, nSkip );

		int	nNo = Util.GetNo( pMapObj.nCode );
		if( m_nMapObjLoad[ nNo ] == -1 ) {
			SpriteLoader.LoadSprite( m_pMapObjSpr[ m_nMapObjSprCount ], AssetBundles.Bundles.Name( AssetBundles.Bundles.TYPE.OBJECT ), "msd_y_" + string.Format( "{0:D3}", nNo ), "y_" + string.Format("{0:D3}", nNo ) );

			pMapObj.pSpr = m_pMapObjSpr[ m_nMapObjSprCount ];

			m_nMapObjLoad[ nNo ] = m_nMapObjSprCount++;
		} else {
			pMapObj.pSpr = m_pMapObjSpr[ m_nMapObjLoad[ nNo ] ];
		}
	}

	/// <summary>
	/// Releases the first image of all ten sprite slots, then empties the cache so the next load
	/// starts again at slot 0.
	/// </summary>
	public void MapObject_Release() {
		for( int i = 0; i < 10; i++ ) {
			TextureLoader.Release( m_pMapObjSpr[ i ].pImg[ 0 ] );
		}

		m_nTileObjCount = 0;
		m_nMapObjCount = 0;
		m_nMapObjSprCount = 0;
		Util.Memset( m_nMapObjLoad, -1 );
	}

	public void SetAttObjInfo( CMapObj pMapObj, int nState ) {
		CAttObjInfo	pAttObjInfo = pMapObj.pAttObjInfo;

		pAttObjInfo.nState = nState;
	}
	
	//====================================================
	// 특정 지점에 위치하는 속성 오브젝트 들어 올릴게 있나?
	//====================================================
	public bool Object_TouchCheck(CPoint ptPos)
	{
		// Only objects in state 1, set by Object_Proc when the hero is close, react. A touch that
		// misses a selected object drops it back to state 0, and the first hit ends the scan. A
		// hit on attribute 1 picks it up: the object goes to state 2, the hero to state 1,
		// pLiftObj points at it, and quest completion is checked against its code.
		for(int i=0;i<m_nMapObjCount;i++)
		{
			CMapObj		pMapObj = m_pMapObj[i];
			CAttObjInfo	pAttObjInfo = pMapObj.pAttObjInfo;

			if( pMapObj.nAtt == 1 ) {
				if( pAttObjInfo.nState != 1 ) continue;


				if( Object_Touch_Check( pMapObj, ptPos ) ) {
					pAttObjInfo.nState = 2;

					cHero.m_pHero.nState = 1;
					cHero.m_pHero.pLiftObj = pMapObj;

					cQuestManager.Quest_CompleteCheck(pMapObj.nCode);
					return true;
				} else {
					pAttObjInfo.nState = 0;
				}
			} else if( pMapObj.nAtt == 20 ) {
				if( pAttObjInfo.nState != 1 ) continue;

				if( Object_Touch_Check( pMapObj, ptPos ) ) {
					// Attribute 20 needs system 12 open and attribute 21 needs system 7. When the
					// system is closed, a popup describes it instead of opening the menu.
					if(!cSystemManager.CheckSystemOpen(12))
					{
						SystemClosedPopup	pSystemClosedPopup = ( SystemClosedPopup )PopupController.Instance.AppendPopup( "prefabs/popup/etc/systemclosed_popup" );
						pSystemClosedPopup.InitializeDescription(12);
					}
					else
					{
						SceneController.Instance.AppendMenu( new ChangeMenuInfo( 1, "prefabs/menu/pure/pure_engine_menu" ) );
					}


					return true;
				} else {
					pAttObjInfo.nState = 0;
				}
			} else if( pMapObj.nAtt == 21 ) {
				if( pAttObjInfo.nState != 1 ) continue;

				if( Object_Touch_Check( pMapObj, ptPos ) ) {
					if(!cSystemManager.CheckSystemOpen(7))
					{
						SystemClosedPopup	pSystemClosedPopup = ( SystemClosedPopup )PopupController.Instance.AppendPopup( "prefabs/popup/etc/systemclosed_popup" );
						pSystemClosedPopup.InitializeDescription(7);
					}
					else
					{
						PopupController.Instance.AppendPopup( "prefabs/popup/etc/waypoint_popup" );
					}

					return true;
				} else {
					pAttObjInfo.nState = 0;
				}
			} else if( pMapObj.nAtt >= 200 ) {
				if( pAttObjInfo.nState != 1 ) continue;

				if( Object_Touch_Check( pMapObj, ptPos ) ) {
					// The furniture group is nAtt / 100 - 2, as in SetFurnitureInfo.
					HouseManager.Instance.SetFurniture(2, (pMapObj.nAtt / 100) - 2);
					SceneController.Instance.AppendMenu( new ChangeMenuInfo( 1, "prefabs/menu/guild/furniture_list_menu" ) );

					return true;
				} else {
					pAttObjInfo.nState = 0;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Answers only for furniture; an attribute below 200 returns false without a hit test.
	/// </summary>
	public bool Object_Touch_Check( int nIndex, CPoint ptPos ) {
		CMapObj pAttObj = m_pMapObj[ nIndex ];
		if( pAttObj.nAtt < 200 )
			return false;

		return Object_Touch_Check( pAttObj, ptPos );
	}

	/// <summary>
	/// Uses the first touch rectangle of the object's current animation, moved by the object's
	/// position and the map scroll into screen space. For example, x 500, a rect left of -20 and a
	/// screen start of 300 give a left edge of 180. With no touch rectangle there is no hit.
	/// </summary>
	public bool Object_Touch_Check(CMapObj pMapObj, CPoint ptPos)
	{
		CTouchRect pTouchRect = pMapObj.pSpr.pSprAni[ pMapObj.nAniNo ].rtTouch[0];
		if( pTouchRect == null )
			return false;

		pTouch.left		= pMapObj.ptObj.x + ( int )pTouchRect.rt.left - cMap.ptScreenStart.x;
		pTouch.right	= pMapObj.ptObj.x + ( int )pTouchRect.rt.right - cMap.ptScreenStart.x;
		pTouch.top		= pMapObj.ptObj.y + ( int )pTouchRect.rt.top - cMap.ptScreenStart.y;
		pTouch.bottom	= pMapObj.ptObj.y + ( int )pTouchRect.rt.bottom - cMap.ptScreenStart.y;

		return Util.Check_PtInRect( ptPos, pTouch );
	}

	/// <summary>
	/// Gives the centre of the first touch rectangle in device pixels. The screen point, in an 1100
	/// by 660 space, is flipped so y grows upward, then scaled to UnityEngine.Screen. A point at
	/// (550, 160) on a 2200 by 1320 screen gives (1100, 1000).
	/// </summary>
	public UnityEngine.Vector2 ObjectTouchPosition( CMapObj pMapObj ) {
		CTouchRect pTouchRect = pMapObj.pSpr.pSprAni[ pMapObj.nAniNo ].rtTouch[0];
		int x = ( int )( pTouchRect.rt.left + pTouchRect.rt.right ) / 2;
		int y = ( int )( pTouchRect.rt.top + pTouchRect.rt.bottom ) / 2;

		int ox = pMapObj.ptObj.x + x - cMap.ptScreenStart.x;
		int oy = 660 - ( pMapObj.ptObj.y + y - cMap.ptScreenStart.y );

		ox = ox * UnityEngine.Screen.width / 1100;
		oy = oy * UnityEngine.Screen.height / 660;

		return new UnityEngine.Vector2( ox, oy );
	}

	/// <summary>
	/// Returns the first loaded object in state 1, or null when none is selected.
	/// </summary>
	public CMapObj GetTargetObject() {

		CMapObj	pMapObj;
		CAttObjInfo	pAttObjInfo;
		for(int i=0;i<m_nMapObjCount;i++) {
			pMapObj = m_pMapObj[ i ];
			pAttObjInfo = pMapObj.pAttObjInfo;
			if( pAttObjInfo.nState != 1 ) continue;

			return pMapObj;
		}

		return null;
	}

	/// <summary>
	/// Builds a proximity box centred on the object, with half the object's size plus 64 on each
	/// axis. A width of 100 gives 114, so the box runs from ptObj.x - 114 across 228. Attribute 21
	/// moves the box 100 units up.
	/// </summary>
	public bool Object_PtInRect( CMapObj pMapObj, CPoint pt ) {
		CPoint	ptPos = pMapObj.ptObj;
		int		nWidth = ( pMapObj.nWidth >> 1 ) + 64;
		int		nHeight = ( pMapObj.nHeight >> 1 ) + 64;

		if( pMapObj.nAtt == 21 ) {
			Util.SetRect( pRect, ptPos.x - nWidth, ptPos.y - 100 - nHeight, nWidth << 1, nHeight << 1 );
		} else {
			Util.SetRect( pRect, ptPos.x - nWidth, ptPos.y - nHeight, nWidth << 1, nHeight << 1 );
		}

		return Util.Check_PtInRect( pt, pRect );
	}

	/// <summary>
	/// Hides every tile object with attribute 70.
	/// </summary>
	public void SetWithDie() {
		for( int i = 0; i < m_nTileObjCount; i++ ) {
			CMapObj	pMapObj = m_pTileObj[ i ];
			if( pMapObj.nAtt != 70 ) continue;

			pMapObj.bLive = false;
		}
	}

	/// <summary>
	/// For attribute 200 and above, returns the guild's current furniture for group att / 100 - 2.
	/// Lower attributes give -1, which MapObject_Load reads as not furniture.
	/// </summary>
	public int SetFurnitureInfo(CGuildInfo guild, int att) {
		if(att >= 200) {
			return guild.GetCurFurniture((att / 100) - 2);
		}
		return -1;
	}
	
	public int SetThemeInfo(CGuildInfo guild) {
		return guild.GetCurTheme();
	}

	/// <summary>
	/// Returns the index of the first loaded object with the given attribute, or -1.
	/// </summary>
	public int GetQbjectIndex( int nAtt ) {
		int			nIndex = -1;
		CMapObj		pMapObj;
		
		for(int i=0;i<m_nMapObjCount;i++) {
			pMapObj = m_pMapObj[ i ];

			if( pMapObj.nAtt == nAtt ) {
				nIndex = i;
				break;
			}
		}

		return nIndex;
	}

	/// <summary>
	/// Updates states once per call and is skipped while the hero's state is not 0. bSelect is true
	/// when the hero stands inside the object's Object_PtInRect box, and each attribute kind moves
	/// between states 0 and 1 on that test.
	/// </summary>
	public void Object_Proc() {
		CMapObj pMapObj;
		CAttObjInfo	pAttObjInfo;

		bool	bBase = SceneController.IsCurrentScene("game_scene");

		if( cHero.m_pHero.nState != 0 )
			return;

		bool	bSelect;
		for( int i = 0; i < m_nMapObjCount; i++ ) {
			pMapObj = m_pMapObj[ i ];
			pAttObjInfo = pMapObj.pAttObjInfo;

			bSelect = Object_PtInRect( pMapObj, cHero.m_pHero.ptHero );

			// 들어올림
			if( pMapObj.nAtt == 1 ) {
				// State 2 marks a carried object. Because lifting sets the hero state to 1, the
				// object is set down only after the hero state returns to 0.
				switch( pAttObjInfo.nState ) {
				case 2:
					Object_LiftDown( pMapObj );
					break;
				case 0:
					if( bSelect ) {
						pAttObjInfo.nState = 1;
					}
					break;
				default:
					if( !bSelect ) {
						pAttObjInfo.nState = 0;
					}
					break;
				}
			} else if( pMapObj.nAtt == 3 ) {
				switch( pAttObjInfo.nState ) {
				case 0:
					// Attribute 3 can be selected only while it has energy, and it loses selection
					// when its energy reaches 0.
					if( bSelect && pAttObjInfo.nEnergy > 0 ) {
						pAttObjInfo.nState = 1;
					}
					break;
				default:
					if( !bSelect || pAttObjInfo.nEnergy == 0 ) {
						pAttObjInfo.nState = 0;
					}
					break;
				}
			} else if( pMapObj.nAtt == 20 ) {
				switch( pAttObjInfo.nState ) {
				// State 3 hands over to Object_Operation, and attribute 20 can be selected only in
				// game_scene.
				case 3:
					Object_Operation( pMapObj );
					break;
				case 0:

					if( bBase && bSelect ) {
						pAttObjInfo.nState = 1;
					}
					break;
				default:
					if( !bBase || !bSelect ) {
						pAttObjInfo.nState = 0;
					}
					break;
				}
			} else if( pMapObj.nAtt == 21 ) {
				switch( pAttObjInfo.nState ) {
				case 0:

					if( bSelect ) {
						pAttObjInfo.nState = 1;
					}
					break;
				default:
					if( !bSelect ) {
						pAttObjInfo.nState = 0;
					}
					break;
				}
			} else if( pMapObj.nAtt >= 200 ) {
				switch( pAttObjInfo.nState ) {
				case 0:

					if( bSelect ) {
						pAttObjInfo.nState = 1;
					}
					break;
				default:
					if( !bSelect ) {
						pAttObjInfo.nState = 0;
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Drops the carried object 64 units from the hero along nAngle, taking x from Get_MathSin and
	/// y from minus Get_MathCos. If those give 0 and 1 for angle 0, the object lands at the hero's
	/// x and y - 64. It is selected again only if the hero is still inside its box.
	/// </summary>
	public void Object_LiftDown(CMapObj pMapObj) {
		CPoint	ptHero = cHero.m_pHero.ptHero;
		int		nAngle = cHero.m_pHero.nAngle;
		double cos = Util.Get_MathSin( nAngle );
		double sin = -Util.Get_MathCos( nAngle );

		CAttObjInfo	pAttObjInfo = pMapObj.pAttObjInfo;
		int nX = Util.ROUND_OFF( cos * 64 );
		int nY = Util.ROUND_OFF( sin * 64 );

		Util.SetPoint( pMapObj.ptObj, ptHero.x + nX, ptHero.y + nY  );

		if( Object_PtInRect( pMapObj, ptHero ) ) {
			pAttObjInfo.nState = 1;
		} else {
			pAttObjInfo.nState = 0;
		}
	}

	/// <summary>
	/// Selects the object again if the scene is game_scene and the hero is near, and otherwise
	/// idles it. In both cases it then checks quest completion against the object's code.
	/// </summary>
	public void Object_Operation(CMapObj pMapObj) {
		CPoint	ptHero = cHero.m_pHero.ptHero;
		CAttObjInfo	pAttObjInfo = pMapObj.pAttObjInfo;

		if( SceneController.IsCurrentScene("game_scene") && Object_PtInRect( pMapObj, ptHero ) ) {
			pAttObjInfo.nState = 1;
		} else {
			pAttObjInfo.nState = 0;
		}

		cQuestManager.Quest_CompleteCheck(pMapObj.nCode);
	}

	/// <summary>
	/// Draws tile objects in screen space and stops at the first one that is not live.
	/// </summary>
	public void TileObject_Draw()
	{
		int	px, py;
		CMapObj pTileObj;
		for(int i=0;i<m_nTileObjCount;i++) {
			pTileObj = m_pTileObj[i];
			if(!pTileObj.bLive) return;

			px = pTileObj.ptObj.x - cMap.ptScreenStart.x;
			py = pTileObj.ptObj.y - cMap.ptScreenStart.y;

			cSprite.Sprite_drawAni(pTileObj.pSpr, null, pTileObj.nAniNo, pTileObj.pFrameInfo, px, py, 1);
		}
	}

	public void Object_Draw( int nObjIndex ) {
		CMapObj	pMapObj = m_pMapObj[ nObjIndex ];
		if( !pMapObj.bLive ) return;

		CAttObjInfo	pAttObjInfo = pMapObj.pAttObjInfo;
		int	px, py;
		px = pMapObj.ptObj.x - cMap.ptScreenStart.x;
		py = pMapObj.ptObj.y - cMap.ptScreenStart.y;
		// Marker animations indexed by attribute 0 to 7; entry 6 also serves attributes 20, 21 and
		// 200 and above.
		int[] nSrcCode = {
			0, 0, 0, 0, 299, 0, 299, 301
		};
		
		if( ( pMapObj.nAtt >= 1 && pMapObj.nAtt <= 7 )
		   || ( pMapObj.nAtt == 20 )
		   || ( pMapObj.nAtt >= 30 && pMapObj.nAtt <= 36 )
		   || ( pMapObj.nAtt == 21 )
		   || ( pMapObj.nAtt >= 200 )
		  ) {
			// Objects being carried (state 2) or with no energy are not drawn.
			if( pAttObjInfo.nState == 2 || pAttObjInfo.nEnergy == 0 ) return;
			// Alpha pulses by rising 4 per draw. Values up to 100 draw as they are, 101 to 199
			// draw as 200 minus the value, and reaching 200 resets it to 0 with a plain draw. From
			// the loaded 100, the first draw uses 104 and shows 96.
			pAttObjInfo.nAlpha += 4;
			
			if(pAttObjInfo.nAlpha <= 100)
				cSprite.Sprite_drawAni_Screen(pMapObj.pSpr, GameGlobal.m_pCommonSpr, pMapObj.nAniNo, pMapObj.pFrameInfo, px, py, 1, pAttObjInfo.nAlpha);
			else if(pAttObjInfo.nAlpha < 200)
				cSprite.Sprite_drawAni_Screen(pMapObj.pSpr, GameGlobal.m_pCommonSpr, pMapObj.nAniNo, pMapObj.pFrameInfo, px, py, 1, 200-pAttObjInfo.nAlpha);
			else {
				pAttObjInfo.nAlpha = 0;
				cSprite.Sprite_drawAni(pMapObj.pSpr, GameGlobal.m_pCommonSpr, pMapObj.nAniNo, pMapObj.pFrameInfo, px, py, 1);
			}

			// A selected object gets a marker half its height above its position. Attributes 30 to
			// 36 get no marker.
			if(pAttObjInfo.nState == 1) {
				if(pMapObj.nAtt <= 7)
					cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, nSrcCode[pMapObj.nAtt], pAttObjInfo.pFrameInfo, px, py - (pMapObj.nHeight >> 1), 1);
				else if(pMapObj.nAtt == 20 || pMapObj.nAtt == 21 || pMapObj.nAtt >= 200)
					cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, nSrcCode[6], pAttObjInfo.pFrameInfo, px, py - (pMapObj.nHeight >> 1), 1);

				if( pMapObj.nAtt == 3 ) {
					// Attribute 3 also shows its energy bar, clipped using GetClipValue.
					int ng = Util.GetClipValue( 70, pAttObjInfo.nEnergy, 10 );

					cSprite.Sprite_draw( GameGlobal.m_pWarSpr, null, 5, 10, px, py );
					cSprite.Sprite_Clipdraw( GameGlobal.m_pWarSpr, 5, 11, px, py, ng, 1 );
				}
			}
		} else if( pMapObj.nAtt >= 10 && pMapObj.nAtt <= 13 ) {
			// Portals use the portal's nKind as the animation number and are hidden while its
			// state is 0.
			CPortal	pPortal = cMap.m_pMapInfo.pPortal[ pMapObj.nAtt - 10 ];
			
			if( pPortal.nState != 0 ) {
				cSprite.Sprite_drawAni( pMapObj.pSpr, null, pPortal.nKind, pMapObj.pFrameInfo, px, py, 1 );
			}
		} else if(pMapObj.nAtt < 200) {
			// On dark maps the draw is wrapped in a zoom effect, which is reset right after.
			if(cMap.m_nMapDark == 1) {
				cGraphics.Set_ZoomEffect( 201, px, py, 0, 100, 100, 99 );
			}
			cSprite.Sprite_drawAni(pMapObj.pSpr, null, pMapObj.nAniNo, pMapObj.pFrameInfo, px, py, 1);
			cGraphics.ZoomEffect_Init();
		}
		
	}

	/// <summary>
	/// Draws front objects the same way as plain map objects, including the dark-map effect, and
	/// stops at the first one that is not live.
	/// </summary>
	public void FrontObject_Draw()
	{
		int	px, py;
		CMapObj pMapObj;

		for(int i=0;i<m_nFrontObjCount;i++) {
			pMapObj = m_pFrontObj[i];
			if(!pMapObj.bLive) return;

			px = pMapObj.ptObj.x - cMap.ptScreenStart.x;
			py = pMapObj.ptObj.y - cMap.ptScreenStart.y;
			
			if(cMap.m_nMapDark == 1) {
				cGraphics.Set_ZoomEffect( 201, px, py, 0, 100, 100, 99 );
			}
			cSprite.Sprite_drawAni(pMapObj.pSpr, null, pMapObj.nAniNo, pMapObj.pFrameInfo, px, py, 1);
			cGraphics.ZoomEffect_Init();
		}
	}
};
