/*
 * Shows the item compose screen: the target item named by the parent menu, a material slot and a
 * preview of the result one class higher. OnRefresh resets the state, loads the target, rebuilds
 * the material grid, and then fills the material slot and the preview, in that order. The grid
 * toggles share one ToggleGroup, so only one material is picked at a time. Picking one stores it
 * in pMaterialItem and sets IsMaterial, which reveals the compose button with its gold cost.
 * Composing asks for confirmation before ItemGrowManager.DoCompose runs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Lean;

/// <summary>
/// 아이템 합성 패널
/// </summary>
public class GrowItemComposePanel : BaseGridPanel
{
	/// <summary>
	/// Prefab holding an ItemInvenInfoUI, cloned for the three slots and for any grid cell that
	/// lacks one.
	/// </summary>
	public GameObject InvenInfoPrefab;

    public Text		TxtTitle		;
		
	public GameObject ObjTargetItem;
    public GameObject ObjMaterialItem;
    public GameObject ObjAfterItem;

    public BuyButtonUI BtnCompose;

    private ItemGrowManager cItemGrowManager;
    private ItemManager cItemManager;
    private GrowItemMenu cParentMenu;
    private Inventory cInventory;

    private ItemInvenInfoUI pTargetInfo;
    private ItemInvenInfoUI pMaterialInfo;
    private ItemInvenInfoUI pAfterInfo;

    private List<GameObject> pInvenCheckObjs = new List<GameObject>();

    private long nTargetID;
    private CItem pTargetItem;
    private long nMaterialID;
    private CItem pMaterialItem;
    /// <summary>
    /// Preview of the compose result; it stays null for legend-class targets, because _Initilize
    /// clears it and _SetAfterItem only builds it below that class.
    /// </summary>
    private CItem pAfterItem;

    private List<CItem> pInvenItems;

    private ToggleGroup pListToggleGroup;

    /// <summary>
    /// True while a real grid item is the material, and false while pMaterialItem is only the
    /// generated placeholder or after the chosen toggle is turned off. _Initilize leaves it as it
    /// is.
    /// </summary>
    private bool IsMaterial;

    protected override void Awake()
    {
        base.Awake();
        cInventory = Inventory.Instance;
        cItemGrowManager = ItemGrowManager.Instance;
        cItemManager = ItemManager.Instance;
        cParentMenu = GetComponentInParent<GrowItemMenu>();
        // Toggles in this group are mutually exclusive, so selecting one material turns the
        // previous one off.
        pListToggleGroup = GridContainer.GetComponent<ToggleGroup>();

        BtnCompose.gameObject.GetComponent<Button>().onClick.AddListener(_OnClickCompose);

        IsMaterial = false;
    }

    protected override void Start()
    {
        // OnRefresh draws into all three views, so they are created here and parented under their
        // slot objects.
        pTargetInfo = GameObject.Instantiate(InvenInfoPrefab).GetComponent<ItemInvenInfoUI>();
        pTargetInfo.transform.SetParent(ObjTargetItem.transform);

        pMaterialInfo = GameObject.Instantiate(InvenInfoPrefab).GetComponent<ItemInvenInfoUI>();
        pMaterialInfo.transform.SetParent(ObjMaterialItem.transform);

        pAfterInfo = GameObject.Instantiate(InvenInfoPrefab).GetComponent<ItemInvenInfoUI>();
        pAfterInfo.transform.SetParent(ObjAfterItem.transform);

        base.Start();
    }

    private void _Initilize()
    {
        pTargetItem = null;
        pMaterialItem = null;
        pAfterItem = null;
        // The button's parent is the whole button area; it stays hidden until _RefreshSelectItem
        // sees a real material.
        BtnCompose.transform.parent.gameObject.SetActive(false);
    }

    private void _SetAfterItem()
    {
        // The preview copies the target, resets upgrade to 5, raises class by one and clears
        // transcend. For example, a target at class 2, upgrade 9, transcend 1 previews as class 3,
        // upgrade 5, transcend 0. Legend targets get no preview, so RefreshInfo receives null.
        if (pTargetItem.prClass.GetValue() != DefineItem.ITEM_CLS_LEGEND)
        {
            // The copy goes into a separate item from GetNewItem, so the target itself is not
            // altered.
            pAfterItem = cInventory.GetNewItem();
            pTargetItem.CopyTo(pAfterItem);
            pAfterItem.prUpGrade.SetValue(5);
            pAfterItem.prClass.AddValue(+1);
            pAfterItem.prTranscend.SetValue(0);
        }

        pAfterInfo.RefreshInfo(pAfterItem, DefineItem.ITEM_INVENINFO_CLASS, 0);
    }

    public override void OnRefresh()
    {
        _Initilize();

        // The ID is the one stored by the parent menu's last RefreshMenu.
        nTargetID = cParentMenu.GetTargetID();
        pTargetItem = cInventory.GetItem(nTargetID);
        pTargetInfo.RefreshInfo(pTargetItem, DefineItem.ITEM_INVENINFO_DEFAULT, 0);
        // Title text and color follow the target's class, and are left as they were when no item
        // matches the ID.
        if (pTargetItem != null)
        {
            TxtTitle.text = ItemManager.ConvertDetailTitle (pTargetItem);
            TxtTitle.color = DefineColor.GetItemColor(pTargetItem.prClass.GetValue());
        }

        if (cItemGrowManager.NotComposeImage(pTargetItem))
        {
            pTargetInfo.RefreshUpgrade(true);
        }
        
        // The list, the material slot and the preview all read pTargetItem, so they run after it
        // is loaded and rely on it being found.
        _RefreshList();
        _RefreshSelectItem();
        _SetAfterItem();
    }

    private void _RefreshList()
    {
        _ClearGridItems();
        // Check marks are rebuilt in step with the grid, so pInvenCheckObjs[i] always belongs to
        // pInvenItems[i].
        pInvenCheckObjs.Clear();
        pInvenItems = ItemInvenHelper.GetComposeMaterialItems(pTargetItem);

        for (int i = 0; i < pInvenItems.Count; i++)
        {
            GameObject gridItem = _InsertGridItem();
            Toggle togGridItem = gridItem.GetComponent<Toggle>();
            ItemInvenInfoUI invenInfo = gridItem.GetComponentInChildren<ItemInvenInfoUI>();
            // A reused grid cell already holds an info view; a new one is instantiated only when
            // the cell lacks it.
            if (invenInfo == null)
            {
                GameObject pObjInfo = GameObject.Instantiate(InvenInfoPrefab);
                pObjInfo.transform.SetParent(gridItem.transform);
                invenInfo = pObjInfo.GetComponent<ItemInvenInfoUI>();
            }

            togGridItem.group = pListToggleGroup;
            // isOn is cleared before the listener is attached, so this reset does not call
            // _OnClickInvenItem.
            togGridItem.isOn = false;
            // Each cell gets its own IntMessage, so the closure reports that cell's index rather
            // than the final value of the shared loop variable.
            var message = new IntMessage(i);
            togGridItem.onValueChanged.AddListener((bool value) => { _OnClickInvenItem(value, message); });

            invenInfo.RefreshInfo(pInvenItems[i], DefineItem.ITEM_INVENINFO_DEFAULT, 0);
            // The cell prefab needs a child named _o_CheckMark; otherwise FindChild returns null
            // and reading .gameObject throws.
            pInvenCheckObjs.Add(gridItem.transform.FindChild("_o_CheckMark").gameObject);
            pInvenCheckObjs[i].SetActive(false);
        }
    }

    private void _RefreshSelectItem()
    {
        // MaterialItem
        if (pMaterialItem == null)
        {
            // With nothing picked yet, the slot shows a placeholder drawn in class mode. It is a
            // copy of the target with DB ID 0, unequipped, at ITEM_UPGRADE_MAX and with transcend
            // 0. Legend targets get no placeholder.
            if (pTargetItem.prClass.GetValue() != DefineItem.ITEM_CLS_LEGEND)
            {
                pMaterialItem = cInventory.GetNewItem();
                pTargetItem.CopyTo(pMaterialItem);
                pMaterialItem.nDBID = 0;
                pMaterialItem.bIsEquip = false;
                pMaterialItem.prUpGrade.SetValue(DefineItem.ITEM_UPGRADE_MAX);
                pMaterialItem.prTranscend.SetValue(0);
            }    
        }
        else if (IsMaterial == true)
        {
            // Reached only after a grid item was picked; the button shows the gold cost that
            // GetComposeCost gives for this target.
            BtnCompose.SetLabel(Lean.LeanLocalization.GetText("UI_TEXT_849"));
            BtnCompose.transform.parent.gameObject.SetActive(true);
            BtnCompose.Refresh(DefineItem.ITEM_MONEY_GOLD, cItemGrowManager.GetComposeCost(pTargetItem));
        }

        // A real material uses the default info mode; the placeholder uses the class mode.
        if (IsMaterial == true)
        {
            pMaterialInfo.RefreshInfo(pMaterialItem, DefineItem.ITEM_INVENINFO_DEFAULT, 0);
        }
        else
            pMaterialInfo.RefreshInfo(pMaterialItem, DefineItem.ITEM_INVENINFO_CLASS, 0);
    }

    private void _OnClickInvenItem(bool isClicked, IntMessage message)
    {
        if (isClicked)
        {
            pInvenCheckObjs[message.value].SetActive(true);
            // The material is the list item itself, not a copy.
            pMaterialItem = pInvenItems[message.value];
            
            IsMaterial = true;
            _RefreshSelectItem();
        }
        else
        {
            // Turning a toggle off clears IsMaterial and the check mark, but keeps pMaterialItem
            // and does not redraw the slot.
            IsMaterial = false;
            pInvenCheckObjs[message.value].SetActive(false);
        }
    }

    private void _OnClickCompose()
    {
        // When CheckCompose returns false, no popup opens and nothing else happens.
        if (cItemGrowManager.CheckCompose(pTargetItem, pMaterialItem))
        {
            var popup = PopupController.Instance.AppendPopup(ConfirmPopup.PATH);
            popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_26_TITLE"));
            popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_26_DESC"));
            // The callback reads pTargetItem and pMaterialItem when the player answers, not when
            // the popup opened.
            popup.AddListener((result) =>
            {
                if (result == ConfirmPopup.RESULT_YES)
                {
                    cItemGrowManager.DoCompose(pTargetItem, pMaterialItem);
                }
            });
        }
    }
}
