/// <summary>
/// What an item or pet info panel shows besides the item.
/// </summary>
public static class OPT_SHOWTEXT
{
    public const int NONE = 0;
    public const int EMPTY = 1;
    public const int CLASS_UP = 2;
}
