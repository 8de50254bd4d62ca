/*
 * Shows one day of the boss pet daily reward event as a list row: a title with the one-based day,
 * the first reward item's icon and name, and either a free receive button or a paid buy button.
 * Setup must run before RefreshInfo, because the refresh and both click handlers read the event
 * data, day and cash code that it stores. RefreshInfo resets every widget and fills the texts. It
 * then picks the button and overlays by comparing the row's day with the event manager's last
 * received day and current day.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEventBossPetListItem : MonoBehaviour
{
    public Image ImgBg;
    public Text TxtTitle;
    public Image ImgIcon;
    public Text TxtName;
    public BuyButtonUI BtnBuy;
    public Button BtnReceive;
    public GameObject ObjLock;
    public GameObject ObjReceive;

    private GameEventManager cEventManager = null;
    private CGameEventData _GameData = null;
    private int _DayIndex = 0;
    private int _CashCode = 0;
    private int _BossPetCost = 0;

    private void Awake()
    {
        cEventManager = GameEventManager.Instance;

        // The handler reads _GameData when it is clicked, so it reports whichever data the latest
        // Setup stored.
        BtnReceive.onClick.AddListener(
            () =>
            {
                cEventManager.ReceiveEventReward(4, _GameData.Code);
            }
            );
        Button _button = BtnBuy.GetComponent<Button>();
        if (_button != null)
        {
            // RemoveAllListeners drops only listeners added from script and leaves any set in the
            // Inspector, so this is the only script-added purchase handler.
            _button.onClick.RemoveAllListeners();
            _button.onClick.AddListener(delegate
            {
                _OnClickPurchase();
            }
            );
        }
    }

    public void Setup(CGameEventData data, int index)
    {
        _GameData = data;
        // The list index is zero-based and the shown day is one-based, so index 0 becomes day 1.
        _DayIndex = index + 1;
        // A nonzero cash code marks the day as paid, and zero makes it a free reward.
        _CashCode = DataUtil.GetInfo(_GameData.Code, 5);
    }

    /// <summary>
    /// 초기화
    /// </summary>
    private void _Initialize()
    {
        // Rows are reused, so every widget goes back to its default before each refresh.
        BtnBuy.transform.parent.gameObject.SetActive(true);
        BtnBuy.gameObject.SetActive(false);
        BtnReceive.gameObject.SetActive(false);
        ObjLock.SetActive(false);
        ObjReceive.SetActive(false);
    }

    /// <summary>
    /// 정보갱신
    /// </summary>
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
            // The price comes from the cash code's info, and the currency type is chosen by
            // language index: 0 uses type 7, 1 uses type 8, and any other language uses type 5.
            int _cashPrice = DataUtil.GetInfo(_CashCode, 2);
            int _languageIndex = Singleton<Lean.LeanLocalization>.Instance.GetLanguageIndex();
            if (_languageIndex == 0)
            {
                _BossPetCost = BtnBuy.Refresh(7, _cashPrice);
            }
            else if (_languageIndex == 1)
            {
                _BossPetCost = BtnBuy.Refresh(8, _cashPrice);
            }
            else
            {
                _BossPetCost = BtnBuy.Refresh(5, _cashPrice);
            }
        }

        // Example: with last reward 3 and today 5, day 2 shows as received, day 4 keeps its
        // button, and day 6 is locked.
        if (cEventManager.BossPetLastReward >= _DayIndex)
        {
            ObjReceive.SetActive(true);
            BtnBuy.transform.parent.gameObject.SetActive(false);
        }
        else if (cEventManager.BossPetToday < _DayIndex)
        {
            ObjLock.SetActive(true);
        }
    }

    /// <summary>
    /// 결제
    /// </summary>
    private void _OnClickPurchase()
    {
        if (_CashCode == 0)
        {
            return;
        }

        Singleton<AndroidHelper>.Instance.BuySeed(_CashCode);
    }
}
