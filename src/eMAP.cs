/// <summary>
/// Map table column of the type, the map types (Define.MAP_TYPE_*) and the map numbers used by the
/// map move manager.
/// </summary>
public static class eMAP
{
    public const int TYPE = DataOffset.MAP_TYPE;
    public const int TYPE_TOWN = Define.MAP_TYPE_TOWN;
    public const int TYPE_PVP = Define.MAP_TYPE_PVP;
    public const int TYPE_HIDDEN = Define.MAP_TYPE_SHELTER;
    public const int TYPE_TUTORIAL = Define.MAP_TYPE_LOBBY;
    public const int STEAM = Define.MAPNO_TOWN_START;
    /// <summary> The first portal's tile attribute: PORTAL_INIT + i arrives at portal i (Map.Map_SetPortalInfo). </summary>
    public const int PORTAL_INIT = Define.TILE_ATT_PORTAL_START;
    public const int VILL_1_100_SATIYA = 1;
    public const int VILL_1_300_INIT = 3;
    public const int VILL_1_300_SECRET = 5;
    public const int VILL_1_400_INIT = 4;
}
