/// <summary>
/// Table categories and column indexes read by HeroAbilityManager, named after the DataCate, DataType and DataOffset entries they stand for.
/// </summary>
public static class DataManager
{
    /// <summary>
    /// Each holds a DataCate table category; the DataOffset constants below are columns within such
    /// tables.
    /// </summary>
    public static class DataIndex
    {
        public const int DT_AVATAR = DataCate.AVATAR;
        public const int DT_CHAR_INIT_STAT = DataCate.UNIT;
        public const int DT_MINIMAP = DataCate.MAP;
        public const int DT_SKILL_BUFF = DataCate.BUFF;
    }
    /// <summary>
    /// A DataType code rather than a DataOffset column, unlike the other constants in this class.
    /// </summary>
    public const int DT_AVATAR_LIST_VALUE_1_USE = DataType.AVATAR;
    public const int DT_AVATAR_LIST_VALUE_3 = DataOffset.AVATAR_KIND;
    public const int DT_AVATAR_LIST_VALUE_6 = DataOffset.AVATAR_VALUE;
    public const int DT_CHAR_INIT_STAT_IDX_TOP = DataOffset.CHARACTER_BASE_STR;
    public const int DT_MINIMAP_INFO_IDX_KIND = DataOffset.MAP_TYPE;
    public const int DT_ITEM_INFO_IDX_KIND = DataOffset.FUNC_KIND;
    /// <summary>
    /// Both FUNC_VALUE constants name the same column, so reading either gives the same value.
    /// </summary>
    public const int DT_ITEM_INFO_IDX_FUNC_VALUE_1 = DataOffset.FUNC_VALUE;
    public const int DT_ITEM_INFO_IDX_FUNC_VALUE_12 = DataOffset.FUNC_VALUE;
    public const int DT_ITEM_INFO_IDX_OPT_EXCLUSIVE = DataOffset.EQUIP_SETOPT;
    public const int DT_ITEM_OPTION_IDX_APPLY = DataOffset.EQUIP_OPTION_TYPE;
    /// <summary>
    /// One column past EQUIP_OPTION_GRADE, so it moves with any change to that offset.
    /// </summary>
    public const int DT_ITEM_OPTION_IDX_VALUE_1 = DataOffset.EQUIP_OPTION_GRADE + 1;
    /// <summary>
    /// Next value and buff kind read the passive columns; buff type and adjust value read the
    /// SKILL_BUFF_* columns.
    /// </summary>
    public const int DT_SKILL_INFO_IDX_NEXT_VALUE = DataOffset.SKILL_PASSIVE_VALUE;
    public const int DT_SKILL_INFO_IDX_BUFF_TYPE = DataOffset.SKILL_BUFF_TYPE;
    public const int DT_SKILL_INFO_IDX_BUFF_KIND = DataOffset.SKILL_PASSIVE_TYPE;
    public const int DT_SKILL_INFO_IDX_ADJ_VALUE = DataOffset.SKILL_BUFF_VALUE;
}
