/// <summary>
/// Define count.
/// 목록 갯수를 선언.
/// </summary>
public class DefineCount
{
	/// <summary>
	/// The max limitlist.
	/// </summary>
	public const int MAX_LIMITLIST = 100;  // 한계 목록
	/// <summary>
	/// The max ranklist.
	/// </summary>
	public const int MAX_RANKLIST = 50;  // 랭킹 목록
	/// <summary>
	/// The max networklist.
	/// </summary>
	public const int MAX_NETWORKLIST = 20;  // 네트워크 목록
	/// <summary>
	/// The max friendlist.
	/// </summary>
	public const int MAX_FRIENDLIST = 30;  // 친구 목록

	// Character
	/// <summary>
	/// The max cheer.
	/// </summary>
	public const int MAX_CHEER = 4;  // 응원 수
	/// <summary>
	/// The max stat.
	/// </summary>
	public const int MAX_STAT = 5;  // 스텟 분배 횟수
	/// <summary>
	/// The max elixir stat.
	/// </summary>
	public const int MAX_ELIXIR_STAT = 200;  // 신약 스텟 분배 횟수
	/// <summary>
	/// The max reserve.
	/// </summary>
	public const int MAX_RESERVE = 10;  // 낱개 예비 수
	/// <summary>
	/// The max hero mercecount.
	/// </summary>
	public const int MAX_HERO_MERCE_COUNT = 1;

	// Guild
	/// <summary>
	/// The max guildmemberdcount.
	/// </summary>
	public const int MAX_GUILDMEMBER_COUNT = 15;  // 길드원 수
	/// <summary>
	/// The max skilltargetcount.
	/// </summary>
	public const int MAX_SKILLTARGET_COUNT = 5;  // 스킬 타겟 수
	/// <summary>
	/// The max skilleffcount.
	/// </summary>
	public const int MAX_SKILLEFF_COUNT = 30;  // 스킬 효과 수

	// Sort 정렬
	/// <summary>
	/// The max sortcount.
	/// </summary>
	public const int MAX_SORT_COUNT = 423;

}
