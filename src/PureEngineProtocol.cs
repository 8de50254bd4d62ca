/*
 * Uses either the refining action or a battery, as chosen by Type, and applies the single reward
 * that comes back. Parse reads the reward type first, then either one integer for gold, seed or
 * emerald, or a full record for a function or equipment item. OnComplete credits the reward, shows
 * it in the obtain popup, and then deducts the cost: 250 through PureManager for TYPE_PURE, or one
 * battery for any other Type.
 */
using UnityEngine;
using Lidgren.Network;
using server;

/// <summary>
/// 순수 정제, 배터리 사용
/// </summary>
public class PureEngineProtocol : GameProtocol
{
	public const int PROTOCOL = 133;
    public const int TYPE_PURE = 0;
    public const int TYPE_BATTERY = 1;

    public int Type { get; set; }

    /// <summary>
    /// Holds the single integer sent for gold, seed or emerald rewards, and only one of this field
    /// and the two item fields is filled per reply.
    /// </summary>
    private int _CurrentValue;
    private int _RewardType;
    private FuncItem _FuncItem;
    private EquipItem _EquipItem;

    public PureEngineProtocol()
		: base(PROTOCOL, true)
	{ 
	}
	public override void Convert(NetOutgoingMessage msg)
    {
		msg.Write(Type);
	}
	public override void Parse(NetIncomingMessage msg)
    {
        // When the reward type is not listed, nothing more is read and every reward field keeps
        // its previous value.
        _RewardType = msg.ReadInt32();
        switch(_RewardType)
        {
            case server.DefineServer.REWARD_TYPE_GOLD:
            case server.DefineServer.REWARD_TYPE_SEED:
            case server.DefineServer.REWARD_TYPE_EMERALD:
                _CurrentValue = msg.ReadInt32();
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
        Inventory inventory = Inventory.Instance;

        // For gold and seed the popup count is whatever SetApplyGold or SetApplySeed returns, not
        // the raw value that was read.
        switch(_RewardType)
        {
            case server.DefineServer.REWARD_TYPE_GOLD:
                {
                    ((ObtainPopup)PopupController.Instance.AppendPopup("prefabs/popup/info/obtain_popup")).PutItem(Util.GetCode((int)eROW_TYPE_TABLE.ROW_GOODS, (int)eROW_CATEGORY.GOLD, 0), inventory.SetApplyGold(_CurrentValue));
                }
                break;
            case server.DefineServer.REWARD_TYPE_SEED:
                ((ObtainPopup)PopupController.Instance.AppendPopup("prefabs/popup/info/obtain_popup")).PutItem(Util.GetCode((int)eROW_TYPE_TABLE.ROW_GOODS, (int)eROW_CATEGORY.ITEM, 0), inventory.SetApplySeed(_CurrentValue));
                break;
            case server.DefineServer.REWARD_TYPE_FUNC:
                {
                    inventory.AddFuncItem(_FuncItem.Code, _FuncItem.cnt);
                    ((ObtainPopup)PopupController.Instance.AppendPopup("prefabs/popup/info/obtain_popup")).PutItem(_FuncItem.Code, _FuncItem.cnt);
                }
                break;
            case server.DefineServer.REWARD_TYPE_EQUIP:
                {
                    CItem item = inventory.GetNewItem();
                    item.ConvertFromServer(_EquipItem);
                    // The popup takes the code and bundle value from the converted item, so
                    // ConvertFromServer has to run before PutItem.
                    inventory.AddItem(item, true);
                    ((ObtainPopup)PopupController.Instance.AppendPopup("prefabs/popup/info/obtain_popup")).PutItem(item.nCode, item.prBundle.GetValue());
                }
                break;
        }

        // The cost is deducted after the reward whatever reward type came back, and any Type other
        // than TYPE_PURE takes the battery path.
        if (Type == TYPE_PURE)
        {
            PureManager.Instance.Use_Pure(250);
        }
        else
        {
            inventory.SubtractFuncItem(ItemManager.FUNCITEM_BATTERY, 1); 
        }

        Singleton<MissionManager>.Instance.AddMission(MissionManager.TYPE_USE_PURE_ENGINE, 1, true);
	}
}
