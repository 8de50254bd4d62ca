/*
 * Main tab toggle with warning and question markers. On each state change it shows or hides its
 * panel, recolours the label and outline, and moves the label up 5 units when on and down 5 when
 * off.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainTabToggleUI : BaseGroupToggleUI
{
	public GameObject Noti_Warn;
	public GameObject Noti_Question;

	public void SetText(string text)
	{
		// Setting text clears both markers, so set markers afterwards.
		pLabel.text = text;
        SetWarnning(false);
        SetQuestion(false);
	}

	public void SetWarnning(bool active)
	{
		Noti_Warn.SetActive(active);
	}
	public void SetQuestion(bool active)
	{
		Noti_Question.SetActive(active);
	}

	#region Virtual Methods
	protected override void RefreshComponent()
	{
		if (ConnectPanel != null)
			ConnectPanel.SetActive(pToggle.isOn);

		if (pLabel != null && pOutline != null)
		{
			if (pToggle.isOn)
			{
				pLabel.color = DefineColor.IVORY;
				pOutline.effectColor = DefineColor.LTBROWN;
				pLabel.rectTransform.Translate(0.0f, 5.0f, 0.0f);
			}
			else
			{
				pLabel.color = DefineColor.NUTBROWN;
				pOutline.effectColor = DefineColor.REDBROWN;
				pLabel.rectTransform.Translate(0.0f, -5.0f, 0.0f);
			}
		}
	}
	#endregion
}
