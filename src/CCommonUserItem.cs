/*
 * Holds the shared player fields used by guild member lists and infinite-mode rankings. Initilize
 * resets them to defaults, and CopyTo copies every field into another instance.
 */
using UnityEngine;

public class CCommonUserItem
{
    public long nDBID;

    public string pName;

    public int nClass;
    public int nLevel;

    public int nAttack;
    public int nDefence;

    public int nGuildRank;
    public int nGuildFlag;

    public int nPvpGrade;

    public int nPetBattleGrade;

    public CCommonUserItem()
    {

    }

    public virtual void Initilize()
    {
        nDBID = 0;

        pName = string.Empty;

        nClass = 0;
        nLevel = 0;

        nAttack = 0;
        nDefence = 0;

        nGuildRank = -1;
        nGuildFlag = -1;

        nPvpGrade = -1;
        nPetBattleGrade = -1;
    }

    public void CopyTo(CCommonUserItem item)
    {
        item.nDBID = nDBID;
        item.pName = pName;

        item.nClass = nClass;
        item.nLevel = nLevel;

        item.nAttack = nAttack;
        item.nDefence = nDefence;

        item.nGuildRank = nGuildRank;
        item.nGuildFlag = nGuildFlag;

        item.nPvpGrade = nPvpGrade;
        item.nPetBattleGrade = nPetBattleGrade;
    }
}
