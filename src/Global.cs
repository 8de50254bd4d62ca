/// <summary>
/// Item table category and function kinds read by DataUtil; the function kinds are ItemManager.FUNCTION_TYPE_*.
/// </summary>
public static class Global
{
    public enum CATEGORY
    {
        ITEM = DataCate.FUNC,
        PC_TEXT = 60,
    }
    public enum ITEM_TYPE
    {
        CONSUME = DataType.FUNC_USE,
    }
    public enum ITEM_FUNC
    {
        JOB_CHANGE = ItemManager.FUNCTION_TYPE_CLASSCHANGE,
        SPECIAL_ELIXIR = ItemManager.FUNCTION_TYPE_ELIXIR,
        BATTERY = ItemManager.FUNCTION_TYPE_BATTERY,
        GATE_KEY = ItemManager.FUNCTION_TYPE_GATEKEY,
        INFINITE_SCROLL = ItemManager.FUNCTION_TYPE_MOVESCROLL,
        ENTRANCE_TICKET = ItemManager.FUNCTION_TYPE_ENTRANCE,
        ADVANCE_MATERIAL = ItemManager.FUNCTION_TYPE_ITEM_ADVANCE,
        SKILL_ENCHANT = ItemManager.FUNCTION_TYPE_SKILLENCHANT,
        EVENT_GHOST = ItemManager.FUNCTION_TYPE_EVENTITEM,
        OPT_CHANGE_ITEM = ItemManager.FUNCTION_TYPE_CHANGESCROLL,
        SMELT_ITEM = ItemManager.FUNCTION_TYPE_SMELT,
        BAG_ITEM = ItemManager.FUNCTION_TYPE_SLOTEXPAND,
    }
}
