/*
 * One day's row in a tabbed secret shop. Setup stores the event data, sub-type and 1-based day,
 * and reads the row's cash code from the data's info. RefreshInfo resets the row and fills the
 * title, icon and name from the first reward item. It then shows a receive button when the cash
 * code is 0, otherwise a priced buy button. Finally it marks the row received or locked from that
 * sub-type's counters in GameEventManager. Setup must run before RefreshInfo or any button press.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEventSecretShopListItem : MonoBehaviour
{
    public Image ImgBg;
    public Text TxtTitle;
    public Image ImgIcon;
    public Text TxtName;
    public BuyButtonUI BtnBuy;
    public Button BtnReceive;
    public GameObject ObjLock;
    public GameObject ObjReceive;

    private GameEventManager	cEventManager = null;
    private CGameEventData		_GameData;
    private int					_SubType;
    private int					_DayIndex;
    private int					_CashCode;
    private int					_SecretShopCost;
    private int					_SecretToday;
    private int					_SecretLastReward;

    private void Awake()
    {
        cEventManager = GameEventManager.Instance;

        BtnReceive.onClick.AddListener(() => {
            // The reward type is 7 plus the sub-type, the same offset the panel uses to fetch this
            // data.
            cEventManager.ReceiveEventReward(7 + _SubType, _GameData.Code, -1);
        });

        var btn = BtnBuy.GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() => {
                _OnClickPurchase();
            });
        }
    }

    //=================================================
    // 초기화
    //=================================================
    public void Setup(CGameEventData data, int type, int index)
    {
        _GameData = data;
        _SubType = type;
        // Stored 1-based so it compares directly with the manager's day counters.
        _DayIndex = index + 1;

        //캐쉬 코드
        _CashCode = DataUtil.GetInfo(_GameData.Code, 5);
    }

    private void _Initialize()
    {
        // Resets every state object so each RefreshInfo starts from the same default.
        BtnBuy.transform.parent.gameObject.SetActive(true);
        BtnBuy.gameObject.SetActive(false);
        BtnReceive.gameObject.SetActive(false);

        ObjLock.SetActive(false);
        ObjReceive.SetActive(false);
    }

    //=================================================
    // 정보 갱신
    //=================================================
    public void RefreshInfo()
    {
        _Initialize();

        ImgBg.sprite = IconPool.Instance.GetEventImage("eventitem_bg");
        TxtTitle.text = string.Format(Lean.LeanLocalization.GetText("FM_EVENT_DAILY_REWARD"), _DayIndex);
        ImgIcon.sprite = IconPool.Instance.GetIcon(_GameData.Items[0].Code);
        TxtName.text = Util.TranslateText(_GameData.Items[0].Code, _GameData.Items[0].Count);

        _RefreshButton();
    }

    private void _RefreshButton()
    {
        if (_CashCode == 0)
        {
            BtnReceive.gameObject.SetActive(true);
        }
        else
        {
            BtnBuy.gameObject.SetActive(true);
            int cType = DataUtil.GetInfo(_CashCode, 2);
            int eType = Lean.LeanLocalization.Instance.GetLanguageIndex();
            if(eType == 0)
            {
                _SecretShopCost = BtnBuy.Refresh(7, cType);
            }
            else if (eType == 1)
            {
                _SecretShopCost = BtnBuy.Refresh(8, cType);
            }
            else
            {
                _SecretShopCost = BtnBuy.Refresh(5, cType);
            }

        }

        // Each sub-type has its own counter pair. For example, SecretLastReward1 2 and
        // SecretToday1 3 mark days 1 and 2 received, leave day 3 open and lock day 4. A received
        // row hides the button container, and other sub-type values leave the row unmarked.
        if(_SubType == 0)
        {
            if(cEventManager.SecretLastReward1 >= _DayIndex)
            {
                ObjReceive.SetActive(true);
                BtnBuy.transform.parent.gameObject.SetActive(false);

            }
            else if(cEventManager.SecretToday1 < _DayIndex)
            {
                ObjLock.SetActive(true);
            }
        }
        else if (_SubType == 1)
        {
            if (cEventManager.SecretLastReward2 >= _DayIndex)
            {
                ObjReceive.SetActive(true);
                BtnBuy.transform.parent.gameObject.SetActive(false);

            }
            else if (cEventManager.SecretToday2 < _DayIndex)
            {
                ObjLock.SetActive(true);
            }
        }
        else if (_SubType == 2)
        {
            if (cEventManager.SecretLastReward3 >= _DayIndex)
            {
                ObjReceive.SetActive(true);
                BtnBuy.transform.parent.gameObject.SetActive(false);

            }
            else if (cEventManager.SecretToday3 < _DayIndex)
            {
                ObjLock.SetActive(true);
            }
        }
    }

    //=================================================
    // 핸들러
    //=================================================
    private void _OnClickPurchase()
    {
        // Returns early for rows without a cash code, whose buy button stays hidden.
        if (_CashCode == 0)
            return;

        AndroidHelper.Instance.BuySeed(_CashCode);
    }
}
