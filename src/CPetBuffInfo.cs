/*
 * Holds a buff value, its turn count, and its own frame info.
 */
using UnityEngine;

public class CPetBuffInfo
{
	public int			nValue, nTurn;
	public CFrameInfo	pFrameInfo = new CFrameInfo();
}
