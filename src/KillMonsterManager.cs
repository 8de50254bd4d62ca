/*
 * Keeps a fixed list of ten monster kills, each holding a monster code and an experience bonus.
 * SetKillMonInfo fills the first empty slot and reports when the last slot is filled, and
 * KillMonInfo_Init empties slots. Initialize caches the singletons the methods use, so it must run
 * before SetKillMonInfo.
 */
using UnityEngine;

public class KillMonsterManager
{
	public const int MAX_KILLMON_LIST = 10;

	private Util cUtil;
	private Hero cHero;
	private Inventory cInventory;
	private ForceSprite cSprite;
	private ItemManager cItemManager;
	private QuestManager cQuestManager;
	private HeroAbilityManager cHeroAbilityManager;
	private SkillManager cSkillManager;
	private HotkeyManager cHotkeyManager;
	private CSlotInfo pSlotInfo;
	
	
	/// <summary>
	/// A monster code of 0 marks a slot as empty.
	/// </summary>
	public CKillMonInfo[] m_pKillMonInfo = new CKillMonInfo[MAX_KILLMON_LIST];

	KillMonsterManager()
	{
		// Every slot gets an object up front, so the methods never meet a null entry.
		for(int i = 0; i < MAX_KILLMON_LIST; i++)
		{
			m_pKillMonInfo[i] = new CKillMonInfo();
		}
	}
	
	//=================================================
	//---- Instance ----
	//=================================================
	private static KillMonsterManager _instance = null;
	public static KillMonsterManager Instance
	{
		get {
			if(_instance == null)
			{
				_instance = new KillMonsterManager();
			}
			return _instance;
		}
	}
	
	//=================================================
	//---- Initialize ----
	//=================================================
	public void Initialize()
	{
		cUtil = Util.Instance;
		cHero = Hero.Instance;
		cInventory = Inventory.Instance;
		cSprite = ForceSprite.Instance;
		cItemManager = ItemManager.Instance;
		cQuestManager = QuestManager.Instance;
		cHeroAbilityManager = HeroAbilityManager.Instance;
		cSkillManager = SkillManager.Instance;
		cHotkeyManager = HotkeyManager.Instance;
		pSlotInfo = GameGlobal.m_pSlotInfo;
	}
	#region [ Kill Mon Info ]	
	//=================================================
	//---- Kill Mon Info ----
	//=================================================
	public void KillMonInfo_Init()
	{
		// Empties all ten slots by setting code and bonus to 0.
		for(int i = 0; i < MAX_KILLMON_LIST; i++) KillMonInfo_Init(m_pKillMonInfo[i]);
	}
	public void KillMonInfo_Init(CKillMonInfo pKillMon)
	{
		pKillMon.prMonCode.SetValue(0);
		pKillMon.prAddExp.SetValue(0);
	}
	public bool SetKillMonInfo(int nMonCode)
	{
		bool bShowInfo = false;
		
		for(int i = 0; i < MAX_KILLMON_LIST; i++)
		{
			CKillMonInfo pKillMon = m_pKillMonInfo[i];
			// The first empty slot is used, so slots fill in index order.
			if(pKillMon.prMonCode.GetValue() == 0)
			{
				pKillMon.prMonCode.SetValue(nMonCode);
				pKillMon.prAddExp.SetValue(cHeroAbilityManager.GetExpIncrease() * MAX_KILLMON_LIST); //MAX_KILLMON_LIST 만큼 증가(접속후 몬스터처리))
				// Returns true only when slot 9 was just filled; once all ten slots are full,
				// calls store nothing and return false until the slots are cleared.
				if(i == MAX_KILLMON_LIST - 1) bShowInfo = true;
				break;
			}
		}
		return bShowInfo;
	}
	public void SetKillMonInfo(CKillMonInfo pKillMon, CKillMonInfo pKillMon2)
	{
		// Copies both values of pKillMon2 into pKillMon.
		pKillMon.prMonCode.SetValue(pKillMon2.prMonCode.GetValue());
		pKillMon.prAddExp.SetValue(pKillMon2.prAddExp.GetValue());
	}

	#endregion
}
