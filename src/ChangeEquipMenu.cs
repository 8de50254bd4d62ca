/*
 * Shows the items returned for one equip type as a toggle list, keeps the chosen item in a detail
 * panel and sends an equip request for it. RefreshMenu reads the equip type from the menu data,
 * and OnRefresh rebuilds the rows for that type. Each row toggle passes its index to the selection
 * handler, which also decides whether the equip button shows. The equip handler first checks the
 * item with ItemManager and sends the network request only when the check returns zero or more;
 * the view closes when that request's listener runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ChangeEquipMenu : BaseListMenu
{
    public const string PATH = "prefabs/menu/game/change_equip_menu";

    public static readonly string[] TAB_LABELS = { "UI_TEXT_59" };

    public const int KEY_EQUIP_TYPE = 0;

    public GameObject InvenInfoPrefab;

    public Button BtnEquip;
    public ItemInvenDetailPanelUI ObjDetailInfo;

    private List<CItem> pInvenItems;
    private CItem pSelectItem;
    private ToggleGroup pListToggleGroup = null;
    private int _CurrentEquipType;

    public ChangeEquipMenu() : base(PATH, TAB_LABELS) { }

    protected override void Awake()
    {
        base.Awake();

        BtnEquip.onClick.AddListener(_OnClickEquip);
        // The equip button's parent stays hidden until an item that is not already equipped is
        // selected.
        BtnEquip.transform.parent.gameObject.SetActive(false);
    }

    public override void RefreshMenu(ChangeMenuInfo info)
    {
        base.RefreshMenu(info);
        
        // Without menu data the previous equip type is kept; the field starts at 0.
        if (info.Data != null)
        {
            _CurrentEquipType = info.GetData(KEY_EQUIP_TYPE);
        }
    }
    
    public override void OnRefresh()
    {
        _RefreshList();

        // pSelectItem is not reset by the rebuild, so the detail panel shows the earlier
        // selection, or null if none was made.
        ObjDetailInfo.RefreshInfo(pSelectItem);
    }

    void _RefreshList()
    {
        _ClearListItems();
        // Every row toggle joins the container's ToggleGroup, so turning one row on turns the
        // others off.
        pListToggleGroup = ListContainer.GetComponent<ToggleGroup>();

        pInvenItems = ItemInvenHelper.GetChangeEquipItems(_CurrentEquipType);
        for (var i = 0; i < pInvenItems.Count; i++)
        {
            GameObject oInvenListItem = _InsertListItem();

            Toggle oInvenListToggle = oInvenListItem.GetComponent<Toggle>();
            oInvenListToggle.group = pListToggleGroup;

            ItemInvenInfoUI oInvenInfo = oInvenListItem.GetComponentInChildren<ItemInvenInfoUI>();
            // A row without an info child gets one instantiated from InvenInfoPrefab and parented
            // under it.
            if (oInvenInfo == null)
            {
                GameObject oInvenInfoObject = GameObject.Instantiate<GameObject>(InvenInfoPrefab);
				oInvenInfoObject.transform.SetParent(oInvenListItem.transform);
                oInvenInfo = oInvenInfoObject.GetComponent<ItemInvenInfoUI>();
            }

            // A new message is made on each pass so each listener holds its own index; only the
            // switch to on selects the item.
            IntMessage message = new IntMessage(i);
            oInvenListToggle.onValueChanged.AddListener(delegate (bool value) {
                if (value) _OnClickInvenItem(message);
            });

            oInvenInfo.RefreshInfo(pInvenItems[i]);
        }
    }

    void _OnClickInvenItem(IntMessage message)
    {
        pSelectItem = pInvenItems[message.value];
        if (pSelectItem == null) return;
        ObjDetailInfo.RefreshInfo(pSelectItem);
        // The button area shows only for an item that is not equipped yet.
        BtnEquip.transform.parent.gameObject.SetActive(!pSelectItem.bIsEquip);
    }

    void _OnClickEquip()
    {
        if (pSelectItem == null) return;

        if (pSelectItem.bIsEquip)
            return;
        
        int result = ItemManager.Instance.CheckEquipItem(pSelectItem);
        // A negative result stops here with a toast: -1 shows message 77 and any other negative
        // value shows 61.
        if (result < 0)
        {
            if (result == -1)
                Singleton<ToastManager>.Instance.ShowMessage(77);
            else
                Singleton<ToastManager>.Instance.ShowMessage(61);
            return;
        }

        // The factory result is cast to EquipItemProtocol, and the item is sent by its database
        // id.
        var protocol = (EquipItemProtocol)ProtocolFactory.Create(109);
        protocol.ItemID = pSelectItem.nDBID;
        protocol.SetListener(() =>
        {
            Singleton<SceneController>.Instance.CloseView();
        });

        Singleton<GameNetwork>.Instance.SendProtocol(protocol);
    }
}
