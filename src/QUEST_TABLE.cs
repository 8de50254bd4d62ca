/// <summary>
/// Main quest table columns (DataOffset.QUEST_*).
/// </summary>
public static class QUEST_TABLE
{
    /// <summary>
    /// LEVEL and REQ_LEVEL share QUEST_LEVEL; QuestManager keeps a quest at NONE while this level
    /// is above the player's.
    /// </summary>
    public const int LEVEL = DataOffset.QUEST_LEVEL;
    public const int REQ_LEVEL = DataOffset.QUEST_LEVEL;
    public const int TITLE = DataOffset.QUEST_TEXT_TITLE;
    public const int DESC = DataOffset.QUEST_TEXT_DESC;
    public const int REWARD_EXP = DataOffset.QUEST_REWARDEXP;
    public const int REWARD_GOLD = DataOffset.QUEST_REWARDGOLD;
    /// <summary>
    /// REWARD_NO and REWARD_ITEM_CODE are the same column, and REWARD_COUNT holds its quantity.
    /// </summary>
    public const int REWARD_NO = DataOffset.QUEST_REWARDITEM;
    public const int REWARD_ITEM_CODE = DataOffset.QUEST_REWARDITEM;
    public const int REWARD_COUNT = DataOffset.QUEST_REWARDITEM_VALUE;
    public const int REQ_NPC_NO = DataOffset.QUEST_STARTNPC;
}
