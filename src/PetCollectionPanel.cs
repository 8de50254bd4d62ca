/*
 * Shows the pet collection for the chosen sub-tab. The selected pet appears in a preview with its
 * element, a description that depends on the tab, and a name colored by class. Two class buttons
 * step the preview through the pet's allowed class range, and the info button slides in a detail
 * panel that follows the chosen class. _CurrentType picks the list, _CurrentIndex picks the entry
 * selected after each rebuild, and _CurrentClassIndex is an offset added to _MinClass.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Lean;
using System.Collections.Generic;

public class PetCollectionPanel : BaseInvenPanel {

    public PetDetailPanelUI PfDetailPanel = null;

    public GameObject PetInfoObject = null;
    public GameObject CollectObject = null;

    public PetRawImage ObjPet = null;

    public Button BtnPetInfo = null;

    public Button[] BtnClass = null;

    public Image ImgElement = null;
    public Text TxtElement = null;

    public Text TxtPetName = null;
    public Text TxtPetDesc = null;

    private List<CPetInfo> pCollectionPets = null;
    private CPetInfo pSelectPet = null;

    private ToggleGroup pListToggleGroup = null;

    int _CurrentType = 0;
    /// <summary>
    /// Sets only which entry _RefreshList selects. Clicks on the list do not update it.
    /// </summary>
    int _CurrentIndex = 0;
    /// <summary>
    /// The class shown is _MinClass plus this offset, and _OnClickClass keeps the offset between 0
    /// and _MaxClass minus _MinClass.
    /// </summary>
    int _CurrentClassIndex = 0;
    int _MinClass = 0;
    int _MaxClass = 0;

    PetDetailPanelUI pPetDetailPanelUI = null;
    int nDetailInfoType = 0;    // 0 : 우측 팅김    1 : 좌측 팅김
    Vector2[] nTweenStartPos = new Vector2[2];

    protected override void Awake() {
        base.Awake();

        pListToggleGroup = ListContainer.GetComponent<ToggleGroup>();

        _CurrentType = 0;
        _CurrentIndex = 0;

        BaseTabContainerUI container = GetComponentInChildren<BaseTabContainerUI>();
        if (container != null) {
            container.SetListener(_OnSubTabChanged);
        }

        BtnPetInfo.onClick.AddListener(delegate ()
        {
            _OnClickPetInfo();
        });

        // Index 0 lowers the class; any other index raises it.
        for (int i = 0; i < BtnClass.Length; i++) {
            IntMessage msg = new IntMessage(i);

            BtnClass[i].onClick.AddListener(delegate ()
            {
                _OnClickClass(msg.value);
            });
        }
    }

    protected override void Start() {
        // The detail panel is built after a yield inside the coroutine, so pPetDetailPanelUI is
        // null during the first frame.
        StartCoroutine(_InitializeDetailInfoView());

        base.Start();
    }

    protected override void OnEnable() {
        base.OnEnable();

        _CurrentType = 0;
        _CurrentIndex = 0;
    }

    IEnumerator _InitializeDetailInfoView() {
        yield return GameGlobal.EndFrame;


        pPetDetailPanelUI = GameObject.Instantiate<PetDetailPanelUI>(PfDetailPanel);

        Transform _transform = pPetDetailPanelUI.transform;
        _transform.SetParent(this.transform);
        _transform.localScale = Vector3.one;
        _transform.localPosition = Vector3.zero;

        pPetDetailPanelUI.SetListener(_OnEventDetailInfo);


        Vector2 size = ((RectTransform)CollectObject.transform).sizeDelta;
        ((RectTransform)_transform).sizeDelta = size;


        nDetailInfoType = -1;

        float parentWidth = ((RectTransform)CollectObject.transform.parent.transform).rect.width;

        // Like the battle panel, but with an extra 20 units of margin. For example, a parent 800
        // wide gives -420 and 1220.
        nTweenStartPos[0] = new Vector2((-parentWidth * 0.5f) - 20f, ((RectTransform)CollectObject.transform).anchoredPosition.y);
        nTweenStartPos[1] = new Vector2(parentWidth + (parentWidth * 0.5f) + 20f, ((RectTransform)CollectObject.transform).anchoredPosition.y);

        pPetDetailPanelUI.gameObject.SetActive(false);
    }

	public override void OnRefresh()
    {
        _ClosedDetailInfo();

        _RefreshList();
	}


    void _RefreshPetInfo() {
        // Data fields 2 and 3, each reduced by 1, set the class range. For example, values 2 and 5
        // give classes 1 to 4, so the offset can reach 3.
        _MinClass = DataUtil.GetInfo(pSelectPet.Code, 2) - 1;
        _MaxClass = DataUtil.GetInfo(pSelectPet.Code, 3) - 1;

        // Each newly selected pet starts at its lowest class.
        _CurrentClassIndex = 0;

        
        ImgElement.sprite = IconPool.Instance.GetElementIcon(pSelectPet.nElement);
        // The element code indexes both the icon pool and the label array, so it must be within
        // PetManager.LABELS_PET_ELEMENT.
        TxtElement.text = Lean.LeanLocalization.GetText(PetManager.LABELS_PET_ELEMENT[pSelectPet.nElement]);


        // Tabs 0 and 1 share one description, tabs 2 and 3 each have their own, and any other tab
        // falls back to a fourth.
        if(_CurrentType == 0 || _CurrentType == 1)
            TxtPetDesc.text = Lean.LeanLocalization.GetText("UI_TEXT_268");
        else if (_CurrentType == 2)
            TxtPetDesc.text = Lean.LeanLocalization.GetText("UI_TEXT_255");
        else if (_CurrentType == 3)
            TxtPetDesc.text = Lean.LeanLocalization.GetText("UI_TEXT_262");
        else
            TxtPetDesc.text = Lean.LeanLocalization.GetText("UI_TEXT_270");


        ObjPet.SetPetInfo(pSelectPet.Code);

        _RefreshPetClass();
    }

    void _RefreshPetClass() {
        int classCode = _MinClass + _CurrentClassIndex;

        // The monster name is wrapped in a rich-text color tag with the hex color for the current
        // class.
        TxtPetName.text = string.Format("<color={1}>{0}</color>", DataUtil.GetText(pSelectPet.nMonsterCode), DefineColor.GetItemColorHex(classCode));

        ObjPet.SetPetClass(classCode);
    }

    void _RefreshList() {
        _ClearListItems();


        // The list must hold more than _CurrentIndex entries, because the selection is read before
        // the loop.
        pCollectionPets = PetCollectionHelper.GetItems(_CurrentType);

        pSelectPet = pCollectionPets[_CurrentIndex];

        for (int i = 0; i < pCollectionPets.Count; i++) {
            InvenListItem invenListItem = _InsertListItem();
            invenListItem.SetType(4, pCollectionPets[i].Code);
            invenListItem.SetInfo(pCollectionPets[i], -1, true);
            invenListItem.SetListener(i, _OnClickCollectionPet);
            invenListItem.SetToggleGroup(pListToggleGroup);

            // Only the entry at _CurrentIndex is toggled on, which matches the pet already
            // selected.
            if (_CurrentIndex == i) {
                invenListItem.ChangeToggle(true);
            }
        }

        _RefreshPetInfo();

        _RefreshPetClass();
    }

    void _OnSubTabChanged(int index) {
        _ClosedDetailInfo();

        // Changing the tab resets the selection to the first entry of the new list.
        _CurrentType = index;

        _CurrentIndex = 0;

        _RefreshList();
    }

    void _OnClickCollectionPet(bool isClicked, int index) {
        if(isClicked == false) {
            return;
        }

        // The clicked pet is selected by its position in pCollectionPets, and its class resets to
        // the lowest.
        pSelectPet = pCollectionPets[index];

        _RefreshPetInfo();
    }

    void _OnClickPetInfo() {
        
        if (pSelectPet == null) {
            return;
        }

        // The detail panel opens at the class shown in the preview, starting from the right-hand
        // position. The info button's parent is hidden until the panel closes.
        pPetDetailPanelUI.RefreshInfo(pSelectPet, _MinClass + _CurrentClassIndex);

        nDetailInfoType = 1;

        pPetDetailPanelUI.transform.GetComponent<RectTransform>().anchoredPosition = nTweenStartPos[nDetailInfoType];

        pPetDetailPanelUI.gameObject.SetActive(true);

        LeanTween.move(pPetDetailPanelUI.gameObject, CollectObject.transform, 0.2f);

        BtnPetInfo.transform.parent.gameObject.SetActive(false);
    }

    void _OnClickClass(int index) {

        // Steps stop at either end of the range without wrapping. An open detail panel is redrawn
        // to match the new class.
        if (index == 0) {
            if (_CurrentClassIndex <= 0) {
                return;
            }

            _CurrentClassIndex--;
        }
        else {
            if (_CurrentClassIndex >= (_MaxClass - _MinClass)) {
                return;
            }

            _CurrentClassIndex++;
        }

        _RefreshPetClass();

        if (pPetDetailPanelUI.gameObject.activeSelf) {
            pPetDetailPanelUI.RefreshInfo(pSelectPet, _MinClass + _CurrentClassIndex);
        }
    }

    void _OnEventDetailInfo(int eventType) {
        // Only event 1000, the close event, is handled here.
        switch (eventType) {
            case 1000: {
                    _CloseDetailInfo();
                }
                break;
        }

    }

    void _CloseDetailInfo() {
        if (nDetailInfoType == -1) {
            return;
        }

        // Uses the same target calculation as the battle panel: start x minus the current anchored
        // x. _ClosedDetailInfo then hides the panel.
        float endPos = nTweenStartPos[nDetailInfoType].x - pPetDetailPanelUI.transform.GetComponent<RectTransform>().anchoredPosition.x;

        LeanTween.moveLocalX(pPetDetailPanelUI.gameObject, endPos, 0.2f).onComplete = _ClosedDetailInfo;

        nDetailInfoType = -1;
    }

    /// <summary>
    /// Hides the panel and shows the info button again. The list toggles and the selected pet stay
    /// as they are.
    /// </summary>
    void _ClosedDetailInfo() {
        if (pPetDetailPanelUI != null) {
            pPetDetailPanelUI.gameObject.SetActive(false);

            BtnPetInfo.transform.parent.gameObject.SetActive(true);
        }
    }

    protected override void OnDisable() {
        // List items go back to the pool before the base class handles disabling.
        _ClearListItems();

        base.OnDisable();
    }
}
