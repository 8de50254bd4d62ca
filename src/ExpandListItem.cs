/*
 * Shows one expansion offer row: a blessing offer when nType is 2, otherwise a bag offer. Each
 * offer gets an icon, a title made of nBundle plus a localized suffix, and a buy button refreshed
 * with the offer cost. AddListener wires the click callback separately from RefreshInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpandListItem : MonoBehaviour
{
    public Image ImgIcon;
    public Text TxtTitle;
    public Text TxtBuy;
    public BuyButtonUI BtnExpand;

    public void AddListener(System.Action listener)
    {
        var btn = BtnExpand.GetComponent<Button>();
        if (btn != null)
        {
            // Clearing first means repeated AddListener calls leave only the latest callback
            // attached.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() => {
                listener();
            });
        }
    }

    public void RefreshInfo(CExpandItemInfo info)
    {
        if(info.nType == 2)
        {
            ImgIcon.sprite = IconPool.Instance.GetBlessingIcon(info.nIndex);
            TxtTitle.text = string.Format("{0}{1}", info.nBundle, Lean.LeanLocalization.GetText("UI_TEXT_651"));

            // This is the count left to buy for this blessing index; zero or less hides the buy
            // button's parent container.
            int viewCount = BlessingManager.m_pBlessingInfo.pBuyBlessing[info.nIndex];
            if(viewCount <= 0)
            {
                BtnExpand.transform.parent.gameObject.SetActive(false);
            }

            TxtBuy.text = string.Format(Lean.LeanLocalization.GetText("FM_BLESSING_BUY"), viewCount);
            BtnExpand.Refresh(9, info.nCost);
        }
        else
        {
            ImgIcon.sprite = IconPool.Instance.GetBagIcon(info.nIndex);
            TxtTitle.text = string.Format("{0}{1}", info.nBundle, Lean.LeanLocalization.GetText("UI_TEXT_927"));

            TxtBuy.transform.parent.gameObject.SetActive(false);
            BtnExpand.Refresh(2, info.nCost);
        }
    }
}
