/*
 * Drives the battle-pet inventory: eight equip slots above a list that shows pets or pet foods
 * depending on the sub-tab. Clicking a slot or a list entry slides in a detail panel, which Start
 * builds one frame late. Events from that panel equip, release, sell, grow or feed the selected
 * pet. Equipping switches the panel into select mode, where arrow buttons over the other slots
 * pick the target slot. The shared state is nCurrentType, nCurrentMode, pSelectPet, pTempPet and
 * nDetailInfoType, where -1 means the detail panel is closed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Lean;
using System.Collections.Generic;

public class PetBattlePanel : BaseInvenPanel {

    /// <summary>
    /// These are the values of nCurrentType. In TYPE_SELECT a pet is waiting for a target slot, and
    /// clicks on the list and on the slots are ignored.
    /// </summary>
    public const int TYPE_NORMAL = 0;
    public const int TYPE_SELECT = 1;

    /// <summary>
    /// These are the values of nCurrentMode, which is set directly from the sub-tab index in
    /// _OnSubTabChanged.
    /// </summary>
    public const int MODE_PET = 0;
    public const int MODE_FOOD = 1;

    public PetInvenDetailPanelUI PfDetailPanel = null;

    public GameObject EquipObject = null;
    public GameObject InvenObject = null;
    

    public GameObject[] EquipItems = null;

    public HeroRawImage ObjHero = null;

    public Button[] EquipSelects = null;

    public Text TxtCurrentInvenCnt = null;
    public Text TxtLimitInvenCnt = null;

    public Button BtnExpandInven = null;
    public Button BtnSelectSell = null;

    private Inventory pInventory = null;
    private PetManager cPetManager = null;
    private PetBattleManager cPetBattleManager = null;

    private List<CPetInfo> pInvenPets = null;
    private List<CItem> pInvenFoods = null;

    /// <summary>
    /// Holds the pooled items placed inside the eight equip slots. _ClearEquipPets returns them to
    /// the pool before each rebuild and when the panel is disabled.
    /// </summary>
    private List<InvenListItem> _EquipPets = new List<InvenListItem>(8);

    /// <summary>
    /// The pet the detail panel is showing, which the detail events act on. _ClosedDetailInfo
    /// resets it to null.
    /// </summary>
    private CPetInfo pSelectPet = null;

    /// <summary>
    /// Keeps the pet being equipped during select mode. It is copied from pSelectPet because the
    /// close tween's onComplete clears pSelectPet before a target slot is clicked.
    /// </summary>
    private CPetInfo pTempPet = null;

    private ToggleGroup pListToggleGroup = null;
    private ToggleGroup pEquipToggleGroup = null;

    int nCurrentType = 0;
    int nCurrentMode = 0;

    PetInvenDetailPanelUI pPetInvenDetailPanelUI = null;
    int nDetailInfoType = 0;    // 0 : 우측 팅김    1 : 좌측 팅김
    /// <summary>
    /// Start positions for the slide-in: index 0 lies half a parent width to the left, index 1 lies
    /// one and a half widths to the right. For example, a parent 800 wide gives x values of -400
    /// and 1200.
    /// </summary>
    Vector2[] nTweenStartPos = new Vector2[2];

    protected override void Awake()
    {
        base.Awake();

        pInventory = Inventory.Instance;
        cPetManager = PetManager.Instance;
        cPetBattleManager = PetBattleManager.Instance;

        pSelectPet = null;
        pTempPet = null;

        pListToggleGroup = ListContainer.GetComponent<ToggleGroup>();

        pEquipToggleGroup = EquipObject.GetComponentInChildren<ToggleGroup>();

        // A new IntMessage is created on each pass, so every closure keeps its own slot index. The
        // toggles share one group and open the detail panel only when they turn on. The select
        // buttons send the slot index as the equip target.
        for (int i = 0; i < 8; i++) {
            IntMessage msg = new IntMessage(i);

            Toggle toggle = EquipItems[i].GetComponent<Toggle>();
            toggle.group = pEquipToggleGroup;
            toggle.onValueChanged.AddListener(delegate (bool value)
            {
                if (value) {
                    _OnClickEquipPet(true, msg.value);
                }
            });

            EquipSelects[i].onClick.AddListener(delegate ()
            {
                _OnClickSelect(msg.value);
            });
        }



        nCurrentMode = MODE_PET;

        // The tab container is optional; without one the panel stays in MODE_PET.
        BaseTabContainerUI container = GetComponentInChildren<BaseTabContainerUI>();
        if (container != null) {
            container.SetListener(_OnSubTabChanged);
        }

        BtnExpandInven.onClick.AddListener(_OnClickExpandInven);

        BtnSelectSell.onClick.AddListener(_OnClickSelectSell);
    }

    protected override void Start()
    {
        // The detail panel is built by the coroutine after a yield, so pPetInvenDetailPanelUI is
        // still null during the first frame. _ClosedDetailInfo checks for that.
        StartCoroutine("_InitializeDetailInfoView");

        base.Start();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        
        // Every enable starts in normal mode, so a pending slot selection from an earlier visit is
        // dropped.
        nCurrentType = TYPE_NORMAL;
    }

    void _RefreshHeroSprite() {
        ObjHero.SetSprite(Hero.Instance.m_pHero.pSpr, GameGlobal.m_pSlotInfo.nWing);

        ObjHero.AniNo = 0;
    }

    IEnumerator _InitializeDetailInfoView() {
        yield return GameGlobal.EndFrame;


        // The detail panel becomes a child of this panel, sized to EquipObject and hidden. Its
        // events arrive with id 1 at _OnEventDetailInfo.
        pPetInvenDetailPanelUI = GameObject.Instantiate<PetInvenDetailPanelUI>(PfDetailPanel);

        Transform _transform = pPetInvenDetailPanelUI.transform;
        _transform.SetParent(this.transform);
        _transform.localScale = Vector3.one;
        _transform.localPosition = Vector3.zero;

        pPetInvenDetailPanelUI.SetListener(1, _OnEventDetailInfo);


        

        Vector2 size = ((RectTransform)EquipObject.transform).sizeDelta;
        ((RectTransform)_transform).sizeDelta = size;


        // -1 marks the panel as closed, so _CloseDetailInfo does nothing until a click opens the
        // panel.
        nDetailInfoType = -1;

        float parentWidth = ((RectTransform)EquipObject.transform.parent.transform).rect.width;

        nTweenStartPos[0] = new Vector2(-parentWidth * 0.5f, ((RectTransform)EquipObject.transform).anchoredPosition.y);
        nTweenStartPos[1] = new Vector2(parentWidth + (parentWidth * 0.5f), ((RectTransform)EquipObject.transform).anchoredPosition.y);

        pPetInvenDetailPanelUI.gameObject.SetActive(false);
    }

    public override void OnRefresh()
    {
        // Refresh order: hero preview, an immediate close of the details, the select arrows, the
        // slot items, the counts, and then the list.
        _RefreshHeroSprite();

        _ClosedDetailInfo();

        _RefreshType();


        

        _ClearEquipPets();

        // Each of the eight slots gets a fresh pooled item of type 3 showing the battle pet
        // equipped at that index. The slot's select button is then moved to last sibling so it
        // draws above the item.
        for (int i = 0; i < 8; i++) {
            InvenListItem invenListItem = InvenPool.GetItem();

            invenListItem.SetType(3, 0);

            invenListItem.SetParent(EquipItems[i].transform);

            _EquipPets.Add(invenListItem);

            CPetInfo _info = pInventory.GetBattleEquipPet(i);
            invenListItem.SetInfo(_info, -1, true);

            invenListItem.OnRefresh();

            EquipSelects[i].transform.SetAsLastSibling();
        }


        _RefreshInvenCount();

        _RefreshList();
    }
    
    void _RefreshType()
    {
        // In select mode an arrow appears on every slot except the one the selected pet already
        // holds. A pet whose nEquipBattle matches no index gets arrows on all eight slots. Select
        // mode reads pSelectPet, so it must still be set when this runs.
        if (nCurrentType == TYPE_SELECT) {
            for (int i = 0; i < 8; i++) {
                if (pSelectPet.nEquipBattle == i) {
                    continue;
                }

                EquipSelects[i].gameObject.SetActive(true);

                EquipSelects[i].GetComponent<PetSelectArrow>().DoStart();
            }
        }
        else {
            for (int i = 0; i < 8; i++) {
                EquipSelects[i].gameObject.SetActive(false);
            }
        }
    }

    void _RefreshInvenCount()
    {
        TxtLimitInvenCnt.text = pInventory.LimitPet.ToString();

        TxtCurrentInvenCnt.text = pInventory.GetPetCount().ToString();
    }

    void _RefreshList()
    {
        _ClearListItems();


        if (nCurrentMode == MODE_PET) {
            // Pets are fetched for the current type. Each entry is marked with its battle slot if
            // it has one, otherwise with its combat slot (flag false), otherwise with -1.
            pInvenPets = PetInvenHelper.GetInvenItems(1, nCurrentType);

            for (int i = 0; i < pInvenPets.Count; i++) {
                InvenListItem invenListItem = _InsertListItem();

                invenListItem.SetType(0, 0);

                if (pInvenPets[i].nEquipBattle >= 0) {
                    invenListItem.SetInfo(pInvenPets[i], pInvenPets[i].nEquipBattle, true);
                }
                else if (pInvenPets[i].nEquipCombat >= 0) {
                    invenListItem.SetInfo(pInvenPets[i], pInvenPets[i].nEquipCombat, false);
                }
                else {
                    invenListItem.SetInfo(pInvenPets[i], -1, true);
                }
                
                // The listener index is the position in pInvenPets, so that list must stay the
                // same between this build and a click.
                invenListItem.SetListener(i, _OnClickInvenPet);

                invenListItem.SetToggleGroup(pListToggleGroup);
            }
        }
        else {
            // In food mode the entries index pInvenFoods, and a click goes to _OnClickPetFood
            // instead of _OnClickInvenPet.
            pInvenFoods = PetInvenHelper.GetFoods();

            for (int i = 0; i < pInvenFoods.Count; i++) {
                InvenListItem invenListItem = _InsertListItem();

                invenListItem.SetType(0, 0);

                invenListItem.SetInfo(pInvenFoods[i]);

                invenListItem.SetListener(i, _OnClickPetFood);

                invenListItem.SetToggleGroup(pListToggleGroup);
            }
        }
    }

    void _OnSubTabChanged(int index)
    {
        _ClosedDetailInfo();

        // The sub-tab index is used directly as the mode: 0 shows pets, anything else shows foods.
        nCurrentMode = index;

        _RefreshList();
    }

    void _OnClickSelect(int index) {

        // During the tutorial the waiting pet is equipped through Inventory with fixed arguments,
        // whatever slot was clicked, and the whole panel is redrawn.
        if (Singleton<TutorialController>.Instance.IsTutorial()) {
            pInventory.EquipPet(pTempPet.nDBID, 0, 1, false);

            nCurrentType = TYPE_NORMAL;

            pTempPet = null;

            OnRefresh();

            return;
        }

        nCurrentType = TYPE_NORMAL;

        // Outside the tutorial, PetBattleManager equips the pet into the clicked slot, and only
        // the arrows are refreshed here.
        cPetBattleManager.EquipBattlePet(pTempPet, index);

        _RefreshType();

        pTempPet = null;
    }
    
    void _OnClickEquipPet(bool isClicked, int index)
    {
        // Only a toggle turning on opens the panel, and clicks during select mode are ignored.
        if (isClicked == false) {
            return;
        }

        if (nCurrentType == TYPE_SELECT) {
            return;
        }


        // An empty slot returns no pet, so nothing opens.
        pSelectPet = pInventory.GetBattleEquipPet(index);

        if (pSelectPet == null) {
            return;
        }

        pPetInvenDetailPanelUI.RefreshInfo(pSelectPet);

        // Slot clicks start the panel from the right-hand position (index 1) and move it onto
        // InvenObject. List clicks start from the left (index 0) and move it onto EquipObject.
        nDetailInfoType = 1;

        pPetInvenDetailPanelUI.transform.GetComponent<RectTransform>().anchoredPosition = nTweenStartPos[nDetailInfoType];

        pPetInvenDetailPanelUI.gameObject.SetActive(true);

        LeanTween.move(pPetInvenDetailPanelUI.gameObject, InvenObject.transform, 0.2f);
    }

    void _OnClickInvenPet(bool isClicked, int index)
    {
        if (isClicked == false) {
            return;
        }

        if (nCurrentType == TYPE_SELECT) {
            return;
        }


        pSelectPet = pInvenPets[index];

        if (pSelectPet == null) {
            return;
        }

        pPetInvenDetailPanelUI.RefreshInfo(pSelectPet);

        nDetailInfoType = 0;

        pPetInvenDetailPanelUI.transform.GetComponent<RectTransform>().anchoredPosition = nTweenStartPos[nDetailInfoType];

        pPetInvenDetailPanelUI.gameObject.SetActive(true);

        LeanTween.move(pPetInvenDetailPanelUI.gameObject, EquipObject.transform, 0.2f);
    }

    void _OnClickPetFood(bool isClicked, int index) {
        if (isClicked == false) {
            return;
        }

        if (nCurrentType == TYPE_SELECT) {
            return;
        }


        // Foods are shown without changing pSelectPet, so detail events that read pSelectPet still
        // see the last pet, or null.
        pPetInvenDetailPanelUI.RefreshInfo(pInvenFoods[index]);

        nDetailInfoType = 0;

        pPetInvenDetailPanelUI.transform.GetComponent<RectTransform>().anchoredPosition = nTweenStartPos[nDetailInfoType];

        pPetInvenDetailPanelUI.gameObject.SetActive(true);

        LeanTween.move(pPetInvenDetailPanelUI.gameObject, EquipObject.transform, 0.2f);
    }

    void _OnClickExpandInven() {
        ChangeMenuInfo cmInfo = new ChangeMenuInfo(1, "prefabs/menu/expand/expand_list_menu");
        cmInfo.PutData(0, 1);
        Singleton<SceneController>.Instance.AppendMenu(cmInfo);
    }

    void _OnClickSelectSell() {
        Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/pet/sell_pets_menu"));
    }

    void _OnEventDetailInfo(int eventType) {
        // Event codes: 1000 closes; 0 and 4 start slot selection; 3 releases the pet; 5 asks to
        // sell; 1 and 2 open the grow menu and the food menu. Other codes are ignored.
        switch (eventType) {
            case 1000: {
                    _CloseDetailInfo();
                }
                break;

            case 0:
            case 4: {
                _CloseDetailInfo();

                // The pet is saved before the close tween finishes and clears pSelectPet.
                // _RefreshType still reads pSelectPet right away, before the tween completes.
                pTempPet = pSelectPet;

                nCurrentType = TYPE_SELECT;

                _RefreshType();
            }
                break;

            case 3: {
                    
                    // A release happens only while more than one battle pet is equipped, so at
                    // least one stays. Otherwise toast 84 is shown.
                    if (cPetBattleManager.GetEquipPetCount() > 1) {
                        _CloseDetailInfo();

                        cPetBattleManager.ReleaseBattlePet(pSelectPet);
                    }
                    else {
                        Singleton<ToastManager>.Instance.ShowMessage(84);
                    }
                }
                break;

            case 5: {
                    // The detail panel stays open while the popup is up. The yes handler reads
                    // pSelectPet when the answer arrives, not when the popup opened.
                    ConfirmPopup popup = (ConfirmPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");

                    popup.SetTitle(Lean.LeanLocalization.GetText("UI_TEXT_58"));


                    // The gold shown comes from Util.GetSellCost using the pet's code, class and
                    // enchant values.
                    int _sell = Util.GetSellCost(pSelectPet.Code, 0, pSelectPet.prClass.GetValue(), pSelectPet.prEnchant.GetValue(), 1);
                    popup.SetDescription(string.Format(Lean.LeanLocalization.GetText("DT_POPUP_SELL_GOLD"), PetManager.ConvertDetailTitle(pSelectPet), _sell));

                    popup.AddListener(
                        delegate (int result) {
                            if (result == 0) // yes
                            {
                                cPetManager.SellPet(pSelectPet);
                            }
                        }
                    );
                }
                break;

            case 1: {
                    _CloseDetailInfo();

                    ChangeMenuInfo cmInfo = new ChangeMenuInfo(1, "prefabs/menu/growpet/grow_pet_menu");
                    cmInfo.State = 0;
                    cmInfo.PutData(0, pSelectPet.nDBID);

                    Singleton<SceneController>.Instance.AppendMenu(cmInfo);
                }
                break;

            case 2: {
                    _CloseDetailInfo();

                    ChangeMenuInfo cmInfo = new ChangeMenuInfo(1, "prefabs/menu/pet/pet_food_menu");
                    cmInfo.PutData(0, pSelectPet.nDBID);

                    Singleton<SceneController>.Instance.AppendMenu(cmInfo);
                }
                break;
        }
    }

    void _CloseDetailInfo() {
        // Returns when the panel is already closed or closing. Setting -1 at the end makes
        // repeated calls do nothing while the tween runs.
        if (nDetailInfoType == -1) {
            return;
        }

        // The target is the start x minus the panel's current anchored x. For example, a start of
        // 1200 with the panel at 0 gives 1200. When the tween ends, _ClosedDetailInfo hides the
        // panel.
        float endPos = nTweenStartPos[nDetailInfoType].x - pPetInvenDetailPanelUI.transform.GetComponent<RectTransform>().anchoredPosition.x;

        LeanTween.moveLocalX(pPetInvenDetailPanelUI.gameObject, endPos, 0.2f).onComplete = _ClosedDetailInfo;

        nDetailInfoType = -1;
    }

    /// <summary>
    /// Hides the panel at once and switches off every toggle in both groups, so clicking the same
    /// entry again turns it back on and reopens the panel.
    /// </summary>
    void _ClosedDetailInfo() {
        pSelectPet = null;

        if (pPetInvenDetailPanelUI != null) {
            pPetInvenDetailPanelUI.gameObject.SetActive(false);
        }


        pListToggleGroup.SetAllTogglesOff();

        pEquipToggleGroup.SetAllTogglesOff();
    }

    void _ClearEquipPets() {
        for (int i = 0; i < _EquipPets.Count; i++) {
            _EquipPets[i].ReturnToPool();
        }

        _EquipPets.Clear();
    }

    /// <summary>
    /// Slot and list items go back to the pool before the base class handles disabling.
    /// </summary>
    protected override void OnDisable()
    {
        _ClearEquipPets();

        _ClearListItems();

        base.OnDisable();
    }
}
