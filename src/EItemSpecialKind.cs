/// <summary>
/// Weapon special option kinds read through Get_WeaponSpecial. Mana soul takes the kind between the
/// water (49), vs-type (50) and blood sucking (52) kinds used in MathCalcu and BuffManager.
/// </summary>
public enum EItemSpecialKind
{
	EISK_MANASOUL = 51,
}
