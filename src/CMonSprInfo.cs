/*
 * Value record linking a monster number to a sprite type, sprite number and image number.
 */
using UnityEngine;

public struct  CMonSprInfo
{
    public int nMonNo;
    public int nSprType;	// 0 : CharSpr / 1 : PlayerSpr
    public int nSprNo;
    public int nImgNo;
}
