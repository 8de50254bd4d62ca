/*
 * Wraps the Toggle on this object and caches its child label and outline. It calls one optional
 * listener each time the toggle's value actually changes, whether it turns on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseCheckToggleUI : MonoBehaviour
{
	protected Toggle pToggle;
	[HideInInspector] protected Text pLabel;
	protected Outline pOutline;
	private System.Action pListener;
	private bool bCurrentStatus;

	#region Unity Methods
	protected virtual void Awake()
	{
		pToggle = GetComponent<Toggle>();
		pLabel = GetComponentInChildren<Text>();
		pOutline = GetComponentInChildren<Outline>();

		if (pToggle != null)
			pToggle.onValueChanged.AddListener(OnValueChaged);

		// Seeds the cached state from the toggle, so the first callback fires only on a real
		// change; GetOn needs a Toggle here or it throws.
		bCurrentStatus = GetOn();
	}
	#endregion

	#region Public Methods
	public void SetListener(System.Action listener)
	{
		pListener = listener;
	}
	#endregion

	#region Private Methods
	private void OnValueChaged(bool value)
	{
		if (bCurrentStatus == value)
			return;

		bCurrentStatus = value;

		if (pListener != null)
			pListener();
	}
	#endregion

	#region Interface Methods
	public void SetOn()
	{
		pToggle.isOn = true;
	}

	public bool GetOn()
	{
		return pToggle.isOn;
	}
	#endregion
}
