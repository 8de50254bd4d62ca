using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Transcend screen for an item. The material slot shows a placeholder until an inventory item is
/// picked, and the result slot previews the item with transcend raised by one.
/// </summary>
public class GrowItemTranscendPanel : BaseGridPanel {

	//================================================================================
	// 필드
	//================================================================================
	public 	GameObject		InvenInfoPrefab;			// 인벤토리 정보 프리팹
	public 	Text			TxtTitle;					// 상단 타이틀
	public	GameObject		ObjTargetItem;				// 강화 아이템 오브젝트
	public	GameObject		ObjMaterialItem;			// 강화 재료 오브젝트
	public	GameObject		ObjAfterItem;				// 강화 후 오브젝트
	public	BuyButtonUI		BtnTranscend;				// 강화 버튼

	//----------
	private ItemGrowManager	cItemGrowManager;			// 강화 매니저
	private ItemManager		cItemManager;				// 아이템 매니저
	private GrowItemMenu	cParentMenu;				// 상위 메뉴
	private Inventory		cInventory;					// 인벤토리

	private ItemInvenInfoUI	pTargetInfo;				// 강화 아이템
	private ItemInvenInfoUI pMaterialInfo;				// 재료 아이템
	private ItemInvenInfoUI	pAfterInfo;					// 강화 후 아이템
	
	private long		  	nTargetID;					// 선택한 강화 아이템 ID
	/// <summary>
	/// Can be null when the parent menu's target ID is not in the inventory. Only the title update
	/// checks for that.
	/// </summary>
	private CItem			pTargetItem;				// 선택한 강화 아이템
	private	List<GameObject> pInvenCheckObjs = new List<GameObject>();	// 체크 오브젝트 리스트
	private long   			nMaterialID;				// 선택한 강화 재료 아이템 ID
	private CItem			pMaterialItem;				// 선택한 강화 재료 아이템

	private CItem			pAfterItem;					// 강화 후 가상의 아이템
	private List<CItem>		pInvenItems;				// 인벤토리 리스트
	private ToggleGroup		pListToggleGroup;			// 토글 그룹

	/// <summary>
	/// Set only by the list toggles. Unchecking clears it but keeps pMaterialItem, so the last pick
	/// stays in that field.
	/// </summary>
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
		cItemGrowManager	= ItemGrowManager.Instance;
		cItemManager		= ItemManager.Instance;

		// 참조
		cParentMenu			= GetComponentInParent<GrowItemMenu>();
		pListToggleGroup	= GridContainer.GetComponent<ToggleGroup>();

		// 강화 버튼
		BtnTranscend.gameObject.GetComponent<Button>().onClick.AddListener(_OnClickTranscend);

		// 멤버
		IsMaterial = false;
	}

	/// <summary>
	/// 논리 프로세스 시작 초기화 처리
	/// </summary>
	protected override void Start() {

		// 강화 아이템 
		GameObject targetObj = GameObject.Instantiate(InvenInfoPrefab);
		pTargetInfo          = targetObj.GetComponent<ItemInvenInfoUI>();
		pTargetInfo.transform.SetParent(ObjTargetItem.transform);


		// 재료 아이템
		GameObject materialObj = GameObject.Instantiate(InvenInfoPrefab);
		pMaterialInfo          = materialObj.GetComponent<ItemInvenInfoUI>();
		pMaterialInfo.transform.SetParent(ObjMaterialItem.transform);

		// 강화 후 아이템
		GameObject afterObj	= GameObject.Instantiate(InvenInfoPrefab);
		pAfterInfo			= afterObj.GetComponent<ItemInvenInfoUI>();
		pAfterInfo.transform.SetParent(ObjAfterItem.transform);

		base.Start();
	}

	//================================================================================
	// 유틸
	//================================================================================
	/// <summary>
	/// 초기화
	/// </summary>
	private void _Initilize() {

		// 강화 아이템 초기화
		pTargetItem = null;

		// The button's parent stays hidden until _RefreshSelectItem sees a picked material. A new
		// refresh hides it again.
		BtnTranscend.transform.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// 강화 후 아이템 셋팅
	/// </summary>
	private void _SetAfterItem() {

		// 강화 후 아이템 셋팅 - 강화 아이템의 정보와 동일하고 레벨만 높아짐
		pAfterItem = cInventory.GetNewItem();
		// The preview is a copy of the target. Only the transcend value changes, so a target at 3
		// previews at 4.
		pTargetItem.CopyTo(pAfterItem);

		// 강화 아이템 레벨업
		pAfterItem.prTranscend.AddValue(1);

		// 강화 후 아이템 갱신
		pAfterInfo.RefreshInfo(pAfterItem, OPT_SHOWTEXT.NONE);
	}

	/// <summary>
	/// 갱신
	/// </summary>
	public override void OnRefresh() {

		// 초기화
		_Initilize();
		
		// 인벤토리의 강화 아이템 찾기
		nTargetID		= cParentMenu.GetTargetID();
		// The title and the transcend marker below both depend on this lookup.
		pTargetItem		= cInventory.GetItem(nTargetID);
		
		// 강화 아이템 정보 초기화
		pTargetInfo.RefreshInfo(pTargetItem, OPT_SHOWTEXT.NONE);

		// 강화 아이템 타이틀 변경
		if (pTargetItem != null) {
			TxtTitle.text		= ItemManager.ConvertDetailTitle(pTargetItem);
			TxtTitle.color		= DefineColor.GetItemColor(pTargetItem.prClass.GetValue());
		}

		// 초월 안 한 아이템일 때 초월하기 이미지 생성
		if (cItemGrowManager.NotTranscendImage(pTargetItem)) {
			pTargetInfo.RefreshUpgrade(true);
		}

		// 강화 재료 목록 갱신
		_RefreshList();

		// 강화 재료 갱신
		_RefreshSelectItem();

		// 강화 후 아이템 셋팅 - 가장 마지막에 실행
		_SetAfterItem();
	}


	/// <summary>
	/// 강화 재료 목록 갱신
	/// </summary>
	private void _RefreshList() {

		// 기존 리스트 삭제
		_ClearGridItems();
		
		// 초기화
		pInvenCheckObjs.Clear();

		// 인벤토리에 들어 있는 아이템 가져오기
		pInvenItems = ItemInvenHelper.GetTranscendMaterialItems(pTargetItem);
		
		// Row i of the grid, pInvenItems[i] and pInvenCheckObjs[i] all refer to the same material,
		// so the three lists must be filled in this one loop.
		for (Int32 i=0; i<pInvenItems.Count; i++) {

			// 그리드 생성
			GameObject obj		= _InsertGridItem();
			
			// 그리드 구성 - 1. 체크 토글
			Toggle toggle		= obj.GetComponent<Toggle>();

			// 그리드 구성 - 2.정보
			ItemInvenInfoUI info = obj.GetComponentInChildren<ItemInvenInfoUI>();
			
			// 토글 설정
			toggle.group		= pListToggleGroup;
			// Rows start unchecked, so rebuilding the list never starts with a selection.
			toggle.isOn			= false;

			// 클로저로 토글의 인덱스 보존
			IntMessage message = new IntMessage(i);
			// A new IntMessage is made on each pass, so each listener keeps its own row index and
			// not the last value of i.
			toggle.onValueChanged.AddListener( (bool value) => _OnClickInvenItem(value, message) );

			// 정보 갱신
			info.RefreshInfo(pInvenItems[i], OPT_SHOWTEXT.NONE);
			
			// 체크 버튼 보관, 초기화
			pInvenCheckObjs.Add(obj.transform.FindChild("_o_CheckMark").gameObject);
			pInvenCheckObjs[i].SetActive(false);
		}
	}

	/// <summary>
	/// 강화 재료 갱신
	/// </summary>
	private void _RefreshSelectItem() {

		// 선택한 재료 아이템이 없을 때
		if (pMaterialItem == null) {
				
			// 임시 재료 아이템 생성
			pMaterialItem = cInventory.GetNewItem();
			// With no pick yet, the slot shows a copy of the target with upgrade 10 and transcend
			// 0 as an EMPTY hint. The copy is stored in pMaterialItem, so later refreshes skip
			// this branch.
			pTargetItem.CopyTo(pMaterialItem);
			pMaterialItem.prUpGrade.SetValue(10);
			pMaterialItem.prTranscend.SetValue(0);
		}

		// 강화 재료가 있을 때
		else if (IsMaterial) {
			// This runs only once pMaterialItem exists and a real pick is flagged. The cost comes
			// from the target item alone.
			BtnTranscend.SetLabel(Lean.LeanLocalization.GetText("UI_TEXT_851"));
			BtnTranscend.transform.parent.gameObject.SetActive(true);
			BtnTranscend.Refresh(1, cItemGrowManager.GetTranscendCost(pTargetItem));
		}

		// 강화 아이템 재료 정보 갱신
		if (IsMaterial) {
			pMaterialInfo.RefreshInfo(pMaterialItem, OPT_SHOWTEXT.NONE);
		}
		else {
			pMaterialInfo.RefreshInfo(pMaterialItem, OPT_SHOWTEXT.EMPTY);
		}
	}

	//================================================================================
	// 이벤트 함수
	//================================================================================
	/// <summary>
	/// 강화 재료 토글 On/Off
	/// </summary>
	private void _OnClickInvenItem(Boolean isClicked, IntMessage message) {

		// 클릭됨
		if (isClicked) {

			// 체크 버튼 활성
			pInvenCheckObjs[message.value].SetActive(true);

			// 선택한 재료 아이템 보관
			pMaterialItem		= pInvenItems[message.value] as CItem;
			// The flag must be set before the refresh so that the button and the NONE display are
			// used.
			IsMaterial			= true;

			// 강화 재료 갱신
			_RefreshSelectItem();
		}
		
		// 클릭 풀림
		else {
			// The panel is not refreshed here. The button and the material slot keep showing the
			// previous pick.
			IsMaterial		= false;

			pInvenCheckObjs[message.value].SetActive(false);
		}
	}

	/// <summary>
	/// 강화 버튼 클릭
	/// </summary>
	private void _OnClickTranscend() {
		
		// 강화 성공 조건 판단
		if (cItemGrowManager.CheckTranscend(pTargetItem, pMaterialItem)) {
			// CheckTranscend decides whether the confirm popup opens at all. The transcend itself
			// waits for the popup result.
			BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
			popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_34_TITLE"));
			popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_34_DESC"));
			popup.AddListener((int result) => {
				// Only result 0 starts DoTranscend. Any other result does nothing.
				if (result == 0) {
					cItemGrowManager.DoTranscend(pTargetItem, pMaterialItem);
				}
			});
		}

	}
}
