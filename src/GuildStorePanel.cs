/*
 * Runs the guild store tab: a sub-tab picks the store type, the list shows that type's entries as
 * grouped toggles, and the selected entry drives the detail view and the buy button. _CurrentType
 * and _SelectIndex are shared state. Every list rebuild re-selects _SelectIndex, and both the
 * detail view and the purchase read _ListItems at that index, so it must stay within the current
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuildStorePanel : BaseListPanel
{
    public GameObject ObjPetTitle;
    public GameObject ObjEtcItemTitle;
    public PetDetailInfoUI ObjPetDetailInfo;
    public EtcItemDetailInfoUI ObjEtcItemDetailInfo;
    public BuyButtonUI BtnBuy;

    private ToggleGroup pListToggleGroup;

    private List<GuildStoreItem> _ListItems;

    private int _CurrentType;
    private int _SelectIndex;

    protected override void Awake()
    {
        base.Awake();

        // The group lets only one row toggle be on at a time.
        pListToggleGroup = ListContainer.GetComponent<UnityEngine.UI.ToggleGroup>();

        var tabContainer = GetComponentInChildren<BaseTabContainerUI>();
        if (tabContainer != null)
            tabContainer.SetListener(_OnSubTabChanged);

        var btn = BtnBuy.GetComponent<UnityEngine.UI.Button>();
        if (btn != null)
        {
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                _OnClickBuyButton();
            });
        }
        // Selection starts at the first entry.
        _SelectIndex = 0;
    }

    public override void OnRefresh()
    {
        _RefreshList();
        _RefreshDetailInfo();
    }

    private void _RefreshList()
    {
        _ClearListItems();

        // The store type chooses which entries the helper returns.
        _ListItems = GuildStoreHelper.GetStoreItems(_CurrentType);
        for (int i = 0; i < _ListItems.Count; i++)
        {
            var item = _InsertListItem();
            var itemUI = item.GetComponent<GuildStoreItemUI>();
            var toggle = item.gameObject.GetComponent<Toggle>();
            toggle.group = pListToggleGroup;
            var message = new IntMessage(i);
            toggle.onValueChanged.AddListener((bool value) =>
            {
                // Only a toggle turning on selects, so the previous toggle switching off does
                // nothing.
                if (value) _OnClickSelect(message);
            });

            itemUI.RefreshInfo(_ListItems[i]);
        }
        
        // Turning the saved row back on fires its handler, but _OnClickSelect returns early for
        // the same index; that is why OnRefresh and _OnSubTabChanged call _RefreshDetailInfo
        // themselves.
        pListToggleGroup.SetAllTogglesOff();
        var toggleItem = pListItems[_SelectIndex].GetComponent<Toggle>();
        toggleItem.isOn = true;
    }

    private void _RefreshDetailInfo()
    {
        ObjPetTitle.SetActive(false);
        ObjEtcItemTitle.SetActive(false);
        ObjPetDetailInfo.gameObject.SetActive(false);
        ObjEtcItemDetailInfo.gameObject.SetActive(false);

        // Type 1 shows the etc item title and detail from pItem; any other type shows the pet
        // title and detail from pPet.
        if (_CurrentType == 1)
        {
            ObjEtcItemTitle.SetActive(true);
            ObjEtcItemDetailInfo.gameObject.SetActive(true);
            ObjEtcItemDetailInfo.RefreshInfo(_ListItems[_SelectIndex].pItem);
        }
        else
        {
            ObjPetTitle.SetActive(true);
            ObjPetDetailInfo.gameObject.SetActive(true);
            ObjPetDetailInfo.RefreshInfo(_ListItems[_SelectIndex].pPet);
        }
        BtnBuy.Refresh(9, _ListItems[_SelectIndex].Cost);
    }

    private void _OnClickSelect(IntMessage message)
    {
        if (message.value == _SelectIndex)
        {
            return;
        }

        _SelectIndex = message.value;
        _RefreshDetailInfo();
    }

    private void _OnSubTabChanged(int index)
    {
        // Choosing the current tab again does nothing; a new tab resets the selection to 0 before
        // rebuilding, since the old index may not exist in the new list.
        if (_CurrentType == index) return;
        _CurrentType = index;

        _SelectIndex = 0;
        _RefreshList();
        _RefreshDetailInfo();
    }

    private void _OnClickBuyButton()
    {
        GuildStoreHelper.BuyGuildStoreItem(_ListItems[_SelectIndex]);
    }
}
