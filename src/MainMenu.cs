/*
 * Main menu that shows badges on its tabs and turns a tab index into a menu, a popup or a map
 * move. Awake wires the tab container to _OnClickTab and the exit button to
 * SceneController.CloseView. OnEnable rebuilds the badges from NotificationManager each time the
 * menu is shown. Update runs the normal map's processing and drawing every frame while the menu is
 * active.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : BaseMenu
{
    public const string PATH = "prefabs/menu/mainmenu/mainmenu";

    /// <summary>
    /// These values use the same numbering as the cases in _OnClickTab, from 0 for character up to
    /// 15 for the cafe.
    /// </summary>
    public const int STATE_CHARACTER = 0; //! 캐릭터정보
    public const int STATE_PET = 1;       //! 펫정보
    public const int STATE_QUEST = 2;     //! 업적
    public const int STATE_ACHIEVE = 3;   //! 임무
    public const int STATE_MISSION = 4;   //! 이벤트 미션
    public const int STATE_POST = 5;      //! 우편함
    public const int STATE_SEEDSHOP = 6;  //! 상점
    public const int STATE_OPTION = 7;    //! 옵션메뉴 
    public const int STATE_DUNGEON = 8;   //! 던전
    public const int STATE_BATTLE = 9;    //! 대전
    public const int STATE_FRIEND = 10;   //! 친구
    public const int STATE_GUILD = 11;    //! 길드
    public const int STATE_COUPON = 12;    //! 쿠폰 입력
    public const int STATE_EVENT = 13;    //! 이벤트
    public const int STATE_VIP = 14;    //! VIP
    public const int STATE_CAFE = 15; //! Cafe

    /// <summary>
    /// Types 0 to 2 are passed to NotificationManager.GetStatus as plain numbers for the settings,
    /// bag and pet badges.
    /// </summary>
    private const int NOTI_TYPE_INFO = 0;
    private const int NOTI_TYPE_INVEN = 1;
    private const int NOTI_TYPE_PET = 2;

    private const int NOTI_TYPE_PET_BONUS = 3;

    private const int NOTI_TYPE_ACHIEVE = 4;
    private const int NOTI_TYPE_MISSION = 5;
    private const int NOTI_TYPE_POST = 6;
    private const int NOTI_TYPE_EVENT = 7;
    private const int NOTI_TYPE_VIP = 8;

    [SerializeField]
    public BaseTabContainerUI ObjTabContainer;

    [SerializeField]
    public Button BtnExit;

    [SerializeField]
    public GameObject ObjCafe;

    /// <summary>
    /// _RefreshNoti writes badge slots 0 through 8 by position, so the array needs at least nine
    /// entries.
    /// </summary>
    [SerializeField]
    public GameObject[] ObjNoti;

    public MainMenu()
        : base( PATH, null, null, null )
    {
    }

    #region Unity_Function

    protected override void Awake()
    {
        base.Awake();

        // The container reports the tapped tab's index, which goes straight to _OnClickTab.
        ObjTabContainer.SetListener(( index ) =>
        {
            _OnClickTab( index );
        });

        // Exit closes the current view through SceneController rather than appending another menu.
        BtnExit.onClick.AddListener(() => 
        {
            Singleton<SceneController>.Instance.CloseView();
        });
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        _RefreshNoti();
    }

    #endregion

    
    private void _RefreshNoti()
    {
        // Every badge is turned off first, so the checks below only have to turn on the ones whose
        // status is set.
        for(int i = 0; i < ObjNoti.Length; ++i)
        {
            ObjNoti[i].SetActive(false);
        }

        // 환경설정
        if( NotificationManager.GetStatus( NOTI_TYPE_INFO ) )
        {
            ObjNoti[0].SetActive( true );
        }

        // 가방
        if( NotificationManager.GetStatus( NOTI_TYPE_INVEN ) )
        {
            ObjNoti[1].SetActive( true );
        }

        // 펫
        if( NotificationManager.GetStatus( NOTI_TYPE_PET ) )
        {
            ObjNoti[2].SetActive(true);
        }

        if (NotificationManager.GetStatus(STATE_CAFE))
        {
            ObjNoti[3].SetActive(true);
        }
        
        // 업적
        if( NotificationManager.GetStatus( NotificationManager.NOTI_TYPE_MISSION_DAY ) ||
            NotificationManager.GetStatus( NotificationManager.NOTI_TYPE_MISSION_WEK ) ||
            NotificationManager.GetStatus( NotificationManager.NOTI_TYPE_MISSION_MON ) ||
            NotificationManager.GetStatus( NotificationManager.NOTI_TYPE_ACHIEVE     ) )
        {
            ObjNoti[4].SetActive( true );
        }

        // 친구 - 엉뚱하게 쓰고 있는 코드
        if (NotificationManager.GetStatus(STATE_FRIEND))
        {
            ObjNoti[5].SetActive(true);
        }

        // 우편
        if( NotificationManager.GetStatus( NotificationManager.NOTI_TYPE_POST ) )
        {
            ObjNoti[6].SetActive( true );
        }

        // Event
        if (NotificationManager.GetStatus(STATE_COUPON) ||
            NotificationManager.GetStatus(NotificationManager.NOTI_TYPE_EVENT_REWARD) ||
            NotificationManager.GetStatus(NotificationManager.NOTI_TYPE_EVENT_RULLET) ||
            NotificationManager.GetStatus(STATE_EVENT) ||
            NotificationManager.GetStatus(STATE_VIP) ||
            NotificationManager.GetStatus(NotificationManager.NOTI_TYPE_LAUNCHING_EVENT1) ||
            NotificationManager.GetStatus(NotificationManager.NOTI_TYPE_LAUNCHING_EVENT2) ||
            NotificationManager.GetStatus(NotificationManager.NOTI_TYPE_LAUNCHING_EVENT3) ||
            NotificationManager.GetStatus(NotificationManager.NOTI_TYPE_LAUNCHING_EVENT4) ||
            NotificationManager.GetStatus(NotificationManager.NOTI_TYPE_WEEKLY_BOSS_RANKING) ||
            NotificationManager.GetStatus(NotificationManager.NOTI_TYPE_LEVELUP_EVENT) ||
            NotificationManager.GetStatus(NotificationManager.NOTI_TYPE_FRIEND_RECOMMAND))
        {
            ObjNoti[7].SetActive(true);
        }

        // VIP
        if (NotificationManager.GetStatus(STATE_GUILD))
        {
            ObjNoti[8].SetActive(true);
        }
    }

    /// <summary>
    /// Maps a tab index to its target. Indices outside 0 to 15 match no case and do nothing.
    /// </summary>
    private void _OnClickTab( int index )
    {
        switch( index )
        {
            case 0 : // 캐릭터
            {
                // Each menu tab appends a ChangeMenuInfo built from 1 and the target menu's PATH
                // constant.
                Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, GameMenu.PATH));
            }
            break;
            case 1 : // 펫
            {
                // If the pet lottery system is not yet open, a popup describing it is shown and
                // the method returns before the pet menu can be appended.
                if( SystemManager.Instance.CheckSystemOpen( TutorialController.KIND_LOTTERY_PET ) == false )
                {
                    SystemClosedPopup popup = PopupController.Instance.AppendPopup( SystemClosedPopup.PATH ) as SystemClosedPopup;
                    popup.InitializeDescription( TutorialController.KIND_LOTTERY_PET );
                    return;
                }

                Singleton<SceneController>.Instance.AppendMenu( new ChangeMenuInfo( 1, PetMenu.PATH ) );
            }
            break;
            case 2 : // 도전
            {
                Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, QuestMenu.PATH));
            }
            break;
            case 3:
                {
                    Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, MissionMainMenu.PATH));
                }
                break;
            case 4:
                {
                    Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, MissionEventMenu.PATH));
                }
                break;
            case 5: // 우편함
            {
                Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, PostMenu.PATH));
            }
            break;
            case 6: // 상점
            {
                Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, SeedShopMenu.PATH));
            }
            break;
            case 7: // 옵션
            {
                Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, OptionMenu.PATH));
            }
            break;
            case 8: // 던전
            {
            }
            break;
            case 9: // 대전
            {
            }
            break;
            case 10: // 친구
            {
                Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, FriendMenu.PATH));
            }
            break;
            case 11: // 길드
            {
                // The guild tab goes through a map-move check with argument 1 instead of appending
                // a menu.
                MapMoveManager.Instance.Guild_MapMoveCheck(1);
            }
            break;
            case 12:
                {
                    // This sets up the same coupon popup as EventPanel's coupon button.
                    CouponInputPopup popup = PopupController.Instance.AppendPopup(CouponInputPopup.PATH) as CouponInputPopup;
                    popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_145_TITLE"));
                    popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_145_DESC"));
                }
                break;
            case 13:
                {
                    Singleton<SceneController>.Instance.AppendMenu( new ChangeMenuInfo(1, GameEventMenu.PATH) );
                }
                break;
            case 14:
                {
                    Singleton<SceneController>.Instance.AppendMenu( new ChangeMenuInfo(1, VipMenu.PATH) );
                }
                break;

                case 15: // Cafe
                {
                    // The cafe tab calls GLink's executeHome instead of opening a menu in this
                    // scene.
                    GLink.sharedInstance().executeHome();
                    break;
                }
        }
    }

    private void Update()
    {
        // Processing runs before drawing each frame, so the map is drawn in its updated state.
        Map.Instance.NormalMap_Proc();
        Map.Instance.Map_Draw();
    }
}
