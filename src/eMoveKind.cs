/// <summary>
/// Map move reasons.
/// </summary>
public static class eMoveKind
{
    public const int DISCONNECT_GAME = 1;
    public const int GM_MOVE = 2;
    public const int SYSTEM_TOWN_MAP = 3;
}
