/*
 * Runs the pure engine screen as a frame-counted state machine that Update draws by hand each
 * frame. MAIN shows the two material buttons with their have and need counts. A press moves to
 * USE, which becomes OPERATION after 31 frames. OPERATION performs the action after 66 frames and
 * moves to END. Outside the tutorial the action is PureEngineManager.DoPureEngine; in the tutorial
 * a reward popup whose callback calls OnRefresh is shown instead. The state is set only through
 * _SetState, which also zeroes the frame counter, and OnRefresh reloads the counts and returns to
 * MAIN.
 */
using Lean;
using UnityEngine;
using UnityEngine.UI;

public class PureEngineMenu : BaseMenu
{
    public new const string PATH = "prefabs/menu/pure/pure_engine_menu";

    public Button BtnPure;
    public Button BtnBattery;
    public Button BtnReward;
    public Button BtnClose;

    /// <summary>
    /// Read once in Awake. While true, the buttons skip CheckPureEngine and the action is replaced
    /// by the reward popup.
    /// </summary>
    private bool _IsTutorial = false;

    private PureEngineManager cPureEngineManager;
    int     _nHavaPure;
    int     _nNeedPure;
    int     _nHaveBattery;
    int     _nNeedBattery;

    // 순정 엔진 상태.
    private int     _nPureState;
    private int     _nPureKind;
    private int     _nPureFrame;
    /// <summary>
    /// Text positions for the need and have counts, indexed 0 to 3, rescaled in Awake by
    /// _nPureZoom.
    /// </summary>
    private int[]   _PurePosX = { 372, 340, 522, 490 };
    private int[]   _PurePosY = { 434, 470, 434, 470 };
    private int     _nPureZoom;
    private CSprite pPureSpr = new CSprite();
    private CFrameInfo _pFrameInfo = new CFrameInfo();
    private const int STATE_MAIN = 0;
    private const int STATE_USE = 1;
    private const int STATE_OPERATION = 2;
    private const int STATE_END = 3;
    

    public PureEngineMenu() : base(PATH)
    {
    }
    protected override void Awake()
    {
        base.Awake();

              
        cPureEngineManager = PureEngineManager.Instance;

        _IsTutorial = Singleton<TutorialController>.Instance.IsTutorial();        

        // A percentage, passed for both axes to Set_ZoomEffect in _OnDraw; the text positions
        // below are scaled by the same factor.
        _nPureZoom = 137;
        _SetState(STATE_MAIN);

        int[] dataX = { 372, 340, 522, 490 };
        int[] dataY = { 434, 470, 434, 470 };
        // Scaling starts from the unscaled dataX and dataY copies and uses integer division: 372 *
        // 137 / 100 = 509 and 434 * 137 / 100 = 594.
        for (int i = 0; i < _PurePosX.Length; i++)
        {
            _PurePosX[i] = dataX[i] * _nPureZoom / 100;
            _PurePosY[i] = dataY[i] * _nPureZoom / 100;
        }

        BtnPure.onClick.AddListener(() =>
            {
                _nPureKind = 0;
                // _nPureKind is set before the check, so CheckPureEngine, the USE animation and
                // DoPureEngine all use the pressed kind.
                if (_IsTutorial == true || cPureEngineManager.CheckPureEngine(_nPureKind) == true)
                {
                    _SetState(STATE_USE);
                }
            });

        BtnBattery.onClick.AddListener(() =>
            {
                _nPureKind = 1;
                if (_IsTutorial == true || cPureEngineManager.CheckPureEngine(_nPureKind) == true)
                {
                    _SetState(STATE_USE);
                }
            });
        BtnReward.onClick.AddListener(() =>
            {
                PopupController.Instance.AppendPopup("prefabs/popup/pure/pure_reward_popup");
            });
        BtnClose.onClick.AddListener(() =>
            {
                Singleton<SceneController>.Instance.CloseView();
            });
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        MenuScene.SetInvisibility();
    }

    private void _LoadSprites()
    {
        // Called every frame, but loads only while the first image still has no texture.
        if (pPureSpr.pImg[0].texture == null)
        {
            SpriteLoader.LoadSprite(pPureSpr, AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.EFFECT), "msd_pure_engine", "pure_engine");
        }
    }

    void Update()
    {
        _OnProcess();
        _OnDraw();
    }

    private void _OnProcess()
    {
        _LoadSprites();

        switch (_nPureState)
        {
            case STATE_USE:
                {
                    // The frame counter is pre-incremented from 0, so the 31st Update in USE makes
                    // the switch; OPERATION switches on its 66th.
                    if (++_nPureFrame > 30)
                    {
                        _SetState(STATE_OPERATION);
                    }
                }
                break;
            case STATE_OPERATION:
                {
                    if (++_nPureFrame > 65)
                    {
						if ( _IsTutorial == true ) 
						{
							ObtainPopup popup = (ObtainPopup)PopupController.Instance.AppendPopup("prefabs/popup/info/obtain_popup");

							// Field 9 of the current main quest's data is handed to the popup
							// through PutItem. Closing the popup with any result calls OnRefresh,
							// which returns the menu to MAIN.
							int cash = DataUtil.GetInfo(QuestManager.Instance.m_pCurMainQuest.nCode, 9);
							//성공하면 보상 팝업
							popup.AddListener((int result) => {
								OnRefresh();
							});

							popup.PutItem(cash, 1);
						}
						else 
						{
							cPureEngineManager.DoPureEngine(_nPureKind);
						}

                       // END draws only the base sprite and stays until OnRefresh resets the state
                       // to MAIN.
                       _SetState(STATE_END);
                    }
                }
                break;
        }
    }

    private void _SetState(int state)
    {
        _nPureState = state;
        _nPureFrame = 0;

        // Zeroing the frame count and the frame info makes every state's animation start from its
        // first frame.
        Util.FrameInfo_Init(_pFrameInfo);

        // The buttons and their containers are visible only in MAIN, so no new press can start
        // while an animation runs.
        if (_nPureState == STATE_MAIN)
        {
            BtnPure.gameObject.SetActive(true);
            BtnBattery.gameObject.SetActive(true);
            BtnReward.transform.parent.gameObject.SetActive(true);
            BtnClose.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            BtnPure.gameObject.SetActive(false);
            BtnBattery.gameObject.SetActive(false);
            BtnReward.transform.parent.gameObject.SetActive(false);
            BtnClose.transform.parent.gameObject.SetActive(false);
        }

		if ( _IsTutorial )
		{
			// The tutorial overlay hides during USE and OPERATION and is shown again in MAIN and
			// END.
			if (_nPureState == STATE_USE || _nPureState == STATE_OPERATION)
			{
				Singleton<TutorialController>.Instance.Hide();
			}
			else
			{
				Singleton<TutorialController>.Instance.Show();

			}

		}

    }
    private void _OnDraw()
    {
        ForceSprite forceSpr = ForceSprite.Instance;
        ForceText forceTxt = ForceText.Instance;
        Graphics graphics = Graphics.Instance;

        Map.Instance.PauseMap_Draw();

        graphics.BlackImg_Draw(70);

        graphics.Set_ZoomEffect(200, 0, 0, 0, _nPureZoom, _nPureZoom, 100);
        if (_nPureState == STATE_MAIN)
        {
            // 메뉴.
            forceSpr.Sprite_draw(pPureSpr, GameGlobal.m_pCommonSpr, 0, 0, 0, 0);
            forceSpr.Sprite_draw(pPureSpr, GameGlobal.m_pCommonSpr, 1, 0, 0, 0);
            forceSpr.Sprite_draw(pPureSpr, GameGlobal.m_pCommonSpr, 2, 0, 0, 0);

            // 아이템 갯수.
            forceTxt.SetTextInfo(DefineColor.WHITE, 14);
            // Need counts are drawn as "x" plus the number, so a need of 5 shows "x5".
            forceTxt.DrawText(string.Format("x{0}", _nNeedPure), _PurePosX[0], _PurePosY[0], TextAnchor.LowerRight);

            // A have count below the need turns light red; otherwise it is green.
            if (_nHavaPure < _nNeedPure)
                forceTxt.SetTextInfo(DefineColor.LTRED, 18);
            else
                forceTxt.SetTextInfo(DefineColor.GREEN, 18);

            string haveText = string.Format("{0} : {1}", LeanLocalization.GetText("UI_TEXT_121"),Util.ValueAddComma(_nHavaPure));
            forceTxt.DrawText(haveText, _PurePosX[1], _PurePosY[1], TextAnchor.LowerCenter);


            forceTxt.SetTextInfo(DefineColor.WHITE, 14);
            forceTxt.DrawText(string.Format("x{0}", _nNeedBattery), _PurePosX[2], _PurePosY[2], TextAnchor.LowerRight);

            if (_nHaveBattery < _nNeedBattery)
                forceTxt.SetTextInfo(DefineColor.LTRED, 18);
            else
                forceTxt.SetTextInfo(DefineColor.GREEN, 18);

            haveText = string.Format("{0} : {1}", LeanLocalization.GetText("UI_TEXT_121"), Util.ValueAddComma(_nHaveBattery));
            forceTxt.DrawText(haveText, _PurePosX[3], _PurePosY[3], TextAnchor.LowerCenter);
        }
        else if (_nPureState == STATE_USE)
        {
            forceSpr.Sprite_draw(pPureSpr, GameGlobal.m_pCommonSpr, 0, 0, 0, 0);
            // Sprite index _nPureKind + 1 animates the pressed part: 1 for the engine, 2 for the
            // battery. MAIN draws these same indexes statically.
            forceSpr.Sprite_drawAni(pPureSpr, GameGlobal.m_pCommonSpr, _nPureKind + 1, _pFrameInfo, 0, 0, 0);
        }
        else if (_nPureState == STATE_OPERATION)
        {
            forceSpr.Sprite_drawAni(pPureSpr, GameGlobal.m_pCommonSpr, 4, _pFrameInfo, 0, 0, 1);
        }
        else if (_nPureState == STATE_END)
        {
            forceSpr.Sprite_draw(pPureSpr, GameGlobal.m_pCommonSpr, 0, 0, 0, 0);
        }

        graphics.ZoomEffect_Init();
    }

    public override void OnRefresh()
    {
        // Index 0 is the pure engine material and 1 is the battery, matching the _nPureKind values
        // that BtnPure and BtnBattery set.
        _nHavaPure   = cPureEngineManager.GetHavePureEngineMaterial(0);
        _nNeedPure   = cPureEngineManager.GetNeedPureEngineMaterial(0);
        _nHaveBattery = cPureEngineManager.GetHavePureEngineMaterial(1);
        _nNeedBattery = cPureEngineManager.GetNeedPureEngineMaterial(1);
        _SetState(STATE_MAIN);
    }

	public override bool OnBackPressed()
	{
		if (_IsTutorial)
		{
			// In the tutorial, backing out completes the tutorial before the base back handling
			// runs.
			Singleton<TutorialController>.Instance.CompleteTutorial();
		}

		return base.OnBackPressed();
	}
}
