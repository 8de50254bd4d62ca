/*
 * Lists purchasable potions. OnRefresh builds one display item for each row of data table (11, 2)
 * and rebuilds the toggle list. Turning a toggle on selects that row, resets the quantity to 1 and
 * updates the name, description and gold price. The count buttons change the quantity, and buy
 * sends the row index and quantity to ShopManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;


public class PotionShopMenu : BaseListMenu {
    public const string PATH = "prefabs/menu/shop/potion_shop_menu";

    /// <summary>
    /// Tab labels are passed to the base list menu.
    /// </summary>
    public static readonly string[] TAB_LABELS = new string[]
    {
        "UI_TEXT_868",
    };

    public Text TxtName;
    public InputField EtCount;
    public Text TxtDescription;
    public Button[] BtnCounts;
    public BuyButtonUI BtnBuy;

    public GameObject InvenInfoPrefab;

    private List<CItem> _ListBuyItems;
    private int _CurrentCount;
    private int _SelectIndex;

    private ToggleGroup pListToggleGroup;
    public PotionShopMenu() : base(PATH, TAB_LABELS) { }

    protected override void Awake()
    {
        _CurrentCount = 1;
        _SelectIndex = 0;
       
        pListToggleGroup = ListContainer.GetComponent<ToggleGroup>();

        // Each button captures its own IntMessage. Buttons 0 to 3 change the count by -10, -1, +1
        // and +10.
        for (int i = 0; i < BtnCounts.Length;i++)
        {
            IntMessage message = new IntMessage(i);
            BtnCounts[i].onClick.AddListener(() =>
            {
                _OnClickCount(message);
            });
        }

        var btnbuy = BtnBuy.GetComponent<Button>();
        if (btnbuy != null)
        {
            // Existing listeners are removed so a click only runs _OnClickBuy.
            btnbuy.onClick.RemoveAllListeners();
            btnbuy.onClick.AddListener(() =>
            {
                _OnClickBuy();
            });
        }

        // The base Awake runs after this menu's own setup.
        base.Awake();
    }

    private void _InitilizeItems()
	{
        int nCount = DataUtil.GetCount(11, 2);

        _ListBuyItems = new List<CItem>(nCount);

        for (int i = 0; i < nCount; i++)
		{
            // Column 0 holds the item code. DBID -1 and a bundle of 1 make a display-only item.
            int nItemCode = DataUtil.GetInfo(11, 2, i, 0);
            
            CItem pItem = new CItem();
            pItem.nDBID = -1;
            pItem.nCode = nItemCode;
            pItem.prBundle.SetValue(1);

            _ListBuyItems.Add(pItem);
        }
	}

    public override void OnRefresh()
    {
        _InitilizeItems();
        _RefreshList();
    }

    void _RefreshList()
    {
        // 리스트를 초기화하고
        _ClearListItems();
        
        // 리스트를 다시 셋팅한다
        if (_ListBuyItems == null)
        {
            return;
        }   

        for (int i = 0; i < _ListBuyItems.Count; i++)
        {
            GameObject goItem = _InsertListItem();

            Toggle toggle = goItem.GetComponent<Toggle>();
            toggle.group = pListToggleGroup;

            ItemInvenInfoUI invenInfo = goItem.GetComponentInChildren<ItemInvenInfoUI>();
            
            // If the list template has no card, the prefab is instantiated under the list item.
            if( invenInfo == null )
            {
                GameObject goPetItem = UnityEngine.Object.Instantiate( InvenInfoPrefab );
                goPetItem.transform.SetParent( goItem.transform );

                invenInfo = goPetItem.GetComponent<ItemInvenInfoUI>();
            }

            // 리스트 아이템을 클릭시 연결될 이벤트 리스너 설정
            IntMessage message = new IntMessage(i);
            toggle.onValueChanged.AddListener((bool value) =>
            {
                if (value)
                    _OnClickInvenItem(message);
            });

            // 셋팅한 정보 전달
            invenInfo.RefreshInfo(_ListBuyItems[i], 0, 0);
        }

        // All toggles are turned off first so that setting isOn fires onValueChanged. That runs
        // _SetSelectIndex, which refreshes the text and price.
        pListToggleGroup.SetAllTogglesOff();
        Toggle sel = pListItems[_SelectIndex].GetComponent<Toggle>();
        sel.isOn = true;

        _ScrollToFirst();
    }

    // 특정 리스트 아이템을 클릭하면
    void _OnClickInvenItem(IntMessage message)
    {
        _SetSelectIndex(message.value);
    }

    void _OnClickCount(IntMessage message)
    {
        switch (message.value)
        {
            case 0:
                _CurrentCount -= 10;
                break;
            case 1:
                _CurrentCount -= 1;
                break;
            case 2:
                _CurrentCount += 1;
                break;
            case 3:
                _CurrentCount += 10;
                break;
        }

        // The count never drops below 1; for example, 5 minus 10 gives -5, which becomes 1.
        if (_CurrentCount <= 0)
        {
            _CurrentCount = 1;
        }

        _RefreshCount();
    }

    void _OnClickBuy()
    {
        // The row index is sent, not the item code.
        ShopManager.Instance.BuyFuncItem(_SelectIndex, _CurrentCount);
    }

    void _SetSelectIndex(int index)
    {
        _SelectIndex = index;
        _CurrentCount = 1;

        _RefreshItemInfo();
        _RefreshCount();
    }

    void _RefreshItemInfo()
    {
        int nItemCode = DataUtil.GetInfo(11, 2, _SelectIndex, 0);
        
        TxtName.text = DataUtil.GetText(nItemCode, 0, true);
        TxtDescription.text = DataUtil.GetText(nItemCode, 1, true);
    }

    void _RefreshCount()
    {
        EtCount.text = _CurrentCount.ToString();

        // Column 2 of the selected row is multiplied by the quantity, so 50 for 3 potions shows
        // 150 gold.
        int nItemCode = DataUtil.GetInfo(11, 2, _SelectIndex, 2);

        BtnBuy.Refresh(BuyButtonUI.TYPE_GOLD, nItemCode * _CurrentCount);
    }
}
