/// <summary>
/// Net town kinds (Define.NETMAP_TYPE_*).
/// </summary>
public static class eTown_Kind
{
    /// <summary>
    /// LOCAL and UNION are the Ransia town and plaza net maps; PVP and PET_BATTLE are lobbies.
    /// </summary>
    public const int LOCAL = Define.NETMAP_TYPE_RANSIA_TOWN;
    public const int UNION = Define.NETMAP_TYPE_RANSIA_PLAZA;
    public const int GUILD = Define.NETMAP_TYPE_CASTLE_OFFICE;
    public const int PVP = Define.NETMAP_TYPE_CHAR_BATTLE_LOBBY;
    public const int PET_BATTLE = Define.NETMAP_TYPE_PET_BATTLE_LOBBY;
}
