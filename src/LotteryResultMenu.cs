/*
 * Shows the result of a lottery purchase. SetChangeInfo copies the drawn results into pDecadItems,
 * either from the menu info or, during a tutorial, from the current quest, and then picks a single
 * or multi draw. Update runs the state logic and then the sprite drawing each frame. A single draw
 * plays the box close and open animations and then, on reaching the waiting state, opens a detail
 * popup that closes the view. A multi draw goes straight to waiting and hands each filled slot to
 * a DecadItemUI. Their completion callbacks reveal the rebuy and exit buttons once every slot is
 * open.
 */
using UnityEngine;
using UnityEngine.UI;

public class LotteryResultMenu : BaseMenu
{
    public const string PATH = "prefabs/menu/result/lottery_result_menu";

    /// <summary>
    /// Counted in Update calls. nCurrentFrame is post-incremented from 0, so the test first passes
    /// when it holds 31, on the 32nd call.
    /// </summary>
    private const int INTRO_FRAME = 30;

    // 로또 연출을 위한 animation number
    public const int ANINO_BG = 0;
    public const int ANINO_CANDLE = 1;
    public const int ANINO_BOX_CLOSE = 2;
    public const int ANINO_BOX_OPEN = 3;
    public const int ANINO_PARTICLE = 11;
    public const int ANINO_BASIC_FRAME = 12;
    public const int ANINO_HIDE_EFFECT = 13;
    public const int ANINO_SHOW_EFFECT = 14;
    public const int ANINO_BOX_WAIT = 15;
    public const int ANINO_DECAD_BG = 22;

    // 뽑기 종류
    public const int KIND_ONE = 0;
    public const int KIND_DECAD = 1;

    // 뽑기 진행상태
    public const int STATE_INTRO = 0;
    public const int STATE_OPENNING = 1;
    public const int STATE_WATING = 2;

    // Lottery 총 개수
	public const int MAX_ITEMS = 11;
    
    // 메뉴 전체를 보낼 때 Key Value
    public const int KEY_ITEMS   = 0;
    /// <summary>
    /// Result i's id is stored under key i and its type under key 1000 + i; the third result, for
    /// example, uses keys 2 and 1002.
    /// </summary>
    public const int KEY_TYPES = 1000;

    // 로또 배경
    public AnimationRawImage ObjLottery;

    // 로또 하단 버튼들
    public Button BtnRebuy;
    public Button BtnOpen;
		public Button BtnExit;

    // 로또 10개의 유물들
    public DecadItemUI[] ObjDecadItems;

    ForceSprite cSprite;
    Inventory cInventory;

    CSprite pLotterySpr = new CSprite();

    int nCurrentFrame;

    // 현재 종류번호
    int nStateAniNo;

    // 현재 진행종류
    int nLotteryKind;

    // Decad Container unit
    DecadItem[] pDecadItems = new DecadItem[MAX_ITEMS];

    // 촛불 프레임
    CFrameInfo pCandleFrameInfo = new CFrameInfo();

    // 등장연출 프레임
    CFrameInfo pAniFrameInfo = new CFrameInfo();

    public LotteryResultMenu() : base(PATH)
    {
        for (int i = 0; i < MAX_ITEMS; i++)
        {
            pDecadItems[i] = new DecadItem();
        }
    }

    protected override void Awake()
    {
        base.Awake();

        cSprite = ForceSprite.Instance;
        cInventory = Inventory.Instance;

        // Rebuy Button EventListener Setting
        BtnRebuy.transform.parent.gameObject.SetActive(false);
        // Buys the same shop item again through ShopManager.
        BtnRebuy.onClick.AddListener(() =>
        {
            ShopManager.Instance.BuySeedItem(ShopManager.Instance.BuyItem, true);
        });

        // Both button bars stay hidden until _CompletedOpen finds every slot open.
        BtnExit.transform.parent.gameObject.SetActive(false);
        BtnExit.onClick.AddListener(() => {
            Singleton<SceneController>.Instance.CloseView();
        });

        // Lottery
        if (pLotterySpr.pImg[0].texture == null)
        {
            // Loaded only when no texture is present; OnDestroy releases it and clears the
            // reference.
            SpriteLoader.LoadSprite(pLotterySpr, AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.ANIMATION), "msd_lottery", "lottery");
        }
    }

    public override void OnDestroy()
    {
        // Releasing the texture and nulling it lets a later Awake load it again.
        TextureLoader.Release(pLotterySpr.pImg[0]);
        pLotterySpr.pImg[0].texture = null;
        base.OnDestroy();
    }

    void Update()
    {
        // Processing runs before drawing, so a state change shows in the same frame.
        _OnProcess();
        _OnDraw();	
    }

    // 로또 결과창을 열기 전에 미리 구조체에 결과물 셋팅
    public override void SetChangeInfo(ChangeMenuInfo info)
    {
        base.SetChangeInfo(info);

        // Returns unless a purchase is in progress; the flag is cleared at the end so later calls
        // do not rebuild the result.
        if (!ShopManager.Instance.IsBuyStart)
        {
            return;
        }

        BtnRebuy.transform.parent.gameObject.SetActive(false);
        BtnExit.transform.parent.gameObject.SetActive(false);

        if (info.Data != null)
        {
            if (Singleton<TutorialController>.Instance.IsTutorial())
            {
                nLotteryKind = KIND_ONE;
                pDecadItems[0].IsOpen = false;
                // The tutorial result has no inventory entry, so DBID is -1 and columns 9 and 10
                // of the quest code's data fill Code and Grade.
                pDecadItems[0].DBID = -1;

                int nItemCode = QuestManager.Instance.m_pCurMainQuest.nCode;
                int nType = DataUtil.GetInfo(nItemCode, 9);
                int nGrade = DataUtil.GetInfo(nItemCode, 10);

                pDecadItems[0].Code = (int)nType;
                pDecadItems[0].Grade = (int)nGrade;
            }
            else
            {

                // 뽑힌 개수를 세어 KIND_ONE, KIND_DECAD 를 구분한다.
                int count = 0;

                for (int i = 0; i < MAX_ITEMS; i++)
                {
                    int type = (int)info.GetData(LotteryResultMenu.KEY_TYPES + i, -1);
                    long sid = (long)info.GetData(LotteryResultMenu.KEY_ITEMS + i, -1L);

                    // Both lookups default to -1, so the loop stops at the first index without a
                    // stored result.
                    if (sid == -1 || type == -1)
                    {
                        break;
                    }

                    // 펫을 뽑았을 때
                    if (type == 3)
                    {
                        CPetInfo pPet = cInventory.GetPet(sid);

                        if (pPet != null)
                        {
                            pDecadItems[i].IsOpen = false;
                            pDecadItems[i].DBID = sid;
                            pDecadItems[i].Code = (int)pPet.Code;
                            pDecadItems[i].Grade = (int)pPet.prClass.GetValue();

                            count++;
                        }
                    }
                    // 아이템을 뽑았을 때
                    else if (type == 1)
                    {
                        CItem pItem = cInventory.GetItem(sid);

                        if (pItem != null)
                        {
                            pDecadItems[i].IsOpen = false;
                            pDecadItems[i].DBID = sid;
                            pDecadItems[i].Code = (int)pItem.nCode;
                            pDecadItems[i].Grade = (int)pItem.prClass.GetValue();

                            count++;
                        }
                    }
                }

                // Exactly one counted result is a single draw; zero or several count as a multi
                // draw. For ten results the state jumps to waiting and skips the box animation.
                nLotteryKind = (count == 1) ? KIND_ONE : KIND_DECAD;
                if (nLotteryKind == KIND_DECAD)
                {
                    nCurrentState = STATE_WATING;
                }
            }
        }

        // Re-enters the current state so its setup runs, for multi draws the slot reveal.
        _RefreshState(nCurrentState);

        ShopManager.Instance.IsBuyStart = false;
    }

    void _OnProcess()
    {
        switch (nCurrentState)
        {
            case STATE_INTRO:

                if (nCurrentFrame++ > INTRO_FRAME)
                {
                    _RefreshState(STATE_OPENNING);
                }

                break;

            case STATE_OPENNING:

                // The opening ends once the frame index passes the last frame of the box-open
                // animation. With nCnt 8 this happens at frame 8.
                if (pAniFrameInfo.nAniFrame > pLotterySpr.pSprAni[nStateAniNo].nCnt - 1)
                {
                    _RefreshState(STATE_WATING);
                }

                break;

            default: break;
        }
    }

    void _OnDraw()
    {
        // 로또 이미지 그리기
        int x = -400;
        int y = -240;

        ObjLottery.DrawStart();

        cSprite.Sprite_draw(pLotterySpr, null, LotteryResultMenu.ANINO_BG, 0, x, y);

        cSprite.Sprite_drawAni(pLotterySpr, null, ANINO_CANDLE, pCandleFrameInfo, x, y, 1);

				// Multi draws show their results through the DecadItemUI slots, so the box
				// animation is drawn only for single draws.
				if (nLotteryKind != KIND_DECAD) {
					cSprite.Sprite_drawAni (pLotterySpr, null, nStateAniNo, pAniFrameInfo, 0, 20, 1);
				}
    
        ObjLottery.DrawEnd();
    }

    /// <summary>
    /// Stores the new state and then runs its entry setup. Intro and opening reset the animation
    /// frame data so each animation starts from its first frame.
    /// </summary>
    void _RefreshState(int state)
    {
        nCurrentState = state;

        switch (nCurrentState)
        {
            case LotteryResultMenu.STATE_INTRO:

                nStateAniNo = LotteryResultMenu.ANINO_BOX_CLOSE;
                nCurrentFrame = 0;
                Util.FrameInfo_Init(pAniFrameInfo);

                break;

            case LotteryResultMenu.STATE_OPENNING:

                nStateAniNo = LotteryResultMenu.ANINO_BOX_OPEN;    
                Util.FrameInfo_Init(pAniFrameInfo);

                break;

            case LotteryResultMenu.STATE_WATING:

				switch(nLotteryKind)
                {
                    // 단일 상자로 나온 유물일 경우 상세 정보창을 열어서 보여준다.
                    case LotteryResultMenu.KIND_ONE:

                        // Single draws keep their result in the first slot.
                        DecadItem pDecadInfo = pDecadItems[0];

                        // 튜토리얼을 진행 할 경우
                        if (Singleton<TutorialController>.Instance.IsTutorial())
                        {
                            // Pet 택트 튜토리얼을 진행할 경우
                            if (Singleton<TutorialController>.Instance.GetKind() == 5)
                            {
                                // The pet tutorial builds a fresh pet from the slot's code and
                                // grade instead of looking one up by DBID.
                                CPetInfo pPet = cInventory.GetNewPet();
                                pPet.Code = pDecadInfo.Code;
                                pPet.prClass.SetValue(pDecadInfo.Grade);

																var popup = (DetailPetInfoPopup)PopupController.Instance.AppendPopup("prefabs/popup/info/detail_pet_info_popup");
                                popup.AddListener((int popupResult) => {
                                  Singleton<SceneController>.Instance.CloseView();
                                });
                                popup.SetPet(pPet);
                            }
                            // Item, Equip 택트 튜토리얼을 진행할 경우
                            else
                            {
                                CItem pItem = cInventory.GetNewItem();
                                
                                // Column 0 of the slot code's data holds a level, and each job
                                // category has a pair of columns. For category 2 the code is in
                                // column 5 and the material in column 6.
                                int nJobCategory = Util.ConvertJobCategory(GameGlobal.m_pSlotInfo.nClass);
                                int nCode = DataUtil.GetInfo(pDecadInfo.Code, 1 + nJobCategory * 2);
                                int nMat = DataUtil.GetInfo(pDecadInfo.Code, 2 + nJobCategory * 2);
                                int nLevel = DataUtil.GetInfo(pDecadInfo.Code, 0);

                                // The slot's Code is overwritten with the job-specific code.
                                pDecadInfo.Code = nCode;
                                pItem.prLevel.SetValue(nLevel);
                                pItem.nCode = nCode;
                                pItem.prClass.SetValue(pDecadInfo.Grade);

                                // Only grade 1 writes the material value into the SPECIAL option.
                                if (pDecadInfo.Grade == 1)
                                {
                                    pItem.nAddOpt[(int)OPTION_KIND.SPECIAL] = nMat;
                                }

																var popup = (DetailItemInfoPopup)PopupController.Instance.AppendPopup("prefabs/popup/info/detail_item_info_popup");
                                // Any result from the popup closes the whole view.
                                popup.AddListener((int popupResult) => {
                                  Singleton<SceneController>.Instance.CloseView();
                                });
                                popup.SetItem(pItem);
                            }
                        }
                        // 일반 결과창을 보여준다.
                        else
                        {                            
                            int type = Util.GetCategory(pDecadInfo.Code);

                            // Category 6 is treated as a pet and anything else as an item. If the
                            // inventory lookup returns null, no popup opens.
                            if (type == 6)
                            {
                                CPetInfo pPet = cInventory.GetPet(pDecadInfo.DBID);

                                if (pPet != null)
                                {
									var popup = (DetailPetInfoPopup)PopupController.Instance.AppendPopup("prefabs/popup/info/detail_pet_info_popup");
                                    popup.AddListener((int popupResult) => {
                                      Singleton<SceneController>.Instance.CloseView();
                                    });
                                    popup.SetPet(pPet);
                                }
                            }
                            else
                            {
                                CItem pItem = cInventory.GetItem(pDecadInfo.DBID);

                                if (pItem != null)
                                {
									var popup = (DetailItemInfoPopup)PopupController.Instance.AppendPopup("prefabs/popup/info/detail_item_info_popup");
                                    popup.AddListener((int popupResult) => {
                                      Singleton<SceneController>.Instance.CloseView();
                                    });
                                    popup.SetItem(pItem);
                                }
                            }
                        }

                        break;

                    // 여러상자에서 나온 유물일 경우 디캐드 연출을 보여준다.
                    case LotteryResultMenu.KIND_DECAD:

                        for (int i = 0; i < MAX_ITEMS; i++)
                        {
                            // Slots with Code 0 are hidden. Each filled slot gets its index for
                            // the staggered fade and reports back to _CompletedOpen.
                            if (pDecadItems[i].Code == 0)
                            {
                                ObjDecadItems[i].gameObject.SetActive(false);
                            }
                            else
                            {
                                ObjDecadItems[i].RefreshInfo(i, pDecadItems[i]);
                                ObjDecadItems[i].SetListener(_CompletedOpen);
                            }
                        }

                        break;
                }

                break;
        }    
    }

    /// <summary>
    /// Called after each slot's fade, but returns early while any filled slot is not yet open, so
    /// the buttons appear only after the last fade. Rebuy shows only for multi draws and exit for
    /// both kinds.
    /// </summary>
    void _CompletedOpen()
    {
        for (int i = 0; i < MAX_ITEMS; i++)
        {
            if (pDecadItems[i].Code == 0)
            {
                continue;
            }

            if (ObjDecadItems[i].State != DecadItemUI.STATE_OPEN)
            {
                return;
            }
        }

        if (nLotteryKind == KIND_DECAD)
        {
            BtnRebuy.transform.parent.gameObject.SetActive(true);
        }

        BtnExit.transform.parent.gameObject.SetActive(true);
    }
}
