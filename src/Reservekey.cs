/// <summary>
/// Reserve key set when auto-level mode warps to the town move NPC. It follows
/// ReservekeyManager.RESERVE_TYPE_GUILDATTEND (11); OnProcess has no case for it and only clears it.
/// </summary>
public class Reservekey
{
	public const int AUTOLEVEL = 12;
}
