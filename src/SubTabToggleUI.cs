/*
 * Sub tab toggle that colours its label white or dark brown, and its outline light or red brown,
 * as it turns on or off, when both exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubTabToggleUI : BaseGroupToggleUI
{
	#region Virtual Methods
	protected override void RefreshComponent()
	{
		if (pToggle == null)
			return;
		
		if (pLabel != null && pOutline != null)
		{
			if (pToggle.isOn)
			{
				pLabel.color = DefineColor.WHITE;
				pOutline.effectColor = DefineColor.LTBROWN;
			}
			else
			{
				pLabel.color = DefineColor.DKBROWN;
				pOutline.effectColor = DefineColor.REDBROWN;
			}
		}
	}
	#endregion
}
