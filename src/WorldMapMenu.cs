/*
 * World map menu showing one area panel at a time, chosen by a tab index. A refresh maps the
 * player's current map to its area tab and, if that differs, switches a frame later through a
 * coroutine; it then rebuilds the panel prefab for the current index and marks quest areas.
 * Clicking a gate in another area switches to that area; in the current area it checks map access
 * and, when allowed, opens a move popup that either calls the map-move check or starts auto move
 * and closes the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class WorldMapMenu : BaseListMenu
{
	public const string PATH = "prefabs/menu/worldmap/world_map_menu";
    /// <summary>
    /// {0} takes nCurrentIndex, so one prefab must exist per area index.
    /// </summary>
    public const string PREFAB_PATH = "prefabs/menu/worldmap/panels/world_map_panel_{0}";

    public WorldMapTabContainerUI ObjTabContainer;
    public GameObject ObjPanelContainer;

    public Button BtnClose;

    public Text TxtLevel;
    public GameObject[] ObjQuest;
    
    private GameObject pCurrentPanel;
	private int nCurrentIndex;
    private int nCurrentMap;

    public WorldMapMenu()
		: base(PATH, null)
	{
	}

	protected override void Awake()
	{
        // Tab clicks go straight to _ChangeTab, which rebuilds the panel for the new index.
        ObjTabContainer.SetListener(_ChangeTab);
        BtnClose.onClick.AddListener(() =>
        {
            Singleton<SceneController>.Instance.CloseView();
        });

        base.Awake();

	}

    public override void OnRefresh()
    {
        nCurrentMap = GameGlobal.m_pSlotInfo.nCurMap;

        //맵 정보 갱신
        //맵 코드를 맵 인덱스로 바꾸여 해당 번호의 지역과 일치하지 않는다면 이동 처리
        int nMapIndex = Util.GetCode(8, 0, nCurrentMap);
        // Info 3 of the code built from the current map gives its tab. When that differs, the
        // switch happens a frame later, so the _RefreshPanel below first builds the old index and
        // the coroutine rebuilds it.
        int nTabIndex = DataUtil.GetInfo(nMapIndex, 3);
        if (nCurrentIndex != nTabIndex) {
            _RefreshScroll(nTabIndex);
        }

        //현재 지역 맵 갱신
        _RefreshPanel();
        _RefreshQuestInfo();
    }

    private void _RefreshPanel()
    {
        if (pCurrentPanel != null) {
            // The previous panel is destroyed first, so only one panel is alive.
            Destroy(pCurrentPanel);
        }

        //객체 생성, 초기화
        GameObject pTemp = Resources.Load(string.Format(PREFAB_PATH, nCurrentIndex)) as GameObject;
        // Resources.Load gives null when no prefab exists for the index.
        pCurrentPanel = GameObject.Instantiate(pTemp);

        //부모자식 관계 설정
        Transform panelTransform = pCurrentPanel.transform;
        // Scale and position are reset after parenting so the panel sits at the container's
        // origin.
        panelTransform.SetParent(ObjPanelContainer.transform);
        panelTransform.localScale = Vector3.one;
        panelTransform.localPosition = Vector3.zero;

        //맵 게이트 아이템 리스너 초기화
        WorldMapGateItem[] pItems = pCurrentPanel.GetComponentsInChildren<WorldMapGateItem>();
        for(int i = 0; i < pItems.Length; i++){
            // Each gate item reports its map code to _OnClickMapItem.
            pItems[i].SetListener(_OnClickMapItem);
        }

        int nMinLevel = MapMoveManager.Instance.GetAreaMinLevel(nCurrentIndex);
        int nMaxLevel = MapMoveManager.Instance.GetAreaMaxLevel(nCurrentIndex);

        // The level label's parent stays hidden unless both area levels are non-zero.
        TxtLevel.transform.parent.gameObject.SetActive(false);
        if (nMinLevel != 0 && nMaxLevel != 0)
        {
            TxtLevel.transform.parent.gameObject.SetActive(true);
            TxtLevel.text = string.Format(Lean.LeanLocalization.GetText("UI_TEXT_989", true), nMinLevel, nMaxLevel);
        }
    }

    //맵에 보여질 퀘스트 갱신
    private void _RefreshQuestInfo()
    {
        // Hides every marker, then shows the one for the main quest's area and, when a sub quest
        // is active, the one for its goal gate's area.
        for (int i = 0; i < ObjQuest.Length; i++)
            ObjQuest[i].SetActive(false);

        //메인 퀘스트 가이드가 지역일 경우 해당 시안 좌표 마크 아이콘 표시
        int nGoalMap = DataUtil.GetInfo(QuestManager.Instance.m_pCurMainQuest.nCode, (int)DataUtil.INFO_TYPE.QUEST_GOAL_MAP);

        //이동 지역 보정
        nGoalMap = MapMoveManager.Instance.MapChange_Move(nGoalMap);
        // The marker index is the MAP_TOWN value; nSubMapIndex stays -1 without a sub quest and
        // matches no marker.
        int nMainQuestMapNo = Util.GetCode(8, 0, nGoalMap);
        int nMainMapIndex = DataUtil.GetInfo(nMainQuestMapNo, (int)DataUtil.INFO_TYPE.MAP_TOWN);
        
        int nSubMapIndex = -1;
        if (QuestManager.Instance.m_pCurSubQuest.nCode != 0)
        {   //게이트 퀘스트 추가
            int nSubQuestMapCode = DataUtil.GetInfo(QuestManager.Instance.m_pCurSubQuest.nCode, (int)DataUtil.INFO_TYPE.QUEST_GOAL_GATE);
            int nSubQuestMapNo = DataUtil.GetInfo(nSubQuestMapCode, (int)DataUtil.INFO_TYPE.MAP_TOWN);
            nSubMapIndex = nSubQuestMapNo;
        }

        for (int i = 0; i < ObjQuest.Length; i++)
        {
            if(i == nMainMapIndex || i == nSubMapIndex)
                ObjQuest[i].SetActive(true);
        }
    }

    private void _RefreshScroll(int index)
    {
        StartCoroutine("_SetTabIndex", index);
    }

    private IEnumerator _SetTabIndex(int index)
    {
        // Waits on GameGlobal.EndFrame before setting the tab.
        yield return GameGlobal.EndFrame;

        ObjTabContainer.SetIndex(index);
        _ChangeTab(index);

        int nCount = ObjTabContainer.GetCount();
        if (nCount > 0)
        {
            // Normalized scroll position: index 0 of 4 tabs gives 1 - 1/4 = 0.75, the last index
            // gives 0.
            _ScrollTo(1.0f - ((float)(index + 1) / (float)nCount));
        }
    }

    private void _ChangeTab(int index)
    {
        nCurrentIndex = index;
        _RefreshPanel();
    }

    //맵 아이템 클릭
    private void _OnClickMapItem(int mapCode)
    {
        // A gate in another area only switches the shown area; no move happens on that click.
        int nSelectMap = Util.GetNo(mapCode);
        int nMapIndex = DataUtil.GetInfo(mapCode, (int)DataUtil.INFO_TYPE.MAP_TOWN);
       
        //클릭된 맵이 현재 표시 중인 지역이 다를 경우 해당 지역으로 이동
        if(nCurrentIndex != nMapIndex){
            _RefreshScroll(nMapIndex);
            return;
        }

        // -2 and -1 show toasts, 0 opens the move popup, any other value does nothing.
        int check = MapMoveManager.Instance.MapMove_Check(mapCode);

        // 잠긴 맵 -
        if (check == -2)
        {
            Singleton<ToastManager>.Instance.ShowMessage(28);            
            return;
        }

        // 레벨이 부족합니다.
        if (check == -1)
        {
            Singleton<ToastManager>.Instance.ShowMessage(46);
            return;
        }        

        if( check == 0)
        {
            WorldMapMovePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/world_map/world_map_move_popup") as WorldMapMovePopup;
            popup.SetMapCode(mapCode);
            // Result 1 calls MapMovePopup_Check with mode 3; result 0 starts world-map auto move
            // and closes the menu; other results do nothing.
            popup.AddListener(((int result) =>
            {
                switch (result)
                {
                    case 1:
                        {
                            //광장으로 이동
                            Map.Instance.MapMovePopup_Check(nSelectMap, 3);
                        }
                        break;
                    case 0:
                        {
                            //자동 이동
                            AutoMove.Instance.SetAutoMove_WorldMap(nSelectMap, false, true);
							
                            //월드맵 창 닫기
                            Singleton<SceneController>.Instance.CloseView();
                        }
                        break;
                }
            }));                        
        }
    }
}
