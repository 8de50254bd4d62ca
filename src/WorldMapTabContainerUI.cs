/*
 * Tab container that adds a setter for a separate item listener alongside the base tab listener.
 */
using UnityEngine;

public class WorldMapTabContainerUI : BaseTabContainerUI
{
	private System.Action<int> pItemListener;

	#region Public Methods
	public void SetItemListener(System.Action<int> listener)
	{
		pItemListener = listener;
	}
	#endregion
}
