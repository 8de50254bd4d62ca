/*
 * Tab toggle whose label and outline take inspector-set on or off colours at each state change,
 * only when both a label and an outline were found.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomTabToggleUI : BaseGroupToggleUI
{
	public Color OnLabelColor;
	public Color OnEffectColor;
	public Color OffLabelColor;
	public Color OffEffectColor;

	#region Virtual Methods
	protected override void RefreshComponent()
	{
		if (pToggle == null)
			return;
		
		if (pLabel != null && pOutline != null)
		{
			if (pToggle.isOn)
			{
				pLabel.color = OnLabelColor;
				pOutline.effectColor = OnEffectColor;
			}
			else
			{
				pLabel.color = OffLabelColor;
				pOutline.effectColor = OffEffectColor;
			}
		}
	}
	#endregion
}
