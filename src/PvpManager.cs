/*
 * Keeps the player's PvP data in one lazily created instance and drives the PvP flow by sending
 * protocols through GameNetwork. Each request method builds a protocol from ProtocolFactory and
 * attaches a listener. That listener opens a menu or refreshes the view once the reply arrives.
 * The rank list, result list and score are filled by ChangeRankInfo, PutResultItems and
 * ChangeScore. Static PvpState flags track progress: State is 2 while a result is pending, and
 * Entrance stays false until an entrance reply succeeds.
 */
using System.Collections.Generic;


public class PvpManager
{
	public const int	MAX_PLAY_REWARD_COUNT					=	10;

	#region getter / setter

	public long PvpUserID { get; set; }
	public bool m_bLoadedRank { get; set; }
	public int PlusScore { get; set; }

	private static PvpManager _instance;

	public static PvpManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new PvpManager();
			}
			return _instance;
		}
	}

	#endregion

	/// <summary>
	/// 종합 pvp 정보.
	/// </summary>
	public CMyPvpInfo					m_pMyPvpInfo=new CMyPvpInfo();

	/// <summary>
	/// 결과목록입니다.
	/// </summary>
	public List<CResultsItem>		    m_pResults=new List<CResultsItem>();

	/// <summary>
	/// 순위목록입니다.
	/// </summary>
	public List<CUserInfo>			    m_pRanks = new List<CUserInfo>();

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize()
	{
	}

	/// <summary>
	/// PVP 결과.
	/// </summary>
	/// <param name="nWin">N win.</param>
	public void Pvp_Result(int nWin)
	{
		// PvP 상태 변경.
		PvpState.State = 2;

		// After the reply, the listener reads the win flag and reward fields back from this
		// protocol object. It passes PlusScore as slot 4, so the result menu shows whatever
		// PlusScore holds at that moment.
		PvpResultProtocol pProtocol = (PvpResultProtocol)ProtocolFactory.Create(127);
		pProtocol.PvpWin = nWin;

		pProtocol.SetListener(() =>
		{
			ChangeMenuInfo pChangeMenu = new ChangeMenuInfo(1, "prefabs/menu/pvp/pvp_result_menu");
			pChangeMenu.PutData(0, pProtocol.PvpWin);
			pChangeMenu.PutData(1, pProtocol.RewardType);
			pChangeMenu.PutData(2, pProtocol.RewardID);
			pChangeMenu.PutData(3, pProtocol.RewardCount);
			pChangeMenu.PutData(4, PlusScore);

			Singleton<SceneController>.Instance.AppendMenu(pChangeMenu);

			// State returns to 0 only in this listener, so it stays 2 if no reply comes.
			PvpState.State = 0;
		});

		Singleton<GameNetwork>.Instance.SendProtocol(pProtocol);
	}

	/// <summary>
	/// Pvp 정보 조회 프로토콜 (pvp메인으로 들어가기)
	/// </summary>
	public void LoadInfo()
	{
		PvpInfoProtocol pProtocol	=	(PvpInfoProtocol)ProtocolFactory.Create(125);

		pProtocol.SetListener(() =>
		{
			// The PvP menu opens only when the reply's Result is 0; otherwise nothing is shown.
			if (pProtocol.Result == 0)
			{
				Singleton<SceneController>.Instance.AppendMenu(
					new ChangeMenuInfo(1, "prefabs/menu/pvp/pvp_menu"));
			}
		});

		Singleton<GameNetwork>.Instance.SendProtocol(pProtocol);
	}


	/// <summary>
	/// PVP 랭킹 정보 조회 프로토콜 (랭크정보 확인)
	/// </summary>
	public void LoadRank()
	{
		// The list is emptied before the request, so the view shows no stale ranks while waiting.
		// m_bLoadedRank becomes true on any reply, whatever its content.
		m_pRanks.Clear();

		PvpRankListProtocol pProtocol	=	(PvpRankListProtocol)ProtocolFactory.Create(141);

		pProtocol.SetListener(() =>
		{
			// PvP순위를 읽기 시도했다.
			m_bLoadedRank = true;

			// 뷰갱신.
			Singleton<SceneController>.Instance.RefreshView();
		});

		Singleton<GameNetwork>.Instance.SendProtocol(pProtocol);
	}


	/// <summary>
	/// Pvp에 입장(입장 체크 하는 함수)
	/// </summary>
	public void EnterPvp()
	{
		// Entrance is reset up front and set back to true only by a successful _EnterPvp reply.
		PvpState.Entrance = false;
		//인벤 (가방) 공간 체크
		bool bInvenCheck = Inventory.Instance.CheckEmptyInven(1);


		
		if (!bInvenCheck)
		{
			BasePopup pPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");

			pPopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_NOT_ENTER", true));
			pPopup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_FAIL_ITEM_INVEN", true));
		}
		else
		{
			// With no free entries left, entering costs seeds. The confirm popup shows the cost,
			// and type 2 is sent only if the popup reports result 0 and CheckUseSeed passes;
			// otherwise type 1 is sent directly.
			if (m_pMyPvpInfo.nPossible <= 0)
			{
				ConfirmPopup pPopup = (ConfirmPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");

				int nBattleCost = CostHelper.GetCost(1);

				pPopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_114_TITLE", true));
				pPopup.SetDescription(Common.FormatConfirmSeedDesc(nBattleCost));

				pPopup.AddListener((result) =>
				{
					if (result == 0 && Inventory.Instance.CheckUseSeed(nBattleCost) == true)
					{
						_EnterPvp(2);
					}
				});
			}
			else
			{
				_EnterPvp(1);
			}
		}
	}

	/// <summary>
	/// Pvp에 입장(pvp입장 프로토콜보내기)
	/// </summary>
	/// <param name="type">Type.</param>
	private void _EnterPvp(int type)
	{
		PvpEntranceProtocol pProtocol = (PvpEntranceProtocol)ProtocolFactory.Create(126);
		pProtocol.Type = type;

		pProtocol.SetListener(() =>
		{
			if (pProtocol.Result == 0)
			{
				// 입장 체크를 끝내자.
				PvpState.Entrance = true;

				PvpState.Type = 0;

				Singleton<SceneController>.Instance.AppendMenu(
					new ChangeMenuInfo(2, "prefabs/menu/loading/loading_menu", 7));
			}
		});

		Singleton<GameNetwork>.Instance.SendProtocol(pProtocol);
	}

	/// <summary>
	/// 순위정보를 갱신합니다.
	/// </summary>
	public void ChangeRankInfo(List<CUserInfo> users )
	{
		// Clearing first means a null or empty input leaves the rank list empty instead of keeping
		// the old ranks.
		m_pRanks.Clear();
		
		// 유효성 체크.
		if (users == null || users.Count == 0)
			return;

		// 순위목록에 등록.
		m_pRanks.AddRange(users);
	}


	/// <summary>
	/// 결과 정보를 갱신합니다.
	/// </summary>
	public void PutResultItems(List<CUserInfo> users)
	{
		m_pResults.Clear();
		
		// 유효성 체크.
		if (users == null || users.Count == 0)
			return;

		for (int i = 0; i < users.Count; i++)
		{
			var user = new CResultsItem();
			user.nDBID = users[i].DBID;
			user.pName = users[i].Name;
			user.nClass = users[i].Class;
			user.nLevel = users[i].Level;
			// Value1 carries the score and Value2 the win flag, and only a Value2 of 1 counts as a
			// win.
			user.nScore = users[i].Value1;
			user.nRankGrade = users[i].PvpGrade;
			user.IsWin = (users[i].Value2 == 1);

			// 결과 목록.
			m_pResults.Add(user);
		}
	}

	/// <summary>
	/// 점수 정보를 갱신합니다.
	/// </summary>
	public void ChangeScore(int totalscore, int plusscore)
	{
		m_pMyPvpInfo.nScore = totalscore;
		PlusScore = plusscore;
	}

}
