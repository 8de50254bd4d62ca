/*
 * Shows the panel for advancing one inventory item: the target item, a preview of the advanced
 * result, the required material with its count, and a toggle list of candidate material items.
 * OnRefresh drives a pass: it clears the selection state, loads the target by the ID the parent
 * GrowItemMenu supplies, fills the title, description and material text, then rebuilds the list,
 * updates the selection area and builds the preview, in that order. Choosing a list row stores it
 * as the material and shows the advance button. Clicking that button asks ItemGrowManager to check
 * the pair, opens a confirm popup and calls DoAdvance only when the popup reports result 0.
 */
using Lean;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GrowItemAdvancePanel : BaseGridPanel
{
    /// <summary>
    /// Cloned once for each of the target, material and preview slots in Start, and again for any
    /// list row that has no ItemInvenInfoUI of its own.
    /// </summary>
    public GameObject InvenInfoPrefab;
    public Text TxtTitle;
    public Text TxtDesc;
    public GameObject ObjTargetItem;
    public GameObject ObjMaterialItem;
    public GameObject ObjAfterItem;
    public Text TxtMaterial;

    public Image ImgBackItem;
    public BuyButtonUI BtnAdvance;

    private ItemGrowManager cItemGrowManager;
    private ItemManager cItemManager;
    private GrowItemMenu cParentMenu;
    private Inventory cInventory;

    /// <summary>
    /// Check-mark objects in the same order as pInvenItems and the grid rows, so a row index from a
    /// toggle callback selects the matching entry in both lists.
    /// </summary>
    private List<GameObject> pInvenCheckObjs = new List<GameObject>();

    private ItemInvenInfoUI pTargetInfo;
    private ItemInvenInfoUI pMaterialInfo;
    private ItemInvenInfoUI pAfterInfo;

    private long nTargetID;
    private CItem pTargetItem;
    private long nMaterialID;
    private CItem pMaterialItem;
    /// <summary>
    /// Preview item taken from Inventory.GetNewItem and filled from the target in _SetAfterItem; it
    /// is only displayed here.
    /// </summary>
    private CItem pAfterItem;

    private List<CItem> pInvenItems;

    private ToggleGroup pListToggleGroup;

    protected override void Awake()
    {
        base.Awake();

        cInventory = Inventory.Instance;
        cItemGrowManager = ItemGrowManager.Instance;
        cItemManager = ItemManager.Instance;
        cParentMenu = GetComponentInParent<GrowItemMenu>();
        // Rows are put in this group so that turning one toggle on turns the previously selected
        // one off.
        pListToggleGroup = GridContainer.GetComponent<ToggleGroup>();

        BtnAdvance.gameObject.GetComponent<Button>().onClick.AddListener(_OnClickAdvance);
    }

    protected override void Start()
    {
        // The three info widgets are created here rather than in Awake, before base.Start, so
        // OnRefresh and _Initilize can use them only after Start has run; each widget's own Start
        // then stretches it to fill its slot.
        pTargetInfo = Instantiate<GameObject>(InvenInfoPrefab).GetComponent<ItemInvenInfoUI>();
        pTargetInfo.transform.SetParent(ObjTargetItem.transform);

        pMaterialInfo = Instantiate<GameObject>(InvenInfoPrefab).GetComponent<ItemInvenInfoUI>();
        pMaterialInfo.transform.SetParent(ObjMaterialItem.transform);

        pAfterInfo = Instantiate<GameObject>(InvenInfoPrefab).GetComponent<ItemInvenInfoUI>();
        pAfterInfo.transform.SetParent(ObjAfterItem.transform);

        base.Start();
    }

    private void _Initilize()
    {
        pTargetItem = null;
        // Hides the advance button's parent and the material widget until a material row is chosen
        // in _RefreshSelectItem.
        BtnAdvance.transform.parent.gameObject.SetActive(false);
        pMaterialInfo.gameObject.SetActive(false);
    }

    private void _SetAfterItem()
    {
        pAfterItem = cInventory.GetNewItem();
        pTargetItem.CopyTo(pAfterItem);
        // Rounds the level down to a multiple of ten and adds ten: level 37 gives 37/10 = 3, so
        // 40; level 40 gives 50.
        pAfterItem.prLevel.SetValue((pTargetItem.prLevel.GetValue() / 10) * 10 + 10);
        // Class is lowered by one, except at 0, so the preview class never becomes negative.
        if (pAfterItem.prClass.GetValue() != 0)
        {
            pAfterItem.prClass.AddValue(-1);
        }
        pAfterItem.prTranscend.SetValue(0);

        pAfterInfo.RefreshInfo(pAfterItem);
    }

    public override void OnRefresh()
    {
        _Initilize();

        nTargetID = cParentMenu.GetTargetID();
        pTargetItem = cInventory.GetItem(nTargetID);
        pTargetInfo.RefreshInfo(pTargetItem);

        int itemClass = pTargetItem.prClass.GetValue();

        if (pTargetItem != null)
        {
            TxtTitle.text = ItemManager.ConvertDetailTitle(pTargetItem);
            TxtTitle.color = DefineColor.GetItemColor(itemClass);

            // Same next-level rule as _SetAfterItem, so the description and the preview show the
            // same level.
            int nextLevel = (pTargetItem.prLevel.GetValue() / 10) * 10 + 10;
            TxtDesc.text = string.Format(LeanLocalization.GetText("UI_TEXT_79"), nextLevel);
        }

        int materialCode = cItemGrowManager.GetAdvanceMaterialCode(pTargetItem);
        int materialCount = cItemGrowManager.GetAdvanceMaterialCount(pTargetItem);
        // Shown as "name : count", using the material code's text and the count the manager
        // requires.
        TxtMaterial.text = string.Format("{0} : {1}", DataUtil.GetText(materialCode, 0), materialCount);

        // The required material's icon acts as a placeholder until a material row is chosen.
        ImgBackItem.sprite = IconPool.Instance.GetIcon(materialCode);

        // _SetAfterItem comes last and copies from pTargetItem, so it needs the target loaded
        // above.
        _RefreshList();
        _RefreshSelectItem();
        _SetAfterItem();
    }

    private void _RefreshList()
    {
        // Rows and check marks are both cleared so the row indexes restart at 0 and stay aligned
        // with the new pInvenItems.
        _ClearGridItems();
        pInvenCheckObjs.Clear();

        pInvenItems = ItemInvenHelper.GetAdvanceMaterialItems(pTargetItem);
        for (int i = 0; i < pInvenItems.Count; i++)
        {
            GameObject item = _InsertGridItem();

            Toggle toggle = item.GetComponent<Toggle>();
            ItemInvenInfoUI itemInfo = item.GetComponentInChildren<ItemInvenInfoUI>();

            // A grid row may already contain an info widget; a new one is added only when none is
            // found.
            if (itemInfo == null)
            {
                GameObject goItem = Instantiate<GameObject>(InvenInfoPrefab);
                goItem.transform.SetParent(item.transform);
                itemInfo = goItem.GetComponent<ItemInvenInfoUI>();
            }
            toggle.group = pListToggleGroup;
            // isOn is reset before this pass adds its listener, so the reset does not call
            // _OnClickInvenItem through the new listener.
            toggle.isOn = false;

            // The row index is captured in its own IntMessage per row, so each lambda keeps its
            // own index rather than the loop variable.
            IntMessage message = new IntMessage(i);
            toggle.onValueChanged.AddListener((value) =>
            {
                _OnClickInvenItem(value, message);
            });

            itemInfo.RefreshInfo(pInvenItems[i]);

            pInvenCheckObjs.Add(item.transform.FindChild("_o_CheckMark").gameObject);
            
            pInvenCheckObjs[i].SetActive(false);
        }
    }

    private void _RefreshSelectItem()
    {
        // Without a chosen material only the placeholder icon shows; the button and material
        // widget stay hidden from _Initilize.
        if (pMaterialItem == null)
        {
            ImgBackItem.gameObject.SetActive(true);
            return ;
        }

        ImgBackItem.gameObject.SetActive(false);
        pMaterialInfo.gameObject.SetActive(true);

        int itemNeedCout = cItemGrowManager.GetAdvanceMaterialCount(pTargetItem);
        int itemHaveCount = cInventory.GetBundle(pMaterialItem.nCode);
        // The count shown is capped at the need: having 3 of 5 shows 3, having 8 of 5 shows 5.
        pMaterialInfo.RefreshInfo(pMaterialItem, 0, Util.MIN(itemHaveCount, itemNeedCout));

        BtnAdvance.SetLabel(LeanLocalization.GetText("UI_TEXT_850"));
        BtnAdvance.transform.parent.gameObject.SetActive(true);
        // The button gets its label, becomes visible and receives the advance cost from
        // ItemGrowManager for the current target.
        BtnAdvance.Refresh(1, cItemGrowManager.GetAdvanceCost(pTargetItem));
    }

    private void _OnClickInvenItem(bool isClicked, IntMessage message)
    {
        if (isClicked)
        {
            // Turning a row on marks it and makes it the material; turning it off only hides its
            // check mark, so the last chosen material stays selected.
            pInvenCheckObjs[message.value].SetActive(true);
            pMaterialItem = pInvenItems[message.value];
            _RefreshSelectItem();
        }
        else
        {
            pInvenCheckObjs[message.value].SetActive(false);
        }
    }

    private void _OnClickAdvance()
    {
        // When CheckAdvance returns false the click does nothing here.
        if (cItemGrowManager.CheckAdvance(pTargetItem, pMaterialItem))
        {
            BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
            popup.SetTitle(LeanLocalization.GetText("DT_POPUP_33_TITLE"));
            popup.SetDescription(LeanLocalization.GetText("DT_POPUP_33_DESC"));

            popup.AddListener((result) =>
            {
                // Only result 0 runs the advance; any other popup result just closes.
                if (result == 0)
                {
                    cItemGrowManager.DoAdvance(pTargetItem, pMaterialItem);
                }
            });
        }
    }
}
