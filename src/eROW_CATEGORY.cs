/// <summary>
/// Types within eROW_TYPE_TABLE.ROW_GOODS (DataType.COST_*): ITEM is the seed row and CASH the
/// emerald row, as the post and pure engine replies use them.
/// </summary>
public enum eROW_CATEGORY
{
    CASH = DataType.COST_EMERALD,
    GOLD = DataType.COST_GOLD,
    ITEM = DataType.COST_SEED,
}
