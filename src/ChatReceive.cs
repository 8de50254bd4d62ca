/*
 * Client-side chat packets, each pairing a wire layout with a handler. Convert writes the outgoing
 * body after the protocol id, and Parse reads the server's reply into fields. OnComplete later
 * pushes those fields into the shared ChattingManager singleton and calls RefreshChat. Login sets
 * the channel range and a channel change posts an entrance line. Message packets are routed by
 * their type code to public, guild, item, notice or kick handling.
 */
using System;
using Lidgren.Network;
using server;

// 채널 변경
public class ChatChangeProtocol : GameProtocol
{
    public const int PROTOCOL = 2003;

	#region Property
	public int Channel { get; set; }
    #endregion // Property

    public ChatChangeProtocol() : base(PROTOCOL)
	{
	}

	#region Public Method
	public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(Channel);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        // The reply body is a single int: the channel number that OnComplete applies.
        Channel = msg.ReadInt32();
    }

    public override void OnComplete()
    {
        ChattingManager chatting = ChattingManager.Instance;
        // The localized text is used as a format string with the channel number as its argument
        // and is posted into the public stream with no sender.
        chatting.SetChatMessage(ChattingManager.STATE_PUBLIC, 0, string.Empty, string.Format( Lean.LeanLocalization.GetText("FM_CHENNEL_ENTRANCE"), Channel ));

        chatting.CurrentChannel = Channel;
        chatting.RefreshChat();
    }
	#endregion // Public Method
}

// 채팅방 이탈
public class ChatLeaveProtocol : GameProtocol 
{
    public const int PROTOCOL = 2004;

    public const int TYPE_NORMAL = 0;
    public const int TYPE_GUILD = 1;

    public ChatLeaveProtocol() : base(PROTOCOL) { }

    #region Property
    public int Type { get; set; }
    #endregion // Property

    #region Public Method
    public override void Convert(NetOutgoingMessage msg)
    {
        // Only the type is sent, and Parse reads no reply body.
        msg.Write(Type);
    }

    public override void Parse(NetIncomingMessage msg) { }
    #endregion // Public Method
}

// 채팅방 입장
public class ChatLoginProtocol : GameProtocol
{
    public const int PROTOCOL = 2001;

    public const int TYPE_NORMAL = 0;
    public const int TYPE_GUILD = 1;

	#region Private Parameter
	private int _MaxChannel;
	private int _MinChannel;
	private int _CurrentChannel;
	#endregion // Private Parameter

	public ChatLoginProtocol() : base(PROTOCOL) { }

	#region Property
	public int Type { get; set; }
    #endregion // Property

    #region Public Method
    public override void Convert(NetOutgoingMessage msg)
    {
        // The body is type, the slot's character ID and the guild DB id, read from global state at
        // send time rather than from properties.
        long id = GameGlobal.m_pSlotInfo.ID;
        long guildId = GuildManager.Instance.m_pMyGuild.nGuildDBID;

        msg.Write(Type);
        msg.Write(id);
        msg.Write(guildId);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        Type = msg.ReadInt32();

        // Only a normal-chat reply carries the channel range and current channel, in max, min,
        // current order; a guild reply holds just the type.
        if (Type == TYPE_NORMAL)
        {
            _MaxChannel = msg.ReadInt32();
            _MinChannel = msg.ReadInt32();
            _CurrentChannel = msg.ReadInt32();
        }
    }

    public override void OnComplete()
    {
        ChattingManager chatting = ChattingManager.Instance;

        // Channel state and the entrance line are applied only for normal chat, but the view
        // refreshes for either type.
        if (Type == TYPE_NORMAL)
        {
            chatting.MaxChannel = _MaxChannel;
            chatting.MinChannel = _MinChannel;
            chatting.CurrentChannel = _CurrentChannel;

            chatting.SetChatMessage(ChattingManager.STATE_PUBLIC, 0, string.Empty, string.Format(Lean.LeanLocalization.GetText("FM_CHENNEL_ENTRANCE"), _CurrentChannel));
        }

        chatting.RefreshChat();
    }
	#endregion // Public Method
}

// 채팅
public class ChatMessageProtocol : GameProtocol
{
    public const int PROTOCOL = 2002;

    public const int TYPE_PUBLIC = 0;
    public const int TYPE_GUILD = 1;
    public const int TYPE_OBTAIN = 2;
    public const int TYPE_NOTICE = 3;
    public const int TYPE_KICK   = 4;
    public const int TYPE_GUILD_MSG = 5;

    public ChatMessageProtocol() : base(PROTOCOL) { }

    #region Property
    public int       Type       { get; set; }

	public int		 MsgKind	{ get; set; }
	public int		 MsgValue	{ get; set; }

    /// <summary>
    /// CharID and Name are filled only by Parse; outgoing messages take the sender from
    /// GameGlobal.m_pSlotInfo instead.
    /// </summary>
    public long CharID { get; private set; }
    public ToastObtainInfo ObtainInfo { get; set; }
    public string Name { get; private set; }
    public string Message { get; set; }
    #endregion // Property
    
    #region Public Method
    public override void Convert(NetOutgoingMessage msg)
    {
        // For notice and kick, nothing follows the protocol id, not even the type.
        if (Type == TYPE_NOTICE || Type == TYPE_KICK) { return; }

        msg.Write(Type);
        msg.Write(GameGlobal.m_pSlotInfo.ID);
        msg.Write(GameGlobal.m_pSlotInfo.pName);

        // After type, ID and name, the body is text for public and guild, every property of
        // ObtainInfo for obtain, and two ints for a guild message; other types add nothing.
        switch (Type)
        {
            case TYPE_PUBLIC:
            case TYPE_GUILD:
                msg.Write(Message);
                break;

            case TYPE_OBTAIN:
                msg.WriteAllProperties(ObtainInfo);
                break;
			case TYPE_GUILD_MSG:
				msg.Write(MsgKind);
				msg.Write(MsgValue);
				break;
        }

    }

    public override void Parse(NetIncomingMessage msg)
    {
        Type = msg.ReadInt32();

        // Incoming layouts differ from outgoing ones: sender ID and name come first for chat,
        // obtain and guild messages, a notice has only text, and a kick has no body. An unknown
        // type reads nothing more and leaves the other fields as they were.
        switch (Type)
        {
            case TYPE_PUBLIC:
            case TYPE_GUILD:
                CharID = msg.ReadInt64();
                Name = msg.ReadString();
                Message = msg.ReadString();
                break;

            case TYPE_OBTAIN:
                CharID = msg.ReadInt64();
                Name = msg.ReadString();
                ObtainInfo = new ToastObtainInfo();
                msg.ReadAllProperties(ObtainInfo);
                break;

            case TYPE_NOTICE:
                Name = string.Empty;
                Message = msg.ReadString();
                break;

            case TYPE_KICK:
                break;
			case TYPE_GUILD_MSG:
				CharID = msg.ReadInt64();
				Name = msg.ReadString();
				MsgKind = msg.ReadInt32();
				MsgValue = msg.ReadInt32();
				break;
        }
    }

    public override void OnComplete()
    {
        ChattingManager chatting = ChattingManager.Instance;

        switch (Type)
        {
            case TYPE_PUBLIC:
                chatting.SetChatMessage(ChattingManager.STATE_PUBLIC, CharID, Name, Message);
                break;

            case TYPE_GUILD:
                chatting.SetChatMessage(ChattingManager.STATE_GUILD, CharID, Name, Message);
                break;

            case TYPE_OBTAIN:
                chatting.SetObtainMessage(ChattingManager.STATE_ITEM, CharID, Name, ObtainInfo);
                break;

            case TYPE_NOTICE:
                chatting.SetNoticeMessage(Message);
                break;

            // A kick hides the tutorial, drops every connection and switches to the update scene;
            // RefreshChat below still runs afterwards.
            case TYPE_KICK:
                TutorialController.Instance.Hide();
                LoginManager.Instance.DisconnectAll();
                SceneController.Instance.ChangeScene("update_scene");
                break;
			case TYPE_GUILD_MSG:
				chatting.SetChatMessage(1, Name, MsgKind, MsgValue);
				break;
        }

        chatting.RefreshChat();
    }
	#endregion // Public Method
}
