/*
 * Hub panel for the quest, achievement and event-mission menus, with badges on the achievement and
 * mission buttons. Awake binds button i to index i, and clicks on 0 to 2 append a menu through
 * SceneController. OnEnable recomputes both badges from NotificationManager each time the panel is
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengePanel : BasePanel
{
    private const int EVENT_QUEST = 0;
    private const int EVENT_ACHIEVE = 1;
    private const int EVENT_MISSION = 2;
    private const int EVENT_MONSTER_DICTIONARY = 3;
    private const int EVENT_PET_DICTIONARY = 4;

    [SerializeField]
    public Button[] BtnChallenges;
    [SerializeField]
    public GameObject ObjNoti_Achieve;

    [SerializeField]
    public GameObject ObjNoti_Mission;

    protected override void Awake()
    {
        base.Awake();

        for(int i = 0; i < BtnChallenges.Length; ++i)
        {
            // One IntMessage is made per pass so each listener keeps its own index; a closure over
            // i would see its final value.
            IntMessage message = new IntMessage(i);
            BtnChallenges[i].onClick.AddListener(() =>
            {
                _OnClickButton(message);
            });
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        _RefreshNoti();
    }

    #region Button_Click

    private void _OnClickButton(IntMessage message)
    {
        switch(message.value)
        {
            case EVENT_QUEST:
                {
                    Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, QuestMenu.PATH));
                }
                break;
            // The achievement button opens MissionMainMenu, whose tabs cover the daily, weekly,
            // monthly and honor lists.
            case EVENT_ACHIEVE:
                {
                    Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, MissionMainMenu.PATH));
                }
                break;
            case EVENT_MISSION:
                {
                    Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, MissionEventMenu.PATH));
                }
                break;
        }
    }

    #endregion

    private void _RefreshNoti()
    {
        // Both badges are cleared first so a badge whose status has gone false since the last show
        // does not stay lit.
        ObjNoti_Achieve.SetActive(false);
        ObjNoti_Mission.SetActive(false);

        // Any one of these four status flags is enough to light the achievement badge.
        if (NotificationManager.GetStatus(NotificationManager.NOTI_TYPE_MISSION_DAY) ||
            NotificationManager.GetStatus(NotificationManager.NOTI_TYPE_MISSION_WEK) ||
            NotificationManager.GetStatus(NotificationManager.NOTI_TYPE_MISSION_MON) ||
            NotificationManager.GetStatus(NotificationManager.NOTI_TYPE_ACHIEVE    ))
        {
            ObjNoti_Achieve.SetActive(true);
        }

        if (NotificationManager.GetStatus(NotificationManager.NOTI_TYPE_MISSION_EVE))
        {
            ObjNoti_Mission.SetActive(true);
        }
    }
}
