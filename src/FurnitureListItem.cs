/*
 * Shows one furniture entry as a list row with its title and icon, plus one control chosen by the
 * entry's state: a buy button with optional theme and experience notes, a change button, or an
 * in-use label. RefreshInfo first hides every optional widget through _Initilize, so a reused row
 * never keeps widgets from a previous entry. The owning list wires clicks through AddBuyListener
 * and AddChangeListener.
 */
using UnityEngine;
using UnityEngine.UI;

public class FurnitureListItem : MonoBehaviour
{
	private const int MAX_VIEW_ITEM = 3;

	public Text TxtTitle;
	public Image ImgIcon;
	
	public Text TxtTheme;
	public Text TxtExp;

	public BuyButtonUI BtnFurniture;
	public Button BtnChange;
	public Text TxtUse;


	private void _Initilize()
	{
		ImgIcon.gameObject.SetActive(true);

		TxtTheme.gameObject.SetActive(false);
		TxtExp.gameObject.SetActive(false);

		BtnFurniture.gameObject.SetActive(false);
		BtnChange.gameObject.SetActive(false);
		TxtUse.gameObject.SetActive(false);
	}

	public void AddBuyListener(System.Action listener)
	{
		var pButton = BtnFurniture.GetComponent<Button>();

		if(pButton != null)
		{
			// Clearing before adding means a row that is refreshed and rewired many times fires
			// only the latest callback. If BtnFurniture has no Button component, nothing is wired.
			pButton.onClick.RemoveAllListeners();
			pButton.onClick.AddListener(() => {
				listener();
			});
		}
	}

	public void AddChangeListener(System.Action listener)
	{
		var pButton = BtnChange.GetComponent<Button>();
		
		if (pButton != null) 
		{
			pButton.onClick.RemoveAllListeners ();
			pButton.onClick.AddListener (() => {
				listener ();
			});
		}
	}	

	public void RefreshInfo(CFurnitureItemInfo info)
	{
		_Initilize();
		
		TxtTitle.text = DataUtil.GetText(info.nCode);
		ImgIcon.sprite = IconPool.Instance.GetHouseImage(info.nCode);
		// The icon stays visible only when the pool returned a sprite.
		ImgIcon.gameObject.SetActive(ImgIcon.sprite != null);

		// nState 0 takes the buy branch, 1 shows the change button, and any other value shows the
		// in-use label.
		if(info.nState == 0)
		{
			int themeID = DataUtil.GetInfo(info.nCode, 0);
			int state = HouseManager.Instance.CheckThemeState(GuildManager.Instance.m_pMyGuild, themeID);
			// The theme note appears only when CheckThemeState returns 0 for the player's guild
			// and this theme.
			if(state == 0)
			{
				TxtTheme.gameObject.SetActive(true);
				string sTheme = DataUtil.GetText(themeID);
				TxtTheme.text = string.Format(Lean.LeanLocalization.GetText("UI_TEXT_367"), sTheme);
			}

			int exp = DataUtil.GetInfo(info.nCode, 2);
			// The experience line appears only for a positive value, shown with comma grouping,
			// such as 1500 as "1,500".
			if(exp > 0)
			{
				TxtExp.gameObject.SetActive(true);
				TxtExp.text = string.Format(Lean.LeanLocalization.GetText("UI_TEXT_342"), Util.ValueAddComma(exp));
			}

			BtnFurniture.gameObject.SetActive(true);
			BtnFurniture.Refresh(11, info.nCost);
		}
		else if(info.nState == 1)
		{
			BtnChange.gameObject.SetActive(true);
		}
		else
		{
			TxtUse.gameObject.SetActive(true);
			TxtUse.text = Lean.LeanLocalization.GetText("UI_TEXT_561");
		}
	}
}
