/*
 * Panel for evolving a pet. It shows the target pet chosen by the parent GrowPetMenu, a grid of
 * candidate material pets, the material slot and a preview of the evolved pet. OnRefresh reads the
 * target through GetTargetID, fills the grid, then builds the material slot and the preview; both
 * of those read pTargetPet, so it must be loaded first. Toggling a grid pet on stores it in
 * pMaterialPet and sets IsMaterial, which reveals the evolution button with its cost. Pressing the
 * button asks PetGrowManager to check the pair and evolves only after the confirm popup returns 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GrowPetEvolutionPanel:BaseGridPanel
{
	public GameObject InvenInfoPrefab;
	public Text TxtTitle;
	public GameObject ObjTargetPet;
	public GameObject ObjMaterialPet;
	public GameObject ObjAfterPet;
	public BuyButtonUI BtnEvolution;
	public Text TxtMaterial;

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
	/// <summary>
	/// True only after a grid pet is toggled on and until it is toggled off. It decides whether the
	/// material slot is drawn normally or in mode 2, and whether the button is shown.
	/// </summary>
	private bool IsMaterial;

	protected override void Awake()
	{
		base.Awake();

		cInventory = Inventory.Instance;
		cPetGrowManager = PetGrowManager.Instance;
		cParentMenu = GetComponentInParent<GrowPetMenu>();
		pListToggleGroup = GridContainer.GetComponent<ToggleGroup>();
		// Wired once in Awake, so repeated OnRefresh calls do not stack click handlers.
		BtnEvolution.gameObject.GetComponent<Button>().onClick.AddListener(_OnClickEvolution);

		IsMaterial = false;
	}

	protected override void Start()
	{
		// The three info views are created and parented under their slot objects before base.Start
		// runs. OnRefresh dereferences them.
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
		ObjAfterPet = null;
		BtnEvolution.transform.parent.gameObject.SetActive(false);
		pMaterialInfo.gameObject.SetActive(false);
		TxtMaterial.gameObject.SetActive(true);
	}

	private void _SetAfterItem()
	{
		// For class value 5, no new preview pet is built, and pAfterInfo shows whatever pAfterPet
		// already holds. Otherwise the preview is a copy of the target with class raised by one (3
		// becomes 4), and enchant, transcend and level reset to 0, 0 and 1.
		if(pTargetPet.prClass.GetValue() != 5){
			pAfterPet = cInventory.GetNewPet();
			pTargetPet.CopyTo(pAfterPet);
			pAfterPet.prEnchant.SetValue(0);
			pAfterPet.prClass.AddValue(1);
			pAfterPet.prTranscend.SetValue(0);
			pAfterPet.prLevel.SetValue(1);
		}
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

		// The evolution material code for the target leads to a table index, and that entry's text
		// labels the material slot.
		int itemCode = cPetGrowManager.GetEvolutionMaterialCode(pTargetPet);
		int tableIdx = DataUtil.GetInfo(itemCode,0);
		TxtMaterial.text = DataUtil.GetText(tableIdx);

		if(cPetGrowManager.NotEvolutionImage(pTargetPet))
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

		// The candidate list is replaced on each refresh. pInvenCheckObjs is filled in the same
		// order, so one index addresses both lists.
		pInvenPets = PetInvenHelper.GetEvolutionMaterialPets(pTargetPet);

		for (int i = 0; i < pInvenPets.Count; i++)
		{
			GameObject pObj = _InsertGridItem();
			Toggle pToggle = pObj.GetComponent<Toggle>();
			PetInvenInfoUI pInfo = pObj.GetComponentInChildren<PetInvenInfoUI>();
			pToggle.group = pListToggleGroup;
			pToggle.isOn = false;
			// Each toggle captures its own IntMessage holding i, so its callback knows which entry
			// of pInvenPets it stands for.
			IntMessage message = new IntMessage(i);
			pToggle.onValueChanged.AddListener( (bool value) => {_OnClickInvenPet(value, message);} );

			pInfo.RefreshInfo(pInvenPets[i],0);
			pInvenCheckObjs.Add(pObj.transform.FindChild("_o_CheckMark").gameObject);
			pInvenCheckObjs[i].SetActive(false);
		}
	}

	private void _RefreshSelectPet()
	{
		// With no material chosen, class 5 hides the material text. Otherwise a placeholder is
		// built from a copy of the target with DBID 0, both equip slots -1, the code swapped for
		// the evolution material code, and enchant and transcend set to 0.
		if(pMaterialPet == null)
		{
			if(pTargetPet.prClass.GetValue() == 5)
			{
				TxtMaterial.gameObject.SetActive(false);
			}else{
				pMaterialPet = cInventory.GetNewPet();
				pTargetPet.CopyTo(pMaterialPet);
				pMaterialPet.nDBID = 0;
				pMaterialPet.nEquipCombat = -1;
				pMaterialPet.nEquipBattle = -1;
				pMaterialPet.Code = cPetGrowManager.GetEvolutionMaterialCode(pTargetPet);
				pMaterialPet.prEnchant.SetValue(0);
				pMaterialPet.prTranscend.SetValue(0);
			}
		}else if(IsMaterial == true){
			BtnEvolution.SetLabel(Lean.LeanLocalization.GetText("UI_TEXT_945"));
			BtnEvolution.transform.parent.gameObject.SetActive(true);
			BtnEvolution.Refresh(1, cPetGrowManager.GetEvolutionCost(pTargetPet.prClass.GetValue()));
		}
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
			// Toggling off clears IsMaterial and hides the check mark but leaves pMaterialPet
			// pointing at the last chosen pet.
			IsMaterial = false;
			pInvenCheckObjs[message.value].SetActive(false);
		}
	}

	private void _OnClickEvolution()
	{
		// DoEvolution runs only when CheckEvolution passes and the popup reports result 0.
		if(cPetGrowManager.CheckEvolution(pTargetPet, pMaterialPet))
		{
			BasePopup pPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
			pPopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_150_TITLE"));
			pPopup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_150_DESC"));
			pPopup.AddListener( (int result) => {
				if(result == 0){
					cPetGrowManager.DoEvolution(pTargetPet, pMaterialPet);
				}
			});
		}
	}
}
