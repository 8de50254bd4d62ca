/// <summary>
/// Table categories of the helpers.
/// </summary>
public static class ScriptableUtil
{
    public enum TYPE
    {
        GUILD_STORE = DataCate.SHOP,
        PET_TABLE = DataCate.UNIT,
    }
}
