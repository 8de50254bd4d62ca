/// <summary>
/// Categories of the object codes in a map file: monsters and NPCs are units (DataCate.UNIT with
/// their DataType.UNIT_* type), the rest are map objects (DataCate.OBJECT).
/// </summary>
public static class ObjectCategory
{
    public const int GROUP = DataCate.UNIT;
    public const int OBJECT = DataCate.OBJECT;
    public const int MONSTER = DataType.UNIT_MONSTER;
    public const int NPC = DataType.UNIT_NPC;
}
