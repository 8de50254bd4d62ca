/*
 * Holds auto-attack target fields and one CFindPath per formation slot, all built in the
 * constructor; FindPath_Init reinitializes each one through Util, while FindPath_Reset only sets
 * each one's bReset flag.
 */
using UnityEngine;
using System;

public class CAutoAttack
{
	public Int32 nAttack;
	public Int32 nTargetType;
	public Int32 nTargetIndex;
	public Int32 nStart;
	public CFindPath[] pFindPath = new CFindPath[(Int32)FORMATION.MAX_FORMATION];

	public CAutoAttack()
	{
		for (Int32 i = 0; i < (Int32)FORMATION.MAX_FORMATION; i++)
		{
			pFindPath[i] = new CFindPath();
		}
	}

	public void FindPath_Init()
	{
		for (Int32 i = 0; i < (Int32)FORMATION.MAX_FORMATION; i++)
		{
			Util.FindPath_Init(pFindPath[i]);
		}
	}

	public void FindPath_Reset()
	{
		for (Int32 i = 0; i < (Int32)FORMATION.MAX_FORMATION; i++)
		{
			pFindPath[i].bReset = true;
		}
	}
}
