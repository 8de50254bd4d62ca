/*
 * Manages a fixed pool of up to 30 NPC slots for the current map. It loads each NPC from map bytes
 * or script parameters and shares loaded sprites and textures among NPCs of the same kind. Each
 * frame it roams and moves NPCs, picks the NPC near the hero that can be tapped, and opens that
 * NPC's menu or quest flow. It also draws NPCs with shadows, names and quest markers. The expected
 * order is: Instance and Initialize once, then Npc_Release and Npc_SortInit before a map's
 * Npc_Load/ScriptNpc_Load calls, then Object_Proc, Npc_TouchCheck and the draw methods every
 * frame.
 */
using UnityEngine;


public class Npc {
    
    /* MAIN CONST SETTING */
    public const int MAX_NPC_COUNT = 30;

    /// <summary>
    /// Values for CQuestState.nMainState; QuestState_Draw draws a marker only for
    /// NPC_QUESTSTATE_COMPLETE, and Npc_QuestState_Check resets the state to 0 first.
    /// </summary>
    public const int NPC_QUESTSTATE_CLOSE = 0;
    public const int NPC_QUESTSTATE_OPEN = 1;
    public const int NPC_QUESTSTATE_COMPLETE = 2;

    /* MAIN VARIABLE SETTING */
    public int m_nNpcCount;
    /// <summary>
    /// Next free slot in m_pNpcSpr and m_pNpcEffectSpr; a kind's main and effect sprite share the
    /// same slot number.
    /// </summary>
    public int  m_nNpcSprCount;
    /// <summary>
    /// Next free slots in m_pNpcImg and m_pMonImg, advanced each time a texture is loaded for a new
    /// image index.
    /// </summary>
    public int m_nNpcImgCount;
    public int m_nMonImgCount;
    /// <summary>
    /// Caches indexed by kind or image number that hold the pool slot already loaded for it, or -1
    /// when nothing is loaded yet.
    /// </summary>
    public int[] m_nSprLoad;
    public int[] m_nNpcImgLoad, m_nMonImgLoad;
    /// <summary>
    /// Set by Npc_Select to the tapped NPC's code; the talk text is cleared there at the same time.
    /// </summary>
    public int m_nTalkNpcCode;
    public string m_pNpcTalk;
    public CNpcObj[] m_pNpc = new CNpcObj[MAX_NPC_COUNT];
    public CSprite[] m_pNpcSpr = new CSprite[MAX_NPC_COUNT];
    public CSprite[] m_pNpcEffectSpr = new CSprite[MAX_NPC_COUNT];
    public CImage[] m_pNpcImg = new CImage[MAX_NPC_COUNT];
    /// <summary>
    /// Only ten monster-image slots exist, so at most ten distinct monster images can be held
    /// between releases.
    /// </summary>
    public CImage[] m_pMonImg = new CImage[10];
    /// <summary>
    /// Slot of the NPC the hero can currently interact with, or -1; Npc_SetTarget recomputes it
    /// every frame.
    /// </summary>
    public int m_nTargetNpc = -1;

    /* STATIC VARIABLE SETTING */
    private static Npc _instance = null;

    /// <summary>
    /// Scratch objects reused on every call to avoid allocations: pChar is the candidate position
    /// for the movement steps, rtTarget and pTouch are hit boxes, and pClickFrameInfo animates the
    /// target marker.
    /// </summary>
    private CFrameInfo pClickFrameInfo = new CFrameInfo();
    private CRect rtTarget = new CRect();
    private CRect pRect = new CRect();
    private CPoint pChar = new CPoint();
    private CRect pTouch = new CRect();
    private ForceSprite cSprite;
    private Inventory cInventory;
    private Map cMap;
    private Hero cHero;
    private Util cUtil;
    private Graphics cGraphics;
    private QuestManager cQuestManager;
    private SystemManager cSystemManager;
    private ForceText cText;
    private CSlotInfo pSlotInfo;
    private CHeroObj pHero;

    /* MAIN FUCTION SETTING */

    /// <summary>
    /// Initializes a new instance of the <see cref="Npc"/> class.
    /// </summary>
    public Npc() {
        // Every pool slot gets an object here, so later code can index any slot without a null
        // check.
        for (int i = 0; i < MAX_NPC_COUNT; i++) m_pNpc[i] = new CNpcObj();
        for (int i = 0; i < MAX_NPC_COUNT; i++) m_pNpcSpr[i] = new CSprite();
        for (int i = 0; i < MAX_NPC_COUNT; i++) m_pNpcEffectSpr[i] = new CSprite();
        for (int i = 0; i < MAX_NPC_COUNT; i++) m_pNpcImg[i] = new CImage();
        for (int i = 0; i < 10; i++) m_pMonImg[i] = new CImage();
    }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static Npc Instance {
        get {
            // Lazily creates the single instance on first access; the constructor only fills the
            // pools, and the dependencies arrive later through Initialize.
            if (_instance == null) {
                _instance = new Npc();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Initialize this instance.
    /// </summary>
    public void Initialize()
    {
        // Caches the other singletons; Initialize must run before any method that touches the map,
        // hero, quests or drawing.
        cSprite = ForceSprite.Instance;
        cInventory = Inventory.Instance;
        cMap = Map.Instance;
        cHero = Hero.Instance;
        cUtil = Util.Instance;
        cGraphics = Graphics.Instance;
        cQuestManager = QuestManager.Instance;
        cSystemManager = SystemManager.Instance;
        cText = ForceText.Instance;

        // Holds the hero object and slot info that exist when Initialize runs.
        pHero = cHero.m_pHero;
        pSlotInfo = GameGlobal.m_pSlotInfo;

        // These caches start filled with zeros, but the load code treats only -1 as "not loaded",
        // so Npc_Release must run before the first load to fill them with -1.
        m_nSprLoad = new int[DataUtil.DATA_NPC_KIND_COUNT];
        m_nNpcImgLoad = new int[DataUtil.DATA_NPC_KIND_COUNT];
        m_nMonImgLoad = new int[DataUtil.DATA_MONSTER_KIND_COUNT];
    }

    /// <summary>
    /// Npc_s the sort init.
    /// </summary>
    public void Npc_SortInit() {
        // NPC i uses sort entry MAX_NPC_COUNT + i, so the NPC block starts at entry 30 of the
        // map's sort array; every slot is also marked not live until it is loaded.
        int t = MAX_NPC_COUNT;
        for (int i = 0; i < MAX_NPC_COUNT; i++) {
            cMap.Set_ObjectSort_Info(cMap.m_pSort[t + i], 7, 0, i);
            m_pNpc[i].bLive = false;
        }
    }

    /// <summary>
    /// Load the specified nLoadType, nCode, nIndex, pData and nSkip.
    /// </summary>
    /// <param name="nLoadType">N load type.</param>
    /// <param name="nCode">N code.</param>
    /// <param name="nIndex">N index.</param>
    /// <param name="pData">P data.</param>
    /// <param name="nSkip">N skip.</param>
    public void Npc_Load(int nLoadType, int nCode, int[] nIndex, byte[] pData, int[] nSkip) {
        // nIndex and nSkip are one-element arrays used as shared cursors: nIndex[0] picks the slot
        // and must stay below MAX_NPC_COUNT, and nSkip[0] is the read position in pData, advanced
        // as fields are read.
        CNpcObj pNpc = m_pNpc[nIndex[0]];
        // NPCs loaded from map data are not scripted, which lets Npc_Roaming and NpcMove_Proc move
        // them.
        pNpc.pScpObj.bScript = false;
        pNpc.pScpObj.bMove = false;
        pNpc.pScpObj.bAct = false;
        pNpc.nCode = nCode;
        // Record layout as read here: a layer byte, one skipped byte, three shorts (attribute,
        // response x, response y) read through ByteUtil.ToShort with the shared cursor, an
        // animation byte, then four more skipped bytes.
        pNpc.nLayer = (int)(pData[nSkip[0]++] & 255);
        nSkip[0]++;
        pNpc.nAtt = ByteUtil.ToShort(pData, nSkip);
        pNpc.ptResponse.x = ByteUtil.ToShort(pData, nSkip);
        pNpc.ptResponse.y = ByteUtil.ToShort(pData, nSkip);
        pNpc.nAniNo = (int)(pData[nSkip[0]++] & 255);
        nSkip[0] += 2;
        nSkip[0] += 2;
        // nLoadType is passed on to Npc_Setting, where only 0 makes the NPC live.
        Npc_SpriteLoad(pNpc, nLoadType, nIndex[0]);
        // Advancing the slot cursor and the count together keeps them equal, as long as the caller
        // starts nIndex[0] at 0 after a release.
        nIndex[0]++;
        m_nNpcCount++;
    }

    /// <summary>
    /// Load the specified nCode, nIndex and nLoadType.
    /// </summary>
    /// <param name="nCode">N code.</param>
    /// <param name="nIndex">N index.</param>
    public void ScriptNpc_Load(int nCode, int nOrder, int nAni, int nDir, int nPosX, int nPosY, int[] nIndex) {
        // Builds an NPC from script parameters instead of map bytes; bScript makes roaming and
        // animation-driven movement skip it, and load type 0 makes it live.
        CNpcObj pNpc = m_pNpc[nIndex[0]];
        pNpc.pScpObj.bScript = true;
        pNpc.pScpObj.nIndex = nOrder;
        pNpc.pScpObj.bMove = false;
        pNpc.pScpObj.bAct = false;
        // Repeat 1 is the value Object_Draw restores after a one-shot script animation ends.
        pNpc.pScpObj.nRepeat = 1;
        pNpc.nCode = nCode;
        pNpc.nLayer = 3;
        pNpc.nAtt = 0;
        // The script position is given in tiles and converted with Util.SetPointTile before it
        // becomes the response point.
        Util.SetPointTile(pNpc.ptResponse, nPosX, nPosY);
        // Direction is added to the base animation, matching the nAniNo % 4 direction used
        // elsewhere; for example, nAni 8 with nDir 2 gives animation 10.
        pNpc.nAniNo = nAni + nDir;
        Npc_SpriteLoad(pNpc, 0, nIndex[0]);
        nIndex[0]++;
        m_nNpcCount++;
    }

    /// <summary>
    /// Load the specified pNpc, nLoadType and nIndex.
    /// </summary>
    /// <param name="pNpc">P npc.</param>
    /// <param name="nLoadType">N load type.</param>
    /// <param name="nIndex">N index.</param>
    public void Npc_SpriteLoad(CNpcObj pNpc, int nLoadType, int nIndex) {
        // nIndex1 is the kind number used as the sprite cache key. Data column 1 gives nType: 0
        // means the NPC uses an NPC image keyed by its own number (sprite type 4); otherwise
        // Util.GetType picks the sprite type and Util.GetNo gives the image index.
        int nIndex1 = Util.GetNo(pNpc.nCode);
        int nType = DataUtil.GetInfo(pNpc.nCode, 1);
        int nMonIndex = Util.GetNo(nType);
        int nSprType;
        if(nType == 0) {
            nSprType = 4;
            nMonIndex = nIndex1;
        } else {
            nSprType = Util.GetType(nType);
        }

        // The first NPC of a kind loads the sprite into the next pool slot; later NPCs of that
        // kind take the cached branch below and share the same objects.
        if(m_nSprLoad[nIndex1] == -1) { 	// 없음.
            SpriteLoader.LoadSprite(m_pNpcSpr[m_nNpcSprCount], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.NPC), "msd_n_" + string.Format("{0:D3}", nIndex1), null);
            pNpc.pSpr = m_pNpcSpr[m_nNpcSprCount];
            if(nSprType == 4) {
                /* NPC IMAGE 로딩 */
                if (m_nNpcImgLoad [nMonIndex] == -1) {
                    // Image 73 is chosen by the player's class in groups of three: class 4 gives
                    // (4-1)/3 = 1, so "nc_001" is loaded.
                    if (nMonIndex == 73) {
                        int myClass = pSlotInfo.nClass;
                        int imageNo = (myClass - 1) / 3;
                        TextureLoader.Load (m_pNpcImg [m_nNpcImgCount], AssetBundles.Bundles.Name (AssetBundles.Bundles.TYPE.NPC), "nc_" + string.Format ("{0:D3}", imageNo));
                    } else {
                        TextureLoader.Load (m_pNpcImg [m_nNpcImgCount], AssetBundles.Bundles.Name (AssetBundles.Bundles.TYPE.NPC), "n_" + string.Format ("{0:D3}", nMonIndex));
                    }
                    // The texture is written into pImg[0] of the shared sprite, so every NPC of
                    // this kind draws with it.
                    pNpc.pSpr.pImg[0] = m_pNpcImg[m_nNpcImgCount];
                    // The slot is recorded before the counter advances, so the cache always points
                    // at the slot that was just filled.
                    m_nNpcImgLoad[nMonIndex] = m_nNpcImgCount++;
                } else {
                    pNpc.pSpr.pImg[0] = m_pNpcImg[m_nNpcImgLoad[nMonIndex]];
                }
                // The sprite cache entry is written only after the image is attached, and the
                // effect sprite is loaded into the same slot number as the main sprite.
                m_nSprLoad[nIndex1] = m_nNpcSprCount++;
                SpriteLoader.LoadSprite(m_pNpcEffectSpr[m_nSprLoad[nIndex1]], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.NPC), "msd_nn_" + string.Format("{0:D3}", nMonIndex), "nn_" + string.Format("{0:D3}", nMonIndex));
            } else {
                // Monster-type NPCs take their texture from the monster bundle and the ten-slot
                // monster pool, with the same cache-then-load pattern as the NPC images.
                if(m_nMonImgLoad[nMonIndex] == -1) { 	// 없음.
                    TextureLoader.Load(m_pMonImg[m_nMonImgCount], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.MONSTER), "z_" + string.Format("{0:D3}", nMonIndex));
                    pNpc.pSpr.pImg[0] = m_pMonImg[m_nMonImgCount];
                    m_nMonImgLoad[nMonIndex] = m_nMonImgCount++;
                } else {
                    pNpc.pSpr.pImg[0] = m_pMonImg[m_nMonImgLoad[nMonIndex]];
                }
                m_nSprLoad[nIndex1] = m_nNpcSprCount++;
                SpriteLoader.LoadSprite(m_pNpcEffectSpr[m_nSprLoad[nIndex1]], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.MONSTER), "msd_zn_" + string.Format("{0:D3}", nMonIndex), "zn_" + string.Format("{0:D3}", nMonIndex));
            }
        } else {
            // For a cached kind, the image lookup relies on the image cache entry for nMonIndex
            // having been filled when this kind was first loaded.
            pNpc.pSpr = m_pNpcSpr[m_nSprLoad[nIndex1]];
            if(nSprType == 4) {
                pNpc.pSpr.pImg[0] = m_pNpcImg[m_nNpcImgLoad[nMonIndex]];
            } else {
                pNpc.pSpr.pImg[0] = m_pMonImg[m_nMonImgLoad[nMonIndex]];
            }
        }
        // The effect sprite comes from the kind's shared slot in both branches.
        pNpc.pEffectSpr = m_pNpcEffectSpr[m_nSprLoad[nIndex1]];
        // Npc_Setting runs before the sort entry is written because it copies ptResponse into
        // ptNpc, the position passed to the map.
        Npc_Setting(pNpc, nLoadType); 	// setup npc position, ani etc
        cMap.Set_ObjectSort_Info(7, 0, nIndex, pNpc.ptNpc);
    }

    /// <summary>
    /// Npc_s the setting.
    /// </summary>
    /// <param name="pNpc">P npc.</param>
    /// <param name="nLoadType">N load type.</param>
    public void Npc_Setting(CNpcObj pNpc, int nLoadType) {
        // Data column 2 is the roam half-size. rtRoam is a square centred on the response point,
        // passed as left, top, width and height; for example, response (100,200) with range 48
        // gives (52,152,96,96).
        int longRangeX = DataUtil.GetInfo(pNpc.nCode, 2);
        pNpc.nWidth = Util.GetObjectWidth(pNpc.pSpr, 0);
        pNpc.nHeight = Util.GetObjectHeight(pNpc.pSpr, 0);
        // Only load type 0 makes the NPC live; any other type leaves it loaded but skipped by
        // processing and drawing.
        pNpc.bLive = (nLoadType == 0);
        pNpc.ptNpc.x = pNpc.ptResponse.x;
        pNpc.ptNpc.y = pNpc.ptResponse.y;
        Util.SetRect(pNpc.rtRoam, pNpc.ptResponse.x - longRangeX, pNpc.ptResponse.y - longRangeX, longRangeX << 1, longRangeX << 1);
        // An NPC with a roam range starts in action 0 facing a random angle; one without keeps its
        // loaded animation and takes its facing from the direction nAniNo % 4.
        if(longRangeX != 0) {
            Npc_SetState(pNpc, 0, Npc_RandAngle()); 	// 초기 에니 설정.
        } else {
            pNpc.nAngle = Util.Get_DirToAngle(pNpc.nAniNo % 4);
        }
    }


    /// <summary>
    /// Npc_s the release.
    /// </summary>
    public void Npc_Release() {
        // Releases the textures in every pool slot regardless of the counters; main sprites get
        // their textures from the image pools, so those are released through m_pNpcImg and
        // m_pMonImg.
        for(int i = 0; i < MAX_NPC_COUNT; i++) {
            TextureLoader.Release(m_pNpcImg[i]);
            TextureLoader.Release(m_pNpcEffectSpr[i].pImg[0]);
        }
        for(int i = 0; i < 10; i++) {
            TextureLoader.Release(m_pMonImg[i]);
        }
        // Resetting the counters and filling the caches with -1 makes the next loads start again
        // at slot 0 and reload every asset.
        m_nNpcCount = 0;
        m_nNpcSprCount = 0;
        m_nNpcImgCount = 0;
        m_nMonImgCount = 0;
        Util.Memset(m_nSprLoad, -1);
        Util.Memset(m_nNpcImgLoad, -1);
        Util.Memset(m_nMonImgLoad, -1);
    }

    /// <summary>
    /// Ns the pc_ touch check.
    /// </summary>
    /// <returns><c>true</c>, if pc_ touch check was npced, <c>false</c> otherwise.</returns>
    /// <param name="ptPos">Pt pos.</param>
    public bool Npc_TouchCheck(CPoint ptPos) {
        // Only the current target NPC can be tapped; with no target the tap is not consumed.
        if(m_nTargetNpc < 0) return false;
        CNpcObj pNpc = m_pNpc[m_nTargetNpc];
        if(Npc_Touch_Check(pNpc, ptPos)) {
            Npc_Select(pNpc);
            return true;
        }
	
        return false;
    }

    /// <summary>
    /// Ns the pc_ touch check.
    /// </summary>
    /// <param name="pNpc">P npc.</param>
    /// <param name="ptPos">Pt pos.</param>
    public bool Npc_Touch_Check(CNpcObj pNpc, CPoint ptPos) {
        // Screen-space hit box, centred on x and reaching from the feet up by the NPC's height,
        // padded by 20 on every side. For example, screen position (500,400) with width 60 and
        // height 100 gives left 450, right 550, top 280, bottom 420.
        pTouch.left = pNpc.ptNpc.x - cMap.ptScreenStart.x - (pNpc.nWidth >> 1) - 20;
        pTouch.right = pNpc.ptNpc.x - cMap.ptScreenStart.x + (pNpc.nWidth >> 1) + 20;
        pTouch.top = pNpc.ptNpc.y - cMap.ptScreenStart.y - (pNpc.nHeight) - 20;
        pTouch.bottom = pNpc.ptNpc.y - cMap.ptScreenStart.y + 20;

        return Util.Check_PtInRect(ptPos, pTouch);
    }

    /// <summary>
    /// Ns the pc_ touch position.
    /// </summary>
    /// <returns>The pc_ touch position.</returns>
    /// <param name="pNpc">P npc.</param>
    public Vector2 ObjectTouchPosition(CNpcObj pNpc) {
        // Converts to Unity screen pixels from a 1100x660 layout, flipping y because Unity's
        // screen origin is at the bottom left and raising the point by 40. Map-relative (550,340)
        // gives y = 660-300 = 360, and on a 2200x1320 screen the result is (1100,720).
        int x = pNpc.ptNpc.x - cMap.ptScreenStart.x;
        int y = 660 - (pNpc.ptNpc.y - cMap.ptScreenStart.y - 40);
        x = (x * Screen.width) / 1100;
        y = (y * Screen.height) / 660;
        return new Vector2(x, y);
    }

    /// <summary>
    /// Ns the pc_ select.
    /// </summary>
    /// <param name="pNpc">P npc.</param>
    public void Npc_Select(CNpcObj pNpc) {
        // Clears any pending hero attack and sets the hero to state 0 before the interaction
        // starts.
        pHero.pAttackInfo.nAttackType = -1;
        pHero.nNext_AttackType = -1;
        cHero.Hero_SetState(0, pHero.nAngle);
        // A result of 0 opens the NPC's function menu and 2 shows an alert popup; other results
        // open nothing here.
        int nRet = Npc_MainQuestCheck(pNpc);
        m_pNpcTalk = string.Empty;
        m_nTalkNpcCode = pNpc.nCode;
        if(nRet == 0) {
            // Data column 0 is the function code that chooses the menu; codes with no branch fall
            // back to the talk menu.
            int nFuncCode = DataUtil.GetInfo(pNpc.nCode, 0);
            if(nFuncCode == 2) {
                Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/shop/potion_shop_menu"));
            } else if(nFuncCode == 3) {
                Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/npc/npc_talk_menu"));
            } else if(nFuncCode == 9) {
                Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/npc/npc_talk_menu"));
            }  else if(nFuncCode == 13) {
                // The class-change menu opens only when the player's class is the first of its
                // group of three, level is at least 40 and the main quest's type is 12. Class 4
                // gives group 1 and code 4, which matches; class 5 also gives 4 and gets the talk
                // menu.
                CQuestInfo pQuest = cQuestManager.m_pCurMainQuest;
                int level = pSlotInfo.prLevel.GetValue();
                int myClass = pSlotInfo.nClass;
                int tempClass = (myClass - 1) / 3;
                int classUpNpcCode = tempClass * 3 + 1;
                int nQuestType = DataUtil.GetInfo(pQuest.nCode, 2);
                if(myClass == classUpNpcCode && level >= 40 && nQuestType == 12) {
                    Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/etc/change_class_menu"));
                } else {
                    Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/npc/npc_talk_menu"));
                }
            }else if(nFuncCode == 5) { // 길드 생성
                // Guild creation is offered only when system 16 is open and the player has no
                // guild (DBID 0); otherwise the talk menu opens.
                if(!cSystemManager.CheckSystemOpen(16) || GuildManager.Instance.m_pMyGuild.nGuildDBID != 0) {
                    Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/npc/npc_talk_menu"));
                } else {
                    GuildManager.Instance.CheckCreateGuild();
                }
            }else if (nFuncCode == 19) { // 커뮤니티 npc
                // Players below level 20 get the talk menu instead of the mode menu.
                if(GameGlobal.m_pSlotInfo.prLevel.GetValue() >= 20) {
                    Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/personal/change_mode_menu"));
                } else {
                    Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/npc/npc_talk_menu"));
                }
            }else if (nFuncCode == 11) { // 투기장 npc
                PvpManager.Instance.LoadInfo();
            }else if (nFuncCode == 12) {
                // The area type of the current map comes from map data; only type 4 starts the pet
                // battle load.
                int areaType = DataUtil.GetInfo(8, 0, cMap.m_nCurMap, 16);
                if(areaType == 4) {
                    PetBattleManager.Instance.LoadInfo(); // 펫배틀
                } else {
                    Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/npc/npc_talk_menu"));
                }
            }else if(nFuncCode == 4) { /* 길드 npc */
                // Sends protocol 153 with type 2. The guild menu opens later, in the listener, and
                // only when the response result is 0; any other result opens nothing.
                var rm = (GuildInfoProtocol)ProtocolFactory.Create(153);
                rm.Type = 2;
                rm.SetListener(delegate() {
                    if(rm.Result == 0) {
                        Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/guild/guild_menu"));
                    }
                });
                Singleton<GameNetwork>.Instance.SendProtocol(rm);
            } else {
                Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/npc/npc_talk_menu"));
            }
        } else if( nRet == 2) {
            // Both the alert's title and description come from localized text keys.
            AlertPopup popup = (AlertPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
            popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_57_TITLE", true));
            popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_57_DESC", true));
        }
    }

    /// <summary>
    /// Ns the pc_ main quest check.
    /// </summary>
    /// <returns>The pc_ main quest check.</returns>
    /// <param name="pNpc">P npc.</param>
    public int Npc_MainQuestCheck(CNpcObj pNpc) {
        // Decides whether there is room for the current main quest's reward item (data column 9).
        // Category 6 checks one pet slot, the tutorial quest checks three inventory slots, any
        // other non-zero item checks one slot, and no item leaves bEmpty true. The current main
        // quest must be non-null here.
        CQuestInfo pQuest = cQuestManager.m_pCurMainQuest;
        int nItemCode = DataUtil.GetInfo(pQuest.nCode, 9);
        int nCategory = Util.GetCategory(nItemCode);
        bool bEmpty = true;
        if(nCategory == 6) {
            bEmpty = cInventory.CheckEmptyPet(1);
        } else if(pQuest.nCode == QuestManager.PUREENGINE_TUTORIAL_QUEST_CODE) {
            bEmpty = cInventory.CheckEmptyInven(3);
        } else if(nItemCode != 0) {
            bEmpty = cInventory.CheckEmptyInven(1);
        }
        // The returned code is interpreted by Npc_Select.
        return cQuestManager.Quest_CompleteCheck(pQuest, pNpc.nCode, bEmpty);
    }

    /// <summary>
    /// Ns the pc_ quest state.
    /// </summary>
    /// <param name="pQuestInfo">P quest info.</param>
    /// <param name="pNpc">P npc.</param>
    public void Quest_NpcStateCheck(CQuestInfo pQuestInfo, CNpcObj pNpc) {
        // A null quest leaves the state untouched, which after Npc_QuestState_Check's reset means
        // 0.
        if(pQuestInfo == null) return;
        int nType = DataUtil.GetInfo(pQuestInfo.nCode, 2);
        int nEndNPC = DataUtil.GetInfo(pQuestInfo.nCode, 14);
        int nState = cQuestManager.Get_QuestState(pQuestInfo);
    
        // Quest type 1 is complete at state 2, and types 2 and 3 at state 3. Only the NPC whose
        // code equals the quest's end NPC (column 14) is marked complete.
        if(nType == 1) {
            if(nState == 2 && nEndNPC == pNpc.nCode) {
                pNpc.pQuestState.nMainState =  Npc.NPC_QUESTSTATE_COMPLETE;
            }
        } else if(nType == 2 || nType == 3) {
            if(nState == 3 && nEndNPC == pNpc.nCode) {
                pNpc.pQuestState.nMainState =  Npc.NPC_QUESTSTATE_COMPLETE;
            }
        }
    }

    /// <summary>
    /// Ns the pc_ set target.
    /// </summary>
    public void Npc_SetTarget() {
        // The first pass accepts only stationary NPCs (speed column 3 equal to 0) near the hero,
        // and the second only moving ones. Stationary NPCs therefore take priority, and within a
        // pass the lowest slot wins.
        for(int i = 0; i < m_nNpcCount; i++) {
            CNpcObj pNpc = m_pNpc[i];
            if(!pNpc.bLive || !Object_PtInRect(pNpc, pHero.ptHero)) continue;
            int nSpeed = DataUtil.GetInfo(pNpc.nCode, 3);
            if(nSpeed != 0) {
                continue;
            }
            m_nTargetNpc = i;
            return;
        }
        for(int i = 0; i < m_nNpcCount; i++) {
            CNpcObj pNpc = m_pNpc[i];
            if(!pNpc.bLive || !Object_PtInRect(pNpc, pHero.ptHero)) continue;
            int nSpeed = DataUtil.GetInfo(pNpc.nCode, 3);
            if(nSpeed == 0) {
                continue;
            }
            m_nTargetNpc = i;
            return;
        }
        // Reached when no live NPC has the hero inside its range.
        m_nTargetNpc = -1;
    }

    /// <summary>
    /// Ns the pc_pt in rect.
    /// </summary>
    /// <returns><c>true</c>, if pc_pt in rect was nPced, <c>false</c> otherwise.</returns>
    /// <param name="pNpc">P npc.</param>
    /// <param name="pt">Point.</param>
    public bool Object_PtInRect(CNpcObj pNpc, CPoint pt) {
        CPoint ptNpc = pNpc.ptNpc;
        // The range box is centred on the NPC position with a 64-pixel margin. Width 60 and height
        // 100 at (300,300) give half-sizes 94 and 114, so the rect is (206,186) with size 188x228.
        int w = (pNpc.nWidth >> 1) + 64;
        int h = (pNpc.nHeight >> 1) + 64;
        Util.SetRect(rtTarget, ptNpc.x - w, ptNpc.y - h, w << 1, h << 1);
        return Util.Check_PtInRect(pt, rtTarget);
    }

    /// <summary>
    /// Ns the pc_ set position.
    /// </summary>
    /// <param name="pNpc">P npc.</param>
    /// <param name="nPosX">N position x.</param>
    /// <param name="nPosY">N position y.</param>
    public void Npc_SetPos(CNpcObj pNpc, int nPosX, int nPosY) {
        Util.SetPoint(pNpc.ptNpc, nPosX, nPosY);
    }

    /// <summary>
    /// Ns the pc_ set state.
    /// </summary>
    /// <param name="pNpc">P npc.</param>
    /// <param name="nState">N state.</param>
    /// <param name="nAngle">N angle.</param>
    public void Npc_SetState(CNpcObj pNpc, int nState, int nAngle) {
        // Action and state share one value here, so setting the state is setting the action.
        Npc_SetAction(pNpc, nState, nAngle);
    }

    /// <summary>
    /// Ns the pc_ set action.
    /// </summary>
    /// <param name="pNpc">P npc.</param>
    /// <param name="nAction">N action.</param>
    /// <param name="nAngle">N angle.</param>
    public void Npc_SetAction(CNpcObj pNpc, int nAction, int nAngle) {
        pNpc.nAction = nAction;
        // Resetting the frame info makes the new action start from its first frame.
        Util.FrameInfo_Init(pNpc.pFrameInfo);
        Npc_SetAngle(pNpc, nAngle);
    }

    /// <summary>
    /// Ns the pc_ set angle.
    /// </summary>
    /// <param name="pNpc">P npc.</param>
    /// <param name="nAngle">N angle.</param>
    public void Npc_SetAngle(CNpcObj pNpc, int nAngle) {
        // The stored angle is wrapped to 0..359, and the animation is the action's base from the
        // sprite's nAct table plus the direction for the angle. For example, if nAct[1] is 8 and
        // the angle maps to direction 2, nAniNo becomes 10.
        int[] nAni = pNpc.pSpr.nAct;
        pNpc.nAngle = nAngle % 360;
        pNpc.nAniNo = nAni[pNpc.nAction] + Util.Get_AngleToDir(nAngle);
    }

    /// <summary>
    /// Script npc move
    /// </summary>
    /// <param name="pNpc">CNpcObj</param>
    /// <param name="nSpeed">int</param>
    /// <param name="nMoveDir">int</param>
    public void ScriptNpc_Move(CNpcObj pNpc, int nSpeed, int nMoveDir) {
        // Walks the path from the highest ptPos index toward index 0, spreading each segment over
        // nMoveCount frames. Speed 8 gives 32/8 = 4 frames per segment; nSpeed must not be zero.
        CFindPath pFindPath = pNpc.pFindPath;
        int nMoveCount = 32 / nSpeed;
        if(++pFindPath.nFrame < nMoveCount) {
            // With no segment left the NPC stands and the path is reset.
            if(pFindPath.nIndex < 1) {
                if(pNpc.nAction != 0) {
                    Npc_SetState(pNpc, 0, pNpc.nAngle);
                }
                Util.FindPath_Init(pFindPath);
                return;
            }
            CPoint ptSource = pFindPath.ptPos[pFindPath.nIndex];
            CPoint ptTarget = pFindPath.ptPos[pFindPath.nIndex - 1];
            while(true) {
                // A point with a negative coordinate is treated as unusable, so segments are
                // dropped until both ends are non-negative or the path runs out.
                if(ptTarget.x < 0 || ptTarget.y < 0 || ptSource.x < 0 || ptSource.y < 0) {
                    if(--pFindPath.nIndex < 1) {
                        if(pNpc.nAction != 0) {
                            Npc_SetState(pNpc, 0, pNpc.nAngle);
                        }
                        Util.FindPath_Init(pFindPath);
                        return;
                    }
                    ptSource = pFindPath.ptPos[pFindPath.nIndex];
                    ptTarget = pFindPath.ptPos[pFindPath.nIndex - 1];
                } else {
                    break;
                }
            }
            pNpc.nAngle = Util.Get_CalcuAngle(pNpc.ptNpc, ptTarget, pNpc.nAngle);
            // Keeps the animation base and replaces only the direction; nAniNo 13 turning to
            // direction 2 becomes 12 + 2 = 14.
            pNpc.nAniNo = pNpc.nAniNo - (pNpc.nAniNo % 4) + Util.Get_AngleToDir(pNpc.nAngle);
            // Linear interpolation from source to target; frame 2 of 4 from (0,0) to (32,16) gives
            // (16,8).
            Util.SetPoint(pNpc.ptNpc, 
                          ptSource.x + (((pFindPath.nFrame * (ptTarget.x - ptSource.x)) / nMoveCount)),
                          ptSource.y + (((pFindPath.nFrame * (ptTarget.y - ptSource.y)) / nMoveCount)));
            // Only when a segment lasts two frames is the repeat count set from the current
            // frame's repeat value minus one.
            if(nMoveCount == 2) {
                pNpc.pFrameInfo.nRepeatCount = (pNpc.pSpr.pSprAni[pNpc.nAniNo].nRepeatFrame[pNpc.pFrameInfo.nAniFrame]) - 1;
            }
        } else {
            // When the frames for a segment are used up, the index steps down one point; going
            // below 0 ends the path.
            if(--pFindPath.nIndex < 0) {
                if(pNpc.nAction != 0) {
                    Npc_SetState(pNpc, 0, pNpc.nAngle);
                }
                Util.FindPath_Init(pFindPath);
                return;
            }
            CPoint pt = pFindPath.ptPos[pFindPath.nIndex];
            pFindPath.nFrame = 0;
            // At the final point the NPC faces the script's given direction, stands, snaps to the
            // point and clears bMove; at an earlier point it only snaps and turns toward that
            // point.
            if(pFindPath.nIndex <= 0) {
                pNpc.nAngle = Util.Get_DirToAngle(nMoveDir);
                Npc_SetState(pNpc, 0, pNpc.nAngle);
                Util.SetPoint(pNpc.ptNpc, pt);
                pNpc.pScpObj.bMove = false;
            } else {
                pNpc.nAngle = Util.Get_CalcuAngle(pNpc.ptNpc, pt, pNpc.nAngle);
                pNpc.nAniNo = pNpc.nAniNo - (pNpc.nAniNo % 4) + Util.Get_AngleToDir(pNpc.nAngle);
                Util.SetPoint(pNpc.ptNpc, pt);
            }
        }
    }

    /// <summary>
    /// Gets the index of the npc.
    /// </summary>
    /// <returns>The npc index.</returns>
    /// <param name="nCode">N code.</param>
    public int GetNpcIndex(int nCode) {
        // Returns the lowest slot among the filled slots whose code matches, or -1 when none does;
        // duplicate codes resolve to the first.
        int nIndex = -1;
        for(int nNpc = 0; nNpc < m_nNpcCount; nNpc++) {
            CNpcObj pNpc = m_pNpc[nNpc];
            if(pNpc.nCode == nCode) {
                nIndex = nNpc;
                break;
            }
        }
        return nIndex;
    }

    /// <summary>
    /// Gets the index of the npc.
    /// </summary>
    /// <returns>The npc index.</returns>
    /// <param name="nFunc">N func.</param>
    public int GetFuncNpcIndex(int nFunc) {
        // Same search, matching the function code in data column 0 instead of the NPC code.
        int nIndex = -1;
        for(int nNpc = 0; nNpc < m_nNpcCount; nNpc++) {
            CNpcObj pNpc = m_pNpc[nNpc];
            int nFuncType = DataUtil.GetInfo(pNpc.nCode, 0);
            if(nFuncType == nFunc) {
                nIndex = nNpc;
                break;
            }
        }
        return nIndex;
    }

    /// <summary>
    /// Ns the pc_ proc.
    /// </summary>
    public void Object_Proc() {
        // The target is refreshed before any NPC moves this frame. A live NPC whose frame has run
        // past the last one returns to standing; action 3 stops there, while other actions also
        // try to roam.
        Npc_SetTarget();
        for(int i = 0; i < m_nNpcCount; i++) {
            CNpcObj pNpc = m_pNpc[i];
            if(!pNpc.bLive) continue;
            // nCnt - 1 is the last valid frame of the current animation.
            if(pNpc.pFrameInfo.nAniFrame > (pNpc.pSpr.pSprAni[pNpc.nAniNo].nCnt - 1)) {
                if(pNpc.nAction == 3) {
                    Npc_SetState(pNpc, 0, pNpc.nAngle);
                    continue;
                }
                Npc_SetState(pNpc, 0, pNpc.nAngle);
                Npc_Roaming(pNpc);
            }
            // A walking NPC (action 1) advances every frame, and animation-driven movement is then
            // applied as well.
            if(pNpc.nAction == 1) {
                Npc_Roaming(pNpc);
            }
            NpcMove_Proc(pNpc);
        }
    }

    /// <summary>
    /// Ns the pc_ move_ proc.
    /// </summary>
    /// <param name="pNpc">P npc.</param>
    public void NpcMove_Proc(CNpcObj pNpc) {
        // Moves the NPC by the per-frame displacement stored in its animation. This is skipped for
        // stationary or scripted NPCs, during frame repeats, or when the frame has no
        // displacement.
        int nSpeed = DataUtil.GetInfo(pNpc.nCode, 3);
        int nMoveX = pNpc.pSpr.pSprAni[pNpc.nAniNo].nMoveX[pNpc.pFrameInfo.nAniFrame];
        int nMoveY = pNpc.pSpr.pSprAni[pNpc.nAniNo].nMoveY[pNpc.pFrameInfo.nAniFrame];
        int nDir = Util.Get_AngleToDir(pNpc.nAngle);
        if(nSpeed == 0 || pNpc.pScpObj.bScript || pNpc.pFrameInfo.nRepeatCount != 0 || ((nMoveX == 0) && (nMoveY == 0))) return;
        int nAngle;
        // The angle is chosen from the facing direction index and the sign of the displacement; x
        // displacement takes precedence over y, and its magnitude becomes the distance moved.
        if(nMoveX != 0) {
            if(nDir == 0) {
                if(nMoveX < 0) {
                    nAngle = pNpc.nAngle + 90;
                } else {
                    nAngle = pNpc.nAngle - 90;
                }
            } else if(nDir == 1) {
                if(nMoveX < 0) {
                    nAngle = pNpc.nAngle;
                } else {
                    nAngle = (pNpc.nAngle + 180) % 360;
                }
            } else if(nDir == 2) {
                if(nMoveX < 0) {
                    nAngle = (pNpc.nAngle + 270) % 360;
                } else {
                    nAngle = (pNpc.nAngle + 90) % 360;
                }
            } else {
                if(nMoveX < 0) {
                    nAngle = pNpc.nAngle + 180;
                } else {
                    nAngle = pNpc.nAngle;
                }
            }
            nSpeed = nMoveX;
        } else {
            if(nDir == 0) {
                if(nMoveY < 0) {
                    nAngle = (pNpc.nAngle + 180) % 360;
                } else {
                    nAngle = pNpc.nAngle;
                }
            } else if(nDir == 1) {
                if(nMoveY < 0) {
                    nAngle = (pNpc.nAngle + 90) % 360;
                } else {
                    nAngle = pNpc.nAngle - 180;
                }
            } else if(nDir == 2) {
                if(nMoveY < 0) {
                    nAngle = pNpc.nAngle;
                } else {
                    nAngle = (pNpc.nAngle + 180) % 360;
                }
            } else {
                if(nMoveY < 0) {
                    nAngle = (pNpc.nAngle + 270) % 360;
                } else {
                    nAngle = pNpc.nAngle + 90;
                }
            }
            nSpeed = nMoveY;
        }
        // x uses Get_MathSin and y the negated Get_MathCos of the angle, the same convention as
        // Npc_MoveValue.
        double fCos = Util.Get_MathSin(nAngle);
        double fSin = -Util.Get_MathCos(nAngle);
        // The distance is split into 16-unit steps plus a remainder, each checked against the
        // tiles before it is taken: 40 gives two steps of 16 and one of 8. The first refused full
        // step stops the move, and bMoving is false so a blocked step does not change state.
        int nCnt = (Util.ABS(nSpeed) / 16);
        int nValue = Util.ABS(nSpeed) - (nCnt * 16);
        for(int i = 0; i < nCnt; i++) {
            pChar.x = pNpc.ptNpc.x + (Util.ROUND_OFF(fCos * 16));
            pChar.y = pNpc.ptNpc.y + (Util.ROUND_OFF(fSin * 16));
            if(!Npc_Moveable_Check(pNpc, pChar, false)) return;
        }
        if(nValue != 0) {
            pChar.x = pNpc.ptNpc.x + (Util.ROUND_OFF(fCos * nValue));
            pChar.y = pNpc.ptNpc.y + (Util.ROUND_OFF(fSin * nValue));
            Npc_Moveable_Check(pNpc, pChar, false);
        }
    }

    /// <summary>
    /// Ns the pc_ roaming.
    /// </summary>
    /// <param name="pNpc">P npc.</param>
    public void Npc_Roaming(CNpcObj pNpc) {
        // The random value is drawn before the early return for stationary or scripted NPCs.
        int nSpeed = DataUtil.GetInfo(pNpc.nCode, 3);
        bool bInRange = Util.Check_PtInRect(pNpc.ptNpc, pNpc.rtRoam);
        int nRdm = Util.Rand(0, 99);
        if(nSpeed == 0 || pNpc.pScpObj.bScript) return;
        // Outside the roam rect, a standing NPC starts walking toward its response point; a
        // walking one keeps moving along its current angle.
        if(!bInRange) {
            int nAngle = Util.Get_CalcuAngle(pNpc.ptNpc, pNpc.ptResponse, pNpc.nAngle);
            if(pNpc.nAction != 1) {
                Npc_SetState(pNpc, 1, nAngle);
            } else {
                Npc_MoveValue(pNpc, pNpc.nAngle, nSpeed, true);
            }
        } else {
            if(pNpc.nAction != 1) {
                // Inside the rect, a standing NPC stays put when the random value is below 60 and
                // otherwise starts walking at a random angle.
                if(nRdm < 60) return;
                Npc_SetState(pNpc, 1, Npc_RandAngle());
            } else {
                Npc_MoveValue(pNpc, pNpc.nAngle, nSpeed, true);
            }
        }
    }

    /// <summary>
    /// Ns the pc_ rand angle.
    /// </summary>
    /// <returns>The pc_ rand angle.</returns>
    public int Npc_RandAngle() {
        // Returns Util.Rand(1, 360) as the angle for roaming starts and the initial facing in
        // Npc_Setting.
        return Util.Rand(1, 360);
    }

    /// <summary>
    /// Ns the pc_ move value.
    /// </summary>
    /// <param name="pNpc">P npc.</param>
    /// <param name="nAngle">N angle.</param>
    /// <param name="nMoveSpeed">N move speed.</param>
    /// <param name="bMoving">If set to <c>true</c> b moving.</param>
    public void Npc_MoveValue(CNpcObj pNpc, int nAngle, int nMoveSpeed, bool bMoving) {
        // Same 16-unit stepping as NPC animation movement; bMoving is passed through so a blocked
        // step can stop the NPC or turn it aside.
        if(nMoveSpeed == 0) return;
        double fCos = Util.Get_MathSin(nAngle);
        double fSin = -Util.Get_MathCos(nAngle);
        int nCnt = (Util.ABS(nMoveSpeed) / 16);
        int nValue = Util.ABS(nMoveSpeed) - (nCnt * 16);
        for(int i = 0; i < nCnt; i++) {
            pChar.x = pNpc.ptNpc.x + (Util.ROUND_OFF(fCos * 16));
            pChar.y = pNpc.ptNpc.y + (Util.ROUND_OFF(fSin * 16));
            if(!Npc_Moveable_Check(pNpc, pChar, bMoving)) return;
        }
        if(nValue != 0) {
            pChar.x = pNpc.ptNpc.x + (Util.ROUND_OFF(fCos * nValue));
            pChar.y = pNpc.ptNpc.y + (Util.ROUND_OFF(fSin * nValue));
            Npc_Moveable_Check(pNpc, pChar, bMoving);
        }
    }

    /// <summary>
    /// Ns the pc_ moveable_ check.
    /// </summary>
    /// <returns><c>true</c>, if pc_ moveable_ check was pced, <c>false</c> otherwise.</returns>
    /// <param name="pNpc">P npc.</param>
    /// <param name="pt">Point.</param>
    /// <param name="bMoving">If set to <c>true</c> b moving.</param>
    public bool Npc_Moveable_Check(CNpcObj pNpc, CPoint pt, bool bMoving) {
        // The tile attribute of the candidate point is read relative to the current position; -1
        // lets the move go ahead.
        int nAttr = cMap.GetTileAtt(pt, pNpc.ptNpc, -1);
        if(nAttr == -1) {
            Npc_SetPos(pNpc, pt.x, pt.y);
            return true;
        }
        // For values other than -1 and 1, a second lookup is made relative to the hero's position.
        // A -1 there refuses the move and makes a walking NPC stand; any other value allows it.
        if(nAttr != 1) {
            nAttr = cMap.GetTileAtt(pt, pHero.ptHero, -1);
            if(nAttr == -1) {
                if(bMoving) {
                    Npc_SetState(pNpc, 0, pNpc.nAngle);
                }
                return false;
            }
            Npc_SetPos(pNpc, pt.x, pt.y);
            return true;
        }
        // Attribute 1 makes a walking NPC turn aside through Npc_MoveablePos. Returning true lets
        // the caller's step loop continue, while a non-walking move is simply refused.
        if(bMoving) {
            Npc_MoveablePos(pNpc);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Ns the pc_ moveable_ position.
    /// </summary>
    /// <param name="pNpc">P npc.</param>
    public void Npc_MoveablePos(CNpcObj pNpc) {
        // Tries the four 90-degree directions starting from a random one (nRdm 2 tries 2, 3, 0,
        // 1). The first whose attribute is not 1 is faced and the NPC moves one speed-length there
        // without another tile check; if all four are 1 it stands.
        int nSpeed = DataUtil.GetInfo(pNpc.nCode, 3);
        int nRdm = Util.Rand(0, 3);
        int i;
        for(i = 0; i < 4; i++) {
            int nAngle = (nRdm + i) % 4;
            int nAttr = cMap.GetTileAtt(pNpc.ptNpc, pHero.ptHero, nAngle);
            if(nAttr == 1) continue;
            Npc_SetAngle(pNpc, nAngle * 90);
            pNpc.ptNpc.x += (Util.ROUND_OFF(Util.Get_MathSin(pNpc.nAngle) * nSpeed));
            pNpc.ptNpc.y += (Util.ROUND_OFF(-Util.Get_MathCos(pNpc.nAngle) * nSpeed));
            return;
        }
        Npc_SetState(pNpc, 0, pNpc.nAngle);
    }

    /// <summary>
    /// Ns the pc_ quest state_ check.
    /// </summary>
    public void Npc_QuestState_Check() {
        // Live NPCs are reset to 0 and then checked against the current main quest; NPCs that are
        // not live keep their old state.
        for(int i = 0; i < m_nNpcCount; i++) {
            CNpcObj pNpc = m_pNpc[i];
            if(!pNpc.bLive) continue;
            pNpc.pQuestState.nMainState = 0;
            Quest_NpcStateCheck(cQuestManager.m_pCurMainQuest, pNpc);
        }
    }

    /// <summary>
    /// Ns the pc_ draw.
    /// </summary>
    /// <param name="nIndex">N index.</param>
    public void Object_Draw(int nIndex) {
        // Converts map position to screen position by subtracting the screen start.
        CNpcObj pNpc = m_pNpc[nIndex];
        if(!pNpc.bLive) return;
        int nPosX = pNpc.ptNpc.x - cMap.ptScreenStart.x;
        int nPosY = pNpc.ptNpc.y - cMap.ptScreenStart.y;
        // In the script scene, a non-repeating animation that has ended (nAniFrame below 0 with
        // nRepeat 0) switches to the script's standing animation. Frame and repeat are reset, and
        // the sprite is drawn again in the same call.
        if (SceneController.IsCurrentScene("script_scene")) {
            cSprite.ScriptSprite_drawAni(pNpc.pSpr, pNpc.pEffectSpr, pNpc.nAniNo, pNpc.pFrameInfo, nPosX, nPosY, pNpc.pScpObj);
            if (pNpc.pScpObj.nRepeat == 0 && pNpc.pFrameInfo.nAniFrame < 0) { // Frame
                pNpc.nAniNo = pNpc.pScpObj.nStandAniNo;
                Util.SetFrameInfo(pNpc.pFrameInfo, 0);
                pNpc.pScpObj.nRepeat = 1;
                pNpc.pScpObj.nStopFrame = -1;
                pNpc.nAction = 0;
                cSprite.ScriptSprite_drawAni(pNpc.pSpr, pNpc.pEffectSpr, pNpc.nAniNo, pNpc.pFrameInfo, nPosX, nPosY, pNpc.pScpObj);
            }
        } else {
            // Outside the script scene, the target NPC also gets marker animation 299 at half its
            // height, driven by the shared pClickFrameInfo, and its name is drawn above its head.
            cSprite.Sprite_drawAni(pNpc.pSpr, pNpc.pEffectSpr, pNpc.nAniNo, pNpc.pFrameInfo, nPosX, nPosY, 1);
            if (nIndex == m_nTargetNpc) cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 299, pClickFrameInfo, nPosX, nPosY - (pNpc.nHeight >> 1), 1);
            cText.SetTextInfo(DefineColor.WHITE, 16);
            string strTitle = DataUtil.GetText(pNpc.nCode, 0, true);
            cText.DrawText(strTitle, nPosX, nPosY - pNpc.nHeight, TextAnchor.LowerCenter);
        }
        // The quest marker and emoticon are drawn at head height in both scenes.
        QuestState_Draw(pNpc, nPosX, nPosY - pNpc.nHeight);
        cSprite.Sprite_drawAni(GameGlobal.m_pEmotiSpr, null, pNpc.pEmoticon.nAni, pNpc.pEmoticon.pFrameInfo, nPosX, nPosY - pNpc.nHeight, pNpc.pEmoticon.nRepeat);
    }

    /// <summary>
    /// Ns the pc_ quest_ state_ draw.
    /// </summary>
    /// <param name="pNpc">P npc.</param>
    /// <param name="nPosX">N position x.</param>
    /// <param name="nPosY">N position y.</param>
    public void QuestState_Draw(CNpcObj pNpc, int nPosX, int nPosY) {
        // Quest markers are hidden in the script scene, and only the complete state draws one.
        CQuestState pQuestState = pNpc.pQuestState;
        if (SceneController.IsCurrentScene("script_scene")) {
            return;
        }
        if(pQuestState.nMainState == Npc.NPC_QUESTSTATE_COMPLETE) {
            cSprite.Sprite_drawAni(GameGlobal.m_pWarSpr, null, 7, pQuestState.pFrameInfo, nPosX, nPosY, 1);
        }
    }

    /// <summary>
    /// Ns the pc_shadow_ draw.
    /// </summary>
    /// <param name="nIndex">N index.</param>
    public void Shadow_Draw(int nIndex) {
        // The shadow is scaled by the NPC's width, and its zoom settings are set just before the
        // draw and reset by ZoomEffect_Init just after.
        CNpcObj pNpc = m_pNpc[nIndex];
        int nPosX, nPosY;
        int nScaleSize = Util.GetShadowZoom(pNpc.nWidth);
        if(!pNpc.bLive) return;
        nPosX = pNpc.ptNpc.x - cMap.ptScreenStart.x;
        nPosY = pNpc.ptNpc.y - cMap.ptScreenStart.y;
        cGraphics.Set_ZoomEffect(200, nPosX, nPosY, 0, nScaleSize, nScaleSize, 100);
        cSprite.Sprite_draw(GameGlobal.m_pCommonSpr, null, 7, 0, nPosX, nPosY);
        cGraphics.ZoomEffect_Init();
    }
}
