/// <summary>
/// Tile and object attributes shown on the mini map.
/// </summary>
public static class eTileAtt
{
    public const int DEATH = Define.TILE_ATT_NOTMOVEABLE;
    public const int CHEST = Define.OBJECT_ATT_TREASURE;
    public const int INN = Define.OBJECT_ATT_THEME;
    public const int SHOP_POTION = Define.OBJECT_ATT_PETHOUSE;
}
