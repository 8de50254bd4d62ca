/*
 * Shows one special-store offer, with icon, name, description and bundle count all taken from its
 * item code, and forwards buy clicks to a caller-supplied action.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialStoreItem : MonoBehaviour
{
    #region Variables
    public Image ImgIcon;
    public Text TxtTitle;
    public Text TxtDesc;
    public Text TxtBundle;
    public BuyButtonUI BtnBuy;
    #endregion
    #region Event
    /// <summary>
    /// Clears code-added click listeners first so repeated calls leave exactly one handler; does
    /// nothing if BtnBuy has no Button.
    /// </summary>
    public void AddListener(System.Action listener)
    {
        Button _btn = BtnBuy.GetComponent<Button>();
        if (_btn != null)
        {
            _btn.onClick.RemoveAllListeners();
            _btn.onClick.AddListener(() =>
            {
                listener();
            });
        }
    }
    public void RefreshInfo(CSpecialStoreItemInfo info)
    {
        ImgIcon.sprite = IconPool.Instance.GetIcon(info.nItemCode);
        TxtTitle.text = DataUtil.GetText(info.nItemCode, 0);
        TxtDesc.text = DataUtil.GetText(info.nItemCode, 1);
        TxtBundle.text = string.Format("x{0}", info.nBundle);
        BtnBuy.Refresh((int)Constant_DB.SEEDSHOP_BUTTON_TYPE.COST, info.nCost);
    }
    #endregion
}
