/// <summary>
/// 전투 튜토리얼 UI.
/// </summary>
public class TutorialCombatUI : TutorialBase
{
	/// <summary> 인벤토리 버튼.</summary>
	public UnityEngine.GameObject ObjInvenMenu;
	
	/// <summary> 퀘스트 버튼.</summary>
	public UnityEngine.GameObject ObjMainQuest;
	
	/// <summary> 시드샵 버튼.</summary>
	public UnityEngine.GameObject ObjSeedShop;

	/// <summary> 펫 메뉴 버튼.</summary>
	public UnityEngine.GameObject ObjPetMenu;

	/// <summary> 월드맵 버튼.</summary>
	public UnityEngine.GameObject ObjWorldMap;

	/// <summary> 퓨어 버튼 버튼.</summary>
	public UnityEngine.GameObject ObjPureBtn;

	/// <summary> 퀘스트 버튼 숨김 여부 </summary>
	public UnityEngine.GameObject ObjQuest;

	/// <summary> 메인 메뉴 버튼. </summary>
	public UnityEngine.GameObject ObjMainMenu;

	/// <summary> 마이아이템 메뉴 버튼 </summary>
	public UnityEngine.GameObject ObjMyInfoMenu;

	/// <summary>
	///	프로세스.
	/// </summary>
	public override void OnProcess()
	{
		// The controller calls this every frame while a tutorial runs and no target is set. Once
		// SetTargetObject's coroutine stores a target, calls stop until Next clears it. A step
		// that finds nothing simply retries next frame.
		int kind = _Tutorial.GetKind();
		int step = _Tutorial.GetStep();

		switch (kind)
		{
		case TutorialController.KIND_EQUIP_WEAPON:
			if (step == 1)
			{
				_Tutorial.SetTargetObject(ObjInvenMenu);
			}
			break;
			
		case TutorialController.KIND_LIQUOR:
			if (step == 1)
			{
				_Tutorial.SetTargetObject(ObjInvenMenu);
			}
			break;
			
		case TutorialController.KIND_AUTOMOVE:
			if (step == 1)
			{
				_Tutorial.SetTargetObject(ObjMainQuest);
				
				// This listener goes on the real quest button and hides the whole tutorial
				// container. Because the clone replays the original's onClick, clicking the
				// arrow's clone also hides it.
				UnityEngine.UI.Button button = ObjMainQuest.GetComponent<UnityEngine.UI.Button>();
				if (button != null)
				{
					button.onClick.AddListener(() =>
					{
						_Tutorial.Hide();
					});
				}
			}
			break;

		case TutorialController.KIND_SUBQUEST:
			if (step == 1)
			{
				_Tutorial.SetTargetObject(ObjQuest);
			}
			break;

		case TutorialController.KIND_LOTTERY_PET:
			if (step == 1)
			{
				_Tutorial.SetTargetObject(ObjSeedShop);
			}
			break;

		case TutorialController.KIND_EQUIP_PET:
			if (step == 1)
			{
				_Tutorial.SetTargetObject(ObjPetMenu);
			}
			break;
			
		case TutorialController.KIND_WAYPOINT:
			if (step == 1)
			{
				// With no map object targeted, the method returns and the step is tried again next
				// frame.
				CMapObj obj = MapObject.Instance.GetTargetObject();
				if (obj == null) return;
				// The arrow goes to the object's touch position, and clicking there opens the
				// waypoint popup instead of refreshing the view.
				_Tutorial.SetTempTarget(MapObject.Instance.ObjectTouchPosition(obj), delegate ()
				{
					PopupController.Instance.AppendPopup("prefabs/popup/etc/waypoint_popup");
				});
			}
			break;

		case TutorialController.KIND_MOVE_MAP:
			if (step == 1)
			{
				_Tutorial.SetTargetObject(ObjWorldMap);
			}
			break;

		case TutorialController.KIND_LOTTERY_WEAPON:
			if (step == 1)
			{
				_Tutorial.SetTargetObject(ObjSeedShop);
			}
			break;

		case TutorialController.KIND_ENCHANT_WEAPON:
			if (step == 1)
			{
				_Tutorial.SetTargetObject(ObjInvenMenu);
			}
			break;

		case TutorialController.KIND_PUREENGINE_PURE:
		case TutorialController.KIND_PUREENGINE_BATTERY:
			if (step == 1)
			{
				_Tutorial.SetTargetObject(ObjPureBtn);
			}
			else if (step == 2)
			{
				// Step 2 waits until a confirm popup exists under PopupController. The arrow
				// targets the Yes button's parent, so the clone is that whole container.
				ConfirmPopup popup = PopupController.Instance.GetComponentInChildren<ConfirmPopup>();
				if (popup != null)
				{
					_Tutorial.SetTargetObject(popup.BtnYes.transform.parent.gameObject);
				}
			}
			else if (step == 3)
			{
				// Step 3 points at the map target's touch position, and clicking opens the pure
				// engine menu.
				CMapObj obj = MapObject.Instance.GetTargetObject();
				if (obj == null) return;
				_Tutorial.SetTempTarget(MapObject.Instance.ObjectTouchPosition(obj), delegate ()
				{
					Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/pure/pure_engine_menu"));
				});
			}
			break;

		case TutorialController.KIND_PVP:
			if (step == 1)
			{
				_Tutorial.SetTargetObject(ObjMainMenu);
			}
			else if (step == 5)
			{
				// A negative index means no NPC is targeted, so the step is retried next frame.
				if (Npc.Instance.m_nTargetNpc < 0)
					return;

				CNpcObj obj = Npc.Instance.m_pNpc[Npc.Instance.m_nTargetNpc];
				_Tutorial.SetTempTarget(Npc.Instance.ObjectTouchPosition(obj), delegate ()
				{
					// Before the PVP menu opens, the possible count is set to the VIP maximum
					// token value.
					PvpManager.Instance.m_pMyPvpInfo.nPossible = PaymentManager.m_pVipInfo.nMaxPvpToken;
					Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/pvp/pvp_menu"));
				});
			}
			break;

		case TutorialController.KIND_PETBATTLE:
			if (step == 1)
			{
				_Tutorial.SetTargetObject(ObjMainMenu);
			}
			else if (step == 5)
			{
				if (Npc.Instance.m_nTargetNpc < 0)
					return;

				CNpcObj obj = Npc.Instance.m_pNpc[Npc.Instance.m_nTargetNpc];
				_Tutorial.SetTempTarget(Npc.Instance.ObjectTouchPosition(obj), delegate ()
				{
					// Same pattern as PVP, using the pet battle info, its token maximum and menu.
					PetBattleManager.Instance.m_pMyPvpInfo.nPossible = PaymentManager.m_pVipInfo.nMaxPetBattleToken;
					Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/petbattle/petbattle_menu"));
				});
			}
			break;

		case TutorialController.KIND_INFINITE:
			if (step == 1)
			{
				_Tutorial.SetTargetObject(ObjMainMenu);
			}
			break;

		case TutorialController.KIND_NEWBIE_GUILD:
			if (step == 1)
			{
				_Tutorial.SetTargetObject(ObjMainMenu);
			}
			break;
			
		// Stat point allocation only has a step 1 here, pointing at the info menu button.
		case TutorialController.KIND_STATPOINT:
			if (step == 1)
			{
				_Tutorial.SetTargetObject(ObjMyInfoMenu);
			}
			break;
		}
	}
}
