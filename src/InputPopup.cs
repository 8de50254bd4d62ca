/*
 * Text-entry popup with OK and Cancel buttons; the typed text is not passed to listeners, who
 * receive only RESULT_OK or RESULT_CANCEL.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputPopup : BasePopup
{
    public const string PATH = "prefabs/popup/common/input_popup";

	[Header("Elements")]
	public InputField EtInput;

	public Button BtnOK;
	public Button BtnCancel;

	public InputPopup() : base(PATH)
	{
		
	}
	
	protected override void Awake()
	{
		base.Awake();

		BtnOK.onClick.AddListener(() => { _ClosePopup(RESULT_OK); });
		BtnCancel.onClick.AddListener(() => { _ClosePopup(RESULT_CANCEL); });
	}
}
