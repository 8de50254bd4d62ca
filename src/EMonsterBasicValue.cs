/// <summary>
/// Ability kinds of Monster.GetAbilityValue and GetBasicAbilityValue. Kind 7 maps through
/// nAbilityOffset to the HP column (DataOffset.MONSTER_HP).
/// </summary>
public enum EMonsterBasicValue
{
	EMBV_HP = 7,
}
