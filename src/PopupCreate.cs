/*
 * Builds recurring game popups, such as map moves, missing currency and leaving combat, and reacts
 * to their results by calling into map, movement, shop and battle managers. A lazily created
 * singleton caches the hero, map, auto-move and map-move manager instances when it is first
 * accessed. Each Create method opens a popup through PopupController, fills in its localized title
 * and description, and attaches a listener that runs when the popup closes. Several methods set
 * the global display pause while their popup is open and clear it in that listener.
 */
using UnityEngine;

public class PopupCreate
{
	/// <summary>
	/// Values accepted as nType by CreateNotEnoughPopup; each one selects the title, text and shop
	/// tab used.
	/// </summary>
	public const int NOTENOUGH_TYPE_GOLD = 0;
	public const int NOTENOUGH_TYPE_SEED = 1;
	public const int NOTENOUGH_TYPE_EMERALD = 2;
	public const int NOTENOUGH_TYPE_MEDAL = 3;
	public const int NOTENOUGH_TYPE_ITEM = 4;

	private Hero cHero;
	private Map cMap;
	private AutoMove cAutoMove;
	private MapMoveManager cMapMoveManager;

	public void Initialize()
	{
		cHero = Hero.Instance;
		cMap = Map.Instance;
		cAutoMove = AutoMove.Instance;
		cMapMoveManager = MapMoveManager.Instance;
	}

	private static PopupCreate _instance = null;
	public static PopupCreate Instance
	{
		get
		{
			if(_instance == null)		{	_instance = new PopupCreate();	}
			return _instance;
		}
	}

	private PopupCreate()
	{
		Initialize();
	}

	/// <summary>
	/// 포탈 이동 팝업 생성
	/// </summary>
	public void CreateWarpPopup()
	{
		int nMapType = DataUtil.GetInfo(EStaticType.STATIC_MAPINFO, 0, cMap.m_nCurMap, 2);

		// No warp popup is offered at all on map types 6, 8, 14, 15 and 16.
		if(nMapType == 6 || nMapType == 8
		|| nMapType == 14 || nMapType == 15
		|| nMapType == 16)
		{
			return;
		}

        //! 마을로 이동이 가능한 시스템 오픈 조건 체크(Town)
        if (!SystemManager.Instance.CheckSystemOpen(TutorialController.KIND_WAYPOINT))
        {
            // While the waypoint system is still closed, an explanatory popup replaces the warp
            // offer.
            SystemClosedPopup popup = (SystemClosedPopup)PopupController.Instance.AppendPopup("prefabs/popup/etc/systemclosed_popup");
            popup.InitializeDescription(TutorialController.KIND_WAYPOINT);
            return;
        }

		// Both branches target the saved town and differ only in description text; map type 9 with
		// monsters still alive gets its own wording.
		if(nMapType == 9 && !cMap.AllKillMonster())
		{
			//보스맵에서 보스가 아직 안죽었을 경우 (전환의 가시)
			CreateMapMovePopup(GameGlobal.m_pSlotInfo.nSaveTown, Lean.LeanLocalization.GetText("UI_TEXT_794"), Lean.LeanLocalization.GetText("FM_WARP_BOSS"), false, false);
		}
		else
		{
			//그 외 모든 경우 (왕국으로 회귀)
			CreateMapMovePopup(GameGlobal.m_pSlotInfo.nSaveTown, Lean.LeanLocalization.GetText("UI_TEXT_794"), Lean.LeanLocalization.GetText("FM_WARP_ETC"), false, false);
		}
	}

	/// <summary>
	/// 골드, 기운, 금지 등 재화가 부족할 경우의 팝업.
	/// </summary>
	/// <param name="nType">골드 : 0, 기운 : 1, 금지 : 2, 메달 : 3, 아이템 : 4</param>
	/// <param name="nCode">itemcode (실버, 기운, 금지, 메달 제외)</param>
	public void CreateNotEnoughPopup(int nType, int nCode = 0, string desc = null)
	{
		AlertPopup popup = (AlertPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
		string desctext = string.Empty;
		// state is the shop tab opened after closing: 3 for gold, 4 for seed, 2 for items, and -1
		// (no shop) for emerald and medal.
		int state = -1;

		if(nType == NOTENOUGH_TYPE_GOLD)
		{
			popup.SetTitle(Lean.LeanLocalization.GetText("UI_TEXT_793"));
			desctext = string.Format(Lean.LeanLocalization.GetText("FM_NOTENOUGH"), Lean.LeanLocalization.GetText("UI_TEXT_97"), DefineColor.HEXCOLOR_GREEN);
			state = 3;
		}
		else if(nType == NOTENOUGH_TYPE_SEED)
		{
			popup.SetTitle(Lean.LeanLocalization.GetText("UI_TEXT_792"));
			desctext = string.Format(Lean.LeanLocalization.GetText("FM_NOTENOUGH"), Lean.LeanLocalization.GetText("UI_TEXT_176"), DefineColor.HEXCOLOR_GREEN);
			state = 4;
		}
		else if(nType == NOTENOUGH_TYPE_EMERALD)
		{
			popup.SetTitle(Lean.LeanLocalization.GetText("UI_TEXT_231"));
			desctext = string.Format(Lean.LeanLocalization.GetText("FM_NOTENOUGH"), Lean.LeanLocalization.GetText("UI_TEXT_893"), DefineColor.HEXCOLOR_GREEN);
		}
		else if(nType == NOTENOUGH_TYPE_MEDAL)
		{
			popup.SetTitle(Lean.LeanLocalization.GetText("UI_TEXT_231"));
			desctext = string.Format(Lean.LeanLocalization.GetText("FM_NOTENOUGH"), Lean.LeanLocalization.GetText("UI_TEXT_544"), DefineColor.HEXCOLOR_GREEN);
		}
		else if(nType == NOTENOUGH_TYPE_ITEM)
		{
			popup.SetTitle(Lean.LeanLocalization.GetText("UI_TEXT_791"));
			string item = DataUtil.GetText(nCode);
			desctext = string.Format(Lean.LeanLocalization.GetText("FM_NOTENOUGH"), item, DefineColor.HEXCOLOR_GREEN);
			state = 2;
		}

		//! 상세설명 추가.
		if(desc != null)
		{
			// Appends the detail on a new line inside a HEXCOLOR_ORANGE color tag, where {0} is
			// the base text, {2} the newline and {1} the detail.
			desctext = string.Format("{0}{2}<color={3}>{1}</color>", desctext, desc, System.Environment.NewLine, DefineColor.HEXCOLOR_ORANGE);
			popup.SetDescription(desctext);
		}
		else
		{
			popup.SetDescription(desctext);
			// The shop redirect is attached only when no detail text is given, and it fires on any
			// close result, not just OK.
			popup.AddListener((result) =>
			{
				if(state >= 0)
				{
					Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/shop/seed_shop_menu", state));
				}
			});
		}
	}

	/// <summary>
	/// 자동 이동 세팅이 필요할 경우 : MoveType = 1, 퀵 이동만 할 경우 : MoveType = 2, 상점 구매가 필요할 경우 : MoveType = 3
	/// </summary>
	/// <param name="nTargetMap">이동하고자 하는 맵코드.</param>
	/// <param name="nMoveType">이동 타입.</param>
	public void CreateQuickMovePopup(int nTargetMap, int nMoveType)
	{
        CQuestInfo questinfo = QuestManager.Instance.m_pCurMainQuest;
		// Only move type 3 counts as quick, and it pauses the display until the popup closes.
		bool bQuickMove = nMoveType == 3;
        int campaignType = DataUtil.GetInfo(questinfo.nCode, 17);
		if (bQuickMove)
		{
			GameGlobal.m_bDisplayPause = true;
		}

		ConfirmPopup popup = (ConfirmPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
		popup.SetTitle(Lean.LeanLocalization.GetText("UI_TEXT_798"));

		string mapname = DataUtil.GetText(Util.GetCode(EStaticType.STATIC_MAPINFO, 0, nTargetMap));
		string itemname = DataUtil.GetText(ItemManager.FUNCITEM_MOVE_SCROLL);
		int MoveScroll = PaymentManager.m_pVipInfo.prMoveScroll.GetValue();
		// With no free move scrolls (MoveScroll 0), the text states a cost of one scroll item;
		// otherwise it is a plain move prompt.
		if(MoveScroll == 0)
		{
			popup.SetDescription(string.Format(Lean.LeanLocalization.GetText("FM_QUICK_MOVEMAP"), mapname, itemname, 1, DefineColor.HEXCOLOR_GREEN, DefineColor.HEXCOLOR_RED));
		}
		else
		{
			popup.SetDescription(string.Format(Lean.LeanLocalization.GetText("FM_LOBBY_MAP"), mapname, DefineColor.HEXCOLOR_GREEN));
		}
		popup.AddListener((result) =>
		{
			if(result == ConfirmPopup.RESULT_YES)
			{
				if(MoveScroll == 0)
				{
					// Protocol 143 uses one move scroll on the server, and the local inventory is
					// reduced only after a zero Result.
					UseItemProtocol protocol = (UseItemProtocol)ProtocolFactory.Create(143);
					protocol.Code = ItemManager.FUNCITEM_MOVE_SCROLL;
					protocol.SetListener(() =>
					{
						if(protocol.Result == 0)
						{
							Inventory.Instance.SubtractFuncItem(ItemManager.FUNCITEM_MOVE_SCROLL, 1);
							// A SetMapMove result of 1 skips the auto-move setup; any other result
							// with nMoveType 1 turns auto-move on, always with bQuickMove false,
							// because only type 3 sets it.
							if(cMapMoveManager.SetMapMove(nTargetMap) != 1)
							{
								//! 자동이동세팅
								if(nMoveType == 1)	cAutoMove.SetAutoMove(bQuickMove, false);
							}
						}
					});
					Singleton<GameNetwork>.Instance.SendProtocol(protocol);
				}
				else
				{
					if(cMapMoveManager.SetMapMove(nTargetMap) != 1)
					{
						//! 자동이동세팅
						if(nMoveType == 1)	cAutoMove.SetAutoMove(bQuickMove, false);
					}
				}
			}
			else
			{
				// Declining resets the auto-move info.
				cAutoMove.AutoMove_Info_Init(false);
			}

			// The pause is lifted as soon as the popup closes, before any move-scroll request has
			// answered.
			if(bQuickMove)
			{
				GameGlobal.m_bDisplayPause = false;
			}
		});
	}

	/// <summary>
	/// 길드 생성 확인 팝업 생성. 팝업에 세팅할 요소들 Set
	/// </summary>
	/// <param name="pName">길드 이름.</param>
	/// <param name="nCost">필요 금액.</param>
	public void CreateGuildMakePopup(string pName, int nCost)
	{
		ConfirmPopup popup = (ConfirmPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
		popup.SetTitle(Lean.LeanLocalization.GetText("UI_TEXT_797"));
		// pName and the formatted nCost fill the first two slots of the localized format, followed
		// by the green and red color codes.
		popup.SetDescription(string.Format(Lean.LeanLocalization.GetText("FM_CREATE_GUILD"), pName, Util.ValueAddComma(nCost), DefineColor.HEXCOLOR_GREEN, DefineColor.HEXCOLOR_RED));
		popup.AddListener((result) =>
		{
		});
	}

	/// <summary>
	/// 전투 종료 팝업 생성.
	/// </summary>
	public void CreateCombatExitPopup()
	{
		int nMapType = DataUtil.GetInfo(EStaticType.STATIC_MAPINFO, 0, cMap.m_nCurMap, 2);

		ConfirmPopup popup = (ConfirmPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
		popup.SetTitle(Lean.LeanLocalization.GetText("UI_TEXT_238"));
		// Map types 7 and 13 use one exit text, types 9, 18 and 16 use another, and all other
		// types use a third.
		if(nMapType == 7 || nMapType == 13)
		{
			popup.SetDescription(string.Format(Lean.LeanLocalization.GetText("FM_EXIT_BATTLE"), DefineColor.HEXCOLOR_RED));
		}
		else if(nMapType == 9 || nMapType == 18 || nMapType == 16)
		{
			popup.SetDescription(string.Format(Lean.LeanLocalization.GetText("FM_EXIT_DAYDUNGEON"), DefineColor.HEXCOLOR_RED));
		}
		else
		{
			popup.SetDescription(string.Format(Lean.LeanLocalization.GetText("FM_EXIT_ETCDUNGEON"), DefineColor.HEXCOLOR_RED));
		}

		popup.AddListener((result) =>
		{
			// On OK, the failure or result handler for the current map type runs; map types
			// without a branch here just close the popup.
			if(result == BasePopup.RESULT_OK)
			{
				if(nMapType == 7)
				{
					Hero.Instance.Hero_Pvp_Lose();
				}
				else if(nMapType == 13)
				{
					PetBattleManager.Instance.PetBattle_Result(0);
				}
                else if (nMapType == 6)
                {
                    InfiniteManager.Instance.FailInfinite();
                }
				else if(nMapType == 9)
				{
					RealTimeDungeonManager.Instance.DungeonFail();
				}
				else if(nMapType == 18)
				{
					DungeonManager.Instance.PetDungeonFail();
				}
				else if(nMapType == 14 || nMapType == 15)
				{
					cHero.Hero_Dungeon_Result();
				}
			}
		});
	}

	/// <summary>
	/// 이동할 맵 정보 팝업 생성. 이동할 맵 코드, 타이틀, 설명, 자동이동 여부
	/// </summary>
	/// <param name="nMap">맵코드</param>
	/// <param name="pTitle">팝업 타이틀</param>
	/// <param name="pDescription">팝업내 설명</param>
	/// <param name="bAutoMove">이동 후 자동이동 여부</param>
	public void CreateMapMovePopup(int nMap, string pTitle, string pDescription, bool bAutoMove, bool bCost)
	{
		// A target of -1 is rejected with a toast before any other check.
		if(nMap == -1)
		{
			Singleton<ToastManager>.Instance.ShowMessage(TXT_CODE.TOAST_MSG_RETURN_FAIL);
			return;
		}

		// MapMove_Check results: -2 and -1 show different toasts, 0 opens the confirm popup, and
		// any other value does nothing.
		int nResult = cMapMoveManager.MapMove_Check(nMap);
		if(nResult == -2)
		{
			Singleton<ToastManager>.Instance.ShowMessage(TXT_CODE.TOAST_MSG_CAMP_OFF);
		}
		else if(nResult == -1)
		{
			Singleton<ToastManager>.Instance.ShowMessage(TXT_CODE.TOAST_MSG_MAPMOVE_REASON_4);
		}
		else if(nResult == 0)
		{
			//! 맵 이동을 할 수 있을 경우
			GameGlobal.m_bDisplayPause = true;

			//! 이동 팝업 생성 및 Set
			ConfirmPopup popup = (ConfirmPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
			popup.SetTitle(pTitle);
			string mapname = DataUtil.GetText(Util.GetCode(EStaticType.STATIC_MAPINFO, 0, nMap));
			// pDescription is used as a format string, with {0} the target map name and {1} the
			// green color code.
			popup.SetDescription(string.Format(pDescription, mapname, DefineColor.HEXCOLOR_GREEN));
			popup.AddListener((result) =>
			{
				if(result == BasePopup.RESULT_OK)
				{
					if(bAutoMove) cAutoMove.SetAutoMoveInfo_Init();

                    // If SetMapMove returns anything but 1, game_scene is loaded afterwards.
                    if (cMapMoveManager.SetMapMove(nMap) != 1)
                    {
                        Singleton<SceneController>.Instance.ChangeScene("game_scene");
                    }
				}
				// Runs for every result, so the pause set before opening is always cleared.
				GameGlobal.m_bDisplayPause = false;
			});
		}
    }

    /// <summary>
    /// 계정 삭제 확인 팝업 생성.
    /// </summary>
    public void CreateAccountDeletePopup()
    {
        ConfirmPopup popup = (ConfirmPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
        popup.SetTitle(Lean.LeanLocalization.GetText("UI_TEXT_795"));
        popup.SetDescription(string.Format(Lean.LeanLocalization.GetText("FM_ACCOUNT_DELETE"), DefineColor.HEXCOLOR_GREEN));
        popup.AddListener((result) =>
        {
            if (result == BasePopup.RESULT_OK)
            {
                
            }
        });
    }
}
