/*
 * Reports a guild battle result with the enemy user id and reads back the new score plus one
 * reward whose layout depends on its type. OnComplete stores the score, logs a guild history entry
 * on a win and applies the reward, exposing its id and count.
 */
using System;
using Lidgren.Network;
using server;

public class GuildBattleEndProtocol : GameProtocol
{
	public const int PROTOCOL	= 187;

	public const int LOSE = 0;
	public const int WIN = 1;
	
	private int _Score, _CurrentGold, _RewardValue;
	private FuncItem _FuncItem;
	private EquipItem _EquipItem;
	
	public GuildBattleEndProtocol() : base(PROTOCOL, true)
	{
	}
	
	public int GuildBattleWin { get; set; }
	public int RewardType { get; private set; }
	public long RewardID { get; private set; }
	public int RewardCount { get; private set; }
	public int ChangeScore { get; private set; }

	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(GuildBattleWin);
		msg.Write(GuildBattleManager.Instance.EnemyUserID);
	}
	
	public override void Parse(NetIncomingMessage msg)
	{
		_Score = msg.ReadInt32();
		RewardType = msg.ReadInt32();
		// Only types 4, 2 and 1 carry a payload; for any other type nothing more is read and
		// RewardID and RewardCount stay unset.
		switch(RewardType)
		{
		case 4: // GOLD
			_CurrentGold = msg.ReadInt32();
			break;
		case 2: // FUNC
			_FuncItem = new FuncItem();
			msg.ReadAllProperties(_FuncItem);
			break;
		case 1: // EQUIP
			_EquipItem = new EquipItem();
			msg.ReadAllProperties(_EquipItem);
			break;
		}
	}

	public override void OnComplete()
	{
		GuildBattleManager.Instance.BattleScore = _Score;
		
		if (GuildBattleWin == WIN)
		{
			// A win's score change is the level of the character in battle slot 0.
			ChangeScore = BattleChar.Instance.m_pBattle[0].pCharInfo.nLevel;
			ChattingManager.Instance.SendGuildHistory(2, ChangeScore);
		}
		else
		{
			ChangeScore = 0;
		}
		
		switch (RewardType)
		{
		case 4: // GOLD
			RewardCount = Inventory.Instance.SetApplyGold(_CurrentGold);
			// Gold is reported under the negated code built from 16, 1 and 0, with the count
			// SetApplyGold returns.
			RewardID = -Util.GetCode(16, 1, 0);
			break;
		case 2: // FUNC
			Inventory.Instance.AddFuncItem(_FuncItem.Code, _FuncItem.cnt);
			RewardID = -_FuncItem.Code;
			RewardCount = _FuncItem.cnt;
			break;
		case 1: // EQUIP
			CItem ei = Inventory.Instance.GetNewItem();
			ei.ConvertFromServer(_EquipItem);
			Inventory.Instance.AddItem(ei, true);
			RewardID = ei.nDBID;
			RewardCount = 1;
			break;
		}
	}
}
