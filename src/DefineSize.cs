/// <summary>
/// Define size.
/// 크기를 선언.
/// </summary>
public class DefineSize
{
	/// <summary>
	/// The size of the mailadress.
	/// </summary>
	public const int MAILADRESS = 50;
	/// <summary>
	/// The size of the userplatform.
	/// </summary>
	public const int USERPLATFORM = 10;
	/// <summary>
	/// The size of the pushid.
	/// </summary>
	public const int PUSHID = 300;
	/// <summary>
	/// The size of the username.
	/// </summary>
	public const int USERNAME = 20;
	/// <summary>
	/// The size of the guildname.
	/// </summary>
	public const int GUILDNAME = 20;
	/// <summary>
	/// The size of the guildnotice.
	/// </summary>
	public const int GUILDNOTICE = 200;
	/// <summary>
	/// The size of the short.
	/// </summary>
	public const int SHORT = 2;  // short
	/// <summary>
	/// The size of the int.
	/// </summary>
	public const int INT = 4;     // int
	/// <summary>
	/// The size of the long.
	/// </summary>
	public const int LONG = 8;   // long

	/// <summary>
	/// The max size of the string.
	/// </summary>
	public const int MAX_STR_SIZE = 1024;
	/// <summary>
	/// The max size of the name.
	/// </summary>
	public const int MAX_NAME_SIZE = 40;  // NameBoard, ChatBox
	/// <summary>
	/// The max size of the name input.
	/// </summary>
	public const int MAX_NAME_INPUT_SIZE = 12;  // Login:ID,PW,  Create:Name
	/// <summary>
	/// The max size of the number input.
	/// </summary>
	public const int MAX_NUMBER_INPUT_SIZE = 4;  // Sell:Count
	/// <summary>
	/// The max size of the number.
	/// </summary>
	public const int MAX_NUMBER_SIZE = 5;
	/// <summary>
	/// The max size of the explain.
	/// </summary>
	public const int MAX_EXPLAIN_SIZE = 200;
	/// <summary>
	/// The max size of the iapid.
	/// </summary>
	public const int MAX_IAPID_SIZE = 10;  // IAPID
	/// <summary>
	/// The max size of the coupon input.
	/// </summary>
	public const int MAX_COUPON_INPUT_SIZE = 60;  // 쿠폰 번호 입력
}
