/// <summary>
/// Item categories (DataCate).
/// </summary>
public enum ITEM_CATEGORY
{
    FUNCTION = DataCate.FUNC,
    AVATAR = DataCate.AVATAR,
    WING = DataCate.WING,
    PET_FOOD = DataCate.PETFOOD,
}
