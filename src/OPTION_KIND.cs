/// <summary>
/// Index into CItem.nAddOpt. Slots 0 and 1 hold the server options Opt1 and Opt2; slot 2 holds the
/// special option.
/// </summary>
public enum OPTION_KIND
{
	SPECIAL = 2,
}
