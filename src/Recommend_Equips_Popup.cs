/*
 * Offers the equipment that the item manager recommends, shown as toggled inventory slots that all
 * start selected. Equip sends one equip request per selected item in a chain, and each success
 * sends the next. The popup closes with result 0 once every selected item is equipped. The file
 * also holds a simple retry-network notice with a single OK button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class RecommendEquipsPopup : BaseListPopup
{
    public const string PATH = "prefabs/popup/etc/recommend_equips_popup";

    public Button BtnEquip;
    public Button BtnClose;

    private List<CItem>        _Items;
    private List<InvenListItem> _InfoItems;
    /// <summary>
    /// Positions in _Items that are currently toggled on; the first one is always the next item to
    /// be sent.
    /// </summary>
    private List<int>          _SelectItems;


    /// <summary>
    /// Blocks a second Equip press from starting another request chain while one is running.
    /// </summary>
    bool _IsSending;

    public RecommendEquipsPopup()
        : base(PATH)
    { }

    protected override void Awake()
    {
        base.Awake();

        SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_160_TITLE"));
        SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_160_DESC"));

        BtnEquip.onClick.AddListener(() =>
        {
            _DoEquip();
        });

        BtnClose.onClick.AddListener(() =>
        {
            _ClosePopup(1);
        });

        _IsSending = false;
    }

    private void Start()
    {
        Dictionary<int, CItem> items = ItemManager.Instance.RecommendEquips();

        if (items == null || items.Count == 0)
        {
            // With nothing to recommend, the parent of the Equip button is hidden and the
            // description text stays visible.
            BtnEquip.transform.parent.gameObject.SetActive(false);
            return;
        }

        TxtDesc.gameObject.SetActive(false);

        _Items = new List<CItem>();
        
        // Slots 0 to 8 are checked in order, so the rows follow slot order and any empty slot
        // leaves no gap.
        for (int i = 0; i < 9; ++i)
        {
            if (!items.ContainsKey(i))
            {
                continue;
            }

            // Copies each recommended item so the list holds its own snapshot.
            CItem item = Inventory.Instance.GetNewItem();
            items[i].CopyTo(item);
            _Items.Add(item);
        }

        _RefreshInfo();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (_Items != null)
        {
            _Items.Clear();
        }

        if (_InfoItems != null)
        {
            for (int i = 0; i < _InfoItems.Count; ++i)
            {
                _InfoItems[i].ReturnToPool();
            }
            _InfoItems.Clear();
        }

        _InfoItems = null;

        _Items = null;
    }

    private void _RefreshInfo()
    {
        if (_InfoItems == null)
        {
            _InfoItems = new List<InvenListItem>();
            // The selection list is created together with the slot list, so it exists whenever any
            // rows were built.
            _SelectItems = new List<int>();
        }

        if (_Items != null)
        {
            int i;
            for (i = 0; i < _Items.Count; ++i)
            {
                GameObject display = _InsertListItem();

                ObtainPopupListItem item = display.GetComponent<ObtainPopupListItem>();

                InvenListItem tempItem = InvenPool.GetItem();
                tempItem.SetParent(item.ObjBG.transform);
                _InfoItems.Add(tempItem);

                tempItem.SetType(1, 0);
                tempItem.SetInfo(_Items[i]);
                // Every slot starts toggled on, and its position is recorded as selected to match.
                tempItem.ChangeToggle(true);
                _SelectItems.Add(i);

                // The toggle callback receives the row position i, which _ChangeSelect uses as the
                // key in _SelectItems.
                tempItem.SetListener(i, _ChangeSelect);

                tempItem.OnRefresh();

                IntMessage index = new IntMessage(i);
                item.BtnInfo.onClick.RemoveAllListeners();
                item.BtnInfo.onClick.AddListener(() =>
                {
                    DetailItemInfoPopup popup = PopupController.Instance.AppendPopup(DetailItemInfoPopup.PATH) as DetailItemInfoPopup;

                    popup.SetItem(_Items[index.value]);
                });
            }
        }
    }


    /// <summary>
    /// Adds or removes only when the state really changes, so repeated callbacks never duplicate or
    /// double-remove an entry.
    /// </summary>
    private void _ChangeSelect(bool isSelect, int index)
    {
        if (_SelectItems.Contains(index) && !isSelect)
        {
            _SelectItems.Remove(index);
        }
        else if (!_SelectItems.Contains(index) && isSelect)
        {
            _SelectItems.Add(index);
        }
    }

    private void _DoEquip()
    {
        if(_SelectItems == null || _SelectItems.Count == 0)
        { return; }

        if (_IsSending)
        { return; }

        _IsSending = true;

        // Sends only the first selected item; the rest follow one by one from the success
        // callback.
        _SendProtocol(_Items[_SelectItems[0]]);
    }

    private void _SendProtocol(CItem item)
    {
        // 착용
        EquipItemProtocol equipItemProtocol = ProtocolFactory.Create(server.ProtocolGameServer.ITEM_EQUIP) as EquipItemProtocol;
        equipItemProtocol.ItemID = item.nDBID;
        equipItemProtocol.SetListener(() =>
        {
            // A result other than success ends the chain with the popup still open.
            if (equipItemProtocol.Result == GameProtocol.RESULT_SUCCESS)
            {
                // The item just equipped is dropped from the front, and the next selection is
                // sent. For selections 0, 2, 3, the requests go out for 0, then 2, then 3, and the
                // popup closes after the third success.
                _SelectItems.RemoveAt(0);
                if (_SelectItems.Count > 0)
                {
                    _SendProtocol(_Items[_SelectItems[0]]);
                }
                else
                {
                    _ClosePopup(0);
                }
            }
        });
        Singleton<GameNetwork>.Instance.SendProtocol(equipItemProtocol);
    }
}


/// <summary>
/// Notice for a network retry that has no countdown text; OK closes it with result 0.
/// </summary>
public class RetryNetworkPopup : BasePopup
{
    public const string PATH = "prefabs/popup/etc/retry_network_popup";

    #region UnityEditor Variable
    public Text TxtRemainTime;
    public Text TxtButton;

    public Button BtnOK;
    #endregion UnityEditor Variable

    public RetryNetworkPopup() : base(PATH)
    { }

    protected override void Awake()
    {
        base.Awake();

        TxtRemainTime.text = string.Empty;
        TxtButton.text = Lean.LeanLocalization.GetText("UI_TEXT_805");

        SetTitle(Lean.LeanLocalization.GetText("UI_TEXT_808"));
        SetDescription(Lean.LeanLocalization.GetText("UI_TEXT_809"));

        BtnOK.onClick.AddListener(() =>
        {
            _ClosePopup(0);
        });
    }
}
