/*
 * Keeps recent chat messages for the chat window and sends chat requests over ChatNetwork. Each
 * message is stored once in _ChatData under its key, and the key goes into one or more of four
 * ordered lists, one per tab, depending on the message type. Each list keeps at most
 * MAX_CHAT_COUNT keys, and a message leaves the dictionary only when no list still holds its key.
 * The Set methods build a CChatMessage and pass it through PutChat, and the view learns of changes
 * through the single listener that RefreshChat calls.
 */
using System.Collections.Generic;

public class ChattingManager
{
    private static ChattingManager _instance = null;
    /// <summary>
    /// Tab indexes accepted by GetChatKeys; they differ from CChatMessage.Type values, where 2 is a
    /// notice and 3 an item message.
    /// </summary>
    public const int STATE_PUBLIC = 0;
    public const int STATE_GUILD = 1;
    public const int STATE_ITEM = 2;
    public const int STATE_NOTICE = 3;

    public const int CHAT_SIZE_NONE = 0;
    public const int CHAT_SIZE_SMALL = 1;
    public const int CHAT_SIZE_LARGE = 2;

    public const int CHAT_NONE_HEIGHT = 30;
    public const int CHAT_SMALL_HEIGHT = 124;
    public const int CHAT_LARGE_HEIGHT = 292;

    /// <summary>
    /// Cap for each key list, not for the dictionary; a message in several lists counts once in
    /// each.
    /// </summary>
    public const int MAX_CHAT_COUNT = 50;

    /// <summary>
    /// Only one listener at a time; SetListener replaces any previous one.
    /// </summary>
    private System.Action _Listener; 

    private Dictionary<int, CChatMessage> _ChatData = new Dictionary<int, CChatMessage>();
    private List<int> _PublicChatKeys = new List<int>();
    private List<int> _GuildChatKeys = new List<int>();
    private List<int> _ItemChatKeys = new List<int>();
    private List<int> _NoticeChatKeys = new List<int>();
    /// <summary>
    /// Scratch list used within one PutChat call to collect keys pushed out of any list.
    /// </summary>
    private List<int> _DeleteChatKeys = new List<int>();

    private ChattingManager()
    {
        Initialize();
    }

    public static ChattingManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ChattingManager();
            }
            return _instance;
        }
    }

    public int MaxChannel { get; set; }
    public int MinChannel { get; set; }
    public int CurrentChannel { get; set; }
    public int ChatState { get; set; }
    public int ChatSize { get; set; }
    public bool IsLogin { get; set; }

    /// <summary>
    /// Also run by the constructor; drops the listener and all messages and resets the tab to
    /// public and the size to small, while channel and login properties keep their values.
    /// </summary>
    public void Initialize()
    {
        _Listener = null;

        ChatState = STATE_PUBLIC;
        ChatSize = CHAT_SIZE_SMALL;

        _ChatData.Clear();

        _PublicChatKeys.Clear();
        _GuildChatKeys.Clear();
        _ItemChatKeys.Clear();
        _NoticeChatKeys.Clear();
        _DeleteChatKeys.Clear();
    }

    public void Login()
    {
        // IsLogin is cleared before the request; LoginGuild sends the same request with type 1.
        IsLogin = false;

        ChatLoginProtocol pro = (ChatLoginProtocol)ProtocolFactory.Create(2001);
        pro.Type = 0;
        Singleton<ChatNetwork>.Instance.SendProtocol(pro);
    }

    public void LoginGuild()
    {
        IsLogin = false;

        ChatLoginProtocol pro = (ChatLoginProtocol)ProtocolFactory.Create(2001);
        pro.Type = 1;
        Singleton<ChatNetwork>.Instance.SendProtocol(pro);
    }

    public void SendPublicMessage(string message)
    {
        // Null or empty text sends nothing and gives no mission progress.
        if (string.IsNullOrEmpty(message))
        {
            return;
        }

        ChatMessageProtocol pro = (ChatMessageProtocol)ProtocolFactory.Create(2002);
        pro.Type = 0;
        pro.Message = message;
        Singleton<ChatNetwork>.Instance.SendProtocol(pro);

        // 채팅 미션 개선 : MISSION_CHAT = 31
        Singleton<MissionManager>.Instance.ApplyMaxMission(31, 1);
    }

    public void SendGuildMessage(string message)
    {
        if (string.IsNullOrEmpty(message))
        {
            return;
        }

        ChatMessageProtocol pro = (ChatMessageProtocol)ProtocolFactory.Create(2002);
        pro.Type = 1;
        pro.Message = message;
        Singleton<ChatNetwork>.Instance.SendProtocol(pro);

        // 채팅 미션 개선 : MISSION_CHAT = 31
        Singleton<MissionManager>.Instance.ApplyMaxMission(31, 1);
    }

    /// <summary>
    /// Without a guild (DBID 0 or less) nothing is sent. Otherwise up to two type 5 messages go
    /// out, one for medals and one for experience, each only when the guild manager returns a
    /// nonzero value; MsgKind is offset for medals and 100 + offset for experience, so offset 3
    /// gives 3 and 103.
    /// </summary>
    public void SendGuildHistory(int offset, int count)
    {
        GuildManager cGuildManager = GuildManager.Instance;
        if (cGuildManager.m_pMyGuild.nGuildDBID <= 0)
        {
            return;
        }

        int kindMedal = cGuildManager.GiveGuildMedal(offset, count);
        if (kindMedal != 0)
        {
            ChatMessageProtocol protocolMedal = (ChatMessageProtocol)ProtocolFactory.Create(2002);
            protocolMedal.Type = 5;
            protocolMedal.MsgKind = offset;
            protocolMedal.MsgValue = kindMedal;
            Singleton<ChatNetwork>.Instance.SendProtocol(protocolMedal);
        }

        int kindExp = cGuildManager.GiveGuildExp(offset, count);
        if (kindExp != 0)
        {
            ChatMessageProtocol protocolExp = (ChatMessageProtocol)ProtocolFactory.Create(2002);
            protocolExp.Type = 5;
            protocolExp.MsgKind = 100 + offset;
            protocolExp.MsgValue = kindExp;
            Singleton<ChatNetwork>.Instance.SendProtocol(protocolExp);
        }
    }

    public void ChangeChannel(int channel)
    {
        ChatChangeProtocol pro = (ChatChangeProtocol)ProtocolFactory.Create(2003);
        pro.Channel = channel;
        Singleton<ChatNetwork>.Instance.SendProtocol(pro);
    }

    /// <summary>
    /// Dictionary.Add throws if the key is already stored, so each message key must be new.
    /// </summary>
    public void PutChat(CChatMessage message)
    {
        // 메시지 등록
        _ChatData.Add(message.Key, message);

        // 상태별 리스트 등록
        _DeleteChatKeys.Clear();
        // Type 0 goes to the public list, 1 to public and guild, 2 to all four lists, and 3 to
        // public, guild and item; other types stay in the dictionary but in no list.
        switch (message.Type)
        {
            case 0:
                // 일반(전체) 채팅
                _PublicChatKeys.Add(message.Key);
                // Example: with 50 public keys, adding a 51st moves the oldest key to the delete
                // list and removes it from the public list.
                if (_PublicChatKeys.Count > MAX_CHAT_COUNT)
                {
                    _DeleteChatKeys.Add(_PublicChatKeys[0]);
                    _PublicChatKeys.RemoveAt(0);
                }
                break;
            case 1:
                // 길드 메시지
                _PublicChatKeys.Add(message.Key);
                if (_PublicChatKeys.Count > MAX_CHAT_COUNT)
                {
                    _DeleteChatKeys.Add(_PublicChatKeys[0]);
                    _PublicChatKeys.RemoveAt(0);
                }
                _GuildChatKeys.Add(message.Key);
                if (_GuildChatKeys.Count > MAX_CHAT_COUNT)
                {
                    // The Contains check keeps a key pushed out of two lists at once from being
                    // listed twice.
                    if (!_DeleteChatKeys.Contains(_GuildChatKeys[0]))
                    {
                        _DeleteChatKeys.Add(_GuildChatKeys[0]);
                    }
                    _GuildChatKeys.RemoveAt(0);
                }
                break;
            case 2:
                // 공지사항
                _PublicChatKeys.Add(message.Key);
                if (_PublicChatKeys.Count > MAX_CHAT_COUNT)
                {
                    _DeleteChatKeys.Add(_PublicChatKeys[0]);
                    _PublicChatKeys.RemoveAt(0);
                }
                _GuildChatKeys.Add(message.Key);
                if (_GuildChatKeys.Count > MAX_CHAT_COUNT)
                {
                    if (!_DeleteChatKeys.Contains(_GuildChatKeys[0]))
                    {
                        _DeleteChatKeys.Add(_GuildChatKeys[0]);
                    }
                    _GuildChatKeys.RemoveAt(0);
                }
                _ItemChatKeys.Add(message.Key);
                if (_ItemChatKeys.Count > MAX_CHAT_COUNT)
                {
                    if (!_DeleteChatKeys.Contains(_ItemChatKeys[0]))
                    {
                        _DeleteChatKeys.Add(_ItemChatKeys[0]);
                    }
                    _ItemChatKeys.RemoveAt(0);
                }
                _NoticeChatKeys.Add(message.Key);
                if (_NoticeChatKeys.Count > MAX_CHAT_COUNT)
                {
                    if (!_DeleteChatKeys.Contains(_NoticeChatKeys[0]))
                    {
                        _DeleteChatKeys.Add(_NoticeChatKeys[0]);
                    }
                    _NoticeChatKeys.RemoveAt(0);
                }
                break;
            case 3:
                // 아이템 획득
                _PublicChatKeys.Add(message.Key);
                if (_PublicChatKeys.Count > MAX_CHAT_COUNT)
                {
                    _DeleteChatKeys.Add(_PublicChatKeys[0]);
                    _PublicChatKeys.RemoveAt(0);
                }
                _GuildChatKeys.Add(message.Key);
                if (_GuildChatKeys.Count > MAX_CHAT_COUNT)
                {
                    if (!_DeleteChatKeys.Contains(_GuildChatKeys[0]))
                    {
                        _DeleteChatKeys.Add(_GuildChatKeys[0]);
                    }
                    _GuildChatKeys.RemoveAt(0);
                }
                _ItemChatKeys.Add(message.Key);
                if (_ItemChatKeys.Count > MAX_CHAT_COUNT)
                {
                    if (!_DeleteChatKeys.Contains(_ItemChatKeys[0]))
                    {
                        _DeleteChatKeys.Add(_ItemChatKeys[0]);
                    }
                    _ItemChatKeys.RemoveAt(0);
                }
                break;
        }

        // 삭제할 채팅 데이터가 있으면 삭제한다.
        for (int i = 0, count = _DeleteChatKeys.Count; i < count; ++i)
        {
            int key = _DeleteChatKeys[i];
            // A key leaves the dictionary only when no list holds it, so a message trimmed from
            // the public list but still in the guild list stays readable.
            if (!_PublicChatKeys.Contains(key) && !_GuildChatKeys.Contains(key) &&
                !_ItemChatKeys.Contains(key) && !_NoticeChatKeys.Contains(key))
            {
                _ChatData.Remove(key);
            }
        }
        _DeleteChatKeys.Clear();
    }

    /// <summary>
    /// Unknown ids give default(CChatMessage) rather than an exception.
    /// </summary>
    public CChatMessage GetChat(int id)
    {
        if (!_ChatData.ContainsKey(id))
        {
            return default(CChatMessage);
        }
        return _ChatData[id];
    }

    /// <summary>
    /// Returns the live lists, so later PutChat calls change what the caller holds; an unknown
    /// state gives null.
    /// </summary>
    public List<int> GetChatKeys(int state)
    {
        switch (state)
        {
            case STATE_PUBLIC:
                return _PublicChatKeys;
            case STATE_GUILD:
                return _GuildChatKeys;
            case STATE_ITEM:
                return _ItemChatKeys;
            case STATE_NOTICE:
                return _NoticeChatKeys;
        }
        return null;
    }

    public void Leave()
    {
        IsLogin = false;
    }

    /// <summary>
    /// Does nothing without a listener; PutChat does not call this, so callers refresh after
    /// adding.
    /// </summary>
    public void RefreshChat()
    {
        if (_Listener != null)
        {
            _Listener.Invoke();
        }
    }

    public void SetListener(System.Action listener)
    {
        _Listener = listener;
    }

    public void RemoveListener()
    {
        _Listener = null;
    }

    // 채팅 데이터 추가
    public void SetChatMessage(int type, long id, string name, string msg)
    {
        CChatMessage info = new CChatMessage();
        info.Type = type;
        info.ID = id;
        // Without a name only the text is stored.
        if (string.IsNullOrEmpty(name))
        {
            info.PutMessage(msg);
        }
        else
        {
            info.PutMessage(name, msg);
        }
        PutChat(info);
    }

    // 메달/경험치 셋팅
    public void SetChatMessage(int type, string name, int kind, int count)
    {
        CChatMessage info = new CChatMessage();
        info.Type = type;
        info.PutMessage(name, kind, count);
        PutChat(info);
    }

    // 아이템 획득 추가
    public void SetObtainMessage(int type, long id, string name, ToastObtainInfo info)
    {
        string message = BroadObtainManager.ConvertMessage(name, info);
        // An empty converted text stores nothing and shows no toast.
        if (string.IsNullOrEmpty(message))
        {
            return;
        }

        CChatMessage chatInfo = new CChatMessage();
        // Type 3 puts the message into the public, guild and item lists.
        chatInfo.Type = 3;
        chatInfo.ID = id;
        chatInfo.PutMessage(message);
        PutChat(chatInfo);

        // 획득 토스트 메시지
        Singleton<ToastManager>.Instance.ShowMessage(message);
    }

    // 공지사항 추가
    public void SetNoticeMessage(string msg)
    {
        CChatMessage info = new CChatMessage();
        // Type 2 puts the notice into all four lists.
        info.Type = 2;
        info.ID = -1;
        info.PutMessage(msg);
        PutChat(info);

        Singleton<NoticeManager>.Instance.ShowNotice(msg); 
    }
}
