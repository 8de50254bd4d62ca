/// <summary>
/// Slot difficulty (CSlotInfo.prDifficulty). 0 is the basic mode; above 0 is hell mode.
/// </summary>
public enum eDIFFICULTY
{
	EDifficulty_Easy = 0,
}
