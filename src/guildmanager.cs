/*
 * Holds the client's copy of guild state: the player's own guild in m_pMyGuild, member and
 * applicant lists, two rank lists and a history list, all on one lazily created instance whose
 * constructor allocates and empties them. Load methods mark a list as requested, send a protocol
 * and mark it loaded in the reply listener. Input methods replace a list's contents in place.
 * Master-only actions send a GuildModProtocol with a Mod code and apply their local change only
 * when the reply's Result is 0. History entries become colored localized text, and guild
 * experience and medal rewards are computed from data lookups.
 */
using UnityEngine;
using System.Collections.Generic;
using Lean;

public class GuildManager {
	private static GuildManager _instance = null;

	public static GuildManager Instance
	{
		get
		{
			if (_instance == null) {
				_instance = new GuildManager();	
			}
			return _instance;
		}
	}

	private GuildManager(){
		Initialize();
		InitGuildHistory ();
	}


	/// <summary>
	/// Allocates the arrays only on the first call. Later calls keep the same arrays and lists and
	/// only empty them through InitUser and InitRank.
	/// </summary>
	public void Initialize() {
		if (_Users == null) {
			_Users = new List<CUserInfo>[MAX_LIST_COUNT];
			_LoadedList = new int[MAX_LIST_COUNT];
		}
		if (_Ranks == null) {
			_Ranks = new List<CGuildInfo>[MAX_RANKLIST_COUNT];
			_LoadedRank = new int[MAX_RANKLIST_COUNT];
		}
		
		InitUser();
		InitRank ();
	}

	public int m_nEntranceType { get; set; }
	public long m_nVisitGuildDBID { get; set; }

	public const int GUILDLOAD_TYPE_GUILD_ENTRANCE = 0;
	public const int GUILDLOAD_TYPE_CREATE = 1;
	public const int GUILDLOAD_TYPE_EXPLORE = 2;
	public const int GUILDLOAD_TYPE_ANCIENT = 3;
	public const int GUILDLOAD_TYPE_ACCOUNTDELETE = 4;

	public const int GUILD_ENTER_TYPE_NONE = 0;
	public const int GUILD_ENTER_TYPE_ENTER = 1;
	public const int GUILD_ENTER_TYPE_VISIT_TOWN = 2;
	public const int GUILD_ENTER_TYPE_VISIT_GUILD = 3;

	public const int GUILDJOIN_TYPE_WAIT = 0;
	public const int GUILDJOIN_TYPE_FRIEND = 1;
	public const int GUILDJOIN_TYPE_RECOMMEND = 2;
	public const int GUILDJOIN_TYPE_SEARCH = 3;
	public const int GUILDJOIN_TYPE_MYGUILD = 4;
	public const int GUILDJOIN_TYPE_ANCIENT = 5;
	public const int GUILDJOIN_TYPE_CROWN	= 6;


	public const int GUILDMANAGE_TYPE_MEMBER = 0;
	public const int GUILDMANAGE_TYPE_ACCEPT = 1;
	
	public const int GUILDMANAGE_SETTING_NONE	= -1;
	public const int GUILDMANAGE_SETTING_GREETING = 0;
	public const int GUILDMANAGE_SETTING_DELEGATE = 1;
	public const int GUILDMANAGE_SETTING_ACCEPT = 2;
	public const int GUILDMANAGE_SETTING_DROPOUT = 3;
	public const int GUILDMANAGE_SETTING_KICKOUT = 4;
	public const int GUILDMANAGE_SETTING_REJECT = 5;
	
	public const int LIST_TYPE_MEMBER = 0;
	public const int LIST_TYPE_ACCEPT = 1;
	public const int MAX_LIST_COUNT = 2;
	
	public const int LIST_RANK_LEVEL	= 0;
	public const int LIST_RANK_BATTLE	= 1;
	
	public const int MAX_RANKLIST_COUNT	= 2;
	
	private List<CGuildInfo>[]	_Ranks;
	private List<CUserInfo>[]	_Users;
	private List<CGuildHistory>	_GuildHistory;

	/// <summary>
	/// Returns the stored list itself, so later InputInfo, BanMember or InitUser changes are
	/// visible through the returned reference. The type must be 0 or 1, or indexing throws.
	/// </summary>
	public List<CUserInfo> GetListItem(int type) {
		return _Users[type];
	}

	public int LoadedList(int state) {
		return _LoadedList[state];
	}
	
	/// <summary>
	/// Per-type load state: LoadList sets 1 when it sends the request and 2 when its reply listener
	/// runs. InitUser passes this array to Util.Memset with 0.
	/// </summary>
	private int[] _LoadedList;
	/// <summary>
	/// The reply listener only updates the state and refreshes the view; it does not touch _Users.
	/// </summary>
	public void LoadList(int type)
	{
		_LoadedList[type] = 1;
		
		GuildMemberListProtocol protocol = (GuildMemberListProtocol)ProtocolFactory.Create(156);
		protocol.Type = type;
		protocol.SetListener(delegate() {
			_LoadedList[type] = 2;
			
			Singleton<SceneController>.Instance.RefreshView();
		});
		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}
	
	/// <summary>
	/// Clears first, so a null or empty argument leaves the list empty instead of keeping stale
	/// entries.
	/// </summary>
	public void InputInfo(int type, List<CUserInfo> users) {
		
		_Users[type].Clear();
		
		if(users == null || users.Count == 0) {
			return;
		}
		
		_Users[type].AddRange(users);	
	}
	
	/// <summary>
	/// Empties each existing list in place instead of replacing it, so references from GetListItem
	/// stay attached. A new list is created only for a null slot.
	/// </summary>
	public void InitUser(){
		Util.Memset(_LoadedList, 0);
		for(int i = 0;i < _Users.Length;i++){
			if(_Users[i] == null) {
				_Users[i] = new List<CUserInfo>();
			}
			else {
				_Users[i].Clear();
			}
		}
	}
	public void InitRank(){
		Util.Memset(_LoadedRank, 0);
		for(int i = 0;i < _Ranks.Length;i++){
			if(_Ranks[i] == null) {
				_Ranks[i] = new List<CGuildInfo>();
			}
			else {
				_Ranks[i].Clear();
			}
		}
	}
	/// <summary>
	/// Empties the existing list in place, so a reference from GetGuildHistory stays attached; it
	/// is created only when null.
	/// </summary>
	public void InitGuildHistory(){
		if(_GuildHistory == null) {
			_GuildHistory = new List<CGuildHistory>();
		}
		else {
			_GuildHistory.Clear();
		}
	}

	/// <summary>
	/// Empties the chosen rank list and marks it 1 before sending. LIST_RANK_LEVEL sends the level
	/// rank request, and any other type sends the battle rank request. Either reply marks the type
	/// 2 and refreshes the view.
	/// </summary>
	public void LoadRank(int type)
	{
		_LoadedRank[type] = 1;
		_Ranks[type].Clear ();
		
		if(type == LIST_RANK_LEVEL)
		{
			GuildRankListProtocol protocol = (GuildRankListProtocol)ProtocolFactory.Create(159);
			
			protocol.SetListener(delegate() {
				_LoadedRank[type] = 2;
				
				Singleton<SceneController>.Instance.RefreshView();
			});
			Singleton<GameNetwork>.Instance.SendProtocol(protocol);
		}
		else
		{
			GuildBattleRankListProtocol protocol = (GuildBattleRankListProtocol)ProtocolFactory.Create(188);
			
			protocol.SetListener(delegate() {
				_LoadedRank[type] = 2;
				
				Singleton<SceneController>.Instance.RefreshView();
			});
			Singleton<GameNetwork>.Instance.SendProtocol(protocol);
		}
	}
	
	/// <summary>
	/// As with InputInfo, clearing comes first, so null or empty input leaves the rank list empty.
	/// </summary>
	public void InputRankInfo(int type, List<CGuildInfo> guilds) {
		
		_Ranks[type].Clear();
		
		if(guilds == null || guilds.Count == 0) {
			return;
		}
		
		_Ranks[type].AddRange(guilds);	
	}
	
	public List<CGuildInfo> GetRanks(int type) {
		return _Ranks[type];
	}	

	public int LoadedRank(int type) {
		return _LoadedRank[type];
	}


	private int[] _LoadedRank;
	/// <summary>
	/// GuildSkillManager reads the guild id, attendance, skills, level, medals and IsMaster from
	/// this object. It starts as CGuildInfo(0), and LeaveGuild resets it with Initialize(0).
	/// </summary>
	public CGuildInfo m_pMyGuild = new CGuildInfo(0);

	public List<CGuildHistory> GetGuildHistory() {
		return _GuildHistory;
	}
	
	public void InputGuildHistory(List<CGuildHistory> GuildHistory) {
		
		// Clears before the null check, so a null or empty argument empties the history.
		_GuildHistory.Clear();
		
		if(GuildHistory == null || GuildHistory.Count == 0) {
			return;
		}
		
		_GuildHistory.AddRange(GuildHistory);	
	}
	
	public const int MAX_GUILD_HISTORY_COUNT = 50;
	
	public const int HISTORY_MEDAL_CHARGE 		= 0;	// 코인 충전
	public const int HISTORY_MEDAL_ATTEND 		= 1;	// 출석
	public const int HISTORY_MEDAL_BATTLE 		= 2;	// 몬스터 처치
	public const int HISTORY_MEDAL_STORE 		= 3;	// 상점 구매
	public const int HISTORY_MEDAL_THEME 		= 4;	// 테마 구매
	public const int HISTORY_MEDAL_FURNITURE 	= 5;	// 가구 구매
	public const int HISTORY_MEDAL_SKILL 		= 6;	// 스킬 구매
	public const int HISTORY_MEDAL_BATTLE_RANK	= 7;	// 계급전 승리
	public const int HISTORY_MEDAL_PVP		 	= 8;	// A등급 이상 pvp 승리
	public const int HISTORY_MEDAL_PETBATTLE 	= 9;	// 펫배틀 승리
	public const int HISTORY_MEDAL_BOSS 		= 10;	// 보스 처치
	public const int HISTORY_MEDAL_INFINITE 	= 11;	// 무한던전 클리어
	public const int HISTORY_MEDAL_FLAG	 		= 12;	// 길드 깃발 변경
	
	/// <summary>
	/// Each experience code equals the matching medal code plus 100; for example 102 pairs with 2.
	/// </summary>
	public const int HISTORY_EXP_CHARGE 		= 100; 	// 코인 충전
	public const int HISTORY_EXP_ATTEND 		= 101; 	// 출석
	public const int HISTORY_EXP_BATTLE 		= 102; 	// 몬스터 처치
	public const int HISTORY_EXP_STORE 			= 103; 	// 상점 구매
	public const int HISTORY_EXP_THEME 			= 104; 	// 테마 구매
	public const int HISTORY_EXP_FURNITURE 		= 105; 	// 가구 구매
	public const int HISTORY_EXP_SKILL 			= 106; 	// 스킬 구매
	public const int HISTORY_EXP_BATTLE_RANK	= 107; 	// 계급전 승리
	public const int HISTORY_EXP_PVP 			= 108; 	// A등급 이상 pvp 승리
	public const int HISTORY_EXP_PETBATTLE 		= 109; 	// 펫배틀 승리
	public const int HISTORY_EXP_BOSS 			= 110; 	// 보스 처치
	public const int HISTORY_EXP_INFINITE 		= 111; 	// 무한던전 클리어
	public const int HISTORY_EXP_FLAG			= 112; 	// 길드 깃발 변경
	

	/// <summary>
	/// Wraps charname in an orange color tag and value in a green tag with a leading plus, so 30
	/// becomes +30. Kinds without a case, such as HISTORY_MEDAL_BATTLE, HISTORY_MEDAL_BOSS or
	/// HISTORY_EXP_STORE, return an empty string, and several medal texts take no name argument.
	/// </summary>
	public string GuildChatMessage(int kind,  string charname,int value)
	{
		string name = string.Format("<color={0}>{1}</color>", DefineColor.HEXCOLOR_ORANGE, charname);
		string plusValue = string.Format("<color={0}>+{1}</color>", DefineColor.HEXCOLOR_GREEN, value);
		string str = string.Empty;
		
		switch(kind)
		{
			case HISTORY_MEDAL_CHARGE : 	//1. 코인 충전
				str = string.Format(LeanLocalization.GetText("FM_MEDAL_HISTORY_CHARGE"), name);	
				break;
			case HISTORY_MEDAL_ATTEND : 	//2. 출석(QUEST)
				str = string.Format(LeanLocalization.GetText("FM_MEDAL_HISTORY_ATTEND"), name);	
				break;
			case HISTORY_MEDAL_STORE : 	//3.상점 구매
				str = string.Format(LeanLocalization.GetText("FM_MEDAL_HISTORY_STORE"), name);	
				break;
			case HISTORY_MEDAL_THEME : 	//4.테마 구매
				str = LeanLocalization.GetText("FM_MEDAL_HISTORY_THEME");
				break;
			case HISTORY_MEDAL_FURNITURE : //5.가구 구매
				str = LeanLocalization.GetText("FM_MEDAL_HISTORY_FURNITURE");
				break;
			case HISTORY_MEDAL_SKILL : 	//6.스킬 구매
				str = LeanLocalization.GetText("FM_MEDAL_HISTORY_SKILL");
				break;
			case HISTORY_MEDAL_BATTLE_RANK : //7.계급전 승리
				str = LeanLocalization.GetText("FM_MEDAL_HISTORY_BATTLE_RANK");
				break;
			case HISTORY_MEDAL_PVP : //8. pvp 승리
				str = string.Format(LeanLocalization.GetText("FM_MEDAL_HISTORY"), name);	
				break;
			case HISTORY_MEDAL_PETBATTLE:	//9.펫배틀 승리
				str = string.Format(LeanLocalization.GetText("FM_MEDAL_HISTORY"), name);	
				break;
			case HISTORY_MEDAL_FLAG : //12.깃발 변경
				str = LeanLocalization.GetText("FM_MEDAL_HISTORY_FLAG");
				break;
				
			case HISTORY_EXP_CHARGE : //100 코인 충전
				str = string.Format(LeanLocalization.GetText("FM_EXP_HISTORY"), name, plusValue);	
				break;
			case HISTORY_EXP_ATTEND : //101출석(QUEST)
				str = string.Format(LeanLocalization.GetText("FM_EXP_HISTORY"), name, plusValue);	
				break;
			case HISTORY_EXP_BATTLE : //102, 몬스터 처치		
				str = string.Format(LeanLocalization.GetText("FM_EXP_HISTORY"), name, plusValue);
				break;
			case HISTORY_EXP_FURNITURE : //105, 가구 구매
				str = string.Format(LeanLocalization.GetText("FM_EXP_HISTORY_FURNITURE"), plusValue);	
				break;
			case HISTORY_EXP_PVP : //108
				str = string.Format(LeanLocalization.GetText("FM_EXP_HISTORY"), name, plusValue);	
				break;
			case HISTORY_EXP_PETBATTLE : //109
				str = string.Format(LeanLocalization.GetText("FM_EXP_HISTORY"), name, plusValue);	
				break;
			case HISTORY_EXP_BOSS : //110 보스처치
				str = string.Format(LeanLocalization.GetText("FM_EXP_HISTORY"), name, plusValue);	
				break;
			case HISTORY_EXP_INFINITE : //111 무한던전 클리어
				str = string.Format(LeanLocalization.GetText("FM_EXP_HISTORY"), name, plusValue);	
				break;
			
			default : 
				break;
		}
		
		return str;
	}
	
	/// <summary>
	/// Builds text for a stored history entry. A count of zero or more is green with a plus; a
	/// negative count is red and keeps its own minus sign, so -5 shows as -5.
	/// </summary>
	public string GetHistoryDesc(CGuildHistory history)
	{
		string memberName = string.Format("<color={0}>{1}</color>", DefineColor.HEXCOLOR_ORANGE, history.pName);
		
		string plusValue = string.Empty;
		string str = string.Empty;
		
		if(history.nCount >= 0)
		{
			plusValue = string.Format("<color={0}>+{1}</color>", DefineColor.HEXCOLOR_GREEN, history.nCount);
		}
		else
		{
			plusValue = string.Format("<color={0}>{1}</color>", DefineColor.HEXCOLOR_RED, history.nCount);
		}
			
		// Medal cases that assign str go on to the suffix below. The PVP and pet battle medal
		// cases and every experience case return directly without it.
		switch(history.nType)
		{
			case HISTORY_MEDAL_CHARGE : 	//1. 코인 충전
				str = string.Format(LeanLocalization.GetText("FM_MEDAL_HISTORY_CHARGE"), memberName);	
				break;
			case HISTORY_MEDAL_ATTEND : 	//2. 출석
				str = string.Format(LeanLocalization.GetText("FM_MEDAL_HISTORY_ATTEND"), memberName);	
				break;
			case HISTORY_MEDAL_STORE : 	//3. 상점 구매
				str = string.Format(LeanLocalization.GetText("FM_MEDAL_HISTORY_STORE"), memberName);	
				break;
			case HISTORY_MEDAL_THEME : 	//4. 테마 구매
				str = LeanLocalization.GetText("FM_MEDAL_HISTORY_THEME");
				break;
			case HISTORY_MEDAL_FURNITURE : //5. 가구 구매
				str = LeanLocalization.GetText("FM_MEDAL_HISTORY_FURNITURE");
				break;
			case HISTORY_MEDAL_SKILL : 	//6. 스킬 구매
				str = LeanLocalization.GetText("FM_MEDAL_HISTORY_SKILL");
				break;
			case HISTORY_MEDAL_BATTLE_RANK : //7. 계급전 승리
				str = LeanLocalization.GetText("FM_MEDAL_HISTORY_BATTLE_RANK");
				break;
			case HISTORY_MEDAL_FLAG : //12. 깃발 변경
				str = LeanLocalization.GetText("FM_MEDAL_HISTORY_FLAG");
				break;
			case HISTORY_MEDAL_PVP : //8. pvp 승리
				return string.Format(LeanLocalization.GetText("FM_MEDAL_HISTORY"), memberName);	
			case HISTORY_MEDAL_PETBATTLE:	//9.펫배틀 승리
				return string.Format(LeanLocalization.GetText("FM_MEDAL_HISTORY"), memberName);	
				
			case HISTORY_EXP_CHARGE : //100 코인 충전
				return string.Format(LeanLocalization.GetText("FM_EXP_HISTORY"), memberName, plusValue);	
			case HISTORY_EXP_ATTEND : //101, 출석
				return string.Format(LeanLocalization.GetText("FM_EXP_HISTORY"), memberName, plusValue);	
			case HISTORY_EXP_BATTLE : //102, 몬스터 처치		
				return string.Format(LeanLocalization.GetText("FM_EXP_HISTORY"), memberName, plusValue);
			case HISTORY_EXP_FURNITURE : //105, 가구 구매
				return string.Format(LeanLocalization.GetText("FM_EXP_HISTORY_FURNITURE"), plusValue);	
			case HISTORY_EXP_BATTLE_RANK : //107 계급전 승리
				return string.Format(LeanLocalization.GetText("FM_EXP_HISTORY_BATTLE_RANK"), plusValue);
			case HISTORY_EXP_PVP : //108
				return string.Format(LeanLocalization.GetText("FM_EXP_HISTORY"), memberName, plusValue);	
			case HISTORY_EXP_PETBATTLE : //109
				return string.Format(LeanLocalization.GetText("FM_EXP_HISTORY"), memberName, plusValue);	
			case HISTORY_EXP_BOSS : //110 보스처치
				return string.Format(LeanLocalization.GetText("FM_EXP_HISTORY"), memberName, plusValue);	
			case HISTORY_EXP_INFINITE : //111 무한던전 클리어
				return string.Format(LeanLocalization.GetText("FM_EXP_HISTORY"), memberName, plusValue);	

			default : 
				break;
		}
		
		// Unknown types leave str empty and skip the suffix, so they return an empty string.
		// Otherwise a count of 20 appends (+20 Medal), with the number in green.
		if(!string.IsNullOrEmpty(str))
		{
			str = string.Format("{0}({1} Medal)", str, plusValue);
		}
		
		return str;
	}
	
	/// <summary>
	/// Stores a new absolute medal total and returns new minus old: going from 100 to 130 returns
	/// 30, and from 130 to 100 returns -30. A negative argument is ignored and returns 0.
	/// RefreshMoney runs only when the total actually changed.
	/// </summary>
	public int SetApplyGuildMedal(int medal)
	{
		if(medal < 0) {
			return 0;
		}
		
		int change = m_pMyGuild.nMedal - medal;
		m_pMyGuild.nMedal = medal;
		if(change != 0) {
			SystemManager.Instance.RefreshMoney();
		}
		
		return -change;
	}
	
	/// <summary>
	/// Sends nothing when the player is not master, when notice is null, or when it equals the
	/// current notice. pNotice is updated only after a Result of 0.
	/// </summary>
	public void ChangeNotice(string notice)
	{
		if(m_pMyGuild.IsMaster == false) {
			return ;
		}
		
		if(notice == null) {
			return ;
		}
		
		if(notice.Equals(m_pMyGuild.pNotice)) {
			return ;
		}
		
		GuildModProtocol protocol = (GuildModProtocol)ProtocolFactory.Create(158);
		protocol.Mod = 1;
		protocol.Notice = notice;
		protocol.SetListener(delegate() {
			if(protocol.Result == 0) {
				m_pMyGuild.pNotice = notice;
				Singleton<SceneController>.Instance.RefreshView();
			}
		});
		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
		
	}
	
	/// <summary>
	/// Master only; nJoinType changes locally only after a Result of 0.
	/// </summary>
	public void ChangeJoinType(int joinType)
	{
		if(m_pMyGuild.IsMaster == false) {
			return ;
		}
		GuildModProtocol protocol = (GuildModProtocol)ProtocolFactory.Create(158);
		protocol.Mod = 2;
		protocol.Value = joinType;
		protocol.SetListener(delegate() {
			if(protocol.Result == 0) {
				m_pMyGuild.nJoinType = joinType;
				Singleton<SceneController>.Instance.RefreshView();
			}
		});
		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}

	/// <summary>
	/// Uses its own flag protocol rather than GuildModProtocol. On a Result of 0 it only refreshes
	/// the view.
	/// </summary>
	public void ChangeFlag(int flag)
	{
		if(m_pMyGuild.IsMaster == false) {
			return ;
		}
		GuildFlgModProtocol protocol = (GuildFlgModProtocol)ProtocolFactory.Create(157);
		protocol.Flag = flag;
		protocol.SetListener(delegate() {
			if(protocol.Result == 0) {
				Singleton<SceneController>.Instance.RefreshView();
			}
		});
		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}

	/// <summary>
	/// On success it removes the applicant from the accept list. InitUser then empties both user
	/// lists, so they show no entries until they are loaded again.
	/// </summary>
	public void AcceptWaiting(long dbid)
	{
		if(m_pMyGuild.IsMaster == false) {
			return ;
		}
		GuildModProtocol protocol = (GuildModProtocol)ProtocolFactory.Create(158);
		protocol.Mod = 4;
		protocol.TargetID = dbid;
		protocol.SetListener(delegate() {
			if(protocol.Result == 0) {
				_RemoveAcceptMember(dbid);
				InitUser();
				Singleton<SceneController>.Instance.RefreshView();
			}
		});
		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}
	
	/// <summary>
	/// Works like AcceptWaiting with Mod 5, but only the applicant entry is removed; the member
	/// list is left as it is.
	/// </summary>
	public void DeleteWaiting(long dbid)
	{
		if(m_pMyGuild.IsMaster == false) {
			return ;
		}
		
		GuildModProtocol protocol = (GuildModProtocol)ProtocolFactory.Create(158);
		protocol.Mod = 5;
		protocol.TargetID = dbid;
		protocol.SetListener(delegate() {
			if(protocol.Result == 0) {
				_RemoveAcceptMember(dbid);
				Singleton<SceneController>.Instance.RefreshView();
			}
		});
		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}
	
	public void BanMember(long dbid)
	{
		if(m_pMyGuild.IsMaster == false) {
			return ;
		}
		
		GuildModProtocol protocol = (GuildModProtocol)ProtocolFactory.Create(158);
		protocol.Mod = 6;
		protocol.TargetID = dbid;
		protocol.SetListener(delegate() {
			if(protocol.Result == 0) {
				// The count cached in i never goes stale, because the loop stops right after
				// RemoveAt. Only the first entry with this DBID is removed.
				for(int i=_Users[LIST_TYPE_MEMBER].Count,j=0; j<i; j++) {
					if(_Users[LIST_TYPE_MEMBER][j].DBID == dbid) {
						_Users[LIST_TYPE_MEMBER].RemoveAt(j);
						break;
					}
				}
				Singleton<SceneController>.Instance.RefreshView();
			}
		});
		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}
	
	/// <summary>
	/// On success the player loses IsMaster locally, and pMaster and nMasterID are copied from the
	/// target's member-list entry. If the target is not in the loaded member list, those two fields
	/// keep their old values. The view is closed rather than refreshed.
	/// </summary>
	public void ChangeMaster(long dbid)
	{
		if(m_pMyGuild.IsMaster == false) {
			return ;
		}
		
		
		GuildModProtocol protocol = (GuildModProtocol)ProtocolFactory.Create(158);
		protocol.Mod = 7;
		protocol.TargetID = dbid;
		protocol.SetListener(delegate() {
			if(protocol.Result == 0) {
				m_pMyGuild.IsMaster = false;
				for(int i=_Users[LIST_TYPE_MEMBER].Count,j=0; j<i; j++) {
					if(_Users[LIST_TYPE_MEMBER][j].DBID == dbid) {
						m_pMyGuild.pMaster = _Users[LIST_TYPE_MEMBER][j].Name;
						m_pMyGuild.nMasterID = _Users[LIST_TYPE_MEMBER][j].DBID;
						break;
					}
				}
				Singleton<SceneController>.Instance.CloseView();
			}
		});
		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}
	
	/// <summary>
	/// Removes only the first applicant with this DBID; if none matches, the list is unchanged.
	/// </summary>
	private void _RemoveAcceptMember(long dbid) {
		for(int i=_Users[LIST_TYPE_ACCEPT].Count,j=0; j<i; j++) {
			if(_Users[LIST_TYPE_ACCEPT][j].DBID == dbid) {
				_Users[LIST_TYPE_ACCEPT].RemoveAt(j);
				break;
			}
		}
	}
	
	public void LeaveGuild()
	{
		// A master may leave only when nMember is at most 1; players who are not master may always
		// send the request.
		if(m_pMyGuild.IsMaster == true && m_pMyGuild.nMember > 1) {
			return ;
		}
		
		
		GuildModProtocol protocol = (GuildModProtocol)ProtocolFactory.Create(158);
		protocol.Mod = 8;
		// Closes the view before m_pMyGuild is reset, then moves the player to the slot's saved
		// town.
		protocol.SetListener(delegate() {
			if(protocol.Result == 0) {
				Singleton<SceneController>.Instance.CloseView();
				m_pMyGuild.Initialize(0);
				MapMoveManager.Instance.SetMapMove(GameGlobal.m_pSlotInfo.nSaveTown);
			}
		});
		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}
	
	/// <summary>
	/// First asks for guild info with Type 0. A Result of 0 opens the NPC talk menu. Any other
	/// result starts the create flow: an input popup, a name length check, a cost confirmation, and
	/// then the create request.
	/// </summary>
	public void CheckCreateGuild()
	{
		GuildInfoProtocol protocol = (GuildInfoProtocol)ProtocolFactory.Create(153);
		protocol.Type = 0;
		protocol.SetListener(delegate() {
			if(protocol.Result == 0) {
				Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/npc/npc_talk_menu"));
			}
			else {
				InputPopup popup = (InputPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/input_popup");
				popup.SetTitle(LeanLocalization.GetText("DT_POPUP_18_TITLE"));
				popup.SetDescription(LeanLocalization.GetText("DT_POPUP_18_DESC"));
				popup.AddListener(delegate(int result) {
					if(result == 0) {
						// Spaces are stripped before the length check, so "ab cd" counts as 4
						// characters. Names shorter than 2 or longer than 6 characters show an
						// alert and stop the flow.
						string nickname = popup.EtInput.text.Trim().Replace(" ", string.Empty);
						if(nickname.Length < 2 || nickname.Length > 6) {
							AlertPopup alert = (AlertPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
							alert.SetTitle(LeanLocalization.GetText("DT_POPUP_0_TITLE"));
							alert.SetDescription(LeanLocalization.GetText("TOAST_021"));
							return ;
						}

						ConfirmPopup confirm = (ConfirmPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
						confirm.SetDescription(string.Format(LeanLocalization.GetText("FM_CREATE_GUILD"), nickname, CostHelper.GetCost(6), DefineColor.HEXCOLOR_GREEN, DefineColor.HEXCOLOR_RED));
						confirm.AddListener(delegate(int confirmResult) {
							if(confirmResult == 0) {
								CreateGuildProtocol createProtocol = (CreateGuildProtocol)ProtocolFactory.Create(151);
								createProtocol.GuildName = popup.EtInput.text;
								createProtocol.SetListener(delegate() {
									// On success it shows a toast, logs into guild chat and moves
									// to the guild map with GUILDLOAD_TYPE_CREATE. A failed Result
									// shows nothing here.
									if(createProtocol.Result == 0) {
										Singleton<ToastManager>.Instance.ShowMessage(LeanLocalization.GetText("TOAST_063"));
										ChattingManager.Instance.LoginGuild();
										MapMoveManager.Instance.Guild_MapMoveCheck(GUILDLOAD_TYPE_CREATE);
									}
								
								});
								Singleton<GameNetwork>.Instance.SendProtocol(createProtocol);
							}
						});
					}
				});
			}
		});
		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}
	
	/// <summary>
	/// Shows toast 47, sets notification status 3 to true and refreshes the view; no request is
	/// sent from here.
	/// </summary>
	public void GuildAttend()
	{
		Singleton<ToastManager>.Instance.ShowMessage(47);
		NotificationManager.ChangeStatus(3, true);
		Singleton<SceneController>.Instance.RefreshView();
	}
	
	public void PutResultItems(List<CGuildHistory> medals)
	{
		
	}
	
	
	/// <summary>
	/// Returns 0 for level 20 and above without a lookup. Lower levels read their value from the
	/// data table.
	/// </summary>
	public int GetLevelUpExp(int level)
	{
		if(level >= 20) {
			return 0;
		}
		
		return DataUtil.GetInfo(27, 2, level, 0);
	}
	
	/// <summary>
	/// Returns 0 at once when exp is 0. The per-unit point is read at offset from the row built
	/// with 42, 0, 0. At offset 7 it is scaled in tenths with integer division, so exp 7 and point
	/// 3 give 21/10 = 2. Any other offset multiplies, so point 5 and exp 3 give 15.
	/// </summary>
	public int GiveGuildExp(int offset, int exp)
	{
		if(exp == 0) {
			return 0;
		}
		
		int code = Util.GetCode(42, 0, 0);
		int point = DataUtil.GetInfo(code, offset);
		if(offset == 7) {
			point = exp*point/10;
		}
		else {
			point *= exp;
		}
		
		return point;
	}
	
	/// <summary>
	/// Same computation as GiveGuildExp but on the row built with 42, 1, 0; for example medal 25
	/// and point 4 at offset 7 give 10.
	/// </summary>
	public int GiveGuildMedal(int offset, int medal)
	{
		if(medal == 0) {
			return 0;
		}
		int code = Util.GetCode(42, 1, 0);
		int point = DataUtil.GetInfo(code, offset);
		if(offset == 7) {
			point = medal*point/10;
		}
		else {
			point *= medal;
		}
		return point;
	}

}
