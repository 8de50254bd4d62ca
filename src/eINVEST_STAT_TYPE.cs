/// <summary>
/// Number of investable stats (STR, DEX, INT, VIT, LUK), the length of CSlotInfo.prInvestStat.
/// </summary>
public enum eINVEST_STAT_TYPE
{
	EInvest_Max = 5,
}
