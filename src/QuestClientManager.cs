/// <summary>
/// Quest states shown in the quest list.
/// </summary>
public static class QuestClientManager
{
    public enum QSTATE
    {
        DOIT_MENU = 1,
        COMPLETE = 2,
    }
}
