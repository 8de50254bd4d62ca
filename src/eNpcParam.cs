/// <summary>
/// NPC type within DataCate.UNIT and the NPC table column of its kind.
/// </summary>
public static class eNpcParam
{
    public const int KIND = DataType.UNIT_NPC;
    public const int SHOP_KIND = DataOffset.NPC_TYPE;
}
