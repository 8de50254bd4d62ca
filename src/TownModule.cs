/*
 * Runs the town shortcut buttons and an expandable menu of level labels. Awake wires each button
 * to _OnClickButton with its array position, and the switch maps that position to a menu, popup,
 * map move or notice. The expand button toggles ObjExpand. Each toggle recomputes which Objs
 * entries show a required level by comparing the slot's level with a value per entry. Every
 * shortcut press also collapses the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class TownModule : MonoBehaviour
{
	public const int EVENT_BOSS_DUNGEON = 0;
	public const int EVENT_PETISLAND 	= 1;
	public const int EVENT_PVP 			= 2;
	public const int EVENT_GUILD 		= 3;
    public const int EVENT_INFINITE     = 4;
	public const int EVENT_PETBATTLE 	= 5;
	public const int EVENT_TIME_DUNGEON = 6;
    public const int EVENT_MISSION      = 7;
    public const int EVENT_COUPON       = 8;
    public const int EVENT_GAME_EVENT   = 9;
    public const int EVENT_NOTICE       = 10;

    public GameObject ObjExpand;
    public Button BtnExpand;


	public Button[]		Buttons;
	public GameObject[]	Objs;
	public Text[]		Texts;

    private bool _IsShowMenu;
    private int[] _SystemLevel;

	void Awake()
	{
		for (int i = 0; i < Buttons.Length; i++)
		{
			// A new IntMessage per iteration gives each closure its own index. Capturing the loop
			// variable i directly would make every button report Buttons.Length.
			IntMessage message = new IntMessage(i);
			Buttons[i].onClick.AddListener (() => {
			    _OnClickButton(message);});
		}

	    // Sized by Objs, but _ClosedSetting writes six fixed entries and indexes Texts in
	    // parallel. So Objs needs at least six entries, and Texts needs as many entries as Objs.
	    _SystemLevel = new int[Objs.Length];
        for (int i = 0; i < Objs.Length; i++)
        {
            Objs[i].SetActive(false);
        }
	    BtnExpand.onClick.AddListener(() =>
	    {
	        if (_IsShowMenu)
	        {
                _HideMenu();
	        }
	        else
	        {
                _ShowMenu();
	        }
	    });
        _IsShowMenu = false;
	    ObjExpand.SetActive(false);
       

	}

    private void _ClosedSetting()
	{
	    for (int i = 0; i < Objs.Length; i++)
	    {
	        Objs[i].SetActive(false);
	    }
	    // Labels are only computed while the menu is shown; hiding the menu just clears them.
	    if (_IsShowMenu)
	    {
	        int nLevel = GameGlobal.m_pSlotInfo.prLevel.GetValue();
	        // Entry 0 uses EVENT_NOTICE as its level and entry 5 a fixed 30. The other entries use
	        // the open levels of systems 14, 16, 17 and 18.
	        _SystemLevel[0] = EVENT_NOTICE;
	        _SystemLevel[1] = SystemManager.Instance.GetSystemOpenLevel(14);
	        _SystemLevel[2] = SystemManager.Instance.GetSystemOpenLevel(16);
	        _SystemLevel[3] = SystemManager.Instance.GetSystemOpenLevel(17);
	        _SystemLevel[4] = SystemManager.Instance.GetSystemOpenLevel(18);
            _SystemLevel[5] = 30;
	        for (int i = 0; i < Objs.Length; i++)
	        {
	            // An entry shows its label only while the player is below its level; for example,
	            // level 25 against 30 shows "Lv.30".
	            if (nLevel < _SystemLevel[i])
	            {
	                Objs[i].SetActive(true);
                    Texts[i].text = Common.FormatLevel(_SystemLevel[i]);
	            }
	        }
	    }
	}

    private void _ShowMenu()
    {
        ObjExpand.SetActive(true);
        _IsShowMenu = true;
        _ClosedSetting();
    }

    private void _HideMenu()
    {
        ObjExpand.SetActive(false);
        _IsShowMenu = false;
        _ClosedSetting();
    }
    
	void _OnClickButton(IntMessage message)
	{
		// Cases 0-10 match the EVENT_* constant values. An index outside them does nothing, but
		// the menu still collapses.
		switch (message.value)
		{
		case 0 : // Boss
                Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/dungeon/boss/boss_dungeon_list_menu"));
			break;
		case 1 : // Pet
                DungeonManager.Instance.PetDungeonMenu();
			break;
		case 2 : // Pvp
			MapMoveManager.Instance.PvpBattle_MapMoveCheck ();
			break;
		case 3 : // Guild
			MapMoveManager.Instance.Guild_MapMoveCheck (1);
			break;
        case 4: // Infinite
                InfiniteManager.Instance.EnterTower();
			break;
		case 5 : 
			MapMoveManager.Instance.PetBattle_MapMoveCheck ();
			break;
		case 6 :
			Singleton<SceneController> .Instance.AppendMenu (new ChangeMenuInfo (1, "prefabs/menu/dungeon/time_dungeon_menu"));
			break;
        case 7:
            Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/mission/mission_event_menu"));
            break;
        case 8:
            // The popup is cast directly, so the prefab at this path must produce a
            // CouponInputPopup.
            CouponInputPopup popup = (CouponInputPopup)PopupController.Instance.AppendPopup("prefabs/popup/edittext/coupon_input_popup");
            popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_145_TITLE"));
            popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_145_DESC"));
            break;
        case 9:
            Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/event/game_event_menu"));
            break;
        case 10:
            Singleton<AndroidHelper>.Instance.ShowNotice();
            break;
		}

        _HideMenu();
	}
}
