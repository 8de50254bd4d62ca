/// <summary>
/// Town user constants.
/// </summary>
public static class CC
{
    public const int STATE_STANDING = Define.ACTION_STAND;
    public const int STATE_RUNNING = Define.ACTION_MOVE;
    public const int ANGLE_360 = Define.MAX_ANGLE_VALUE;
    /// <summary>
    /// Same value as EG.TILE_WIDTH and EG.TILE_HEIGHT, 32, but defined on its own.
    /// </summary>
    public const int CHARACTER_XGAP = 32;
}
