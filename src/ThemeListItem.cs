/*
 * Renders one theme row whose controls depend on the theme's state. An unowned theme shows a buy
 * button with its cost and an optional level note, a bought theme shows the change button, and any
 * other state shows a localized in-use text. Each of the three Add*Listener methods replaces the
 * matching button's handlers with the given action.
 */
using Lean;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ThemeListItem : MonoBehaviour
{
    private const int MAX_VIEW_ITEM = 3;

    public Text TxtTitle;
    public Image ImgIcon;
    public Text TxtLevel;
    public BuyButtonUI BtnTheme;
    public Button BtnChange;
    public Button BtnFurniture;
    public Text TxtUse;

    /// <summary>
    /// Resets visibility before each refresh so a reused row does not keep controls from its
    /// previous theme.
    /// </summary>
    private void _Initilize()
    {
        ImgIcon.gameObject.SetActive(true);
        TxtLevel.gameObject.SetActive(false);
        BtnTheme.gameObject.SetActive(false);
        BtnChange.gameObject.SetActive(false);
        TxtUse.gameObject.SetActive(false);
    }

    public void AddBuyListener(Action listener)
    {
        var btn = BtnTheme.GetComponent<UnityEngine.UI.Button>();
        if (btn != null)
        {
            // Removing first keeps one handler per button on rows that are refreshed and rebound.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                listener();
            });
        }
    }

    public void AddChangeListener(Action listener)
    {
        var btn = BtnChange.GetComponent<UnityEngine.UI.Button>();
        if (btn != null)
        {
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                listener();
            });
        }
    }

    public void AddFurnitureListener(Action listener)
    {
        var btn = BtnFurniture.GetComponent<UnityEngine.UI.Button>();
        if (btn != null)
        {
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                listener();
            });
        }
    }

    public void RefreshInfo(CThemeItemInfo info)
    {
        _Initilize();
        TxtTitle.text = DataUtil.GetText(info.nCode, 0);
        ImgIcon.sprite = IconPool.Instance.GetHouseImage(info.nCode);
        // The icon is hidden when no house image exists for the code.
        ImgIcon.gameObject.SetActive(ImgIcon.sprite != null);

        if (info.nState == HouseManager.HOUSE_STATE_NONE)
        {
            int sprNum = DataUtil.GetInfo(info.nCode, 1);
            // A positive data value adds the level text; zero or less shows only the buy button.
            if(sprNum > 0)
            {
                TxtLevel.gameObject.SetActive(true);
                TxtLevel.text = string.Format(LeanLocalization.GetText("UI_TEXT_296"), sprNum);
            }
            BtnTheme.gameObject.SetActive(true);
            // Only the unowned state shows a cost, taken from the theme's nCost.
            BtnTheme.Refresh(11, info.nCost);
        }
        else if(info.nState == HouseManager.HOUSE_STATE_BUY)
        {
            BtnChange.gameObject.SetActive(true);
        }
        else
        {
            TxtUse.gameObject.SetActive(true);
            TxtUse.text = LeanLocalization.GetText("UI_TEXT_561");
        }
    }
}
