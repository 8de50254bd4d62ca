/// <summary>
/// Notification kinds (NotificationManager.TYPE_*).
/// </summary>
public static class NOTIFICATION_INFO_TYPE
{
    public const int INVEN = NotificationManager.TYPE_FULL_ITEM_INVEN;
    public const int PET_INVEN = NotificationManager.TYPE_FULL_PET_INVEN;
    public const int ITEM_EXCHANGE = NotificationManager.TYPE_EXPIRATION_ITEM;
}
