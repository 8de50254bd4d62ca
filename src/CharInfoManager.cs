/*
 * Computes a character's skills, cooldowns and combat stats from a CCharInfo and the data tables
 * read through DataUtil, and loads or frees the sprites of the held character m_pCharInfo.
 * Initialize caches the other manager singletons and must run before any method that uses them,
 * such as EquipItem_Init, EquipPet_Init or the stat getters. Stat getters stack:
 * GetCharAbilityValue combines base, invested and elixir stats with passive skills, item
 * add-options, set bonuses, the avatar and pets. Several of these paths reset and refill shared
 * state in SetItemInfoManager and m_pPetBonus on each call. The skill list is an array of 16 codes
 * filled by SkillInfo_Init; the learn, hotkey and lookup methods read it and stop at the first 0.
 */
using System.Collections.Generic;

public class CharInfoManager
{
    private static CharInfoManager _instance;
    /// <summary>
    /// The character that the sprite methods and the weapon, avatar and wing number helpers act on;
    /// the other methods take a CCharInfo argument instead.
    /// </summary>
    public CCharInfo m_pCharInfo = new CCharInfo();
    /// <summary>
    /// Reused accumulator for pet bonuses; GetPetBonus re-initializes it on every call, so its
    /// value is only meaningful right after that call.
    /// </summary>
    public CPetBonus m_pPetBonus = new CPetBonus();
    private Util cUtil;
    private PetManager cPetManager;
    private ItemManager cItemManager;
    private AbilityManager cAbilityManager;
    private ItemOptionManager cItemOptionManager;
    private SetItemInfoManager cSetItemInfoManager;

    public static CharInfoManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CharInfoManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Caches the singletons; until this runs these fields are null and any method using them
    /// throws NullReferenceException.
    /// </summary>
    public void Initialize()
    {
        cUtil = Util.Instance;
        cPetManager = PetManager.Instance;
        cItemManager = ItemManager.Instance;
        cAbilityManager = AbilityManager.Instance;
        cItemOptionManager = ItemOptionManager.Instance;
        cSetItemInfoManager = SetItemInfoManager.Instance;
    }

    /// <summary>
    /// Resets identity, level, HP, MP, elixir stats and both skill arrays, then clears all nine
    /// equip slots and both pet lists; invested stats, skill investment, hotkeys and cooldowns are
    /// not touched here.
    /// </summary>
    public void UserInfo_Init(CCharInfo pCharInfo)
    {
        pCharInfo.nCharDBID = 0;
        pCharInfo.pName = string.Empty;
        pCharInfo.nLevel = 0;
        pCharInfo.nClass = 0;
        pCharInfo.nCurHP = 0;
        pCharInfo.nCurMP = 0;
        Util.Memset(pCharInfo.nInvestElixir, 0);
        Util.Memset(pCharInfo.nSkillCode, 0);
        Util.Memset(pCharInfo.nSkillLevel, 0);
        EquipItem_Init(pCharInfo);
        EquipPet_Init(pCharInfo, 1);
        EquipPet_Init(pCharInfo, 2);
    }

    public void EquipItem_Init(CCharInfo pCharInfo)
    {
        // Slot 0 holds the weapon, 7 the wing and 8 the avatar, as LoadCharSprites reads them; the
        // other slots feed the set and class sums.
        for (int i = 0; i < 9; i++)
        {
            cItemManager.Item_Memset(pCharInfo.pEquipItem[i]);
        }
    }

    public void EquipPet_Init(CCharInfo pCharInfo, int nEquipType)
    {
        // nEquipType 1 picks the equipped pet list; any other value picks the battle pet list.
        EquipPet_Init(nEquipType == 1 ? pCharInfo.pEquipPet : pCharInfo.pBattlePet);
    }

    public void EquipPet_Init(CPetInfo[] pPetInfoList)
    {
        int nListCount = pPetInfoList.Length;
        for (int i = 0; i < nListCount; i++)
        {
            cPetManager.PetInfo_Init(pPetInfoList[i]);
        }
    }

    public void SkillInfo_Init(CCharInfo pCharInfo)
    {
        // With no class set the method returns before clearing, so the previous skill codes stay
        // in place.
        int nClass = pCharInfo.nClass;
        if (nClass == 0)
        {
            return;
        }
        int[] nSkillCode = pCharInfo.nSkillCode;
        // Classes are grouped in threes: classes 1 to 3 give kind 0, classes 4 to 6 give kind 1,
        // and so on.
        int nSkillKind = (nClass - 1) / 3;
        int nSkillCount = DataUtil.GetCount(12, 0);
        int nCur = 0;
        Util.Memset(nSkillCode, 0);
        for (int i = 0; i < nSkillCount; i++)
        {
            int nCategory = DataUtil.GetInfo(12, 0, i, 0);
            // A skill row is kept when its category is 0 (matching every class), equals the class,
            // or is 51 or above and maps to this class group; for class 5, categories 0, 5 and 52
            // match.
            if (nCategory == 0 || nCategory == nClass || (nCategory >= 51 && nSkillKind == nCategory - 51))
            {
                // Matches are packed from index 0 and the rest stays 0 after the Memset, so later
                // loops stop at the first 0 code.
                nSkillCode[nCur] = Util.GetCode(12, 0, i);
                nCur++;
            }
        }
    }

    /// <summary>
    /// Needs nSkillCode filled by SkillInfo_Init. Rebuilds learned levels and skill hotkeys from
    /// scratch: every listed skill that passes the class check and whose required level is at most
    /// the character's level gets level 1 plus its invested points.
    /// </summary>
    public void SetSkill_Learn(CCharInfo pCharInfo)
    {
        int nLevel = pCharInfo.nLevel;
        int nClass = pCharInfo.nClass;
        int nSkillKind = (nClass - 1) / 3;
        // Hotkey slot 0 is kept by SkillHotkey_Init and never assigned here; skill hotkeys start
        // at slot 1.
        int nCur = 1;
        Util.Memset(pCharInfo.nSkillLevel, 0);
        SkillHotkey_Init(pCharInfo);
        for (int i = 0; i < 16; i++)
        {
            int nSkillCode = pCharInfo.nSkillCode[i];
            if (nSkillCode == 0)
            {
                break;
            }
            int nCategory = DataUtil.GetInfo(nSkillCode, 0);
            int nSkillLevel = DataUtil.GetInfo(nSkillCode, 1);
            int nSkillKindA = DataUtil.GetInfo(nSkillCode, 2);
            if ((nCategory == 0 || nCategory == nClass || nSkillKind == nCategory - 51) && nLevel >= nSkillLevel)
            {
                pCharInfo.nSkillLevel[i] = 1 + pCharInfo.nSkillInvest[i];
                // Only skills whose column 2 value is 0 get a hotkey, in list order; GetCharSkills
                // filters on the same column.
                if (nSkillKindA == 0)
                {
                    Hotkey_Setting(pCharInfo, nCur, nSkillCode);
                    nCur++;
                }
            }
        }
    }

    /// <summary>
    /// Returns the listed skills whose column 2 value equals type, in list order, each marked
    /// learned when its level is above 0.
    /// </summary>
    public List<CSkillInfo> GetCharSkills(CCharInfo pCharInfo, int type)
    {
        List<CSkillInfo> list = new List<CSkillInfo>();
        for (int i = 0; i < 16; i++)
        {
            if (pCharInfo.nSkillCode[i] == 0)
            {
                break;
            }

            int itemType = DataUtil.GetInfo(pCharInfo.nSkillCode[i], 2);
            if (itemType != type)
            {
                continue;
            }

            CSkillInfo info = new CSkillInfo();
            info.nCode = pCharInfo.nSkillCode[i];
            info.bLearn = pCharInfo.nSkillLevel[i] > 0;
            list.Add(info);
        }
        return list;
    }

    public void Hotkey_Init(CCharInfo pCharInfo)
    {
        Util.Memset(pCharInfo.nHotkey, 0);
    }

    public void SkillHotkey_Init(CCharInfo pCharInfo)
    {
        // Clears slots 1 to 9 only, unlike Hotkey_Init, so whatever sits in slot 0 survives a
        // skill relearn.
        for (int i = 1; i < 10; i++)
        {
            pCharInfo.nHotkey[i] = 0;
        }
    }

    public void Hotkey_Setting(CCharInfo pCharInfo, int nIndex, int nCode)
    {
        pCharInfo.nHotkey[nIndex] = nCode;
    }

    /// <summary>
    /// Cooldowns are indexed by a skill's number within category 12, so the array is sized to that
    /// table's row count on first use and only zeroed afterwards.
    /// </summary>
    public void CoolTime_Init(CCharInfo pCharInfo)
    {
        int nSkillCount = DataUtil.GetCount(12, 0);
        if (pCharInfo.nSkillCoolTime == null)
        {
            pCharInfo.nSkillCoolTime = new int[nSkillCount];
        }
        else
        {
            Util.Memset(pCharInfo.nSkillCoolTime, 0);
        }
    }

    public void SetMaxCoolTime(CCharInfo pCharInfo, int nCode)
    {
        // Codes outside category 12 are ignored; for skills the slot is set to the full reduced
        // cooldown.
        int nCategory = Util.GetCategory(nCode);
        int nNo = Util.GetNo(nCode);
        if (nCategory == 12)
        {
            pCharInfo.nSkillCoolTime[nNo] = GetMaxCoolTime(pCharInfo, nCode);
        }
    }

    /// <summary>
    /// Reduction is counted in thousandths of the base cooldown from column 3; codes outside
    /// category 12 return 0.
    /// </summary>
    public int GetMaxCoolTime(CCharInfo pCharInfo, int nCode)
    {
        int nCategory = Util.GetCategory(nCode);
        int nNo = Util.GetNo(nCode);
        int nCurCoolTime = 0;
        int nMaxCoolTime = 0;
        if (nCategory == 12)
        {
            nMaxCoolTime = DataUtil.GetInfo(nCode, 3);
            if (nNo == 0)
            {
                // Only skill number 0 is shortened by its own level, at level × column 23; every
                // skill gets the item add-option reduction below.
                int nSkillLevel = GetSkillLevel(pCharInfo, nCode);
                int nDecTime = DataUtil.GetInfo(nCode, 23);
                nCurCoolTime += nSkillLevel * nDecTime;
            }
            nCurCoolTime += GetSkillCoolTime(pCharInfo);
            // Example: base 5000, level 3 × 20 = 60 plus 40 from items gives 5000 × (1000 − 100) /
            // 1000 = 4500.
            nMaxCoolTime = (nMaxCoolTime * (1000 - nCurCoolTime)) / 1000;
        }
        return nMaxCoolTime;
    }

    public int GetCurCoolTime(CCharInfo pCharInfo, int nCode)
    {
        int nCategory = Util.GetCategory(nCode);
        int nNo = Util.GetNo(nCode);
        int nCurCoolTime = 0;
        if (nCategory == 12)
        {
            nCurCoolTime = pCharInfo.nSkillCoolTime[nNo];
        }
        return nCurCoolTime;
    }

    /// <summary>
    /// Stat kind, then base plus bonus stat, converted by AbilityManager with level and class, then
    /// equipment on top, then the pet bonus scales the sum. The pet bonus is a percent turned into
    /// thousandths: a total of 200 with bonus 5 gives 200 + 200 × 50 / 1000 = 210.
    /// </summary>
    public int GetCharAbilityValue(CCharInfo pCharInfo, int nKind)
    {
        int nStatKind = cAbilityManager.GetStatKind(nKind);
        int nBasicStatInfo = GetBasicStatInfo(pCharInfo, nStatKind);
        int nPlusStatInfo = GetPlusStatInfo(pCharInfo, nStatKind);
        int nStatInfo = nBasicStatInfo + nPlusStatInfo;
        int nStatValue = cAbilityManager.GetStatValue(nKind, pCharInfo.nLevel, nStatInfo, pCharInfo.nClass);
        int nEquipValue = GetEquipValue(pCharInfo, nKind, nStatValue);
        int nSkillValue = 0;
        int nPetBonus = GetPetBonus(pCharInfo, nKind) * 10;
        int nTotalValue = nStatValue + nEquipValue + nSkillValue;
        nTotalValue += (nTotalValue * nPetBonus) / 1000;
        return nTotalValue;
    }

    public int GetInvestStat(CCharInfo pCharInfo, int nKind)
    {
        return pCharInfo.nInvestStat[nKind];
    }

    public int GetBasicStatInfo(CCharInfo pCharInfo, int nKind)
    {
        // The class base stat comes from table 6, row nClass − 1, column nKind, so nClass must be
        // at least 1.
        int nClassStat = DataUtil.GetInfo(6, 0, pCharInfo.nClass - 1, 0 + nKind);
        int nInvestStat = GetInvestStat(pCharInfo, nKind) + pCharInfo.nInvestElixir[nKind];
        return (nClassStat + nInvestStat);
    }

    /// <summary>
    /// Reads only the avatar in slot 8.
    /// </summary>
    public int GetAvatarAbilityValue(CCharInfo pCharInfo, int nKind)
    {
        int nEquipValue = 0;
        CItem pItem = pCharInfo.pEquipItem[8];
        if (pItem.nDBID == 0)
        {
            return nEquipValue;
        }

        // An avatar with no remaining time raises notification status 4 and adds nothing.
        if (pItem.nRemainTime == 0)
        {
            NotificationManager.ChangeStatus(4, true);
            return nEquipValue;
        }
        
        // Three option kinds start at column 3 and their values at column 6; kinds below 6 are
        // skipped, so only kinds 6 and up can match nKind.
        int[] nAddOpts = DataUtil.GetInfoArray(pItem.nCode, 3, 3);
        int[] nAddOptValues = DataUtil.GetInfoArray(pItem.nCode, 6, 3);
        for (int i = 0; i < 3; i++)
        {
            if (nAddOpts[i] < 6 || nAddOpts[i] != nKind)
            {
                continue;
            }
            // Each matching value is scaled by the avatar's class value through GetCostumeValue.
            nEquipValue += cAbilityManager.GetCostumeValue(pItem.prClass.GetValue(), nAddOptValues[i]);
        }
        return nEquipValue;
    }

    /// <summary>
    /// Counts equipped items that share pItem's set number (column 1) and class value; types 1 to 4
    /// check slots 0 to 3, any other type checks slots 4 and 5. pItem counts itself when it is
    /// equipped in that range.
    /// </summary>
    public int ItemSetCount(CCharInfo pCharInfo, CItem pItem)
    {
        int nSetNo = DataUtil.GetInfo(pItem.nCode, 1);
        int nSetCount = 0;
        int nType = Util.GetType(pItem.nCode);
        int nClass = pItem.prClass.GetValue();
        if (nType >= 1 && nType <= 4)
        {
            for (int i = 1; i <= 4; i++)
            {
                CItem eItem = pCharInfo.pEquipItem[i - 1];
                if (eItem.nDBID == 0)
                {
                    continue;
                }            
                int nEquipSetNo = DataUtil.GetInfo(eItem.nCode, 1);
                if (nSetNo == nEquipSetNo && nClass == eItem.prClass.GetValue())
                {
                    nSetCount++;
                }
            }
        }
        else
        {
            for (int i = 5; i <= 6; i++)
            {
                CItem eItem = pCharInfo.pEquipItem[i - 1];
                if (eItem.nDBID == 0)
                {
                    continue;
                }            
                int nEquipSetNo = DataUtil.GetInfo(eItem.nCode, 1);
                if (nSetNo == nEquipSetNo && nClass == eItem.prClass.GetValue())
                {
                    nSetCount++;
                }
            }
        }
        return nSetCount;
    }
    
    /// <summary>
    /// Sums every filled slot's add-options of kind nKind, scaled by the item's level and class,
    /// then adds the set bonus for the same kind. Items with no remaining time raise notification
    /// status 4 and are skipped, so one call can raise it several times.
    /// </summary>
    public int GetItemAddOptValue(CCharInfo pCharInfo, int nKind)
    {
        int nEquipValue = 0;
        for (int i = 0; i < 9; i++)
        {
            CItem eItem = pCharInfo.pEquipItem[i];
            if (eItem.nDBID == 0)
            {
                continue;
            }

            if (eItem.nRemainTime == 0)
            {
                NotificationManager.ChangeStatus(4, true);
                continue;
            }
            
            int nItemLevel = eItem.prLevel.GetValue();
            int nClass = eItem.prClass.GetValue();
            for (int j = 0; j < 3; j++)
            {
                // Empty option slots hold 0.
                if (eItem.nAddOpt[j] == 0)
                {
                    continue;
                }
                // An option code's kind is stored in its column 3.
                int nAddOptKind = DataUtil.GetInfo(eItem.nAddOpt[j], 3);
                if (nAddOptKind != nKind)
                {
                    continue;
                }
                nEquipValue += cItemOptionManager.GetItemAddOptValue(nItemLevel, nClass, eItem.nAddOpt[j]);
            }
        }
        nEquipValue += GetItemSetOptValue(pCharInfo, nKind);
        return nEquipValue;
    }

    /// <summary>
    /// SetItemInfoManager is shared state: it is reset, fed the filled items in slots 0 to 5, then
    /// asked for the kind's total, so these steps must stay in this order with nothing else using
    /// it in between.
    /// </summary>
    public int GetItemSetOptValue(CCharInfo pCharInfo, int nKind)
    {
        cSetItemInfoManager.SetItemInfo_Init();
        for (int i = 1; i <= 6; i++)
        {
            CItem eItem = pCharInfo.pEquipItem[i - 1];
            if (eItem.nDBID == 0)
            {
                continue;
            }
            cSetItemInfoManager.RefreshItemInfo(eItem);
        }
        return cSetItemInfoManager.GetSetItemValue(nKind);
    }

    /// <summary>
    /// Passive skill and item add-option values are stored in tenths and truncated by integer
    /// division (27 becomes 2); the avatar's equip info is added whole, and the pet bonus is added
    /// for every kind.
    /// </summary>
    public int GetPlusStatInfo(CCharInfo pCharInfo, int nKind)
    {
        int nPlusValue = 0;
        CItem AvatarItem = pCharInfo.pEquipItem[8];
        // Stat kinds and add-option kinds are separate numberings; ItemOptionManager maps one to
        // the other.
        int nAddOptKind = cItemOptionManager.Get_AddOptTypeStat(nKind);

        nPlusValue += GetPassiveStatInfo(pCharInfo, nKind) / 10;
        nPlusValue += GetItemAddOptValue(pCharInfo, nAddOptKind) / 10;
        if (AvatarItem != null)
        {
            nPlusValue += cItemManager.GetEquipInfo(AvatarItem, nKind);
        }
        nPlusValue += GetPetBonus(pCharInfo);
        return nPlusValue;
    }

    /// <summary>
    /// Only stat kinds 0 to 2 have passives: kind k uses skill number k + 1 in category 12, worth
    /// level × column 23.
    /// </summary>
    public int GetPassiveStatInfo(CCharInfo pCharInfo, int nKind)
    {
        int nPlusValue = 0;
        if (!(nKind >= 0 && nKind <= 2))
        {
            return nPlusValue;
        }

        int nSkillCode = Util.GetCode(12, 0, nKind + 1);        
        int nSkillLevel = GetSkillLevel(pCharInfo, nSkillCode);
        int nDecValue = DataUtil.GetInfo(nSkillCode, 23);
        nPlusValue += nSkillLevel * nDecValue;
        return nPlusValue;
    }

    /// <summary>
    /// Returns the first slot holding nCode, or -1 when no slot does.
    /// </summary>
    public int GetSkillIndex(CCharInfo pCharInfo, int nCode)
    {
        for (int i = 0; i < 16; i++)
        {
            if (nCode != pCharInfo.nSkillCode[i])
            {
                continue;
            }
            return i;
        }
        return -1;
    }

    /// <summary>
    /// Adds raw equip info from all filled slots; for kinds 7 and 8 that sum is thousandths of the
    /// stat value, so 150 on a stat value of 400 gives 60. Add-options mapped from the ability kind
    /// are then added in tenths, and kind 9 also takes avatar option kind 7.
    /// </summary>
    public int GetEquipValue(CCharInfo pCharInfo, int nKind, int nStatValue)
    {
        int nEquipValue = 0;
        for (int i = 0; i < 9; i++)
        {
            CItem eItem = pCharInfo.pEquipItem[i];
            if (eItem.nDBID == 0)
            {
                continue;
            }
            nEquipValue += cItemManager.GetEquipInfo(eItem, nKind);
        }

        if (nKind == 7 || nKind == 8)
        {
            nEquipValue = (nEquipValue * nStatValue) / 1000;
        }

        nEquipValue += GetItemAddOptValue(pCharInfo, cItemOptionManager.Get_AddOptTypeAbility(nKind)) / 10;
        if (nKind == 9)
        {
            nEquipValue += GetAvatarAbilityValue(pCharInfo, 7);
        }
        return nEquipValue;
    }

    /// <summary>
    /// Pets only boost ability kinds 0 to 3 and 7; other kinds get 0.
    /// </summary>
    public int GetPetBonus(CCharInfo pCharInfo, int nKind)
    {
        int nBonusValue = 0;
        if (nKind == 0 || nKind == 1 || nKind == 2 || nKind == 3 || nKind == 7)
        {
            nBonusValue = GetPetBonus(pCharInfo);
        }
        return nBonusValue;
    }

    /// <summary>
    /// Sums the bonus over the first eight equipped pets; battle pets do not count.
    /// </summary>
    public int GetPetBonus(CCharInfo pCharInfo)
    {
        m_pPetBonus.Initialize();
        for (int i = 0; i < 8; i++)
        {
            CPetInfo pPetInfo = pCharInfo.pEquipPet[i];
            m_pPetBonus.CalculateBonus(pPetInfo);
        }
        return m_pPetBonus.GetBonusValue();
    }

    /// <summary>
    /// Finds the code's list slot through GetSkillIndex and reads the level stored there.
    /// </summary>
    public int GetSkillLevel(CCharInfo pCharInfo, int nCode)
    {
        int nIndex = GetSkillIndex(pCharInfo, nCode);
        return pCharInfo.nSkillLevel[nIndex];
    }

    /// <summary>
    /// Class value of the weapon in slot 0, or 0 when the slot is empty.
    /// </summary>
    public int GetAtkClassValue(CCharInfo pCharInfo)
    {
        CItem pWeapon = pCharInfo.pEquipItem[0];
        if (pWeapon.nDBID == 0)
        {
            return 0;
        }
        return pWeapon.prClass.GetValue();
    }

    /// <summary>
    /// Sums the class values of filled slots 1 to 6.
    /// </summary>
    public int GetDefClassValue(CCharInfo pCharInfo)
    {
        int nClassValue = 0;
        for(int i = 1; i <= 6; i++)
        {
            CItem pEquipItem = pCharInfo.pEquipItem[i];
            if (pEquipItem.nDBID == 0)
            {
                continue;
            }
            nClassValue += pEquipItem.prClass.GetValue();
        }
        return nClassValue;
    }

    /// <summary>
    /// Passive damage comes from skill number 5 in category 12, at level × column 23.
    /// </summary>
    public int GetPassiveDamage(CCharInfo pCharInfo)
    {
        int nSkillCode = Util.GetCode(12, 0, 5);
        int nSkillLevel = GetSkillLevel(pCharInfo, nSkillCode);
        int nIncValue = DataUtil.GetInfo(nSkillCode, 23);
        return nSkillLevel * nIncValue;
    }

    public int GetElementsDamagePerIncrease(CCharInfo pCharInfo, int nKind)
    {
        return GetItemAddOptValue(pCharInfo, nKind);
    }

    public int GetElementsDamagePerDecrease(CCharInfo pCharInfo, int nKind)
    {
        return GetItemAddOptValue(pCharInfo, nKind);
    }
        
    /// <summary>
    /// Add-option kind 35 plus a weapon special of kind 35 that passes its invoke check.
    /// </summary>
    public int GetSkillDamageIncrease(CCharInfo pCharInfo)
    {
        int nDamageIncValue = GetItemAddOptValue(pCharInfo, 35);
        int nSpecialIncValue = Get_WeaponSpecial(pCharInfo, 35, true);
        return nDamageIncValue + nSpecialIncValue;
    }

    public int GetSkillDamageDecrease(CCharInfo pCharInfo)
    {
        return GetItemAddOptValue(pCharInfo, 36);
    }

    public int GetCriDamageIncrease(CCharInfo pCharInfo)
    {
        return GetItemAddOptValue(pCharInfo, 38);
    }

    public int GetSkillCoolTime(CCharInfo pCharInfo)
    {
        return GetItemAddOptValue(pCharInfo, 37);
    }

    public int GetDamageDecrease(CCharInfo pCharInfo, int nKind)
    {
        return GetItemAddOptValue(pCharInfo, nKind);
    }

    public int GetSpeedIncrease(CCharInfo pCharInfo)
    {
        return GetItemAddOptValue(pCharInfo, 39);
    }

    public int GetMerceCoolDecrease(CCharInfo pCharInfo)
    {
        return GetItemAddOptValue(pCharInfo, 40);
    }

    public int GetStunTimeDecrease(CCharInfo pCharInfo)
    {
        return GetItemAddOptValue(pCharInfo, 41);
    }

    /// <summary>
    /// Defense ignore combines avatar option 6, add-option 42, the pet bonus scaled by 10 and
    /// weapon special 53 after its invoke check.
    /// </summary>
    public int GetDefIgnore(CCharInfo pCharInfo)
    {
        int nAEquipValue = GetAvatarAbilityValue(pCharInfo, 6);
        int nItemValue = GetItemAddOptValue(pCharInfo, 42);
        int nPetValue = GetPetBonus(pCharInfo) * 10;
        int nSpecialValue = Get_WeaponSpecial(pCharInfo, 53, true);
        return nAEquipValue + nItemValue + nPetValue + nSpecialValue;
    }

    public int GetAncientIncrease(CCharInfo pCharInfo)
    {
        return GetItemAddOptValue(pCharInfo, 45);
    }

    public int GetAncientDecrease(CCharInfo pCharInfo)
    {
        return GetItemAddOptValue(pCharInfo, 46);
    }

    /// <summary>
    /// Gives a value only when the weapon's special kind equals nKind; the value is read from the
    /// option code in weapon column 18, at column 4 + the weapon's class value. With bInvokeCheck,
    /// Get_WeaponSpecial_Check must also pass, otherwise 0.
    /// </summary>
    public int Get_WeaponSpecial(CCharInfo pCharInfo, int nKind, bool bInvokeCheck)
    {
        int nSpecialValue = 0;
        CItem pWeapon = pCharInfo.pEquipItem[0];
        int nOptKind = cItemOptionManager.Get_WeaponSpecialKind(pWeapon);
        if (nOptKind < 0 || nOptKind != nKind)
        {
            return 0;
        }
        int nOptCode = DataUtil.GetInfo(pWeapon.nCode, 18);
        int nClass = pWeapon.prClass.GetValue();
        if (bInvokeCheck)
        {
            bool bCheck = cItemOptionManager.Get_WeaponSpecial_Check(nClass, nOptCode);
            if (bCheck)
            {
                nSpecialValue = DataUtil.GetInfo(nOptCode, 4 + nClass);
            }
        }
        else
        {
            nSpecialValue = DataUtil.GetInfo(nOptCode, 4 + nClass);
        }
        return nSpecialValue;
    }

    /// <summary>
    /// Releases all nine sprite images of m_pCharInfo.
    /// </summary>
    public void DisposeCharSprites()
    {
        for (int i = 0; i < 9; i++)
        {
            TextureLoader.Release(m_pCharInfo.pSpr.pImg[i]);
        }
    }

    /// <summary>
    /// Loads the body for the class, then the weapon, avatar and wing from slots 0, 8 and 7; an
    /// empty avatar slot loads number -1, while an empty weapon or wing slot loads nothing.
    /// </summary>
    public void LoadCharSprites()
    {
        CharacterLoader.Character(m_pCharInfo.pSpr, m_pCharInfo.nClass);
        CItem pEquipItem = m_pCharInfo.pEquipItem[0];
        if (pEquipItem.nDBID != 0)
        {
            CharacterLoader.Weapon(m_pCharInfo.pSpr, Util.GetNo(pEquipItem.nCode), m_pCharInfo.nClass);
        }
        pEquipItem = m_pCharInfo.pEquipItem[8];
        if (pEquipItem.nDBID != 0)
        {
            CharacterLoader.Avatar(m_pCharInfo.pSpr, m_pCharInfo.nClass, Util.GetNo(pEquipItem.nCode));
        }
        else
        {
            CharacterLoader.Avatar(m_pCharInfo.pSpr, m_pCharInfo.nClass, -1);
        }
        pEquipItem = m_pCharInfo.pEquipItem[7];
        if (pEquipItem.nDBID != 0)
        {
            CharacterLoader.Wing(m_pCharInfo.pSpr, Util.GetNo(pEquipItem.nCode));
        }
    }

    public void DoOtherCharInfo(long charIdx)
    {
        // Requests another character's info by id; the listener runs on the reply and opens the
        // other-character menu only when Result is 0.
        OtherCharInfoProtocol protocol = (OtherCharInfoProtocol)ProtocolFactory.Create(171);
        protocol.CharIdx = charIdx;
        protocol.SetListener(() =>
        {
            if (protocol.Result == 0)
            {
                Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/otherchar/otherchar_menu"));
            }
        });
        Singleton<GameNetwork>.Instance.SendProtocol(protocol);
    }
    
    /// <summary>
    /// Unlike LoadCharSprites, this calls every loader, passing -1 for empty slots as returned by
    /// the number helpers, which test the item code rather than the database id.
    /// </summary>
    public void LoadSprite()
    {
        CharacterLoader.Character(m_pCharInfo.pSpr, m_pCharInfo.nClass);
        CharacterLoader.Avatar(m_pCharInfo.pSpr, m_pCharInfo.nClass, GetAvatarNo());
        CharacterLoader.Weapon(m_pCharInfo.pSpr, GetWeaponNo(), m_pCharInfo.nClass);
        CharacterLoader.Wing(m_pCharInfo.pSpr, GetWingNo());
    }

    /// <summary>
    /// Frees only the first three images, then has Unity unload assets that are no longer
    /// referenced.
    /// </summary>
    public void ReleaseSprite()
    {
        TextureLoader.Release(m_pCharInfo.pSpr.pImg[0]);
        TextureLoader.Release(m_pCharInfo.pSpr.pImg[1]);
        TextureLoader.Release(m_pCharInfo.pSpr.pImg[2]);
        UnityEngine.Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// These three helpers return the item number of slots 0, 8 and 7, or -1 when that slot's code
    /// is 0.
    /// </summary>
    public int GetWeaponNo()
    {
        int nWeaponCode = m_pCharInfo.pEquipItem[0].nCode;
        if (nWeaponCode == 0)
        {
            nWeaponCode = -1;
        }
        else
        {
            nWeaponCode = Util.GetNo(nWeaponCode);
        }

        return nWeaponCode;
    }

    public int GetAvatarNo()
    {
        int nAvatarCode = m_pCharInfo.pEquipItem[8].nCode;
        if (nAvatarCode == 0)
        {
            nAvatarCode = -1;
        }
        else
        {
            nAvatarCode = Util.GetNo(nAvatarCode);
        }
        return nAvatarCode;
    }

    public int GetWingNo()
    {
        int nWingCode = m_pCharInfo.pEquipItem[7].nCode;
        if (nWingCode == 0)
        {
            nWingCode = -1;
        }
        else
        {
            nWingCode = Util.GetNo(nWingCode);
        }
        return nWingCode;
    }   
}
