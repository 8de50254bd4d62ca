/// <summary>
/// Category of the goods rows used to build reward codes.
/// </summary>
public enum eROW_TYPE_TABLE
{
    ROW_GOODS = DataCate.COST,
}
