using UnityEngine;
using UnityEngine.UI;
using Lean;

public class MainTabContainerUI : BaseTabContainerUI
{
	public Button BtnShowTip;

	private BaseMenu pCurrentMenu;

	/// <summary>
	/// Shows one tab per label and hides the rest; for example, 2 labels over 4 toggles hides
	/// toggles 2 and 3.
	/// </summary>
	public void SetLabels(string[] labels, bool[] w_active = null, bool[] q_active = null)
	{
		// The menu scene's Start can come before this container's Start has collected the toggles
		// (Unity leaves the order of Starts open); as in SetLabel, there is nothing to label yet.
		if (pToggles == null)
			return;
		int count = (labels == null) ? 0 : labels.Length;

		for (int i = 0; i < pToggles.Length; ++i)
		{
			if (i >= count)
			{
				pToggles[i].gameObject.SetActive(false);
			}
			else
			{							
				pToggles[i].gameObject.SetActive(true);
				MainTabToggleUI tiTemp = pToggles[i].gameObject.GetComponent<MainTabToggleUI>();
				tiTemp.SetText(Lean.LeanLocalization.GetText(labels[i]));
				// Warning and question arrays are indexed like labels and must be at least as
				// long; SetText has already cleared both markers.
				if(w_active != null && w_active[i]) tiTemp.SetWarnning(w_active[i]);
				if(q_active != null && q_active[i]) tiTemp.SetQuestion(q_active[i]);				
			}
		}
	}
	/// <summary>
	/// Shows only the tab at index, or hides every tab when label is null, and makes it the current
	/// index.
	/// </summary>
	public void SetLabel(string label, int index, bool w_active = false, bool q_active = false)
	{
		if (pToggles == null)
			return;
		for (int i = 0; i < pToggles.Length; ++i) {
			if (label == null || index != i) {
				pToggles [i].gameObject.SetActive (false);
			} else {
				pToggles [i].gameObject.SetActive (true);
				MainTabToggleUI tiTemp = pToggles [i].gameObject.GetComponent<MainTabToggleUI> ();
				tiTemp.SetText (Lean.LeanLocalization.GetText (label));
				if (w_active) tiTemp.SetWarnning (w_active);
				if (q_active) tiTemp.SetQuestion (q_active);
			}
		}
		CurrentIndex = index;
	}
	
	private void _ShowTip()
	{
		if (pCurrentMenu != null)
			pCurrentMenu.ShowTip();
	}

	private void OnDestroy()
	{
		pCurrentMenu = null;
	}
}
