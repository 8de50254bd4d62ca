/// <summary>
/// Hero actions beyond Define.ACTION_*. The warp-out end action follows ACTION_HELP (19).
/// </summary>
public enum HERO_ACTION
{
	HERO_ACTION_WARP_END = 20,
}
