/*
 * Requests an inventory, pet-slot or blessing expansion and applies the server's answer locally.
 * The request sends the expand type and table index, and the reply is one int, a currency balance.
 * OnComplete looks up the expansion size in the data tables, then adds it to the matching limit or
 * grants that many blessings.
 */
using Lidgren.Network;
using server;

// 인벤토리 확장 & 블레싱 구매
public class ExpandProtocol : GameProtocol
{
	public const int PROTOCOL = 132;

    public const int TYPE_ITEM      = 1;
    public const int TYPE_PET       = 2;
    public const int TYPE_BLESSING  = 3;

	#region Private Parameter
	private int _CurrentValue;
	#endregion // Private Parameter

	public ExpandProtocol() : base(PROTOCOL) { }

	#region Property
	public int ExpandType { get; set; }     //ItemCount, PetCount, BlessingBuyCount
    public int ExpandIndex { get; set; }
    #endregion // Property

    #region Public Method
    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(ExpandType);
        msg.Write(ExpandIndex);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        // For item and pet expansions this value is applied as the seed balance; for blessings it
        // is applied as the emerald balance.
        _CurrentValue = msg.ReadInt32();
    }

	public override void OnComplete()
	{
		Inventory inven = Inventory.Instance;
		int itemCode;
		// Blessings build their item code with their own data type, while item and pet expansions
		// share EXPAND_INVEN, so both read the same amount for a given index. Any other type
		// computes the amount but applies nothing.
		if (ExpandType == (int)eEXPAND_TYPE.EXPAND_BLESSING)
		{
			itemCode = Util.GetCode((int)eHANDLE_CATEGORY.ETC, DataType.EXPAND_BLESSING , ExpandIndex);
		}
		else
		{
			itemCode = Util.GetCode((int)eHANDLE_CATEGORY.ETC, DataType.EXPAND_INVEN, ExpandIndex);
		}
		int expandVal = DataUtil.GetInfo(itemCode, DataOffset.EXPAND_INVEN_COUNT);
		if (ExpandType == (int)eEXPAND_TYPE.EXPAND_ITEM)
		{
			//인벤토리 아이템 용량 확장
			inven.SetApplySeed(_CurrentValue);
			inven.LimitItem += expandVal;
			Singleton<ToastManager>.Instance.ShowMessage(0, inven.LimitItem);

			NotificationManager.ChangeStatus(1, false);
		}
		else if(ExpandType == (int)eEXPAND_TYPE.EXPAND_PET)
		{
			//인벤토리 펫 용량 확장
			inven.SetApplySeed(_CurrentValue);
			inven.LimitPet += expandVal;
			Singleton<ToastManager>.Instance.ShowMessage(0, inven.LimitPet);

			NotificationManager.ChangeStatus(2, false);
		}
		else if (ExpandType == (int)eEXPAND_TYPE.EXPAND_BLESSING)
		{
			//에메랄드
			inven.SetApplyEmerald(_CurrentValue);

			//축복
			BlessingManager.Instance.GiveBlessing(expandVal);
			// The ExpandIndex entry of pBuyBlessing drops by one on each completed purchase.
			BlessingManager.m_pBlessingInfo.pBuyBlessing[ExpandIndex]--;

			Singleton<ToastManager>.Instance.ShowMessage(85, expandVal);
		}
    }
	#endregion // Public Method
}
