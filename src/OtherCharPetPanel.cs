/*
 * Shows another character's eight battle pet slots and slides a detail panel in for an occupied
 * slot. Awake instantiates one PetInvenInfoUI per slot with type 1 and binds each slot toggle to
 * OnClickEquipPet; Start creates the detail panel in a coroutine, sizes it like the equipment
 * area, records two start positions and hides it. Selecting a pet places the panel at the
 * right-hand start and tweens it onto InvenObject; the close event tweens it away and on
 * completion hides it and clears the toggles, which OnRefresh also does before redrawing the
 * slots.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class OtherCharPetPanel : BaseGridPanel
{
    #region Variables
    public PetInvenInfoUI PfInvenInfo;
    public OtherCharPetDetailPanelUI PfDetailPanel;
    public GameObject EquipObject;
    public GameObject InvenObject;

    /// <summary>
    /// Needs at least eight containers, each with a Toggle on it or above it.
    /// </summary>
    public GameObject[] EquipItems;

    private PetInvenInfoUI[] pEquipPets = new PetInvenInfoUI[8];

    private CPetInfo pSelectPet;
    private ToggleGroup pEquipToggleGroup;

    private OtherCharPetDetailPanelUI pOtherCharPetDetailInfoUi;
    private int nDetailInfoType = 0;
    private Vector2[] nTweenStartPos = new Vector2[2];
    #endregion

    private CCharInfo pCharInfo;

    protected override void Awake()
    {
        base.Awake();
        pSelectPet = null;
        pCharInfo = CharInfoManager.Instance.m_pCharInfo;
        pEquipToggleGroup = EquipObject.GetComponentInChildren<ToggleGroup>();

        for (int i = 0; i < 8; i++)
        {
            pEquipPets[i] = Instantiate(PfInvenInfo);
            pEquipPets[i].transform.SetParent(EquipItems[i].transform);
            pEquipPets[i].SetType(1);
            Toggle toggle = pEquipPets[i].GetComponentInParent<Toggle>();
            toggle.group = pEquipToggleGroup;
            // Built per iteration so each lambda keeps its own slot index.
            IntMessage message = new IntMessage(i);
            toggle.onValueChanged.AddListener((value) =>
            {
                if (value)
                {
                    OnClickEquipPet(message);
                }
            });
        }
    }
    private void Start()
    {
        // Started by method name; the detail panel stays null until the coroutine resumes after
        // its yield.
        StartCoroutine("_InitializeDetailInfoView");
        base.Start();
    }
    private System.Collections.IEnumerator _InitializeDetailInfoView()
    {
        yield return GameGlobal.EndFrame;
        pOtherCharPetDetailInfoUi = Instantiate(PfDetailPanel);
        Transform _transform = pOtherCharPetDetailInfoUi.transform;
        _transform.SetParent(transform);
        _transform.localScale = Vector3.one;
        _transform.localPosition = Vector3.zero;
        pOtherCharPetDetailInfoUi.SetListener(_OnEventDetailInfo);
        Vector2 size = EquipObject.transform.GetComponent<RectTransform>().sizeDelta;
        _transform.GetComponent<RectTransform>().sizeDelta = size;
        nDetailInfoType = -1;

        float parentWidth = EquipObject.transform.parent.transform.GetComponent<RectTransform>().rect.width;
        // No extra margin here: a parent 800 wide gives x = -400 and x = 1200.
        nTweenStartPos[0] = new Vector2(-parentWidth * 0.5f, EquipObject.transform.GetComponent<RectTransform>().anchoredPosition.y);
        nTweenStartPos[1] = new Vector2(parentWidth + parentWidth * 0.5f, EquipObject.transform.GetComponent<RectTransform>().anchoredPosition.y);
        pOtherCharPetDetailInfoUi.gameObject.SetActive(false);
    }
    ///////////////////////// message /////////////////////////
    public override void OnRefresh()
    {
        // Resets selection and hides the detail panel first; the null check in _ClosedDetailInfo
        // covers a refresh that runs before the coroutine has created it.
        _ClosedDetailInfo();

        for (int i = 0; i < 8; i++)
        {
            CPetInfo item = pCharInfo.pBattlePet[i];
            pEquipPets[i].RefreshInfo(item, 0);
        }
    }
    #region Event

    public void OnClickEquipPet(IntMessage message)
    {
        pSelectPet = pCharInfo.pBattlePet[message.value];

        if (pSelectPet.nDBID == 0)
            return;

        pOtherCharPetDetailInfoUi.RefreshInfo(pSelectPet);
        nDetailInfoType = 1;
        pOtherCharPetDetailInfoUi.GetComponent<RectTransform>().anchoredPosition = nTweenStartPos[nDetailInfoType];
        pOtherCharPetDetailInfoUi.gameObject.SetActive(true);
        LeanTween.move(pOtherCharPetDetailInfoUi.gameObject, InvenObject.transform, 0.2f);
    }

    private void _OnEventDetailInfo(int eventType)
    {
        switch (eventType)
        {
            case OtherCharPetDetailPanelUI.EVENT_CLOSE:
                _CloseDetailInfo();
                break;
        }
    }

    private void _CloseDetailInfo()
    {
        // Uses the open slot's start position, so nDetailInfoType must still be 1 here; it is
        // reset to -1 only afterwards.
        float to = nTweenStartPos[nDetailInfoType].x - pOtherCharPetDetailInfoUi.GetComponent<RectTransform>().anchoredPosition.x;
        LeanTween.moveLocalX(pOtherCharPetDetailInfoUi.gameObject, to, 0.2f).onComplete = _ClosedDetailInfo;
        nDetailInfoType = -1;
    }

    private void _ClosedDetailInfo()
    {
        pSelectPet = null;
        if (pOtherCharPetDetailInfoUi != null )
        {
            pOtherCharPetDetailInfoUi.gameObject.SetActive(false);
        }
        pEquipToggleGroup.SetAllTogglesOff();
    }
    #endregion
}
