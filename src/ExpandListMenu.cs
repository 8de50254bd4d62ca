/*
 * Lists expansion entries for the inventory, the pet inventory or blessings, with the kind taken
 * from the menu data. RefreshMenu stores the type, sets the title and shows the help button only
 * for blessings. OnRefresh builds as many rows as DataUtil reports and binds each row's button to
 * its own CExpandItemInfo. A click dispatches on that info's type to Inventory or BlessingManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ExpandListMenu : BaseListMenu
{
    public const string PATH = "prefabs/menu/expand/expand_list_menu";

    public const int TYPE_INVEN = 0;
    public const int TYPE_PET = 1;
    public const int TYPE_BLESSING = 2;

    public const int KEY_EXPAND_TYPE = 0;

    public Text TxtTitle;

    public Button BtnHelp;

    private List<CExpandItemInfo> pItems;

    private int _Type;

    public ExpandListMenu() : base(PATH, null) { }

    protected override void Awake()
    {
        base.Awake();

        BtnHelp.onClick.AddListener(delegate
        {
            Singleton<SceneController>.Instance.AppendMenu(
                new ChangeMenuInfo(1, "prefabs/menu/help/help_menu", 0)
            );
        });
    }

    public override void RefreshMenu(ChangeMenuInfo info)
    {
        base.RefreshMenu(info);

        if (info.Data != null)
        {
            // The help button is hidden first and shown again only for the blessing type.
            BtnHelp.gameObject.SetActive(false);

            _Type = info.GetData(KEY_EXPAND_TYPE);

            if (_Type == TYPE_BLESSING)
            {
                BtnHelp.gameObject.SetActive(true);
                TxtTitle.text = Lean.LeanLocalization.GetText("UI_TEXT_25");
            }
            else
            {
                // The inventory and pet types share one title.
                TxtTitle.text = Lean.LeanLocalization.GetText("UI_TEXT_926");
            }
        }
    }

    public override void OnRefresh()
    {
        _ClearListItems();
        int count;
        // Blessings read the count with 1 as the second argument; both inventory kinds use 0.
        if(_Type == TYPE_BLESSING)
        {
            count = DataUtil.GetCount(23, 1);
        }
        else
        {
            count = DataUtil.GetCount(23, 0);
        }
        for (int i = 0; i < count; i++)
        {
            var item = _InsertListItem().GetComponent<ExpandListItem>();
            var itemInfo = new CExpandItemInfo(_Type, i);
            item.RefreshInfo(itemInfo);
            // The lambda captures this pass's itemInfo, so each row acts on its own index.
            item.AddListener(() => OnClickExpandButton(itemInfo));
        }

        _ScrollToFirst();
    }

    void OnClickExpandButton(CExpandItemInfo info)
    {
        // A type outside the three constants does nothing.
        if (info.nType == TYPE_INVEN)
            Inventory.Instance.ExpandItemInven(info);
        else if (info.nType == TYPE_PET)
            Inventory.Instance.ExpandPetInven(info);
        else if (info.nType == TYPE_BLESSING)
            BlessingManager.Instance.BuyBlessing(info);
    }
}
