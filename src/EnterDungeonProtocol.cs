/*
 * Sends a dungeon code and reads back a use code and a count. A zero use code stores the count as
 * the free-entry allowance for that dungeon; otherwise the count updates whatever the use code
 * names.
 */
using System;
using Lidgren.Network;

public class EnterDungeonProtocol : GameProtocol
{
	public const int PROTOCOL	= 139;
	
	private int _UseCode, _Count;
	
	public EnterDungeonProtocol() : base(PROTOCOL, true)
	{
	}
	
	public int DungeonCode {
		get;set;
	}
	
	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(DungeonCode);
	}
	
	public override void Parse(NetIncomingMessage msg)
	{
		_UseCode = msg.ReadInt32();
		_Count = msg.ReadInt32();
	}
	
	public override void OnComplete()
	{
		// Zero means nothing was consumed, so the count goes into the free-entry table picked by
		// the dungeon category.
		if (_UseCode == 0)
		{
			int category = Util.GetCategory(DungeonCode);
			int type = Util.GetType(DungeonCode);
			int no = Util.GetNo(DungeonCode);
			switch(category)
			{
			case 70:
				// Each type owns seven slots and two numbers share a slot, e.g. type 1, no 5 gives
				// index 1*7 + (5>>1) = 9.
				PaymentManager.m_pVipInfo.pBossDungeonFree[type * 7 + (no >> 1)] = _Count;
				break;
			case 72:
				PaymentManager.m_pVipInfo.pTimeDungeonFree[type * 2 + no] = _Count;
				break;
			case 71:
				PaymentManager.m_pVipInfo.pPetIslandFree[no] = _Count;
				break;
			}
			return;
		}
		
		int category2 = Util.GetCategory(_UseCode);
		if (category2 == 16)		// PURE
		{
			PureManager.Instance.SetApplyPure(_Count);
		}
		else if (_Count == 0)
		{
			// The inventory key is the negated use code, and a count of zero removes that item
			// entirely.
			Inventory.Instance.RemoveItem(-_UseCode);
		}
		else
		{
			CItem item = Inventory.Instance.GetItem(-_UseCode);
			if (item != null)
			{
				item.prBundle.SetValue (_Count);
			}
		}
	}
}
