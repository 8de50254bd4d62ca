/// <summary>
/// Save towns (Define.TOWN_TYPE_*).
/// </summary>
public static class eTown
{
    /// <summary>
    /// Constant names differ from the Define town names; STEAM1 holds TOWN_TYPE_RANSIA, for
    /// example.
    /// </summary>
    public const int STEAM1 = Define.TOWN_TYPE_RANSIA;
    public const int STEAM2 = Define.TOWN_TYPE_ICETOWN;
    public const int PORT6 = Define.TOWN_TYPE_FIRETOWN;
    public const int MU = Define.TOWN_TYPE_FAYNIA;
}
