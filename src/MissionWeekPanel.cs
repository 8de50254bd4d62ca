/*
 * Weekly mission list with the same lifecycle as the daily and monthly panels, bound to
 * MissionManager.WeekItems. Rows are built on the first refresh and redrawn on each one. A refresh
 * with no claimable row switches off the weekly status.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionWeekPanel : BasePanel
{
    private const int MAX_COLUMN = 3;

    [SerializeField]
    public GameObject ItemPrefab;

    [SerializeField]
    public GameObject[] Containers;
    [SerializeField]
    public FaceRawImage NpcRawImage;

    private MissionManager cMissionManager;
    private List<CMissionInfo> _Missions;
    private List<MissionTimeItemUI> _Items;

    protected override void Awake()
    {
        base.Awake();

        cMissionManager = Singleton<MissionManager>.Instance;
        _Missions = cMissionManager.WeekItems;
        NpcRawImage.SetAlign((int)Facelib.ALIGN.LEFT);
    }

    private void _InitilizeItems()
    {
        _Items = new List<MissionTimeItemUI>();
        for (int i = 0; i < _Missions.Count; ++i)
        {
            // Integer division picks the container, so missions 3, 4 and 5 all go to container 1.
            int containerIdx = i / MAX_COLUMN;
            if (containerIdx >= Containers.Length)
            {
                break;
            }

            MissionTimeItemUI itemUI = Object.Instantiate(ItemPrefab).GetComponent<MissionTimeItemUI>();
            itemUI.gameObject.SetActive(true);

            Transform objTransform = itemUI.transform;
            objTransform.SetParent(Containers[containerIdx].transform);
            objTransform.localScale = Vector3.one;
            // Position and scale are reset after reparenting so each row starts at the container's
            // origin at unit scale.
            objTransform.localPosition = Vector3.zero;

            // A new IntMessage per row keeps that row's index fixed for its button.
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
        NpcRawImage.ChangeSprite((int)Facelib.NPCTYPE.CONT);
        if (_Items == null)
        {
            // Only the first refresh creates rows, and they stay in _Items for the later ones.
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

        if (rewardCount == 0)
        {
            // 주간 미션에 아이템이 없을 경우 메인 메뉴에서의 주간 미션 느낌표는 지워 준다.
            NotificationManager.ChangeStatus(NotificationManager.NOTI_TYPE_MISSION_WEK, false);
        }
    }

    #endregion

    private void _ReceiveReward(IntMessage message)
    {
        // The index was fixed when the button was bound, so it points to the same position in
        // _Missions when clicked.
        cMissionManager.ReceiveReward(_Missions[message.value]);
    }
}
