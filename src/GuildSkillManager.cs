/*
 * Turns the player's guild skill levels into buff values and handles investing guild medals in a
 * skill. It is a lazily created singleton. Initialize caches Hero, GuildManager and BuffManager
 * and must run before the other methods, because they dereference those cached fields. Skill
 * levels come from the pSkills dictionary of GuildManager's m_pMyGuild, and per-skill numbers come
 * from DataUtil.GetInfo at fixed offsets. InvestGuildSkill checks eligibility, then shows either
 * an alert or a confirm popup, and sends the invest protocol only after confirmation.
 */
using UnityEngine;
using System.Collections.Generic;
using Lean;


public class GuildSkillManager 
{
	private static GuildSkillManager _instance;

	private Hero cHero;
	private GuildManager cGuildManager;
	private BuffManager cBuffManager;
	
	
	public GuildSkillManager()
	{
	}
	
	public void Initialize()
	{
		this.cHero = Hero.Instance;
		this.cGuildManager = GuildManager.Instance;
		this.cBuffManager = BuffManager.Instance;	
		
		GuildBuff_Init();
	}	
	
	
	public static GuildSkillManager Instance
	{
		get{
			if(_instance == null){
				_instance = new GuildSkillManager();
			}
			return _instance;
		}
	}
	
	
	
	/// <summary>
	/// Passes the hero's pSpecialBuff entry at index 1 to BuffManager.BuffInfo_Init. Set_SkillBuff
	/// calls this first, so the slot is reinitialised before its checks decide whether to set it
	/// again.
	/// </summary>
	public void GuildBuff_Init()
	{
		CBuffInfo info = this.cHero.m_pHero.pSpecialBuff[1];
		this.cBuffManager.BuffInfo_Init(info);	
	}
	
	/// <summary>
	/// Leaves the slot reinitialised and returns early if nGuildDBID or nAttend is at or below 0,
	/// or if pSkills is null or empty. Otherwise it sets special buff slot 1, and shows toast 49
	/// only when Attend is true.
	/// </summary>
	public void Set_SkillBuff(bool Attend)
	{
		GuildBuff_Init();

		CGuildInfo myGuild = this.cGuildManager.m_pMyGuild;
		if(myGuild.nGuildDBID <= 0 || myGuild.nAttend <= 0)	return;
		
		if(myGuild.pSkills == null || myGuild.pSkills.Count == 0)	return;
		
		cBuffManager.SetSpecialBuffInfo(1, 100000000);
		
		if(Attend)		Singleton<ToastManager>.Instance.ShowMessage(49);
	}
	
	
	
	public const int GUILDBUFF_KIND_EXP		= 0;	// 경험치획득
	public const int GUILDBUFF_KIND_GOLD	= 1;	// 골드획득
	public const int GUILDBUFF_KIND_STAT	= 2;	// 스텟버프효과
	public const int GUILDBUFF_KIND_CRI		= 3;	// 크리티컬
	public const int GUILDBUFF_KIND_HP		= 4;	// HP증가
	public const int GUILDBUFF_KIND_SKILL_COOLTIME	= 5;	// 스킬 쿨타임
	public const int GUILDBUFF_KIND_DAMAGE	= 6;	// 입힌 데미지 증가
	public const int GUILDBUFF_KIND_REDUCTION	= 7;	// 막은 데미지 감소
	public const int GUILDBUFF_KIND_SEEDSHOP = 8; // 씨앗상점 시즌 2를 남기기 위해 8번을 비워둠
	public const int GUILDBUFF_KIND_MEDAL	= 9;	// 전공 획득량 증가 스킬
	
	/// <summary>
	/// CheckSkillInvest returns 0 when investing is allowed, or a negative value naming the first
	/// requirement that failed.
	/// </summary>
	public const int SKILL_INVEST_POSSIBLE				= 0;
	public const int SKILL_INVEST_IMPOSSIBLE_MASTER		= -1;
	public const int SKILL_INVEST_IMPOSSIBLE_LEVEL		= -2;
	public const int SKILL_INVEST_IMPOSSIBLE_MEDAL		= -3;
	
	/// <summary>
	/// Returns 2 for the EXP, GOLD, STAT, CRI and HP kinds, and -1 for any other value.
	/// </summary>
	public int GetGuildBuffStat(int nKind)
	{
		int stat = -1;
		if(nKind == GUILDBUFF_KIND_EXP	|| nKind == GUILDBUFF_KIND_GOLD || nKind == GUILDBUFF_KIND_STAT || nKind == GUILDBUFF_KIND_CRI ||nKind == GUILDBUFF_KIND_HP)	stat = 2;

		
		return stat;
	}	
	
	/// <summary>
	/// Maps input 4 to 3 and input 7 to 4; any other input yields -1.
	/// </summary>
	public int GetGuildBuffKind(int nKind)
	{
		int kind = -1;

		if(nKind == 4) kind = 3;
		else if (nKind == 7) kind = 4;

		
		return kind;
	}
	
	
	
	
	/// <summary>
	/// Returns 0 without a guild or attendance. Otherwise the result is the learned level times the
	/// per-level value at offset 3: level 3 with value 5 gives 15, and an unlearned skill gives 0.
	/// </summary>
	public int Get_GuildBuffValue(int nKind)
	{
		CGuildInfo myGuild = this.cGuildManager.m_pMyGuild;

		if(myGuild.nGuildDBID <= 0 || myGuild.nAttend <= 0)	return 0;
		
		int skill = Util.GetCode(12, 2, nKind);
		int level = GetSkillLevel(skill);
		int value = DataUtil.GetInfo(skill, 3);
		return level*value;
	}
		
	
	/// <summary>
	/// A skill missing from the dictionary counts as level 0.
	/// </summary>
	public int GetSkillLevel(int skill)
	{
		CGuildInfo myGuild = cGuildManager.m_pMyGuild;

		Dictionary<int, CGuildSkill> skills = myGuild.pSkills;
		if(skills.ContainsKey(skill)) {
			return skills[skill].nSkillLevel;
		}
		return 0;
	}
	
	/// <summary>
	/// Checks in a fixed order and reports only the first failure: master status, then guild level,
	/// then medals against the cost at offset 4.
	/// </summary>
	public int CheckSkillInvest(int skill)
	{
		CGuildInfo guild = cGuildManager.m_pMyGuild;
		int state = SKILL_INVEST_POSSIBLE;
		int level = GetSkillLevel(skill);
		
		if(guild.IsMaster == false) {
			return SKILL_INVEST_IMPOSSIBLE_MASTER;
		}
		
		int needMedal = DataUtil.GetInfo(skill, 4);
		
		int needGuildLevel = GetPossibleGuildLevel(skill);
		if(guild.nLevel < needGuildLevel) {
			state = SKILL_INVEST_IMPOSSIBLE_LEVEL;
		}
		else if(guild.nMedal < needMedal) {
			state = SKILL_INVEST_IMPOSSIBLE_MEDAL;
		}
		
		return state;
	}
	
	// 투자하기위해 필요한 길드 레벨을 반환한다.
	public int GetPossibleGuildLevel(int skill)
	{
		// The required level rises with each learned level: a base of 2 at offset 0 plus learned
		// level 3 gives 5, while an unlearned skill needs only 2.
		Dictionary<int, CGuildSkill> skills = cGuildManager.m_pMyGuild.pSkills;
		
		int needGuildLevel = DataUtil.GetInfo(skill, 0);
		bool isLearn = skills.ContainsKey(skill);
		if(isLearn) {
			needGuildLevel += skills[skill].nSkillLevel;
		}
		
		return needGuildLevel;
	}
	
	public void InvestGuildSkill(int skill)
	{
		int result = CheckSkillInvest(skill);
		// Any non-zero result shows an alert and returns before the confirm popup opens. The medal
		// case also opens a not-enough popup.
		if(result != SKILL_INVEST_POSSIBLE) {
			string title=string.Empty;
			string desc=string.Empty;
			if(result == SKILL_INVEST_IMPOSSIBLE_MASTER) {
				title = LeanLocalization.GetText("DT_POPUP_49_TITLE");
				desc = LeanLocalization.GetText("DT_POPUP_49_DESC");
			}
			else if(result == SKILL_INVEST_IMPOSSIBLE_LEVEL) {
				title = LeanLocalization.GetText("DT_POPUP_137_TITLE");
				desc = LeanLocalization.GetText("DT_POPUP_GUILD_LEVEL");
			}
			else if(result == SKILL_INVEST_IMPOSSIBLE_MEDAL) {
				PopupCreate.Instance.CreateNotEnoughPopup(3, 0, LeanLocalization.GetText("UI_TEXT_544"));
			}
			else {
				title = LeanLocalization.GetText("DT_POPUP_137_TITLE");
				desc = LeanLocalization.GetText("TOAST_074");
			}
			
			AlertPopup popup = (AlertPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
			popup.SetTitle(title);
			popup.SetDescription(desc);
			return ;
		}
		
		int investMedal = DataUtil.GetInfo(skill, 4);
		ConfirmPopup confirm = (ConfirmPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
		confirm.SetTitle(LeanLocalization.GetText("UI_TEXT_815")); // 투자하기
		confirm.SetDescription(string.Format(LeanLocalization.GetText("DT_POPUP_GUILD_SKILL_INVEST"), investMedal));
		confirm.AddListener(delegate(int confirmResult) {
			// Only a result of 0 sends the request. The closure captures the skill code that was
			// checked above.
			if(confirmResult == 0) {
				// 투자하기
				GuildSkillInvestProtocol investProtocol = (GuildSkillInvestProtocol)ProtocolFactory.Create(194);
				investProtocol.Skill = skill;
				// The reply only refreshes the view; no level or medal count is changed here.
				investProtocol.SetListener(delegate() {
					Singleton<SceneController>.Instance.RefreshView();
				});
				Singleton<GameNetwork>.Instance.SendProtocol(investProtocol);
				
			}
		});
	}
	
	/// <summary>
	/// Builds one item per entry counted for 12, 2. Index i serves both as the constructor argument
	/// and to build the skill code, and the item gets the learned level, or 0.
	/// </summary>
	public List<CGuildSkillItemInfo> GetGuildSkillListItems()
	{
		List<CGuildSkillItemInfo> items = new List<CGuildSkillItemInfo>();
		
		int count = DataUtil.GetCount(12, 2);
		for(int i=0; i<count; i++) {
			CGuildSkillItemInfo item = new CGuildSkillItemInfo(i);
			int skill = Util.GetCode(12, 2, i);
			item.nSkillLevel = GetSkillLevel(skill);
			items.Add(item);
		}
		
		return items;
	}
}
