/*
 * Honor list built through BaseListPanel. Awake copies MissionManager's honor missions into its
 * own list. Each OnRefresh moves claimable missions to the front, rebuilds the list items and
 * rebinds every reward button. If nothing is claimable, it clears the achievement badge.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionHonorPanel : BaseListPanel
{
    private MissionManager cMissionManager;
    private List<CMissionInfo> _Missions;

    protected override void Awake()
    {
        base.Awake();

        cMissionManager = Singleton<MissionManager>.Instance;

        // The panel fills a list of its own, so the reordering in OnRefresh changes this list's
        // order and not the manager's.
        _Missions = new List<CMissionInfo>();
        _Missions.AddRange(cMissionManager.HonorItems);
    }

    #region Public_Interface

    public override void OnRefresh()
    {
        _ClearListItems();

        List<CMissionInfo> rewardableInfos = new List<CMissionInfo>();
        for(int i = 0; i < _Missions.Count; ++i)
        {
            CMissionInfo info = _Missions[i];
            if(info.IsReward)
            {
                continue;
            }

            int requireCount = DataUtil.GetInfo(info.Code, DT.MISSOIN_SCORE);
            bool isReward = info.prCount.GetValue() >= requireCount;
            if( isReward )
            {
                // Inserting at 0 reverses the order, and the loop below reverses it again. For
                // example, with A, B, C, D where B and D are claimable, this list is D, B, and
                // _Missions ends up as B, D, A, C.
                rewardableInfos.Insert(0, info);
            }
        }

        for( int i = 0; i < rewardableInfos.Count; ++i )
        {
            _Missions.Remove( rewardableInfos[i] );
            _Missions.Insert( 0, rewardableInfos[i] );
        }

        int rewardCount = 0;
        for(int i = 0; i < _Missions.Count; ++i)
        {
            GameObject objItem = _InsertListItem();

            MissionHonorItemUI itemUI = objItem.GetComponent<MissionHonorItemUI>();
            if( itemUI.RefreshInfo(_Missions[i]) )
            {
                ++rewardCount;
            }
            
            IntMessage message =new IntMessage(i);
            // Listeners are cleared before binding so the button carries only the handler for its
            // current index.
            itemUI.BtnReward.onClick.RemoveAllListeners();
            itemUI.BtnReward.onClick.AddListener(() => 
            {
                _ReceiveReward(message);
            });
        }


        if( rewardCount == 0 )
        {
            // 명예 업적에 아이템이 없을 경우 메인 메뉴에서의 명예 업적 느낌표는 지워 준다.
            NotificationManager.ChangeStatus(NotificationManager.NOTI_TYPE_ACHIEVE, false);
        }
    }

    #endregion

    private void _ReceiveReward(IntMessage message)
    {
        cMissionManager.ReceiveReward( _Missions[message.value] );
    }
}
