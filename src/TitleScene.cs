/*
 * Title screen that handles sign-in and server choice. Start begins a silent login, and platform
 * events update the state. A successful login marks the user as logged in and requests the server
 * list; a failed one sets the state to idle and tries silent login again. When the list arrives, a
 * saved server code is used if it is valid, otherwise the first server, and the server button
 * shows that server's name. The start and logout buttons appear only while logged in, and start
 * enters the game on the chosen server.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleScene : MonoBehaviour
{
	public const string NAME = "title_scene";
	public const int STATE_IDLE = 0;
	public const int STATE_LOGINED = 1;

	public InputField EtUserID;
	public Button BtnStart;
	public Button BtnLogout;
	public Button BtnServer;
	public Text TxtServer;

	// 버전표시
	public Text TxtVersion;

	private int _CurrentState;
	private LoginManager cLoginManager;
	private int _CurrentServer;

	void Awake()
	{
		GameNetwork cNetwork = GameNetwork.Instance;
		cLoginManager = LoginManager.Instance;
		RealTimeNetwork cRTNetwork = RealTimeNetwork.Instance;
		ChatNetwork cChatNetwork = ChatNetwork.Instance;
		TownNetwork cTownNetwork = TownNetwork.Instance;

		BtnStart.onClick.AddListener(_OnClickStart);
		BtnLogout.onClick.AddListener(_OnClickLogout);
		BtnServer.onClick.AddListener(_OnClickServerSelect);

		// The server button stays hidden until a server list arrives; the user ID field stays
		// hidden.
		BtnServer.gameObject.SetActive(false);
		EtUserID.gameObject.SetActive(false);
	}
	
	// Use this for initialization
	void Start ()
	{
		Lean.LeanLocalization.Instance.LoadLanguage();
		cLoginManager.Initialize();

		SoundManager.Instance.Bgm_Play(SoundManager.BGM_SOUND_TITLE);
		_RefreshView();
		
		AndroidHelper.Instance.SetListener(_OnAndroidEvent);
		AndroidHelper.Instance.SilentLogin();

		TxtVersion.text = AndroidHelper.Instance.GetVersionName ();
	}

	void OnDestroy()
	{
		// Clears the listener so events arriving after this scene is destroyed do not reach it.
		AndroidHelper.Instance.SetListener(null);
	}

	public void _OnClickServerSelect()
	{
		SelectServerPopup popup = (SelectServerPopup)PopupController.Instance.AppendPopup("prefabs/popup/etc/select_server_popup");
		popup.SetTitle(Lean.LeanLocalization.GetText("UI_TEXT_634"));
		popup.CurrentServer = _CurrentServer;
		// Only an OK result with a different server changes the choice and relabels the button.
		popup.AddListener((int result) => {

			if(result == BasePopup.RESULT_OK)
			{
				if(popup.CurrentServer != _CurrentServer)
				{
					_CurrentServer = popup.CurrentServer;
					_OnRefreshServerList();
				}
			}
		});
	}

	public void _OnAndroidEvent(int evt)
	{
		switch(evt)
		{
		case AndroidHelper.EVENT_LOGIN_SUCCESS:
			_CurrentState = STATE_LOGINED;
			_ReceiveServerList();
			break;
		case AndroidHelper.EVENT_LOGIN_FAIL:
			_CurrentState = STATE_IDLE;
			// A failed login starts another silent attempt right away.
			AndroidHelper.Instance.SilentLogin();
			break;
		}
		// The view is refreshed after every event, including events not handled above.
		_RefreshView();
	}

	void _RefreshView()
	{
		// Both buttons are hidden first, and only the logged-in state turns them back on.
		BtnStart.gameObject.SetActive(false);
		BtnLogout.gameObject.SetActive(false);

		switch(_CurrentState)
		{
		case STATE_LOGINED:
			BtnStart.gameObject.SetActive(true);
			BtnLogout.gameObject.SetActive(true);
			break;
		}
	}

	void _OnClickStart()
	{
		LoginManager.Instance.DoStart(_CurrentServer);
	}

	void _OnClickLogout()
	{
		AndroidHelper.Instance.Logout();
	}

	void _ReceiveServerList()
	{
		cLoginManager.ReceiveServerList(_OnReceivedServerList);
	}

	void _OnReceivedServerList()
	{
		// Returns -1 when no code has been saved; -1 then goes through the same validity check as
		// any other code.
		int serverCode = PlayerPrefs.GetInt ("server_code", -1);

		if (cLoginManager.IsValidateCode (serverCode)) 
		{
			_CurrentServer = serverCode;
		} 
		else 
		{
			_CurrentServer = cLoginManager.GetFirstServer();
		}


		_OnRefreshServerList();
	}

	void _OnRefreshServerList()
	{
		BtnServer.gameObject.SetActive(true);
		TxtServer.text = cLoginManager.GetServerName(_CurrentServer);
	}
}
