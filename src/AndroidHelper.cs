/*
 * Bridges the game to the Android activity through Unity's JNI wrappers. Most methods forward a
 * call by name to the currentActivity object captured once in the constructor. The On* methods and
 * CheckBattery take results in and route them to the registered listener, the login manager or
 * coroutines. A purchase runs as a chain: BuySeed, then _RequestOrderID gets an order payload from
 * the web server and starts the store payment. OnPayment parses the returned JSON receipt,
 * _VerifyPayment confirms it with the web server, and _RefreshSeedProtocol asks the game server to
 * apply it. _CashCode carries the item code between these steps, and the progress indicator stays
 * up until one of the chain's end branches hides it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lean;

/// <summary>
/// Singleton over the current Android activity; the protected constructor limits creation to the
/// Singleton base.
/// </summary>
public class AndroidHelper : Singleton<AndroidHelper>
{
	/// <summary>
	/// OnLogin and OnLogout pass the first two codes to _Listener; no shown method passes
	/// EVENT_LOGIN_FAIL.
	/// </summary>
	public const int EVENT_LOGIN_SUCCESS = 0;
	public const int EVENT_LOGOUT = 1;
	public const int EVENT_LOGIN_FAIL = -1;

	public const int STORE_TYPE_GOOGLE = 0;
	public const int STORE_TYPE_MYCARD = 1;

	public const int PAYMENT_TYPE_GOOGLE = 0;
	public const int PAYMENT_TYPE_MYCARD = 1;

	private static string FORMAT_ORDER;
	private static string FORMAT_VERIFY;

	/// <summary>
	/// Fetched once in the constructor; every JNI call in this class goes through it.
	/// </summary>
	AndroidJavaObject _CurrentActivity;
	System.Action<int> _Listener;
	/// <summary>
	/// Item code of the purchase in flight, set by _RequestOrderID just before the payment call and
	/// read by _RefreshSeedProtocol after verification, so only one purchase is tracked at a time.
	/// </summary>
	int _CashCode;
	/// <summary>
	/// Written only by CheckBattery; int.TryParse writes 0 when the text does not parse.
	/// </summary>
	int _BatteryLevel;

	List<string> _StoreIDs = new List<string> { "1011", "1012" };
	Dictionary<string, string> ProductPrice = new Dictionary<string, string>();

	/// <summary>
	/// 외부에서 인스턴스 생성 못하도록 lock.
	/// </summary>
	protected AndroidHelper()
	{
		AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// Reads the static currentActivity field of UnityPlayer, the activity hosting the Unity
		// player.
		_CurrentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");
	}

	public AndroidJavaObject GetCurrentActivity()
	{
		return _CurrentActivity;
	}

	public int GetStoreType()
	{
		// Fixed store type, so BuySeed always takes its first branch and never shows the payment
		// selection popup.
		return STORE_TYPE_GOOGLE;
	}

	public string GetVersionName()
	{
		return _CurrentActivity.Call<string>("GetVersionName");
	}

	public void CallCustomerService()
	{
	}

	public void SilentLogin()
	{
		_CurrentActivity.Call("SilentLogin");
	}

	public void AccountLogin(int type)
	{
		_CurrentActivity.Call("AccountLogin", type);
	}

	public void BindLogin(int type)
	{
		_CurrentActivity.Call("BindLogin", type);
	}

	public void SetListener(System.Action<int> listener)
	{
		_Listener = listener;
	}

	public void Logout()
	{
		_CurrentActivity.Call("Logout");
	}

	/// <summary>
	/// Starts a purchase of itemCode; the progress indicator shown here is hidden by whichever
	/// later step ends the chain.
	/// </summary>
	public void BuySeed(int itemCode)
	{
		if (GetStoreType() == STORE_TYPE_GOOGLE)
		{
			ProgressController.Instance.Show();
			StartCoroutine(_RequestOrderID(itemCode, PAYMENT_TYPE_GOOGLE));
		}
		else
		{
			// For other stores, the user picks a payment type in a popup; only result 0 continues,
			// using the popup's SelectPayment value.
			SelectPaymentPopup popup = PopupController.Instance.AppendPopup("prefabs/popup/etc/select_payment_popup") as SelectPaymentPopup;
			popup.AddListener((int result) => {
				if (result == 0)
				{
					ProgressController.Instance.Show();
					StartCoroutine(_RequestOrderID(itemCode, popup.SelectPayment));
				}
			});
		}
	}

	IEnumerator _RequestOrderID(int itemCode, int paymentType)
	{
		// The URL template is the localized text under the key "FORMAT_ORDER"; its placeholders
		// get {0} web server address, {1} server code, {2} account ID and {3} item code.
		string requestAddress = string.Format(LeanLocalization.GetText("FORMAT_ORDER", true), LoginManager.WEBSERVER_ADDRESS,
															Singleton<LoginManager>.Instance.SERVER_CODE,
															CAccountInfo.CurrentID,
															itemCode);
		WWW www = new WWW(requestAddress);

		yield return www;

		// Hidden before any result check, because each branch below either hands off to the store
		// payment or shows an alert.
		ProgressController.Instance.Hide();

		if (www.error == null)
		{
			string request = www.text;

			// A non-empty body is the order payload and is passed unchanged to the payment call;
			// an empty body is treated like a network error.
			if (!string.IsNullOrEmpty(request))
			{
				// The item's PAYMENT column picks the localized product key by payment type, e.g.
				// paymentCode 5 gives "D_5_0" for Google and "D_5_1" for MyCard.
				int paymentCode = DataUtil.GetInfo(itemCode, (int)ItemDtbl.column.PAYMENT);
				_CashCode = itemCode;

				switch (paymentType)
				{
				case PAYMENT_TYPE_GOOGLE:
					_CurrentActivity.Call("Google_Payment", LeanLocalization.GetText(string.Format("D_{0}_0", paymentCode), true), request);
					break;

				case PAYMENT_TYPE_MYCARD:
					_CurrentActivity.Call("Mycard_Payment", LeanLocalization.GetText(string.Format("D_{0}_1", paymentCode), true), request);
					break;
				}
			}
			else
			{
				BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
				popup.SetDescription(LeanLocalization.GetText("DT_POPUP_134_DESC", true));
			}
		}
		else
		{
			BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
			popup.SetDescription(LeanLocalization.GetText("DT_POPUP_134_DESC", true));
		}
	}

	IEnumerator _VerifyPayment(string request, string orderid, string productId, string purchaseToken)
	{
		// Placeholders here are {0} address, {1} server code, {2} request, {3} account ID, {4}
		// order ID, {5} product ID and {6} purchase token.
		string requestAddress = string.Format(LeanLocalization.GetText("FORMAT_VERIFY", true), LoginManager.WEBSERVER_ADDRESS,
																Singleton<LoginManager>.Instance.SERVER_CODE,
																request, CAccountInfo.CurrentID,
																orderid, productId, purchaseToken);
		WWW www = new WWW(requestAddress);

		yield return www;

		if (www.error == null)
		{
			// Only the exact body "success" moves on; the progress indicator stays up until
			// _RefreshSeedProtocol resolves.
			if (www.text.Equals("success"))
			{
				_RefreshSeedProtocol();
			}
			else
			{
				ProgressController.Instance.Hide();

				BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
				popup.SetDescription(LeanLocalization.GetText("DT_POPUP_NOT_PAYMENT", true));
			}
		}
		else
		{
			ProgressController.Instance.Hide();

			BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
			popup.SetDescription(LeanLocalization.GetText("DT_POPUP_134_DESC", true));
		}
	}

	/// <summary>
	/// Receives the store payment result. "0" means there is nothing to verify, so it only hides
	/// the progress indicator.
	/// </summary>
	public void OnPayment(string result)
	{
		if (!result.Equals("0"))
		{
			// The JSON is scanned token by token. Whenever a property name matches one of the five
			// fields, the next token is read as its value.
			LitJson.JsonReader json = new LitJson.JsonReader(result);

			string orderId = string.Empty;
			string productId = string.Empty;
			string purchaseState = string.Empty;
			string developerPayload = string.Empty;
			string purchaseToken = string.Empty;

			while (json.Read())
			{
				if (json.Token.ToString() == "PropertyName" && json.Value.ToString() == "orderId")
				{
					json.Read();
					orderId = json.Value.ToString();
				}
				
				if (json.Token.ToString() == "PropertyName" && json.Value.ToString() == "productId")
                {
                    json.Read();
                    productId = json.Value.ToString();
                }

                if (json.Token.ToString() == "PropertyName" && json.Value.ToString() == "purchaseState")
                {
                    json.Read();
                    purchaseState = json.Value.ToString();
                }

                if (json.Token.ToString() == "PropertyName" && json.Value.ToString() == "developerPayload")
                {
                    json.Read();
                    developerPayload = json.Value.ToString();
                }

                if (json.Token.ToString() == "PropertyName" && json.Value.ToString() == "purchaseToken")
                {
                    json.Read();
                    purchaseToken = json.Value.ToString();
                }
			}

			// All five fields must be non-empty and purchaseState must parse to 0; int.Parse
			// throws on non-numeric text.
			if (!orderId.Equals(string.Empty) && !productId.Equals(string.Empty) && 
				!purchaseState.Equals(string.Empty) && !developerPayload.Equals(string.Empty) && 
                !purchaseToken.Equals(string.Empty) && int.Parse(purchaseState) == 0)
			{
				ProgressController.Instance.Show();

				// developerPayload is sent in the request slot of the verify URL.
				StartCoroutine(_VerifyPayment(developerPayload, orderId, productId, purchaseToken));
			}
			else
			{
                ProgressController.Instance.Hide();
			}
		}
		else
		{
			ProgressController.Instance.Hide();
		}
	}

	/// <summary>
	/// Sends protocol 180 to apply the verified purchase. Result 0 is success, and a non-zero
	/// ChangeSeed means the purchase was applied.
	/// </summary>
	void _RefreshSeedProtocol()
	{
		RefreshSeedProtocol protocol = ProtocolFactory.Create(180) as RefreshSeedProtocol;

		protocol.SetListener(() => {
			if (protocol.Result == 0)
			{
				// ChangeSeed 0 means not applied yet. For items whose PRODUCT_0 value is 10, the
				// purchase still counts as complete. For any other value, it polls again after one
				// second until ChangeSeed becomes non-zero or Result fails.
				if (protocol.ChangeSeed == 0)
				{
					int invest = DataUtil.GetInfo(_CashCode, (int)ItemDtbl.column.PRODUCT_0);

					if (invest == 10)
					{
						ProgressController.Instance.Hide();

						ToastManager.Instance.ShowMessage(ToastManager.KIND_BUY_COMPLETE);
						NotificationManager.ChangeStatus(3, true);
					}
					else
					{
						StartCoroutine(_RetryRefreshSeed());
					}
				}
				else
				{
					ProgressController.Instance.Hide();

					// PRODUCT_0 routes the reward: 8, 11, 12, 13 and 7 call their handlers, while
					// any other value only refreshes the view and shows the toast.
					int invest = DataUtil.GetInfo(_CashCode, (int)ItemDtbl.column.PRODUCT_0);

					if (invest == 8)
					{
						GameEventManager.Instance.SetAmount(_CashCode);
					}
					else if (invest == 11)
					{
						GameEventManager.Instance.SetBossPetReward();
					}
					else if (invest == 12)
					{
						GameEventManager.Instance.SetSecretShopReward(_CashCode);
					}
					else if (invest == 13)
					{
						GameEventManager.Instance.SetLimitedCostumeReward(_CashCode);
					}
					else if (invest == 7)
					{
						PaymentManager.Instance.AddPaymentLevel(_CashCode);
					}

					SceneController.Instance.RefreshView();
					ToastManager.Instance.ShowMessage(ToastManager.KIND_BUY_COMPLETE);
				}
			}
			else
			{
				ProgressController.Instance.Hide();

				BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
				popup.SetDescription(LeanLocalization.GetText("DT_POPUP_134_DESC", true));
			}
		});

		GameNetwork.Instance.SendProtocol(protocol);
	}

	IEnumerator _RetryRefreshSeed()
	{
		// Delay between refresh polls, so the server is asked at most once per second.
		yield return new WaitForSeconds(1.0f);

		_RefreshSeedProtocol();
	}

	public int GetLoginType()
	{
		return _CurrentActivity.Call<int>("GetLoginType");
	}

	public bool IsGuest()
	{
		return _CurrentActivity.Call<bool>("IsGuest");
	}

	public string GetUserID()
	{
		return _CurrentActivity.Call<string>("GetUserID");
	}

	public string GetToken()
	{
		return _CurrentActivity.Call<string>("GetToken");
	}

	public string GetEmail()
	{
		return _CurrentActivity.Call<string>("GetEmail");
	}

	public string GetPackageName()
	{
		return _CurrentActivity.Call<string>("GetPackageName");
	}

	public string GetSignature()
	{
		return _CurrentActivity.Call<string>("GetSignature");
	}

	public void SetCheckSum(string checksum)
	{
		_CurrentActivity.Call("SetCheckSum", checksum);
	}

	public void BindAccount()
	{
		LoginManager.Instance.ShowBindPopup();
	}

	public void ShowNotice()
	{
	}

	public void DeleteAccount()
	{
		_CurrentActivity.Call("RevokeAccess");
	}

	public void OnLogin()
	{
		if (_Listener != null)
			_Listener(EVENT_LOGIN_SUCCESS);
	}

	public void OnBind()
	{
        LoginManager.Instance.BindAccount();
	}

	public void OnLogout()
	{
		// Clears the account ID before notifying the listener, so the listener already sees the
		// logged-out state.
		LoginManager.Instance.SetAccountID(null);

		if (_Listener != null)
			_Listener(EVENT_LOGOUT);
	}

	public void OnLoginFail()
	{
	}

	/// <summary>
	/// Reads the "hack" text asset from the FORCE bundle as a series of length-prefixed UTF strings
	/// and passes them to the activity joined with "/". Each entry is followed by a slash, so
	/// entries "a" and "b" give "a/b/". A missing asset returns without calling the activity.
	/// </summary>
	public void LoadHackList()
	{
		TextAsset target = AssetBundles.AssetBundleManager.LoadAssetSync<TextAsset>(AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.FORCE), "hack");

		if (target == null)
		{
			return;
		}

		byte[] source = target.bytes;

		int length = source.Length;
		
		int defaultCode = ByteUtil.ToInt(source, length - 4);
		
		// code[0] is the read position. It is passed as an array because the loop relies on
		// ByteUtil.ToInt and ByteUtil.Copy moving it forward past each length and string.
		int[] code = new int[] { 0 };
		string result = string.Empty;

		while (code[0] < length)
		{
			int size = ByteUtil.ToInt(source, code);

			byte[] dest = Common.GetString();
			ByteUtil.Copy(source, code, dest, size);
			result += ByteUtil.ToUTFString(dest);
			result += "/";
		}

		_CurrentActivity.Call("SetMemoryHack", result);
	}

	public void CheckMemoryHack()
	{
		// A null name means nothing was reported. Otherwise protocol 20001 sends the name, and the
		// reply pauses the display and shows an alert whose button quits the game.
		string hackName = _CurrentActivity.Call<string>("CheckMemoryHack");

		if (hackName == null)
		{
			return;
		}

		HackUserProtocol protocol = ProtocolFactory.Create(20001) as HackUserProtocol;

		protocol.HackName = hackName;

		protocol.SetListener(() => {
			GameGlobal.m_bDisplayPause = true;

			AlertPopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup") as AlertPopup;
			popup.SetTitle(LeanLocalization.GetText("DT_POPUP_151_TITLE", true));
			popup.SetDescription(LeanLocalization.GetText("DT_POPUP_151_DESC", true));
			popup.AddListener((int result) => {
				LoginManager.Instance.GameQuit();
			});
		});

		GameNetwork.Instance.SendProtocol(protocol);
	}

	public void CheckBattery(string pBatteryLevel)
	{
		int.TryParse(pBatteryLevel, out _BatteryLevel);
	}

	public int GetBatteryLevel()
	{
		return _BatteryLevel;
	}

	public void SendAnalytics(int eventNo, int value = 0, string name = "")
	{
		_CurrentActivity.Call("SendAnalytics", eventNo, value, name);
	}

    public void UpdateGame()
    {
        _CurrentActivity.Call("UpdateGame");
    }

    public string GetPushToken()
    {
        return _CurrentActivity.Call<string>("GetPushToken");
    }

    /// <summary>
    /// Subscribes only to the topic of the chosen server and unsubscribes from every other server's
    /// topic. For example, with codes [1, 2, 3] and server 2, it sets Server_2 and removes Server_1
    /// and Server_3.
    /// </summary>
    public void SetPushTopic(int server)
    {
        List<int> serverList = LoginManager.Instance.GetServerCodes();

        for (int i = 0; i < serverList.Count; i++)
        {
            string topic = string.Format("Server_{0}", serverList[i]);

            if (serverList[i] == server)
            {
                SetPushTopic(topic);
            }
            else
            {
                RemovePushTopic(topic);
            }
        }
    }

    public void SetPushTopic(string topic)
    {
        _CurrentActivity.Call("SetPushTopic", topic);
    }

    public void RemovePushTopic(string topic)
    {
        _CurrentActivity.Call("RemovePushTopic", topic);
    }

	public string GetCountry()
	{
		// A null or empty ISO code is reported as "NONE".
		string country = _CurrentActivity.Call<string>("GetCountryIso");

		if (string.IsNullOrEmpty(country))
		{
			return "NONE";
		}
		else
		{
			return country;
		}
	}
}
