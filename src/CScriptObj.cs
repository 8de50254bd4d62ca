/*
 * Scripted movement state: flags, speed, direction, frame counters and a move target point.
 */
using UnityEngine;
using server;

public class CScriptObj
{
	public bool		bScript;
	public int		nIndex, nMoveSpeed, nMoveDir, nStandAniNo,
					nRepeat, nStopFrame, nWarpFrame;
	public bool		bMove, bAct, bWarp;
	public CPoint	ptMove = new CPoint();
}
