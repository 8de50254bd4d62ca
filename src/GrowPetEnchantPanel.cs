using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Enchant screen for a pet. Several material pets can be picked by hand or by grade. The preview
/// pet is rebuilt from the target each time the selection changes.
/// </summary>
public class GrowPetEnchantPanel : BaseGridPanel {

	//================================================================================
	// 필드
	//================================================================================
	public	GameObject					ObjButtonInfo;					// 강화 버튼과 재료 개수 나타내는 부모 오브젝트
	public	GameObject		  			InvenInfoPrefab;				// 인벤토리 정보 프리팹
	public 	Text						TxtTitle;						// 상단 타이틀
	public	GameObject		  			ObjTargetPet;					// 강화 펫 오브젝트
	public	EquipmentAbilityUI[]		ObjsAbilities;					// 강화 펫 옵션
	
	public	Text[]		  				ObjsAfterAbilities;				// 강화 후 펫 옵션
	public	Text			  			TxtEnchantLevel;				// 강화 후 레벨
	public	PercentGaugeUI 				ObjGauge;						// 강화 후 게이지
	public 	Text						TxtMaterialCount;				// 강화 재료 개수
	public	BuyButtonUI					BtnEnchant;						// 강화 버튼
	
	public	Toggle[]					GradeButtons;					// 등급 선택 토글

	//----------
	private PetGrowManager				cPetGrowManager;				// 강화 매니저
	private PetManager					cPetManager;					// 펫 매니저
	private GrowPetMenu					cParentMenu;					// 상위 메뉴
	private Inventory					cInventory;						// 인벤토리
	/// <summary>
	/// Fetched in Awake but not read anywhere in this panel.
	/// </summary>
	private Monster						cMonster;						// 몬스터 참조

	//----------
	private PetInvenInfoUI				pTargetInfo;					// 강화 펫
	private long		  				nTargetID;						// 선택한 강화 펫 ID
	private CPetInfo					pTargetPet;						// 선택한 강화 펫
	private List<GameObject>			pInvenCheckObjs = new List<GameObject>();	// 체크 오브젝트 리스트
	/// <summary>
	/// Created up front, so the null check in _RefreshSelectPets does not return before the target
	/// is set.
	/// </summary>
	private CPetInfo					pAfterPet = new CPetInfo();		// 강화 후 가상의 펫

	/// <summary>
	/// Holds DBIDs, not list indexes. Contains checks before Add keep each pet in it once.
	/// </summary>
	private List<long>					pSelectPets;					// 재료 펫 DBID 리스트
	private List<CPetInfo>				pInvenPets;						// 인벤토리 리스트
	private List<Toggle>				pInvenToggles;					// 토글 그룹
	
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
		cPetManager		= PetManager.Instance;
		cMonster			= Monster.Instance;

		// 참조
		cParentMenu			= GetComponentInParent<GrowPetMenu>();
		
		// 강화 버튼
		BtnEnchant.gameObject.GetComponent<Button>().onClick.AddListener(_OnClickEnchant);

		// 등급 선택 토글
		if (GradeButtons != null) {
			for(Int32 i=0; i<GradeButtons.Length; i++) {
				// Toggle i passes grade i to _OnClickGrade, while its label shows i+1. Toggle 0
				// reads ★1 and matches pets of class 0.
				IntMessage message = new IntMessage(i);
				GradeButtons[i].onValueChanged.AddListener( 
													(Boolean isOn) => _OnClickGrade(message.value, isOn) );
				
				if (GradeButtons[i].GetComponentInChildren<Text>() != null) {
					GradeButtons[i].GetComponentInChildren<Text>().text = String.Format("★{0}", i+1);
				}
			}
		}
	}

	/// <summary>
	/// 논리 프로세스 시작 초기화 처리
	/// </summary>
	protected override void Start() {
		
		// 멤버 초기화
		pSelectPets		= new List<long>();
		pInvenToggles	= new List<Toggle>();

		// 강화 펫 
		GameObject targetObj = GameObject.Instantiate(InvenInfoPrefab);
		pTargetInfo          = targetObj.GetComponent<PetInvenInfoUI>();
		pTargetInfo.transform.SetParent(ObjTargetPet.transform);

		base.Start();
	}

	//================================================================================
	// 유틸
	//================================================================================
	/// <summary>
	/// 초기화
	/// </summary>
	private void _Initilize() {

		// 선택 리스트 초기화
		pSelectPets.Clear();

		// 강화 펫 초기화
		pTargetPet = null;

		// 강화 등급 및 옵션 초기화
		for(Int32 i=0; i<ObjsAbilities.Length; i++) {
			ObjsAbilities[i].transform.parent.gameObject.SetActive(false);
		}
		
	    // 강화 버튼 비활성화
	    ObjButtonInfo.SetActive(false);

		// 등급 선택 토글 초기화
		if (GradeButtons != null) {
			for(Int32 i=0; i<GradeButtons.Length; i++) {
				GradeButtons[i].isOn = false;
			}
		}
	}

	/// <summary>
	/// 갱신
	/// </summary>
	public override void OnRefresh() {

		// 초기화
		_Initilize();
		
		// 인벤토리의 강화 펫 찾기
		nTargetID		= cParentMenu.GetTargetID();
        pTargetPet      = cInventory.GetPet(nTargetID);
		
		// 강화 펫 정보 초기화
		pTargetInfo.RefreshInfo(pTargetPet, OPT_SHOWTEXT.NONE);

		// 강화 펫 타이틀 변경
		if (pTargetPet != null) {
			// The preview starts as a plain copy, with no material experience added yet.
			pTargetPet.CopyTo(pAfterPet);

			TxtTitle.text		= PetManager.ConvertDetailTitle(pTargetPet);
			TxtTitle.color		= DefineColor.GetItemColor(pTargetPet.prClass.GetValue());

			// 강화 펫 옵션 갱신
			int extract, growStat;

			for (Int32 i=0; i<ObjsAbilities.Length; i++) {
				extract = cPetManager.Get_PetInfo_Total(pTargetPet, PetManager.AbilityOffset[i]);
				// The same value for every row, but it is used only for row 0.
				growStat = DataUtil.GetInfo(pTargetPet.nMonsterCode, 5);

				ObjsAbilities[i].transform.parent.gameObject.SetActive(true);

				// 전투력은 따로 나온다.
				if (i == 0){
					// Row 0 takes growStat in place of an AbilityNo entry.
					ObjsAbilities[i].RefreshInfo(growStat, extract, -1);	
				}else{
					ObjsAbilities[i].RefreshInfo(PetManager.AbilityNo[i], extract, -1);	
				}
			}
		}

		// 강화 재료 목록 갱신
		_RefreshList();

		// 강화 재료 갱신
		_RefreshSelectPets();
	}


	/// <summary>
	/// 강화 재료 목록 갱신
	/// </summary>
	private void _RefreshList() {

		// 기존 리스트 삭제
		_ClearGridItems();
		
		// 초기화
		pInvenCheckObjs.Clear();
		pInvenToggles.Clear();

		// 인벤토리에 들어 있는 강화재료 펫 가져오기
		pInvenPets = PetInvenHelper.GetEnchantMaterialPets(pTargetPet);
		
		for (Int32 i=0; i<pInvenPets.Count; i++) {

			// 그리드 생성
			GameObject obj		= _InsertGridItem();
			
			// 그리드 구성 - 1. 체크 토글
			Toggle toggle		= obj.GetComponent<Toggle>();

			// 그리드 구성 - 2.정보
			PetInvenInfoUI info = obj.GetComponentInChildren<PetInvenInfoUI>();
			
			// 토글 설정
			toggle.isOn			= false;

			// 클로저로 토글의 인덱스 보존
			IntMessage message = new IntMessage(i);
			toggle.onValueChanged.AddListener( (bool value) => _OnClickInvenPet(value, message) );

			// 정보 갱신
			info.RefreshInfo(pInvenPets[i], OPT_SHOWTEXT.NONE);
			
			// 토글, 체크 버튼 보관, 초기화
			pInvenToggles.Add(toggle);
			pInvenCheckObjs.Add(obj.transform.FindChild("_o_CheckMark").gameObject);
			pInvenCheckObjs[i].SetActive(false);
		}
	}

	/// <summary>
	/// 강화 재료 갱신
	/// </summary>
	private void _RefreshSelectPets() {

		// 강화 후 펫의 옵션 갱신
		if (pAfterPet == null) {
			return;
		}

		// 강화 펫 옵션 갱신
		int ability;
		for (Int32 i=0; i<ObjsAbilities.Length; i++) {
			ability = cPetManager.Get_PetInfo_Total(pAfterPet, PetManager.AbilityOffset[i]);
			ObjsAfterAbilities[i].text = ability.ToString();
		}
		
		// 강화 레벨 갱신
		TxtEnchantLevel.text	= pAfterPet.prEnchant.GetValue().ToString();

		// 강화 경험치 갱신
		int nextExp				= cPetGrowManager.NextEnchantExp(pAfterPet);
		// The gauge shows progress inside the current level. With 250 exp and 100 needed per
		// level, it shows 50/100.
		ObjGauge.SetValue(pAfterPet.nEnchantExp % nextExp, nextExp);
		
		// 강화 버튼, 강화 재료 갱신
		Int32 cost = cPetGrowManager.GetEnchantCost(pTargetPet.prClass.GetValue(), pSelectPets.Count);
		// A cost of zero or less hides the button and count. This covers the case of no material
		// selected.
		if (cost > 0) {

			ObjButtonInfo.SetActive(true);

			BtnEnchant.SetLabel(Lean.LeanLocalization.GetText("UI_TEXT_848"));
			BtnEnchant.Refresh(1, cost);

			TxtMaterialCount.text = String.Format(Lean.LeanLocalization.GetText("FM_MATERIAL_COUNT"), pSelectPets.Count);
		}

		// 강화 조건 불충족
		else {
			ObjButtonInfo.SetActive(false);
			return;
		}
	}

	//================================================================================
	// 이벤트 함수
	//================================================================================
	/// <summary>
	/// 강화 재료 토글 On/Off
	/// </summary>
	private void _OnClickInvenPet(Boolean isClicked, IntMessage message) {
		long dbid = pInvenPets[message.value].nDBID;
		
		// 클릭됨
		if (isClicked) {
			// A preview already at enchant 10 refuses more material. Setting isOn to false fires
			// this handler again as an uncheck, which removes a DBID that was never added and
			// recomputes the preview.
			if (pAfterPet.prEnchant.GetValue() >= 10) {
				pInvenToggles[message.value].isOn = false;

				AlertPopup popup = (AlertPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
				popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_82_TITLE"));
				popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_82_DESC"));
				return;
			}
			// A pet picked by hand after being picked by grade must not be counted twice.
			if (!pSelectPets.Contains(dbid)) {
				pSelectPets.Add(dbid);
			}
			pInvenCheckObjs[message.value].SetActive(true);
		}
		
		// 클릭 풀림
		else {
			pSelectPets.Remove(dbid);
			pInvenCheckObjs[message.value].SetActive(false);
		}

		// 강화 후 펫 셋팅
		pTargetPet.CopyTo(pAfterPet);
		cPetGrowManager.SetEnchantMaterialExp(pAfterPet, pSelectPets);

		// 강화 재료 갱신
		_RefreshSelectPets();
	}

	/// <summary>
	/// 등급 토글 온/오프
	/// </summary>
	private void _OnClickGrade(Int32 grade, Boolean isOn) {

		// 강화 펫이 존재하지 않을 때 실행하지 않는다.
		if (pTargetPet == null) {
			return;
		}

		for (Int32 i=0; i<pInvenPets.Count; i++) {
			if (pInvenPets[i].prClass.GetValue() == grade) {
				CPetInfo	info	= pInvenPets[i];
				
				// 경험치 있는 펫, 강화된 펫은 스킵
				if (info.prCurExp.GetValue() > 0 || info.prEnchant.GetValue() > 0) {
					continue;
				}
				
				long		dbid	= info.nDBID;
				
				// 토글 온
				if (isOn) {
					if (!pSelectPets.Contains(dbid)) {
						// 강화 수치 이상일 때는 추가하지 않는다.
						if (pAfterPet.prEnchant.GetValue() >= 10) {
							// The cap is checked against the preview after the earlier additions,
							// so picking stops as soon as level 10 is reached.
							break;
						}
						pSelectPets.Add(dbid);		
						// pInvenPets and pInvenCheckObjs are built in the same order, so index i
						// marks the matching row. The row's Toggle is left as it is.
						pInvenCheckObjs[i].SetActive(true);
						
						// 강화 후 펫 셋팅
						pTargetPet.CopyTo(pAfterPet);
						cPetGrowManager.SetEnchantMaterialExp(pAfterPet, pSelectPets);
					}
				}
				// 토글 오프
				else {						
					if (pSelectPets.Contains(dbid)) {
						pSelectPets.Remove(dbid);
						pInvenCheckObjs[i].SetActive(false);
					}
				}
			}
		}

		// Recomputes for the uncheck path and for a loop that ends with no change, so the display
		// always matches pSelectPets.
		pTargetPet.CopyTo(pAfterPet);
		cPetGrowManager.SetEnchantMaterialExp(pAfterPet, pSelectPets);

		// 강화 재료 갱신
		_RefreshSelectPets();
	}
	
	/// <summary>
	/// 강화 버튼 클릭
	/// </summary>
	private void _OnClickEnchant() {

		// 강화 조건 판단
		if (cPetGrowManager.CheckEnchant(pTargetPet, pSelectPets)) {
			BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
			popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_41_TITLE"));
			popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_41_DESC"));
			popup.AddListener((int result) => {
				if (result == 0) {
					// Only result 0 runs DoEnchant with the DBID list as it is at that moment.
					cPetGrowManager.DoEnchant(pTargetPet, pSelectPets);
				}
			});
		}
	}
}
