/*
 * Computes the hero's derived stats and applies changes to current HP, MP, experience, elixir
 * investment and equipment visuals, using the singleton managers and the slot/hero objects that
 * Initialize caches. Initialize must run before any other member, because every method reads those
 * cached fields. A stat value is built in layers: class base plus invested points and elixirs,
 * then passive/option/pet extras and buffs, then AbilityManager.GetStatValue, then equipment, then
 * a per-mille buff scale. Potion and experience logic comes in pairs: a _Check variant that
 * predicts the outcome and a variant that applies it with the same rules.
 */
using UnityEngine;


public class HeroAbilityManager
{
    #region [ Member Variable ]

    /// <summary>
    /// Manager references filled by Initialize; they stay null until it runs, and every method
    /// below reads them.
    /// </summary>
    private Inventory cInventory;
    private Util cUtil;
    private Hero cHero;
    private ItemManager cItemManager;
    private QuestManager cQuestManager;
    private PetManager cPetManager;
    private GameInfoManager cGameInfoManager;
    private ItemOptionManager cItemOptionManager;
    private SkillManager cSkillManager;
    private BuffManager cBuffManager;
    private GuildSkillManager cGuildSkillManager;
    private AbilityManager cAbilityManager;
    private HotkeyManager cHotkeyManager;
    private AutoAttack cAutoAttack;

    /// <summary>
    /// These hold the objects referenced when Initialize ran; a later reassignment of
    /// GameGlobal.m_pSlotInfo or Hero.m_pHero is not seen here until Initialize is called again.
    /// </summary>
    CSlotInfo pSlotInfo;
    CHeroObj pHero;
	#endregion

	#region [ Singlton ]

	private static HeroAbilityManager _instance = null;
	/// <summary>
	/// Created lazily on first access. The implicit constructor sets no fields, so Initialize is
	/// still needed before use.
	/// </summary>
	public static HeroAbilityManager Instance
	{
		get
		{
			if( _instance == null)
			{
				_instance = new HeroAbilityManager();
			}
			return _instance;
		}
	}

	#endregion

	#region [ Init ]

	/// <summary>
	/// Caches the singletons and the current slot and hero objects. Every other public method
	/// depends on these fields.
	/// </summary>
	public void Initialize()
	{
        cInventory = Inventory.Instance;
        cUtil = Util.Instance;
        cHero = Hero.Instance;
        cItemManager = ItemManager.Instance;
        cQuestManager = QuestManager.Instance;
        cPetManager = PetManager.Instance;
        cGameInfoManager = GameInfoManager.Instance;
        cItemOptionManager = ItemOptionManager.Instance;
        cSkillManager = SkillManager.Instance;
        cBuffManager = BuffManager.Instance;
        cGuildSkillManager = GuildSkillManager.Instance;
        cAbilityManager = AbilityManager.Instance;
        cHotkeyManager = HotkeyManager.Instance;
        cAutoAttack = AutoAttack.Instance;

        pSlotInfo = GameGlobal.m_pSlotInfo;
        pHero = cHero.m_pHero;
	}
    #endregion
    #region [ JobChange ]

    public void SetJobChange(int nKind)
    {
    }

    #endregion

    #region [ Common ]

    /// <summary>
    /// SetAbility runs first so the HP and MP refill below reads the newly computed totals; the
    /// result is a full refill to the current maxima.
    /// </summary>
    public void SetHeroInfoValue()
    {
        SetAbility();

        pHero.prCurHP.SetValue(pHero.pAbility.TotalHP);
        pHero.prCurMP.SetValue(pHero.pAbility.TotalMP);
    }

    // 스텟 정보 와 Passive 값만 가공
    public void SetAbility()
    {
        #region [ Set Ability ]
        // Only TotalHP and TotalMP are stored; every other stat is recomputed on demand through
        // GetHeroAbilityValue.
        CAbilityInfo pAbility = pHero.pAbility;


        pAbility.TotalHP = GetHeroAbilityValue(GlobalDefine.HUMAN_STT_HP);
        pAbility.TotalMP = GetHeroAbilityValue(GlobalDefine.HUMAN_STT_MANA);

        #endregion
    }

    public int GetPower()
    {
        // Power is the class's main stat kind, as mapped by AbilityManager for pSlotInfo.nClass,
        // plus the HUMAN_STT_INT value, each run through the full GetHeroAbilityValue pipeline.
        int classKind = cAbilityManager.GetClassAbilityType(pSlotInfo.nClass);

        int dwPower = GetHeroAbilityValue(classKind);
        int dwPowerInvest = GetHeroAbilityValue(GlobalDefine.HUMAN_STT_INT);

        return dwPower + dwPowerInvest;
    }
    #endregion

    #region [ Use Item ]
    /// <summary>
    /// Predicts UseItem without changing anything. It returns 0 for a zero amount, or for HP when
    /// the hero is at or below 0 HP; -1 when the stat is already exactly at its maximum; 1
    /// otherwise. Any nKind other than HUMAN_STT_HP is treated as MP, and the dead check applies
    /// only to HP.
    /// </summary>
    public int UseItem_Check(int nKind, int nValue)
    {
        if (nValue == 0)
        {
            return 0;
        }

        int dwMax;
        int dwCur;

        if (nKind == GlobalDefine.HUMAN_STT_HP)
        {
            dwMax = pHero.pAbility.TotalHP;
            dwCur = pHero.prCurHP.GetValue();

            if (dwCur <= 0)
            {
                return 0;
            }
        }
        else
        {
            dwMax = pHero.pAbility.TotalMP;
            dwCur = pHero.prCurMP.GetValue();
        }

        // This is an equality test only. If current exceeds the maximum, for example after the
        // maximum dropped, the result is 1 and UseItem then clamps the value down.
        if (dwMax == dwCur)
        {
            return -1;
        }

        return 1;
    }

    /// <summary>
    /// Returns the same codes as UseItem_Check and applies the change only when returning 1. The
    /// new value is cur + nValue clamped to [0, max]. For example, max 500, cur 450, nValue 100
    /// gives 550, which is clamped to 500.
    /// </summary>
    public int UseItem(int nKind, int nValue)
    {
        if (nValue == 0)
        {
            return 0;
        }

        int dwMax;
        int dwCur;

        if (nKind == GlobalDefine.HUMAN_STT_HP)
        {
            dwMax = pHero.pAbility.TotalHP;
            dwCur = pHero.prCurHP.GetValue();

            if (dwCur <= 0)
            {
                return 0;
            }
        }
        else
        {
            dwMax = pHero.pAbility.TotalMP;
            dwCur = pHero.prCurMP.GetValue();
        }

        if (dwMax == dwCur)
        {
            return -1;
        }

        // nValue may be negative; the else-if below then floors the result at 0.
        dwCur += nValue;

        if (dwCur > dwMax)
        {
            dwCur = dwMax;
        }
        else if (dwCur < 0)
        {
            dwCur = 0;
        }

        if (nKind == GlobalDefine.HUMAN_STT_HP)
        {
            pHero.prCurHP.SetValue(dwCur);
        }
        else
        {
            pHero.prCurMP.SetValue(dwCur);
        }
        
        return 1;
    }

    /// <summary>
    /// Unlike UseItem, there is no full or dead check here: any nonzero delta is applied and
    /// clamped to [0, TotalMP]. For example, cur 30 with nValue -50 stores 0.
    /// </summary>
    public void HeroMPChange(int nValue)
    {
        if (nValue == 0)
        {
            return;
        }

        int dwMax = pHero.pAbility.TotalMP;
        int dwCur = pHero.prCurMP.GetValue();

        dwCur += nValue;

        if (dwCur > dwMax)
        {
            dwCur = dwMax;
        }
        else if (dwCur < 0)
        {
            dwCur = 0;
        }

        pHero.prCurMP.SetValue(dwCur);
    }

    /// <summary>
    /// Ignores a zero delta and a hero already at 0 HP, so it never revives. Healing, or any change
    /// while auto attack is off, is a plain clamp. Damage during auto attack also tracks the HP
    /// percentage to trigger the hotkey-slot-0 potion.
    /// </summary>
    public void HeroHPChange(int nValue)
    {
        if (nValue == 0)
        {
            return;
        }
        int nResult = 0;

        int dwMax = pHero.pAbility.TotalHP;
        int dwCur = pHero.prCurHP.GetValue();

        if (dwCur <= 0)
        {
            return;
        }

        if ((nValue > 0)||(cAutoAttack.GetAutoAttack() == 0))
        {
            dwCur += nValue;

            if (dwCur > dwMax)
            {
                dwCur = dwMax;
            }
            else if (dwCur < 0)
            {
                dwCur = 0;
            }
        }
        else
        {
            // Percentages use integer division. For example, max 1000, cur 600 gives oldper 60; a
            // hit of -200 leaves 400, so curper is 40.
            int oldper = (dwCur * 100) / dwMax;

            dwCur += nValue;

            if (dwCur > dwMax)
            {
                dwCur = dwMax;
            }
            else if (dwCur < 0)
            {
                dwCur = 0;
            }

            int curper = (dwCur * 100) / dwMax;
            // The potion check runs on every hit while below 50%. Toasts appear only on the hit
            // that crosses from at least 50% to below it, so they are not repeated: result 0 shows
            // message 15, and result -1 shows message 22. Results -2 and -3 show nothing.
            if (curper < 50)
            {
                nResult = _UseHPPotion_Check();

                if(oldper >= 50)
                {
                    if(nResult == 0)
                    {
                        Singleton<ToastManager>.Instance.ShowMessage(15, "HP");
                    }
                    else if(nResult == -1)
                    {
                        Singleton<ToastManager>.Instance.ShowMessage(22);
                    }
                }
            }
        }

        // The reduced HP is stored before the potion is used below.
        pHero.prCurHP.SetValue(dwCur);

        // Only a successful check returns a positive value, namely the item code from
        // m_nHotkey[0], so the same slot's code is passed to ItemManager.UseItem.
        if (nResult > 0)
        {
           cItemManager.UseItem(cHotkeyManager.m_nHotkey[0], false);
        }
    }

    /// <summary>
    /// Decides whether the potion in hotkey slot 0 can be used. It returns 0 when the slot is
    /// empty, the item is not an HP-recovery kind, or none is in the inventory. It returns -3 in
    /// the listed zone kinds or when MapEntrance is 1, -1 while its cooldown is running, -2 while
    /// its temp cooldown flag is set, and the item code otherwise.
    /// </summary>
    private int _UseHPPotion_Check()
    {
        int nResult = 0;
        int nCode = cHotkeyManager.m_nHotkey[0];

        if( nCode == 0)
        {
            return 0;
        }

        // The zone kind comes from the minimap table row for the hero's current map.
        int nZoneKind = DataUtil.GetInfo(DataManager.DataIndex.DT_MINIMAP, 0, pSlotInfo.nCurMap, DataManager.DT_MINIMAP_INFO_IDX_KIND);
        if( nZoneKind == (int)GlobalDefine.eZONE_KIND_ARENA ||
            nZoneKind == (int)GlobalDefine.eZONE_KIND_RUIN ||
            nZoneKind == (int)GlobalDefine.eZONE_KIND_DEATH ||
            nZoneKind == (int)GlobalDefine.eZONE_KIND_BOSS ||
            nZoneKind == (int)GlobalDefine.eZONE_KIND_GUILD_DUNGEON ||
            nZoneKind == (int)GlobalDefine.eZONE_KIND_ADVENTURE ||
            nZoneKind == (int)GlobalDefine.eZONE_KIND_UNDEAD ||
            nZoneKind == 18 ||
            Singleton<RealTimeNetwork>.Instance.MapEntrance == 1
            )
        {            
            return -3; // 해당 맵에서는 물약 사용불가
        }

        // Only the two HP-recovery kinds qualify; any other item in slot 0 leaves nResult at 0.
        int nItemKind = DataUtil.GetInfo(nCode, DataManager.DT_ITEM_INFO_IDX_KIND);

        if(nItemKind == GlobalDefine.ITEM_TYPE_RECOVERY_HP || nItemKind == GlobalDefine.ITEM_TYPE_RECOVERY_HP_PARTY)
        {
            int nItemNum = cInventory.GetBundle(nCode);

            if( nItemNum > 0)
            {
                // The running cooldown is checked before the temp-cooldown flag, so an item with
                // both reports -1.
                if(cItemManager.GetCurCoolTime(nCode) > 0)
                {
                    nResult = -1;
                }
                else if(cItemManager.GetTempCoolTime(nCode) == true)
                {
                    nResult = -2;
                }
                else
                {
                    nResult = nCode;
                }
            }
        }

        return nResult;
    }

    #endregion

    #region [ Exp ]

    /// <summary>
    /// FUNC_VALUE_1 of the item selects the target: 0 means every elixir kind, and k means kind
    /// index k-1. The method returns true only when InvestElixir should proceed. For the all-kind
    /// elixir it toasts and fails when every kind is capped. When only some kinds are capped, it
    /// opens a confirm popup and fails; the popup's OK handler only subtracts one item through
    /// Inventory.SubtractFuncItem.
    /// </summary>
    public bool InvestElixir_Check(int nCode)
    {
        // 0 투자
        // 1~5 각 종류별 연단

        int nKind = DataUtil.GetInfo(nCode, DataManager.DT_ITEM_INFO_IDX_FUNC_VALUE_1);

        if (nKind == 0)
        {
            // 최대치 인 것 환인

            int nCount = 0;
            // Counts kinds already at or above CHARACTER_INVEST_STAT_MAX. If none are capped, the
            // method falls through to true.
            for (int i = 0; i < GlobalDefine.ELIXIR_KIND_NUM; i++)
            {
                if (pSlotInfo.prInvestElixir[i].GetValue() >= GlobalDefine.CHARACTER_INVEST_STAT_MAX)
                {
                    nCount++;
                }
            }

            if (nCount == GlobalDefine.ELIXIR_KIND_NUM)
            {
                Singleton<ToastManager>.Instance.ShowMessage(43);

                return false;
            }
            else if (nCount > 0)
            {
                BasePopup pPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
                pPopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_164_TITLE",true));
                pPopup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_164_DESC",true));
                pPopup.AddListener(result =>
                    {
                        if (result == 0) //OK..
                            cInventory.SubtractFuncItem(nCode, 1);
                    });

                return false;
            }
        }
        else
        {
            // 해당 연단 최대치 인지 환인

            if (pSlotInfo.prInvestElixir[nKind - 1].GetValue() >= GlobalDefine.CHARACTER_INVEST_STAT_MAX)
            {
                Singleton<ToastManager>.Instance.ShowMessage(43);
    
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Adds ITEM_VALUE_ELIXIR to each targeted kind that is below the cap, and rewrites a kind at
    /// or above the cap to exactly the cap. The addition itself is not clamped: with an
    /// illustrative cap of 100, a value of 98 and a step of 5, the kind becomes 103, and the next
    /// call sets it back to 100.
    /// </summary>
    public void InvestElixir(int nCode)
    {
        int nKind = DataUtil.GetInfo(nCode, DataManager.DT_ITEM_INFO_IDX_FUNC_VALUE_1);

        if (nKind == 0)
        {
            // 각 스텟별 연단치

            for (int i = 0; i < GlobalDefine.ELIXIR_KIND_NUM; i++)
            {
                int nElixir = pSlotInfo.prInvestElixir[i].GetValue();
                if (nElixir < GlobalDefine.CHARACTER_INVEST_STAT_MAX)
                {
                    pSlotInfo.prInvestElixir[i].AddValue(GlobalDefine.ITEM_VALUE_ELIXIR);
                }
                else
                {
                    pSlotInfo.prInvestElixir[i].SetValue(GlobalDefine.CHARACTER_INVEST_STAT_MAX);
                }
            }
        }
        else
        {
            // The item's kind k is 1-based, so it maps to array index k-1.
            int nElixir = pSlotInfo.prInvestElixir[nKind - 1].GetValue();
            if (nElixir < GlobalDefine.CHARACTER_INVEST_STAT_MAX)
            {
                pSlotInfo.prInvestElixir[nKind - 1].AddValue(GlobalDefine.ITEM_VALUE_ELIXIR);
            }
            else
            {
                pSlotInfo.prInvestElixir[nKind - 1].SetValue(GlobalDefine.CHARACTER_INVEST_STAT_MAX);
            }
        }
    }

    /// <summary>
    /// Converts a percentage of the current level's level-up requirement into flat experience.
    /// Multiplication comes before division, so a requirement of 2000 with nPer 15 gives 300.
    /// </summary>
    public int Give_AddExp_Per_Check(int nPer)
    {
        int nLevel = pSlotInfo.prLevel.GetValue();
        int nLevelupExp = Util.GetLevelUpExp(nLevel);

        return Give_AddExp_Check(nLevelupExp * nPer / 100);
    }

    /// <summary>
    /// Same conversion as the _Check variant, but it applies the experience with level-up type 0.
    /// </summary>
    public int Give_AddExp_Per(int nPer)
    {
        int nLevel = pSlotInfo.prLevel.GetValue();
        int nLevelupExp = Util.GetLevelUpExp(nLevel);

        return Give_AddExp(nLevelupExp * nPer / 100, 0);
    }

    /// <summary>
    /// Simulates Give_AddExp on local copies. It returns -1 for non-positive experience or a level
    /// of 100 or more, 1 if at least one level-up would happen, and 0 otherwise.
    /// </summary>
    public int Give_AddExp_Check(int nExp)
    {
        int nLevel = pSlotInfo.prLevel.GetValue();
        int nCurExp = pSlotInfo.prCurExp.GetValue();
        bool bLevelUp = false;

        if (nExp <= 0)
        {
            return -1;
        }

        // Even this check path writes: at level 100 or above it resets the stored current
        // experience to 0.
        if (nLevel >= 100)
        {
            pSlotInfo.prCurExp.SetValue(0);
            return -1;
        }

        nCurExp += nExp;

        // 여러번 레벨업이 될수도 있으나..
        for (; ; )
        {
            // Several levels can be gained at once. For example, at level 10 with cur 50, nExp
            // 300, a requirement of 200 at level 10 and 250 at level 11: 350 ≥ 200 moves to level
            // 11 with 150 left, and 150 < 250 stops the loop, returning 1.
            int nLevelupExp = Util.GetLevelUpExp(nLevel);

            if (nCurExp < nLevelupExp)
            {
                break;
            }

            bLevelUp = true;

            // Only the local copy advances; nothing is leveled up here.
            nLevel++;
            //남는 것은 다음 경험치로 전달
            if (nLevel < 100)
            {
                nCurExp -= nLevelupExp;
            }
            else
            {
                // 100 레벨 도달
                break;
            }
        }
        return (bLevelUp ? 1 : 0);
    }
    /// <summary>
    /// Calls Hero_LevelUp(0) until the level it reports reaches the target, then overwrites current
    /// experience with exp. A target at or below the current level leaves the level unchanged. The
    /// loop ends only if Hero_LevelUp eventually returns a level of at least the target.
    /// </summary>
    public void SetupExp(int level,int exp)
    {
        int nLevel = pSlotInfo.prLevel.GetValue();

        while (level > nLevel)
        {
            nLevel = cHero.Hero_LevelUp(0);
        }

        pSlotInfo.prCurExp.SetValue(exp);
    }
    /// <summary>
    /// Applies the same loop as Give_AddExp_Check, but each level-up goes through
    /// cHero.Hero_LevelUp(nType). The leftover experience is written once after the loop; reaching
    /// level 100 discards the remainder.
    /// </summary>
    public int Give_AddExp(int nExp,int nType = 0)
    {
        int nLevel = pSlotInfo.prLevel.GetValue();
        int nCurExp = pSlotInfo.prCurExp.GetValue();
        bool bLevelUp = false;

        if (nExp <= 0)
        {
            return -1;
        }

        if (nLevel >= 100)
        {     
            pSlotInfo.prCurExp.SetValue(0);
            return -1;
        }

        nCurExp += nExp;

        // 여러번 레벨업이 될수도 있으나..
        for (;;)
        {
            int nLevelupExp = Util.GetLevelUpExp(nLevel);

            if (nCurExp < nLevelupExp)
            {
                break;
            }

            bLevelUp = true;
            // The next requirement lookup uses the level Hero_LevelUp returns, not a local
            // increment.
            nLevel = cHero.Hero_LevelUp(nType);
            //남는 것은 다음 경험치로 전달
            if (nLevel < 100)
            {
                nCurExp -= nLevelupExp;
            }
            else
            {
                // 100 레벨 도달            
                nCurExp = 0;
                break;
            }
        }

        // The stored experience is only the remainder after every level-up has been applied.
        pSlotInfo.prCurExp.SetValue(nCurExp);

        return (bLevelUp ? 1 : 0);
    }

    #endregion

    #region [ Equip Item ]

    /// <summary>
    /// Works out the avatar, weapon and wing ids the equipment implies. In game modes 3 and 4 it
    /// returns before touching any part. Otherwise each part is reloaded through CharacterLoader
    /// only when its id differs from the value cached in pSlotInfo, and the cache is then updated.
    /// An empty weapon or wing slot yields -1.
    /// </summary>
    public void CostumeChange()
    {
        // This local reads the hero afresh from cHero rather than using the field cached by
        // Initialize.
        CHeroObj pHero = cHero.m_pHero;
        int nClass = pSlotInfo.nClass;

        int nAvatar = GetAvatar(nClass);
        int nWeapon = GetCostume(GlobalDefine.ITEM_TYPE_EQUIP_WEAPON);
        int nWing = GetCostume(GlobalDefine.ITEM_TYPE_EQUIP_WING);

		if (cGameInfoManager.m_nGameMode == 3 || cGameInfoManager.m_nGameMode == 4)
		{
			// 아기천사 에바일때 무기없음
			return;
		}

        if(pSlotInfo.nAvatar != nAvatar )
        {
            CharacterLoader.Avatar( pHero.pSpr, nClass, nAvatar );
            pSlotInfo.nAvatar = nAvatar;
        }

        if( pSlotInfo.nWeapon != nWeapon )
        {
            CharacterLoader.Weapon( pHero.pSpr, nWeapon,nClass );
            pSlotInfo.nWeapon = nWeapon;
        }

        if( pSlotInfo.nWing != nWing )
        {
            CharacterLoader.Wing( pHero.pSpr, nWing );
            pSlotInfo.nWing = nWing;
        }
    }

    /// <summary>
    /// Returns -1 for an empty slot; otherwise it returns the number part of the equipped item's
    /// code from Util.GetNo.
    /// </summary>
    public int GetCostume(int nType)
    {
        int nAvatar = -1;

        CItem pItem = cInventory.GetEquipItem(nType);
        if (pItem != null)
        {
            nAvatar = Util.GetNo(pItem.nCode);
        }

        return nAvatar;
    }

    /// <summary>
    /// The default avatar follows the avatar table's row count, offset by class. For example, with
    /// a count of 20, class 1 gives 20 and class 3 gives 22. An equipped costume replaces this
    /// default.
    /// </summary>
    public int GetAvatar(int nClass)
    {
        int nAvatar;

        int nAvatarCount = DataUtil.GetCount(DataManager.DataIndex.DT_AVATAR, DataManager.DT_AVATAR_LIST_VALUE_1_USE);

        nAvatar = nAvatarCount + (nClass - 1);

        CItem pItem = cInventory.GetEquipItem(GlobalDefine.ITEM_TYPE_EQUIP_COSTUME);
        if (pItem != null)
        {
            nAvatar = Util.GetNo(pItem.nCode);
        }

        return nAvatar;
    }

    /// <summary>
    /// Counts equipped items in the same group as pItem whose info column 1 and class value both
    /// match pItem's. The groups are armor (GLOVE..BOOTS), or accessories (NECKLACE..RING) for
    /// every other type. pItem itself is counted when it is equipped.
    /// </summary>
    public int ItemSetCount(CItem pItem)
    {
        int nSet = DataUtil.GetInfo(pItem.nCode, 1);
        int nSetCount = 0;
        int nType = Util.GetType(pItem.nCode);
        int nClass = pItem.prClass.GetValue();

        // 방어구 
        if (nType >= GlobalDefine.ITEM_TYPE_EQUIP_GLOVE && nType <= GlobalDefine.ITEM_TYPE_EQUIP_BOOTS)
        {
            for (int i = GlobalDefine.ITEM_TYPE_EQUIP_GLOVE; i <= GlobalDefine.ITEM_TYPE_EQUIP_BOOTS; i++)
            {
                CItem pEquipItem = cInventory.GetEquipItem(i);

                if (pEquipItem == null)
                {
                    continue;
                }

                int nEquipSet = DataUtil.GetInfo(pEquipItem.nCode, 1);

                if (nSet == nEquipSet && nClass == pEquipItem.prClass.GetValue())
                {
                    nSetCount++;
                }
            }
        }
            // 장신구
        else
        {
            for (int i = GlobalDefine.ITEM_TYPE_EQUIP_NECKLACE; i <= GlobalDefine.ITEM_TYPE_EQUIP_RING; i++)
            {
                CItem pEquipItem = cInventory.GetEquipItem(i);

                if (pEquipItem == null)
                {
                    continue;
                }

                int nEquipSet = DataUtil.GetInfo(pEquipItem.nCode, 1);

                if (nSet == nEquipSet && nClass == pEquipItem.prClass.GetValue())
                {
                    nSetCount++;
                }
            }
        }

        return nSetCount;
    }

    /// <summary>
    /// Returns 0 unless the equipped weapon's special kind is non-negative and equals nKind. The
    /// value is read from the weapon's exclusive option row at column VALUE_1 + the weapon's class
    /// value. With bInvokeCheck set, it stays 0 unless Get_WeaponSpecial_Check passes.
    /// </summary>
    public int Get_WeaponSpecial(int nKind, bool bInvokeCheck)
    {
        int nWeapon_Special = 0;

        CItem pEquipItem = cInventory.GetEquipItem(GlobalDefine.ITEM_TYPE_EQUIP_WEAPON);

        int nWeaponKind = cItemOptionManager.Get_WeaponSpecialKind(pEquipItem);
        if (nWeaponKind < 0 || nWeaponKind != nKind)
        {
            return 0;
        }

        int nItemCode = DataUtil.GetInfo(pEquipItem.nCode, DataManager.DT_ITEM_INFO_IDX_OPT_EXCLUSIVE);
        int nClass = pEquipItem.prClass.GetValue();

        if (bInvokeCheck == true)
        {
            bool bInvokeCheck_result = cItemOptionManager.Get_WeaponSpecial_Check(nClass, nItemCode);
            if (bInvokeCheck_result == true)
            {
                nWeapon_Special = DataUtil.GetInfo(nItemCode, DataManager.DT_ITEM_OPTION_IDX_VALUE_1 + nClass);
            }
        }
        else
        {
            nWeapon_Special = DataUtil.GetInfo(nItemCode, DataManager.DT_ITEM_OPTION_IDX_VALUE_1 + nClass);
        }

        return nWeapon_Special;
    }

    /// <summary>
    /// Sums the add-option values of kind nKind over slots WEAPON..RING, then adds the set-option
    /// value. Empty slots are skipped.
    /// </summary>
    public int GetItemAddOptValue(int nKind)
    {
        int nEquipInfo = 0;

        // 아이템 옵션 체크
        for (int i = GlobalDefine.ITEM_TYPE_EQUIP_WEAPON; i <= GlobalDefine.ITEM_TYPE_EQUIP_RING; i++)
        {
            CItem pEquipItem = cInventory.GetEquipItem(i);
            if (pEquipItem == null)
            {
                continue;
            }
            // An item whose remaining time is 0 contributes nothing and raises the equip-time-end
            // notification on every call; any nonzero remaining time is counted.
            if (pEquipItem.nRemainTime == 0)
            {
                NotificationManager.ChangeStatus(GlobalDefine.NOTIFICATION_EQUIP_TIME_END, true);
            }
            else
            {
                int nEquipLevel = pEquipItem.prLevel.GetValue();
                int nEquipClass = pEquipItem.prClass.GetValue();

                for (int j = 0; j < GlobalDefine.ITEM_OPTION_MAX_NUM; j++)
                {
                    // A zero entry marks an unused option slot.
                    if (pEquipItem.nAddOpt[j] == 0)
                    {
                        continue;
                    }

                    int nEquipOptKind = DataUtil.GetInfo(pEquipItem.nAddOpt[j], DataManager.DT_ITEM_OPTION_IDX_APPLY);
                    if (nEquipOptKind != nKind)
                    {
                        continue;
                    }

                    nEquipInfo += cItemOptionManager.GetItemAddOptValue(nEquipLevel, nEquipClass, pEquipItem.nAddOpt[j]);
                }
            }
        }

        nEquipInfo += cItemOptionManager.GetItemSetOptValue(nKind);

        return nEquipInfo;
    }

    /// <summary>
    /// Returns 0 when no weapon is equipped or its database id is 0; otherwise it returns the
    /// weapon's class value.
    /// </summary>
    public int GetAtkClassValue()
    {
        var pEquip = cInventory.GetEquipItem(GlobalDefine.ITEM_TYPE_EQUIP_WEAPON);
        if( pEquip == null || pEquip.nDBID == 0 ) return 0;

        return pEquip.prClass.GetValue();
    }
    /// <summary>
    /// Sums class values over slots GLOVE..RING, with the same empty and zero-id skipping as
    /// GetAtkClassValue.
    /// </summary>
    public int GetDefClassValue()
    {
        int ret = 0;

        for (int i = GlobalDefine.ITEM_TYPE_EQUIP_GLOVE; i <= GlobalDefine.ITEM_TYPE_EQUIP_RING; i++)
        {
            CItem pEquip = cInventory.GetEquipItem(i);
            if (pEquip == null || pEquip.nDBID == 0) continue;
            ret += pEquip.prClass.GetValue();
        }
        return ret;
    }

    #endregion

    #region [ Passive Skill ]

    public int GetPassiveDamage()
    {
        // Each passive getter builds a fixed skill code and returns its level times the per-level
        // value, so an unlearned skill (level 0) gives 0.
        int nCode = Util.GetCode(GlobalDefine.ITEM_TYPE_USE_SKILL, 0, 5);
        int nLevel = cSkillManager.GetSkillLevel(nCode);
        int nData = DataUtil.GetInfo(nCode, DataManager.DT_SKILL_INFO_IDX_NEXT_VALUE);

        return nLevel * nData;
    }

    public int GetPassiveUseMP()
    {
        int nCode = Util.GetCode(GlobalDefine.ITEM_TYPE_USE_SKILL, 0, 6);
        int nLevel = cSkillManager.GetSkillLevel(nCode);
        int nData = DataUtil.GetInfo(nCode, DataManager.DT_SKILL_INFO_IDX_NEXT_VALUE);

        return nLevel * nData;
    }

    public int GetPassiveExp()
    {
        int nCode = Util.GetCode(GlobalDefine.ITEM_TYPE_USE_SKILL, 0, 7);
        int nLevel = cSkillManager.GetSkillLevel(nCode);
        int nData = DataUtil.GetInfo(nCode, DataManager.DT_SKILL_INFO_IDX_NEXT_VALUE);

        return nLevel * nData;
    }

    #endregion

    #region [ Stat ]

    /// <summary>
    /// This is the full stat pipeline. The base, extra and buff stat points feed
    /// AbilityManager.GetStatValue, and the equipment bonus is added to that result. The buff
    /// percentage, function buff and guild buff are then applied. The other two *AbilityValue
    /// methods copy this structure, so a change here likely needs mirroring in them.
    /// </summary>
    public int GetHeroAbilityValue(int nKind)
    {
        // 캐릭터 연성 Level
        int nCharLevel = pSlotInfo.prLevel.GetValue();

        // 능력치 종류로 컨버터
        int nConvertStat = cAbilityManager.GetStatKind(nKind);

        // 기본 능력치 구하기
        int nStat = GetBasicStatInfo(nConvertStat);
        int nPlusStat = GetPlusStatInfo(nConvertStat);
        // Percentage-style stat buffs are computed from the base stat alone, nStat.
        int nBuffStat = GetBuffStatInfo(nConvertStat, nStat);

        // 유저 Stat 정보 계산
        int nUserStat = (nStat + nPlusStat + nBuffStat);

        // 유저에게 적정 능력치 구하기
        int nAbility = cAbilityManager.GetStatValue(nKind, nCharLevel, nUserStat, pSlotInfo.nClass);

        // 장비착용으로 인한 능력치 구하기
        int nEquipBonus = GetEquipValue(nKind, nAbility);

        // 길드 스킬에서 얻는 능력치 구하기
        int nSkillBonus = 0;

        // 추가된 갯수
        int nSum =  nAbility + nEquipBonus + nSkillBonus;

        // Buff 영향의 능력치
        int nBuff = GetBuffValue(nKind);

        // 길드스킬 버프
        int nFuncBuff = cBuffManager.GetFuncAbilityValue(nKind);

        // 길드 버프 적용
        int nGuildKind = cGuildSkillManager.GetGuildBuffKind(nKind);
        int nGuildValue = cGuildSkillManager.Get_GuildBuffValue(nGuildKind);

        // For LEVELMIN and LEVELMAX, the function buff and a tenth of the guild value are added
        // flat; for example, a guild value of 30 adds 3. For every other kind they join nBuff,
        // which scales nSum per mille: nSum 1000 with nBuff 50 becomes 1000 + 50000/1000 = 1050.
        if((nKind == GlobalDefine.HUMAN_STT_LEVELMIN) || (nKind == GlobalDefine.HUMAN_STT_LEVELMAX))
        {
            nSum += (nFuncBuff + (nGuildValue/10));
        }
        else
        {
            nBuff += (nFuncBuff + nGuildValue);
        }

        // 버프는 연산식이 다름
        nSum += (nSum * nBuff) / 1000;

        return nSum;
    }
    /// <summary>
    /// Same pipeline as GetHeroAbilityValue, but the base stat includes InvestStatManager's
    /// temporary investment, so percentage stat buffs also scale from that raised base.
    /// </summary>
    public int GetInvestHeroAbilityValue(int nKind)
    {
        // 캐릭터 연성 Level
        int nCharLevel = pSlotInfo.prLevel.GetValue();

        // 능력치 종류로 컨버터
        int nConvertStat = cAbilityManager.GetStatKind(nKind);

        // 기본 능력치 구하기
        int nStat = GetBasicStatInfo(nConvertStat)+ InvestStatManager.Instance.GetTempInvest(nConvertStat);
        int nPlusStat = GetPlusStatInfo(nConvertStat);
        int nBuffStat = GetBuffStatInfo(nConvertStat, nStat);

        // 유저 Stat 정보 계산
        int nUserStat = (nStat + nPlusStat + nBuffStat);

        // 유저에게 적정 능력치 구하기
        int nAbility = cAbilityManager.GetStatValue(nKind, nCharLevel, nUserStat, pSlotInfo.nClass);

        // 장비착용으로 인한 능력치 구하기
        int nEquipBonus = GetEquipValue(nKind, nAbility);

        // 길드 스킬에서 얻는 능력치 구하기
        int nSkillBonus = 0;

        // 추가된 갯수
        int nSum = nAbility + nEquipBonus + nSkillBonus;

        // Buff 영향의 능력치
        int nBuff = GetBuffValue(nKind);

        // 길드스킬 버프
        int nFuncBuff = cBuffManager.GetFuncAbilityValue(nKind);

        // 길드 버프 적용
        int nGuildKind = cGuildSkillManager.GetGuildBuffKind(nKind);
        int nGuildValue = cGuildSkillManager.Get_GuildBuffValue(nGuildKind);

        if ((nKind == GlobalDefine.HUMAN_STT_LEVELMIN) || (nKind == GlobalDefine.HUMAN_STT_LEVELMAX))
        {
            nSum += (nFuncBuff + (nGuildValue / 10));
        }
        else
        {
            nBuff += (nFuncBuff + nGuildValue);
        }

        // 버프는 연산식이 다름
        nSum += (nSum * nBuff) / 1000;

        return nSum;
    }

    /// <summary>
    /// A variant without buff stats, buff percentages, function buffs or guild buffs. It keeps the
    /// equipment bonus and applies the pet bonus as per mille: a pet bonus of 5 becomes 50, or +5%.
    /// </summary>
    public int GetHeroBasicAbility(int nKind)
    {
        // 캐릭터 연성 Level
        int nCharLevel = pSlotInfo.prLevel.GetValue();

        // 능력치 종류로 컨버터
        int nConvertStat = cAbilityManager.GetStatKind(nKind);

        // 기본 능력치 구하기
        int nStat = GetBasicStatInfo(nConvertStat);
        int nPlusStat = GetPlusStatInfo(nConvertStat);

        // 유저 Stat 정보 계산
        int nUserStat = nStat + nPlusStat;

        // 유저에게 적정 능력치 구하기
        int nAbility = cAbilityManager.GetStatValue(nKind, nCharLevel, nUserStat, pSlotInfo.nClass);

        // 장비착용으로 인한 능력치 구하기
        int nEquipBonus = GetEquipValue(nKind, nAbility);

        // 길드 스킬에서 얻는 능력치 구하기
        int nSkillBonus = 0;

        int nPetBonus = Get_PetBonusValue(nKind) * 10;

        // 추가된 갯수
        int nSum = nAbility + nEquipBonus + nSkillBonus;
        nSum += nSum * (nPetBonus) / 1000;

        return nSum;
    }

    public int GetInvestStat(int nKind)
    {
        // nKind indexes the invested-stat array directly, so it must be a valid index.
        return pSlotInfo.prInvestStat[nKind].GetValue();
    }

    public int GetBasicStatInfo(int nKind)
    {
        // The class table row is nClass - 1 and the column is TOP + nKind. The same nKind also
        // indexes the invest and elixir arrays, so it must fit all three.
        int nAbility = DataUtil.GetInfo(DataManager.DataIndex.DT_CHAR_INIT_STAT, 0, pSlotInfo.nClass - 1, DataManager.DT_CHAR_INIT_STAT_IDX_TOP + nKind);
        int nInvest = GetInvestStat(nKind) + pSlotInfo.prInvestElixir[nKind].GetValue();

        return nAbility + nInvest;
    }

    /// <summary>
    /// Returns 0 when no costume is equipped, and also when it has expired, which raises the
    /// equip-time-end notification. Otherwise it reads three effect types and three values from the
    /// avatar table. Types below ITEM_AVATAR_EFFECT_VISIBLE_TYPE, or not equal to nKind, are
    /// skipped; each match adds AbilityManager.GetCostumeValue for the costume's class.
    /// </summary>
    public int GetAvatarAbilityValue(int nKind)
    {
        int nResult = 0;

        CItem pItem = cInventory.GetEquipItem(GlobalDefine.ITEM_TYPE_EQUIP_COSTUME);
        if (pItem == null)
        {
            return nResult;
        }

        if (pItem.nRemainTime == 0)
        {
            NotificationManager.ChangeStatus(GlobalDefine.NOTIFICATION_EQUIP_TIME_END, true);
            return nResult;
        }

        int[] nType = DataUtil.GetInfoArray(pItem.nCode, DataManager.DT_AVATAR_LIST_VALUE_3, 3);
        int[] nValue = DataUtil.GetInfoArray(pItem.nCode, DataManager.DT_AVATAR_LIST_VALUE_6, 3);

        for (int i = 0; i < 3; i++)
        {
            if (nType[i] < GlobalDefine.ITEM_AVATAR_EFFECT_VISIBLE_TYPE ||
                nType[i] != nKind)
            {
                continue;
            }

            nResult += cAbilityManager.GetCostumeValue(pItem.prClass.GetValue(), nValue[i]);
        }

        return nResult;
    }

    /// <summary>
    /// Adds stat points from passives and item options (both stored at ten times scale, hence /10),
    /// the costume's equip info for this kind, and the pet bonus. The pet bonus is added for every
    /// nKind, unlike Get_PetBonusValue.
    /// </summary>
    public int GetPlusStatInfo(int nKind)
    {
        int nResult = 0;

        CItem pItem = cInventory.GetEquipItem(GlobalDefine.ITEM_TYPE_EQUIP_COSTUME);

        int nAddOptTypeStat = cItemOptionManager.Get_AddOptTypeStat(nKind);

        // 패시브 스킬 체크
        nResult += this.GetPassiveStatInfo(nKind) / 10;
        // 아이템 옵션 체크
        nResult += this.GetItemAddOptValue(nAddOptTypeStat) / 10;

        if (pItem != null)
        {
            nResult += cItemManager.GetEquipInfo(pItem, nKind);
        }
        // 펫 보너스 체크
        nResult += cPetManager.GetPetBonus();

        return nResult;
    }

    public int GetPassiveStatInfo(int nKind)
    {
        int nResult = 0;

        // Only kinds 0..2 have passive stat skills, whose fixed numbers are nKind + 1; any other
        // kind gives 0.
        if (nKind < 0 || nKind > 2)
        {
            return nResult;
        }

        int nSkillCode = Util.GetCode(GlobalDefine.ITEM_TYPE_USE_SKILL, 0, nKind + 1);
        int nSkillLevel = cSkillManager.GetSkillLevel(nSkillCode);
        int nData = DataUtil.GetInfo(nSkillCode, DataManager.DT_SKILL_INFO_IDX_NEXT_VALUE);

        nResult += nSkillLevel * nData;

        return nResult;
    }

    /// <summary>
    /// Walks one buff slot per row of the DT_SKILL_BUFF table; slot i pairs with skill number i. An
    /// active buff is worth col19/10 + ADJ/10 × (nValue - 1). For example, 50 and 20 with nValue 3
    /// give 5 + 2×2 = 9. It adds that when its type minus 1 equals nKind, or for type 6 on every
    /// kind, or as per mille of nBasicStat for type 7.
    /// </summary>
    public int GetBuffStatInfo(int nKind, int nBasicStat)
    {
        int nMaxFunc = DataUtil.GetCount(DataManager.DataIndex.DT_SKILL_BUFF, 0);       // 기능성 버프 Max
        int nResult = 0;

        CHeroObj pHero = cHero.m_pHero;

        for (int i = 0; i < nMaxFunc; i++)
        {
            CBuffInfo pBuffInfo = pHero.pSkillBuff[i];

            if (pBuffInfo.nRemainTime <= 0)
            {
                continue;
            }
            int nSkillCode = Util.GetCode(GlobalDefine.ITEM_TYPE_USE_SKILL, 0, i);
            int nAbilityType = DataUtil.GetInfo(nSkillCode, DataManager.DT_SKILL_INFO_IDX_BUFF_TYPE);
            int nNextValue = DataUtil.GetInfo(nSkillCode, 19) / 10;
            int nAdjValue = DataUtil.GetInfo(nSkillCode, DataManager.DT_SKILL_INFO_IDX_ADJ_VALUE) / 10;
            int nValue = pBuffInfo.nValue;

            if (nKind == nAbilityType-1)
            {
                nResult += (nNextValue + nAdjValue * (nValue - 1));
            }
            else if (nAbilityType == 6)
            {
                nResult += (nNextValue + nAdjValue * (nValue - 1));
            }
            else if (nAbilityType == 7)
            {
                nResult += ((nNextValue + nAdjValue * (nValue - 1)) * nBasicStat / 1000);
            }
        }

        CBuffInfo pSpecialBuff = pHero.pSpecialBuff[GlobalDefine.SPECIAL_BUFF_OTHER_INT_UP];

        if( pSpecialBuff.nRemainTime > 0)
        {
            // While this special buff is active, a fifth of the base stat is added; a base of 250
            // adds 50.
            nResult += nBasicStat/5;
        }

		int nGuildSkillKind = cGuildSkillManager.GetGuildBuffStat(nKind);
		int nGuildValue = cGuildSkillManager.Get_GuildBuffValue(nGuildSkillKind);

		// The guild stat buff value is also scaled down by 10 into stat points.
		nResult += nGuildValue/10;

        return nResult;
    }

    /// <summary>
    /// Sums equip info over equipment slots 0..8. For HP and MANA that sum is treated as per mille
    /// of nStatValue; for example, 100 on an ability of 2000 gives 200. Option points divided by 10
    /// are then added, and kind 9 also adds the costume's attack-damage effect.
    /// </summary>
    public int GetEquipValue(int nKind, int nStatValue)
    {
        int nResult = 0;

        // 아이템 착용에서 체크
        for (int i = 0; i < 9; i++)
        {
            CItem pItem = cInventory.GetEquipItem(i);
            if (pItem == null)
            {
                continue;
            }

            nResult += cItemManager.GetEquipInfo(pItem, nKind);
        }

        if (nKind == GlobalDefine.HUMAN_STT_HP || nKind == GlobalDefine.HUMAN_STT_MANA)
        {
            nResult = (nResult * nStatValue / 1000);
        }

        nResult += GetItemAddOptValue(cItemOptionManager.Get_AddOptTypeAbility(nKind)) / 10;

        if (nKind == 9)
        {
            nResult += GetAvatarAbilityValue(GlobalDefine.ITEM_AVATAR_EFFECT_ATT_DMG_UP);
        }

        return nResult;
    }
    
    /// <summary>
    /// Returns a per-mille value that GetHeroAbilityValue applies to its sum. Only active buffs of
    /// kind ADD_ABILITY count: their type minus 10 must match nKind, or nKind must be 0..2 for type
    /// 9. The values are used unscaled, and the pet bonus is added times 10.
    /// </summary>
    public int GetBuffValue(int nKind)
    {
        int nMax = DataUtil.GetCount(DataManager.DataIndex.DT_SKILL_BUFF, 0);           // 기능성 버프 Max
        int nResult = 0;

        for(int i =0; i < nMax; i++)
        {
            CBuffInfo pBuffInfo = cHero.m_pHero.pSkillBuff[i];
            if (pBuffInfo.nRemainTime <= 0)
            {
                continue;
            }
            
            int nSkillCode = Util.GetCode(GlobalDefine.ITEM_TYPE_USE_SKILL, 0, i);
            int nAbilityType = DataUtil.GetInfo(nSkillCode, DataManager.DT_SKILL_INFO_IDX_BUFF_TYPE);
            int nBuffKind = DataUtil.GetInfo(nSkillCode, DataManager.DT_SKILL_INFO_IDX_BUFF_KIND);
            int nNextValue = DataUtil.GetInfo(nSkillCode, 19);
            int nAdjValue = DataUtil.GetInfo(nSkillCode, DataManager.DT_SKILL_INFO_IDX_ADJ_VALUE);

            if (nBuffKind == GlobalDefine.eBUFF_KIND_ADD_ABILITY)
            {
                if (nKind == (nAbilityType - 10))
                {
                    nResult += (nNextValue + nAdjValue * (pBuffInfo.nValue - 1));
                }
                // 애니마족 능력치 처리
                else if (nKind >= 0 && nKind <= 2 && nAbilityType == 9)
                {
                    nResult += (nNextValue + nAdjValue * (pBuffInfo.nValue - 1));
                }
            }
        }
        // Pet Bonus
        nResult += Get_PetBonusValue(nKind) * 10;

        return nResult;
    }

    public int Get_PetBonusValue(int nKind)
    {
        int nResult = 0;

        // Only kinds 0..3 and HP receive the pet bonus; every other kind gets 0.
        if (nKind == 0 || nKind == 1
            || nKind == 2 || nKind == 3
            || nKind == GlobalDefine.HUMAN_STT_HP)
        {
            nResult = cPetManager.GetPetBonus();
        }

        return nResult;
    }

    public int GetElementsDamagePerIncrease(int nKind)
    {
        // Both elemental getters return only the item add-option total for the given kind.
        int nItem = GetItemAddOptValue(nKind);      // 아이템

        int nMedalItem = 0;

        int nResult = nItem + nMedalItem;

        return nResult;
    }
    public int GetElementsDamagePerDecrease(int nKind)
    {
        int nItem = GetItemAddOptValue(nKind);      // 아이템

        int nMedalItem = 0;

        int nResult = nItem + nMedalItem;

        return nResult;
    }

    /// <summary>
    /// 레벨업시 얻는 경험치 증가
    /// </summary>
    /// <returns></returns>
    public int GetExpIncrease()
    {
        // A flat sum of avatar effect, item option, passive skill, function buff and guild buff;
        // no scaling is applied.
        int nAvatar = GetAvatarAbilityValue(GlobalDefine.ITEM_AVATAR_EFFECT_EXP_UP);
        int nItem = GetItemAddOptValue(GlobalDefine.item_add_opt_kind_exp_amount_incre);
        int nAddItem = 0;
        int nPassive = GetPassiveExp();

        int nExpBuff = cBuffManager.GetFuncBuffValue(GlobalDefine.FUNC_BUFF_EXP);

        int nGuildExp = cGuildSkillManager.Get_GuildBuffValue(GlobalDefine.eGUILD_SKILL_BUFF_KIND_GAIN_EXP);

        return nAvatar + nItem + nAddItem + nPassive + nExpBuff + nGuildExp; 
    }

    /// <summary>
    /// 레벨업시 얻는 골드 증가
    /// </summary>
    /// <returns></returns>
    public int GetGoldIncrease()
    {
        // Gold uses the same flat summing as experience, without any passive or function-buff
        // term.
        int nAvatar = GetAvatarAbilityValue(GlobalDefine.ITEM_AVATAR_EFFECT_GOLD_PLUS);
        int nItem = GetItemAddOptValue(GlobalDefine.item_add_opt_kind_gold_amount_incre);
        int nAddItem = 0;

        int nGuildGold = cGuildSkillManager.Get_GuildBuffValue(GlobalDefine.eGUILD_SKILL_BUFF_KIND_GAIN_GOLD);


        return nAvatar + nItem + nAddItem + nGuildGold;
    }

    /// <summary>
    /// 보스몬스터에게 주는 피해량 증가
    /// </summary>
    /// <returns></returns>
    public int GetPureIncrease()
    {
        int nItem = GetItemAddOptValue(GlobalDefine.item_add_opt_kind_pure_damage_pere_incre);
        int nAddItem = 0;

        return nItem + nAddItem;
    }

    /// <summary>
    /// 스킬로 주는 피해량 증가
    /// </summary>
    /// <returns></returns>
    public int GetSkillDamageIncrease()
    {
        int nItem = GetItemAddOptValue(GlobalDefine.item_add_opt_kind_skill_damage_pere_incre);
        int nAddItem = 0;

        // The weapon special counts only when its invoke check passes.
        int nWeapon_Special = Get_WeaponSpecial(GlobalDefine.WEAPON_SPECIAL_OPT_SKILL_DAMAGE, true);

        return nItem + nAddItem + nWeapon_Special;
    }
    /// <summary>
    /// 스킬로 받은 피해량 감소
    /// </summary>
    /// <returns></returns>
    public int GetSkillDamageDecrease()
    {
        int nItem = GetItemAddOptValue(GlobalDefine.item_add_opt_kind_skill_damage_per_decre);
        int nAddItem = 0;

        return nItem + nAddItem;
    }

    /// <summary>
    /// 치명타 피해량 증가
    /// </summary>
    /// <returns></returns>
    public int GetCriDamageIncrease()
    {
        int nItem = GetItemAddOptValue(GlobalDefine.item_add_opt_kind_cri_damage_pere_incre);
        int nAddItem = 0;

        return nItem + nAddItem;

    }
    /// <summary>
    /// 스킬 재사용 시간 감소
    /// </summary>
    /// <returns></returns>
    public int GetSkillCoolTime()
    {
        int nItem = GetItemAddOptValue(GlobalDefine.item_add_opt_kind_cool_time_cnt_per_decre);
        int nAddItem = 0;

        // Cooldown reduction adds the item option, the active buffs found by
        // _GetBuffCoolTimeDecrease and the guild buff.
        int nBuffCoolDown = _GetBuffCoolTimeDecrease();

        int nGuildCoolDown = cGuildSkillManager.Get_GuildBuffValue(GlobalDefine.eGUILD_SKILL_BUFF_KIND_REDUCE_SKILL_COOLTIME);



        return nItem + nAddItem + nBuffCoolDown + nGuildCoolDown;
    }
    
    //CD시간 패시브,펫,부스터 적용
    private int _GetBuffCoolTimeDecrease()
    {
        // Counts only active skill buffs whose type column equals 41, using the unscaled col19 +
        // ADJ × (nValue - 1) formula.
        int nMax = DataUtil.GetCount(DataManager.DataIndex.DT_SKILL_BUFF, 0);           // 기능성 버프 Max
        int nResult = 0;

        for (int i = 0; i < nMax; i++)
        {
            CBuffInfo pBuffInfo = cHero.m_pHero.pSkillBuff[i];
            if (pBuffInfo.nRemainTime <= 0)
            {
                continue;
            }

            int nSkillCode = Util.GetCode(GlobalDefine.ITEM_TYPE_USE_SKILL, 0, i);
            int nBuffKind = DataUtil.GetInfo(nSkillCode, DataManager.DT_SKILL_INFO_IDX_BUFF_TYPE);

            if (nBuffKind == 41)
            {
                int nNextValue = DataUtil.GetInfo(nSkillCode, 19);
                int nAdjValue = DataUtil.GetInfo(nSkillCode, DataManager.DT_SKILL_INFO_IDX_ADJ_VALUE);
                nResult += (nNextValue + nAdjValue * (pBuffInfo.nValue - 1));
            }
        }

        return nResult;
    }

    /// <summary>
    /// 공격 속도 증가
    /// </summary>
    /// <returns></returns>
    public int GetDamageIncrease()
    {

        // The result is only the guild attack-speed buff value.
        int nGuildAtkSpeed = cGuildSkillManager.Get_GuildBuffValue(GlobalDefine.eGUILD_SKILL_BUFF_KIND_IMPROVE_ATK_SPEED);


        int nResult = nGuildAtkSpeed;

        return nResult;
    }

    /// <summary>
    /// 레벨차 대미지 감소
    /// </summary>
    /// <returns></returns>
    public int GetDamageDecrease(int nKind)
    {
        int nItem = GetItemAddOptValue(nKind);
        int nBuff = 0;
        // The buff term is fixed at 0, so the result is the item option for nKind plus the guild
        // level-difference reduction.
        int nGuildDmgDecrease = cGuildSkillManager.Get_GuildBuffValue(GlobalDefine.eGUILD_SKILL_BUFF_KIND_REDUCE_DAMAGE_LEVEL);

        int nResult = nItem + nBuff + nGuildDmgDecrease;

        return nResult;
    }

    /// <summary>
    /// 이동 속도 증가
    /// </summary>
    /// <returns></returns>
    public int GetSpeedIncrease()
    {
        int nItem = GetItemAddOptValue(GlobalDefine.item_add_opt_kind_move_speed_per_incre);
        int nItemTmp = 0;

        CItem pItem_01 = cInventory.GetEquipItem(GlobalDefine.ITEM_TYPE_EQUIP_WING);
        if (pItem_01 != null)
        {
            // An equipped wing adds its FUNC_VALUE_12 directly to the item option total.
            nItemTmp = DataUtil.GetInfo(pItem_01.nCode, DataManager.DT_ITEM_INFO_IDX_FUNC_VALUE_12);
        }

        int nBuff = 0;

        int nResult = nItem + nBuff + nItemTmp;

        return nResult;
    }

    /// <summary>
    /// 용병 소환 쿨타임 감소
    /// </summary>
    /// <returns></returns>
    public int GetMerceCoolDecrease()
    {
        int nItem = GetItemAddOptValue(GlobalDefine.item_add_opt_kind_call_mercenary_time_decre);
        int nBuff = 0;

        int nResult = nItem + nBuff;

        return nResult;
    }
    
    /// <summary>
    /// 기절 시간 감소
    /// </summary>
    /// <returns></returns>
    public int GetStunTimeDecrease()
    {
        int nMedal = 0;
        int nBuff = 0;

        int nResult = nMedal + nBuff;

        return nResult;
    }
    
    /// <summary>
    /// 방어력 관통
    /// </summary>
    /// <returns></returns>
    public int GetDefIgnore()
    {
        int nAvatar = GetAvatarAbilityValue(GlobalDefine.ITEM_AVATAR_EFFECT_DEF_PENETRATION);
        int nItem = GetItemAddOptValue(GlobalDefine.item_add_opt_kind_defpenetration_incre);
        int nAddItem = 0;

        // The pet bonus is scaled by 10 here, as in GetBuffValue.
        int nPet = cPetManager.GetPetBonus() * 10;

        int nWeapon_Special = Get_WeaponSpecial(GlobalDefine.WEAPON_SPECIAL_OPT_DEF_IGNORE, true);

        int nResult = nAvatar + nItem + nAddItem + nPet + nWeapon_Special;
        return nResult;
    }

    public int GetAncientIncrease()
    {
        int nItem = GetItemAddOptValue(GlobalDefine.item_add_opt_kind_anti_damage_pere_incre);

        int nResult = nItem;
        return nResult;
    }

    public int GetAncientDecrease()
    {
        int nItem = GetItemAddOptValue(GlobalDefine.item_add_opt_kind_anti_damage_pere_decre);

        int nResult = nItem;
        return nResult;
    }

    /// <summary>
    /// 드랍 증가
    /// </summary>
    /// <returns></returns>
    public int GetDropIncrease()
    {
        int nItem = 0;

        CHeroObj pHero = cHero.m_pHero;

        // Only function-buff slot 2 is read; while it is active, its nValue times 10 is returned.
        CBuffInfo pBuffInfo = pHero.pFuncBuff[2];

        if (pBuffInfo.nRemainTime > 0)
        {
            nItem += pBuffInfo.nValue * 10;
        }

        return nItem;
    }
    
    /// <summary>
    /// Starts from the kind-9 ability value, using the temporary-investment variant when invest is
    /// true. It then adds, for each active skill buff of type 19, (col19 + ADJ × (nValue - 1)) /
    /// 10.
    /// </summary>
    public int GetCastingIncrease(bool invest)
    {
        int nResult = 0;

		// 스킬 시전 패널티를 변경한다
		if( invest == true ) {
			nResult += GetInvestHeroAbilityValue (9);
		} else {
			nResult += GetHeroAbilityValue (9);
		}

		int nMaxFunc = DataUtil.GetCount(DataManager.DataIndex.DT_SKILL_BUFF, 0);           // 기능성 버프 Max
		for (int i = 0; i < nMaxFunc; i++)
		{
			CBuffInfo pBuffInfo = cHero.m_pHero.pSkillBuff[i];
			if (pBuffInfo.nRemainTime <= 0)
			{
				continue;
			}

			int nSkillCode = Util.GetCode(GlobalDefine.ITEM_TYPE_USE_SKILL, 0, i);

			int nBuffKind = DataUtil.GetInfo (nSkillCode, DataManager.DT_SKILL_INFO_IDX_BUFF_TYPE);
			if (nBuffKind == 19) {
				int nNextValue = DataUtil.GetInfo (nSkillCode, 19);
				int nAdjValue = DataUtil.GetInfo (nSkillCode, DataManager.DT_SKILL_INFO_IDX_ADJ_VALUE);
				nResult += ((nNextValue + nAdjValue * (pBuffInfo.nValue - 1)) / 10);
			}
		}

        return nResult;
    }
    #endregion

    #region [2D Map Check]

    public bool isAllImmune()
    {
        bool result = false;

        // True in any game mode other than 0, and during the tutorial.
        if (cGameInfoManager.m_nGameMode != 0
            || Singleton<TutorialController>.Instance.IsTutorial())
        {
            result = true;
        }

        return result;
    }
    #endregion

    #region [ Level ]    

    public long GetLevelScore()
    {
        int nLevel = pSlotInfo.prLevel.GetValue();
        int nExp = pSlotInfo.prCurExp.GetValue();

        // The 1000000000L literal makes the multiplication long, so it cannot overflow int. Level
        // dominates the score while experience stays below 10^9; level 42 with 12345 experience
        // gives 42000012345.
        return nLevel * 1000000000L + nExp;
    }

    #endregion
}
