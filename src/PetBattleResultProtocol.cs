/*
 * Reports a pet-battle outcome, sending PvpWin (LOSE or WIN) and the opponent id stored by the
 * entrance exchange. It applies the reply's score change and a reward whose payload depends on
 * RewardType: 2 is an item record, 3 a pet record, 4 a gold balance, and any other value carries
 * nothing.
 */
using System;


using Lidgren.Network;

public class PetBattleResultProtocol : GameProtocol
{
	public const Int32 PROTOCOL = 131;

	public const Int32 LOSE = 0;

	public const Int32 WIN = 1;

	private Int32 _TotalScore;

	private Int32 _PlusScore;

	private Int32 _CurrentGold;

	private Int32 _RewardValue;

	private server.FuncItem _FuncItem;

	private server.PetItem _PetItem;

	public PetBattleResultProtocol() : base(PROTOCOL, true)
	{
	}

	public Int32 PvpWin
	{
		get;
		set;
	}

	public Int32 RewardType
	{
		get;
		private set;
	}

	public Int64 RewardID
	{
		get;
		private set;
	}

	public Int32 RewardCount
	{
		get;
		private set;
	}

	public Int32 ChangeScore
	{
		get;
		private set;
	}

	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(PvpWin);
		msg.Write(PetBattleManager.Instance.PetBattleUserID);
	}

	public override void Parse(NetIncomingMessage msg)
	{
		_TotalScore = msg.ReadInt32();
		_PlusScore = msg.ReadInt32();
		RewardType = msg.ReadInt32();
		Int32 rewardType = RewardType;
		// Parse and OnComplete branch on the same RewardType values. A new type must be handled in
		// both, or the stream reading and the apply step will disagree.
		if (rewardType != 2)
		{
			if (rewardType != 3)
			{
				if (rewardType == 4)
				{
					_CurrentGold = msg.ReadInt32();
				}
			}
			else
			{
				_PetItem = new server.PetItem();
				msg.ReadAllProperties(_PetItem);
			}
		}
		else
		{
			_FuncItem = new server.FuncItem();
			msg.ReadAllProperties(_FuncItem);
		}
	}

	public override void OnComplete()
	{
		PetBattleManager.Instance.ChangeScore(_TotalScore, _PlusScore);
		Int32 rewardType = RewardType;
		if (rewardType != 2)
		{
			if (rewardType != 3)
			{
				if (rewardType == 4)
				{
					// RewardCount is whatever SetApplyGold returns. RewardID is a negated code
					// from Util.GetCode, the same negative form used for item rewards below.
					RewardCount = Inventory.Instance.SetApplyGold(_CurrentGold);
					RewardID = -Util.GetCode(16, 1, 0);
				}
			}
			else
			{
				// A new pet object is filled from the record and added to the inventory. Its
				// database id becomes RewardID, with a count of 1.
				CPetInfo newPet = Inventory.Instance.GetNewPet();
				newPet.ConvertFromServer(_PetItem);
				Inventory.Instance.AddPet(newPet, true);
				RewardID = newPet.nDBID;
				RewardCount = 1;
				BroadObtainManager.Check(12, newPet);
			}
		}
		else
		{
			Inventory.Instance.AddFuncItem(_FuncItem.Code, _FuncItem.cnt);
			// Item rewards are reported as the negated item code, together with the received
			// count.
			RewardID = -_FuncItem.Code;
			RewardCount = _FuncItem.cnt;
		}
	}
}
