/*
 * Claims one mailbox post by ID and applies the single reward it held. Parse reads a reward type
 * and then only the payload that type uses: one integer for a currency, a record for an item, pet
 * or pet food, or two integers for blessing. OnComplete credits the reward and then tells the
 * player. For currency, function items and pet food it shows a short toast when State is 0 and the
 * obtain popup otherwise. Equipment and pets always go through the broadcast check and the popup,
 * and blessing always shows a numbered toast.
 */
using UnityEngine;
using server;
using Lidgren.Network;

/// <summary>
/// 보관함받기
/// </summary>
public class ReceivePostProtocol : GameProtocol
{
	public const int PROTOCOL = 145;

    /// <summary>
    /// State is only compared with 0 in OnComplete to choose between toast and popup, and it is not
    /// sent to the server.
    /// </summary>
    public long State { get; set; }
    public long PostID { get; set; }

    private int _RewardType;
    private int _RewardValue;
    private FuncItem _FuncItem;
    private EquipItem _EquipItem;
    private PetItem _PetItem;
    private PetFood _PetFood;

    /// <summary>
    /// A blessing reward carries both the amount added, which is used for the toast, and the
    /// resulting total, which is passed to BlessingManager.
    /// </summary>
    private int _AddBlessing;
    private int _CurrentBlessing;

    public ReceivePostProtocol()
		: base(PROTOCOL, true)
	{ 
	}
	public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(PostID);
	}
    public override void Parse(NetIncomingMessage msg)
    {
        _RewardType = msg.ReadInt32();
        // A reward type not listed reads nothing more, and OnComplete then matches no case and
        // does nothing.
        switch(_RewardType)
        {
            case server.DefineServer.REWARD_TYPE_GOLD:
            case server.DefineServer.REWARD_TYPE_SEED:
            case server.DefineServer.REWARD_TYPE_EMERALD:
                _RewardValue = msg.ReadInt32();
                break;
            case server.DefineServer.REWARD_TYPE_FUNC:
                _FuncItem = new FuncItem();
                msg.ReadAllProperties(_FuncItem);
                break;
            case server.DefineServer.REWARD_TYPE_EQUIP:
                _EquipItem = new EquipItem();
                msg.ReadAllProperties(_EquipItem);
                break;
            case server.DefineServer.REWARD_TYPE_PET:
                _PetItem = new PetItem();
                msg.ReadAllProperties(_PetItem);
                break;
            case server.DefineServer.REWARD_TYPE_PETFOOD:
                _PetFood = new PetFood();
                msg.ReadAllProperties(_PetFood);
                break;
            case server.DefineServer.REWARD_TYPE_BLESSING:
                _AddBlessing = msg.ReadInt32();
                _CurrentBlessing = msg.ReadInt32();
                break;
        }
    }

    /// <summary>
    /// Builds the toast line for a reward. When the code's category is the goods row, the count is
    /// put before the name, so a count of 500 gives "500 " followed by the name. For any other
    /// category only the name is used. The result is then placed into the localized FM_OBTAIN_ITEM
    /// format along with the red color constant.
    /// </summary>
    private void _SetObtainToast(int RewardCode, int RewardCount)
    {
        string strMsg = string.Empty;
        int nCategory = Util.GetCategory(RewardCode);
        switch(nCategory)
        {
            case (int)eROW_TYPE_TABLE.ROW_GOODS:
                strMsg = string.Format("{0} {1}", RewardCount, DataUtil.GetText(RewardCode, 0, true));
                break;
            default:
                strMsg = DataUtil.GetText(RewardCode, 0, true);
                break;
        }

        strMsg = string.Format(Lean.LeanLocalization.GetText("FM_OBTAIN_ITEM", true), strMsg, DefineColor.HEXCOLOR_RED);

        Singleton<ToastManager>.Instance.ShowMessage(strMsg);
    }

    public override void OnComplete()
    {
        switch(_RewardType)
        {
            case server.DefineServer.REWARD_TYPE_GOLD:
                {
                    // The count shown is what SetApplyGold returns rather than _RewardValue
                    // itself.
                    int nTotal = Inventory.Instance.SetApplyGold(_RewardValue);
                    // Gold passes its category as the literal 1, where seed and emerald below pass
                    // enum values.
                    int nRewardCode = Util.GetCode((int)eROW_TYPE_TABLE.ROW_GOODS, 1, 0);
                    if( State == 0 ) _SetObtainToast(nRewardCode, nTotal);
                    else
                    {
                        var ePopup = (ObtainPopup)PopupController.Instance.AppendPopup("prefabs/popup/info/obtain_popup");
                        ePopup.PutItem(nRewardCode, nTotal);
                    }
                }
                break;
            case server.DefineServer.REWARD_TYPE_SEED:
                {
                    int nTotal = Inventory.Instance.SetApplySeed(_RewardValue);
                    int nRewardCode = Util.GetCode((int)eROW_TYPE_TABLE.ROW_GOODS, (int)eROW_CATEGORY.ITEM, 0);
                    if( State == 0 ) _SetObtainToast(nRewardCode, nTotal);
                    else
                    {
                        var ePopup = (ObtainPopup)PopupController.Instance.AppendPopup("prefabs/popup/info/obtain_popup");
                        ePopup.PutItem(nRewardCode, nTotal);
                    }
                }
                break;
            case server.DefineServer.REWARD_TYPE_EMERALD:
                {
                    // Emerald follows the same toast-or-popup pattern as gold and seed, but uses
                    // SetApplyEmerald and the CASH goods code.
                    int nTotal = Inventory.Instance.SetApplyEmerald(_RewardValue);
                    int nRewardCode = Util.GetCode((int)eROW_TYPE_TABLE.ROW_GOODS, (int)eROW_CATEGORY.CASH, 0);
                    if( State == 0 ) _SetObtainToast(nRewardCode, nTotal);
                    else
                    {
                        var ePopup = (ObtainPopup)PopupController.Instance.AppendPopup("prefabs/popup/info/obtain_popup");
                        ePopup.PutItem(nRewardCode, nTotal);
                    }
                }
                break;
            case server.DefineServer.REWARD_TYPE_FUNC:
                // The function item is added before the notice, and the notice shows the received
                // count, not an inventory total.
                Inventory.Instance.AddFuncItem(_FuncItem.Code, _FuncItem.cnt);
                if(State == 0) _SetObtainToast(_FuncItem.Code, _FuncItem.cnt);
                else
                {
                    var ePopup = (ObtainPopup)PopupController.Instance.AppendPopup("prefabs/popup/info/obtain_popup");
                    ePopup.PutItem(_FuncItem.Code, _FuncItem.cnt);
                }
                break;
            case server.DefineServer.REWARD_TYPE_EQUIP:
                {
                    CItem item = Inventory.Instance.GetNewItem();
                    item.ConvertFromServer(_EquipItem);
                    Inventory.Instance.AddItem(item, true);

                    // Equipment and pets ignore State: they always run the broadcast check and
                    // open the popup keyed by the database ID read from the converted object.
                    BroadObtainManager.Check(BroadObtainManager.TYPE_POST, item);
                    var ePopup = (ObtainPopup)PopupController.Instance.AppendPopup("prefabs/popup/info/obtain_popup");
                    ePopup.PutItem(item.nDBID);
                }
                break;
            case server.DefineServer.REWARD_TYPE_PET:
                {
                    CPetInfo petInfo = Inventory.Instance.GetNewPet();
                    petInfo.ConvertFromServer(_PetItem);
                    Inventory.Instance.AddPet(petInfo, true);

                    BroadObtainManager.Check(BroadObtainManager.TYPE_POST, petInfo);
                    var ePopup = (ObtainPopup)PopupController.Instance.AppendPopup("prefabs/popup/info/obtain_popup");
                    ePopup.PutPet(petInfo.nDBID);
                }
                break;
            case server.DefineServer.REWARD_TYPE_PETFOOD:
                // Pet food goes through AddFood and then makes the same toast-or-popup choice as
                // function items.
                Inventory.Instance.AddFood(_PetFood.Code, _PetFood.cnt);
                if(State == 0) _SetObtainToast(_PetFood.Code, _PetFood.cnt);
                else
                {
                    var ePopup = (ObtainPopup)PopupController.Instance.AppendPopup("prefabs/popup/info/obtain_popup");
                    ePopup.PutItem(_PetFood.Code, _PetFood.cnt);
                }
                break;
            case server.DefineServer.REWARD_TYPE_BLESSING:
                // Blessing sets the total from the reply and shows toast 85 with the added amount,
                // whatever the State.
                BlessingManager.Instance.ApplyBlessing(_CurrentBlessing);
                Singleton<ToastManager>.Instance.ShowMessage(85, _AddBlessing);
                break;
        }
	}
}
