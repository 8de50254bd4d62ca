/// <summary>
/// Keeps a fixed pool of ground drops (items and gold), runs their rise-and-vanish animation each
/// frame and draws them with shadows. SetDropItem and SetDropGold claim a free slot and start the
/// drop animation. DropItem_Proc advances that animation, then a give animation, then frees the
/// slot. Shadow_Draw sorts the shared pSortItem order that DropItem_Draw then reuses, so it should
/// run first each frame. Initialize must run before any method that uses the cached managers.
/// </summary>
public class DropItem {
    public const int MAX_MONDROPINFO_COUNT = 20;
    public const int MAX_DROPITEM_COUNT = 20;
    public const int DROPITEM_STATE_NONE = 0;
    public const int DROPITEM_STATE_DROP_ANIMATION = 1;
    public const int DROPITEM_STATE_GIVE_ANIMATION = 2;
    public const int DROP_TYPE_ITEM = 0;
    public const int DROP_TYPE_PET = 1;
    public const int DROP_TYPE_GOLD = 2;
    public const int DROP_TYPE_SOUL = 3;

    private static DropItem _instance;

    private Util         cUtil;
    private ForceSprite       cSprite;
    private Map          cMap;
    private Hero         cHero;
    private Monster      cMonster;
    private Graphics     cGraphics;
    private ItemManager  cItemManager;
    private PetManager   cPetManager;

    /// <summary>
    /// Twenty preallocated slots that are reused; a slot counts as free only while its nState is
    /// DROPITEM_STATE_NONE.
    /// </summary>
    private CDropItem[]  pDropItemList     = new CDropItem [MAX_DROPITEM_COUNT];
    /// <summary>
    /// Draw order for the slots; each entry's nIndex points back into pDropItemList.
    /// </summary>
    CSortObj[]           pSortItem         = new CSortObj[MAX_DROPITEM_COUNT];

    /// <summary>
    /// Every slot and sort entry exists from construction, so later code never meets a null
    /// element.
    /// </summary>
    private DropItem() {
        for (int i = 0; i < MAX_DROPITEM_COUNT; ++i) {
            pDropItemList[i] = new CDropItem();
        }

        for (int i = 0; i < MAX_DROPITEM_COUNT; i++)
            pSortItem[i] = new CSortObj();
    }

    public static DropItem Instance {
        get {
            if (_instance == null) {
                _instance = new DropItem();
            }
            return _instance;
        }
    }


    /// <summary>
    /// DropItem_Memset and the draw methods call through these fields, so calling them before
    /// Initialize fails on null references.
    /// </summary>
    public void Initialize() {
        cUtil         = Util.Instance;
        cSprite       = ForceSprite.Instance;
        cMap          = Map.Instance;
        cHero         = Hero.Instance;
        cMonster      = Monster.Instance;
        cGraphics     = Graphics.Instance;
        cItemManager  = ItemManager.Instance;
        cPetManager   = PetManager.Instance;
    }
    /// <summary>
    /// Clears every slot and passes its slot index i when registering its sort entry, so the sort
    /// entry can lead back to the slot.
    /// </summary>
    public void DropItem_Memset() {
        for (int i = 0; i < MAX_DROPITEM_COUNT; ++i) {
            DropItem_Memset(pDropItemList[i]);
            cMap.Set_ObjectSort_Info(pSortItem[i], 14, 0, i);
        }
    }

    public void DropItem_Memset(CDropItem pDropItem) {
        pDropItem.nState    = DROPITEM_STATE_NONE;
        pDropItem.nDropType = DROP_TYPE_ITEM;
        cItemManager.Item_Memset(pDropItem.pItem);
        cPetManager .PetInfo_Init(pDropItem.pPet);
        pDropItem.nGold     = 0;

        Util.SetPoint(pDropItem.ptPos, 0, 0);
        pDropItem.nCurTime  = 0;
        pDropItem.nAniFrame = -1;
        pDropItem.nUpperZ   = 0;

        Util.SetFrameInfo(pDropItem.pFrameInfo, -1);

        Util.ActionList_Init(pDropItem.pActionList);
    }

    /// <summary>
    /// Takes the first free slot; when all 20 are busy, the drop is silently discarded.
    /// </summary>
    public void SetDropItem(CItem pItem, CPoint ptPos) {
        for (int i = 0; i < MAX_DROPITEM_COUNT; ++i) {
            CDropItem pDropItem = pDropItemList[i];
            if (pDropItem.nState != DROPITEM_STATE_NONE) {
                continue;
            }

            DropItem_SetState(pDropItem, DROPITEM_STATE_DROP_ANIMATION);
            pDropItem.nDropType = DROP_TYPE_ITEM;

            cItemManager.SetItemInfo(pDropItem.pItem, pItem);
            Util.SetPoint(pDropItem.ptPos, ptPos);

            break;
        }
    }

    /// <summary>
    /// Same first-free-slot search as SetDropItem, but the slot stores only an amount of gold.
    /// </summary>
    public void SetDropGold(int nGold, CPoint ptPos) {
        for (int i = 0; i < MAX_DROPITEM_COUNT; ++i) {
            CDropItem pDropItem = pDropItemList[i];

            if (pDropItem.nState != DROPITEM_STATE_NONE) {
                continue;
            }

            DropItem_SetState(pDropItem, DROPITEM_STATE_DROP_ANIMATION);
            pDropItem.nDropType = DROP_TYPE_GOLD;
            pDropItem.nGold = nGold;

            Util.SetPoint(pDropItem.ptPos, ptPos);

            break;
        }
    }

    public void SetDropItem_GiveEquip(CDropItem pDropItem, CItem pItem, long nItemDBID) {
    }

    public void SetDropItem_GiveFunc(CDropItem dropitem) {
    }

    public void SetDropItem_GiveGold(CDropItem dropitem, int addgold) {
    }

    public void SetDropItem_GivePure(int addpure) {
    }

    /// <summary>
    /// Each state resets nUpperZ and sets nCurTime to 450. Only the drop animation loads action
    /// list kind 4 with a scale of 100. A free slot gets nAniFrame -1.
    /// </summary>
    public void DropItem_SetState(CDropItem pDropItem, int nState) {
        pDropItem.nState = nState;

        if (nState == DROPITEM_STATE_DROP_ANIMATION) {
            SetActionList(pDropItem.pActionList, 4, 100);
            pDropItem.nAniFrame = 0;

            Util.FrameInfo_Init(pDropItem.pFrameInfo);
        } else if (nState == DROPITEM_STATE_GIVE_ANIMATION) {
            Util.ActionList_Init(pDropItem.pActionList);
            pDropItem.nAniFrame = 0;
        } else {
            Util.ActionList_Init(pDropItem.pActionList);
            pDropItem.nAniFrame = -1;
        }

        pDropItem.nUpperZ   = 0;
        pDropItem.nCurTime  = 450;
    }

    public void SetActionList(CActionList pActionList, int nKind, int nValue) {
        pActionList.nKind       = nKind;
        pActionList.nValue      = nValue;
        pActionList.nCurFrame   = 0;
    }

    /// <summary>
    /// Pet and soul drops are skipped here, as in both draw methods.
    /// </summary>
    public void DropItem_Proc() {
        for (int i = 0; i < MAX_DROPITEM_COUNT; i++) {
            CDropItem dropitem = pDropItemList[i];

            if (dropitem.nState == DROPITEM_STATE_NONE || dropitem.nDropType == DROP_TYPE_PET || dropitem.nDropType == DROP_TYPE_SOUL)
                continue;

            if (dropitem.nState == DROPITEM_STATE_DROP_ANIMATION) {
                int iframecheck;
                dropitem.nAniFrame = (iframecheck = dropitem.nAniFrame + 1);
                // While frames remain, nUpperZ grows by nValue percent of the next m_nUpperMove
                // entry. With nValue 100 the entry is added unchanged. Once the frames run out,
                // the slot switches to the give animation.
                if (iframecheck < Util.GetActionList_MaxFrame(4))
                    dropitem.nUpperZ += (dropitem.pActionList.nValue * GameGlobal.m_nUpperMove[(iframecheck = dropitem.pActionList.nCurFrame++)]) / 100;
                else
                    DropItem_SetState(dropitem, DROPITEM_STATE_GIVE_ANIMATION);
            } else if (dropitem.nState == DROPITEM_STATE_GIVE_ANIMATION) {
                // The give animation lasts frames 1 to 14, with nUpperZ = -5 × frame, so frame 14
                // gives -70. On frame 15 the slot is cleared and free again.
                if ((dropitem.nAniFrame += 1) < 15)
                    dropitem.nUpperZ = -dropitem.nAniFrame * 5;
                else
                    DropItem_Memset(dropitem);
            }
        }
    }

    /// <summary>
    /// Iterates in the order last sorted by Shadow_Draw, not in slot order.
    /// </summary>
    public void DropItem_Draw() {
		if (SceneController.IsCurrentScene("script_scene"))
			return;
		
        IconPool pool = IconPool.Instance;
        
        for (int i = 0; i < MAX_DROPITEM_COUNT; i++) {
            CDropItem dropitem = pDropItemList[pSortItem[i].nIndex];
            if (dropitem.nState == DROPITEM_STATE_NONE || dropitem.nDropType == DROP_TYPE_PET || dropitem.nDropType == DROP_TYPE_SOUL)
                continue;

            int itempos, itempos_y;
            int itempos2, itempos2_y;

            // World position minus the screen origin gives screen coordinates; nUpperZ shifts only
            // the icon vertically, not its shadow.
            itempos   = dropitem.ptPos.x - cMap.ptScreenStart.x;
            itempos_y = dropitem.ptPos.y - cMap.ptScreenStart.y + dropitem.nUpperZ;

            itempos2  = itempos;
            itempos2 += 32;

            itempos2_y  = itempos_y;
            itempos2_y += 32;

            // The last zoom argument is (15 - nAniFrame) × 10, falling from 140 at frame 1 to 10
            // at frame 14.
            if (dropitem.nState == DROPITEM_STATE_GIVE_ANIMATION) {
                cGraphics.Set_ZoomEffect(200, itempos2, itempos2_y, 0, 100, 100, ((0xF - dropitem.nAniFrame) * 0xA));
            }

            cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 294, dropitem.pFrameInfo, itempos2, itempos2_y, 1);

            if (dropitem.nDropType == DROP_TYPE_GOLD) {
                // Below 150, nCurTime blinks the icon: it draws only when nCurTime % 20 is 0 to 9,
                // for example at 135 but not at 145.
                if (dropitem.nCurTime < 150) {
                    if (dropitem.nCurTime % 20 < 10) {
                        pool.Icon_Draw(40999, itempos, itempos_y, 64);
                    }
                } else {
                    pool.Icon_Draw(40999, itempos, itempos_y, 64);
                }

                pool.Icon_Draw(dropitem.pItem.nCode, itempos, itempos_y, 64);
            } else {
                if (dropitem.nCurTime < 150) {
                    if (dropitem.nCurTime % 20 < 10) {
                        pool.Icon_Draw(dropitem.pItem.nCode, itempos, itempos_y, 64);
                    }
                } else {
                    pool.Icon_Draw(dropitem.pItem.nCode, itempos, itempos_y, 64);
                }
            }

            // Resets the zoom effect so that it does not carry over to the next drawing.
            cGraphics.ZoomEffect_Init();
        }
    }

    /// <summary>
    /// Skipped in the script scene, like DropItem_Draw.
    /// </summary>
    public void Shadow_Draw() {
		if (SceneController.IsCurrentScene("script_scene"))
			return;
		
		CDropItem dropitem;
		int shadow_zoom = Util.GetShadowZoom(64);
		
		// Sorting happens only here, and the result is shared with DropItem_Draw.
		cMap.Map_SortObject(pSortItem, MAX_DROPITEM_COUNT);
		
		for (int i = 0; i < MAX_DROPITEM_COUNT; ++i) {
			dropitem = pDropItemList[pSortItem[i].nIndex];
			if (dropitem.nState == DROPITEM_STATE_NONE || dropitem.nDropType == DROP_TYPE_PET || dropitem.nDropType == DROP_TYPE_SOUL)
				continue;
			
			// The offsets +32 and +50 put the shadow under the icon. nUpperZ is left out, so the
			// shadow stays on the ground while the icon rises.
			int pos_x = dropitem.ptPos.x - cMap.ptScreenStart.x + 32;
			int pos_y = dropitem.ptPos.y - cMap.ptScreenStart.y + 50;
			
			cGraphics.Set_ZoomEffect(200, pos_x, pos_y, 0, shadow_zoom, shadow_zoom, 100);
			cSprite.Sprite_draw(GameGlobal.m_pCommonSpr, null, 7, 0, pos_x, pos_y);
			cGraphics.ZoomEffect_Init();
		}
    }

}
