/// <summary>
/// Seed shop advertising kinds (DataOffset.SEEDSHOP_AD_KIND, CSeedShopItemInfo.nCashAD). 0 means the
/// item is sold normally.
/// </summary>
public class Constant_DB_Item
{
	public enum SELL_AD
	{
		EVENT = 1,
		CINEMA = 2,
	}
}
