/*
 * Entry menu for time dungeons, where each button maps to an event dungeon. A click checks the
 * character's level, then either a free VIP entry or enough map bundles, and asks for
 * confirmation. Confirming sends protocol 139 with the dungeon code, and a zero result enters the
 * dungeon and adds mission progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeDungeonMenu : BaseMenu
{
	public const string PATH = "prefabs/menu/dungeon/time_dungeon_menu";

	public const int EVENT_DUNGEON_EXP_LOW = 0;
	public const int EVENT_DUNGEON_EXP_HIGH = 1;
	public const int EVENT_DUNGEON_GOLD = 2;

	public Button[] Buttons;
	public Text[] Texts;

	public TimeDungeonMenu() : base(TimeDungeonMenu.PATH)
	{
	}

	protected override void Awake()
	{
		// Buttons and Texts are paired by index, and each label shows the free entry count from
		// that same index.
		for(int i = 0; i < Buttons.Length; ++i)
		{
			// A new IntMessage per button gives each delegate its own index.
			IntMessage message = new IntMessage(i);
			Buttons[i].onClick.AddListener( delegate{_OnClickDungeon(message); } );
			Texts[i].text = string.Format(Lean.LeanLocalization.GetText("FM_ENTER_FREE"), PaymentManager.m_pVipInfo.pTimeDungeonFree[i]);

		}

		base.Awake();
	}

	private void _OnClickDungeon(IntMessage message)
	{
		switch(message.value)
		{
		case EVENT_DUNGEON_EXP_LOW:
		case EVENT_DUNGEON_EXP_HIGH:
			// Both experience dungeons are type 0 with their own index; the gold dungeon is type 1
			// index 0.
			_OnClickDungeon(0, message.value, message.value);
			break;
		case EVENT_DUNGEON_GOLD:
			_OnClickDungeon(1, 0, message.value);
			break;
		}
	}

	private void _OnClickDungeon(int type, int index, int no)
	{
		// Get Data
		int dungeonCode = Util.GetCode(72, type, index);
		int monCode = DataUtil.GetInfo(dungeonCode, 0);
		string monName = DataUtil.GetText(monCode);
		int mapCode = DataUtil.GetInfo(dungeonCode, 1);
		int needBundle = DataUtil.GetInfo(dungeonCode, 2);
		int ownBundle = Inventory.Instance.GetBundle(mapCode);
		int requireLevel = DataUtil.GetInfo(dungeonCode, 4);
		// Free counts are laid out two per type, so gold (type 1, index 0) reads slot 2, matching
		// the label set in Awake.
		int vipCount = PaymentManager.m_pVipInfo.pTimeDungeonFree[(type << 1) + index];

		if(requireLevel > GameGlobal.m_pSlotInfo.prLevel.GetValue())
		{
			BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
			popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_NOT_ENTER"));
			popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_FAIL_LEVEL"));
			return;
		}

		// A free entry skips the bundle check; without one, owning fewer bundles than needed opens
		// the not-enough popup.
		if(vipCount <= 0 && ownBundle < needBundle)
		{
			PopupCreate.Instance.CreateNotEnoughPopup(4, mapCode, Lean.LeanLocalization.GetText("UI_TEXT_953"));
			return;
		}

		// 입장 컨펌 오픈
		ConfirmPopup popup1 = (ConfirmPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
		popup1.SetTitle(string.Format(Lean.LeanLocalization.GetText("FM_ENTRANCE"), monName));

		if(vipCount > 0)
			popup1.SetDescription(string.Format(Lean.LeanLocalization.GetText("FM_LOBBY_MAP"), monName, DefineColor.HEXCOLOR_GREEN));
		else
		{
			string itemName = DataUtil.GetText(mapCode);
			popup1.SetDescription(string.Format(Lean.LeanLocalization.GetText("FM_QUICK_MOVEMAP"), monName, itemName, 1, DefineColor.HEXCOLOR_GREEN, DefineColor.HEXCOLOR_RED));
		}

		popup1.AddListener(delegate(int result)
		{
			// 확인 요청
			if (result == 0)
			{
				// 프로토콜 전송
				EnterDungeonProtocol protocol = (EnterDungeonProtocol)ProtocolFactory.Create(139);
				protocol.DungeonCode = dungeonCode;
				protocol.SetListener( delegate
					{
						if(protocol.Result == 0)
						{
							// 던전 입장
							DungeonManager.Instance.DoEntrance(protocol.DungeonCode);
							Singleton<MissionManager>.Instance.AddMission(8, 1);
						}
					});
				Singleton<GameNetwork>.Instance.SendProtocol(protocol);
			}
		});
	}
}
