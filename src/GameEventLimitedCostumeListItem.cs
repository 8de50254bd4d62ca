/*
 * Shows one day of a limited costume event as a list row, for one of three sub-events chosen by
 * the type passed to Setup. Setup stores the data, the sub-type, the one-based day and the cash
 * code. RefreshInfo resets the widgets and draws the first reward item. For category 3 rewards it
 * also lights stars and shifts the item code by the current character class. The button logic
 * follows the boss pet row, but each sub-type reads its own pair of last-reward and today values
 * from the event manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEventLimitedCostumeListItem : MonoBehaviour
{
    public Image ImgBg;
    public Text TxtTitle;
    public Image ImgIcon;
    public Text TxtName;
    public BuyButtonUI BtnBuy;
    public Button BtnReceive;
    public GameObject ObjLock;
    public GameObject ObjReceive;
    public GameObject ObjStarContainer;

    private GameEventManager cEventManager = null;
    private CGameEventData _GameData = null;
    private int _SubType = 0;
    private int _DayIndex = 0;
    private int _CashCode = 0;
    private int _LimitedCost = 0;
    private int _LimitedToday = 0;
    private int _LimitedLastReward = 0;
    private Image[] pStarChildren = null;

    private void Awake()
    {
        cEventManager = GameEventManager.Instance;

        BtnReceive.onClick.AddListener(
            () =>
            {
                // The reward type sent is 10 plus the sub-type, so sub-types 0, 1 and 2 send 10,
                // 11 and 12.
                cEventManager.ReceiveEventReward(10 + _SubType, _GameData.Code);
            }
            );
        Button _button = BtnBuy.GetComponent<Button>();
        if (_button != null)
        {
            _button.onClick.RemoveAllListeners();
            _button.onClick.AddListener(delegate
            {
                _OnClickPurchase();
            }
            );
        }

        // Only active Images are gathered, including any on the container itself, and RefreshInfo
        // indexes the first six.
        pStarChildren = ObjStarContainer.GetComponentsInChildren<Image>();
    }

    public void Setup(CGameEventData data, int type, int index)
    {
        _GameData = data;
        _SubType = type;
        _DayIndex = index + 1;
        // Zero means a free reward with a receive button, and any other value is the purchase code
        // used by the buy button.
        _CashCode = DataUtil.GetInfo(_GameData.Code, 5);
    }

    /// <summary>
    /// 초기화
    /// </summary>
    private void _Initialize()
    {
        BtnBuy.transform.parent.gameObject.SetActive(true);
        BtnBuy.gameObject.SetActive(false);
        BtnReceive.gameObject.SetActive(false);
        ObjLock.SetActive(false);
        ObjReceive.SetActive(false);
        ObjStarContainer.gameObject.SetActive(false);
    }

    /// <summary>
    /// 정보갱신
    /// </summary>
    public void RefreshInfo()
    {
        _Initialize();

        ImgBg.sprite = IconPool.Instance.GetEventImage("eventitem_bg");
        TxtTitle.text = string.Format(Lean.LeanLocalization.GetText("FM_EVENT_DAILY_REWARD"), _DayIndex);

        int _code = _GameData.Items[0].Code;
        int _category = Util.GetCategory(_code);

        if (_category == 3)
        {
            ObjStarContainer.gameObject.SetActive(true);
            int _count = _GameData.Items[0].Count;
            for (int i = 0; i < 6; i++)
            {
                // The item count sets the stars: a count of 2 lights stars 0 to 2.
                pStarChildren[i].gameObject.SetActive(i <= _count);
            }

            // Integer division maps classes 1 to 3 to offset 0, 4 to 6 to offset 1 and 7 to offset
            // 2, so the icon and name come from the code for the player's class group.
            _code += (GameGlobal.m_pSlotInfo.nClass - 1) / 3;
        }

        ImgIcon.sprite = IconPool.Instance.GetIcon(_code);
        TxtName.text = Util.TranslateText(_code, _GameData.Items[0].Count);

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
            int _cashPrice = DataUtil.GetInfo(_CashCode, 2);
            int _languageIndex = Singleton<Lean.LeanLocalization>.Instance.GetLanguageIndex();
            // Language 0 shows currency type 7, language 1 shows type 8, and any other language
            // shows type 5, each with the price read from the cash code's info.
            if (_languageIndex == 0)
            {
                _LimitedCost = BtnBuy.Refresh(7, _cashPrice);
            }
            else if (_languageIndex == 1)
            {
                _LimitedCost = BtnBuy.Refresh(8, _cashPrice);
            }
            else
            {
                _LimitedCost = BtnBuy.Refresh(5, _cashPrice);
            }
        }

        // A day up to the sub-type's last received day is marked received, a day past its current
        // day is locked, and any day in between keeps its button. Sub-types other than 0 to 2 get
        // neither overlay.
        if (_SubType == 0)
        {
            if (cEventManager.LimitedLastReward1 >= _DayIndex)
            {
                ObjReceive.SetActive(true);
                BtnBuy.transform.parent.gameObject.SetActive(false);
            }
            else if (cEventManager.LimitedToday1 < _DayIndex)
            {
                ObjLock.SetActive(true);
            }
        }
        else if (_SubType == 1)
        {
            if (cEventManager.LimitedLastReward2 >= _DayIndex)
            {
                ObjReceive.SetActive(true);
                BtnBuy.transform.parent.gameObject.SetActive(false);
            }
            else if (cEventManager.LimitedToday2 < _DayIndex)
            {
                ObjLock.SetActive(true);
            }
        }
        else if (_SubType == 2)
        {
            if (cEventManager.LimitedLastReward3 >= _DayIndex)
            {
                ObjReceive.SetActive(true);
                BtnBuy.transform.parent.gameObject.SetActive(false);
            }
            else if (cEventManager.LimitedToday3 < _DayIndex)
            {
                ObjLock.SetActive(true);
            }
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
