/*
 * Tabbed limited costume list. The sub-tab index selects event data type 10 plus the tab, the
 * background named limited_bg_ plus the tab, and the type passed to each list item. A tab change
 * stores the index and refreshes. Each refresh clears rows and badges, rebuilds the rows, then
 * lights badges again from NotificationManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameEventLimitedCostumePanel : BaseListPanel
{
    private const int NOTI_TYPE_NORMAL = 0;
    private const int NOTI_TYPE_SPECIAL = 1;
    private const int NOTI_TYPE_LUXURY = 2;

    public Image ImgBg;

    public GameObject[] ObjNoti;

    private GameEventManager cEventManager = null;
    private List<CGameEventData> _Items;
    private int _CurrentType;

    protected override void Awake()
    {
        cEventManager = GameEventManager.Instance;

        base.Awake();

        var tabUI = GetComponentInChildren<BaseTabContainerUI>();
        if (tabUI != null)
        {
            tabUI.SetListener(_OnSubTabChanged);
        }
    }

    protected override void Start()
    {
        base.Start();
        // The first refresh after Start uses tab 1, so data type 11.
        _CurrentType = 1;
    }
    //=================================================
    // 초기화
    //=================================================
    private void _Initialize()
    {
        _ClearListItems();

        for (int i = 0; i < ObjNoti.Length; ++i)
        {
            ObjNoti[i].SetActive(false);
        }
    }

    //=================================================
    // 갱신
    //=================================================
    public override void OnRefresh()
    {
        _Initialize();

        // For example, tab 0 reads type 10 and tab 2 reads type 12.
        _Items = cEventManager.GetData(10 + _CurrentType);

        for (int i = 0; i < _Items.Count; i++)
        {
            var item = _InsertListItem().GetComponent<GameEventLimitedCostumeListItem>();
            item.Setup(_Items[i], _CurrentType, i);
            item.RefreshInfo();
        }

        ImgBg.sprite = IconPool.Instance.GetEventImage(string.Format("limited_bg_{0}", _CurrentType));

        _RefreshNoti();
    }

    private void _RefreshNoti()
    {
        // Badges 0 to 2 follow the normal, special and luxury flags regardless of the selected
        // tab, so ObjNoti needs at least three entries.
        if (NotificationManager.GetStatus(NotificationManager.TYPE_EVENT_LIMITED_COSTUME_NORMAL))
        {
            ObjNoti[0].SetActive(true);
        }

        if (NotificationManager.GetStatus(NotificationManager.TYPE_EVENT_LIMITED_COSTUME_SPECIAL))
        {
            ObjNoti[1].SetActive(true);
        }

        if (NotificationManager.GetStatus(NotificationManager.TYPE_EVENT_LIMITED_COSTUME_LUXURY))
        {
            ObjNoti[2].SetActive(true);
        }
    }

    private void _OnSubTabChanged(int index)
    {
        _CurrentType = index;

        OnRefresh();
    }
}
