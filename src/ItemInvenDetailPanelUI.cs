/*
 * Shows the detail panel for one inventory item and the action buttons that fit it. RefreshInfo
 * first hides the three sub-panels, every bottom button and both option-change buttons. It then
 * picks a sub-panel from the item's category and type and turns on only the relevant buttons.
 * Button clicks are reported as EVENT_ codes through the single listener given to SetListener,
 * which must be set before any click. The option-change buttons instead send a server request and
 * redraw once it answers.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

using Sunny;

public class ItemInvenDetailPanelUI : MonoBehaviour
{
	#region EXERNAL_VALUABLE
	/// <summary>
	/// Event codes double as indices into ObjsBottomButton, so the array must follow this order.
	/// EVENT_CLOSE lies outside that range and comes only from BtnClose.
	/// </summary>
	public const int EVENT_SWITCH = 0;
	public const int EVENT_UPGRADE = 1;
	public const int EVENT_RELEASE = 2;
	public const int EVENT_EQUIP = 3;
	public const int EVENT_SELL = 4;
	public const int EVENT_USE = 5;
	public const int EVENT_HOTKEY = 6;
	public const int EVENT_CLOSE = 1000;
	
	public const int TYPE_EQUIPMENT = 0;
	public const int TYPE_ETC = 1;
	public const int TYPE_COSTUME = 2;

	#endregion

	#region PUBLIC_MEMBER
	public EquipmentDetailInfoUI ObjEquipDatailInfo;			// Matter + 옵션
	public EtcItemDetailInfoUI ObjEtcItemDatailInfo;			// 일반 
	public CostumeDetailInfoUI ObjCostumeDatailInfo;			// 코스튬

	public Button[] ObjsBottomButton;					// 밑에 버튼
	public Button BtnClose;

	public Button BtnOpt0Change;
	public Button BtnOpt1Change;

	#endregion

	#region PRIVATE_MEMBER

	CItem _pTargetItem;

	private System.Action<int> pListener;
	#endregion

	void Awake()
	{
		if (BtnClose != null)
		{
			BtnClose.onClick.AddListener(_OnClickClose);
		}
		for (int i = 0; i < ObjsBottomButton.Length; i++)
		{
			// Each button captures its own index, which is passed on unchanged as the event code.
			var nIndex = new IntMessage(i);
			ObjsBottomButton[i].onClick.AddListener(() => _OnClickButtons(nIndex));
		}
		if (BtnOpt0Change != null)
		{
			BtnOpt0Change.onClick.AddListener(() => _OnClickOptChange(0));
		}
		if (BtnOpt1Change != null)
		{
			BtnOpt1Change.onClick.AddListener(() => _OnClickOptChange(1));
		}
	}

	
	void _OnClickButtons(IntMessage message)
	{
		pListener(message.value);
	}

	void _OnClickClose()
	{
		pListener(EVENT_CLOSE);
	}

	void _OnClickOptChange(int index)
	{
		// Without an option-change scroll this stops after _IsItemExist shows a not-enough popup.
		if (!_IsItemExist(ItemManager.FUNCITEM_OPTCHANGE_SCROLL))
		{
			return;
		}
		var subProtocol = (ChangeOptionProtocol)ProtocolFactory.Create(server.ProtocolGameServer.ITEMOPTION_CHANGE);
		subProtocol.ItemID = _pTargetItem.nDBID;
		subProtocol.Index = index;
		// When the server replies, one scroll is subtracted locally and the panel is redrawn for
		// the same item.
		subProtocol.SetListener(() => {
			Inventory.Instance.SubtractFuncItem(ItemManager.FUNCITEM_OPTCHANGE_SCROLL, 1);
			RefreshInfo(_pTargetItem);
		});
		Singleton<GameNetwork>.Instance.SendProtocol(subProtocol);
	}

	bool _IsItemExist(int code)
	{
		// Function items are looked up with the negated code.
		var item = Inventory.Instance.GetItem(-code);
		if (item == null)
		{
			PopupCreate.Instance.CreateNotEnoughPopup(4, code, Lean.LeanLocalization.GetText("UI_TEXT_960"));
			return false;
		}
		return true;
	}

	public void SetListener(System.Action<int> listener)
	{
		pListener = listener;
	}

	void _Initialize()
	{
		ObjEquipDatailInfo.gameObject.SetActive(false);
		ObjEtcItemDatailInfo.gameObject.SetActive(false);
		ObjCostumeDatailInfo.gameObject.SetActive(false);
		for (int i = 0; i < ObjsBottomButton.Length; i++)
		{
			Util.SetActiveButton(ObjsBottomButton[i].gameObject, false);
		}
		//액신 강신술 서
		if (BtnOpt0Change != null)
		{
			BtnOpt0Change.gameObject.SetActive(false);
		}
		if (BtnOpt1Change != null)
		{
			BtnOpt1Change.gameObject.SetActive(false);
		}
	}




	public void RefreshInfo(CItem item)
	{
		_Initialize();
		// A null item leaves every sub-panel and button hidden, which the sell menu relies on when
		// nothing is selected.
		if (item == null)
		{
			return;
		}
		//변경 아이템.
		_pTargetItem = item;
		//치장인지 아닌지를 판단해야 함.
		var nItemKind = _CalculateType(item.nCode);
		switch (nItemKind)
		{
			case TYPE_EQUIPMENT:
				_SetupEquipment(item);
				break;
			case TYPE_COSTUME:
				_SetupCostume(item);
				break;
			case TYPE_ETC:
				_SetupEtc(item);
				break;
			default:
				break;
		}
	}

	void _SetupEquipment(CItem item)
	{
		ObjEquipDatailInfo.gameObject.SetActive(true);
		ObjEquipDatailInfo.RefreshInfo(item, null);
		if (ItemOptionManager.Instance.GetOption0Change(item) && BtnOpt0Change != null)
		{
			BtnOpt0Change.gameObject.SetActive(true);
		}
		if (ItemOptionManager.Instance.GetOption1Change(item) && BtnOpt1Change != null)
		{
			BtnOpt1Change.gameObject.SetActive(true);
		}
		// Panels built without bottom buttons stop here, after the details and option buttons are
		// shown.
		if (ObjsBottomButton.Length == 0)
		{
			return;
		}
		// Equipped items offer switch and release, and unequipped ones offer equip and sell;
		// equipment with bottom buttons also gets upgrade.
		if (item.bIsEquip)
		{
			Util.SetActiveButton(ObjsBottomButton[EVENT_SWITCH].gameObject, true);
			Util.SetActiveButton(ObjsBottomButton[EVENT_RELEASE].gameObject, true);
		}
		else
		{
			Util.SetActiveButton(ObjsBottomButton[EVENT_EQUIP].gameObject, true);
			Util.SetActiveButton(ObjsBottomButton[EVENT_SELL].gameObject, true);
		}
		Util.SetActiveButton(ObjsBottomButton[EVENT_UPGRADE].gameObject, true);
	}

	void _SetupEtc(CItem item)    //소모품
	{
		ObjEtcItemDatailInfo.gameObject.SetActive(true);
		ObjEtcItemDatailInfo.RefreshInfo(item);
		if (ObjsBottomButton.Length == 0)
		{
			return;
		}
		// Data field 4 equal to 0 makes the item sellable. Kind 2 enables the hotkey button, and
		// any nonzero kind enables use.
		var kind = DataUtil.GetInfo(item.nCode, 0);
		var sellable = DataUtil.GetInfo(item.nCode, 4);
		Util.SetActiveButton(ObjsBottomButton[EVENT_SELL].gameObject, sellable == 0);
		Util.SetActiveButton(ObjsBottomButton[EVENT_HOTKEY].gameObject, kind == 2);
		Util.SetActiveButton(ObjsBottomButton[EVENT_USE].gameObject, kind != 0);
	}

	void _SetupCostume(CItem item)
	{
		ObjCostumeDatailInfo.gameObject.SetActive(true);
		ObjCostumeDatailInfo.RefreshInfo(item);
		if (ObjsBottomButton.Length == 0)
		{
			return;
		}
		if (item.bIsEquip)
		{
			Util.SetActiveButton(ObjsBottomButton[EVENT_SWITCH].gameObject, true);
			Util.SetActiveButton(ObjsBottomButton[EVENT_RELEASE].gameObject, true);
		}
		else
		{
			Util.SetActiveButton(ObjsBottomButton[EVENT_EQUIP].gameObject, true);
			Util.SetActiveButton(ObjsBottomButton[EVENT_SELL].gameObject, true);
		}
	}

	int _CalculateType(int code)
	{
		var nCategory = Util.GetCategory(code);
		var nItemKind = Util.GetType(code);
		// Categories 2 and 3 use the costume panel and category 4 the consumable panel. Any other
		// category counts as equipment when its type is 0 to 6; otherwise -1 is returned and no
		// panel shows.
		if (nCategory == 3 || nCategory == 2)  //코스튬과 펫
		{
			return TYPE_COSTUME;
		}
		else if (nCategory == 4)
		{
			return TYPE_ETC;
		}
		else
		{
			switch (nItemKind)
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
					return TYPE_EQUIPMENT;
				default:
					return -1;
			}
		}
	}


}
