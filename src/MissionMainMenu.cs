/*
 * Mission hub whose four tabs are the daily, weekly, monthly and honor missions. While the menu is
 * enabled, a coroutine checks NotificationManager after each GameGlobal.LoadSecond wait. When the
 * change flag is set, it updates each tab's marker from its status, clears the flag and asks
 * MenuScene to redraw the tab labels.
 */
using UnityEngine;
using System.Collections;

public class MissionMainMenu : BaseMenu
{
    public const string PATH = "prefabs/menu/mission/mission_main_menu";
    /// <summary>
    /// These are the shared starting marker states, one per tab label, handed to the base
    /// constructor.
    /// </summary>
    static private bool[] TAB_WARNS = new bool[]
        {
            false, false, false, false
        };
    static private bool[] TAB_QUESTIONS = new bool[]
        {
            false, false, false, false
        };
    public static readonly string[] TAB_LABELS = new string[]
    {
        "UI_TEXT_162", // 일일업적
        "UI_TEXT_163", // 주간업적
        "UI_TEXT_164", // 월간업적 
        "UI_TEXT_165"  // 명예업적 
    };

    private bool _IsCheck = false;

    public MissionMainMenu()
        : base(PATH, TAB_LABELS, TAB_WARNS, TAB_QUESTIONS)
    {
    }

    protected override void OnEnable()
    {
        _IsCheck = true;
        // StartCoroutine runs the loop up to its first yield right away, so the change flag set on
        // the next line is seen on the following pass.
        StartCoroutine(_OnProcess());

        NotificationManager.SetChange(true);
        base.OnEnable();
    }

    private void OnDisable()
    {
        // Clearing the loop condition ends the polling, and OnEnable sets it again before
        // restarting the coroutine.
        _IsCheck = false;
    }

    #region Process

    IEnumerator _OnProcess()
    {
        while( _IsCheck )
        {
            if( NotificationManager.GetChange() )
            {
                _RefreshNoti();
            }

            yield return GameGlobal.LoadSecond;
        }
    }

    #endregion

    #region State

    private void _RefreshNoti()
    {
        if( NotificationManager.GetStatus( NotificationManager.NOTI_TYPE_MISSION_DAY ) )
        {
            SetTabQuestion( 0, true );
        }
        else
        {
            SetTabQuestion( 0, false );
        }

        if( NotificationManager.GetStatus( NotificationManager.NOTI_TYPE_MISSION_WEK ) )
        {
            SetTabQuestion( 1, true );
        }
        else
        {
            SetTabQuestion( 1, false );
        }

        if( NotificationManager.GetStatus( NotificationManager.NOTI_TYPE_MISSION_MON ) )
        {
            SetTabQuestion( 2, true );
        }
        else
        {
            SetTabQuestion( 2, false );
        }

        if (NotificationManager.GetStatus(NotificationManager.NOTI_TYPE_ACHIEVE))
        {
            SetTabQuestion(3, true);
        }
        else
        {
            SetTabQuestion(3, false);
        }

        // The flag is cleared here so the tabs are rebuilt again only after something sets it.
        NotificationManager.SetChange(false);

        if( MenuScene.Instance != null )
        {
            MenuScene.Instance.RefreshTabLabels();
        }
    }

    #endregion
}
