/*
 * Event menu with one tab button per event panel, a panel array inherited from BaseMenu, and a
 * notification badge per event group. Awake initializes the event manager, may drop the last
 * button, and wires each remaining button to request its state through SceneController.
 * RefreshMenu takes the requested state, shows only the matching panel, tints the active button
 * green and recomputes the badges from notification statuses.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEventMenu : BaseMenu
{
    public const string PATH = "prefabs/menu/event/game_event_menu";
    public const string PREFAB_PATH = "prefabs/menu/event/panels/{0}";

    public Button[] buttons = null;
    public GameObject[] ObjNoti = null;

    private const int NOTI_TYPE_AMOUNT = 0;
    private const int NOTI_TYPE_DAILY = 1;
    private const int NOTI_TYPE_LEVEL = 2;
    private const int NOTI_TYPE_SECRET_SHOP = 3;
    private const int NOTI_TYPE_LIMITED_COSTUME = 4;
    private const int NOTI_TYPE_GLOBAL_ATTEND = 5;

    private int _BtnCount = 0;

    public GameEventMenu()
        : base(PATH)
    {
    }

    protected override void Awake()
    {
        GameEventManager.Instance.Initilize();

        _BtnCount = buttons.Length;

        //비어있는 이벤트 버튼 제거
        if (GameEventManager.Instance.GlobalToday > 21)
        {
            // Once GlobalToday passes 21, the last button is hidden and _BtnCount shrinks, so that
            // button gets no listener and is skipped when colors refresh. With six buttons, only
            // indices 0 to 4 stay in use.
            buttons[--_BtnCount].gameObject.SetActive(false);
        }

        for (int i = 0; i < _BtnCount; i++)
        {
            // A new object per iteration gives each lambda its own index. The for variable i is
            // one shared variable, so capturing it directly would leave every button with its
            // final value.
            IntMessage cIntMessage = new IntMessage(i);
            buttons[i].onClick.AddListener(
                () => 
                {
                    _ChangeState(cIntMessage.value);
                }
                );
        }

        base.Awake();
    }

    public override void RefreshMenu(ChangeMenuInfo info)
    {
        // A negative requested state falls back to the first panel.
        if (info.State < 0)
        {
            nCurrentState = 0;
        }
        else
        {
            nCurrentState = info.State;
        }

        if (Panels == null || Panels.Length == 0)
        {
            return;
        }

        for (int i = 0; i < Panels.Length; i++)
        {
            if (nCurrentState == i)
            {
                Panels[i].gameObject.SetActive(true);
            }
            else
            {
                Panels[i].gameObject.SetActive(false);
            }
        }

        _RefreshButtonColor();
        _RefreshNoti();
    }

    private void _ChangeState(int state)
    {
        // Clicking the current tab does nothing, and other tabs go through SceneController instead
        // of switching panels here.
        if (nCurrentState == state)
        {
            return;
        }

        Singleton<SceneController>.Instance.RefreshView(state);
    }

    
    private void _RefreshButtonColor()
    {
        for (int i = 0; i < _BtnCount; i++)
        {
            Image _buttonImage = buttons[i].GetComponent<Image>();
            
            if (nCurrentState == i) //Show Panel
            {
                _buttonImage.color = new Color(0f,1f,0f,1.0f);
            }
            else
            {
                _buttonImage.color = new Color(1f, 1f, 1f, 1.0f);
            }
        }
    }

    private void _RefreshNoti()
    {
        for (int i = 0; i < ObjNoti.Length; i++)
        {
            ObjNoti[i].SetActive(false);
        }

        // Several notification ids can light one badge, and ObjNoti must have at least six
        // entries, one per NOTI_TYPE constant.
        if (NotificationManager.GetStatus(12) ||
            NotificationManager.GetStatus(18) ||
            NotificationManager.GetStatus(19))
        {
            ObjNoti[NOTI_TYPE_AMOUNT].SetActive(true);
        }
        
        if (NotificationManager.GetStatus(13))
        {
            ObjNoti[NOTI_TYPE_DAILY].SetActive(true);
        }

        if (NotificationManager.GetStatus(14))
        {
            ObjNoti[NOTI_TYPE_LEVEL].SetActive(true);
        }

        if (NotificationManager.GetStatus(20) ||
            NotificationManager.GetStatus(21) ||
            NotificationManager.GetStatus(22))
        {
            ObjNoti[NOTI_TYPE_SECRET_SHOP].SetActive(true);
        }

        if (NotificationManager.GetStatus(23) ||
            NotificationManager.GetStatus(24) ||
            NotificationManager.GetStatus(25))
        {
            ObjNoti[NOTI_TYPE_LIMITED_COSTUME].SetActive(true);
        }

        if (NotificationManager.GetStatus(26))
        {
            ObjNoti[NOTI_TYPE_GLOBAL_ATTEND].SetActive(true);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
