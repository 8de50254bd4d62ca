/*
 * Drives the boss dungeon waiting room: Start asks the raid server for wait info, RefreshMenu
 * takes the room number, dungeon code and owner flag from the menu data, and OnRefresh rebuilds
 * the screen from RealTimeDungeonManager's member list. _CheckReady runs before _RefreshInfo
 * because the ready flag picks the button text and, for the owner, whether the button shows at
 * all. Pressing the button or going back sends a ROOM_STATUS protocol whose Type depends on owner
 * and ready state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Lean;

public class BossDungeonWaitMenu : BaseListMenu
{
	public const string PATH = "prefabs/menu/dungeon/boss/boss_dungeon_wait_menu";
	
	public Text TxtRoomNumber;
	public Text TxtBossName;
	public MonsterRawImage ObjBossImage;
	public Text TxtAttack;
	public Text TxtDefence;
	public Button BtnEnter;
	
	
	public const int KEY_ROOMNUMBER = 0;
	public const int KEY_DUNGEON_CODE = 1;
	public const int KEY_OWENER = 2;
	
	private Text _TxtButton;
	
	private bool _IsReady = false;
	
	private int nRoomNumber;
	private int nDungeonCode;
	private int nBossCode;
	
	private bool bIsOwener;
	
	private List<CDungeonWaitUser> _WaitMembers;
	
	
	public BossDungeonWaitMenu() : base(PATH, null) { }
	
	protected override void Start()
	{
		RealTimeNetwork.Instance.SendProtocol( ProtocolFactory.Create(server.ProtocolRaidServer.WAIT_INFO) );
		
		_TxtButton = BtnEnter.GetComponentInChildren<Text>();
		BtnEnter.onClick.AddListener( _OnClickAction );
		
		base.Start();
	}
	
	public override void RefreshMenu(ChangeMenuInfo info)
	{
		// Without data the previous room values stay, so a refresh with no data only redraws.
		if (info.Data != null) {
			nRoomNumber = info.GetData(KEY_ROOMNUMBER, 0);
			nDungeonCode = info.GetData(KEY_DUNGEON_CODE, 0);
			bIsOwener = info.GetData (KEY_OWENER, false);
			nBossCode = DataUtil.GetInfo(nDungeonCode, 10);
		}
		
		base.RefreshMenu(info);
	}
	
	public override void OnRefresh()
	{
		ObjBossImage.SetMonsterCode(nBossCode);
		_WaitMembers = RealTimeDungeonManager.Instance.WaitMembers;
		
		_CheckReady();
		_RefreshInfo();
		_RefreshList();
	}
	
	private void _CheckReady()
	{
		// The owner counts as ready only when no member has status 0; an empty list also counts as
		// ready.
		if (bIsOwener) {
			_IsReady = true;
			for (int i=0; i<_WaitMembers.Count; ++i) {
				if (_WaitMembers[i].Status == 0) {
					_IsReady = false;
					break; 
				}
			}
		} else {
			// A member takes the ready state from their own entry, where status 1 is ready; if no
			// entry matches the current account, _IsReady keeps its previous value.
			for (int i=0; i<_WaitMembers.Count; ++i) {
				if (_WaitMembers[i].DBID == CAccountInfo.CurrentID) {
					if (_WaitMembers[i].Status == 1) {
						_IsReady = true;
					} else {
						_IsReady = false;
					}
					break;
				}
			}
		}
	}
	
	private void _RefreshInfo()
	{
		TxtRoomNumber.text = string.Format( Lean.LeanLocalization.GetText( "FM_ROOM_NUMBER" ), nRoomNumber );
		
		int bossCode = DataUtil.GetInfo(nDungeonCode, (int)INFO.BOSS_MONSTER);
		TxtBossName.text = DataUtil.GetText(bossCode,(int)TEXT.NAME);
		int attack = DataUtil.GetInfo(nDungeonCode, (int)INFO.ATTACK);
		TxtAttack.text = Util.ValueAddComma(attack);
		int defence = DataUtil.GetInfo(nDungeonCode, (int)INFO.DEFENCE);
		TxtDefence.text = Util.ValueAddComma(defence);
		
		if (bIsOwener) {
			if (_TxtButton != null)
				_TxtButton.text = Lean.LeanLocalization.GetText( "UI_TEXT_863" );
			BtnEnter.transform.parent.gameObject.SetActive(_IsReady);
		}
		else {
			if (_IsReady) {
				if (_TxtButton != null)
					_TxtButton.text = Lean.LeanLocalization.GetText( "UI_TEXT_865" );
			} else {
				if (_TxtButton != null)
					_TxtButton.text = Lean.LeanLocalization.GetText( "UI_TEXT_864" );
			}
		}
	}
	
	private void _RefreshList()
	{
		_ClearListItems();
		
		for (int i = 0; i < _WaitMembers.Count; ++i) 
		{
			var item = _InsertListItem().GetComponent<BossDungeonWaitItem>();
			item.RefreshInfo( _WaitMembers[i] );
		}
		
		_ScrollToFirst();
	}
	
	private void _OnClickAction()
	{
		RoomStatusProtocol protocol = (RoomStatusProtocol)ProtocolFactory.Create(server.ProtocolRaidServer.ROOM_STATUS);
		if (bIsOwener) {
			protocol.Type = 1;
		} else {
			// The owner sends 1; a member sends 3 when already ready and 2 otherwise, so the type
			// follows the current ready state.
			protocol.Type = (_IsReady ? 3 : 2);
		}
		
		RealTimeNetwork.Instance.SendProtocol( protocol );
	}
	
	
	public override bool OnBackPressed()
	{
		// Type 0 is sent on every back press, before the base handling runs.
		RoomStatusProtocol protocol = (RoomStatusProtocol)ProtocolFactory.Create(server.ProtocolRaidServer.ROOM_STATUS);
		protocol.Type = 0;
		
		RealTimeNetwork.Instance.SendProtocol( protocol );
		
		return base.OnBackPressed();
	}
}
