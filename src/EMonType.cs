/// <summary>
/// Monster types checked by MathCalcu.
/// </summary>
public enum EMonType
{
    EMT_TOWER = 1,
    EMT_GATE = 2,
    EMT_GUARDIAN = 3,
    EMT_MOINT = 4,
}
