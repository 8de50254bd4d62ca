/*
 * Swaps the hero in and out of temporary "transform" setups chosen from the current map number and
 * the number taken from a quest code. GameMode_Setting and ScriptGameMode_Setting decide which
 * mode applies, and IsTransFormMap answers the same question without acting. SetTransformMode
 * carries out the switch. Before the first switch away from normal play, SetBeforeSaveMode
 * snapshots the real class, level, look, equipment and hotkeys into m_pTransformMode. Leaving for
 * GAMEMODE_NORMAL restores that snapshot. Initialize must run before any switch, because the
 * cached manager fields stay null until then.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameInfoManager
{

    /// <summary>
    /// Mode ids compared against m_nGameMode; GAMEMODE_NORMAL (0) is the only mode that restores
    /// the saved state, and every other value counts as transformed.
    /// </summary>
    public const int GAMEMODE_NORMAL = 0;
    public const int GAMEMODE_HERO = 1;
    public const int GAMEMODE_DEVELOPER = 2;
    public const int GAMEMODE_KNIGHT = 3;
    public const int GAMEMODE_DEFCON = 4;
    public const int GAMEMODE_DENIAN = 5;
    public const int GAMEMODE_CLASSCHANGE = 6;
    /// <summary>
    /// Used only as an offset in the DEFCON texture name, so job 2 loads "zc_012".
    /// </summary>
    const int MAX_GAMECLASS_COUNT = 10;

    /// <summary>
    /// Changed only at the end of SetTransformMode, so while a switch runs it still holds the
    /// previous mode.
    /// </summary>
    public int m_nGameMode { get; set; }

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
    /// Snapshot of the untransformed hero plus the one invested stat that was overwritten; filled
    /// by SetBeforeSaveMode and _StatTransformSetting, consumed by the GAMEMODE_NORMAL branch.
    /// </summary>
    public CTransformMode m_pTransformMode = new CTransformMode();

    /// <summary>
    /// Indexed by job (nClass - 1) / 3, so only jobs 0 to 4 have an entry; gives the class used by
    /// GAMEMODE_DENIAN, e.g. job 1 maps to class 8.
    /// </summary>
    int[] nTransformClass = { 5, 8, 2, 14, 11 };
    /// <summary>
    /// Indexed by class minus one; picks which invested stat slot a transformed class gets its
    /// level-based points in.
    /// </summary>
    int[] nTransformClassStat = { 0, 0, 0, 2, 2, 2, 0, 0, 2 };
    /// <summary>
    /// Two rows per job: row 2*job is used for HERO, and row 2*job+1 for DEVELOPER, while
    /// CLASSCHANGE uses 2*job plus its experience index. Each row holds one item number for each of
    /// the nine equipment slots.
    /// </summary>
    int[][] nTransformEquipNo = new int[10][];




    /// <summary>
    /// Private constructor, so Instance is the only way to obtain the object; it fills all ten
    /// equipment rows.
    /// </summary>
    GameInfoManager()
    {
        nTransformEquipNo[0] = new int[] { 16, 12, 12, 12, 12, 6, 6, 1, 20 };
        nTransformEquipNo[1] = new int[] { 23, 12, 12, 12, 12, 6, 6, 0, 1 };

        nTransformEquipNo[2] = new int[] { 41, 26, 26, 26, 26, 6, 6, 1, 21 };
        nTransformEquipNo[3] = new int[] { 48, 26, 26, 26, 26, 6, 6, 0, 4 };

        nTransformEquipNo[4] = new int[] { 66, 40, 40, 40, 40, 6, 6, 1, 22 };
        nTransformEquipNo[5] = new int[] { 73, 40, 40, 40, 40, 6, 6, 0, 7 };

        nTransformEquipNo[6] = new int[] { 91, 54, 54, 54, 54, 6, 6, 1, 23 };
        nTransformEquipNo[7] = new int[] { 98, 54, 54, 54, 54, 6, 6, 0, 10 };

        nTransformEquipNo[8] = new int[] { 116, 68, 68, 68, 68, 6, 6, 1, 24 };
        nTransformEquipNo[9] = new int[] { 123, 68, 68, 68, 68, 6, 6, 0, 13 };

    }
    private static GameInfoManager _instance = null;
    /// <summary>
    /// Creates the single instance on first access; Initialize still has to be called separately.
    /// </summary>
    public static GameInfoManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameInfoManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Caches the other singletons and the slot info that SetTransformMode and its helpers use
    /// without null checks.
    /// </summary>
    public  void Initialize()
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


    /// <summary>
    /// Only calls SetTransformMode when the mode has to change, so repeated calls on the same map
    /// and quest do nothing. On map 134 or 0 it can only enter HERO and never leaves it. The other
    /// listed maps enter their mode when the quest number matches and drop back to normal
    /// otherwise. Any unlisted map forces normal.
    /// </summary>
    public  void GameMode_Setting(CQuestInfo pQuestInfo, int nMap)
    {
        int nNo = Util.GetNo(pQuestInfo.nCode);

        if (nMap == 134 || nMap == 0)
        {
            if (nNo == 0)
            {
                if (m_nGameMode == GAMEMODE_NORMAL)
                    SetTransformMode(GAMEMODE_HERO);
            }
        }
        else if (nMap == 133)
        {
            // Each branch first checks whether the hero is still normal; if so it only enters, and
            // if already transformed it only leaves, so the snapshot is never retaken
            // mid-transform.
            if (m_nGameMode == GAMEMODE_NORMAL)
            {
                if (nNo == 199)
                {
                    SetTransformMode(GAMEMODE_DEVELOPER);
                }
            }
            else
            {
                if (nNo != 199)
                {
                    SetTransformMode(GAMEMODE_NORMAL);
                }
            }
        }
        else if (nMap == 138)
        {
            if (m_nGameMode == GAMEMODE_NORMAL)
            {
                if (nNo >= 115 && nNo <= 116)
                {
                    SetTransformMode(GAMEMODE_KNIGHT);
                }
            }
            else
            {
                if (nNo < 115 || nNo > 116)
                {
                    SetTransformMode(GAMEMODE_NORMAL);
                }
            }
        }
        else if (nMap == 40)
        {
            if (m_nGameMode == GAMEMODE_NORMAL)
            {
                if (nNo == 124)
                {
                    SetTransformMode(GAMEMODE_DEFCON);
                }
            }
            else
            {
                if (nNo != 124)
                {
                    SetTransformMode(GAMEMODE_NORMAL);
                }
            }
        }
        else if (nMap == 43)
        {
            if (m_nGameMode == GAMEMODE_NORMAL)
            {
                if (nNo == 126)
                {
                    SetTransformMode(GAMEMODE_DEFCON);
                }
            }
            else
            {
                if (nNo != 126)
                {
                    SetTransformMode(GAMEMODE_NORMAL);
                }
            }
        }
        else if (nMap == 137)
        {
            if (m_nGameMode == GAMEMODE_NORMAL)
            {
                if (nNo == 111)
                {
                    SetTransformMode(GAMEMODE_DENIAN);
                }
            }
            else
            {
                if (nNo != 111)
                {
                    SetTransformMode(GAMEMODE_NORMAL);
                }
            }
        }
        else if (nMap == 161)
        {
            // Map 161 enters CLASSCHANGE for any quest number.
            if (m_nGameMode == GAMEMODE_NORMAL)
            {
                SetTransformMode(GAMEMODE_CLASSCHANGE);
            }
        }
        else
        {
            // Leaving a transform map for any other map restores the saved character.
            if (m_nGameMode != GAMEMODE_NORMAL)
            {
                SetTransformMode(GAMEMODE_NORMAL);
            }
        }
    }

    /// <summary>
    /// Script-driven variant of GameMode_Setting with looser rules: map 133 also accepts a
    /// secondary code, map 138 accepts 114 as well, maps 40 and 43 only ever return to normal, map
    /// 137 enters DENIAN for any quest, and map 161 is not special, so it falls to the reset
    /// branch.
    /// </summary>
    public void ScriptGameMode_Setting(CQuestInfo pQuestInfo, int nMap)
    {
        int nNo = Util.GetNo(pQuestInfo.nCode);

        if (nMap == 134 || nMap == 0)
        {
            if (nNo == 0)
            {
                if (m_nGameMode == GAMEMODE_NORMAL)
                    SetTransformMode(GAMEMODE_HERO);
            }
        }
        else if (nMap == 133)
        {
            // Secondary quest number read from field 15 of the quest data; either it or the main
            // number equal to 199 keeps the hero in DEVELOPER.
            int nSubNo = Util.GetNo(DataUtil.GetInfo(pQuestInfo.nCode, 15));

            if (m_nGameMode == GAMEMODE_NORMAL)
            {
                if (nSubNo == 199 || nNo == 199)
                {
                    SetTransformMode(GAMEMODE_DEVELOPER);
                }
            }
            else
            {
                if (nSubNo != 199 && nNo != 199)
                {
                    SetTransformMode(GAMEMODE_NORMAL);
                }
            }
        }
        else if (nMap == 138)
        {
            if (m_nGameMode == GAMEMODE_NORMAL)
            {
                if (nNo >= 114 && nNo <= 116)
                {
                    SetTransformMode(GAMEMODE_KNIGHT);
                }
            }
            else
            {
                if (nNo < 114 || nNo > 116)
                {
                    SetTransformMode(GAMEMODE_NORMAL);
                }
            }
        }
        else if (nMap == 40 || nMap == 43)
        {
            if (m_nGameMode != GAMEMODE_NORMAL)
            {
                SetTransformMode(GAMEMODE_NORMAL);
            }
        }
        else if (nMap == 137)
        {
            if (m_nGameMode == GAMEMODE_NORMAL)
            {
                SetTransformMode(GAMEMODE_DENIAN);
            }
        }
        else
        {
            if (m_nGameMode != GAMEMODE_NORMAL)
            {
                SetTransformMode(GAMEMODE_NORMAL);
            }
        }
    }

    /// <summary>
    /// Applies nMode to the hero and records it in m_nGameMode. Buffs are always cleared first.
    /// Every non-normal mode snapshots state first, and HERO, DEVELOPER, DENIAN and CLASSCHANGE
    /// then rebuild stats, equipment and skills through the two helpers. KNIGHT and DEFCON only
    /// replace sprites and keep class and equipment.
    /// </summary>
    public void SetTransformMode(int nMode)
    {
        CHeroObj pHero = cHero.m_pHero;

        // Computed from the class before any branch changes it, e.g. class 4 gives job 1, the row
        // base for the equipment and class tables.
        int nJob = (pSlotInfo.nClass - 1) / 3;
        // Job of the DENIAN class, e.g. job 1 maps to class 8, giving trans-job 2 and equipment
        // row 4.
        int nTransJob = (nTransformClass[nJob] - 1) / 3;
        int nBaseAvatar = cHeroAbilityManager.GetAvatar(pSlotInfo.nClass);
        int nBaseCostume = cHeroAbilityManager.GetCostume(0);

        // Runs for every mode, including the return to normal.
        cHero.HeroDie_BuffInit();
        if (nMode == GAMEMODE_NORMAL)
        {
            // Restores the snapshot; the invested stat is put back only when a transform recorded
            // one (kind >= 0), and the kind is then reset to -1 so a second restore leaves the
            // stat alone.
            pSlotInfo.nClass = m_pTransformMode.nClass;
            pSlotInfo.prLevel.SetValue(m_pTransformMode.nLevel);
            pSlotInfo.nWeapon = m_pTransformMode.nWeapon;
            pSlotInfo.nWing = m_pTransformMode.nWing;
            pSlotInfo.nAvatar = m_pTransformMode.nAvatar;

            if (m_pTransformMode.nInvestKind >= 0)
                pSlotInfo.prInvestStat[m_pTransformMode.nInvestKind].SetValue(m_pTransformMode.nInvestValue);
            m_pTransformMode.nInvestKind = -1;
            m_pTransformMode.nInvestValue = 0;

            cSkillManager.SetSkill_Init();

            // Removes the nine temporary items that _TransformSetting created with ids from this
            // same base plus the slot index 0 to 8.
            long nDBID = 2251799813685248L;
            for (int i = 0; i < 9; i++)
            {
                cInventory.RemoveItem(nDBID + i);
            }

            // Puts the saved equipment ids and hotkeys back only after the temporary items are
            // gone.
            Util.ArrayCopy(m_pTransformMode.nItemDBID, cInventory.pEquipItems, 9);
            HotkeyManager.Instance.m_nChangeHotkey = m_pTransformMode.nChangeHotkey;
            Util.ArrayCopy(m_pTransformMode.nHotkey, 0, cHotkeyManager.m_nHotkey, 10);

            // Clearing the flag lets the next transformation take a fresh snapshot.
            m_pTransformMode.bBeforeSave = false;
            cHero.CharSummon_Release();

            cHero.Hero_ReLoad();
            cHero.CoolTime_Init();
        }
        else if (nMode == GAMEMODE_HERO)
        {
            // Example: class 4 (job 1) becomes class 5 at level 90 with equipment row 2.
            SetBeforeSaveMode();

            int nEquipIndex = (nJob << 1);
            int nHotkeyIndex = (nJob << 1);

            pSlotInfo.nClass = nJob * 3 + 2;
            pSlotInfo.prLevel.SetValue(90);

            _StatTransformSetting();
            _TransformSetting(nMode, nEquipIndex, nHotkeyIndex);
        }
        else if (nMode == GAMEMODE_DEVELOPER)
        {
            SetBeforeSaveMode();

            int nEquipIndex = (nJob << 1) + 1;
            int nHotkeyIndex = (nJob << 1) + 1;

			pSlotInfo.nClass = nJob * 3 + 3;
            pSlotInfo.prLevel.SetValue(90);

            _StatTransformSetting();
            _TransformSetting(nMode, nEquipIndex, nHotkeyIndex);
        }
        else if (nMode == GAMEMODE_KNIGHT)
        {
            // Only the hero's sprite and texture are replaced; class, level, stats and equipment
            // are untouched.
            SetBeforeSaveMode();

            CharacterLoader.Release(pHero.pSpr);
            SpriteLoader.LoadSprite(pHero.pSpr, AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.NPC), string.Format("msd_n_{0:D3}", 70), null);
            TextureLoader.Load(pHero.pSpr.pImg[0], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.MONSTER), string.Format("z_{0:D3}", 82));
        }
        else if (nMode == GAMEMODE_DEFCON)
        {
            SetBeforeSaveMode();

            // Fixed monster kind whose sprite and image numbers name the body sprite, palette and
            // effect sprite loaded below.
            int nMonKind = 61094;
            CMonSprInfo pMonSprInfo = Monster.GetMonsterSpriteNo(nMonKind);
            string sImage = string.Format("msd_z_{0:D3}", pMonSprInfo.nSprNo);
			string sPalette = string.Format("z_{0:D3}", pMonSprInfo.nImgNo);
            SpriteLoader.LoadSprite(pHero.pSpr, AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.MONSTER), sImage, sPalette);
			TextureLoader.Load(pHero.pSpr.pImg[1], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.MONSTER), string.Format("zc_{0:D3}", MAX_GAMECLASS_COUNT + nJob));

            string sEffectImage = string.Format("msd_zn_{0:D3}", pMonSprInfo.nImgNo);
            string sEffectPalette = string.Format("zn_{0:D3}", pMonSprInfo.nImgNo);
            SpriteLoader.LoadSprite(pHero.pEffectSpr, AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.MONSTER), sEffectImage, sEffectPalette);

            pHero.nFinalAttack = 0;
            // Hit size is re-measured from the newly loaded sprite.
            pHero.nWidth = Util.GetObjectWidth(pHero.pSpr, 0);
            pHero.nHeight = Util.GetObjectHeight(pHero.pSpr, 0);

            if (nBaseCostume < 0)
            {
                nBaseCostume = Util.GetBasicWeapon(pSlotInfo.nClass);
            }
        }
        else if (nMode == GAMEMODE_DENIAN)
        {
            SetBeforeSaveMode();

            int nEquipIndex = (nTransJob << 1);
            int nHotkeyIndex = (nTransJob << 1);

            // DENIAN switches to the mapped class of another job, so its equipment row comes from
            // the trans-job, not the hero's own job.
            pSlotInfo.nClass = nTransformClass[nJob];
            pSlotInfo.prLevel.SetValue(90);

            _StatTransformSetting();
            _TransformSetting(nMode, nHotkeyIndex, nEquipIndex);
        }
        else if (nMode == GAMEMODE_CLASSCHANGE)
        {
            SetBeforeSaveMode();

            // Chooses between the two classes of the job, e.g. job 1 with index 1 gives class 6
            // and equipment row 3.
            int nExperienceIndex = ChangeClassManager.Instance.m_nExperienceIndex;
            int nNoviceIndex = (nJob << 1) + nExperienceIndex;
            int nExpertIndex = (nJob << 1) + nExperienceIndex;

            pSlotInfo.nClass = nJob * 3 + 2 + nExperienceIndex;
            pSlotInfo.prLevel.SetValue(90);

            _StatTransformSetting();
            _TransformSetting(nMode, nExpertIndex, nNoviceIndex);
        }

        m_nGameMode = nMode;
    }

    /// <summary>
    /// Stores which stat slot the new class uses and its old value, then sets it to three points
    /// per level above 1, so level 90 gives 267.
    /// </summary>
    void _StatTransformSetting()
    {
        int nLevel = pSlotInfo.prLevel.GetValue();

        int _nClassStat = nTransformClassStat[pSlotInfo.nClass - 1];
        m_pTransformMode.nInvestKind = _nClassStat;
        m_pTransformMode.nInvestValue = pSlotInfo.prInvestStat[_nClassStat].GetValue();
        // Reads the level already set by the caller, so callers must set the level before calling
        // this.
        pSlotInfo.prInvestStat[_nClassStat].SetValue((nLevel - 1) * 3);
    }

    /// <summary>
    /// Builds nine temporary items with ids base+0 to base+8 from the equipment row and equips them
    /// depending on the mode, then resets skills and reloads the hero. nHotkeyIndex is accepted but
    /// not read.
    /// </summary>
    void _TransformSetting(int nMode, int nEquipIndex, int nHotkeyIndex)
    {
        long nDBID = 2251799813685248L;
        for (int i = 0; i < 9; i++)
        {
            CItem pItem = new CItem();
            int nItemCode = 0;

            // Slots 7 and 8 build codes of types 2 and 3 with a zero middle part; slots 0 to 6 use
            // type 1 with the slot index and are upgraded to 10. For example, row 2 slot 0 becomes
            // GetCode(1, 0, 41).
            if (i == 7)
            {
                nItemCode = Util.GetCode(2, 0, nTransformEquipNo[nEquipIndex][i]);
                cItemManager.SetTransformItemInfo(pItem, nDBID + i, nItemCode, 0, 1);
            }
            else if (i == 8)
            {
                nItemCode = Util.GetCode(3, 0, nTransformEquipNo[nEquipIndex][i]);
                cItemManager.SetTransformItemInfo(pItem, nDBID + i, nItemCode, 0, 1);
            }
            else
            {
                nItemCode = Util.GetCode(1, i, nTransformEquipNo[nEquipIndex][i]);
                cItemManager.SetTransformItemInfo(pItem, nDBID + i, nItemCode, 5, 80);
                pItem.prUpGrade.SetValue(10);
            }

            // In HERO, DEVELOPER and CLASSCHANGE, slot 8 is emptied and slot 7's item is built but
            // neither equipped nor added; in DENIAN slots 0 to 6 and 8 are equipped.
            if (nMode == GAMEMODE_HERO || nMode == GAMEMODE_DEVELOPER || nMode == GAMEMODE_CLASSCHANGE)
            {

                if (i == 8)
                {
                    cInventory.pEquipItems[i] = 0;
                }
                else if (i != 7)
                {
                    cInventory.pEquipItems[i] = pItem.nDBID;
                    cInventory.AddTempItem(pItem);
                }
            }
            else if (nMode == GAMEMODE_DENIAN)
            {
                if (i != 7)
                {
                    cInventory.pEquipItems[i] = pItem.nDBID;
                    cInventory.AddTempItem(pItem);
                }
            }
        }

        // Skills are reset after the new class and equipment are in place, before the hero reload.
        cSkillManager.SetSkill_Init();

        // CLASSCHANGE forces the changed-hotkey setting to 1; the earlier value is kept in the
        // snapshot.
        if (nMode == GAMEMODE_CLASSCHANGE)
        {
            HotkeyManager.Instance.m_nChangeHotkey = 1;
        }

        cHero.Hero_ReLoad();
        cHero.CoolTime_Init();
    }

    /// <summary>
    /// Captures class, level, look, nine equipment ids and ten hotkeys from the live character.
    /// </summary>
    public void SetBeforeSaveMode()
    {
        // Only the first call since the last return to normal saves anything, so chaining
        // transforms keeps the real character's data rather than a transformed one.
        if (m_pTransformMode.bBeforeSave) return;

        m_pTransformMode.nClass = pSlotInfo.nClass;
        m_pTransformMode.nLevel = pSlotInfo.prLevel.GetValue();
        m_pTransformMode.nWeapon = pSlotInfo.nWeapon;
        m_pTransformMode.nWing = pSlotInfo.nWing;
        m_pTransformMode.nAvatar = pSlotInfo.nAvatar;
        Util.ArrayCopy(cInventory.pEquipItems, m_pTransformMode.nItemDBID, 9);
        m_pTransformMode.nChangeHotkey = HotkeyManager.Instance.m_nChangeHotkey;
        Util.ArrayCopy(cHotkeyManager.m_nHotkey, 0, m_pTransformMode.nHotkey, 10);

        m_pTransformMode.bBeforeSave = true;
    }

    /// <summary>
    /// Uses the current main quest and the same map and quest-number conditions as
    /// GameMode_Setting, but returns false for map 161 and every unlisted map; it changes nothing.
    /// </summary>
    public bool IsTransFormMap(int nMap)
    {
        CQuestInfo pCurMainQuest = cQuestManager.m_pCurMainQuest;
        int nNo = Util.GetNo(pCurMainQuest.nCode);
        bool bTransform = false;
        if (nMap == 134 || nMap == 0)
        {
            if (nNo == 0)
            {
                bTransform = true;
            }
        }
        else if (nMap == 133)
        {
            if (nNo == 199)
            {
                bTransform = true;
            }
        }
        else if (nMap == 138)
        {
            if (nNo >= 115 && nNo <= 116)
            {
                bTransform = true;
            }
        }
        else if (nMap == 40)
        {
            if (nNo == 124)
            {
                bTransform = true;
            }
        }
        else if (nMap == 43)
        {
            if (nNo == 126)
            {
                bTransform = true;
            }
        }
        else if (nMap == 137)
        {
            if (nNo == 111)
            {
                bTransform = true;
            }
        }
        return bTransform;
    }
}
