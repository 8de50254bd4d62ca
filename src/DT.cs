/// <summary>
/// Mission table columns (DataOffset.MISSION_*) and the half-body face table.
/// </summary>
public static class DT
{
    public const int MISSION_TEXT_IDX_NAME = DataOffset.MISSION_TEXT_NAME;
    public const int MISSION_TEXT_IDX_DES = DataOffset.MISSION_TEXT_DESC;
    public const int MISSOIN_GOAL = DataOffset.MISSION_COMPLETE_COUNT;
    /// <summary>
    /// Reward 0 is the MISSION_REWARD_* pair and reward 1 the MISSION_E_REWARD_* pair, each a code
    /// column and a count column.
    /// </summary>
    public const int MISSION_REWARD_0 = DataOffset.MISSION_REWARD_CODE;
    public const int MISSION_REWARD_CNT_0 = DataOffset.MISSION_REWARD_COUNT;
    public const int MISSION_REWARD_1 = DataOffset.MISSION_E_REWARD_CODE;
    public const int MISSION_REWARD_CNT_1 = DataOffset.MISSION_E_REWARD_COUNT;
    public const int MISSION_GRADE = DataOffset.MISSION_A_GRADE;
    public const int MISSOIN_SCORE = DataOffset.MISSION_A_NEXT_CODE;
    /// <summary>
    /// HEAD is a DataCate category and HEAD_HALF a DataType value, both named HALFBODY there.
    /// </summary>
    public const int HEAD = DataCate.HALFBODY;
    public const int HEAD_HALF = DataType.HALFBODY;
}
