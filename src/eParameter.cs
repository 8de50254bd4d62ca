/// <summary>
/// Table type used with eListFile.
/// </summary>
public static class eParameter
{
    public const int CODE = 0;
}
