/*
 * Shows one item in detail. The caller sets Item after creating the popup, by database id or by
 * passing a CItem directly. On its first frame the popup activates exactly one of three sub-views
 * (equipment, costume or miscellaneous) according to the item's category. OK closes it with result
 * 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class DetailItemInfoPopup : BasePopup
{
    public const string PATH = "prefabs/popup/info/detail_item_info_popup";

    /// <summary>
    /// Must be assigned through SetItem before Start runs, because the view is built only once, in
    /// Start.
    /// </summary>
    public CItem Item { get; private set; }

    public EquipmentDetailInfoUI    ObjEquipDatailInfo;
    public EtcItemDetailInfoUI      ObjEtcItemDatailInfo;
    public CostumeDetailInfoUI      ObjCostumeDatailInfo;

    public Button BtnOK;

    public DetailItemInfoPopup() : base(PATH)
    { }

    protected override void Awake()
    {
        base.Awake();

        BtnOK.onClick.AddListener(() =>
        {
            _ClosePopup(0);
        });
    }

    private void Start()
    {
        _RefreshInfo();
    }

    private void OnDestroy()
    {
        Item = null;
    }


    public void SetItem(long dbid)
    {
        // Looks the item up in the inventory; an unknown id leaves Item null and all three
        // sub-views hidden.
        Item = Inventory.Instance.GetItem(dbid);
    }

    public void SetItem(CItem item)
    {
        Item = item;
    }

    private void _RefreshInfo()
    {
        // Every sub-view is hidden first, so a null item, a zero code or a category not listed
        // below leaves the popup empty.
        ObjEquipDatailInfo.gameObject.SetActive(false);
        ObjEtcItemDatailInfo.gameObject.SetActive(false);
        ObjCostumeDatailInfo.gameObject.SetActive(false);

        if (Item == null || Item.nCode == 0)
        {
            return;
        }

        int category = Util.GetCategory(Item.nCode);

        switch (category)
        {
            case 1:
                ObjEquipDatailInfo.gameObject.SetActive(true);
                // The second argument is passed as null here.
                ObjEquipDatailInfo.RefreshInfo(Item, null);
                break;

            case 2:
            case 3:
                ObjCostumeDatailInfo.gameObject.SetActive(true);
                ObjCostumeDatailInfo.RefreshInfo(Item);
                break;

            case 4:
            case 33:
                ObjEtcItemDatailInfo.gameObject.SetActive(true);
                ObjEtcItemDatailInfo.RefreshInfo(Item);
                break;
        }
    }
}
