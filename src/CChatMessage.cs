/// <summary>
/// Because this is a struct, a PutMessage call on a copy sets Key and Message only on that copy.
/// </summary>
public struct CChatMessage
{
	public const int TYPE_PUBLIC = 0;
	public const int TYPE_GUILD = 1;
	public const int TYPE_NOTICE = 2;
	public const int TYPE_ITEM = 3;

	/// <summary>
	/// A counter shared by all messages. Each PutMessage takes the next value, so keys rise in the
	/// order the calls are made.
	/// </summary>
	private static int KEY_MAP = 0;

	/// <summary>
	/// 키값
	/// </summary>
	public int Key { get; private set; }
	
	/// <summary>
	/// 메세지 타입 (일반, 길드, 공지, DT_PUBLIC, DT_GUILD, DT_NOTICE)
	/// </summary>
	public int Type;

	/// <summary>
	/// DBID ( 길드나 공지의 경우 0임. 0이면 시스템 메세지 )
	/// </summary>
	public long ID;

	/// <summary>
	/// 채팅메시지 내용
	/// </summary>
	public string Message { get; private set; }

	public void PutMessage(string message)
	{
		Key = KEY_MAP++;
		Message = message;
	}

	public void PutMessage(string name, string message)
	{
		Key = KEY_MAP++;
		Message = string.Format("{0} : {1}", name, message);
	}

	public void PutMessage(string name, int kind, int count)
	{
		Key = KEY_MAP++;
		Message = GuildManager.Instance.GuildChatMessage(kind, name, count);
	}
}
