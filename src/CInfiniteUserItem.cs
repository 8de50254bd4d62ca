/*
 * Adds ranking, floor and time fields to the common player data and resets them to 0.
 */
using UnityEngine;
using server;

public class CInfiniteUserItem : CCommonUserItem
{
    public int nRank;
    public int nFloor;
    public int nTime;

    public CInfiniteUserItem()
    {

    }

    public override void Initilize()
    {
        base.Initilize();

        nRank = 0;
        nFloor = 0;
        nTime = 0;
    }
}
