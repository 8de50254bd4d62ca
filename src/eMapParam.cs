/// <summary>
/// Map table columns (DataOffset.MAP_*).
/// </summary>
public static class eMapParam
{
    public const int ID_AREA = DataOffset.MAP_CATE;
    public const int LEVEL = DataOffset.MAP_LEVEL;
    public const int NET_TOWN = DataOffset.MAP_NETTOWN;
    public const int PORTAL = DataOffset.MAP_PORTAL;
    /// <summary>
    /// Unlike the column offsets above, this is the portal count limit taken from
    /// Define.MAX_PORTAL_COUNT.
    /// </summary>
    public const int PORTAL_LIMIT = Define.MAX_PORTAL_COUNT;
}
