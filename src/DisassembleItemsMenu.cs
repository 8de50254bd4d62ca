/*
 * Lets the player mark sellable items for disassembly, one by one or by star grade, and passes the
 * marked ids to ItemManager after a confirm popup. Awake wires the grade toggles and the
 * disassemble button, and Start creates the selection list. OnRefresh clears the selection and
 * grade toggles, rebuilds the rows and updates the button area. A row click adds or removes that
 * item's database id, a grade toggle calls ChangeToggle on the matching rows, and the button area
 * shows only while at least one id is marked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DisassembleItemsMenu : BaseInvenMenu
{
    public const string PATH = "prefabs/menu/game/disassemble_items_menu";
    public static readonly string[] TAB_LABELS = { "UI_TEXT_57" };

    public GameObject ObjButtonInfo;
    public Text TxtMaterialCount;
    public Button BtnDisassemble;
    public Toggle[] GradeButtons;

    public ItemInvenDetailPanelUI ObjDetailInfo;

    private ItemManager cItemManager;

    /// <summary>
    /// Database ids of the marked items; the Contains checks keep each id in the list once.
    /// </summary>
    private List<long> pSelectItems;
    
    private List<CItem> pInvenItems;
    private CItem pCurrentItem;
	
    public DisassembleItemsMenu() : base(PATH, TAB_LABELS) { }

    protected override void Awake()
    {
        base.Awake();
        cItemManager = ItemManager.Instance;

        BtnDisassemble.onClick.AddListener(_OnClickDisassemble);
        
        if (GradeButtons != null)
        {
            for (int i = 0; i < GradeButtons.Length; i++)
            {
				// Each toggle captures its own index as the grade, so toggle 0 matches grade 0
				// items but is labelled ★1.
				IntMessage message = new IntMessage(i);

                GradeButtons[i].onValueChanged.AddListener(delegate (bool isOn) {
                    _OnClickGrade(message.value, isOn);
				});
                
                var txtGrade = GradeButtons[i].GetComponentInChildren<Text>();
                if (txtGrade != null)
                {
                    // Labels are 1-based: the toggle at i = 2 reads ★3.
                    txtGrade.text = string.Format("★{0}", i+1);
                }
            }
        }
    }

    protected override void Start()
    {
        // _Initilize, _RefreshButton and the row handler all use this list, so it has to exist
        // before any refresh.
        pSelectItems = new List<long>();
        pCurrentItem = null;

        base.Start();
    }

    void _Initilize()
    {
        pSelectItems.Clear();
        
        if (GradeButtons != null)
        {
            for (int i = 0; i < GradeButtons.Length; i++)
            {
                // Setting isOn fires onValueChanged when the value changes, so a grade that was on
                // runs _OnClickGrade with false.
                GradeButtons[i].isOn = false;
            }
        }

        ObjButtonInfo.SetActive(false);
    }

    public override void OnRefresh()
    {
        _Initilize();
        _RefreshList();
        ObjDetailInfo.RefreshInfo(pCurrentItem);

        _RefreshButton();
    }
    
    void _RefreshList()
    {
        _ClearListItems();

        pInvenItems = ItemInvenHelper.GetSellItems();
        for (var i = 0; i < pInvenItems.Count; i++)
        {
            var item = _InsertListItem();
            item.SetType(1);
            item.SetInfo(pInvenItems[i]);
            // The row index comes back to _OnClickInvenItem, which uses it to look up the item in
            // pInvenItems.
            item.SetListener(i, _OnClickInvenItem);
        }
    }

    void _OnClickInvenItem(bool isClicked, int index)
    {
        // The clicked item becomes the detail item whether it was just marked or unmarked.
        pCurrentItem = pInvenItems[index];

        long id = pCurrentItem.nDBID;
		if(isClicked)
        {
            if (!pSelectItems.Contains(id))
			{
                pSelectItems.Add(id);
			}
        }
		else
        {
            if (pSelectItems.Contains(id))
            {
                pSelectItems.Remove(id);
            }
		}

        ObjDetailInfo.RefreshInfo(pCurrentItem);

        _RefreshButton();
    }

    void _RefreshButton()
    {
        if (pSelectItems.Count > 0)
        {
            ObjButtonInfo.SetActive(true);
            // The localized format gets the marked count, so with 3 marked items its placeholder
            // is filled with 3.
            TxtMaterialCount.text = string.Format(Lean.LeanLocalization.GetText("FM_MATERIAL_COUNT"), pSelectItems.Count);
        }
        else
        {
            ObjButtonInfo.SetActive(false);
        }
    }

    private void _OnClickGrade(int grade, bool isOn)
    {
        Inventory inventory = Inventory.Instance;
        for (var i = 0; i < pInvenItems.Count; i++)
        {
            // The grade is matched by comparing prClass with the toggle index.
            if (pInvenItems[i].prClass.GetValue() == grade)
            {
                CItem item = pInvenItems[i];
                // Items with experience or upgrades are skipped, so a grade toggle never marks
                // them.
                if (item.nCurExp > 0 || item.prUpGrade.GetValue() > 0) continue;

                // An equippable item is also skipped when the item equipped in its slot has a
                // lower level; with level 10 equipped, a level 12 candidate stays unmarked.
                if (cItemManager.IsEquipItem(item))
                {
                    var slot = Inventory.GetItemSlot(item.nCode);
                    var equipItem = inventory.GetEquipItem(slot);
                    if (equipItem != null && equipItem.prLevel.GetValue() < item.prLevel.GetValue()) continue;
                }
                // This relies on _ListItems having the same order as pInvenItems, as _RefreshList
                // builds them.
                _ListItems[i].ChangeToggle(isOn);
            }
        }
    }

    private void _OnClickDisassemble()
    {
        if (pSelectItems.Count == 0)
        {
            return;
        }

        var popup = (ConfirmPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");

        popup.SetTitle(Lean.LeanLocalization.GetText("UI_TEXT_57"));
        popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_146_DESC"));
        // Only result 0 disassembles; the marked ids go to ItemManager and the detail item is
        // dropped.
        popup.AddListener(delegate (int result) {
            if (result == 0)
            {
                cItemManager.DisassembleItems(pSelectItems);
                pCurrentItem = null;
            }
        });
    }
}
