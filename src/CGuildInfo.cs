/*
 * Keeps a client-side copy of a guild, with its furniture, themes and skills, filled in from
 * server packets through the ConvertFromServer overloads. CGuildInfo starts empty through
 * Initialize. Each overload then overwrites only its own part: the core guild record, level and
 * experience, the flag, or one of the three dictionaries, which is cleared and rebuilt on each
 * call. GetCurTheme and GetCurFurniture read those dictionaries back, so they only reflect data
 * already loaded. The master check reads the static CAccountInfo.CurrentID, so that value must be
 * set before the guild record is converted.
 */
using System.Collections.Generic;

public class CFurnitureInfo
{
    public int          nFurniture;
    public int          nState;
    public int          nNextState;
    public int          nAngle;
    public int          nAlpha;
    public int          nFrame;
    public CFrameInfo   pFrameInfo = new CFrameInfo();
}

public class CGuildBattleInfo
{
    public long         nEnemyDBID;
    public string       pEnemyName;
    public int          nEnemyClass;
    public int          nEnemyLevel;
    public int          nEnemyPower;
    public int          nWinLose;
    public long         nDBID;
    public string       pName;
    public int          nClass;
    public int          nLevel;
    public int          nPower;
}

public class CGuildFurniture
{
    public long         nFurnitureDBID;
    public int          nFurniture;
    public int          nState;
    /// <summary>
    /// Holds one donation counter per furniture resource. Its length is
    /// FurnitureManager.MAX_FURNITURE_RESOURCES_COUNT, so every index must stay below that
    /// constant.
    /// </summary>
    public int[]        nDonate = new int[FurnitureManager.MAX_FURNITURE_RESOURCES_COUNT];
}

public class CGuildInfo
{
    public long         nGuildDBID;
    public long         nMasterID;
    public int          nLevel;
    public int          nExp;
    public int          nMaxMember;
    public int          nMember;
    public int          nJoinType;
    public int          nFlag;
    public int          nMedal;
    public bool         IsMaster;
    public int          nRanking;
    public int          nPower;
    public int          nBattleRanking;
    public int          nBattleScore;
    public int          nAttend;
    public string       pName;
    public string       pMaster;
    public string       pNotice;
    public Dictionary<int, CGuildTheme>     pThemes;
    public Dictionary<int, CGuildFurniture> pFurnitures;
    public Dictionary<int, CGuildSkill>     pSkills;

    public CGuildInfo(long dbid)
    {
        Initialize(dbid);
    }

    /// <summary>
    /// Resets every field and allocates new dictionaries rather than clearing the old ones, so any
    /// reference held to a previous dictionary keeps its old contents. The constructor calls this,
    /// so the dictionaries are never null after construction.
    /// </summary>
    public void Initialize(long idx = 0)
    {
        nGuildDBID = idx;
        nMasterID = 0;
        nLevel = 0;
        nExp = 0;
        nMaxMember = 0;
        nMember = 0;
        nJoinType = 0;
        nFlag = 0;
        nMedal = 0;
        IsMaster = false;
        nRanking = 0;
        nPower = 0;
        nBattleRanking = 0;
        nBattleScore = 0;
        nAttend = 0;
        pName = string.Empty;
        pMaster = string.Empty;
        pNotice = string.Empty;
        pThemes = new Dictionary<int, CGuildTheme>();
        pFurnitures = new Dictionary<int, CGuildFurniture>();
        pSkills = new Dictionary<int, CGuildSkill>();
    }

    /// <summary>
    /// The server guild record carries no ranking, power, battle or attendance values, so those
    /// fields keep what they held before. IsMaster is true only when the record's master id equals
    /// CAccountInfo.CurrentID at the moment of the call.
    /// </summary>
    public void ConvertFromServer(server.Guild guildInfo)
    {
        nGuildDBID = guildInfo.Idx;
        nLevel = guildInfo.Lev;
        nExp = guildInfo.Exp;
        nMaxMember = guildInfo.MaxUser;
        nMember = guildInfo.NowUser;
        nJoinType = guildInfo.JoinType;
        nFlag = guildInfo.Flag;
        nMedal = guildInfo.Medal;
        IsMaster = guildInfo.Master == CAccountInfo.CurrentID;
        pName = guildInfo.Name;
        pMaster = guildInfo.MasterName;
        pNotice = guildInfo.Notice;
        nMasterID = guildInfo.Master;
    }

    public void ConvertFromServer(int level, int exp)
    {
        nLevel = level;
        nExp = exp;
    }

    public void ConvertFromServer(int flag)
    {
        nFlag = flag;
    }

    /// <summary>
    /// Replaces the theme set, keying each entry by nTheme and storing the given objects
    /// themselves. Two themes with the same nTheme make Dictionary.Add throw.
    /// </summary>
    public void ConvertFromServer(List<CGuildTheme> themes)
    {
        pThemes.Clear();
        foreach (CGuildTheme theme in themes)
        {
            pThemes.Add(theme.nTheme, theme);
        }
    }

    public void ConvertFromServer(List<CGuildFurniture> furnitures)
    {
        pFurnitures.Clear();
        foreach (CGuildFurniture furniture in furnitures)
        {
            pFurnitures.Add(furniture.nFurniture, furniture);
        }
    }

    /// <summary>
    /// Returns the code of the first furniture, in dictionary enumeration order, whose
    /// DataUtil.GetInfo(code, 1) value equals type and whose nState is 1. Returns -1 when nothing
    /// matches, including when the dictionary is empty.
    /// </summary>
    public int GetCurFurniture(int type)
    {
        foreach (KeyValuePair<int, CGuildFurniture> pair in pFurnitures)
        {
            int furnitureType = DataUtil.GetInfo(pair.Value.nFurniture, 1);
            if (furnitureType == type && pair.Value.nState == 1)
            {
                return pair.Value.nFurniture;
            }
        }

        return -1;
    }

    /// <summary>
    /// Runs the same search as GetCurFurniture without the type test: it returns the first theme
    /// with nState 1, or -1.
    /// </summary>
    public int GetCurTheme()
    {
        foreach (KeyValuePair<int, CGuildTheme> pair in pThemes)
        {
            if (pair.Value.nState == 1)
            {
                return pair.Value.nTheme;
            }
        }

        return -1;
    }

    public void ConvertFromServer(List<CGuildSkill> skills)
    {
        pSkills.Clear();
        foreach (CGuildSkill skill in skills)
        {
            pSkills.Add(skill.nSkillCode, skill);
        }
    }

    /// <summary>
    /// Builds new CGuildSkill objects keyed by SkillCode, not by the source dictionary's key. Two
    /// entries that share a skill code therefore make Add throw.
    /// </summary>
    public void ConvertFromServer(Dictionary<int, server.GuildSkill> skills)
    {
        pSkills.Clear();
        foreach (KeyValuePair<int, server.GuildSkill> pair in skills)
        {
            CGuildSkill skill = new CGuildSkill();
            skill.nSkillCode = pair.Value.SkillCode;
            skill.nSkillLevel = pair.Value.SkillLevel;
            pSkills.Add(skill.nSkillCode, skill);
        }
    }
}
