/// <summary>
/// Item grow table used by the enchant panel.
/// </summary>
public static class DefineDataTable
{
    public const int MATERIAL_PROCESS = DataCate.GROW;
    public const int MATERIAL_KERNEL = DataType.ITEMGROW;
    public const int MATERIAL_TYPE = 0;
    public const int MATERIAL_EXP = DataOffset.ITEMGROW_USE_UPGRADE_BASEEXP;
}
