/*
 * Runs the item enchant screen: the player marks any number of material items, and a preview copy
 * of the target shows the resulting stats, upgrade level, experience gauge and gold cost. Each
 * selection change rebuilds pAfterItem from the target and then applies the experience of every
 * selected material through SetEnchantMaterialExp, so earlier gains never pile up in the preview.
 * Grade toggles select or clear, in bulk, the ungrown items of one class. In tutorial mode the
 * list holds one generated item, the preview gets an extra experience bump from the data table,
 * and the enchant check is skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Lean;

/// <summary>
/// 아이템 강화 패널
/// </summary>
public class GrowItemEnchantPanel : BaseGridPanel 
{
	public GameObject InvenInfoPrefab;

    public Text		TxtTitle		;
		
	public GameObject ObjTargetItem;
    public GameObject ObjButtonInfo;

    /// <summary>
    /// Rows for the target's current stats, filled in equip-index order, one per stat with a
    /// positive value.
    /// </summary>
    public EquipmentAbilityUI[]	ObjsAbilities;
	
	/// <summary>
	/// Texts for the preview's stats, filled in the same index order as ObjsAbilities.
	/// </summary>
	public Text[] ObjsAfterAbilities;

	public Text	TxtEnchantLevel	;

    public PercentGaugeUI ObjGauge;

    public Text TxtMaterialCount;

    public BuyButtonUI BtnEnchant;

    /// <summary>
    /// Toggle i selects materials whose class value equals i, and its label shows ★ followed by
    /// i+1.
    /// </summary>
    public Toggle[] GradeButtons;


    /// <summary>
    /// Working preview, created up front so it is never null and overwritten from the target before
    /// each recalculation.
    /// </summary>
    private CItem pAfterItem = new CItem();

    private ItemGrowManager cItemGrowManager;
    private ItemManager cItemManager;
    private GrowItemMenu cParentMenu;
    private Inventory cInventory;

    private ItemInvenInfoUI pTargetInfo;

    private List<GameObject> pInvenCheckObjs = new List<GameObject>();

    private long nTargetID;
    private CItem pTargetItem;
    /// <summary>
    /// DB IDs of the chosen materials; Contains checks keep it free of duplicates.
    /// </summary>
    private List<long> pSelectItems;

    private List<CItem> pInvenItems;

    /// <summary>
    /// Parallel to pInvenItems and pInvenCheckObjs, so one index addresses the item, its toggle and
    /// its check mark.
    /// </summary>
    private List<Toggle> pInvenToggles;

    /// <summary>
    /// Read once in Start; a refresh does not read it again.
    /// </summary>
    bool _IsTutorial = false;

    protected override void Awake()
    {
        base.Awake();
        cInventory = Inventory.Instance;
        cItemGrowManager = ItemGrowManager.Instance;
        cItemManager = ItemManager.Instance;
        cParentMenu = GetComponentInParent<GrowItemMenu>();

        BtnEnchant.gameObject.GetComponent<Button>().onClick.AddListener(_OnClickEnchant);

        if (GradeButtons != null)
        {
            for (int i = 0; i < GradeButtons.Length; i++)
            {
                var message = new IntMessage(i);
                // message.value is the toggle's index and is passed as the grade. For example, the
                // third toggle, labelled ★3, matches items whose class value is 2.
                GradeButtons[i].onValueChanged.AddListener((bool isOn) => { _OnClickGrade(message.value, isOn); });

                Text label = GradeButtons[i].GetComponentInChildren<Text>();
                if (label != null)
                {
                    label.text = string.Format("★{0}", i + 1);
                }
            }
        }
    }

    protected override void Start()
    {
        // The lists are created here and _Initilize clears pSelectItems, so OnRefresh needs Start
        // to have run first.
        pSelectItems = new List<long>();
        pInvenToggles = new List<Toggle>();

        pTargetInfo = GameObject.Instantiate(InvenInfoPrefab).GetComponent<ItemInvenInfoUI>();
        pTargetInfo.transform.SetParent(ObjTargetItem.transform);

        _IsTutorial = TutorialController.Instance.IsTutorial();

        base.Start();
    }

    private void _Initilize()
    {
        pSelectItems.Clear();
        // The target is cleared before the grade toggles are turned off, so each resulting
        // _OnClickGrade call returns at its null check instead of clearing selections.
        pTargetItem = null;

        for (int i = 0; i < ObjsAbilities.Length; i++)
        {
            ObjsAbilities[i].transform.parent.gameObject.SetActive(false);   
        }
        ObjButtonInfo.SetActive(false);
        if (GradeButtons != null)
        {
            for (int i = 0; i < GradeButtons.Length; i++ )
            {
                GradeButtons[i].isOn = false;
            }
        }
    }

    public override void OnRefresh()
    {
        _Initilize();

        nTargetID = cParentMenu.GetTargetID();
        pTargetItem = cInventory.GetItem(nTargetID);
        pTargetInfo.RefreshInfo(pTargetItem, DefineItem.ITEM_INVENINFO_DEFAULT, 0);
        if (pTargetItem != null)
        {
            // The preview starts equal to the target; it keeps its old contents when no item
            // matches the ID.
            pTargetItem.CopyTo(pAfterItem);
            TxtTitle.text = ItemManager.ConvertDetailTitle (pTargetItem);
            TxtTitle.color = DefineColor.GetItemColor(pTargetItem.prClass.GetValue());
            int nEquipInfo = 0;
            int nCount = 0;
            // Only stats with a positive value get a row, packed from slot 0, so ObjsAbilities
            // needs at least as many rows as the target has such stats.
            for (int i = DefineItem.ITEM_EQUIP_IDX_MAIN; i <= DefineItem.ITEM_EQUIP_IDX_TEXTURE; ++i)
            {
                nEquipInfo = cItemManager.GetEquipInfo(pTargetItem, i);
                if (nEquipInfo > 0)
                {
                    ObjsAbilities[nCount].transform.parent.gameObject.SetActive(true);
                    ObjsAbilities[nCount].RefreshInfo(i, nEquipInfo);
                    nCount++;
                }
            }
        }

        _RefreshList();
        _RefreshSelectItems();
    }

    private void _RefreshList()
    {
        _ClearGridItems();
        pInvenCheckObjs.Clear();
        pInvenToggles.Clear();

        // The tutorial list is a single generated item with DB ID 1, an etc-type code and normal
        // class, rather than a list read from the inventory.
        if (_IsTutorial == true)
        {
            pInvenItems = new List<CItem>();
            CItem pTutorialItem = new CItem();
            pTutorialItem.nDBID = 1;
            pTutorialItem.nCode = Util.GetCode(DefineItem.ITEM_TYPE_ETC, 0, 0);
            pTutorialItem.prClass.SetValue(DefineItem.ITEM_CLS_NORMAL);
            pInvenItems.Add(pTutorialItem);
        }
        else
        {
            pInvenItems = ItemInvenHelper.GetEnchantMaterialItems(pTargetItem);
        }

        for (int i = 0; i < pInvenItems.Count; i++)
        {
            GameObject gridItem = _InsertGridItem();
            Toggle togGridItem = gridItem.GetComponent<Toggle>();
            // The cell must already contain an ItemInvenInfoUI; none is created here.
            ItemInvenInfoUI invenInfo = gridItem.GetComponentInChildren<ItemInvenInfoUI>();

            // isOn is cleared before the listener is attached, so it does not fire
            // _OnClickInvenItem. These toggles get no group, so several can be on at once.
            togGridItem.isOn = false;
            var message = new IntMessage(i);
            togGridItem.onValueChanged.AddListener((bool value) => { _OnClickInvenItem(message.value, value); });
            invenInfo.RefreshInfo(pInvenItems[i], DefineItem.ITEM_INVENINFO_DEFAULT, 0);
            pInvenToggles.Add(togGridItem);
            pInvenCheckObjs.Add(gridItem.transform.FindChild("_o_CheckMark").gameObject);
            pInvenCheckObjs[i].SetActive(false);
        }
    }

	private void _RefreshSelectItems()
	{
        if (pAfterItem == null)
        {
            return;
        }

        int nEquipInfo = 0;
        int nCount = 0;
		// Same index order as the rows in OnRefresh, so text k belongs to the k-th positive stat
		// of the preview.
		for (int i = DefineItem.ITEM_EQUIP_IDX_MAIN; i <= DefineItem.ITEM_EQUIP_IDX_TEXTURE; ++i)
		{
            nEquipInfo = cItemManager.GetEquipInfo(pAfterItem, i);
            if (nEquipInfo > 0)
            {
                ObjsAfterAbilities[nCount].text = Util.ValueAddComma(nEquipInfo);
                nCount++;
            }
		}

		TxtEnchantLevel.text = pAfterItem.prUpGrade.GetValue().ToString();

        // The gauge shows the remainder of nCurExp over the step. For example, nCurExp 250 with a
        // step of 100 shows 50 of 100.
        int nUpGradeExp = cItemGrowManager.NextUpGradeExp(pAfterItem);
        
        ObjGauge.SetValue(pAfterItem.nCurExp % nUpGradeExp, nUpGradeExp);

        // The cost depends on the target and on how many materials are selected; a result of zero
        // or less hides the whole button area.
        var cost = cItemGrowManager.GetEnchantCost(pTargetItem, pSelectItems.Count);
        if (cost > 0)
        {
            ObjButtonInfo.SetActive(true);
            BtnEnchant.SetLabel(Lean.LeanLocalization.GetText("UI_TEXT_848"));
            BtnEnchant.Refresh(DefineItem.ITEM_MONEY_GOLD, cost);
            TxtMaterialCount.text = string.Format(Lean.LeanLocalization.GetText("FM_MATERIAL_COUNT"), pSelectItems.Count);
        }
        else
        {
            ObjButtonInfo.SetActive(false);
        }
    }

    private void _OnClickInvenItem(int index, bool isClicked)
    {
        var itemID = pInvenItems[index].nDBID;
        if (isClicked)
        {
            // At the max upgrade no more material is accepted. Setting isOn to false re-enters
            // this method with false, which removes nothing, hides the mark and redraws the
            // preview, and then the alert opens.
            if (pAfterItem.prUpGrade.GetValue() >= DefineItem.ITEM_UPGRADE_MAX)
            {
                pInvenToggles[index].isOn = false;
                var popup = (AlertPopup)PopupController.Instance.AppendPopup(AlertPopup.PATH);
                popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_82_TITLE"));
                popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_82_DESC"));
                return;
            }

            // _OnClickGrade adds the ID before switching the toggle on, and this guard then skips
            // the second add.
            if (!pSelectItems.Contains(itemID))
            {
                pSelectItems.Add(itemID);
            }
            pInvenCheckObjs[index].SetActive(true);
        }
        else
        {
            pSelectItems.Remove(itemID);
            pInvenCheckObjs[index].SetActive(false);
        }

        // The preview is rebuilt from the target and then every selected material is applied, so a
        // deselected material's gain drops out.
        pTargetItem.CopyTo(pAfterItem);

        cItemGrowManager.SetEnchantMaterialExp(pAfterItem, pSelectItems);

        // The tutorial adds the table's gain and derives the upgrade from the total. For example,
        // nCurExp 0, a gain of 150 and a step of 100 give nCurExp 150 and upgrade 1. This runs on
        // both select and deselect.
        if (_IsTutorial == true)
        {
            int nEnchantValue = DataUtil.GetInfo(DefineDataTable.MATERIAL_PROCESS, DefineDataTable.MATERIAL_KERNEL, DefineDataTable.MATERIAL_TYPE, 1);
            int nUpGradeExp = DataUtil.GetInfo(DefineDataTable.MATERIAL_PROCESS, DefineDataTable.MATERIAL_KERNEL, DefineDataTable.MATERIAL_EXP);
            pAfterItem.nCurExp = pAfterItem.nCurExp + nEnchantValue;
            pAfterItem.prUpGrade.SetValue(pAfterItem.nCurExp / nUpGradeExp);
        }

        _RefreshSelectItems();
    }

    private void _OnClickGrade(int grade, bool isOn)
    {
        // Returns during _Initilize, where the target is cleared before the grade toggles are
        // turned off.
        if (pTargetItem == null)
        {
            return;
        }

        for (int i = 0; i < pInvenItems.Count; i++)
        {
            if (pInvenItems[i].prClass.GetValue() == grade)
            {
                var item = pInvenItems[i];
                // Items with any experience or upgrade are never bulk-selected, though they can
                // still be picked by hand.
                if (item.nCurExp > 0 || item.prUpGrade.GetValue() > 0)
                {
                    continue;
                }

                var itemID = item.nDBID;
                if (isOn)
                {
                    if (!pSelectItems.Contains(itemID))
                    {
                        // This check runs before each add and the preview is recomputed after each
                        // add, so bulk selection stops once the preview reaches the max upgrade.
                        if (pAfterItem.prUpGrade.GetValue() >= DefineItem.ITEM_UPGRADE_MAX)
                        {
                            break;
                        }

                        // An equip item is skipped when the item equipped in its slot has a lower
                        // level than it.
                        if (cItemManager.IsEquipItem(item))
                        {
                            int nSlotNum = Inventory.GetItemSlot(item.nCode);
                            CItem pEquip = cInventory.GetEquipItem(nSlotNum);
                            if (pEquip != null && pEquip.prLevel.GetValue() < item.prLevel.GetValue())
                            {
                                continue;
                            }
                        }

                        pSelectItems.Add(itemID);
                        pInvenCheckObjs[i].SetActive(true);
                        // Setting isOn fires _OnClickInvenItem for this index; the ID is already
                        // in pSelectItems, so that call only sets the mark, recomputes and
                        // redraws.
                        pInvenToggles[i].isOn = true;
                        pTargetItem.CopyTo(pAfterItem);
                        cItemGrowManager.SetEnchantMaterialExp(pAfterItem, pSelectItems);
                    }
                }
                else
                {
                    if (pSelectItems.Contains(itemID))
                    {
                        pSelectItems.Remove(itemID);
                        pInvenCheckObjs[i].SetActive(false);
                        // This fires _OnClickInvenItem with false, whose Remove finds nothing left
                        // to remove.
                        pInvenToggles[i].isOn = false;
                    }
                }
            }
        }

        // The final recompute covers deselection, which does not rebuild the preview inside the
        // loop.
        pTargetItem.CopyTo(pAfterItem);
        cItemGrowManager.SetEnchantMaterialExp(pAfterItem, pSelectItems);

        _RefreshSelectItems();
    }

    private void _OnClickEnchant()
    {
        // Tutorial mode skips CheckEnchant and always offers the confirmation.
        if (_IsTutorial == true || cItemGrowManager.CheckEnchant(pTargetItem, pSelectItems))
        {
            var popup = PopupController.Instance.AppendPopup(ConfirmPopup.PATH);
            popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_41_TITLE"));
            popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_41_DESC"));
            popup.AddListener((result) =>
            {
                if (result == ConfirmPopup.RESULT_YES)
                {
                    cItemGrowManager.DoEnchant(pTargetItem, pSelectItems);
                    // Only pAfterItem is advanced here; _RefreshSelectItems is not called
                    // afterwards.
                    if (_IsTutorial == true)
                    {
                        int nEnchantValue = DataUtil.GetInfo(DefineDataTable.MATERIAL_PROCESS, DefineDataTable.MATERIAL_KERNEL, DefineDataTable.MATERIAL_TYPE, 1);
                        int nUpGradeExp = DataUtil.GetInfo(DefineDataTable.MATERIAL_PROCESS, DefineDataTable.MATERIAL_KERNEL, DefineDataTable.MATERIAL_EXP);
                        pAfterItem.nCurExp = pAfterItem.nCurExp + nEnchantValue;
                        pAfterItem.prUpGrade.SetValue(pAfterItem.nCurExp / nUpGradeExp);
                    }
                }
            });
        }
    }
}
