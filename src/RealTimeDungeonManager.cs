/*
 * Gates entry into real-time dungeon rooms, tracks who is in the waiting room, and reports the end
 * of a run. EnterWaitMenu first runs _CheckDungeonBoss; only if it passes does the enter popup
 * open. A popup result of 100 or 200 sends a create-room or enter-room request over the real-time
 * network. ChangReadyType and LeaveUser keep WaitMembers in step with server events, and after the
 * map is entered LeaveUser passes leaves to BattleChar. DungeonClear asks the game server for
 * rewards before showing results, while DungeonFail shows the result menu at once; both then send
 * an end status to the real-time server.
 */
using UnityEngine;
using System.Collections.Generic;

public class RealTimeDungeonManager
{
	/// <summary>
	/// Set only inside Instance, on first access, and never cleared in this class, so every caller
	/// shares one manager.
	/// </summary>
	private static RealTimeDungeonManager _instance = null;

	public int DungeonCode { get; set; } //던젼코드
	public bool IsOwener { get; set; } //방장여부
	/// <summary>
	/// Matched by DBID in ChangReadyType and LeaveUser, and only the first matching entry is ever
	/// touched.
	/// </summary>
	public List<CDungeonWaitUser> WaitMembers = new List<CDungeonWaitUser>(); //대기중인멤버
	public int m_nAliveFriend { get; set; }

	public const int MAX_REALTIMEINFO_SIZE = 28;

	public const int MESSAGE_TYPE_USERINFO = 0;
	public const int MESSAGE_TYPE_LEAVE = 1;
	public const int MESSAGE_TYPE_CURHP = 2;

	public const int USER_TYPE_CHAR = 0;
	public const int USER_TYPE_SUMMON = 1;
	public const int USER_TYPE_MONSTER = 2;

	private BattleChar cBattleChar;
	private CharSummon cCharSummon;

    /// <summary>
    /// Caches the BattleChar and CharSummon singletons, so both must be available the first time
    /// Instance is read.
    /// </summary>
    private RealTimeDungeonManager()
	{
		cBattleChar = BattleChar.Instance;
		cCharSummon = CharSummon.Instance;
    }

	public static RealTimeDungeonManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new RealTimeDungeonManager ();
			}

			return _instance;
		}
	}

	/// <summary>
	/// Shows its own alert popup and returns false on the first check that fails. Inventory space
	/// for 3 is checked before any cost, so a full inventory blocks entry even when the player
	/// could pay. Column 1 of the dungeon's data gives a key whose category picks the cost path,
	/// and column 2 is the amount required.
	/// </summary>
	private bool _CheckDungeonBoss(int code)
	{
		int tmKeyId = DataUtil.GetInfo(code, 1);
		int maKeyId = DataUtil.GetInfo(code, 2);
		int category = Util.GetCategory(tmKeyId);

		if (Inventory.Instance.CheckEmptyInven(3) == false)
		{
			BasePopup appendPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
			appendPopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_NOT_ENTER"));
			appendPopup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_FAIL_ITEM_INVEN"));
			return false;
		}

		if (category == 16) //보스던젼은 퓨어가 든다. 단 무과금이용권이 있는 사람은 퓨어가 안든다.
		{
			int noType = Util.GetType(code);
			int noIndex = Util.GetNo(code);
			// The free-entry flag is indexed by type * 7 plus half the number, for example type 1
			// and number 5 give 7 + 2 = 9.
			int vip = PaymentManager.m_pVipInfo.pBossDungeonFree [noType * 7 + (noIndex >> 1)];

			// Entry is refused only when there is no free flag and the required amount exceeds the
			// current pure; a non-zero flag skips the pure check entirely.
			if ((vip == 0) && (maKeyId > GameGlobal.m_pSlotInfo.prCurPure.GetValue()))
			{
				BasePopup appendPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
				appendPopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_NOT_ENTER"));
				appendPopup.SetDescription(string.Format("{0}|<color={2}>{1}</color>", Lean.LeanLocalization.GetText("DT_POPUP_NOT_ENOUGH_PURE"), Lean.LeanLocalization.GetText("UI_TEXT_958"), DefineColor.HEXCOLOR_ORANGE));
				return false;
			}
		}
		else
		{
			// For example, a requirement of 2 against a bundle of 1 opens the not-enough popup and
			// blocks entry.
			if (maKeyId > Inventory.Instance.GetBundle(ItemManager.FUNCITEM_GATEKEY))
			{
				PopupCreate.Instance.CreateNotEnoughPopup(4, ItemManager.FUNCITEM_GATEKEY);
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns without any message of its own when the check fails, because _CheckDungeonBoss has
	/// already shown a popup. The lambda captures dungeonCode so the later popup result still sends
	/// the right code. Any result other than 100 or 200 sends nothing.
	/// </summary>
	public void EnterWaitMenu(int dungeonCode)
	{
		if (!_CheckDungeonBoss(dungeonCode))
			return;

		BasePopup cPopup = PopupController.Instance.AppendPopup ("prefabs/popup/dungeon/dungeon_enter_popup");
		cPopup.AddListener ((result) =>
			{
				switch (result)
				{
					case 100: 
					{
						CreateRoomProtocol cProtocol = (CreateRoomProtocol)ProtocolFactory.Create(1003);
						cProtocol.DungeonCode = dungeonCode;	
						Singleton<RealTimeNetwork>.Instance.SendProtocol (cProtocol); 
					}
					break;
					case 200: 
					{
						EnterRoomProtocol cProtocol = (EnterRoomProtocol)ProtocolFactory.Create (1004);
						cProtocol.DungeonCode = dungeonCode;
						Singleton<RealTimeNetwork>.Instance.SendProtocol (cProtocol);
					}
					break;
				}
			});        
	}

	/// <summary>
	/// Linear scan that stops at the first match; an unknown id changes nothing.
	/// </summary>
	public void ChangReadyType(long id, int status)
	{
		for (int i = 0; i < WaitMembers.Count; i++)
		{
			if (WaitMembers [i].DBID == id)
			{
				WaitMembers [i].Status = status;
				break;
			}
		}
	}

	/// <summary>
	/// While the real-time network reports a positive MapEntrance, the leave goes to BattleChar and
	/// the waiting list stays as it is.
	/// </summary>
	public void LeaveUser(long id)
	{
		if (Singleton<RealTimeNetwork>.Instance.MapEntrance > 0)
		{
			cBattleChar.LeaveBattle (id);
		}
		else
		{
			for (int i = 0; i < WaitMembers.Count; i++)
			{
				if (WaitMembers [i].DBID == id)
				{
					// Breaking right after RemoveAt is required because the following indices
					// shift; the view is refreshed only when an entry was actually removed.
					WaitMembers.RemoveAt (i);

					Singleton<SceneController>.Instance.RefreshView ();
					break;
				}
			}
		}
	}

	/// <summary>
	/// GameContinue is cleared first. The reward reply arrives later through the listener, but the
	/// end-room status is sent right after the request without waiting for it.
	/// </summary>
	public void DungeonClear()
	{
		Singleton<SceneController>.Instance.GameContinue = false;

		ResultDungeonProtocol resultProtocol = (ResultDungeonProtocol)ProtocolFactory.Create(140);
		resultProtocol.SetListener(() =>
			{
				if (resultProtocol.Result == 0)
				{
					ChangeMenuInfo cMenu = new ChangeMenuInfo(1, "prefabs/menu/dungeon/boss/boss_dungeon_result_menu");
					// Key 0 holds 0 here and 1 in DungeonFail, which tells the result menu which
					// outcome it is showing. Keys 1 and 2 hold exp and gold, key 3 the reward
					// count and keys from 4 the IDs; with two IDs, key 3 is 2 and the IDs go to
					// keys 4 and 5.
					cMenu.PutData (0, 0);
					cMenu.PutData (1, resultProtocol.ResultExp);
					cMenu.PutData (2, resultProtocol.ResultGold);

					if (resultProtocol.ResultIDs != null)
					{
						int length = resultProtocol.ResultIDs.Count;

						cMenu.PutData (3, length);
						for (int i = 0; i < length; i++)
						{
							cMenu.PutData (4 + i, resultProtocol.ResultIDs [i]);						
						}
					}

					Singleton<SceneController>.Instance.AppendMenu(cMenu);


					//for mission
					Singleton<MissionManager>.Instance.AddMission(2, 1, true);
					ChattingManager.Instance.SendGuildHistory(10, 1);
				}
				else
				{
					// A non-zero result skips the rewards and missions and opens the loading menu
					// instead.
					Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(2, "prefabs/menu/loading/loading_menu", 4));
				}
			});
		Singleton<GameNetwork>.Instance.SendProtocol(resultProtocol);

		RoomStatusProtocol cProtocol = (RoomStatusProtocol)ProtocolFactory.Create (1005);
		cProtocol.Type = 0;		//종료
		Singleton<RealTimeNetwork>.Instance.SendProtocol (cProtocol);
	}

	/// <summary>
	/// Sends no result request, so the result menu receives only key 0 = 1 and no exp, gold or
	/// reward data.
	/// </summary>
	public void DungeonFail()
	{
		Singleton<SceneController>.Instance.GameContinue = false;

		ChangeMenuInfo cMenu = new ChangeMenuInfo(1, "prefabs/menu/dungeon/boss/boss_dungeon_result_menu");
		cMenu.PutData (0, 1);
		Singleton<SceneController>.Instance.AppendMenu(cMenu);

		RoomStatusProtocol cProtocol = (RoomStatusProtocol)ProtocolFactory.Create (1005);
		cProtocol.Type = 0;		//종료
		Singleton<RealTimeNetwork>.Instance.SendProtocol (cProtocol);
	}
}
