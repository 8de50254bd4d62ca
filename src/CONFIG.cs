/// <summary>
/// Screen size the images are laid out for.
/// </summary>
public static class CONFIG
{
    public const int _SCREEN_WIDTH = 1280;
    public const int _SCREEN_HEIGHT = 720;
}
