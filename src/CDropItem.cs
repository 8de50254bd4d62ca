using UnityEngine;
using System;

public class CDropItem
{
	public int				nState;
	public int				nDropType;			// 드랍 아이템의 종류 : alter
	public int				nGold;
    public int              nAniFrame;			// 애니매이션 프레임 수 : alter
	public Int32			nCurTime;			// 차오르는 시간 : alter
	public Int32			nUpperZ;			// 뒷 땅이 펫의 위치보다 위에 있으면 체크됨
    public CItem			pItem;		        // 아이템 구조체 : alter
    public CPetInfo         pPet;               // 펫 정보
	public CPoint			ptPos;
	public CFrameInfo		pFrameInfo;
	public CActionList		pActionList;		// 몸 연동정보
       
    /// <summary>
    /// Both an item and a pet are created for every drop, whichever one nDropType uses.
    /// </summary>
    public CDropItem()
    {
        pItem           = new CItem();
        pPet            = new CPetInfo();
        ptPos           = new CPoint();
        pFrameInfo      = new CFrameInfo();
        pActionList     = new CActionList();
    }
}
