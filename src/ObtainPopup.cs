/*
 * Lists a batch of obtained items and pets, each in a pooled inventory slot inside a list row.
 * Callers queue entries with PutItem or PutPet (singly or as lists) between creating the popup and
 * its first frame; Start then builds one row per item, then one per pet. Each row's info button
 * opens the matching detail popup for that entry. OnDestroy returns every pooled slot and drops
 * the lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using server;

// 아이템 획득 정보 창
public class ObtainPopup : BaseListPopup
{
    public const string PATH = "prefabs/popup/info/obtain_popup";

    public Button            BtnOK;

    /// <summary>
    /// Holds copies, not the inventory's own objects, so the display keeps what was obtained even
    /// if the inventory entry changes later.
    /// </summary>
    private List<CItem>      _Items;
    private List<CPetInfo>   _Pets;
    /// <summary>
    /// Pooled slots borrowed by the rows; each must be handed back with ReturnToPool when the popup
    /// is destroyed.
    /// </summary>
    private List<InvenListItem> _InfoItems;
        

    public ObtainPopup() : base(PATH)
    { }

    protected override void Awake()
    {
        base.Awake();

        SetTitle(Lean.LeanLocalization.GetText("UI_TEXT_654"));

        BtnOK.onClick.AddListener(() =>
        {
            _ClosePopup(0);
        });
    }

    private void Start()
    {
        _RefreshInfo();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (_Items != null)
        {
            _Items.Clear();
        }

        if (_Pets != null)
        {
            _Pets.Clear();
        }

        if (_InfoItems != null)
        {
            // Slots go back to the pool before the list is cleared; clearing first would lose the
            // references to return.
            for(int i = 0; i < _InfoItems.Count; ++i)
            {
                _InfoItems[i].ReturnToPool();
            }
            _InfoItems.Clear();
        }

        _InfoItems = null;

        _Items = null;

        _Pets = null;
    }


    /// <summary>
    /// An id that is not in the inventory is skipped silently. The list is created on first use, so
    /// a popup with no entries has a null list and shows no rows.
    /// </summary>
    public void PutItem(long dbid)
    {
        CItem item = Inventory.Instance.GetItem(dbid);
        if (item == null) { return; }

        if (_Items == null)
        {
            _Items = new List<CItem>();
        }

        // Copies into a fresh inventory item object so the list holds its own snapshot.
        CItem newItem = Inventory.Instance.GetNewItem();
        item.CopyTo(newItem);
        _Items.Add(newItem);
    }
    /// <summary>
    /// Builds an item from a raw code and stack count, with no inventory entry behind it, for
    /// rewards given by code.
    /// </summary>
    public void PutItem(int code, int count)
    {
        if (_Items == null)
        {
            _Items = new List<CItem>();
        }

        CItem newItem = Inventory.Instance.GetNewItem();
        newItem.nCode = code;
        newItem.prBundle.SetValue(count);

        _Items.Add(newItem);
    }
    public void PutItems(List<long> dbids)
    {
        if (dbids == null)
        { return; }

        for (int i = 0; i < dbids.Count; ++i)
        {
            PutItem(dbids[i]);
        }
    }

    /// <summary>
    /// FuncItem entries are unpacked into code and count and added in list order.
    /// </summary>
    public void PutItems(List<FuncItem> items)
    {
        if(items == null)
        { return; }

        for(int i = 0; i < items.Count; ++i)
        {
            PutItem(items[i].Code, items[i].cnt);
        }
    }

    public void PutPet(long dbid)
    {
        CPetInfo item = Inventory.Instance.GetPet(dbid);
        if (item == null) { return; }

        if (_Pets == null)
        {
            _Pets = new List<CPetInfo>();
        }

        CPetInfo newPet = Inventory.Instance.GetNewPet();
        item.CopyTo(newPet);
        _Pets.Add(newPet);
    }

    public void PutPets(List<long> dbids)
    {
        if (dbids == null)
        { return; }

        for (int i = 0; i < dbids.Count; ++i)
        {
            PutPet(dbids[i]);
        }
    }

    private void _RefreshInfo()
    {
        // Items are inserted before pets, so the rows show every item first and then every pet.
        if (_InfoItems == null)
        {
            _InfoItems = new List<InvenListItem>();
        }

        if (_Items != null)
        {
            for (int i = 0; i < _Items.Count; ++i){
                GameObject display = _InsertListItem();

                ObtainPopupListItem item = display.GetComponent<ObtainPopupListItem>();

                InvenListItem tempItem = InvenPool.GetItem();
                // The pooled slot is parented under the row's background object so it renders
                // inside that row.
                tempItem.SetParent(item.ObjBG.transform);
                _InfoItems.Add(tempItem);

                tempItem.SetType(2, 0);
                tempItem.SetInfo(_Items[i]);
                tempItem.OnRefresh();

                // The index is wrapped in an object created inside the loop, so each click handler
                // opens its own entry rather than the last one.
                IntMessage index = new IntMessage(i);
                // Clears listeners before adding one, so a reused row does not open several popups
                // per click.
                item.BtnInfo.onClick.RemoveAllListeners();
                item.BtnInfo.onClick.AddListener(() => 
                {
                    DetailItemInfoPopup popup = PopupController.Instance.AppendPopup(DetailItemInfoPopup.PATH) as DetailItemInfoPopup;

                    popup.SetItem(_Items[index.value]);
                });

                int category = Util.GetCategory(_Items[i].nCode);
                // Category 16 entries get no info button.
                item.BtnInfo.gameObject.SetActive(category != 16);
            }
        }

        if (_Pets != null)
        {
            for (int i = 0; i < _Pets.Count; ++i)
            {
                GameObject display = _InsertListItem();

                ObtainPopupListItem item = display.GetComponent<ObtainPopupListItem>();

                InvenListItem tempItem = InvenPool.GetItem();
                tempItem.SetParent(item.ObjBG.transform);
                _InfoItems.Add(tempItem);

                tempItem.SetType(2, 0);
                // Pets are shown with the extra arguments -1 and true.
                tempItem.SetInfo(_Pets[i], -1, true);
                tempItem.OnRefresh();

                IntMessage index = new IntMessage(i);
                item.BtnInfo.onClick.RemoveAllListeners();
                item.BtnInfo.onClick.AddListener(() =>
                {
                    DetailPetInfoPopup popup = PopupController.Instance.AppendPopup(DetailPetInfoPopup.PATH) as DetailPetInfoPopup;

                    popup.SetPet(_Pets[index.value]);
                });
            }
        }
    }
}
