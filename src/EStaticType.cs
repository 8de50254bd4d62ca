/// <summary>
/// Table categories used by PopupCreate.
/// </summary>
public static class EStaticType
{
    public const int STATIC_MAPINFO = DataCate.MAP;
}
