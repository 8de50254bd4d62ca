/// <summary>
/// Table categories used by the pet dungeon and class change menus.
/// </summary>
public enum KIND
{
    PET_ISLAND = DataCate.PET_ISLAND,
    BUNDLE = DataCate.PETFOOD,
    KIND_CLASS = DataCate.UNIT,
    FACE = DataCate.HALFBODY,
}
