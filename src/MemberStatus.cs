/// <summary>
/// Raid wait room member status (CDungeonWaitUser.Status). BossDungeonWaitMenu counts 1 as ready and
/// 0 as not ready.
/// </summary>
public class MemberStatus
{
	public const int Play = 0;
	public const int Ready = 1;
}
