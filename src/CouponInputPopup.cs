/*
 * Takes a coupon code, sends it to a web server as a GET request and reports the outcome in a
 * separate alert popup. _DoCouponInput builds the request URL, _RequestRestFul waits for the reply
 * and maps it to a RECEIVE_ code, and _OnInputResult shows the matching localized message and
 * closes this popup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CouponInputPopup : BasePopup
{
    public const string PATH = "prefabs/popup/edittext/coupon_input_popup";

	public const int RECEIVE_SUCCESS = 0;
	public const int RECEIVE_FAIL_ENDTIME = 1;
	public const int RECEIVE_FAIL_USED = 2;
	public const int RECEIVE_FAIL_ONCE = 3;
	public const int RECEIVE_FAIL_WRONG = 4;

	[Header("Elements")]
	public InputField EtCoupon;
	public Button BtnInput;
	public Button BtnCancel;

	public CouponInputPopup() : base(PATH)
	{

	}

	protected override void Awake()
	{
		base.Awake();

		BtnInput.onClick.AddListener(_DoCouponInput);
		BtnCancel.onClick.AddListener(() => { _ClosePopup(RESULT_CANCEL); });
	}

	public void _DoCouponInput()
	{
		string code = EtCoupon.text.Trim();
		// A blank or whitespace-only code fails locally as RECEIVE_FAIL_WRONG without contacting
		// the server.
		if(code.Length == 0)
		{
			_OnInputResult(RECEIVE_FAIL_WRONG);
			return;
		}

		// The code is sent uppercased, so entries that differ only in letter case send the same
		// request.
		string requestAddress = string.Format(LoginManager.FORMAT_COUPON, LoginManager.WEBSERVER_ADDRESS, Singleton<LoginManager>.Instance.SERVER_CODE, CAccountInfo.CurrentID, code.ToUpper());
		StartCoroutine(_RequestRestFul(requestAddress));
	}

	private IEnumerator _RequestRestFul(string requestAddress)
	{
		// The progress indicator stays up from the start of the request until the reply or error
		// arrives.
		Singleton<ProgressController>.Instance.Show();
		WWW www = new WWW(requestAddress);
		yield return www;
		Singleton<ProgressController>.Instance.Hide();

		// Transport errors, an empty body and any unrecognised reply all become
		// RECEIVE_FAIL_WRONG; only the exact strings success, endtime, used and once map to other
		// codes.
		if(www.error == null)
		{
			if(!string.IsNullOrEmpty(www.text))
			{
				if(www.text.Equals("success"))
					_OnInputResult(RECEIVE_SUCCESS);
				else if(www.text.Equals("endtime"))
					_OnInputResult(RECEIVE_FAIL_ENDTIME);
				else if(www.text.Equals("used"))
					_OnInputResult(RECEIVE_FAIL_USED);
				else if(www.text.Equals("once"))
					_OnInputResult(RECEIVE_FAIL_ONCE);
				else
					_OnInputResult(RECEIVE_FAIL_WRONG);
			}
			else
			{
				_OnInputResult(RECEIVE_FAIL_WRONG);
			}
		}
		else
		{
			_OnInputResult(RECEIVE_FAIL_WRONG);
		}
	}

	private void _OnInputResult(int result)
	{
		BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");

		switch(result)
		{
		case CouponInputPopup.RECEIVE_SUCCESS:
			popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_142_TITLE"));
			popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_142_DESC"));
			NotificationManager.ChangeStatus(3, true);
			// Success also switches notification status 3 on before closing with RESULT_OK.
			_ClosePopup(RESULT_OK);
			break;
		case CouponInputPopup.RECEIVE_FAIL_ENDTIME:
			popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_71_TITLE"));
			popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_166_DESC"));
			// Failures close with RESULT_CANCEL, so if cancelling was disabled the input popup
			// stays open behind the alert.
			_ClosePopup(RESULT_CANCEL);
			break;
		case CouponInputPopup.RECEIVE_FAIL_USED:
			popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_71_TITLE"));
			popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_144_DESC"));
			_ClosePopup(RESULT_CANCEL);
			break;
		case CouponInputPopup.RECEIVE_FAIL_ONCE:
			popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_71_TITLE"));
			popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_167_DESC"));
			_ClosePopup(RESULT_CANCEL);
			break;
		case CouponInputPopup.RECEIVE_FAIL_WRONG:
			popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_71_TITLE"));
			popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_143_DESC"));
			_ClosePopup(RESULT_CANCEL);
			break;
		}
	}
}
