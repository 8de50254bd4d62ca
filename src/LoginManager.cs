/*
 * Drives account login and entry into a game server through web requests and game-server
 * protocols. ReceiveServerList fetches a JSON server list into three code-keyed collections and
 * then calls back the title screen. DoStart picks one of those servers and sends a validation
 * request; a positive reply stores a checksum and fetches the server info. That info sets the
 * game, chat, town and raid endpoints, and then a login protocol is sent that opens the character
 * creation or slot scene. EnterGame later resets the per-session managers and loads the map before
 * the game scene opens. Initialize must run first, because every request URL is built from the
 * format strings it loads.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Lean;

/// <summary>
/// 게임에서의 계정인증 및 로그인을 담당하는 매니저 클래스
/// </summary>
public class LoginManager : Singleton<LoginManager>
{
    /// <summary>
    /// PlayerPrefs key that _LoadInit writes the chosen server code under.
    /// </summary>
    public const string KEY_SERVER_CODE = "server_code";

    /// <summary>
    /// Index values for the login UI choice; AccountLogin and BindLogin translate them to the
    /// LOGIN_* values that AndroidHelper receives, so Google is 0 here but 1 there.
    /// </summary>
    public const int GLOBAL_LOGIN_GOOGLE = 0;
    public const int GLOBAL_LOGIN_FACEBOOK = 1;
    public const int GLOBAL_LOGIN_GUEST = 2;

    public const int LOGIN_NONE = 0;
    public const int LOGIN_GOOGLE = 1;
    public const int LOGIN_FACEBOOK = 2;
    public const int LOGIN_IOS = 3;
    public const int LOGIN_GUEST = 4;

    /// <summary>
    /// These static strings stay null until Initialize reads them from localization; string.Format
    /// calls made before that get a null format.
    /// </summary>
    public static string WEBSERVER_ADDRESS;

    /// <summary>
    /// Templates filled with string.Format; the order of the arguments at each call site must match
    /// the template's numbered placeholders, e.g. {0} is always WEBSERVER_ADDRESS.
    /// </summary>
    public static string FORMAT_SERVERINFO;
    public static string FORMAT_SERVERLIST;
    public static string FORMAT_LOGIN_VALIDATE;
    public static string FORMAT_COUPON;
    public static string FORMAT_PUSH_TOKEN;

    /// <summary>
    /// Set only by DoStart from the chosen server's entries; _ReceivedLoginValidate reads
    /// SERVER_PORT and _LoadInit reads SERVER_CODE.
    /// </summary>
    public string SERVER_IP { get; private set; }
    public int SERVER_CODE { get; private set; }
    public int SERVER_PORT { get; private set; }

    /// <summary>
    /// These three collections are kept in step by code: every code in _ServerCodes has an IP and a
    /// port entry. The list keeps insertion order, which GetFirstServer relies on.
    /// </summary>
    public Dictionary<int, string> _ServerIPs = new Dictionary<int, string>();
    public Dictionary<int, int> _ServerPorts = new Dictionary<int, int>();
    public List<int> _ServerCodes = new List<int>();

    /// <summary>
    /// Callback held from ReceiveServerList until _ReceivedServerList runs; a failed request never
    /// reaches that method, so the callback is neither called nor cleared until the next
    /// ReceiveServerList replaces it.
    /// </summary>
    private Action _TitleRefreshListener = null;

    /// <summary>
    /// Stays null until the first InputList call.
    /// </summary>
    public List<CSlotInfo> CharsInfo = null;
    public int MaxSlot { get; set; }

    private string _AccountID;
    /// <summary>
    /// Assigned in _LoadInit from GameGlobal and read by the map-loading steps that follow it.
    /// </summary>
    private CSlotInfo pSlotInfo;

    /// <summary>
    /// 생성자
    /// </summary>
    private LoginManager() { }

    /// <summary>
    /// 초기화
    /// </summary>
    public void Initialize()
    {
        // Passes true as the second argument for each key, unlike GetServerName, which passes
        // false.
        FORMAT_SERVERINFO = LeanLocalization.GetText("FORMAT_SERVERINFO", true);
        FORMAT_SERVERLIST = LeanLocalization.GetText("FORMAT_SERVERLIST", true);
        FORMAT_LOGIN_VALIDATE = LeanLocalization.GetText("FORMAT_LOGIN_VALIDATE_NEW", true);
        FORMAT_COUPON = LeanLocalization.GetText("FORMAT_COUPON", true);
        FORMAT_PUSH_TOKEN = LeanLocalization.GetText("FORMAT_PUSH_TOKEN", true);
        WEBSERVER_ADDRESS = LeanLocalization.GetText("WEBSERVER_ADDRESS", true);
    }

    /// <summary>
    /// 게임 종료
    /// </summary>
    public void GameQuit()
    {
        // Sends a logout analytics event along with the quit request.
        Application.Quit();
        Singleton<AndroidHelper>.Instance.SendAnalytics(Define.ANALYTICS_EVNET_LOGOUT, 0, string.Empty);
    }

    /// <summary>
    /// 계정 아이디 세팅
    /// </summary>
    /// <param name="id"></param>
    public void SetAccountID(string id)
    {
        // A null id leaves the account ID as an empty string rather than null.
        _AccountID = string.Empty;
        if (id == null) return;

        _AccountID = id;
    }

    /// <summary>
    /// 서버정보를 넣는다.
    /// </summary>
    /// <param name="code"></param>
    /// <param name="ip"></param>
    /// <param name="port"></param>
    public void PutServer(int code, string ip, int port)
    {
        // A code that is already present is ignored, so the first IP and port registered for a
        // code win.
        if (_ServerCodes.Contains(code)) return;

        _ServerCodes.Add(code);

        _ServerIPs.Add(code, ip);
        _ServerPorts.Add(code, port);
    }

    /// <summary>
    /// 맨 첫번째 서버의 코드를 가져온다.
    /// </summary>
    /// <returns></returns>
    public int GetFirstServer()
    {
        // -1 signals an empty list; a real code is returned only if at least one server was added.
        if (_ServerCodes.Count == 0) return -1;

        return _ServerCodes[0];
    }

    /// <summary>
    /// 서버 코드에 해당하는 서버의 이름을 얻어온다.
    /// </summary>
    /// <param name="serverCode"></param>
    /// <returns></returns>
    public string GetServerName(int serverCode)
    {
        // An unknown code gives an empty string, not an exception.
        if (!_ServerIPs.ContainsKey(serverCode)) return string.Empty;

        // Looks up a localized name keyed by the code; for code 3 the key is "D3_0". If no text
        // exists, the server's IP is shown instead.
        string servername = LeanLocalization.GetText(string.Format("D{0}_0", serverCode), false);

        if (string.IsNullOrEmpty(servername)) return _ServerIPs[serverCode];

        return servername;
    }

    /// <summary>
    /// 서버 코드 리스트를 얻어온다.
    /// </summary>
    /// <returns></returns>
    public List<int> GetServerCodes()
    {
        // Returns the live list, so callers that modify it change the manager's server set.
        return _ServerCodes;
    }

    /// <summary>
    /// 서버 숫자 리스트를 얻어온다.
    /// </summary>
    /// <returns></returns>
    public int GetServerCount()
    {
        return _ServerCodes.Count;
    }

    /// <summary>
    /// 서버 코드가 유효한지 확인한다.
    /// </summary>
    /// <param name="serverCode"></param>
    /// <returns></returns>
    public bool IsValidateCode(int serverCode)
    {
        return _ServerIPs.ContainsKey(serverCode);
    }

    /// <summary>
    /// Server List 요청
    /// </summary>
    public void ReceiveServerList(Action listener)
    {
        // Clears the previous list before the request so the parsed reply replaces it instead of
        // being merged into it.
        _TitleRefreshListener = listener;

        _ServerCodes.Clear();
        _ServerIPs.Clear();
        _ServerPorts.Clear();

        StartCoroutine(_RequestRestFul(string.Format(FORMAT_SERVERLIST, WEBSERVER_ADDRESS), _ReceivedServerList));
    }

    /// <summary>
    /// 서버리스트 파싱
    /// </summary>
    /// <param name="text"></param>
    private void _ReceivedServerList(string text)
    {
        // Expects a JSON array whose items each have Code, Master and Port fields.
        JsonData json = JsonMapper.ToObject(text);

        // 정상적으로 로드했는지 확인
        if (json == null)
        {
            // The listener is not called on this path, but it is still cleared below.
            _ShowFailPopup();
        }
        else
        {
            for (int i = 0; i < json.Count; ++i)
            {
                // int.Parse throws on a non-numeric Code or Port. Unlike PutServer, there is no
                // duplicate check, so a code repeated in the reply makes Dictionary.Add throw.
                int code = int.Parse(json[i]["Code"].ToString());
                string ip = json[i]["Master"].ToString();
                int port = int.Parse(json[i]["Port"].ToString());

                _ServerCodes.Add(code);
                _ServerIPs.Add(code, ip);
                _ServerPorts.Add(code, port);
            }

            // Runs only after all entries are stored, so the title screen reads a complete list.
            _TitleRefreshListener();
        }

        _TitleRefreshListener = null;
    }

    /// <summary>
    /// 특정 서버에 로그인
    /// </summary>
    /// <param name="serverCode"></param>
    public void DoStart(int serverCode)
    {
        // An unknown code returns silently and leaves the previous SERVER_* values in place.
        if (!_ServerIPs.ContainsKey(serverCode)) return;

        // Stores the selection before the request because the later callbacks read SERVER_PORT and
        // SERVER_CODE.
        SERVER_IP       = _ServerIPs[serverCode];
        SERVER_CODE     = serverCode;
        SERVER_PORT     = _ServerPorts[serverCode];

        // 버전 정보를 가져온다
        string version = Singleton<AndroidHelper>.Instance.GetVersionName();

        // 유저 정보를 가져온다
        string id = Singleton<AndroidHelper>.Instance.GetUserID();
        // The version, user ID, email and token are all placed into the validation URL.
        string email = Singleton<AndroidHelper>.Instance.GetEmail();

        //토큰 정보를 가져온다
        string token = Singleton<AndroidHelper>.Instance.GetToken();

        // 서버에 접속가능한지 신호를 보낸다.
        string requestAddress =
            string.Format(FORMAT_LOGIN_VALIDATE, WEBSERVER_ADDRESS, SERVER_CODE, version, id, email, token);

        // The reply goes to _ReceivedLoginValidate, which continues the chain toward _Login.
        StartCoroutine(_RequestRestFul(requestAddress, _ReceivedLoginValidate));
    }

    /// <summary>
    /// Account Login Function call
    /// </summary>
    public void AccountLogin(int index)
    {
        // Any index outside the three GLOBAL_LOGIN_* values does nothing.
        switch (index)
        {
            // <Google>
            case GLOBAL_LOGIN_GOOGLE:
                Singleton<AndroidHelper>.Instance.AccountLogin(LOGIN_GOOGLE);
                break;
            // <FaceBook>
            case GLOBAL_LOGIN_FACEBOOK:
                Singleton<AndroidHelper>.Instance.AccountLogin(LOGIN_FACEBOOK);
                break;
            // <GUEST>
            case GLOBAL_LOGIN_GUEST:
                Singleton<AndroidHelper>.Instance.AccountLogin(LOGIN_GUEST);
                break;
        }
    }

    /// <summary>
    /// Binding Login Function call
    /// </summary>
    /// <param name="index"></param>
    public void BindLogin(int index)
    {
        // Only Google and Facebook can be bound; the guest index and any other value are ignored.
        switch (index)
        {
            // <Google>
            case GLOBAL_LOGIN_GOOGLE:
                Singleton<AndroidHelper>.Instance.BindLogin(LOGIN_GOOGLE);
                break;
            // <FaceBook>
            case GLOBAL_LOGIN_FACEBOOK:
                Singleton<AndroidHelper>.Instance.BindLogin(LOGIN_FACEBOOK);
                break;
        }
    }

    /// <summary>
    /// 로그인 시도
    /// </summary>
    private void _Login()
    {
        // Fills the login protocol from the platform helper; the same helper's user ID and email
        // were also sent in the validation URL.
        GlobalLoginProtocol protocol = (GlobalLoginProtocol)ProtocolFactory.Create(11);

        protocol.LoginType = Singleton<AndroidHelper>.Instance.GetLoginType();
        protocol.ID = Singleton<AndroidHelper>.Instance.GetUserID();
        protocol.Email = Singleton<AndroidHelper>.Instance.GetEmail();
        protocol.PackageName = Singleton<AndroidHelper>.Instance.GetPackageName();
        protocol.Version = Singleton<AndroidHelper>.Instance.GetVersionName();
        protocol.Signature = Singleton<AndroidHelper>.Instance.GetSignature();

        // The delegate captures the protocol and reads its result fields after the server's reply
        // is filled in. A nonzero Result takes no action here.
        protocol.SetListener(delegate()
        {
            if (protocol.Result == 0)
            {
                Singleton<AndroidHelper>.Instance.CheckMemoryHack();
                Singleton<AndroidHelper>.Instance.SendAnalytics(Define.ANALYTICS_EVNET_LOGIN, protocol.LoginType, string.Empty);

                // A count of zero sends the player to character creation; any other count opens
                // slot selection.
                if (protocol.CharCount == 0)
                    Singleton<SceneController>.Instance.ChangeScene("create_scene");
                else
                    Singleton<SceneController>.Instance.ChangeScene("slot_scene");
            }
        });

        Singleton<GameNetwork>.Instance.SendProtocol(protocol);
    }

    /// <summary>
    /// 로그인 인증결과
    /// </summary>
    private void _ReceivedLoginValidate(string text)
    {
        // An exact "fail" reply shows the generic failure popup.
        if (text.Equals("fail"))
        {
            _ShowFailPopup();

            return;
        }

        int value = 0;
        // A non-numeric reply leaves value at 0 and falls into the server-error branch; "-3" does
        // the same.
        int.TryParse(text, out value);

        if (value > 0)
        {
            // A positive reply such as "12345" is kept as the checksum, and then server info is
            // requested for SERVER_PORT.
            Singleton<AndroidHelper>.Instance.SetCheckSum(text);
            StartCoroutine(_RequestRestFul(string.Format(FORMAT_SERVERINFO, WEBSERVER_ADDRESS, SERVER_PORT), _ReceivedServerInfo));
        }
        else
        {
            BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
            popup.SetDescription(LeanLocalization.GetText("DT_POPUP_SERVER_ERROR", true));
        }
    }

    /// <summary>
    /// 인증서버에서 서버정보를 받아온다
    /// </summary>
    /// <param name="text"></param>
    private void _ReceivedServerInfo(string text)
    {
        // Maps the reply onto ServerInfoJson fields, which give the endpoints for the four network
        // singletons.
        server.ServerInfoJson json = JsonMapper.ToObject<server.ServerInfoJson>(text);

        if (json == null)
        {
            _ShowFailPopup();
        }
        else
        {
            // Every endpoint is assigned before _Login, because _Login sends its protocol through
            // GameNetwork.
            Singleton<GameNetwork>.Instance.IP = json.GameIP;
            Singleton<GameNetwork>.Instance.Port = json.GamePort;
            Singleton<ChatNetwork>.Instance.IP = json.ChatIP;
            Singleton<ChatNetwork>.Instance.Port = json.ChatPort;
            Singleton<TownNetwork>.Instance.IP = json.TownIP;
            Singleton<TownNetwork>.Instance.Port = json.TownPort;
            Singleton<RealTimeNetwork>.Instance.IP = json.RaidIP;
            Singleton<RealTimeNetwork>.Instance.Port = json.RaidPort;

            _Login();
        }
    }

    /// <summary>
    /// 해당 주소로 GET 요청을 하며, 리스너를 통해 결과를 비동기로 받는다.
    /// </summary>
    /// <param name="requestAddress"></param>
    /// <param name="listener"></param>
    /// <returns></returns>
    private IEnumerator _RequestRestFul(string requestAddress, Action<string> listener = null)
    {
        // The progress indicator is shown for the request's whole duration and hidden before the
        // result is handled, whether the request succeeds or fails.
        Singleton<ProgressController>.Instance.Show();

        WWW www = new WWW(requestAddress);
        yield return www;

        Singleton<ProgressController>.Instance.Hide();

        // A transport error or an empty body shows the failure popup and skips the listener; a
        // null listener discards a good reply.
        if (www.error == null)
        {
            if (string.IsNullOrEmpty(www.text))
            {
                _ShowFailPopup();
            }
            else if (listener != null)
            {
                listener(www.text);
            }

        }
        else
        {
            _ShowFailPopup();
        }
    }

    /// <summary>
    /// 동작이 성공하지 못했을 경우 팝업을 표시
    /// </summary>
    private void _ShowFailPopup()
    {
        // The shared failure message used by every request step.
        BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
        popup.SetDescription(LeanLocalization.GetText("DT_POPUP_134_DESC", true));
    }

    /// <summary>
    /// 캐릭정보 가져온다
    /// </summary>
    /// <param name="chars"></param>
    public void InputList(List<CSlotInfo> chars)
    {
        // Reuses the existing list instance, so references to CharsInfo held elsewhere see the new
        // contents.
        if (null == CharsInfo)
        {
            CharsInfo = new List<CSlotInfo>();
        }

        CharsInfo.Clear();
        // AddRange copies the caller's elements; a null argument throws.
        CharsInfo.AddRange(chars);
    }

    /// <summary>
    /// 게임으로 들어간다
    /// </summary>
    /// <param name="id"></param>
    public void EnterGame(long id)
    {
        // 퀘스트 Memset, Init
        QuestManager pQuest = QuestManager.Instance;

        // Quest data and the notification and pet helpers are reset before the enter request is
        // sent, so a character switch starts from clean state.
        pQuest.QuestInfo_Memset();
        pQuest.QuestInfo_Init();

        NotiController.Initialize();
        NotificationManager.Initialize();
        PetCollectionHelper.Initialize();

        // On success, _LoadGame runs from the reply listener; on failure the reset state is kept
        // and no scene change happens.
        EnterGameProtocol protocol = (EnterGameProtocol)ProtocolFactory.Create(4);
        protocol.CharID = id;
        protocol.Country = Singleton<AndroidHelper>.Instance.GetCountry();

        protocol.SetListener(delegate()
        {
            if (protocol.Result == 0)
            {
                _LoadGame();
            }
        });

        Singleton<GameNetwork>.Instance.SendProtocol(protocol);
    }

    /// <summary>
    /// Drops only the chat and town connections; the game connection stays open.
    /// </summary>
    public void DisconnectCommunity()
    {
        // 커뮤니티 서버와 접속을 끊는다
        Singleton<ChatNetwork>.Instance.Disconnect();
        Singleton<TownNetwork>.Instance.Disconnect();
        // 안드로이드 미션 금지
        Singleton<MissionManager>.Instance.Disable();
    }

    /// <summary>
    /// Game 접속 종료
    /// </summary>
    public void DisconnectAll()
    {
        // Unlike DisconnectCommunity, this also closes the game connection; DeleteAccount calls it
        // before returning to the title scene.
        Singleton<GameNetwork>.Instance.Disconnect();
        Singleton<ChatNetwork>.Instance.Disconnect();
        Singleton<TownNetwork>.Instance.Disconnect();
        // 안드로이드 미션 금지
        Singleton<MissionManager>.Instance.Disable();
    }

    /// <summary>
    /// 로그인 팝업을 띄운다
    /// </summary>
    public void ShowLoginPopup()
    {
        // The cast assumes the prefab's popup component is a SelectLoginPopup.
        var popup = (SelectLoginPopup)PopupController.Instance.AppendPopup("prefabs/popup/etc/select_login_popup");
        popup.SetTitle(LeanLocalization.GetText("UI_TEXT_898", true));
    }

    /// <summary>
    /// 바인드 팝업을 띄운다
    /// </summary>
    public void ShowBindPopup()
    {
        // The cast assumes the prefab's popup component is a SelectBindPopup.
        var popup = (SelectBindPopup)PopupController.Instance.AppendPopup("prefabs/popup/etc/select_bind_popup");
        popup.SetTitle(LeanLocalization.GetText("UI_TEXT_982", true));
    }

    /// <summary>
    /// 계정 바인드/로그인 프로토콜 사용
    /// </summary>
    public void BindAccount()
    {
        // Sends the helper's current login type, ID and email, so the platform login must be done
        // before this call; success refreshes the current view.
        BindAccountProtocol protocol = (BindAccountProtocol)ProtocolFactory.Create(30002);

        protocol.LoginType = Singleton<AndroidHelper>.Instance.GetLoginType();
        protocol.ID = Singleton<AndroidHelper>.Instance.GetUserID();
        protocol.Email = Singleton<AndroidHelper>.Instance.GetEmail();

        protocol.SetListener(delegate()
        {
            if (protocol.Result == 0)
            {
                Singleton<SceneController>.Instance.RefreshView();
            }
        });

        Singleton<GameNetwork>.Instance.SendProtocol(protocol);
    }

    /// <summary>
    /// 계정 삭제 프로토콜 사용
    /// </summary>
    public void DeleteAccount()
    {
        // On success every connection is closed before the title scene loads.
        DeleteAccountProtocol protocol = (DeleteAccountProtocol)ProtocolFactory.Create(30001);

        protocol.SetListener(delegate()
        {
            if (protocol.Result == 0)
            {
                DisconnectAll();
                Singleton<SceneController>.Instance.ChangeScene("title_scene");
            }
        });

        Singleton<GameNetwork>.Instance.SendProtocol(protocol);
    }

    /// <summary>
    /// 게임 로딩
    /// </summary>
    private void _LoadGame()
    {
        // Must run first, because it assigns pSlotInfo and sets nNextMap, which the check below
        // reads.
        _LoadInit();

        // The scene changes here only when the quest check returns something other than 1.
        if (MapMoveManager.Instance.MapMove_QuestCheck(pSlotInfo.nNextMap) != 1)
        {
            Singleton<SceneController>.Instance.ChangeScene("game_scene");
        }
    }

    /// <summary>
    /// 데이터 로딩 Init
    /// </summary>
    private void _LoadInit()
    {
        // Taken from GameGlobal, and every map step below reads it.
        pSlotInfo = GameGlobal.m_pSlotInfo;

        SystemManager pSystem = SystemManager.Instance;
        Hero pHero = Hero.Instance;

        // GameMode 초기화
        GameInfoManager pGame = GameInfoManager.Instance;
        // Resets the mode to normal so state from an earlier session does not carry over.
        pGame.m_nGameMode = GameInfoManager.GAMEMODE_NORMAL;

        pHero.Hero_Buff_Init();
        SkillManager.Instance.SetSkill_Init();

        // 보스 Memset
        pSystem.SetTownBoss_Init();

        //강제 업그레이드 초기화
        ForceScript.Instance.Script_StateInit();

        //오토어택 초기화
        AutoAttack pAutoAttack = AutoAttack.Instance;
        // Auto attack and auto move are reset before the map data loads.
        pAutoAttack.AutoAttack_Reset();

        // 오토 이동 초기화
        AutoMove pAutoMove = AutoMove.Instance;
        pAutoMove.SetAutoMoveInfo_Init();

        // 맵 구성 데이터 로딩
        _LoadData_MapInfo();

        // 캐릭 스텟 재 계산
        HeroAbilityManager.Instance.SetHeroInfoValue();

        // 시스템 로딩
        // SystemInit과 Hero_ReLoad 순서 바꾸면 안됩니다
        pSystem.Set_SystemOpenLevel();
        // Runs after SetHeroInfoValue, so the system-open state follows the recalculated stats.
        pSystem.Set_SystemOpen();
        pSystem.Set_BossOpen();

        // 캐릭 로딩
        pHero.Hero_ReLoad();

        // Push Notification Subscription
        string token = Singleton<AndroidHelper>.Instance.GetToken();
        // Registers the push token with the web server for this server and account; the null
        // listener means only a failure popup can result.
        string uri = string.Format(FORMAT_PUSH_TOKEN, WEBSERVER_ADDRESS, token, SERVER_CODE, CAccountInfo.CurrentID);
        StartCoroutine(_RequestRestFul(uri, null));
        // Subscribes push notifications to a topic for the chosen server.
        Singleton<AndroidHelper>.Instance.SetPushTopic(SERVER_CODE);

        // PlayerPrefs 로 Last Server 시트 만들기
        PlayerPrefs.SetInt(KEY_SERVER_CODE, SERVER_CODE);

        // Chat starts last, after the ChatNetwork endpoint set in _ReceivedServerInfo.
        ChattingManager.Instance.Initialize();
        ChattingManager.Instance.Login();
        PetManager.Instance.SetPetBonus(true);
        GuildSkillManager.Instance.Set_SkillBuff(false);
    }

    /// <summary>
    /// Picks the map to load into pSlotInfo.nNextMap and the exit portal into Map.m_nOutPortal.
    /// </summary>
    private void _LoadData_MapInfo()
    {
        Map pMap = Map.Instance;

        // -1 marks that no map is current yet; the portal default of 10 is overwritten below.
        pMap.m_nCurMap = -1;
        pMap.m_nOutPortal = 10;

        // When the saved town is 18, the target comes from the current main quest's data.
        if (pSlotInfo.nSaveTown == 18)
        {
            CQuestInfo pMainQuest = QuestManager.Instance.m_pCurMainQuest;
            // When this value is 0 or 7 the quest's map is used; any other nonzero value keeps the
            // saved town.
            int movelowered = DataUtil.GetInfo(pMainQuest.nCode, 17);

            if (movelowered != 0)
            {
                if (movelowered == 7)
                {
                    pSlotInfo.nNextMap = Util.GetNo(DataUtil.GetInfo(pMainQuest.nCode, 11));
                }
                else
                {
                    pSlotInfo.nNextMap = pSlotInfo.nSaveTown;
                }
            }
            else
            {
                pSlotInfo.nNextMap = Util.GetNo(DataUtil.GetInfo(pMainQuest.nCode, 11));
            }
        }
        else
        {
            pSlotInfo.nNextMap = pSlotInfo.nSaveTown;
        }

        // Reads four portal IDs for the next map; the loop below indexes all four, so the array
        // must have at least four entries.
        int[] IDArray = DataUtil.GetInfoArray(8, 0, pSlotInfo.nNextMap, 6, 4);

        // 마을의 오른쪽에 있는 출구를 우선한다.
        for (int i = 0; i < 4; i++)
        {
            // Takes the first nonzero slot: for IDs {0,0,5,0} the portal becomes 12.
            if (IDArray[i] == 0) continue;

            pMap.m_nOutPortal = 10 + i;

            return;
        }

        // With all four slots zero the portal is 0, not the default 10.
        pMap.m_nOutPortal = 0;
    }

    /// <summary>
    /// Handles a checksum reply the same way _ReceivedLoginValidate does.
    /// </summary>
    private void _ReceivedPushToken(string text)
    {
        if (text.Equals("success"))
        {
            _ShowFailPopup();

            return;
        }

        // A non-numeric reply parses to 0 and shows the server-error popup.
        int value = 0;
        int.TryParse(text, out value);

        if (value > 0)
        {
            // A positive value is stored as the checksum and leads through _ReceivedServerInfo
            // into _Login.
            Singleton<AndroidHelper>.Instance.SetCheckSum(text);
            StartCoroutine(_RequestRestFul(string.Format(FORMAT_SERVERINFO, WEBSERVER_ADDRESS, SERVER_PORT), _ReceivedServerInfo));
        }
        else
        {
            // The server-error popup text, different from the generic failure popup.
            BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
            popup.SetDescription(LeanLocalization.GetText("DT_POPUP_SERVER_ERROR", true));
        }
    }
}
