/// <summary>
/// Map table category and type.
/// </summary>
public static class eCODE
{
    public const int MAP = DataCate.MAP;
    public const int MAP_FIELD = DataType.MAP;
}
