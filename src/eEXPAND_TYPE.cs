/// <summary>
/// Expand request kinds.
/// </summary>
public enum eEXPAND_TYPE
{
    EXPAND_ITEM = 1,
    EXPAND_PET = 2,
    EXPAND_BLESSING = 3,
}
