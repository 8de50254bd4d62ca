/*
 * Single purchase panel for fixed cash code 400074. Awake wires the buy button, OnRefresh shows it
 * priced for the current language, and a click starts the purchase of that code.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEventWingPanel : BasePanel
{
    public BuyButtonUI BtnBuy;

    private int _CashCode;
    private int _WingCost;

    protected override void Awake()
    {
        base.Awake();

        var btn = BtnBuy.GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() => {
                _OnClickWing();
            });
        }

        _CashCode = 400074;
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
            _WingCost = BtnBuy.Refresh(7, cType);
        }
        else if (eType == 1)
        {
            _WingCost = BtnBuy.Refresh(8, cType);
        }
        else
        {
            _WingCost = BtnBuy.Refresh(5, cType);
        }
    }

    private void _OnClickWing()
    {
        AndroidHelper.Instance.BuySeed(_CashCode);
    }
}
