/*
 * Drives an inventory screen with nine equipment slots, a list of bag items for the current
 * sub-tab, a hero preview, a power figure and a detail panel that slides in for one selected item.
 * Awake wires the slot toggles and pooled slot views, Start creates the detail panel a frame
 * later, and OnRefresh repaints slots, counts and list. Clicking a slot or list row stores the
 * item in pSelectItem and slides the detail panel in from one side. The panel reports actions back
 * through _OnEventDetailInfo, which acts on pSelectItem and then slides the panel out through
 * _CloseDetailInfo.
 */
using System.Collections;
using System.Collections.Generic;
using Lean;
using UnityEngine;
using UnityEngine.UI;

public class GameInvenPanel : BaseInvenPanel
{
	public GameObject DetailInfoPrefab;
	public GameObject EquipObject;
	public GameObject InvenObject;
  public GameObject[] EquipItems;
  public HeroRawImage ObjHero;
	public Text TxtPower;
	public Text TxtCurrentInvenCnt;
	public Text TxtLimitInvenCnt;
	public Button BtnExpandInven;
	public Button BtnSelectSell;
	public Button BtnDisassemble;
	public Button BtnRecommendEquip;
	/// <summary>
	/// One pooled list item per equipment slot, parented under the matching EquipItems entry in
	/// Awake and returned to the pool in OnDestroy; the size 9 matches the hard-coded slot loops.
	/// </summary>
	private InvenListItem[] _EquipItems = new InvenListItem[9];
	private Inventory pInventory;
	/// <summary>
	/// Built by _RefreshList for nCurrentType; each row's listener index points into this list, so
	/// it has to stay as it is until the next rebuild.
	/// </summary>
	private List<CItem> pInvenItems;
	private CItem pSelectItem;
	private ToggleGroup pListToggleGroup;
	private ToggleGroup pEquipToggleGroup;
	/// <summary>
	/// Sub-tab index passed to ItemInvenHelper.GetInvenItems; Start sets it to 0 and
	/// _OnSubTabChanged replaces it.
	/// </summary>
	private int nCurrentType;
	private ItemInvenDetailPanelUI _pItemInvenDetailPanelUi;
	/// <summary>
	/// Off-screen anchored positions the detail panel slides from and back to: index 0 lies left of
	/// the parent, index 1 right of it.
	/// </summary>
	private Vector2[] nTweenStartPos = new Vector2[2];
	/// <summary>
	/// -1 while the detail panel is closed or closing, 0 when opened from the bag list, 1 when
	/// opened from an equipped slot; when not -1 it indexes nTweenStartPos.
	/// </summary>
	private int nDetailInfoType;
	private ItemManager cItemManager;
	private TutorialController cTutorial;

	protected override void Awake()
	{
		base.Awake();
		cTutorial = Singleton<TutorialController>.Instance;
		cItemManager = ItemManager.Instance;
		pInventory = Inventory.Instance;
		pSelectItem = null;
		pListToggleGroup = ListContainer.GetComponent<ToggleGroup>();
		pEquipToggleGroup = EquipObject.GetComponentInChildren<ToggleGroup>();
    // A new IntMessage is made on each pass, so each slot's listener keeps its own index.
    for (int _i = 0; _i < 9; _i++)
    {
      IntMessage _eq_message = new IntMessage(_i);
      var _eq_item_toggle = EquipItems[_i].GetComponent<Toggle>();
      _eq_item_toggle.group = pEquipToggleGroup;
      _eq_item_toggle.onValueChanged.AddListener(delegate(bool value)
      {
        // Toggle-off events, including those raised by SetAllTogglesOff in _ClosedDetailInfo, are
        // ignored so that deselecting never reopens the panel.
        if (value == true)
        {
          _OnClickEquipItem(true, _eq_message.value);
        }
      });

      // The pooled view sits inside the slot object at zero offset and unit scale, so it fills
      // that slot's frame.
      var _InvenItem = InvenPool.GetItem();
      _InvenItem.SetType(InvenListItem.TYPE_NORMAL, 0);
      Transform _transform = _InvenItem.gameObject.transform;
      _transform.SetParent(EquipItems[_i].transform);
      _transform.localScale = Vector3.one;
      _transform.localPosition = Vector3.zero;

      _EquipItems[_i] = _InvenItem;
    }
    
    // The sub-tab container is optional; without it nCurrentType stays at 0.
    var comp = base.GetComponentInChildren<BaseTabContainerUI>();
		if (comp != null)
		{
			comp.SetListener(_OnSubTabChanged);
		}
		BtnExpandInven.onClick.AddListener(_OnClickExpandInven);
		BtnSelectSell.onClick.AddListener(_OnClickSelectSell);
		BtnDisassemble.onClick.AddListener(_OnClickDisassemble);
		BtnRecommendEquip.onClick.AddListener(_OnClickRecommendEquip);
	}

	protected override void Start()
	{
		nCurrentType = 0;
		// _pItemInvenDetailPanelUi remains null until this coroutine resumes at the end of the
		// frame, which is why _ClosedDetailInfo checks it for null.
		StartCoroutine(_InitializeDetailInfoView());
		base.Start();
	}

  /// <summary>
  /// Reapplies the costume before reading the hero so the preview shows current equipment, then
  /// resets it to animation 0.
  /// </summary>
  void _RefreshHeroSprite()
  {
    HeroAbilityManager.Instance.CostumeChange();
    var _hero = Hero.Instance.m_pHero;
    ObjHero.SetSprite(_hero.pSpr, GameGlobal.m_pSlotInfo.nWing);
    ObjHero.AniNo = 0;
  }

	/// <summary>
	/// Creates the detail panel, gives it EquipObject's size and computes both start positions from
	/// the parent's width. With a parent width of 720, start 0 has x = -360 - 20 = -380 and start 1
	/// has x = 720 + 360 + 20 = 1100, both at EquipObject's anchored y. The panel is parked at
	/// start 0.
	/// </summary>
	private IEnumerator _InitializeDetailInfoView()
	{
		yield return GameGlobal.EndFrame;
		_pItemInvenDetailPanelUi = Instantiate<GameObject>(DetailInfoPrefab).GetComponent<ItemInvenDetailPanelUI>();
		Transform _transform = _pItemInvenDetailPanelUi.transform;
		_transform.SetParent(transform);
		_transform.localScale = Vector3.one;
		_transform.localPosition = Vector3.zero;
		_pItemInvenDetailPanelUi.SetListener(_OnEventDetailInfo);
		Vector2 _size = EquipObject.transform.GetComponent<RectTransform>().sizeDelta;
		_transform.GetComponent<RectTransform>().sizeDelta = _size;
		nDetailInfoType = -1;
		float _parentWidth = EquipObject.transform.parent.transform.GetComponent<RectTransform>().rect.width;
		nTweenStartPos[0] = new Vector2(-_parentWidth * 0.5f - 20.0f, EquipObject.transform.GetComponent<RectTransform>().anchoredPosition.y);
		nTweenStartPos[1] = new Vector2(_parentWidth + _parentWidth * 0.5f + 20.0f, EquipObject.transform.GetComponent<RectTransform>().anchoredPosition.y);
		_transform.GetComponent<RectTransform>().anchoredPosition = nTweenStartPos[0];
	}

	public override void OnRefresh()
	{
    _RefreshHeroSprite();

    HeroAbilityManager _habMgr = HeroAbilityManager.Instance;
    // Power is the class's main basic stat plus basic ability kind 3; with values of 1200 and 35,
    // TxtPower is built from 1235.
    int _nStatKind = AbilityManager.Instance.GetClassAbilityType(GameGlobal.m_pSlotInfo.nClass);
    int _nBasicStat = _habMgr.GetHeroBasicAbility(_nStatKind);
    int _nBasicP = _habMgr.GetHeroBasicAbility(3);
    TxtPower.text = Util.ValueAddComma(_nBasicStat + _nBasicP);
		
    // Tutorial equips and releases run before the slots are read, so this same refresh already
    // shows their result.
    if (cTutorial.IsTutorial())
    {
      _ProcessTutorial();
    }

		for (int i = 0; i < 9; i++)
		{
			CItem _pItem = pInventory.GetEquipItem(i);
			_EquipItems[i].SetInfo(_pItem);
			_EquipItems[i].OnRefresh();
		}
		_RefreshInvenCount();
		_RefreshList();
	}

	private void _ProcessTutorial()
	{
		// Kind 1 at step 2 releases whatever is in slot 0; kind 11 at step 2 equips every item
		// whose prClass is positive and whose Util.GetType is 0.
		int _nKind = cTutorial.GetKind();
		int _nStep = cTutorial.GetStep();
		switch (_nKind)
		{
			case 1:
				if (_nStep == 2)
				{
					CItem _pItem = pInventory.GetEquipItem(0);
					if (_pItem != null)
					{
						pInventory.ReleaseItem(_pItem.nDBID);
					}
				}
				break;
			case 11:
				if (_nStep == 2)
				{
					Dictionary<long, CItem>.Enumerator _iter = Inventory.Instance.GetItems();
					while (_iter.MoveNext())
					{
						CItem _pItem = _iter.Current.Value;
						int _nType = Util.GetType(_pItem.nCode);
						if (_pItem.prClass.GetValue() > 0 && _nType == 0)
						{
							pInventory.EquipItem(_pItem.nDBID);
						}
					}
				}
				break;
		}
	}

	private void _RefreshInvenCount()
	{
		TxtLimitInvenCnt.text = pInventory.LimitItem.ToString();
		TxtCurrentInvenCnt.text = pInventory.GetItemCount().ToString();
	}

	/// <summary>
	/// Rebuilds the rows from scratch; each row gets its index i into pInvenItems and joins
	/// pListToggleGroup, so only one bag row is highlighted at a time.
	/// </summary>
	private void _RefreshList()
	{
		_ClearListItems();
		pInvenItems = ItemInvenHelper.GetInvenItems(nCurrentType);
		for (int i = 0; i < pInvenItems.Count; i++)
		{
			var _listItem = _InsertListItem();
			_listItem.SetType(InvenListItem.TYPE_NORMAL, 0);
			_listItem.SetInfo(pInvenItems[i]);
			_listItem.SetListener(i, _OnClickInvenItem);
			_listItem.SetToggleGroup(pListToggleGroup);
		}
	}

	private void _OnClickEquipItem(bool isClicked, int index)
	{
		if (isClicked == false)
		{
			return;
		}
		// An empty slot opens the change-equip menu with the slot index as data 0, in place of the
		// detail panel.
		pSelectItem = pInventory.GetEquipItem(index);
		if (pSelectItem == null)
		{
			ChangeMenuInfo _info = new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, "prefabs/menu/game/change_equip_menu");
			_info.PutData(0, index);
			SceneController.Instance.AppendMenu(_info);
			return;
		}
		// Opened from a slot, the panel enters from the right and moves onto InvenObject, covering
		// the bag list while the equipped slots stay visible.
		nDetailInfoType = 1;
		_pItemInvenDetailPanelUi.GetComponent<RectTransform>().anchoredPosition = nTweenStartPos[nDetailInfoType];
		_pItemInvenDetailPanelUi.gameObject.SetActive(true);
		LeanTween.move(_pItemInvenDetailPanelUi.gameObject, InvenObject.transform, 0.2f);
		_pItemInvenDetailPanelUi.RefreshInfo(pSelectItem);
	}

	private void _OnClickInvenItem(bool isClicked, int index)
	{
		if (isClicked == false)
		{
			return;
		}
		pSelectItem = pInvenItems[index];
		if (pSelectItem == null)
		{
			return;
		}
		// Opened from the bag list, the panel enters from the left and moves onto EquipObject,
		// whose size it took in _InitializeDetailInfoView.
		nDetailInfoType = 0;
		_pItemInvenDetailPanelUi.GetComponent<RectTransform>().anchoredPosition = nTweenStartPos[nDetailInfoType];
		_pItemInvenDetailPanelUi.gameObject.SetActive(true);
		LeanTween.move(_pItemInvenDetailPanelUi.gameObject, EquipObject.transform, 0.2f);
		_pItemInvenDetailPanelUi.RefreshInfo(pSelectItem);
	}

	private void _OnClickExpandInven()
	{
		ChangeMenuInfo _info = new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, "prefabs/menu/expand/expand_list_menu");
		// Data 0 is set to 0 for the expand menu.
		_info.PutData(0, 0);
		SceneController.Instance.AppendMenu(_info);
	}

	private void _OnClickSelectSell()
	{
		// Selling closes the detail panel first; disassembling does not.
		_CloseDetailInfo();
		SceneController.Instance.AppendMenu(new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, "prefabs/menu/game/sell_items_menu"));
	}

	private void _OnClickDisassemble()
	{
		SceneController.Instance.AppendMenu(new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, "prefabs/menu/game/disassemble_items_menu"));
	}

	private void _OnClickRecommendEquip()
	{
		var _popup = PopupController.Instance.AppendPopup("prefabs/popup/etc/recommend_equips_popup");

		// Whatever the popup returns, the whole view is refreshed.
		_popup.AddListener((result) =>
		{
			SceneController.Instance.RefreshView();
		});
	}

	/// <summary>
	/// Hides the panel at once with no slide-out, clears the selection, then rebuilds the list for
	/// the new tab.
	/// </summary>
	private void _OnSubTabChanged(int index)
	{
		_ClosedDetailInfo();
		nCurrentType = index;
		_RefreshList();
	}

	/// <summary>
	/// Event codes sent by the detail panel: 5 use, 1000 close, 3 equip, 2 release, 4 sell, 1
	/// smelt, 6 hotkey, 0 change equipment. Each reads pSelectItem, which _ClosedDetailInfo sets
	/// back to null.
	/// </summary>
	private void _OnEventDetailInfo(int eventType)
	{
		switch (eventType)
		{
			case 5:
				ItemManager.Instance.UseItem(pSelectItem.nCode, true);
				_CloseDetailInfo();
				break;
			case 1000:
				_CloseDetailInfo();
				break;
			case 3:
				// In the tutorial the item is equipped straight through Inventory and the panel
				// repaints at once, skipping ItemManager.
				if (cTutorial.IsTutorial())
				{
					pInventory.EquipItem(pSelectItem.nDBID);
					_CloseDetailInfo();
					OnRefresh();
					return;
				}
				cItemManager.EquipEquipmentItem(pSelectItem);
				_CloseDetailInfo();
				break;
			case 2:
				cItemManager.ReleaseEquipmentItem(pSelectItem);
				_CloseDetailInfo();
				break;
			case 4:
				ConfirmPopup _sellPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup") as ConfirmPopup;
				_sellPopup.SetTitle(LeanLocalization.GetText("UI_TEXT_58"));
				int _nItemType = Util.GetCategory(pSelectItem.nCode);
				// Category 4 sells the whole bundle: the cost is computed with the bundle count
				// and the text shows the name followed by x and the count, for example x12. Other
				// items sell singly, priced by level and class.
				if (_nItemType == 4)
				{
					int _nTotalCost = Util.GetSellCost(pSelectItem.nCode, 0, 0, 0,
						Inventory.Instance.GetBundle(pSelectItem.nCode));
					int _nBundleCount = Inventory.Instance.GetBundle(pSelectItem.nCode);
					string _sItemName = DataUtil.GetText(pSelectItem.nCode, 0, true);
					_sellPopup.SetDescription(
						string.Format(LeanLocalization.GetText("DT_POPUP_SELL_GOLD"),
							string.Format("{0}x{1}", _sItemName, _nBundleCount), _nTotalCost.ToString()));
				}
				else
				{
					int _nTotalCost = Util.GetSellCost(pSelectItem.nCode, pSelectItem.prLevel.GetValue(),
						pSelectItem.prClass.GetValue(), 0, 1);
					_sellPopup.SetDescription(string.Format(LeanLocalization.GetText("DT_POPUP_SELL_GOLD"),
						ItemManager.ConvertDetailTitle(pSelectItem), _nTotalCost.ToString()));
				}
				// Result 0 confirms. The lambda reads pSelectItem when the popup answers, not when
				// it opened.
				_sellPopup.AddListener((result) =>
				{
					if (result == 0)
					{
						cItemManager.SellItem(pSelectItem);
						_CloseDetailInfo();
					}
				});
				break;
			case 1:
				_CloseDetailInfo();
				// The grow-item menu opens in smelt state with the item's DBID, as a string, under
				// key 0.
				ChangeMenuInfo _desolveMenuInfo = new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, "prefabs/menu/growitem/grow_item_menu");
				_desolveMenuInfo.State = GrowItemMenu.STATE_SMELT;
				_desolveMenuInfo.Data = new Dictionary<int, string>();
				_desolveMenuInfo.Data.Add(0, pSelectItem.nDBID.ToString());
				SceneController.Instance.AppendMenu(_desolveMenuInfo);
				break;
			case 6:
				// In the tutorial no hotkey request is sent; the panel closes and the screen
				// refreshes.
				if (cTutorial.IsTutorial())
				{
					_CloseDetailInfo();
					OnRefresh();
					return;
				}
				// The panel closes without waiting for the reply; toast 67 appears only if the
				// result is 0.
				ChangeHotkeyProtocol protocol = (ChangeHotkeyProtocol)ProtocolFactory.Create(ChangeHotkeyProtocol.PROTOCOL);
				protocol.Code = pSelectItem.nCode;
				protocol.SetListener(() =>
				{
					if (protocol.Result == 0)
					{
						ToastManager.Instance.ShowMessage(67);
					}
				});
				GameNetwork.Instance.SendProtocol(protocol);
				_CloseDetailInfo();
				break;
			case 0:
				_CloseDetailInfo();
				ChangeMenuInfo _equipItemMenuInfo = new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, "prefabs/menu/game/change_equip_menu");
				// The change-equip menu opens on the slot that Inventory derives from the item
				// code.
				_equipItemMenuInfo.PutData(0, Inventory.GetItemSlot(pSelectItem.nCode));
				SceneController.Instance.AppendMenu(_equipItemMenuInfo);
				break;
		}
	}

	/// <summary>
	/// Does nothing when already closed. Setting nDetailInfoType to -1 right away makes calls
	/// during the tween do nothing. The tween's target local x is the start x minus the current
	/// anchored x, so at start -380 and current 0 the target is -380. When the tween completes,
	/// _ClosedDetailInfo hides the panel.
	/// </summary>
	private void _CloseDetailInfo()
	{
		if (nDetailInfoType == -1)
		{
			return;
		}
		float _posX = nTweenStartPos[nDetailInfoType].x - _pItemInvenDetailPanelUi.transform.GetComponent<RectTransform>().anchoredPosition.x;
		LeanTween.moveLocalX(_pItemInvenDetailPanelUi.gameObject, _posX, 0.2f).onComplete = _ClosedDetailInfo;
		nDetailInfoType = -1;
	}

	/// <summary>
	/// Clears the selection, hides the panel if it exists, and turns off both toggle groups, whose
	/// off events the listeners ignore.
	/// </summary>
	private void _ClosedDetailInfo()
	{
		pSelectItem = null;
		if (_pItemInvenDetailPanelUi != null)
		{
			_pItemInvenDetailPanelUi.gameObject.SetActive(false);
		}
		pListToggleGroup.SetAllTogglesOff();
		pEquipToggleGroup.SetAllTogglesOff();
	}

	/// <summary>
	/// Returns the pooled slot views before the base teardown, then drops the array.
	/// </summary>
	protected override void OnDestroy()
	{
    if (_EquipItems != null)
    {
      for (int i = 0; i < _EquipItems.Length; ++i)
      {
        _EquipItems[i].ReturnToPool();
      }
    }
    _EquipItems = null;

    base.OnDestroy();
	}
}
