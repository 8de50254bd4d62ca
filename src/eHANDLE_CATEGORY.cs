/// <summary>
/// Item categories (DataCate).
/// </summary>
public enum eHANDLE_CATEGORY
{
    WEAPON = DataCate.EQUIP,
    ETC = DataCate.EXPAND_INVEN,
}
