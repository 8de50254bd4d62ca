/*
 * Pet inventory panel with equip slots beside a hero preview and a list that shows either pets or
 * food, depending on the sub tab. Clicking a card fills a detail panel, which slides in over the
 * side opposite the card. The detail panel's events decide the next step: close, release, sell,
 * open the grow or food menu, or enter select mode. In select mode, arrow buttons on the equip
 * slots pick where pTempPet goes. OnRefresh rebuilds the slots and the list from the inventory,
 * and OnDisable returns the pooled items. The detail panel only exists once the coroutine started
 * in Start has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PetNormalPanel : BaseInvenPanel
{
    public const int TYPE_NORMAL = 0; // 장비하지 않은 상태
    public const int TYPE_SELECT = 1; // 장비하기 위해 비어있는 슬롯을 선택한 상태

    public const int MODE_PET = 0;
    public const int MODE_FOOD = 1;

    public PetInvenDetailPanelUI PfDetailPanel;

    public GameObject EquipObject;
    public GameObject InvenObject;
    public GameObject[] EquipItems;

    public HeroRawImage ObjHero;
    public Button[] EquipSelects;

    public Text TxtCurrentInvenCnt;
    public Text TxtLimitInvenCnt;
    public Button BtnExpandInven;

    public Button BtnSelectSell;
    public Button BtnBonus;

    public Image ImgPetBonus;
    public Text TxtPetBonus;

    public GameObject ObjNoti;

    private Inventory pInventory;
    private PetManager cPetManager;
    private List<CPetInfo> pInvenPets;
    private List<CItem> pInvenFoods;
    private CPetInfo pSelectPet;
    private CPetInfo pTempPet;
    private ToggleGroup pListToggleGroup;
    private ToggleGroup pEquipToggleGroup;
    private int nCurrentType; // 0: 기본, 1: 카드를 선택한 상태
    private int nCurrentMode;

    private PetInvenDetailPanelUI pPetInvenDetailPanelUI;
    /// <summary>
    /// Records which start position the open detail panel came from; it indexes nTweenStartPos, or
    /// is -1 when no panel is open.
    /// </summary>
    private int nDetailInfoType;
    /// <summary>
    /// Two off-screen positions for the detail panel's slide, computed in
    /// _InitializeDetailInfoView. Only indices 0 and 1 exist.
    /// </summary>
    private Vector2[] nTweenStartPos = new Vector2[2];

    /// <summary>
    /// Pooled items shown in the equip slots. OnRefresh fills this list and _ClearEquipPets returns
    /// the items to the pool.
    /// </summary>
    private List<InvenListItem> _EquipPets = new List<InvenListItem>(GameDefine.INVEN_PET_MAX);

    protected override void Awake()
    {
        base.Awake();

        pInventory = Inventory.Instance;
        cPetManager = PetManager.Instance;
        pSelectPet = null;
        pTempPet = null;
        pListToggleGroup = ListContainer.GetComponent<ToggleGroup>();

        pEquipToggleGroup = EquipObject.GetComponentInChildren<ToggleGroup>();

        for (int i = 0; i < GameDefine.INVEN_PET_MAX; ++i)
        {
            // A C# for loop shares one i across all iterations, so each listener captures its own
            // IntMessage to keep the slot index it was made for.
            IntMessage message = new IntMessage(i);

            Toggle toggle = EquipItems[i].GetComponent<Toggle>();
            toggle.group = pEquipToggleGroup;
            // Only a toggle turning on opens details; turning off is ignored.
            toggle.onValueChanged.AddListener((bool value) =>
            {
                if (value == true)
                {
                    _OnClickEquipPet(true, message.value);
                }
            });

            EquipSelects[i].onClick.AddListener(() =>
            {
                _OnClickSelect(message.value);
            });
        }

        // The list starts in pet mode. The sub tab switches between MODE_PET and MODE_FOOD through
        // _OnSubTabChanged.
        nCurrentMode = MODE_PET;

        BaseTabContainerUI tabContainer = GetComponentInChildren<BaseTabContainerUI>();

        if (tabContainer != null)
        {
            tabContainer.SetListener(_OnSubTabChanged);
        }

        BtnExpandInven.onClick.AddListener(_OnClickExpandInven);
        BtnSelectSell.onClick.AddListener(_OnClickSelectSell);
        BtnBonus.onClick.AddListener(() =>
        {
            _OnClickBonus();
        });
    }

    protected override void Start()
    {
        // The detail panel is built in a coroutine that first waits for the end of the frame, and
        // only then reads rect sizes.
        StartCoroutine("_InitializeDetailInfoView");

        base.Start();
    }

    #region Override Methods
    protected override void OnEnable()
    {
        base.OnEnable();

        // Every time the panel is enabled, it leaves select mode.
        nCurrentType = TYPE_NORMAL;
    }
    #endregion

    private void _RefreshHeroSprite()
    {
        ObjHero.SetSprite(Hero.Instance.m_pHero.pSpr, GameGlobal.m_pSlotInfo.nWing);
        ObjHero.AniNo = HeroRawImage.ANINO_WAIT;
    }

    private IEnumerator _InitializeDetailInfoView()
    {
        yield return GameGlobal.EndFrame;

        // The detail panel is parented under this panel with unit scale and zero position. It
        // takes the equip area's size and starts hidden.
        pPetInvenDetailPanelUI = Instantiate(PfDetailPanel) as PetInvenDetailPanelUI;

        Transform _transform = pPetInvenDetailPanelUI.transform;

        _transform.SetParent(transform);
        _transform.localScale = Vector3.one;
        _transform.localPosition = Vector3.zero;

        pPetInvenDetailPanelUI.SetListener(
            PetInvenDetailPanelUI.INFO_PET_INVEN, _OnEventDetailInfo
        );

        Vector2 size = EquipObject.transform.GetComponent<RectTransform>().sizeDelta;
        _transform.GetComponent<RectTransform>().sizeDelta = size;

        nDetailInfoType = -1;

        float parentWidth = EquipObject.transform.parent.transform.GetComponent<RectTransform>().rect.width;

        // The start positions lie 20 units beyond either edge of the parent. With a parent 400
        // wide, entry 0 is at x = -220 and entry 1 at x = 620, both at the equip area's y.
        nTweenStartPos[0] = new Vector2(
            -parentWidth * 0.5f - 20,
            EquipObject.transform.GetComponent<RectTransform>().anchoredPosition.y
        );

        nTweenStartPos[1] = new Vector2(
            parentWidth + parentWidth * 0.5f + 20,
            EquipObject.transform.GetComponent<RectTransform>().anchoredPosition.y
        );

        pPetInvenDetailPanelUI.gameObject.SetActive(false);
    }

    public override void OnRefresh()
    {
        _RefreshHeroSprite();
        _RefreshPetBonus();
        // A refresh hides any open detail panel at once, without the slide, and clears the
        // selected pet.
        _ClosedDetailInfo();
        _RefreshType();

        // Slot items go back to the pool before new ones are taken, so each refresh holds exactly
        // INVEN_PET_MAX of them.
        _ClearEquipPets();

        for (int i = 0; i < GameDefine.INVEN_PET_MAX; ++i)
        {
            InvenListItem invenPetItem = InvenPool.GetItem();
            invenPetItem.SetType(InvenListItem.TYPE_NORMAL);
            invenPetItem.SetParent(EquipItems[i].transform);
            _EquipPets.Add(invenPetItem);

            CPetInfo pet = pInventory.GetNormalEquipPet(i);
            // Each slot gets an item whatever GetNormalEquipPet returns. A click on a slot with no
            // pet is ignored in _OnClickEquipPet.
            invenPetItem.SetInfo(pet, -1, true);
            invenPetItem.OnRefresh();

            // Moving the select button to the last sibling draws it above the pet card just
            // parented into the slot.
            EquipSelects[i].transform.SetAsLastSibling();
        }

        _RefreshInvenCount();
        _RefreshList();
    }

    private void _RefreshNoti()
    {
        if (NotificationManager.GetStatus(NotificationManager.NOTI_INVEN_FOODS) == true)
        {
            ObjNoti.SetActive(true);
        }
        else
        {
            ObjNoti.SetActive(false);
        }
    }

    private void _RefreshPetBonus()
    {
        // The bonus icon and score are recomputed on each refresh, and the food notification mark
        // is updated after them.
        PetManager.Instance.SetPetBonus(false);

        ImgPetBonus.sprite = IconPool.Instance.GetPetBonusIcon(
            PetManager.Instance.GetPetGrade()
        );
        ImgPetBonus.SetNativeSize();
        TxtPetBonus.text = Common.FormatLevel(PetManager.Instance.GetPetScore());

        _RefreshNoti();
    }

    private void _RefreshType()
    {
        // 카드를 선택하여, 기본과는 다른 출력 상태일 경우
        if (nCurrentType == TYPE_SELECT)
        {
            // In select mode, every slot except the one the chosen pet already holds shows an
            // animated arrow. A pet whose nEquipCombat is negative gets arrows on all slots.
            for (int i = 0; i < GameDefine.INVEN_PET_MAX; ++i)
            {
                // 이 시점에는 선택한 펫도 장비에 존재함으로 해당슬롯 제외
                if (pSelectPet.nEquipCombat == i) continue;
                EquipSelects[i].gameObject.SetActive(true);
                EquipSelects[i].GetComponent<PetSelectArrow>().DoStart();
            }
        }
        else
        {
            for (int i = 0; i < GameDefine.INVEN_PET_MAX; ++i)
            {
                EquipSelects[i].gameObject.SetActive(false);
            }
        }
    }

    private void _RefreshInvenCount()
    {
        TxtLimitInvenCnt.text = pInventory.LimitPet.ToString();
        TxtCurrentInvenCnt.text = pInventory.GetPetCount().ToString();
    }

    private void _RefreshList()
    {
        _ClearListItems();

        if (nCurrentMode == MODE_PET)
        {
            pInvenPets = PetInvenHelper.GetInvenItems(0, nCurrentType);

            for (int i = 0; i < pInvenPets.Count; ++i)
            {
                InvenListItem item = _InsertListItem();
                // A pet in a combat slot passes that slot with true. A pet only in a battle slot
                // passes the battle slot with false. Any other pet passes -1 with true.
                item.SetType(InvenListItem.TYPE_NORMAL);

                // 장착중인 펫
                if (pInvenPets[i].nEquipCombat >= 0)
                {
                    item.SetInfo(pInvenPets[i], pInvenPets[i].nEquipCombat, true);
                }
                // 장착은 안되어 있으나 배틀펫으로 장착되어 있음
                else if(pInvenPets[i].nEquipBattle >= 0)
                {
                    item.SetInfo(pInvenPets[i], pInvenPets[i].nEquipBattle, false);
                }
                else
                {
                    item.SetInfo(pInvenPets[i], -1, true);
                }

                // The listener index is the position in pInvenPets, which _OnClickInvenPet uses to
                // look the pet up again.
                item.SetListener(i, _OnClickInvenPet);
                item.SetToggleGroup(pListToggleGroup);
            }
        }
        else
        {
            // In food mode the list holds CItem entries, and clicks go to _OnClickPetFood, which
            // reads pInvenFoods by index.
            pInvenFoods = PetInvenHelper.GetFoods();

            for (int i = 0; i < pInvenFoods.Count; ++i)
            {
                InvenListItem item = _InsertListItem();
                item.SetType(InvenListItem.TYPE_NORMAL);

                item.SetInfo(pInvenFoods[i]);

                item.SetListener(i, _OnClickPetFood);
                item.SetToggleGroup(pListToggleGroup);
            }
        }
    }

    private void _OnSubTabChanged(int index)
    {
        // Switching tabs hides any open detail panel at once before the list is rebuilt for the
        // new mode.
        _ClosedDetailInfo();

        nCurrentMode = index;

        _RefreshList();
    }

    private void _OnClickSelect(int index)
    {
        // 튜토리얼 체크
        if (Singleton<TutorialController>.Instance.IsTutorial() == true)
        {
            // During the tutorial, the pet is equipped through the inventory with fixed arguments,
            // whatever arrow was pressed, and then the whole panel is rebuilt.
            pInventory.EquipPet(pTempPet.nDBID, 0, 0, false);

            // 장착 상태를 초기화
            nCurrentType = TYPE_NORMAL;
            pTempPet = null;

            OnRefresh();

            return;
        }

        // Outside the tutorial, the pet goes to the chosen slot through PetManager, and only the
        // arrows are hidden again.
        nCurrentType = TYPE_NORMAL;
        cPetManager.EquipCombatPet(pTempPet, index);
        _RefreshType();
        pTempPet = null;
    }

    private void _OnClickEquipPet(bool isClicked, int index)
    {
        if (isClicked == false) return;
        // While a slot is being chosen, card clicks are ignored.
        if (nCurrentType == TYPE_SELECT) return;

        pSelectPet = pInventory.GetNormalEquipPet(index);
        if (pSelectPet == null) return;

        pPetInvenDetailPanelUI.RefreshInfo(pSelectPet);
        nDetailInfoType = PetInvenDetailPanelUI.INFO_PET_EQUIP;

        // The panel jumps to its start position, then slides onto the inventory area over 0.2 s,
        // covering the side opposite the equip slot that was clicked.
        pPetInvenDetailPanelUI.GetComponent<RectTransform>().anchoredPosition = nTweenStartPos[nDetailInfoType];
        pPetInvenDetailPanelUI.gameObject.SetActive(true);

        LeanTween.move(pPetInvenDetailPanelUI.gameObject, InvenObject.transform, 0.2f);
    }

    private void _OnClickInvenPet(bool isClicked, int index)
    {
        if (isClicked == false) return;
        if (nCurrentType == TYPE_SELECT) return;

        pSelectPet = pInvenPets[index];
        if (pSelectPet == null) return;

        pPetInvenDetailPanelUI.RefreshInfo(pSelectPet);
        nDetailInfoType = PetInvenDetailPanelUI.INFO_PET_INVEN;

        pPetInvenDetailPanelUI.GetComponent<RectTransform>().anchoredPosition = nTweenStartPos[nDetailInfoType];
        pPetInvenDetailPanelUI.gameObject.SetActive(true);

        // Inventory cards slide the panel onto the equip area instead.
        LeanTween.move(pPetInvenDetailPanelUI.gameObject, EquipObject.transform, 0.2f);
    }

    private void _OnClickPetFood(bool isClicked, int index)
    {
        if (isClicked == false) return;
        if (nCurrentType == TYPE_SELECT) return;

        // Food cards fill the panel with the food item but leave pSelectPet unchanged.
        pPetInvenDetailPanelUI.RefreshInfo(pInvenFoods[index]);
        nDetailInfoType = PetInvenDetailPanelUI.INFO_PET_INVEN;

        pPetInvenDetailPanelUI.GetComponent<RectTransform>().anchoredPosition = nTweenStartPos[nDetailInfoType];
        pPetInvenDetailPanelUI.gameObject.SetActive(true);

        LeanTween.move(pPetInvenDetailPanelUI.gameObject, EquipObject.transform, 0.2f);
    }

    private void _OnClickExpandInven()
    {
        // Opens the expand menu in pet mode, appended over this panel.
        ChangeMenuInfo info = new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, ExpandListMenu.PATH);
        info.PutData(ExpandListMenu.KEY_EXPAND_TYPE, ExpandListMenu.TYPE_PET);
        Singleton<SceneController>.Instance.AppendMenu(info);
    }

    private void _OnClickSelectSell()
    {
        Singleton<SceneController>.Instance.AppendMenu(
            new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, SellPetsMenu.PATH)
        );
    }

    private void _OnClickBonus()
    {
        BasePopup popup = PopupController.Instance.AppendPopup(PetBonusPopup.PATH);
        popup.SetTitle(Lean.LeanLocalization.GetText("UI_TEXT_671"));

        // Opening the bonus popup clears the food notification and updates its mark.
        NotificationManager.ChangeStatus(NotificationManager.NOTI_INVEN_FOODS, false);
        _RefreshNoti();
    }

    private void _OnEventDetailInfo(int eventType)
    {
        switch (eventType)
        {
            // 닫기
            case 1000:
            {
                _CloseDetailInfo();
                break;
            }
            // 원정대에 투입
            case 0:
            case 4:

                // pTempPet keeps the pet because pSelectPet is cleared when the close slide
                // completes. The arrows shown by _RefreshType then wait for _OnClickSelect.
                _CloseDetailInfo();
                pTempPet = pSelectPet;
                nCurrentType = TYPE_SELECT;
                _RefreshType(); // 슬롯 외 선택 지역을 제한한다

                break;

            // 해제
            case 3:

                _CloseDetailInfo();
                // Release runs right away, without confirmation.
                cPetManager.ReleaseCombatPet(pSelectPet);
                break;

            // 카드 분해
            case 5:
            {
                // Selling asks for confirmation first, showing the pet title and the cost from
                // GetSellCost. The detail panel stays open while the popup is up.
                ConfirmPopup confirmPopup = (ConfirmPopup)PopupController.Instance.AppendPopup(ConfirmPopup.PATH);
                confirmPopup.SetTitle(Lean.LeanLocalization.GetText("UI_TEXT_58"));

                int totalCost = Util.GetSellCost(
                        pSelectPet.Code, 0, pSelectPet.prClass.GetValue(), pSelectPet.prEnchant.GetValue(), 1
                    );

                confirmPopup.SetDescription(
                    string.Format(
                        Lean.LeanLocalization.GetText("DT_POPUP_SELL_GOLD"),
                        PetManager.ConvertDetailTitle(pSelectPet),
                        totalCost
                    )
                );

                confirmPopup.AddListener(new BasePopup.OnResultPopup((int result) =>
                {
                    if (result == ConfirmPopup.RESULT_YES)
                    {
                        cPetManager.SellPet(pSelectPet);
                    }
                }));

                break;
            }
            // 펫 육성 화면으로 이동
            case 1:
            {
                _CloseDetailInfo();
                ChangeMenuInfo menuInfo = new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, GrowPetMenu.PATH);
                // The grow menu opens in its enchant state, with the pet's DB id stored under
                // KEY_TARGET.
                menuInfo.State = GrowPetMenu.STATE_ENCHANT;
                menuInfo.PutData(GrowPetMenu.KEY_TARGET, pSelectPet.nDBID);

                Singleton<SceneController>.Instance.AppendMenu(menuInfo);
                break;
            }
            // 펫 경험치 => 펫 재료로 변경되어짐
            case 2:
            {
                _CloseDetailInfo();
                ChangeMenuInfo menuInfo = new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, PetFoodMenu.PATH);
                // PetFoodMenu reads this id back from Data[0] in RefreshMenu.
                menuInfo.PutData(PetFoodMenu.KEY_TARGET, pSelectPet.nDBID);

                Singleton<SceneController>.Instance.AppendMenu(menuInfo);
                break;
            }
        }
    }

    private void _CloseDetailInfo()
    {
        // -1 means nothing is open. The type is reset before the slide finishes, so a second call
        // during the slide does nothing.
        if (nDetailInfoType == -1) return;

        // The panel's local x is tweened to the start x minus its current anchored x over 0.2 s.
        // _ClosedDetailInfo hides the panel when the tween completes.
        float moveDirX = nTweenStartPos[nDetailInfoType].x - (pPetInvenDetailPanelUI.GetComponent<RectTransform>().anchoredPosition).x;

        LeanTween.moveLocalX(pPetInvenDetailPanelUI.gameObject, moveDirX, 0.2f).onComplete = _ClosedDetailInfo;
        nDetailInfoType = -1;
    }

    private void _ClosedDetailInfo()
    {
        pSelectPet = null;

        // The null check covers calls made before the coroutine has created the panel.
        if (pPetInvenDetailPanelUI != null)
        {
            pPetInvenDetailPanelUI.gameObject.SetActive(false);
        }

        // Both toggle groups are cleared so no card stays highlighted.
        pListToggleGroup.SetAllTogglesOff();
        pEquipToggleGroup.SetAllTogglesOff();
    }

    private void _ClearEquipPets()
    {
        for (int i = 0; i < _EquipPets.Count; ++i)
        {
            _EquipPets[i].ReturnToPool();
        }

        _EquipPets.Clear();
    }

    protected override void OnDisable()
    {
        // Pooled slot items and list items are handed back whenever the panel is disabled.
        _ClearEquipPets();
        _ClearListItems();
        base.OnDisable();
    }
}
