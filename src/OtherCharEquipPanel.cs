/*
 * Shows another character's nine equipment slots, power total and hero sprite, and slides a detail
 * panel in when an occupied slot is chosen. Awake builds one ItemInvenInfoUI per slot under
 * EquipItems and ties each slot's toggle to OnClickEquipItem; Start launches a coroutine that
 * creates the detail panel, sizes it like the equipment area and records two start positions.
 * Selecting a slot places the panel at the right-hand start and tweens it onto InvenObject; the
 * close event tweens it back and clears the toggles when the tween completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class OtherCharEquipPanel : BaseGridPanel
{
    #region Variables
    public GameObject InvenInfoPrefab;
    public GameObject DetailInfoPrefab;
    public GameObject EquipObject;
    public GameObject InvenObject;

    /// <summary>
    /// Must hold at least nine slot containers, each with a Toggle on it or above it, because Awake
    /// indexes 0 to 8.
    /// </summary>
    public GameObject[] EquipItems;

    public HeroRawImage ObjHero;
    public Text TxtPower;

    private ItemInvenInfoUI[] pEquipItems = new ItemInvenInfoUI[9];

    private CItem pSelectItem;
    private ToggleGroup pEquipToggleGroup;

    private OtherCharEquipDetailPanelUI _pOtherCharEquipDetailPanelUi;
    /// <summary>
    /// Index into nTweenStartPos for the open panel: 1 while shown, -1 once closed or not yet
    /// opened.
    /// </summary>
    private int nDetailInfoType = 0;
    private Vector2[] nTweenStartPos = new Vector2[2];
    #endregion

    private CharInfoManager cCharInfoManager;
    private CCharInfo pCharInfo;
    
    protected override void Awake()
    {
        base.Awake();      
        cCharInfoManager = CharInfoManager.Instance;
        pSelectItem = null;
        pCharInfo = cCharInfoManager.m_pCharInfo;
        pEquipToggleGroup = EquipObject.GetComponentInChildren<ToggleGroup>();

        for (int i = 0; i < 9; i++)
        {
            GameObject item = Instantiate(InvenInfoPrefab);
            item.transform.SetParent(EquipItems[i].transform);
            pEquipItems[i] = item.GetComponent<ItemInvenInfoUI>();
            Toggle toggle = item.GetComponentInParent<Toggle>();
            toggle.group = pEquipToggleGroup;
            // Each slot gets its own message built inside the loop, so the lambda reports that
            // slot's index; only a toggle turning on triggers a selection.
            IntMessage message = new IntMessage(i);
            toggle.onValueChanged.AddListener((value) =>
            {
                if (value)
                {
                    OnClickEquipItem(message);
                }
            });
        }
    }
    protected override void Start()
    {
        StartCoroutine(_InitializeDetailInfoView());
        base.Start();
    }
    private void _RefreshHeroSprite()
    {
        ObjHero.SetSprite(pCharInfo.pSpr, cCharInfoManager.GetWingNo());
        ObjHero.AniNo = 0;
    }
    private System.Collections.IEnumerator _InitializeDetailInfoView()
    {
        yield return GameGlobal.EndFrame;
        // Until this runs after the yield, the detail panel field is null.
        _pOtherCharEquipDetailPanelUi = Instantiate(DetailInfoPrefab).GetComponent<OtherCharEquipDetailPanelUI>();
        Transform _transform = _pOtherCharEquipDetailPanelUi.transform;
        _transform.SetParent(transform);
        _transform.localScale = Vector3.one;
        _transform.localPosition = Vector3.zero;
        _pOtherCharEquipDetailPanelUi.SetListener(_OnEventDetailInfo);
        Vector2 size = EquipObject.transform.GetComponent<RectTransform>().sizeDelta;
        _transform.GetComponent<RectTransform>().sizeDelta = size;
        nDetailInfoType = -1;

        float parentWidth = EquipObject.transform.parent.transform.GetComponent<RectTransform>().rect.width;
        // For a parent 800 wide, slot 0 is x = -420 (half the width plus 20 to the left) and slot
        // 1 is x = 1220 (one and a half widths plus 20).
        nTweenStartPos[0] = new Vector2(-parentWidth * 0.5f - 20, EquipObject.transform.GetComponent<RectTransform>().anchoredPosition.y);
        nTweenStartPos[1] = new Vector2(parentWidth + parentWidth * 0.5f + 20, EquipObject.transform.GetComponent<RectTransform>().anchoredPosition.y);
        _transform.GetComponent<RectTransform>().anchoredPosition = nTweenStartPos[0];
        _pOtherCharEquipDetailPanelUi.SetCharInfo(pCharInfo);
    }
    public override void OnRefresh()
    {
        _RefreshHeroSprite();

        int iClassPower = AbilityManager.Instance.GetClassAbilityType(pCharInfo.nClass);
        int iStatPower = cCharInfoManager.GetCharAbilityValue(pCharInfo, iClassPower);
        // The shown power is the class's main ability value plus ability 3, formatted by
        // Util.ValueAddComma.
        int iEquipPower = cCharInfoManager.GetCharAbilityValue(pCharInfo, 3);
        TxtPower.text = Util.ValueAddComma(iStatPower + iEquipPower);
        
        for (int i = 0; i < 9; i++)
        {
            CItem item = pCharInfo.pEquipItem[i];
            pEquipItems[i].RefreshInfo(item, 0, 0);
        }
    }
    #region Event

    public void OnClickEquipItem(IntMessage message)
    {
        pSelectItem = pCharInfo.pEquipItem[message.value];

        // An empty slot leaves the detail panel as it was.
        if (pSelectItem.nDBID == 0)
            return;

        _pOtherCharEquipDetailPanelUi.RefreshInfo(pSelectItem);
        nDetailInfoType = 1;
        _pOtherCharEquipDetailPanelUi.GetComponent<RectTransform>().anchoredPosition = nTweenStartPos[nDetailInfoType];
        _pOtherCharEquipDetailPanelUi.gameObject.SetActive(true);
        LeanTween.move(_pOtherCharEquipDetailPanelUi.gameObject, InvenObject.transform, 0.2f);
    }

    private void _OnEventDetailInfo(int eventType)
    {
        switch (eventType)
        {
            case OtherCharEquipDetailPanelUI.EVENT_CLOSE:
                _CloseDetailInfo();
                break;
        }
    }

    private void _CloseDetailInfo()
    {
        // Reads the slot saved at open time before nDetailInfoType is reset to -1 below, because
        // indexing with -1 would throw.
        float to = nTweenStartPos[nDetailInfoType].x - _pOtherCharEquipDetailPanelUi.GetComponent<RectTransform>().anchoredPosition.x;
        LeanTween.moveLocalX(_pOtherCharEquipDetailPanelUi.gameObject, to, 0.2f).onComplete = _ClosedDetailInfo;
        nDetailInfoType = -1;
    }

    /// <summary>
    /// Runs on tween completion: clears the selection and switches every slot toggle off so the
    /// same slot can fire its toggle again.
    /// </summary>
    private void _ClosedDetailInfo()
    {
        pSelectItem = null;
        pEquipToggleGroup.SetAllTogglesOff();
    }
    #endregion
}
