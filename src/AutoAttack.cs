/// <summary>
/// Keeps one shared auto-attack record: the attack flag, the target kind and index, a pending start
/// request, and path buffers indexed like the candidate slots. AutoAttackTarget_Proc picks the
/// reachable candidate with the shortest path and hands the record to the hero's auto-attack move.
/// Initialize must run first because it caches the other singletons and resets the record. Toggling
/// happens in two phases: SetAutoAttack only stores a request in nStart, and SetAutoAttackChange
/// later applies it. Auto-move and map changes reach this class through AutoAttack_Reset(int), and
/// GetAutoAttack lets auto-move or a held move key suppress attacking.
/// </summary>
public class AutoAttack
{
	private static AutoAttack _instance;
	
	private Map cMap;
	private Hero cHero;
	private Monster cMonster;
	private BattleChar cBattleChar;
	private AutoMove cAutoMove;
	
	/// <summary>
	/// The record every method here reads and writes; Hero_AutoAttackMove receives it whole.
	/// </summary>
	private CAutoAttack pAutoAttack = new CAutoAttack();
	
	
	public AutoAttack()
	{
		
	}
	
	public static AutoAttack Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AutoAttack();
			}
			return _instance;
		}
	}
	
	public void Initialize()
	{
		this.cMap = Map.Instance;
		this.cHero = Hero.Instance;
		this.cMonster = Monster.Instance;
		this.cBattleChar = BattleChar.Instance;
		this.cAutoMove = AutoMove.Instance;
		// The reset reads cHero, so it must come after the singletons are cached.
		this.AutoAttack_Reset();
	}
	
	/// <summary>
	/// Full reset: attack off, target and pending request cleared, and path buffers reinitialised.
	/// A hero whose nAction is 1 is put back to state 0 with its current angle kept.
	/// </summary>
	public void AutoAttack_Reset()
	{
		this.pAutoAttack.nAttack = 0;
		this.pAutoAttack.nTargetType = 0;
		this.pAutoAttack.nTargetIndex = -1;
		this.pAutoAttack.nStart = 0;
		this.pAutoAttack.FindPath_Init();
		
		if (this.cHero.m_pHero.nAction == 1)
		{
			this.cHero.Hero_SetState(0, this.cHero.m_pHero.nAngle);
		}
	}
	
	public void FindPath_Reset()
	{
		this.pAutoAttack.FindPath_Reset();
	}
	
	/// <summary>
	/// Keeps nAttack and the path buffers, so auto-attack stays on while the target is dropped.
	/// </summary>
	private void AutoAttack_Target_Reset()
	{
		this.pAutoAttack.nTargetType = 0;
		this.pAutoAttack.nTargetIndex = -1;
		this.pAutoAttack.nStart = 0;
	}
	
	/// <summary>
	/// On entering a map, the attack flag survives only while auto-move plays or the map allows
	/// auto attack; otherwise everything is reset. For example, entering a map of kind 1 with no
	/// auto-move running gives a full reset.
	/// </summary>
	public void AutoAttack_Reset(int nCurMap)
	{
		AutoAttackModule autoAttackModule = AutoAttackModule.Instance;
		if (autoAttackModule != null)
		{
			autoAttackModule.SetAutoAttackActive(nCurMap);
		}
		
		if (this.cAutoMove.IsPlayingAuto() == true || this.PossibleAutoAttack(nCurMap) == true)
		{
			this.AutoAttack_Target_Reset();
		}
		else
		{
			this.AutoAttack_Reset();
		}
	}
	
	public bool PossibleAutoAttack(int nCurMap)
	{
		int nKind = DataUtil.GetInfo(8, 0, nCurMap, 2);
		// Any kind outside these five, including one that is not listed anywhere, counts as
		// allowed.
		if (nKind == 1 || nKind == 2 || nKind == 12 || nKind == 11 || nKind == 13) //maintown || subtown || rest || work || church
		{
			return false;
		}
		else
		{
			return true;
		}
	}
	
	/// <summary>
	/// Ignored while a request is pending. With attack off, a call requests on (1). With attack on,
	/// only bAuto false requests off (2), and bAuto true does nothing.
	/// </summary>
	public void SetAutoAttack(bool bAuto)
	{
		if (this.PossibleAutoAttack(this.cMap.m_nCurMap) == false || this.pAutoAttack.nStart != 0)
		{
			return;
		}
	
		if (this.pAutoAttack.nAttack == 0)
		{
			this.pAutoAttack.nStart = 1;
		}
		else if (bAuto == false)
		{
			this.pAutoAttack.nStart = 2;
		}
	}
	
	/// <summary>
	/// Clearing the target makes the next AutoAttackTarget_Proc search afresh.
	/// </summary>
	public void BattelAutoAttack()
	{
		this.pAutoAttack.nAttack = 1;
		this.pAutoAttack.nTargetType = 0;
		this.pAutoAttack.nTargetIndex = -1;
		this.pAutoAttack.nStart = 0;
	}
	
	/// <summary>
	/// Request 1 switches attack on and request 2 does a full reset; both paths leave nStart at 0.
	/// </summary>
	public void SetAutoAttackChange()
	{
		if (this.pAutoAttack.nStart == 0)
		{
			return;
		}
	
		if (this.pAutoAttack.nStart == 1)
		{
			this.BattelAutoAttack();
		}
		else
		{
			this.AutoAttack_Reset();
		}
	}
	
	/// <summary>
	/// Returns the effective flag, with auto-move and the move key overriding even the quest flag.
	/// GetRealAutoAttack returns the stored flag without these overrides.
	/// </summary>
	public int GetAutoAttack()
	{
		if (this.cAutoMove.IsPlayingAuto() == true || this.cHero.IsMoveKey == true)
		{
			return 0;
		}
	
		if (QuestManager.Instance.IsQuestAutoAttack() == true)
		{
			return 1;
		}
	
		return this.pAutoAttack.nAttack;
	}
	
	public int GetRealAutoAttack()
	{
		return this.pAutoAttack.nAttack;
	}
	
	public int GetRealAutoStart()
	{
		return this.pAutoAttack.nStart;
	}
	
	/// <summary>
	/// For a monster attacker the match uses the attacker fields, otherwise the target fields; only
	/// a matching current target is dropped.
	/// </summary>
	public void AutoAttackTarget_Init(CTargetInfo pTarget)
	{
		if (pTarget.nAttacker == 5)//monster
		{
			if (pTarget.nAttacker == this.pAutoAttack.nTargetType && pTarget.nAttackerIndex == this.pAutoAttack.nTargetIndex)
			{
				this.pAutoAttack.nTargetType = 0;
				this.pAutoAttack.nTargetIndex = -1;
			}
		}
		else
		{
			if (pTarget.nTarget == this.pAutoAttack.nTargetType && pTarget.nTargetIndex == this.pAutoAttack.nTargetIndex)
			{
				this.pAutoAttack.nTargetType = 0;
				this.pAutoAttack.nTargetIndex = -1;
			}
		}
	}
	
	/// <summary>
	/// Searches only when no target is held (0) or while heading to the response tile (7); a held
	/// target of kind 5 or 6 goes straight to the move call. Each candidate gets a path into its
	/// own buffer, and the one with the fewest steps wins. Ties keep the lower index because the
	/// comparison is strict, a 0-step result is skipped, and paths of 200 or more steps never win.
	/// </summary>
	public void AutoAttackTarget_Proc()
	{
		CHeroObj ph = this.cHero.m_pHero;
	
		int mapKind = DataUtil.GetInfo(8, 0, this.cMap.m_nCurMap, 2);
		int nMoveCount = 200;
		int nCount;
	
		if (this.pAutoAttack.nTargetType == 0)//nTargetType = 0
		{
			if (mapKind == 7)//7 : agit
			{
				// Battle slots that are dead or have nAction 3 are skipped.
				for (int i = 0; i < 3; i++)
				{
					CBattleObj pb = this.cBattleChar.m_pBattle[i];
					if (pb.bLive == false || pb.nAction == 3)
					{
						continue;
					}
	
					this.cMap.PathSearch(this.pAutoAttack.pFindPath[i], ph.ptHero, pb.ptBattle);
					nCount = this.pAutoAttack.pFindPath[i].nIndex;
					// Example: slot 0 needs 12 steps and slot 2 needs 8, so slot 2 is chosen and
					// nMoveCount becomes 8.
					if (nCount > 0 && nMoveCount > nCount)
					{
						nMoveCount = nCount;
						this.pAutoAttack.nTargetType = 6;//join
						this.pAutoAttack.nTargetIndex = i;
					}
				}
			}
			else
			{
				// A nonzero code limits the first pass to monsters with that code, but a path is
				// still computed for every monster that passes MonTargetCheck.
				int nMonCode = QuestManager.Instance.GetQuestMonster();
				int nMonCount = this.cMonster.m_nMonCount;
				for (int i = 0; i < nMonCount; i++)
				{
					CMonObj pm = this.cMonster.m_pMon[i];
	
					if (!this.cMonster.MonTargetCheck(pm, ph.nTeamKind))
					{
						continue;
					}
	
					this.cMap.PathSearch(this.pAutoAttack.pFindPath[i], ph.ptHero, pm.ptMon);
	
					if (nMonCode == 0 || nMonCode == pm.nCode)//nMonCode : for garrison quest
					{
						nCount = this.pAutoAttack.pFindPath[i].nIndex;
						if (nCount > 0 && nMoveCount > nCount)
						{
							nMoveCount = nCount;
							this.pAutoAttack.nTargetType = 5;//monster
							this.pAutoAttack.nTargetIndex = i;
						}
					}
				}
	
				// If the quest filter found nothing, the second pass accepts any targetable
				// monster; nMoveCount is still 200 here.
				if (this.pAutoAttack.nTargetType == 0 || this.pAutoAttack.nTargetIndex < 0)
				{
					if (nMonCode != 0)
					{
						for (int i = 0; i < nMonCount; i++)
						{
							CMonObj pm = this.cMonster.m_pMon[i];
							if (!this.cMonster.MonTargetCheck(pm, ph.nTeamKind))
							{
								continue;
							}
	
							this.cMap.PathSearch(this.pAutoAttack.pFindPath[i], ph.ptHero, pm.ptMon);
	
							nCount = this.pAutoAttack.pFindPath[i].nIndex;
							if (nCount > 0 && nMoveCount > nCount)
							{
								nMoveCount = nCount;
								this.pAutoAttack.nTargetType = 5;//monster
								this.pAutoAttack.nTargetIndex = i;
							}
						}
					}
	
					if (this.pAutoAttack.nTargetType == 0 || this.pAutoAttack.nTargetIndex < 0)
					{
						//avoid endless loop in worldmap
						if (this.cMonster.GetResponseCount() > 0)
						{
							return;
						}
	
						// A response tile with a zero x or y counts as not set.
						if (this.cMap.ptResponseTile.x == 0 || this.cMap.ptResponseTile.y == 0)
							return;
	
						this.pAutoAttack.nTargetType = 7;//auto_response
						this.pAutoAttack.nTargetIndex = 0;
						this.cMap.PathSearch(this.pAutoAttack.pFindPath[0], ph.ptHero, this.cMap.ptResponseTile);
					}
				}
			}
	
			// With no target, the hero's move is not called at all.
			if (this.pAutoAttack.nTargetType == 0)
			{
				return;
			}
		}
		else if (this.pAutoAttack.nTargetType == 7)
		{
			// While heading to the response tile, every call rescans the monsters, and the first
			// one with a path replaces the response target.
			int nMonCount = this.cMonster.m_nMonCount;
			for (int i = 0; i < nMonCount; i++)
			{
				CMonObj pm = this.cMonster.m_pMon[i];
				if (!this.cMonster.MonTargetCheck(pm, ph.nTeamKind))
				{
					continue;
				}
	
				this.cMap.PathSearch(this.pAutoAttack.pFindPath[i], ph.ptHero, pm.ptMon);
	
				nCount = this.pAutoAttack.pFindPath[i].nIndex;
				if (nCount > 0 && nMoveCount > nCount)
				{
					nMoveCount = nCount;
					this.pAutoAttack.nTargetType = 5;//monster
					this.pAutoAttack.nTargetIndex = i;
				}
			}
		}
	
		//auto attack target move
		this.cHero.Hero_AutoAttackMove(this.pAutoAttack);
	}
	
	/// <summary>
	/// Example: class 4 gives (3 / 3) + 51 = 52, so range 100 becomes 90. Class 1 gives 51, and
	/// range 7 becomes 21 / 5 = 4 because integer division truncates.
	/// </summary>
	public int AutoAttackRange(int nClassNo, int nRange)
	{
		int nJobNo = (nClassNo - 1) / 3 + 51;
		if (nJobNo == 52/*strategist*/ || nJobNo == 54/*scientist*/)
		{
			return nRange * 9 / 10;
		}
		else
		{
			return nRange * 3 / 5;
		}
	}
}
