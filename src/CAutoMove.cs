using UnityEngine;

/// <summary>
/// Auto-move state. The path and target are created in the constructor so they are never null at
/// start.
/// </summary>
public class CAutoMove
{
    public int          nKind;              // 이동 종류
    public int          nState;             // 이동 상태
    public int          nMoveType;          // 이동 유형
    public int          nMoveNo;            // 이동 번호
    public int          nMoveMapNo;         // 이동 맵 번호
    public CFindPath	pFindPath;		
	public CPoint		ptTarget;
	
	public CAutoMove()
	{
        pFindPath           = new CFindPath();
		ptTarget			= new CPoint();		
	}
}
