// Stands in for the game's Android activity (UnityPlayer.currentActivity) and the phone SDKs behind it:
// sign-in (Google/Facebook/guest), billing (Google Play, MyCard), push topics, analytics, the memory-hack
// check and the device values (version, package, signature, country, battery).
// AndroidJavaObject.Call("Name", args) / Call<T>("Name", args) on currentActivity reaches the public
// instance method of the same name on UnityPlayerActivity.Current. Answers go back to the game as the
// activity sends them, through UnityPlayer.UnitySendMessage(object name, method name, message).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sdk
{
	public class UnityPlayerActivity
	{
		// The objects the activity talks to: the game's Singleton<T> names them "(singleton) T".
		public const string ANDROID_HELPER_OBJECT = "(singleton) AndroidHelper";
		public const string LOGIN_MANAGER_OBJECT = "(singleton) LoginManager";

		// Login types as the game numbers them (LoginManager.LOGIN_*).
		public const int LOGIN_NONE = 0;
		public const int LOGIN_GOOGLE = 1;
		public const int LOGIN_FACEBOOK = 2;
		public const int LOGIN_GUEST = 4;

		// The answer AndroidHelper.OnPayment reads as "not paid".
		public const string PAYMENT_NOT_PAID = "0";

		public static UnityPlayerActivity Current { get; set; } = new UnityPlayerActivity();

		/// <summary>
		/// The account the phone signs in with. Setting GAME_USER_ID (default "guest-1");
		/// GAME_LOGIN_TYPE (default 4, guest) is the type a silent sign-in restores.
		/// </summary>
		public string SignInUserID { get; set; } = _Setting("GAME_USER_ID", "guest-1");
		public int SignInLoginType { get; set; } = int.Parse(_Setting("GAME_LOGIN_TYPE", LOGIN_GUEST.ToString()));

		/// <summary>
		/// What every purchase answers through OnPayment. Unpaid; only a test's own code may set it.
		/// </summary>
		public string PaymentResultForTests { get; set; } = PAYMENT_NOT_PAID;

		public string VersionName { get; set; } = _Setting("GAME_VERSION", "1.0.0");
		public string PackageName { get; set; } = _Setting("GAME_PACKAGE_NAME", "com.example.game");
		public string Signature { get; set; } = _Setting("GAME_SIGNATURE", "local");
		public string CountryIso { get; set; } = _Setting("GAME_COUNTRY", "US");
		public string PushToken { get; set; } = _Setting("GAME_PUSH_TOKEN", "push-token-local");
		public string BatteryLevel { get; set; } = _Setting("GAME_BATTERY_LEVEL", "100");

		// Signed-in account; null user id while signed out.
		string _UserID;
		int _LoginType = LOGIN_NONE;

		string _CheckSum;
		HashSet<string> _PushTopics = new HashSet<string>();

		public bool IsSignedIn
		{
			get { return _UserID != null; }
		}

		public string CheckSum
		{
			get { return _CheckSum; }
		}

		public ICollection<string> PushTopics
		{
			get { return _PushTopics; }
		}

		//---------------------------------------------------------------
		// Sign-in

		/// <summary>
		/// Restores the last account without asking; the phone then reports its battery level,
		/// which the game shows from then on.
		/// </summary>
		public void SilentLogin()
		{
			_SignIn(SignInLoginType);
			_Send(ANDROID_HELPER_OBJECT, "CheckBattery", BatteryLevel);
		}

		public void AccountLogin(int type)
		{
			_SignIn(type);
		}

		/// <summary>
		/// Links the signed-in (guest) account to a Google or Facebook account; the game then tells
		/// its server with the new login type.
		/// </summary>
		public void BindLogin(int type)
		{
			if (_UserID == null)
			{
				_Send(ANDROID_HELPER_OBJECT, "OnLoginFail", string.Empty);
				return;
			}

			_LoginType = type;
			_Send(ANDROID_HELPER_OBJECT, "OnBind", string.Empty);
		}

		public void Logout()
		{
			_SignOut();
			_Send(ANDROID_HELPER_OBJECT, "OnLogout", string.Empty);
		}

		/// <summary>
		/// Revokes the app's access to the account and signs out; the game's LoginManager then
		/// deletes the account on the server.
		/// </summary>
		public void RevokeAccess()
		{
			_SignOut();
			_Send(LOGIN_MANAGER_OBJECT, "DeleteAccount", string.Empty);
		}

		public string GetUserID()
		{
			return _UserID;
		}

		public int GetLoginType()
		{
			return _LoginType;
		}

		public bool IsGuest()
		{
			return _LoginType == LOGIN_GUEST;
		}

		/// <summary>
		/// A guest account has no e-mail address.
		/// </summary>
		public string GetEmail()
		{
			if (_UserID == null || _LoginType == LOGIN_GUEST)
			{
				return string.Empty;
			}
			return _UserID + "@example.com";
		}

		public string GetToken()
		{
			if (_UserID == null)
			{
				return string.Empty;
			}
			return "token-" + _UserID;
		}

		void _SignIn(int type)
		{
			if (string.IsNullOrEmpty(SignInUserID))
			{
				_SignOut();
				_Send(ANDROID_HELPER_OBJECT, "OnLoginFail", string.Empty);
				return;
			}

			_UserID = SignInUserID;
			_LoginType = type;
			_Send(ANDROID_HELPER_OBJECT, "OnLogin", string.Empty);
		}

		void _SignOut()
		{
			_UserID = null;
			_LoginType = LOGIN_NONE;
		}

		//---------------------------------------------------------------
		// Billing: no store here, so every purchase ends unpaid.

		public void Google_Payment(string productId, string request)
		{
			_Send(ANDROID_HELPER_OBJECT, "OnPayment", PaymentResultForTests);
		}

		public void Mycard_Payment(string productId, string request)
		{
			_Send(ANDROID_HELPER_OBJECT, "OnPayment", PaymentResultForTests);
		}

		//---------------------------------------------------------------
		// Device values and services

		public string GetVersionName()
		{
			return VersionName;
		}

		public string GetPackageName()
		{
			return PackageName;
		}

		public string GetSignature()
		{
			return Signature;
		}

		public string GetCountryIso()
		{
			return CountryIso;
		}

		public string GetPushToken()
		{
			return PushToken;
		}

		public void SetPushTopic(string topic)
		{
			_PushTopics.Add(topic);
		}

		public void RemovePushTopic(string topic)
		{
			_PushTopics.Remove(topic);
		}

		public void SetCheckSum(string checksum)
		{
			_CheckSum = checksum;
		}

		public void SendAnalytics(int eventNo, int value, string name)
		{
			Debug.Log(string.Format("[activity] analytics {0} {1} {2}", eventNo, value, name));
		}

		/// <summary>
		/// Opens the store page of the game on the phone; there is no store here.
		/// </summary>
		public void UpdateGame()
		{
			Debug.Log("[activity] update game: no store on this device");
		}

		//---------------------------------------------------------------
		// Memory-hack check: the game hands over the names of the hacking tools ("a/b/c/"); none of
		// them runs here, so the check finds none (null).

		public void SetMemoryHack(string list)
		{
		}

		public string CheckMemoryHack()
		{
			return null;
		}

		//---------------------------------------------------------------

		void _Send(string objectName, string methodName, string message)
		{
			UnityPlayer.UnitySendMessage(objectName, methodName, message);
		}

		static string _Setting(string name, string defaultValue)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return value == null ? defaultValue : value;
		}
	}
}
