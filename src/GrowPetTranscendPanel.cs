/*
 * Panel for transcending a pet, following the same flow as the evolution panel. The target comes
 * from GrowPetMenu and candidates fill a toggle grid. A placeholder or the chosen pet fills the
 * material slot, and a preview shows the target one transcend step higher. Picking a grid pet sets
 * IsMaterial and reveals the button with the transcend cost; pressing it runs CheckTranscend and,
 * after the confirm popup returns 0, DoTranscend.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GrowPetTranscendPanel:BaseGridPanel
{
	public GameObject InvenInfoPrefab;
	public Text TxtTitle;
	public GameObject ObjTargetPet;
	public GameObject ObjMaterialPet;
	public GameObject ObjAfterPet;
	public BuyButtonUI BtnTranscend;

	private PetGrowManager cPetGrowManager;
	private GrowPetMenu cParentMenu;
	private Inventory cInventory;
	private PetInvenInfoUI pTargetInfo;
	private PetInvenInfoUI pMaterialInfo;
	private PetInvenInfoUI pAfterInfo;
	private long nTargetID;
	private CPetInfo pTargetPet;
	private long nMaterialID;
	private CPetInfo pMaterialPet;
	private CPetInfo pAfterPet;
	private List<CPetInfo> pInvenPets;
	private ToggleGroup pListToggleGroup;
	private List<GameObject> pInvenCheckObjs = new List<GameObject>();
	private bool IsMaterial;

	protected override void Awake()
	{
		base.Awake();

		cInventory = Inventory.Instance;
		cPetGrowManager = PetGrowManager.Instance;
		cParentMenu = GetComponentInParent<GrowPetMenu>();
		pListToggleGroup = GridContainer.GetComponent<ToggleGroup>();
		// Wired once in Awake, so refreshes do not add duplicate click handlers.
		BtnTranscend.gameObject.GetComponent<Button>().onClick.AddListener(_OnClickTranscend);

		IsMaterial = false;
	}

	protected override void Start()
	{
		// The three info views must exist before OnRefresh uses them; they are made here before
		// base.Start runs.
		pTargetInfo = Instantiate(InvenInfoPrefab).GetComponent<PetInvenInfoUI>();
		pTargetInfo.transform.SetParent(ObjTargetPet.transform);
		
		pMaterialInfo = Instantiate(InvenInfoPrefab).GetComponent<PetInvenInfoUI>();
		pMaterialInfo.transform.SetParent(ObjMaterialPet.transform);

		pAfterInfo = Instantiate(InvenInfoPrefab).GetComponent<PetInvenInfoUI>();
		pAfterInfo.transform.SetParent(ObjAfterPet.transform);
		base.Start();
	}

	private void _Initilize()
	{
		pTargetPet = null;
		// The button's parent stays hidden until a grid pet is picked.
		BtnTranscend.transform.parent.gameObject.SetActive(false);
	}

	private void _SetAfterItem()
	{
		// Unlike evolution, there is no class check: the preview is always a full copy of the
		// target with transcend raised by one, such as 2 becoming 3.
		pAfterPet = cInventory.GetNewPet();
		pTargetPet.CopyTo(pAfterPet);
		pAfterPet.prTranscend.AddValue(1);
		pAfterInfo.RefreshInfo(pAfterPet);
	}

	public override void OnRefresh()
	{
		_Initilize();

		nTargetID = cParentMenu.GetTargetID();
		pTargetPet = cInventory.GetPet(nTargetID);
		pTargetInfo.RefreshInfo(pTargetPet);
		if(pTargetPet != null)
		{
			TxtTitle.text = PetManager.ConvertDetailTitle(pTargetPet);
			TxtTitle.color = DefineColor.GetItemColor(pTargetPet.prClass.GetValue());
		}

		if(cPetGrowManager.NotTranscendImage(pTargetPet))
		{
			pTargetInfo.RefreshUpgrade(true);
		}

		_RefreshList();
		_RefreshSelectPet();

		_SetAfterItem();
	}

	private void _RefreshList()
	{
		_ClearGridItems();
		pInvenCheckObjs.Clear();

		// pInvenCheckObjs is rebuilt in the same order as this list, so message.value indexes
		// both.
		pInvenPets = PetInvenHelper.GetTranscendMaterialPets(pTargetPet);

		for (int i = 0; i < pInvenPets.Count; i++)
		{
			GameObject pObj = _InsertGridItem();
			Toggle pToggle = pObj.GetComponent<Toggle>();
			PetInvenInfoUI pInfo = pObj.GetComponentInChildren<PetInvenInfoUI>();
			pToggle.group = pListToggleGroup;
			pToggle.isOn = false;
			// Each closure captures its own IntMessage, so every toggle reports its own index.
			IntMessage message = new IntMessage(i);
			pToggle.onValueChanged.AddListener( (bool value) => {_OnClickInvenPet(value, message);} );

			pInfo.RefreshInfo(pInvenPets[i],0);
			pInvenCheckObjs.Add(pObj.transform.FindChild("_o_CheckMark").gameObject);
			pInvenCheckObjs[i].SetActive(false);
		}
	}

	private void _RefreshSelectPet()
	{
		if(pMaterialPet == null)
		{
			// With no material chosen, the slot shows a copy of the target with enchant set to 10
			// and transcend to 0.
			pMaterialPet = cInventory.GetNewPet();
			pTargetPet.CopyTo(pMaterialPet);
			pMaterialPet.prEnchant.SetValue(10);
			pMaterialPet.prTranscend.SetValue(0);
		}else if(IsMaterial == true){
			BtnTranscend.SetLabel(Lean.LeanLocalization.GetText("UI_TEXT_851"));
			BtnTranscend.transform.parent.gameObject.SetActive(true);
			BtnTranscend.Refresh(1, cPetGrowManager.GetTranscendCost(pTargetPet.prClass.GetValue()));
		}
		// A picked grid pet is drawn normally; the placeholder is drawn in mode 2.
		if(IsMaterial == true)
			pMaterialInfo.RefreshInfo(pMaterialPet);
		else
			pMaterialInfo.RefreshInfo(pMaterialPet,2);
	}

	private void _OnClickInvenPet(bool isClicked, IntMessage message)
	{
		if(isClicked == true){
			pInvenCheckObjs[message.value].SetActive(true);
			pMaterialPet = pInvenPets[message.value];
			IsMaterial = true;
			_RefreshSelectPet();
		}else{
			// Toggling off clears IsMaterial and hides the mark but keeps pMaterialPet.
			IsMaterial = false;
			pInvenCheckObjs[message.value].SetActive(false);
		}
	}

	private void _OnClickTranscend()
	{
		// DoTranscend runs only if CheckTranscend passes and the popup reports result 0.
		if(cPetGrowManager.CheckTranscend(pTargetPet, pMaterialPet))
		{
			BasePopup pPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
			pPopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_34_TITLE"));
			pPopup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_34_DESC"));
			pPopup.AddListener( (int result) => {
				if(result == 0){
					cPetGrowManager.DoTranscend(pTargetPet, pMaterialPet);
				}
			});
		}
	}
}
