/*
 * Event mission menu with the same flow as the daily panel. Awake takes MissionManager's event
 * missions, and the first OnRefresh builds one MissionEventItemUI per mission into the containers.
 * Each refresh redraws them and clears the event-mission badge when none is claimable.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionEventMenu : BaseMenu
{
    public const string PATH = "prefabs/menu/mission/mission_event_menu";

    private const int MAX_COLUMN = 5;

    [SerializeField]
    public GameObject ItemPrefab;

    [SerializeField]
    public GameObject[] Containers;

    private MissionManager cMissionManager;
    private List<CMissionInfo> _Missions;
    private List<MissionEventItemUI> _Items;

    public MissionEventMenu()
        : base(PATH, null, null, null)
    {

    }

    protected override void Awake()
    {
        base.Awake();

        cMissionManager = Singleton<MissionManager>.Instance;
        _Missions = cMissionManager.EventItems;
    }

    private void _InitilizeItems()
    {
        _Items = new List<MissionEventItemUI>();
        for (int i = 0; i < _Missions.Count; ++i)
        {
            // Five rows go in each container here: mission 7 lands in container 1 because 7 / 5 =
            // 1. Missions beyond the last container are skipped.
            int containerIdx = i / MAX_COLUMN;
            if (containerIdx >= Containers.Length)
            {
                break;
            }

            MissionEventItemUI itemUI = Object.Instantiate(ItemPrefab).GetComponent<MissionEventItemUI>();
            itemUI.gameObject.SetActive(true);

            Transform objTransform = itemUI.transform;
            objTransform.SetParent(Containers[containerIdx].transform);
            objTransform.localScale = Vector3.one;
            objTransform.localPosition = Vector3.zero;

            // A per-iteration IntMessage keeps each button tied to its own mission index.
            IntMessage message = new IntMessage(i);
            itemUI.BtnReward.onClick.AddListener(() =>
            {
                _ReceiveReward(message);
            });

            _Items.Add(itemUI);
        }
    }

    #region Public_Interface

    public override void OnRefresh()
    {
        // Rows are built only on the first refresh, so later refreshes reuse them and do not add
        // listeners again.
        if (_Items == null)
        {
            _InitilizeItems();
        }

        int rewardCount = 0;
        for (int i = 0; i < _Missions.Count; ++i)
        {
            if (_Items[i].RefreshInfo(_Missions[i]))
            {
                ++rewardCount;
            }
        }

        // No row reported a claimable reward, so the event-mission status is turned off.
        if (rewardCount == 0)
        {
            NotificationManager.ChangeStatus(NotificationManager.NOTI_TYPE_MISSION_EVE, false);
        }
    }
    
    #endregion

    private void _ReceiveReward(IntMessage message)
    {
        cMissionManager.ReceiveReward(_Missions[message.value]);
    }
}
