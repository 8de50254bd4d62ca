/// <summary>
/// Toast kinds shown by PopupCreate (ToastManager.KIND_*).
/// </summary>
public static class TXT_CODE
{
    public const int TOAST_MSG_RETURN_FAIL = ToastManager.KIND_NOTMAP;
    public const int TOAST_MSG_CAMP_OFF = ToastManager.KIND_CURMAP;
    public const int TOAST_MSG_MAPMOVE_REASON_4 = ToastManager.KIND_NOTENOUGH_LEVEL_MOVE;
}
