/// <summary>
/// Guild list kinds.
/// </summary>
public enum E_GUILD_LIST
{
    MEMBER = 0,
}
