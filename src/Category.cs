/// <summary>
/// Table categories (DataCate).
/// </summary>
public enum Category
{
    CATEGORY_ITEM = DataCate.FUNC,
    CATEGORY_MAP = DataCate.MAP,
    CATEGORY_SKILL = DataCate.SKILL,
}
