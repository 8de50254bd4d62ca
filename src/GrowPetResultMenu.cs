/*
 * Plays the pet growth result: a pet walks across an open door and fades out, the door closes, and
 * an effect loops until PetGrowManager reports completion; on success the closed door, the twinkle
 * effect and a pet detail popup are shown. GrowPet owns the walking pet, with its own sprite,
 * position, alpha and frame info; the sprite is loaded lazily on the first draw and released once
 * the pet has faded. GrowPetResultMenu drives four states through Update, each state checking its
 * own CFrameInfo, and moves between them with _SetState, which appends the menu with the new
 * state. SetChangeInfo must run first with STATE_OPEN to parse the result pet ID, reset the frame
 * infos, load the sprites and create the GrowPet.
 */
using Lean;

using UnityEngine;

public class GrowPet
{
    /// <summary>
    /// Animation index, set on the first Draw to the pet's first action plus 3.
    /// </summary>
    public int nAniNo;
    public int nPetZoom;
    public int nCode;
    public int nAlpha;

    /// <summary>
    /// bHiding makes the start of the fade set bHidingPet only once.
    /// </summary>
    public bool bHiding;
    public bool bHidingPet;

    public CSprite pSprite;
    public CPoint ptPos= new CPoint();
    public CSprite pEffect= new CSprite();
    public CFrameInfo pFrameInfo= new CFrameInfo();

    private GrowPet() { }

    public GrowPet(int nCode)
    {
        this.nCode= nCode;
        nAlpha= 100;

        Util.SetPoint(ptPos, 10, 430 );
        // A zero zoom entry is replaced by 100 before it is passed as both zoom axes in Draw.
        nPetZoom= DataUtil.GetInfo(nCode, DataOffset.PET_ZOOM);
        nPetZoom= nPetZoom == 0 ? 100 : nPetZoom;

        bHiding= false;
    }

    public void Draw(int nPosX, int nPosY)
    {
        // The pet sprite is loaded lazily on the first Draw and dropped by _Release, so Draw must
        // not run after Move has returned true.
        if (pSprite == null)
        {
            pSprite= new CSprite();
            PetManager.Instance.PetSpriteLoad(pSprite, nCode);
            nAniNo= pSprite.nAct[0] + 3;
        }

        ForceSprite.Instance.Sprite_draw( GameGlobal.m_pCommonSpr, null, Define.EFFECT_ANINO_SHADOW, 0, nPosX + ptPos.x, nPosY + ptPos.y);

        // The zoom and alpha are applied only around the pet draw; the shadow is drawn before they
        // are set.
        Graphics.Instance.Set_ZoomEffect(200, nPosX + ptPos.x, nPosY + ptPos.y, 0, nPetZoom, nPetZoom, nAlpha);
        ForceSprite.Instance.Sprite_drawAni( pSprite, null, nAniNo, pFrameInfo, nPosX + ptPos.x, nPosY + ptPos.y);
        Graphics.Instance.ZoomEffect_Init();

    }

    /// <summary>
    /// Advances 12 per call from x 10: after 25 calls x is 310, past 300, and alpha then drops by
    /// 15 per call through 85, 70 and so on down to 10 and then -5, so the 31st call releases the
    /// pet and returns true.
    /// </summary>
    public bool Move()
    {
        ptPos.x+= 12;

        if (ptPos.x > 300)
        {
            nAlpha-= 15;

            if (!bHiding)
            {
                bHiding= true;
                bHidingPet= true;
            }
        }

        if (nAlpha <= 0)
        {
            _Release();
            return true;
        }

        return false;
    }

    void _Release()
    {
        TextureLoader.Release(pSprite.pImg[0]);

        pSprite= null;
        // With the frame info cleared as well, this instance cannot be drawn again; the menu drops
        // its reference in the same frame.
        pFrameInfo= null;
    }
}

public class GrowPetResultMenu : BaseMenu
{
    public const string PATH = "prefabs/menu/result/grow_pet_result_menu";

    const int ANINO_OPEN_DOOR = 0;
    const int ANINO_CLOSING_DOOR = 1;
    const int ANINO_EFFECT = 2;
    const int ANINO_CLOSE_DOOR = 3;
    const int ANINO_HIDING = 4;

    const int STATE_OPEN = 0;
    const int STATE_CLOSING = 1;
    const int STATE_EFFECT = 2;
    const int STATE_RESULT = 3;

    public const int KEY_ENTER_TYPE= 0;
    public const int KEY_RESULT_ID = 1;
    public const int KEY_MATERIAL_ID = 2;

    public const int TYPE_ENCHANT = 0;
    public const int TYPE_ADVANCE = 1;
    public const int TYPE_COMPOSE = 2;
    public const int TYPE_TRANSCEND = 3;

    public const int FORGE_NORMAL = 0;
    public const int FORGE_GOLD = 1;

    public AnimationRawImage ObjGrowPet;

    ForceSprite cSprite;
    TwinkleEffect cTwinkleEffect;

    /// <summary>
    /// One sprite sheet holds the door, effect and hiding animations, and each state reads its own
    /// CFrameInfo.
    /// </summary>
    private CSprite pGrowSprite = new CSprite();
    private CFrameInfo pClosingFrameInfo = new CFrameInfo();
    private CFrameInfo pEffectFrameInfo = new CFrameInfo();
    private CFrameInfo pHidingFrameInfo = new CFrameInfo();

    Inventory cInventory;
    PetGrowManager cPetGrowManager;

    private int nEnterType;
    private GrowPet pGrowPet;
    /// <summary>
    /// Copied from the pet once it starts fading; it selects the hiding animation over the static
    /// open door.
    /// </summary>
    private bool bHidingPet;
    private int nMotionCount;

    private CPetInfo pResultPet;
    private long nResultPetID;

    private bool bLoad;

    #region System Functions

    public GrowPetResultMenu() : base(PATH)
    {

    }

    protected override void Awake()
    {
        base.Awake();

        cSprite = cSprite = ForceSprite.Instance;
        cTwinkleEffect= TwinkleEffect.Instance;
        cInventory= Inventory.Instance;
        cPetGrowManager= PetGrowManager.Instance;

        bLoad= false;
    }

    public override void OnDestroy()
    {
        _ReleaseSprites();

        base.OnDestroy();
    }

    void Update()
    {
        _OnProcess();
        _OnDraw();
    }

    #endregion System Functions

    void _LoadSprites()
    {
        if (pGrowSprite.pImg[0].texture == null)
        {
            SpriteLoader.LoadSprite(pGrowSprite, AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.ANIMATION), "msd_upgrade_pet", "upgrade_pet");
        }

        cTwinkleEffect.LoadSprites();
    }

    void _ReleaseSprites()
    {
        TextureLoader.Release(pGrowSprite.pImg[0]);

        cTwinkleEffect.ReleaseSprites();
    }

    void _OnProcess()
    {
        switch( nCurrentState)
        {
            case STATE_OPEN:
            {
                // pGrowPet.bHidingPet stays set once the fade begins, so after the hiding
                // animation ends and bHidingPet is cleared below, it is set again on the next
                // frame and the animation restarts while the pet is still fading.
                if (pGrowPet != null)
                {
                    if (pGrowPet.bHidingPet)
                    {
                        bHidingPet= pGrowPet.bHidingPet;
                    }

                    // When the pet has fully faded it is dropped before the state change, and the
                    // break skips the hiding check for this frame.
                    if (pGrowPet.Move())
                    {
                        pGrowPet= null;
                        _SetState(STATE_CLOSING);
                        break;
                    }
                }

                if (bHidingPet && pHidingFrameInfo.nAniFrame > (pGrowSprite.pSprAni[ANINO_HIDING].nCnt - 1))
                {
                    bHidingPet= false;
                    Util.FrameInfo_Init(pHidingFrameInfo);
                }
            }
            break;

            case STATE_CLOSING:
            {
                if (pClosingFrameInfo.nAniFrame > (pGrowSprite.pSprAni[ANINO_CLOSING_DOOR].nCnt - 1))
                {
                    _SetState(STATE_EFFECT);
                }
            }
            break;

            case STATE_EFFECT:
            {
                // The effect animation loops; each completed pass is counted and its frame info
                // reset.
                if (pEffectFrameInfo.nAniFrame > (pGrowSprite.pSprAni[ANINO_EFFECT].nCnt - 1))
                {
                    nMotionCount++;
                    Util.FrameInfo_Init(pEffectFrameInfo);
                }

                // The result is taken only after at least one full effect pass and once the grow
                // manager flags completion; the flag is consumed here, and a result without
                // m_bSuccess leaves the effect looping.
                if (nMotionCount > 0 && cPetGrowManager.m_bComplete)  // 연출 조건 충족됨
                {
                    cPetGrowManager.m_bComplete= false;    // 초기화

                    if (cPetGrowManager.m_bSuccess)          // 성공 했다면
                    {
                        _SetState(STATE_RESULT);
                    }
                }
            }
            break;

            case STATE_RESULT:
            {
                cTwinkleEffect.OnProcess();
            }
            break;
        }
    }

    void _OnDraw()
    {
        int nPosX= -400;
        int nPosY= -240;

        ObjGrowPet.DrawStart();

        switch (nCurrentState)
        {
            case STATE_OPEN:
            {
                if( bHidingPet)
                {
                    cSprite.Sprite_drawAni( pGrowSprite, null, ANINO_HIDING, pHidingFrameInfo, nPosX, nPosY, 2);
                }
                else
                {
                    cSprite.Sprite_draw( pGrowSprite, null, ANINO_OPEN_DOOR, 0, nPosX, nPosY);
                }

                _DrawMovePets(nPosX, nPosY);
            }
            break;

            case STATE_CLOSING:
            {
                cSprite.Sprite_drawAni( pGrowSprite, null, ANINO_CLOSING_DOOR, pClosingFrameInfo, nPosX, nPosY, 2);
            }
            break;

            case STATE_EFFECT:
            {
                cSprite.Sprite_drawAni( pGrowSprite, null, ANINO_EFFECT, pEffectFrameInfo, nPosX, nPosY, 1);
            }
            break;

            case STATE_RESULT:
            {
                cSprite.Sprite_draw( pGrowSprite, null, ANINO_CLOSE_DOOR, 0, nPosX, nPosY);

                cTwinkleEffect.OnDraw(nPosX, nPosY);
            }
            break;
        }

        ObjGrowPet.DrawEnd();
    }

    void _DrawMovePets(int nPosX, int nPosY)
    {
        if (pGrowPet != null)
        {
            pGrowPet.Draw(nPosX, nPosY);
        }
    }

    void _SetState(int state)
    {
        // The new state is sent through SceneController.AppendMenu with PATH rather than assigned
        // here.
        ChangeMenuInfo info= new ChangeMenuInfo( ChangeMenuInfo.TYPE_APPEND, PATH);
        info.State= state;
        SceneController.Instance.AppendMenu( info);

        if( state == STATE_RESULT)
        {
            DetailPetInfoPopup popup= (DetailPetInfoPopup)PopupController.Instance.AppendPopup( "prefabs/popup/info/detail_pet_info_popup");
            popup.SetPet( nResultPetID);
            // Closing the popup closes one view, then a second one unless this is an enchant whose
            // prEnchant value is still below 10.
            popup.AddListener( (int popupResult) => {
                SceneController.Instance.CloseView();

                if ( nEnterType == TYPE_ENCHANT)
                {
                    if ( pResultPet.prEnchant.GetValue() >= 10 )
                    {
                        SceneController.Instance.CloseView();
                    }
                }
                else
                {
                    SceneController.Instance.CloseView();
                }
            });
        }
    }

    public override void SetChangeInfo(ChangeMenuInfo info)
    {
        base.SetChangeInfo(info);

        // bLoad makes this run only on the first STATE_OPEN change; later state changes only reach
        // the base class.
        if( info.State == STATE_OPEN && !bLoad)
        {
            bLoad= true;

            cTwinkleEffect.ShowSquib();
            cTwinkleEffect.HideTwinkle();

            // Result

            nEnterType = int.Parse( info.Data[KEY_ENTER_TYPE]);
            nResultPetID = long.Parse( info.Data[KEY_RESULT_ID]);
            pResultPet= cInventory.GetPet(nResultPetID);

            // Animation

            nMotionCount = 0;
            bHidingPet= false;
            // All three frame infos are reset so that each state's animation starts from its
            // beginning.
            Util.FrameInfo_Init(pClosingFrameInfo);
            Util.FrameInfo_Init(pEffectFrameInfo);
            Util.FrameInfo_Init(pHidingFrameInfo);

            _LoadSprites();
            // Must follow the ID parse above: the pet is looked up again, and a GrowPet is created
            // only for an existing pet with a nonzero code.
            _InitPetInfo();
        }
    }

    void _InitPetInfo()
    {
        CPetInfo petInfo= cInventory.GetPet(nResultPetID);
        if ( petInfo != null && petInfo.Code != 0)
        {
            pGrowPet= new GrowPet(petInfo.Code);
        }
    }
}
