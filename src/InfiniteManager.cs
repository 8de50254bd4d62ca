/*
 * Runs the client side of the tower mode: it asks the server for tower info and rankings, checks
 * entry against tickets, opened floors, level and free inventory slots, then drives a run floor by
 * floor. StartGame, on a zero result, sets the current floor and starts a stopwatch. Each
 * SuccessInfinite stops the timer and sends a score that packs floor and time into one int, then
 * either restarts the timer on the next floor or opens the result menu. FailInfinite sends a zero
 * score and opens the result menu directly. The load flags move through 0, 1 and 2 as requests go
 * out and their listeners fire, and RefreshView lets open views read them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using server;
using System.Diagnostics;

public class InfiniteManager
{
	/// <summary>
	/// Scale for the clear time in milliseconds; ConvertScore subtracts the clear time from it, so
	/// a faster clear leaves a larger remainder.
	/// </summary>
	public const int LIMIT_SCORE_TIME = 3600000;
	/// <summary>
	/// Weight of one floor in the score; it is larger than LIMIT_SCORE_TIME, so the time part stays
	/// below it and division and modulo can separate the two parts.
	/// </summary>
	public const int LIMIT_SCORE_FLOOR = 10000000;


	public const int MAX_LIST_ITEM = 4;
	/// <summary>
	/// Floors run from 0 to 19 locally; SuccessInfinite ends the run after floor 19 is cleared.
	/// </summary>
	public const int MAX_FLOOR = 20;
	
	
	private int Loaded = 0;
	
	private Util cUtil;
	
	
	/// <summary>
	/// Highest floor the player may enter; CheckOpenFloor lets floors up to and including this
	/// value pass.
	/// </summary>
	public int m_nTotalFloor = 0;
	public int m_nTicketCount = 0;

	public CItem m_pRewardItem = null;
	public CPetInfo m_pRewardPet = null;
	
	// 현재 결과
	public List<TowerClearInfo> m_pClears = new List<TowerClearInfo>();

	/// <summary>
	/// Zero-based floor of the run in progress; StartGame sets it and each successful clear raises
	/// it by one.
	/// </summary>
	public Protect prCurrentFloor = new Protect(0);
	/// <summary>
	/// Milliseconds spent on the last floor, written by _EndTime and read when the score is built.
	/// </summary>
	public Protect prCurrentClearTime = new Protect(0);
	
	/// <summary>
	/// Times one floor at a time; _InitTime resets it at the start of each floor.
	/// </summary>
	private Stopwatch _pStopWatch = new Stopwatch();


	public int CurrentPage = 0;
	
	//=================================================================================
	#region [ 인스턴스 ]
	//---------------------------------------------------------------------------------
	private static InfiniteManager _instance = null;
	/// <summary>
	/// Created on first access and reused afterwards.
	/// </summary>
	public static InfiniteManager Instance {
		get {
			if (_instance == null) {
				_instance = new InfiniteManager();
			}
			return _instance;
		}
	}
	#endregion
	
	//=================================================================================
	#region [ 랭킹 ]
	//---------------------------------------------------------------------------------
	public List<CUserInfo> m_pRanks = new List<CUserInfo>();

	/// <summary>
	/// 0 before any request, 1 while the rank request is pending, 2 once its reply has arrived.
	/// </summary>
	public int LoadedRank { get; set; }
	
	//----------------------------------------------------------------
	public void LoadRank()
	{
		// The flag is set and the list cleared before sending, so views show no old ranks while
		// waiting.
		LoadedRank = 1;
		m_pRanks.Clear();

		InfiniteRankListProtocol protocol = (InfiniteRankListProtocol)ProtocolFactory.Create(server.ProtocolGameServer.TOWER_RANK);
		protocol.SetListener(() => {
			LoadedRank = 2;
			Singleton<SceneController>.Instance.RefreshView();
		});
		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}
	
	//----------------------------------------------------------------
	public void ChangeRankInfo(List<CUserInfo> users)
	{
		m_pRanks.Clear();
		
		// Null or empty input leaves the list empty instead of keeping the old entries.
		if (users == null || users.Count == 0) {
			return;
		}
		
		m_pRanks.AddRange(users);
	}
	#endregion
	
	//=================================================================================
	#region [ 무한의 탑 ]	
	//---------------------------------------------------------------------------------
	public void EnterTower()
	{
		// When the mode is closed, only the explanation popup appears and no menu opens.
		if (!SystemManager.Instance.CheckSystemOpen(TutorialController.KIND_INFINITE)) {
			SystemClosedPopup popup = (SystemClosedPopup)PopupController.Instance.AppendPopup("prefabs/popup/etc/systemclosed_popup");
			popup.InitializeDescription(TutorialController.KIND_INFINITE);
			return;
		}


		Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/infinite/infinite_tower_menu"));
	}


	public void InitilizeInfo()
	{
		Loaded = 0;
	}

	//----------------------------------------------------------------
	public void LoadInfo()
	{	
		// LoadState returns this value: 1 means the request is pending, 2 means the reply has been
		// handled.
		Loaded = 1;
		
		InfiniteInfoProtocol protocol = (InfiniteInfoProtocol)ProtocolFactory.Create(server.ProtocolGameServer.TOWER_INFO);
		protocol.SetListener(() => {
			Loaded = 2;
			Singleton<SceneController>.Instance.RefreshView();
		});
		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}
	
	//----------------------------------------------------------------
	int _nStartFloor = 0;

	public void StartGame(int floor)
	{
		// Rewards from an earlier run are dropped before the request, whatever its result.
		m_pRewardItem = null;
		m_pRewardPet = null;
		
		InfiniteEntranceProtocol protocol = (InfiniteEntranceProtocol)ProtocolFactory.Create(server.ProtocolGameServer.TOWER_ENTER);
		// The request carries floor plus one while the local floor stays zero-based, so floor 0
		// goes out as 1.
		protocol.EnterFloor = floor + 1;
		protocol.SetListener(() => {
			// A non-zero result leaves all run state untouched and opens no menu.
			if (protocol.Result == 0) {
				// The start floor is kept so ResultGame can tell whether the run got past it.
				prCurrentFloor.SetValue(_nStartFloor = floor);
				prCurrentClearTime.SetValue(0);
				m_pClears.Clear();

				Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/loading/loading_menu", LoadingManager.STATE_LOADING_INFINITE));					

				// The timer starts when the loading menu is added, so the loading time counts
				// toward the first floor.
				_InitTime();
				
			}
		});
		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}
	
	//----------------------------------------------------------------
	public void SuccessInfinite(CMonObj pMon)
	{
		// The timer must stop first so that the score below uses this floor's elapsed time.
		_EndTime();

		InfiniteResultProtocol protocol = (InfiniteResultProtocol)ProtocolFactory.Create(server.ProtocolGameServer.TOWER_END);

		// Captured before sending, so the listener works with the floor that was just cleared.
		int curFloor = prCurrentFloor.GetValue ();
		// Example: clearing floor 3 in 125,000 ms gives 3 × 10,000,000 + (3,600,000 − 125,000) =
		// 33,475,000.
		protocol.ClearScore = ConvertScore(curFloor, prCurrentClearTime.GetValue ());
		protocol.Setup (pMon);

		protocol.SetListener(() => {
			// Floors 0 to 18 move on to the next floor and restart the timer; clearing floor 19
			// ends the run as a success.
			if (curFloor < MAX_FLOOR - 1) {	
				prCurrentFloor.AddValue(1);
				Map.Instance.m_nCurMap = -1;

				_InitTime();
			}
			else {
				ResultGame(true);
			}	
		});
		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}
	
	//----------------------------------------------------------------
	public void FailInfinite()
	{
		_EndTime();

		InfiniteResultProtocol protocol = (InfiniteResultProtocol)ProtocolFactory.Create(server.ProtocolGameServer.TOWER_END);

		int curFloor = prCurrentFloor.GetValue();
		// A failed floor always reports score 0 and no monster.
		protocol.ClearScore = 0;
		protocol.Setup(null);
		protocol.SetListener(() => {
			ResultGame(false);
		});
		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}
	#endregion
	
	//=================================================================================
	#region [ 결과 보상 ]	
	//--------------------------------------------------------------------------------
	public void ResultGame(bool bSuccess = false)
	{
		ChangeMenuInfo info = new ChangeMenuInfo(1, "prefabs/menu/infinite/infinite_result_menu");
		info.Data = new Dictionary<int, string>();

		// The result flag is "1" for a full clear or when at least one floor past the start was
		// cleared, else "0". Example: starting on floor 4 and failing on floor 6 gives "1";
		// failing on floor 4 gives "0".
		if (bSuccess || prCurrentFloor.GetValue() > _nStartFloor) {
			info.Data.Add(0, (1).ToString());
		}
		else {
			info.Data.Add(0, (0).ToString());
		}

		Singleton<SceneController>.Instance.AppendMenu(info);

		// Sends the number of entries in m_pClears to the guild history.
		ChattingManager.Instance.SendGuildHistory(DataOffset.GUILD_REWARD_INFINITE, m_pClears.Count);
	}
	#endregion
	
	//=================================================================================
	#region [ ]
	//--------------------------------------------------------------------------------
	public int LoadState()
	{
		return Loaded;
	}

	//----------------------------------------------------------------
	public bool CheckOpenFloor(int floor)
	{		
		// Floors 0 through m_nTotalFloor pass; with m_nTotalFloor at 5, floor 6 is rejected.
		if (floor > m_nTotalFloor) {
			return false;
		}

		return true;
	}
	
	//----------------------------------------------------------------
	public bool IsEnterInfinite(int floor)
	{
		// Checks run in this order and stop at the first failure, so only one alert appears:
		// tickets, opened floor, level limit, one free item slot, one free pet slot.
		if (m_nTicketCount <= 0) {
			BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
			popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_NOT_ENTER"));
			popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_139_DESC"));
			return false;
		}

		if (!CheckOpenFloor(floor)) {
			BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
			popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_NOT_ENTER"));
			popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_FAIL_FLOOR"));
			return false;
		}
		
		// Same table lookup as GetLimitLevel; entry fails when the floor's level limit is above
		// the player's level.
		int level = DataUtil.GetInfo((int)SEnum.Data.DT_INFINITE, 0, floor, (int)SEnum.DTInfinite.LIMIT_LEVEL);
		if (level > GameGlobal.m_pSlotInfo.prLevel.GetValue()) {
			BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
			popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_NOT_ENTER"));
			popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_FAIL_LEVEL"));
			return false;
		}

		Inventory inventory = Inventory.Instance;
		
		if (!inventory.CheckEmptyInven(1)) {
			BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
			popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_NOT_ENTER"));
			popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_FAIL_ITEM_INVEN"));
			return false;
		}
		
		if (!inventory.CheckEmptyPet(1)) {
			BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
			popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_NOT_ENTER"));
			popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_FAIL_PET_INVEN"));
			return false;
		}
						
		return true;
	}
	
	//----------------------------------------------------------------
	public int GetLimitLevel(int floor)
	{
		return DataUtil.GetInfo((int)SEnum.Data.DT_INFINITE, 0, floor, (int)SEnum.DTInfinite.LIMIT_LEVEL);
	}
	
	//----------------------------------------------------------------
	public int GetNormalReward(int floor)
	{
		return DataUtil.GetInfo((int)SEnum.Data.DT_INFINITE, 0, floor, (int)SEnum.DTInfinite.BASICITEM);
	}

	//----------------------------------------------------------------
	public int GetNormalRewardCount(int floor)
	{
		return DataUtil.GetInfo((int)SEnum.Data.DT_INFINITE, 0, floor, (int)SEnum.DTInfinite.BASICITEMNUM);
	}

	//----------------------------------------------------------------
	public int GetFirstReward(int floor)
	{
		return DataUtil.GetInfo((int)SEnum.Data.DT_INFINITE, 0, floor, (int)SEnum.DTInfinite.FIRSTITEM);
	}

	//-------------------------------------------------------------------
	public int ConvertScore(int floor, int time)
	{
		// Holds for clear times from 0 to LIMIT_SCORE_TIME; in that range GetFloorFromScore and
		// GetTimeFromScore recover both parts.
		return floor * LIMIT_SCORE_FLOOR + (LIMIT_SCORE_TIME - time);
	}
	
	//-------------------------------------------------------------------
	public int GetFloorFromScore(int score)
	{
		// Integer division drops the time part; 33,475,000 gives floor 3.
		return score / LIMIT_SCORE_FLOOR;
	}

	//-------------------------------------------------------------------
	public int GetTimeFromScore(int score)
	{
		// 33,475,000 % 10,000,000 is 3,475,000, and 3,600,000 minus that gives back 125,000 ms.
		return LIMIT_SCORE_TIME - (score % LIMIT_SCORE_FLOOR);
	}
	
	//----------------------------------------------------------------
	private void _InitTime()
	{
		// Reset also stops the watch, and Start then counts from zero for the new floor.
		_pStopWatch.Reset();
		_pStopWatch.Start();
	}

	//----------------------------------------------------------------
	private void _EndTime()
	{
		_pStopWatch.Stop();
		// Elapsed milliseconds are cast to int before they are stored.
		prCurrentClearTime.SetValue((int)_pStopWatch.ElapsedMilliseconds);
	}
	#endregion
}
