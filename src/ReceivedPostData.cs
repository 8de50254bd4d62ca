/// <summary>
/// Immutable entry received by post: a kind (currency, item or pet), an ID and a value. The
/// CURRENCY constants name the currency kinds used under TYPE_CURRENCY.
/// </summary>
public struct ReceivedPostData
{
	public const int TYPE_CURRENCY			= 0;		// 재화
	public const int TYPE_ITEM				= 1;		// 아이템
	public const int TYPE_PET				= 2;
	
	public const int CURRENCY_GOLD			= 0;
	public const int CURRENCY_SEED			= 1;
	public const int CURRENCY_EMERALD		= 2;
	public const int CURRENCY_GUILDMEDAL	= 3;
	
	public ReceivedPostData( int type, long id, int value ) 
	{
		Type = type;
		ID = id; 
		Value = value;
	}
	
	public int Type { get; private set; }
	public long ID { get; private set; }
	public int Value { get; private set; }
}
