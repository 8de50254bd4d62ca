/// <summary>
/// Ability kinds (AbilityManager.ABILITY_VALUE_KIND_*).
/// </summary>
public enum eABILITY_TYPE
{
    EAbil_HP = AbilityManager.ABILITY_VALUE_KIND_HP,
    EAbil_MP = AbilityManager.ABILITY_VALUE_KIND_MP,
    /// <summary>
    /// Named for critical damage but takes the value of ABILITY_VALUE_KIND_CRI.
    /// </summary>
    EAbil_CRT_DMG = AbilityManager.ABILITY_VALUE_KIND_CRI,
}
