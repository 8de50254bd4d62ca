/*
 * Lists pet island dungeons and guards entry into them. OnRefresh gives each item its array
 * position as grade index. A click comes back here with the dungeon code and runs checks in order:
 * level, then three free pet inventory slots, then free entries or held payment items. Only after
 * those checks does a confirm popup send the enter request.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean;

public class PetDungeonListMenu : BaseMenu 
{
	public const string PATH = "prefabs/menu/dungeon/pet/pet_dungeon_list_menu";
	
	
	public PetDungeonListItem[] BtnDungeons;
	
	
	public PetDungeonListMenu() : base(PATH) { }
	
	protected override void Awake()
	{
		// Every item shares one handler, which tells dungeons apart by the code each item passes.
		for (int i=0; i<BtnDungeons.Length; ++i) 
		{
			BtnDungeons[i].SetListener(_OnClickEnter);
		}
		
		base.Awake();
	}
	
	public override void OnRefresh()
	{
		for (int i=0; i<BtnDungeons.Length; ++i) 
		{
			BtnDungeons[i].RefreshInfo(i);
		}
	}
	
	private void _OnClickEnter(int dungeonCode)
	{
		int nMapCode = DataUtil.GetInfo(dungeonCode, (int)INFO.MAP_CODE);
		int nItemKey = DataUtil.GetInfo(dungeonCode, (int)INFO.PAYMENT);
		int nCostMax = DataUtil.GetInfo(dungeonCode, (int)INFO.PAYMENT_COUNT);

		string sMapName = DataUtil.GetText(nMapCode, (int)TEXT.NAME);
		int nHadCount = Inventory.Instance.GetBundle(nItemKey);
		
		int nRequired = DataUtil.GetInfo( dungeonCode, (int)INFO.REQUIRED_LIMIT );
		int nMyLevel = GameGlobal.m_pSlotInfo.prLevel.GetValue();

		// The free count is looked up by Util.GetNo of the code, not by list position.
		int free = PaymentManager.m_pVipInfo.pPetIslandFree[Util.GetNo(dungeonCode)];
		
		if (nRequired > nMyLevel) 
		{
			BasePopup pop = PopupController.Instance.AppendPopup( AlertPopup.PATH );
			pop.SetTitle( Lean.LeanLocalization.GetText("DT_POPUP_NOT_ENTER") );
			pop.SetDescription( Lean.LeanLocalization.GetText("DT_POPUP_FAIL_LEVEL") );
		} 
		else 
		{
			if (!Inventory.Instance.CheckEmptyPet(3))
			{
				BasePopup pop = PopupController.Instance.AppendPopup( AlertPopup.PATH );
				pop.SetTitle( Lean.LeanLocalization.GetText("DT_POPUP_NOT_ENTER") );
				pop.SetDescription( Lean.LeanLocalization.GetText("DT_POPUP_FAIL_PET_INVEN") );
				return;
			}
		
			// Entry is blocked only with no free entries and fewer held items than the cost; with
			// free entries the items are not checked.
			if (free <= 0 && nHadCount < nCostMax) {
				PopupCreate.Instance.CreateNotEnoughPopup(4, nItemKey);
			}
			else {
				ConfirmPopup pop = (ConfirmPopup)PopupController.Instance.AppendPopup( ConfirmPopup.PATH );
				pop.SetTitle( string.Format(Lean.LeanLocalization.GetText("FM_ENTRANCE"), sMapName) );
				
				// With free entries the text omits the item cost.
				if (free > 0) {
					pop.SetDescription( string.Format(Lean.LeanLocalization.GetText("FM_LOBBY_MAP"), sMapName, DefineColor.HEXCOLOR_GREEN) );
				}
				else {
					string sItemName = DataUtil.GetText(nItemKey, (int)TEXT.NAME);
					pop.SetDescription( string.Format(Lean.LeanLocalization.GetText("FM_QUICK_MOVEMAP"), sMapName, sItemName, nCostMax, DefineColor.HEXCOLOR_GREEN, DefineColor.HEXCOLOR_RED) );
				}
				
				pop.AddListener((result) => {
					if (result == ConfirmPopup.RESULT_YES) {
						EnterDungeonProtocol protocol = (EnterDungeonProtocol)ProtocolFactory.Create(server.ProtocolGameServer.DUNGEON_ENTER);
						protocol.DungeonCode = dungeonCode;
						protocol.SetListener( () => {
							// Entry and the mission count happen only after the server replies
							// with result 0.
							if (protocol.Result == 0) {
								DungeonManager.Instance.DoEntrance(dungeonCode);
								MissionManager.Instance.AddMission(MissionManager.TYPE_ENTER_PETISLAND, 1);
							}
						} );
						GameNetwork.Instance.SendProtocol( protocol );
					}
				});
			}
		}
	}
}
