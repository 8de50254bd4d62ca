/// <summary>
/// Map tile size in pixels.
/// </summary>
public static class EG
{
    public const int TILE_WIDTH = 32;
    public const int TILE_HEIGHT = 32;
}
