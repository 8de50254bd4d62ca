/*
 * Yes/no popup: Yes closes with RESULT_YES (0) and No with RESULT_NO (1), and because RESULT_NO
 * equals RESULT_CANCEL, No is ignored while cancelling is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmPopup : BasePopup
{
	public const string PATH = "prefabs/popup/common/confirm_popup";
	
	public const int RESULT_YES = 0;
	public const int RESULT_NO = 1;

	[Header("Elements")]
	public Text TxtWarning;

	public Button BtnYes;
	public Button BtnNo;

	public ConfirmPopup() : base(PATH)
	{
		
	}
	
	protected override void Awake()
	{
		base.Awake();

		BtnYes.onClick.AddListener(() => { _ClosePopup(ConfirmPopup.RESULT_YES); });
		BtnNo.onClick.AddListener(() => { _ClosePopup(ConfirmPopup.RESULT_NO); });
	}
	
	/// <summary>
	/// 팝업 하단의 주의사항 텍스트를 수정함.
	/// </summary>
	/// <param name="text">표시할 텍스트</param>
	public void SetWarning(string text)
	{
		TxtWarning.text = text;
	}
}
