/// <summary>
/// Seed shop and payment table columns.
/// </summary>
public static class ItemDtbl
{
    public enum column
    {
        PAYMENT = DataOffset.SEEDSHOP_PAY_INDEX,
        PRODUCT_0 = DataOffset.PAYMENT_CASHCODE,
    }
}
