/*
 * Runs the item smelt screen: the target item named by the parent menu, one material picked from a
 * grid of candidates, and a preview one class higher. Until a material is picked, the material
 * slot shows the required material's icon and a "name : count" text. Picking one swaps in an info
 * view with the usable amount and reveals the smelt button with its gold cost. The grid toggles
 * share one ToggleGroup, so one material is chosen at a time. After confirmation,
 * ItemGrowManager.DoSmelt performs the smelt.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Lean;

/// <summary>
/// 아이템 제련 패널
/// </summary>
public class GrowItemSmeltPanel : BaseGridPanel
{
	public GameObject InvenInfoPrefab;

    public Text		TxtTitle		;
		
	public GameObject ObjTargetItem;
    public GameObject ObjMaterialItem;
    public GameObject ObjAfterItem;

    /// <summary>
    /// Shows the required material's name and count while the info view is hidden.
    /// </summary>
    public Text TxtMaterial;
    /// <summary>
    /// Icon of the required material, shown in the empty material slot.
    /// </summary>
    public Image ImgBackItem;

    public BuyButtonUI BtnSmelt;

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
    /// Preview of the smelt result; it stays null for legend-class targets.
    /// </summary>
    private CItem pAfterItem;

    private List<CItem> pInvenItems;

    /// <summary>
    /// Taken from the grid container and given to every grid toggle, so the material choices are
    /// mutually exclusive.
    /// </summary>
    private ToggleGroup pListToggleGroup;

    protected override void Awake()
    {
        base.Awake();
        cInventory = Inventory.Instance;
        cItemGrowManager = ItemGrowManager.Instance;
        cItemManager = ItemManager.Instance;
        cParentMenu = GetComponentInParent<GrowItemMenu>();
        pListToggleGroup = GridContainer.GetComponent<ToggleGroup>();

        BtnSmelt.gameObject.GetComponent<Button>().onClick.AddListener(_OnClickSmelt);
    }

    protected override void Start()
    {
        // _Initilize and OnRefresh use these views, so they are created here under their slot
        // objects.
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
        pAfterItem = null;
        BtnSmelt.transform.parent.gameObject.SetActive(false);
        // The material view stays hidden and the text hint is shown until a material is picked.
        pMaterialInfo.gameObject.SetActive(false);
        TxtMaterial.gameObject.SetActive(true);
    }

    private void _SetAfterItem()
    {
        // Same rule as the compose preview: upgrade 5, class plus one, transcend 0. For example,
        // class 1 at upgrade 7 previews as class 2 at upgrade 5. Legend targets keep a null
        // preview.
        if (pTargetItem.prClass.GetValue() != DefineItem.ITEM_CLS_LEGEND)
        {
            // A separate item from GetNewItem receives the copy, so the target stays unchanged.
            pAfterItem = cInventory.GetNewItem();
            pTargetItem.CopyTo(pAfterItem);
            pAfterItem.prUpGrade.SetValue(5);
            pAfterItem.prClass.AddValue(+1);
            pAfterItem.prTranscend.SetValue(0);
        }

        pAfterInfo.RefreshInfo(pAfterItem, DefineItem.ITEM_INVENINFO_DEFAULT, 0);
    }

    public override void OnRefresh()
    {
        _Initilize();

        nTargetID = cParentMenu.GetTargetID();
        pTargetItem = cInventory.GetItem(nTargetID);
        pTargetInfo.RefreshInfo(pTargetItem, DefineItem.ITEM_INVENINFO_DEFAULT, 0);

        int nClass = pTargetItem.prClass.GetValue();
        if (pTargetItem != null)
        {
            TxtTitle.text = ItemManager.ConvertDetailTitle (pTargetItem);
            TxtTitle.color = DefineColor.GetItemColor(nClass);
        }

        if (cItemGrowManager.NotSmeltImage(pTargetItem))
        {
            pTargetInfo.RefreshUpgrade(true);
        }

        // The required material's code and count come from the target; the code also picks the
        // background icon.
        int nMaterialCode = cItemGrowManager.GetSmeltMaterialCode(pTargetItem);
        int nMaterialCount = cItemGrowManager.GetSmeltMaterialCount(pTargetItem);
        // For example, a required count of 3 shows as the material's name, a colon and 3.
        TxtMaterial.text = string.Format("{0} : {1}", DataUtil.GetText(nMaterialCode), nMaterialCount);
        ImgBackItem.sprite = IconPool.Instance.GetIcon(nMaterialCode);
            
        // The list, the slot and the preview all read pTargetItem, so they run after it is loaded.
        _RefreshList();
        _RefreshSelectItem();
        _SetAfterItem();
    }

    private void _RefreshList()
    {
        _ClearGridItems();
        pInvenCheckObjs.Clear();
        pInvenItems = ItemInvenHelper.GetSmeltMaterialItems(pTargetItem);

        for (int i = 0; i < pInvenItems.Count; i++)
        {
            GameObject gridItem = _InsertGridItem();
            Toggle togGridItem = gridItem.GetComponent<Toggle>();
            ItemInvenInfoUI invenInfo = gridItem.GetComponentInChildren<ItemInvenInfoUI>();
            // A reused grid cell already holds an info view; a new one is created only when it
            // lacks one.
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
            // A separate IntMessage per cell keeps each closure tied to its own index instead of
            // the shared loop variable.
            var message = new IntMessage(i);
            togGridItem.onValueChanged.AddListener((bool value) => { _OnClickInvenItem(value, message); });

            invenInfo.RefreshInfo(pInvenItems[i], DefineItem.ITEM_INVENINFO_DEFAULT, 0);
            // The cell prefab needs a child named _o_CheckMark; its position in pInvenCheckObjs
            // matches the item's index in pInvenItems.
            pInvenCheckObjs.Add(gridItem.transform.FindChild("_o_CheckMark").gameObject);
            pInvenCheckObjs[i].SetActive(false);
        }
    }

    private void _RefreshSelectItem()
    {
        // MaterialItem
        if (pMaterialItem == null)
        {
            // Legend targets hide both the icon and the text, leaving the slot empty.
            if (pTargetItem.prClass.GetValue() == DefineItem.ITEM_CLS_LEGEND)
            {
                ImgBackItem.gameObject.SetActive(false);
                TxtMaterial.gameObject.SetActive(false);
            }
            else
            {
                ImgBackItem.gameObject.SetActive(true);
            }
        }
        else
        {
            ImgBackItem.gameObject.SetActive(false);
            pMaterialInfo.gameObject.SetActive(true);
            // The slot shows the smaller of the owned and required amounts. For example, owning 2
            // of a required 5 shows 2, and owning 8 shows 5.
            int nMaterialCount = cItemGrowManager.GetSmeltMaterialCount(pTargetItem);
            int nInvenCount = cInventory.GetBundle(pMaterialItem.nCode);
            pMaterialInfo.RefreshInfo(pMaterialItem, DefineItem.ITEM_INVENINFO_DEFAULT, Util.MIN(nInvenCount, nMaterialCount));

            BtnSmelt.SetLabel(Lean.LeanLocalization.GetText("UI_TEXT_944"));
            BtnSmelt.transform.parent.gameObject.SetActive(true);
            // The button shows the gold cost that GetSmeltCost gives for this target.
            BtnSmelt.Refresh(DefineItem.ITEM_MONEY_GOLD, cItemGrowManager.GetSmeltCost(pTargetItem));
        }
    }

    private void _OnClickInvenItem(bool isClicked, IntMessage message)
    {
        if (isClicked)
        {
            pInvenCheckObjs[message.value].SetActive(true);
            // The material is the list item itself, not a copy.
            pMaterialItem = pInvenItems[message.value];
            _RefreshSelectItem();
        }
        else
        {
            // Deselecting only hides the check mark; pMaterialItem and the button stay as they
            // were.
            pInvenCheckObjs[message.value].SetActive(false);
        }
    }

    private void _OnClickSmelt()
    {
        // When CheckSmelt returns false, no popup opens. The callback reads pTargetItem and
        // pMaterialItem when the player answers.
        if (cItemGrowManager.CheckSmelt(pTargetItem, pMaterialItem))
        {
            var popup = PopupController.Instance.AppendPopup(ConfirmPopup.PATH);
            popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_149_TITLE"));
            popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_149_DESC"));
            popup.AddListener((result) =>
            {
                if (result == ConfirmPopup.RESULT_YES)
                {
                    cItemGrowManager.DoSmelt(pTargetItem, pMaterialItem);
                }
            });
        }
    }
}
