/// <summary>
/// Costume (avatar) table column holding the face code, after DataOffset.AVATAR_ICON (10).
/// </summary>
public enum Constant_DB_Costume
{
	FACE = 11,
}
