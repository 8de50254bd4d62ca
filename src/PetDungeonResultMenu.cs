/*
 * Runs the pet island result screen. The first SetChangeInfo call reads the outcome and reward pet
 * ids and sets up the three egg slots; later calls only refresh. Players open eggs one by one or
 * all at once, and each reveal takes the last unrevealed reward. When none remain, a still-closed
 * egg offers one extra pet for seeds. The buttons set an exit state that OnBackPressed passes to
 * the loading menu.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Lean;

public class PetDungeonResultMenu : BaseMenu 
{
	public const string PATH = "prefabs/menu/dungeon/pet/pet_dungeon_result_menu";
	
	private const int MAX_REWARD_COUNT = 3;
	private const int ADD_REWARD_SEED = 50;
	
	public const int TYPE_SUCCESS = 0;
	public const int TYPE_FAIL = 1;

	public const int KEY_SUCCESS_TYPE = 0;
	public const int KEY_DUNGEON_CODE = 1;
	public const int KEY_REWARD_EXP = 2;
	public const int KEY_REWARD_COUNT = 3;
	public const int KEY_REWARD_ID = 4;

	
	public GameObject ObjSuccess;
	public GameObject ObjFail;
	public Button BtnMenu;
	public Button BtnExit;
	public Button BtnOpen;
	public PetDungeonResultItem[] ObjRewards;
	
	public Text TxtRemain;
	public Text TxtResult;
	
	
	private int _Type;
	private int _DungeonCode;
	private int _RewardExp;
	
	private List<CPetInfo> _Rewards;
	
	private int _RemainCount;
	private bool _IsAddition;

	/// <summary>
	/// Stays 0 until a button sets it; OnBackPressed then falls back to 4.
	/// </summary>
	private int _ExitState = 0;

	/// <summary>
	/// Guards SetChangeInfo so the reward setup runs once.
	/// </summary>
	private bool bEnterMenu = false;
	
	
	public PetDungeonResultMenu() : base(PATH) { }
	
	
	protected override void Awake()
	{
		base.Awake();

		_ExitState = 0;

		BtnMenu.onClick.AddListener( ()=>{
			_ExitState = 18;
			SceneController.Instance.CloseView();
		});

		BtnExit.onClick.AddListener( () => {
			_ExitState = 4;
			SceneController.Instance.CloseView();
		} );
		
		BtnOpen.onClick.AddListener( _OpenAll );
		
		BtnExit.gameObject.SetActive(false);
		BtnOpen.gameObject.SetActive(false);
		ObjSuccess.SetActive(false);
		ObjFail.SetActive(false);
		BtnMenu.transform.parent.gameObject.SetActive(false);

		bEnterMenu = false;
	}
	
	public override void SetChangeInfo(ChangeMenuInfo info)
	{
		if(bEnterMenu==true)
		{
			OnRefresh();
			return;
		}

		_Type = info.GetData(KEY_SUCCESS_TYPE, 0);
		
		if (_Type == TYPE_SUCCESS) {
			_DungeonCode = info.GetData(KEY_DUNGEON_CODE, 0);
			_RewardExp = info.GetData(KEY_REWARD_EXP, 0);
			int count = info.GetData(KEY_REWARD_COUNT, 0);
			_Rewards = new List<CPetInfo>(count);
			for (int i=0; i<count; ++i) {
				// Reward ids sit at consecutive keys from KEY_REWARD_ID; ids with no pet in the
				// inventory are skipped, so _RemainCount can be lower than count.
				CPetInfo pet = Inventory.Instance.GetPet( info.GetData(KEY_REWARD_ID + i, (long)0) );
				if (pet != null)
					_Rewards.Add(pet);
			}
			
			ObjSuccess.SetActive(true);
			
			_IsAddition = true;
			_RemainCount = _Rewards.Count;
			int no = Util.GetNo(_DungeonCode);
			for (int i=0; i<ObjRewards.Length; ++i) {
				ObjRewards[i].SetEgg(no);
				
				// Slots other than the last take clicks. The last slot is opened at once when
				// exactly two rewards exist; otherwise its egg is hidden and it shows the VIP step
				// text.
				if (i != MAX_REWARD_COUNT - 1) {
					ObjRewards[i].SetListener( i, _OpenEgg );
				} else if (_RemainCount == MAX_REWARD_COUNT - 1) {
					_OpenEgg(i);
				} else {
					ObjRewards[i].HideEgg();
					ObjRewards[i].TxtName.text = string.Format( Lean.LeanLocalization.GetText("FM_VIP_STEP"), PaymentManager.PETISLAND_REWARD );
				}
			}
		} else {
			ObjFail.SetActive(true);
		}

		bEnterMenu = true;
	}
	
	public override void OnRefresh()
	{
		TxtRemain.text = string.Empty;
		
		// Example: 2 rewards left shows the remaining count; 0 left with the extra draw still
		// unused shows the 50-seed cost.
		if (_RemainCount > 0) {
			TxtRemain.text = string.Format( Lean.LeanLocalization.GetText("FM_PETISLAND_REMAIN"), _RemainCount );
		}
		else if (_IsAddition) {
			TxtRemain.text = string.Format("{0}{1}", ADD_REWARD_SEED, Lean.LeanLocalization.GetText("UI_TEXT_908"));
		}
		
		switch (_Type) 
		{
		case TYPE_SUCCESS:
			int key = Util.GetCode( (int)KIND.BUNDLE, Inventory.Instance.WeekToday, DataUtil.GetInfo(_DungeonCode, (int)INFO.PET_ISLAND_ITEM) );
			int count = DataUtil.GetInfo(_DungeonCode, (int)INFO.PET_ISLAND_ITEM_COUNT);
			string text = string.Format("{0} x{1}", DataUtil.GetText(key, (int)TEXT.NAME), count);
			TxtResult.text = string.Format("{0} : <color=#42a64f>+{1}</color>\n{2} : <color=#42a64f>+{3}</color>",
				Lean.LeanLocalization.GetText("UI_TEXT_925") , text, Lean.LeanLocalization.GetText("UI_TEXT_540"), Util.ValueAddComma(_RewardExp)
			);
			break;
			
		case TYPE_FAIL:
			break;
		}
		// While rewards remain only the open-all button shows; the menu and exit buttons appear
		// once all are revealed.
		if (_RemainCount > 0) {
			BtnMenu.transform.parent.gameObject.SetActive(false);
			BtnExit.gameObject.SetActive(false);
			BtnOpen.gameObject.SetActive(true);
		} else {
			BtnMenu.transform.parent.gameObject.SetActive(true);
			BtnExit.gameObject.SetActive(true);
			BtnOpen.gameObject.SetActive(false);
		}
	}
	
	private void _OpenEgg(int index)
	{
		// Reveals in reverse list order: with 2 left, _Rewards[1] goes into the clicked slot and 1
		// remains.
		if (_RemainCount > 0) {
			ObjRewards[index].RefreshInfo(_Rewards[_RemainCount - 1]);
			--_RemainCount;
			OnRefresh();
		} 
		else if (_IsAddition) {
			if (!Inventory.Instance.CheckUseSeed(ADD_REWARD_SEED))
				return;
			if (!Inventory.Instance.CheckEmptyPet(1))
			{
				ToastManager.Instance.ShowMessage(ToastManager.KIND_NOT_ENOUGH_PET_INVEN);
				return;
			}
			
			ConfirmPopup pop = (ConfirmPopup)PopupController.Instance.AppendPopup( ConfirmPopup.PATH );
			pop.SetTitle( Lean.LeanLocalization.GetText("DT_POPUP_BUY_TITLE") );
			pop.SetDescription( string.Format(Lean.LeanLocalization.GetText("FM_BUY_USE_SEED"), ADD_REWARD_SEED) );
			pop.AddListener((result) => {
				if (result == ConfirmPopup.RESULT_YES) {
					OneMorePetProtocol protocol = (OneMorePetProtocol)ProtocolFactory.Create(server.ProtocolGameServer.DUNGEON_ADD_PET_LOTTERY);
					protocol.DungeonCode = _DungeonCode;
					protocol.SetListener(()=>{
						if (protocol.Result == 0) {
							CPetInfo pet = Inventory.Instance.GetPet(protocol.ResultID);
							ObjRewards[index].RefreshInfo(pet);
							// Clearing _IsAddition after a successful reply allows only one extra
							// draw.
							_IsAddition = false;
							OnRefresh();
						}
					});
					
					GameNetwork.Instance.SendProtocol( protocol );
				}
			});
		}
	}
	
	private void _OpenAll()
	{
		// Fills closed slots in order until no rewards remain; opened slots are skipped.
		for (int i = 0; i < ObjRewards.Length; ++i) {
			if (!ObjRewards[i].IsOpened) {
				ObjRewards[i].RefreshInfo(_Rewards[_RemainCount - 1]);
				--_RemainCount;
			}
			
			if (_RemainCount <= 0)
				break;
		}
		OnRefresh();
	}

	public override bool OnBackPressed ()
	{
		if(_ExitState == 0)
			_ExitState = 4;

		// The exit state is handed to the loading menu, and the method returns false instead of
		// calling the base handler.
		SceneController.Instance.AppendMenu( new ChangeMenuInfo( ChangeMenuInfo.TYPE_APPEND, "prefabs/menu/loading/loading_menu", _ExitState ) );
		return false;
	}

	protected void Update()
	{
		// Called every frame while the menu lives.
		Map.Instance.PauseMap_Draw();
	}
}
