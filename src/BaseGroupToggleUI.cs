/*
 * Group tab toggle that reacts to each real value change. Subclasses restyle through
 * RefreshComponent, and a linked panel is shown or hidden to match the toggle. The listener is
 * called only when the toggle turns on.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseGroupToggleUI : MonoBehaviour
{
	public GameObject ConnectPanel;

	protected Toggle pToggle;
	[HideInInspector] protected Text pLabel;
	protected Outline pOutline;
	private System.Action pListener;
	/// <summary>
	/// Left false at Awake rather than read from the toggle, so the first switch to on always
	/// passes the equality check.
	/// </summary>
	private bool bCurrentStatus;

	#region Unity Methods
	protected virtual void Awake()
	{
		pToggle = GetComponent<Toggle>();
		pLabel = GetComponentInChildren<Text>();
		pOutline = GetComponentInChildren<Outline>();

		if (pToggle != null)
			pToggle.onValueChanged.AddListener(OnValueChaged);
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

		RefreshComponent();
		RefreshPanel();

		if (pListener != null && value)
			pListener();
	}
	#endregion

	#region Interface Methods
	public void SetOn()
	{
		pToggle.isOn = true;
	}
	#endregion

	#region Virtual Methods
	protected virtual void RefreshComponent() { }
	public void RefreshPanel()
	{
		if (ConnectPanel != null)
			ConnectPanel.SetActive(pToggle.isOn);
	}
	#endregion
}
