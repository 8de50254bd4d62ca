/*
 * Single purchase panel for a fixed cash code. Awake wires the buy button and sets the code, and
 * OnRefresh shows the button priced for the current language.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEventCostumePanel : BasePanel
{
    public BuyButtonUI BtnBuy;

    private int _CashCode;
    private int _CostumeCost;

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

        _CashCode = 400073;
    }

    public override void OnRefresh()
    {
        BtnBuy.gameObject.SetActive(true);
        int cType = DataUtil.GetInfo(_CashCode, 2);
        // Language index 0 selects Refresh mode 7, index 1 selects mode 8, and any other index
        // selects mode 5.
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
        // Clicking buys the fixed cash code; the displayed price plays no part.
        AndroidHelper.Instance.BuySeed(_CashCode);
    }
}
