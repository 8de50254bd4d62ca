/// <summary>
/// Guild store table columns (DataOffset.SHOP_*).
/// </summary>
public static class GuildStoreDtbl
{
    public enum column
    {
        ITEM_CODE = DataOffset.SHOP_ITEMCODE,
        BUNDLE = DataOffset.SHOP_BUNDLE,
        COST = DataOffset.SHOP_COST,
    }
}
