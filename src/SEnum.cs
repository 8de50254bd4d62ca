/// <summary>
/// Infinite tower table columns, loading windows and the stat notification.
/// </summary>
public static class SEnum
{
    public enum Data
    {
        DT_INFINITE = DataCate.INFINITE,
    }
    public enum DTInfinite
    {
        /// <summary>
        /// Column offsets into the infinite tower table, whose category is Data.DT_INFINITE.
        /// </summary>
        LIMIT_LEVEL = DataOffset.INFINITE_LEVEL,
        FIRSTITEM = DataOffset.INFINITE_FIRST_CLEAR_REWARD,
        /// <summary>
        /// BASICITEMNUM is the count column paired with BASICITEM; FIRSTITEM has no count column
        /// here.
        /// </summary>
        BASICITEM = DataOffset.INFINITE_CLEAR_REWARD,
        BASICITEMNUM = DataOffset.INFINITE_CLEAR_REWARD_COUNT,
    }
    public enum DTDungeon
    {
        FIELDMAP = DataOffset.DUNGEON_MAP,
    }
    public static class Notification
    {
        /// <summary>
        /// Reuses the stat info notification type.
        /// </summary>
        public const int StatInvestment = NotificationManager.TYPE_INFO_STAT;
    }
    public enum Window
    {
        /// <summary>
        /// Window values run from 0 to 6 with no gaps.
        /// </summary>
        Character = 0,
        Equipment = 1,
        Skill = 2,
        PetManage = 3,
        PetBattle = 4,
        GuildBattle = 5,
        Rest = 6,
    }
}
