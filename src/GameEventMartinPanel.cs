/*
 * Tabbed purchase panel for cash code 400075 plus the tab. It shows two preview rows, an equipment
 * item and a function item, and a buy button priced for the current language. Each refresh clears
 * the list and builds fresh items from Inventory.GetNewItem.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEventMartinPanel : BaseListPanel
{
    public BuyButtonUI BtnBuy;

    private int _CurrentType;
    private int _CashCode;
    private int _CostumeCost;
    private GameEventItemInfoUI[] _listItem;
    private CItem _item;
    protected override void Awake()
    {
        base.Awake();

        var btn = BtnBuy.GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() => {
                _OnClickCostume();
            });
        }

        var tabUI = GetComponentInChildren<BaseTabContainerUI>();
        if (tabUI != null)
        {
            tabUI.SetListener(_OnSubTabChanged);
        }
    }

    protected override void Start()
    {
        base.Start();
        _CurrentType = 1;
    }
    //=================================================
    // 갱신
    //=================================================
    public override void OnRefresh()
    {
        // Tab 1, the default after Start, gives 400076; tab 0 gives 400075.
        _CashCode = 400075 + _CurrentType;

        _ClearListItems();
        // Only the first GameEventItemInfoUI in the new row is filled.
        _listItem = _InsertListItem().GetComponentsInChildren<GameEventItemInfoUI>();
        _item = Inventory.Instance.GetNewItem();
        
        // The base item code gains one for every three classes: nClass 1 to 3 adds 0, and 4 to 6
        // adds 1.
        int itemCode = DataUtil.GetInfo(_CashCode, 0) + (GameGlobal.m_pSlotInfo.nClass - 1) / 3;
        int itemLevel = DataUtil.GetInfo(_CashCode, 8);

        _item.SetEquipItem(itemCode, itemLevel);

        _listItem[0].RefreshInfo(_item, 0, 0);

        _listItem = _InsertListItem().GetComponentsInChildren<GameEventItemInfoUI>();
        _item = Inventory.Instance.GetNewItem();

        // Tabs 0 and 1 preview function item 40049; other tabs preview 40050.
        if (_CashCode == 400075 || _CashCode == 400076)
        {
            _item.SetFuncItem(40049, 1);
        }
        else
        {
            _item.SetFuncItem(40050, 1);
        }

        _listItem[0].RefreshInfo(_item, 0, 0);

        BtnBuy.gameObject.SetActive(true);
        int cType = DataUtil.GetInfo(_CashCode, 2);
        int eType = Lean.LeanLocalization.Instance.GetLanguageIndex();
        if (eType == 0)
        {
            _CostumeCost = BtnBuy.Refresh(7, cType);
        }
        else if (eType == 1)
        {
            _CostumeCost = BtnBuy.Refresh(8, cType);
        }
        else
        {
            _CostumeCost = BtnBuy.Refresh(5, cType);
        }
    }

    private void _OnClickCostume()
    {
        // Buys the cash code set by the last refresh.
        AndroidHelper.Instance.BuySeed(_CashCode);
    }

    private void _OnSubTabChanged(int index)
    {
        _CurrentType = index;

        OnRefresh();
    }
}
