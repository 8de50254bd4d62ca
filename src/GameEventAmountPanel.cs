/*
 * Panel for a purchasable amount event with sub-tabs, where each tab maps to a cash code and an
 * event data type. OnRefresh shows either the buy button with its price or, after purchase, a
 * reward button when a reward can be received. Awake wires the buy, reward and tab callbacks, and
 * a tab change stores the index and refreshes. Rendering waits for GameEventManager: Loaded 0
 * starts a load, 2 renders, and any other value leaves only the reset state.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEventAmountPanel : BasePanel
{
    private const int NOTI_TYPE_NORMAL = 0;
    private const int NOTI_TYPE_SPECIAL = 1;
    private const int NOTI_TYPE_LUXURY = 2;

    public Text TxtLabel0;
    public Text TxtLabel1;
    public BuyButtonUI BtnBuy;
    public Button BtnReward;
    public FaceRawImage ImgNpc;

    public GameObject[] ObjNoti;

    private GameEventManager cEventManager = null;
    private CGameEventData _Item;
    private int _CurrentType;
    private int _CashCode;
    private int _AmountCost;
    private int _DataType;

    protected override void Awake()
    {
        cEventManager = GameEventManager.Instance;

        base.Awake();

        var btn = BtnBuy.GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() => {
                _OnClickAmount();
            });
        }

        // Claims using the Code of the second entry in the current data type's list, so that list
        // needs at least two entries.
        BtnReward.onClick.AddListener(() => {
            var data = cEventManager.GetData(_DataType);
            cEventManager.ReceiveEventReward(_DataType, data[1].Code, -1);
        });

        var tabUI = GetComponentInChildren<BaseTabContainerUI>();
        if(tabUI != null)
        {
            tabUI.SetListener(_OnSubTabChanged);
        }
    }

    protected override void Start()
    {
        base.Start();
        // The first refresh after Start uses tab 1.
        _CurrentType = 1;
    }
    //=================================================
    // 초기화
    //=================================================
    private void _Initialize()
    {
        // Resets to the default: the button container is visible, while both buttons and all
        // badges are hidden. OnRefresh then turns on what applies.
        BtnReward.transform.parent.gameObject.SetActive(true);
        BtnBuy.gameObject.SetActive(false);
        BtnReward.gameObject.SetActive(false);

        for (int i = 0; i < ObjNoti.Length; ++i)
        {
            ObjNoti[i].SetActive(false);
        }
    }

    //=================================================
    // 갱신
    //=================================================
    public override void OnRefresh()
    {
        _Initialize();

        if (cEventManager.Loaded == 0)
        {
            cEventManager.LoadInfo();
        }
        else if (cEventManager.Loaded == 2)
        {
            ImgNpc.ChangeSprite(Util.GetNo(DataUtil.GetInfo(64012, 6)));

            if(_CurrentType == 0)
            {
                _CashCode = 400070;
                _DataType = 0;
            }
            else
            {
                // Tabs above 0 map linearly: tab 2 gives cash code 400085 and data type 6, while
                // tab 0 uses its own pair.
                _CashCode = 400084 + _CurrentType - 1;
                _DataType = 5 + _CurrentType - 1;
            }
            

            var datas = cEventManager.GetData(_DataType);

            // 라벨
            if (datas != null)
            {
                int vLoop = DataUtil.GetInfo(_CashCode, 4);
                // The second argument is vLoop times 30, so a value of 4 in info field 4 shows 4
                // and 120.
                TxtLabel0.text = string.Format(Lean.LeanLocalization.GetText("FM_EVENT_AMOUNT_0"), vLoop, vLoop * 30);
                int vCash = DataUtil.GetInfo(_CashCode, 1);
                TxtLabel1.text = string.Format(Lean.LeanLocalization.GetText("FM_EVENT_AMOUNT_1"), vCash);
            }

            // Only tabs 0 to 2 read a purchase flag; any other tab stays false and shows the buy
            // button.
            bool vIsAmount = false;
            if (_CurrentType == 0)
            {
                vIsAmount = cEventManager.IsAmount;
            }
            else if (_CurrentType == 1)
            {
                vIsAmount = cEventManager.IsAmount2;
            }
            else if (_CurrentType == 2)
            {
                vIsAmount = cEventManager.IsAmount3;
            }

            if (vIsAmount)
            {
                if (cEventManager.IsReceive(_DataType))
                {
                    BtnReward.gameObject.SetActive(true);
                }
                else
                {
                    // When the item is bought but there is nothing to receive, the whole button
                    // container is hidden.
                    BtnReward.transform.parent.gameObject.SetActive(false);
                }
            }
            else
            {
                BtnBuy.gameObject.SetActive(true);

                int cType = DataUtil.GetInfo(_CashCode, 2);
                // The language index picks the mode passed to BtnBuy.Refresh: 0 uses 7, 1 uses 8,
                // and every other index uses 5.
                int eType = Lean.LeanLocalization.Instance.GetLanguageIndex();
               
                if(eType == 0)
                {
                    _AmountCost = BtnBuy.Refresh(7, cType);
                }
                else if (eType == 1)
                {
                    _AmountCost = BtnBuy.Refresh(8, cType);
                }
                else
                {
                    _AmountCost = BtnBuy.Refresh(5, cType);
                }
            }

            _RefreshNoti();
        }
    }

    private void _RefreshNoti()
    {
        // Badges are only switched on here; _Initialize clears them before each refresh.
        if (NotificationManager.GetStatus(NotificationManager.TYPE_EVENT_AMOUNT_10))
        {
            ObjNoti[0].SetActive(true);
        }

        if (NotificationManager.GetStatus(NotificationManager.TYPE_EVENT_AMOUNT_30))
        {
            ObjNoti[1].SetActive(true);
        }

        if (NotificationManager.GetStatus(NotificationManager.TYPE_EVENT_AMOUNT_50))
        {
            ObjNoti[2].SetActive(true);
        }
    }

    private void _OnClickAmount()
    {
        // Buys the current tab's cash code as set by the last OnRefresh.
        AndroidHelper.Instance.BuySeed(_CashCode);
    }

    private void _OnSubTabChanged(int index)
    {
        _CurrentType = index;

        OnRefresh();
    }
}
