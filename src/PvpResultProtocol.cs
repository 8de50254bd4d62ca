/*
 * Reports a PvP win or loss and applies the score change and the single reward that comes back.
 * Parse reads the new total and the added score, then a reward type that decides whether a gold
 * value or an item record follows. OnComplete updates the score and publishes the reward through
 * the public RewardType, RewardID and RewardCount properties.
 */
using UnityEngine;
using server;
using Lidgren.Network;

public class PvpResultProtocol : GameProtocol
{
	public const int PROTOCOL = 127;

    public const int LOSE = 0;
    public const int WIN = 1;
    public int PvpWin { get; set; }
    public int RewardType { get; private set; }
    public long RewardID { get; private set; }
    public int RewardCount { get; private set; }

    private int _TotalScore;
    private int _PlusScore;
    private int _CurrentGold;
    private int _RewardValue;
    private FuncItem _FuncItem;
    private EquipItem _EquipItem;

    public PvpResultProtocol()
		: base(PROTOCOL, true)
	{ 
	}
	public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(this.PvpWin);
	}
	public override void Parse(NetIncomingMessage msg)
    {
        _TotalScore = msg.ReadInt32();
        _PlusScore = msg.ReadInt32();
        RewardType = msg.ReadInt32();
        // For any other reward type nothing more is read, and RewardID and RewardCount keep their
        // current values.
        switch(RewardType)
        {
            case server.DefineServer.REWARD_TYPE_GOLD:
                _CurrentGold = msg.ReadInt32();
                break;
            case server.DefineServer.REWARD_TYPE_FUNC:
                _FuncItem = new FuncItem();
                msg.ReadAllProperties(_FuncItem);
                break;
            case server.DefineServer.REWARD_TYPE_EQUIP:
                _EquipItem = new EquipItem();
                msg.ReadAllProperties(_EquipItem);
                break;
        }
    }
	public override void OnComplete()
    {
        PvpManager.Instance.ChangeScore(_TotalScore, _PlusScore);

        switch(RewardType)
        {
            case server.DefineServer.REWARD_TYPE_GOLD:
                // For gold, RewardCount is the value returned by SetApplyGold, not the raw value
                // that was read.
                RewardCount = Inventory.Instance.SetApplyGold(_CurrentGold);
                // RewardID holds a negated code for gold and function rewards, and the item's
                // database ID for equipment.
                RewardID = -Util.GetCode((int)eROW_TYPE_TABLE.ROW_GOODS, (int)eROW_CATEGORY.GOLD, 0);
                break;
            case server.DefineServer.REWARD_TYPE_FUNC:
                Inventory.Instance.AddFuncItem(_FuncItem.Code, _FuncItem.cnt);
                RewardID = -_FuncItem.Code;
                RewardCount = _FuncItem.cnt;
                break;
            case server.DefineServer.REWARD_TYPE_EQUIP:
                {
                    CItem item = Inventory.Instance.GetNewItem();
                    item.ConvertFromServer(_EquipItem);
                    Inventory.Instance.AddItem(item, true);
                    RewardID = item.nDBID;
                    RewardCount = 1;
                }
                break;
        }

        // The win mission counts only when PvpWin equals WIN, while the reward is applied either
        // way.
        if(PvpWin == WIN)
            Singleton<MissionManager>.Instance.AddMission(MissionManager.TYPE_WIN_PVP, 1, true);
    }
}
