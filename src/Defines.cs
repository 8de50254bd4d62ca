/// <summary>
/// Drawing flags.
/// </summary>
public static class Defines
{
    public const int TRUE = 1;
    public const int ZOOM_SLOW_HALF_TRANS = 1;
}
