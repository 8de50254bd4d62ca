/// <summary>
/// Value of a sprite frame state nPass that lets sprite-driven movement pass through occupied spots.
/// </summary>
public enum FRAME_PASS
{
	FRAME_PASS_ON = 1,
}
