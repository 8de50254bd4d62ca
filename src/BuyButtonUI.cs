/*
 * Sets up one price display on a buy button and returns the amount to charge. Type NONE hides the
 * value and shows the button caption. The named in-game currency types show an icon taken from
 * IconPool's etc icons. Any other type hides the icon, shows a ＄ unit and asks ShopManager for the
 * local cost.
 */
using UnityEngine;
using UnityEngine.UI;


public class BuyButtonUI : MonoBehaviour
{
    public const int TYPE_NONE = 0;
    public const int TYPE_GOLD = 1;
    public const int TYPE_SEED = 2;
    public const int TYPE_PURE = 3;
    public const int TYPE_GATEKEY = 4;
    public const int TYPE_HKD = 5;
    public const int TYPE_NTD = 6;
    public const int TYPE_KOR = 7;
    public const int TYPE_ENG = 8;
    public const int TYPE_EMERALD = 9;
    public const int TYPE_CNY = 10;
    public const int TYPE_MEDAL = 11;


    public Text TxtLabel;

    public GameObject ObjValue;

    public Text TxtValue;
    public Text TxtUnit;

    public Image ImgIcon;

    public Text TxtButton;

    public void SetLabel(string label)
    {
        TxtLabel.text = label;
    }


    /// <summary>
    /// Returns value unchanged for TYPE_NONE and the icon currencies; only the unit-text branch
    /// replaces it with GetLocalCost(type, value). The displayed text always shows the original
    /// value, not the returned one.
    /// </summary>
    public int Refresh(int type, int value)
    {
        int pureValue = value;

        // The unit is hidden again on every call, so a button reused for a different type does not
        // keep the unit from an earlier call.
        TxtUnit.gameObject.SetActive(false);

        if (type == TYPE_NONE)
        {
            ObjValue.SetActive(false);
            TxtButton.gameObject.SetActive(true);
        }
        else
        {
            ObjValue.SetActive(true);
            ImgIcon.gameObject.SetActive(true);

            if (type == TYPE_GOLD)
            {
                ImgIcon.sprite = IconPool.Instance.GetEtcIcon(0);
            }
            else if (type == TYPE_SEED)
            {
                ImgIcon.sprite = IconPool.Instance.GetEtcIcon(1);
            }
            else if (type == TYPE_PURE)
            {
                ImgIcon.sprite = IconPool.Instance.GetEtcIcon(5);
            }
            else if (type == TYPE_GATEKEY)
            {
                ImgIcon.sprite = IconPool.Instance.GetEtcIcon(4);
            }
            else if (type == TYPE_EMERALD)
            {
                ImgIcon.sprite = IconPool.Instance.GetEtcIcon(2);
            }
            else if (type == TYPE_MEDAL)
            {
                ImgIcon.sprite = IconPool.Instance.GetEtcIcon(6);
            }
            else
            {
                ImgIcon.gameObject.SetActive(false);
                TxtUnit.gameObject.SetActive(true);
                pureValue = ShopManager.Instance.GetLocalCost(type, value);

                TxtUnit.text = "＄";
            }
        }
        
        TxtValue.text = Util.ValueAddComma(value);

        return pureValue;
    }

}
