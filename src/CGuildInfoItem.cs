/*
 * Plain value type carrying one guild's identity, leader name, level, member counts and flag.
 */
using UnityEngine;
public struct CGuildInfoItem
{
    public long nDBID;

    public string pGuildName;
    public string pMasterName;

    public int nLevel;

    public int nMaxMember;
    public int nMember;

    public int nFlag;
    public int nJoinType;
}
