using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Compose screen for a pet. A pet merged with a material pet of the same class previews one class
/// higher. Class 5 gets no preview and no placeholder.
/// </summary>
public class GrowPetComposePanel : BaseGridPanel {

    //================================================================================
    // 필드
    //================================================================================
    public 	GameObject		InvenInfoPrefab;			// 인벤토리 정보 프리팹
    public 	Text			TxtTitle;					// 상단 타이틀
    public	GameObject		ObjTargetPet;				// 합성 펫 오브젝트
    public	GameObject		ObjMaterialPet;			    // 합성 재료 오브젝트
    public	GameObject		ObjAfterPet;				// 합성 후 오브젝트
    public	BuyButtonUI		BtnCompose;				    // 합성 버튼

    //----------
    private PetGrowManager cPetGrowManager;			    // 강화 매니저
	private GrowPetMenu	cParentMenu;				    // 상위 메뉴
	private Inventory		cInventory;					// 인벤토리

	//----------
	private PetInvenInfoUI	pTargetInfo;				// 합성 펫
	private PetInvenInfoUI pMaterialInfo;				// 재료 펫
	private PetInvenInfoUI	pAfterInfo;					// 합성 후 펫
	
	private long		  	nTargetID;					// 선택한 합성 펫 ID
	private CPetInfo		pTargetPet;					// 선택한 합성 펫
	private	List<GameObject> pInvenCheckObjs = new List<GameObject>();	// 체크 오브젝트 리스트
	private long   			nMaterialID;				// 선택한 합성 재료 펫 ID
	private CPetInfo		pMaterialPet;				// 선택한 합성 재료 펫

	/// <summary>
	/// This is null after _Initilize and stays null when the target is class 5. In that case the
	/// after slot is refreshed with null.
	/// </summary>
	private CPetInfo        pAfterPet;					// 합성 후 가상의 펫
	private List<CPetInfo>	pInvenPets;					// 인벤토리 리스트
	private ToggleGroup		pListToggleGroup;			// 토글 그룹

	private bool			IsMaterial;					// 재료가 있는가?

	//================================================================================
	// 초기화
	//================================================================================
	/// <summary>
	/// 논리 프로세스 전 초기화 처리
	/// </summary>
	protected override void Awake() {
		base.Awake();

		// 매니저, 인벤토리 참조
		cInventory			= Inventory.Instance;
		cPetGrowManager	= PetGrowManager.Instance;

		// 참조
		cParentMenu			= GetComponentInParent<GrowPetMenu>();
		pListToggleGroup	= GridContainer.GetComponent<ToggleGroup>();

		// 합성 버튼
		BtnCompose.gameObject.GetComponent<Button>().onClick.AddListener(_OnClickCompose);

		// 멤버
		IsMaterial = false;
	}

	/// <summary>
	/// 논리 프로세스 시작 초기화 처리
	/// </summary>
	protected override void Start() {

		// 합성 펫 
		GameObject targetObj = GameObject.Instantiate(InvenInfoPrefab);
		pTargetInfo          = targetObj.GetComponent<PetInvenInfoUI>();
		pTargetInfo.transform.SetParent(ObjTargetPet.transform);

        // 재료 펫
        GameObject materialObj  = GameObject.Instantiate(InvenInfoPrefab);
		pMaterialInfo           = materialObj.GetComponent<PetInvenInfoUI>();
		pMaterialInfo.transform.SetParent(ObjMaterialPet.transform);


		// 합성 후 펫
		GameObject afterObj	 = GameObject.Instantiate(InvenInfoPrefab);
		 pAfterInfo			 = afterObj.GetComponent<PetInvenInfoUI>();
		 pAfterInfo.transform.SetParent(ObjAfterPet.transform);

		base.Start();
	}

	//================================================================================
	// 유틸
	//================================================================================
	/// <summary>
	/// 초기화
	/// </summary>
	private void _Initilize() {

        // 합성 펫 초기화
        pTargetPet	 = null;
		 // Clearing the material here means every refresh starts again with the placeholder
		 // material.
		 pMaterialPet = null;
		 pAfterPet    = null;
            
        BtnCompose.transform.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// 합성 후 펫 셋팅
	/// </summary>
	private void _SetAfterItem() {
			
		// 등급 + 1
		if (pTargetPet.prClass.GetValue() != 5) {
			pAfterPet = cInventory.GetNewPet();
			pTargetPet.CopyTo(pAfterPet);

			// 강화 아이템 레벨업
			pAfterPet.prEnchant.SetValue(0);
			// In the preview the class goes up by one and enchant, transcend and level are reset.
			// A class 2 pet at level 30 previews as class 3 at level 1.
			pAfterPet.prClass.AddValue(1);
			pAfterPet.prTranscend.SetValue(0);
			pAfterPet.prLevel.SetValue(1);
		}
		
		// 합성 후 펫 갱신
		 pAfterInfo.RefreshInfo(pAfterPet, OPT_SHOWTEXT.CLASS_UP);
	}

	/// <summary>
	/// 갱신
	/// </summary>
	public override void OnRefresh() {

		// 초기화
		_Initilize();
		
		// 인벤토리의 합성 펫 찾기
		nTargetID		= cParentMenu.GetTargetID();
        // Can be null. Only the title update checks for that.
        pTargetPet      = cInventory.GetPet(nTargetID);
		
		// 합성 펫 정보 초기화
		pTargetInfo.RefreshInfo(pTargetPet, OPT_SHOWTEXT.NONE);

		// 합성 펫 타이틀 변경
		if (pTargetPet != null) {
			TxtTitle.text		= PetManager.ConvertDetailTitle(pTargetPet);
			TxtTitle.color		= DefineColor.GetItemColor(pTargetPet.prClass.GetValue());
		}

		// 합성 안 한 펫일 때 합성하기 이미지 생성
		if (cPetGrowManager.NotComposeImage(pTargetPet)) {
			pTargetInfo.RefreshUpgrade(true);
		}

		// 합성 재료 목록 갱신
		_RefreshList();

		// 합성 재료 갱신
		_RefreshSelectPet();

		// 합성 후 펫 셋팅 - 가장 마지막에 실행
		_SetAfterItem();
	}


	/// <summary>
	/// 합성 재료 목록 갱신
	/// </summary>
	private void _RefreshList() {

		// 기존 리스트 삭제
		_ClearGridItems();
		
		// 초기화
		pInvenCheckObjs.Clear();

		// 인벤토리에 들어 있는 합성 재료 펫 가져오기
		pInvenPets = PetInvenHelper.GetComposeMaterialPets(pTargetPet);
		
		// The grid rows, pInvenPets and pInvenCheckObjs share the index i, so all three must be
		// built together.
		for (Int32 i=0; i < pInvenPets.Count; i++) {

			// 그리드 생성
			GameObject obj		= _InsertGridItem();
			
			// 그리드 구성 - 1. 체크 토글
			Toggle toggle		= obj.GetComponent<Toggle>();

			// 그리드 구성 - 2.정보
			PetInvenInfoUI info = obj.GetComponentInChildren<PetInvenInfoUI>();
			
			// 토글 설정
			toggle.group		= pListToggleGroup;
			toggle.isOn			= false;

			// 클로저로 토글의 인덱스 보존
			IntMessage message = new IntMessage(i);
			// Each row's listener keeps its own IntMessage, so the index survives after the loop
			// ends.
			toggle.onValueChanged.AddListener( (bool value) => _OnClickInvenPet(value, message) );

			// 정보 갱신
			info.RefreshInfo(pInvenPets[i], OPT_SHOWTEXT.NONE);
			
			// 체크 버튼 보관, 초기화
			pInvenCheckObjs.Add(obj.transform.FindChild("_o_CheckMark").gameObject);
			pInvenCheckObjs[i].SetActive(false);
		}
	}

	/// <summary>
	/// 합성 재료 갱신
	/// </summary>
	private void _RefreshSelectPet() {

		// 선택한 재료 펫이 없을 때
		if (pMaterialPet == null) {
				
			// 임시 재료 펫 생성 - 합성 펫과 등급이 동일한 펫 생성, 강화 완료
			if (pTargetPet.prClass.GetValue() != 5) {
				// The placeholder has the target's class with enchant 10 and transcend 0. DBID 0
				// and both equip slots set to -1 keep it from matching a stored or equipped pet.
				pMaterialPet = cInventory.GetNewPet();
				pTargetPet.CopyTo(pMaterialPet);
				pMaterialPet.nDBID = 0;
				pMaterialPet.nEquipCombat = -1;
				pMaterialPet.nEquipBattle = -1;
				pMaterialPet.prEnchant.SetValue(10);
				pMaterialPet.prTranscend.SetValue(0);
			}
		}

		// 합성 재료가 있을 때
		else if (IsMaterial) {
			BtnCompose.SetLabel(Lean.LeanLocalization.GetText("UI_TEXT_849"));
			BtnCompose.transform.parent.gameObject.SetActive(true);
			// The compose cost depends only on the target's class, not on the material picked.
			BtnCompose.Refresh(1, cPetGrowManager.GetComposeCost(pTargetPet.prClass.GetValue()));
		}

		// 합성 아이템 재료 정보 갱신
		if (IsMaterial) {
			pMaterialInfo.RefreshInfo(pMaterialPet, OPT_SHOWTEXT.NONE);
		}
		else {
			// With no real pick, the placeholder is shown in CLASS_UP mode as a hint for what
			// material is needed.
			pMaterialInfo.RefreshInfo(pMaterialPet, OPT_SHOWTEXT.CLASS_UP);
		}
	}

	//================================================================================
	// 이벤트 함수
	//================================================================================
	/// <summary>
	/// 합성 재료 토글 On/Off
	/// </summary>
	private void _OnClickInvenPet(Boolean isClicked, IntMessage message) {

		// 클릭됨
		if (isClicked) {

			// 체크 버튼 활성
			pInvenCheckObjs[message.value].SetActive(true);

			// 선택한 재료 펫 보관
			pMaterialPet		= pInvenPets[message.value] as CPetInfo;
			// The flag goes before the refresh so that the button appears and the pick is shown
			// normally.
			IsMaterial			= true;

			// 합성 재료 갱신
			_RefreshSelectPet();
		}
		
		// 클릭 풀림
		else {
			// Unchecking clears only the flag and the check mark. pMaterialPet and the visible
			// button stay as they were.
			IsMaterial		= false;

			pInvenCheckObjs[message.value].SetActive(false);
		}
	}

	/// <summary>
	/// 합성 버튼 클릭
	/// </summary>
	private void _OnClickCompose() {

		// 합성 조건 판단
		if (cPetGrowManager.CheckCompose(pTargetPet, pMaterialPet)) {
			BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
			popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_26_TITLE"));
			popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_26_DESC"));
			popup.AddListener((int result) => {
				if (result == 0) {
					// Only result 0 of the confirm popup runs DoCompose.
					cPetGrowManager.DoCompose(pTargetPet, pMaterialPet);
				}
			});
		}

	}
}
