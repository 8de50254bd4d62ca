/*
 * Shows a message popup whose single OK button closes it with RESULT_OK and notifies registered
 * listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertPopup : BasePopup
{
    public const string PATH = "prefabs/popup/common/alert_popup";

	[Header("Elements")]
	public Button BtnOK;
	
	public AlertPopup() : base(PATH)
	{
		
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		BtnOK.onClick.AddListener(() => { _ClosePopup(RESULT_OK); });		
	}	
}
