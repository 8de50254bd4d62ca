/*
 * Plays a one-shot item growth animation and then shows the resulting item in a detail popup.
 * SetChangeInfo reads the enter type and result item ID from the menu data, loads the sprites and
 * resets the frame counter, and Update then runs _OnProcess and _OnDraw every frame. When the
 * animation passes its last frame, _SetState appends this menu again with STATE_RESULT and opens
 * the popup, and drawing switches to the static background, the forge frame and the twinkle
 * effect. The sprites are released in OnDestroy.
 */
using Lean;

using UnityEngine;

public class GrowItemResultMenu : BaseMenu
{
    public const string PATH = "prefabs/menu/result/grow_item_result_menu";

    const int ANINO_NORMAL = 0;
    const int ANINO_GOLD = 1;
    const int ANINO_FORGE = 2;
    const int ANINO_BG = 3;

    const int STATE_ANIMATION = 0;
    const int STATE_RESULT = 1;

    public const int KEY_ENTER_TYPE= 0;
    public const int KEY_RESULT_ID = 1;
    public const int KEY_FORGE_TYPE = 2;

    public const int TYPE_UPGRADE = 0;
    public const int TYPE_SMELT = 1;
    public const int TYPE_COMPOSE = 2;
    public const int TYPE_TRANSCEND = 3;
    public const int TYPE_ADVANCE = 4;

    public const int FORGE_NORMAL = 0;
    public const int FORGE_GOLD = 1;

    public AnimationRawImage ObjGrowItem;

    ForceSprite cSprite;
    TwinkleEffect cTwinkleEffect;

    /// <summary>
    /// One sprite set holds both growth textures; pImg[0] and pImg[1] are filled by _LoadSprites
    /// and released in OnDestroy.
    /// </summary>
    private CSprite pGrowSprite = new CSprite();
    private CFrameInfo pFrameInfo = new CFrameInfo();

    private int nEnterType;
    private int nMotionAnino;
    private int nForgeFrameNumber;
    private int nMotionCount;

    private CItem pResultItem;
    private long nResultItemID;

    /// <summary>
    /// Guards SetChangeInfo so the result data and sprites are loaded only on the first
    /// STATE_ANIMATION change.
    /// </summary>
    private bool bLoad;

    #region System Functions

    public GrowItemResultMenu() : base(PATH)
    {

    }

    protected override void Awake()
    {
        base.Awake();

        cSprite = cSprite = ForceSprite.Instance;
        cTwinkleEffect= TwinkleEffect.Instance;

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
        // An already loaded first texture skips the bundle load, while the twinkle sprites are
        // loaded on every call.
        if (pGrowSprite.pImg[0].texture == null)
        {
            SpriteLoader.LoadSprite(pGrowSprite, AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.ANIMATION), "msd_upgrade_item", "upgrade_item_0");
            TextureLoader.Load(pGrowSprite.pImg[1], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.ANIMATION), "upgrade_item_1");
        }

        cTwinkleEffect.LoadSprites();
    }

    void _ReleaseSprites()
    {
        TextureLoader.Release(pGrowSprite.pImg[0]);
        TextureLoader.Release(pGrowSprite.pImg[1]);

        cTwinkleEffect.ReleaseSprites();
    }

    void _OnProcess()
    {
        if( nCurrentState == STATE_ANIMATION)
        {
            // Frames run from 0 to nCnt-1, so with nCnt 30 this fires when nAniFrame reaches 30;
            // the pass counter is bumped and the frame info reset.
            if (pFrameInfo.nAniFrame > (pGrowSprite.pSprAni[nMotionAnino].nCnt - 1))
            {
                nMotionCount++;
                Util.FrameInfo_Init( pFrameInfo);
            }
            else if( pFrameInfo.nAniFrame == 5 || pFrameInfo.nAniFrame == 16 || pFrameInfo.nAniFrame == 28)	// 등장 시트
            {
                Singleton<SoundManager>.Instance.Sound_Play( 104, true);
            }
            // A single completed pass is enough to leave the animation state, so the growth
            // animation plays once.
            if( nMotionCount > 0)
            {
                _SetState(STATE_RESULT);
            }
        }
        else
        {
            cTwinkleEffect.OnProcess();
        }
    }

    void _OnDraw()
    {
        // Both draw paths use the same offset, so the result frame lines up with the animation.
        int nPosX= -400;
        int nPosY= -240;

        ObjGrowItem.DrawStart();

        if( nCurrentState == STATE_ANIMATION)
        {
            cSprite.Sprite_drawAni( pGrowSprite, null, nMotionAnino, pFrameInfo, nPosX, nPosY);
        }
        else
        {
            cSprite.Sprite_draw( pGrowSprite, null, ANINO_BG, 0, nPosX, nPosY);
            cSprite.Sprite_draw( pGrowSprite, null, ANINO_FORGE, nForgeFrameNumber, nPosX, nPosY);

            cTwinkleEffect.OnDraw(nPosX, nPosY);
        }

        ObjGrowItem.DrawEnd();
    }

    void _SetState(int state)
    {
        // The state change goes through SceneController.AppendMenu with this menu's PATH instead
        // of being assigned here.
        ChangeMenuInfo info= new ChangeMenuInfo( ChangeMenuInfo.TYPE_APPEND, PATH);
        info.State= state;
        SceneController.Instance.AppendMenu( info);

        if( state == STATE_RESULT)
        {
            DetailItemInfoPopup popup= (DetailItemInfoPopup)PopupController.Instance.AppendPopup( "prefabs/popup/info/detail_item_info_popup");

            // An enter type outside the five listed leaves the popup title unchanged.
            switch( nEnterType)
            {
                case TYPE_UPGRADE: popup.SetTitle( Lean.LeanLocalization.GetText("UI_TEXT_60")); break;
                case TYPE_COMPOSE: popup.SetTitle( Lean.LeanLocalization.GetText("UI_TEXT_61")); break;
                case TYPE_SMELT: popup.SetTitle( Lean.LeanLocalization.GetText("UI_TEXT_258")); break;
                case TYPE_TRANSCEND: popup.SetTitle( Lean.LeanLocalization.GetText("UI_TEXT_401")); break;
                case TYPE_ADVANCE: popup.SetTitle( Lean.LeanLocalization.GetText("UI_TEXT_62")); break;
            }

            popup.SetItem(nResultItemID);
            // Closing the popup closes one view, then a second one for every non-upgrade result or
            // for an upgrade whose grade has reached 10 or more.
            popup.AddListener( (int popupResult) => {
                SceneController.Instance.CloseView();

                if ( nEnterType == TYPE_UPGRADE )
                {
                    if ( pResultItem.prUpGrade.GetValue() >= 10 )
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

        // The data is read with int.Parse and long.Parse, so non-numeric values throw here before
        // any sprites are loaded.
        if( info.State == STATE_ANIMATION && !bLoad)
        {
            bLoad= true;

            cTwinkleEffect.ShowSquib();
            cTwinkleEffect.HideTwinkle();

            // Result

            nEnterType = int.Parse( info.Data[GrowItemResultMenu.KEY_ENTER_TYPE]);
            nResultItemID = long.Parse( info.Data[GrowItemResultMenu.KEY_RESULT_ID]);
            nForgeFrameNumber = 0;

            // Animation

            nMotionAnino= nForgeFrameNumber == 0 ? ANINO_NORMAL : ANINO_GOLD;

            pResultItem= Inventory.Instance.GetItem( nResultItemID);

            nMotionCount = 0;
            Util.FrameInfo_Init(pFrameInfo);

            _LoadSprites();
        }
    }
}
