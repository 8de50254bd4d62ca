/*
 * VIP screen showing the player's level, payment progress toward the next level, and the
 * first-time rewards and benefit list of whichever VIP level button is selected. Awake wires the
 * level buttons, the daily-reward claim, the seed-shop shortcut and exit, and picks the starting
 * level. Start builds fixed pools of reward and text items. OnRefresh rebuilds the view in a fixed
 * order and is rerun when another level is picked or a daily claim succeeds.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class VipMenu : BaseMenu
{
    #region Constant
    public const string PATH = "prefabs/menu/vip/vip_menu";
    /// <summary>
    /// Sizes of the pools built in _SetupView; the refresh methods fill slots from index 0 upward
    /// within them.
    /// </summary>
    public const int MAX_REWARDITEM_COUNT = 6;
    public const int MAX_BENEFIT_COUNT = 25;
    #endregion

    #region Variables
    public GameObject ObjBtnContainer;
    public GameObject ObjRewardItemPrefab;
    public GameObject ObjRewardContainer;
    public GameObject ObjTextItemPrefab;
    public GameObject ObjTextContainer;
    public NormalGaugeUI ObjVipGauge;
    public Button BtnReward;
    public Button BtnSeedBuy;
    public Button BtnExit;
    public Text TxtCurrentVip;
    public Text TxtNextVipDesc;
    public Text TxtBenefit;

    List<int> _RewardCodes;
    List<int> _BenefitCodes;
    List<int> _DailyCodes;
    List<GameRewardItem> _RewardItems;
    List<TextItem> _TextItems;

    /// <summary>
    /// Zero-based selected level button; the level it shows is _nCurrentIndex + 1.
    /// </summary>
    int _nCurrentIndex;
    /// <summary>
    /// The player's own level and payments, reloaded in _Initialize; unlike _nCurrentIndex, these
    /// don't change with the selected button.
    /// </summary>
    int _VipLevel;
    int _nCurrentPayment;
    int _nMaxPayment;
    /// <summary>
    /// Number of text lines filled by the last _BenefitRefresh, shown by _TxtRefresh.
    /// </summary>
    int _nBenefitCount;

    Button[] _VipButtons;
    #endregion

    #region Initialize

    public VipMenu()
        : base(PATH)
    {
    }

    protected override void Awake()
    {
        // Button order under ObjBtnContainer defines the levels: child i is labelled VIP{i+1} and
        // selects index i.
        _VipButtons = ObjBtnContainer.GetComponentsInChildren<Button>();

        if (_VipButtons != null)
        {
            for (int i = 0; i < _VipButtons.Length; ++i)
            {
                Text _text = _VipButtons[i].GetComponentInChildren<Text>();
                _text.text = string.Format("VIP{0}", i + 1);
                // A per-iteration IntMessage so each handler keeps its own index.
                IntMessage message = new IntMessage(i);
                _VipButtons[i].onClick.AddListener(() =>
                {
                    _ChangeIndex(message.value);
                });
            }
        }
        

        BtnReward.onClick.AddListener(() =>
            {
                // Sends the daily reward claim. The listener acts only on Result 0: it clears the
                // local daily flag, switches notification states, shows a toast, and refreshes so
                // the claim button hides.
                var protocol = (VipDailyRewardProtocol)ProtocolFactory.Create(182);
                protocol.SetListener(() => 
                    { 
                        if (protocol.Result == 0) 
                        {
                            PaymentManager.m_pVipInfo.bDailyReward = false;
                            NotificationManager.ChangeStatus((int)Constant_DB.NOTIFICATION_TYPE.VIP_REWARD, false);
                            Singleton<ToastManager>.Instance.ShowMessage(47);
                            NotificationManager.ChangeStatus((int)Constant_DB.NOTIFICATION_TYPE.VIP_GIFT, true);
                            OnRefresh(); 
                        } 
                    });
                Singleton<GameNetwork>.Instance.SendProtocol(protocol);
            });

        BtnSeedBuy.onClick.AddListener(() =>
        {
            // Opens the seed shop on its seed tab.
            Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(
                ChangeMenuInfo.TYPE_CHANGE,
                SeedShopMenu.PATH,
                (int)Constant_DB.SEED_TAB_INDEX.SEED
                ));
        });

        BtnExit.onClick.AddListener(() =>
            {
                Singleton<SceneController>.Instance.CloseView();
            });

        // Starts on the button for the player's own level, so level 3 selects index 2; Util.MAX
        // with 0 keeps level 0 on the first button.
        _nCurrentIndex = Util.MAX(0, PaymentManager.m_pVipInfo.prVipLevel.GetValue() - 1);

        // base.Awake runs only after the buttons and starting index are set.
        base.Awake();
    }

    protected override void Start()
    {
        // Pools are built before base.Start because OnRefresh indexes into them.
        _SetupView();
        base.Start();
    }

    /// <summary>
    /// Instantiates MAX_REWARDITEM_COUNT reward slots and MAX_BENEFIT_COUNT text slots once, all
    /// hidden and appended in order under their containers; later refreshes only toggle and refill
    /// them.
    /// </summary>
    void _SetupView()
    {
        _RewardItems = new List<GameRewardItem>(MAX_REWARDITEM_COUNT);
        for (int i = 0; i < MAX_REWARDITEM_COUNT; ++i)
        {
            var _obj = (GameObject)Instantiate(ObjRewardItemPrefab);
            Transform _trans = _obj.transform;
            _trans.SetParent(ObjRewardContainer.transform);
            _trans.localScale = Vector3.one;
            _trans.localPosition = Vector3.zero;
            _obj.SetActive(false);
            _trans.SetAsLastSibling();
            _RewardItems.Add(_obj.GetComponent<GameRewardItem>());
        }

        _TextItems = new List<TextItem>(MAX_BENEFIT_COUNT);
        for (int i = 0; i < MAX_BENEFIT_COUNT; ++i)
        {
            var _obj = (GameObject)Instantiate(ObjTextItemPrefab);
            Transform _trans = _obj.transform;
            _trans.SetParent(ObjTextContainer.transform);
            _trans.localScale = Vector3.one;
            _trans.localPosition = Vector3.zero;
            _obj.SetActive(false);
            _trans.SetAsLastSibling();
            _TextItems.Add(_obj.GetComponent<TextItem>());
        }
    }
    /// <summary>
    /// Resets per-refresh state (benefit count, current level, payments) and hides every pooled
    /// slot, so the fill methods enable only what they use.
    /// </summary>
    void _Initialize()
    {
        _nBenefitCount = 0;
        _VipLevel = PaymentManager.m_pVipInfo.prVipLevel.GetValue();
        _nCurrentPayment = PaymentManager.m_pVipInfo.prTotalPayment.GetValue();
        // The progress target is the payment for the next level, capped at VIP_MAX_LEVEL through
        // Util.MIN; at level 3 it is level 4's threshold.
        _nMaxPayment = PaymentManager.Instance.GetLevelPayment(Util.MIN((int)Constant_UI.VIP_MAX_LEVEL, _VipLevel + 1));
        var _dailys = PaymentManager.Instance.GetDailyReward(_VipLevel);
        for (int i = 0; i < MAX_REWARDITEM_COUNT; ++i)
        {
            _RewardItems[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < MAX_BENEFIT_COUNT; ++i)
        {
            _TextItems[i].gameObject.SetActive(false);
        }

        // 계정별로 있는 단계 이하의 일일보상은 모두 받을 수 있다.
        if (_dailys.Count > 0)
            BtnReward.gameObject.SetActive(PaymentManager.m_pVipInfo.bDailyReward);
        else
            BtnReward.gameObject.SetActive(false);
        
    }
    void _TxtRefresh()
    {
        TxtCurrentVip.text = string.Format("V{0}", _VipLevel);
        // Once payment reaches the target the next-level text is hidden; otherwise it shows the
        // remaining amount and next level, e.g. target 5000 with 3200 paid gives 1800.
        if (_nCurrentPayment >= _nMaxPayment)
            TxtNextVipDesc.gameObject.SetActive(false);
        else
            TxtNextVipDesc.text = string.Format(Lean.LeanLocalization.GetText("FM_VIP_NEXT_LEVEL"), _nMaxPayment - _nCurrentPayment, _VipLevel+1);

        // Reads _nBenefitCount, so this must run after _BenefitRefresh.
        TxtBenefit.text = string.Format(Lean.LeanLocalization.GetText("FM_VIP_BENEFIT"), _nCurrentIndex + 1, _nBenefitCount);
    }

    void _GaugeRefresh()
    {
        ObjVipGauge.SetValue(_nCurrentPayment, _nMaxPayment);
    }
    void _ItemRefresh()
    {
        // Uses the selected level, not the player's, so any level's first-time rewards can be
        // browsed.
        _RewardCodes = PaymentManager.Instance.GetFirstReward(_nCurrentIndex + 1);

        for (int i = 0; i < _RewardCodes.Count; ++i )
        {
            _RewardItems[i].gameObject.SetActive(true);
            int _code = DataUtil.GetInfo(_RewardCodes[i], (int)Constant_DB_Vip_Reward.CODE);
            int _count = DataUtil.GetInfo(_RewardCodes[i], (int)Constant_DB_Vip_Reward.COUNT);

            _RewardItems[i].RefreshInfo(_code, _count);
        }
    }
    void _BenefitRefresh()
    {
        // Daily rewards fill the text slots first, then benefits, sharing counter k: 2 daily and 3
        // benefits fill slots 0–1 and 2–4 and make the count 5.
        _BenefitCodes = PaymentManager.Instance.GetAddBenefit(_nCurrentIndex + 1);
        _DailyCodes = PaymentManager.Instance.GetDailyReward(_nCurrentIndex + 1);
        _nBenefitCount = _nBenefitCount + _BenefitCodes.Count + _DailyCodes.Count;

        int k = 0;
        for (int i = 0; i < _DailyCodes.Count; ++i)
        {
            _TextItems[k].gameObject.SetActive(true);
            int _code = DataUtil.GetInfo(_DailyCodes[i], (int)Constant_DB_Vip_Reward.CODE);
            int _count = DataUtil.GetInfo(_DailyCodes[i], (int)Constant_DB_Vip_Reward.COUNT);
            _TextItems[k++].RefreshInfo(string.Format(Lean.LeanLocalization.GetText("FM_VIP_DAILY_REWARD"), Util.TranslateText(_code, _count)));
        }

        for (int i = 0; i < _BenefitCodes.Count; ++i)
        {
            _TextItems[k].gameObject.SetActive(true);
            string _texts = DataUtil.GetText(_BenefitCodes[i], 0);
            int _value = DataUtil.GetInfo(_BenefitCodes[i], DataOffset.VIP_BENEFIT_VALUE);
            // The benefit text is a format string from the data with the benefit's value inserted.
            _TextItems[k++].RefreshInfo(string.Format(_texts, _value));
        }

    }

    /// <summary>
    /// Order matters: _Initialize hides slots and zeroes the count before the fill methods run, and
    /// _TxtRefresh reads the count that _BenefitRefresh produced.
    /// </summary>
    public override void OnRefresh()
    {
        _Initialize();
        _GaugeRefresh();
        _ItemRefresh();
        _BenefitRefresh();
        _TxtRefresh();
        _RefreshButtonColor();
    }
    #endregion

    #region Event
    void _ChangeIndex(int index)
    {
        // Re-selecting the current level skips the refresh.
        if (_nCurrentIndex == index)
            return;

        _nCurrentIndex = index;
        OnRefresh();
    }

    void _RefreshButtonColor()
    {
        for (int i = 0; i < _VipButtons.Length; i++)
        {
            Image _img = _VipButtons[i].GetComponent<Image>();
            if (_nCurrentIndex == i)
            {
                // The selected level button is tinted green, and all others are reset to white.
                _img.color = new Color(0, 1, 0, 1);
            }
            else
            {
                _img.color = new Color(1, 1, 1, 1);
            }
        }
    }
    #endregion
}
