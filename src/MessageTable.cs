/// <summary>
/// Toast kinds shown by Map (ToastManager.KIND_*).
/// </summary>
public static class MessageTable
{
    public const int UI_TEXT_24 = ToastManager.KIND_NOTENOUGH_LEVEL_MOVE;
    public const int UI_TEXT_25 = ToastManager.KIND_BOSSMONSTER;
    public const int UI_TEXT_28 = ToastManager.KIND_NOTMAP;
    public const int UI_TEXT_82 = ToastManager.KIND_PETISLAND_ENTRANCE;
}
