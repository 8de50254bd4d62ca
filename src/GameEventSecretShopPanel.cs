/*
 * Tabbed secret shop list. The sub-tab selects event data type 7 plus the tab, the background
 * named secret_bg_ plus the tab, and the sub-type given to each GameEventSecretShopListItem. Each
 * refresh clears rows and badges, rebuilds one row per entry through Setup then RefreshInfo, and
 * lights the three tier badges again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameEventSecretShopPanel : BaseListPanel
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
        if(tabUI != null)
        {
            tabUI.SetListener(_OnSubTabChanged);
        }
    }

    protected override void Start()
    {
        base.Start();
        // The first refresh after Start uses tab 1, so data type 8.
        _CurrentType = 1;
    }
    //=================================================
    // 초기화
    //=================================================
    private void _Initialize()
    {
        _ClearListItems();

        for(int i = 0; i < ObjNoti.Length; ++i)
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

        _Items = cEventManager.GetData(7 + _CurrentType);

		for (int i = 0; i < _Items.Count; i++)
		{
            var item = _InsertListItem().GetComponent<GameEventSecretShopListItem>();
            // Setup must come before RefreshInfo, which reads the cash code and day that Setup
            // stores; i becomes a 1-based day there.
            item.Setup(_Items[i], _CurrentType, i);
            item.RefreshInfo();
        }

        ImgBg.sprite = IconPool.Instance.GetEventImage(string.Format("secret_bg_{0}", _CurrentType));

        _RefreshNoti();
    }

    private void _RefreshNoti()
    {
        // Badge lighting does not depend on the selected tab, so ObjNoti needs at least three
        // entries.
        if (NotificationManager.GetStatus(NotificationManager.TYPE_EVENT_SECRET_NORMAL))
        {
            ObjNoti[0].SetActive(true);
        }

        if (NotificationManager.GetStatus(NotificationManager.TYPE_EVENT_SECRET_SPECIAL))
        {
            ObjNoti[1].SetActive(true);
        }

        if (NotificationManager.GetStatus(NotificationManager.TYPE_EVENT_SECRET_LUXURY))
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
