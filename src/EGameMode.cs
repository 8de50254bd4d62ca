/// <summary>
/// Duel and PK game modes that MathCalcu checks for its damage sound. GameInfoManager only sets the
/// modes 0 to 6 (GAMEMODE_*), so these two sit after them.
/// </summary>
public enum EGameMode
{
	EGM_DUELMODE = 7,
	EGM_PKMODE = 8,
}
