/// <summary>
/// Player resource types of the fixed UI texts.
/// </summary>
public enum PCContents_Header
{
    SPOINT = 0,
    GOLD = 1,
    ACCELA = 2,
}
