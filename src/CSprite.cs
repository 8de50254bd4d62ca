using UnityEngine;

public class CMultiSpr
{
	public int				nCnt;
	public int[]			nIndex, nPosX, nPosY;
	public CInfoMode		[]	pInfoMode;
}

public class CSingleSpr
{
	public int					nIndex, nStX, nStY, nSingleW, nSingleH;
}

public partial class CSprAni
{
	public int					nCnt;
	public int[]				nIndex, nPosX, nPosY, nMoveX, nMoveY,
								nRepeatFrame, nGroupFrame;
	public CInfoMode			[]pInfoMode;
	public CRect				[]pRect;
	/// <summary>
	/// There are MAX_GROUPFRAME_COUNT frame groups, and all of them are created in the
	/// constructor.
	/// </summary>
	public CGroupFrame			[]pGroupFrame = new CGroupFrame[Define.MAX_GROUPFRAME_COUNT];
	public CStateInfo			[]pStateInfo;
	public CActionValue			[]pActionValue;
	public CEffectGroup			[]pEffectGroup;
	public int					nTouch;
	public CTouchRect			[]rtTouch;

	public CSprAni()
	{
		for (int i=0; i<Define.MAX_GROUPFRAME_COUNT; i++)
			pGroupFrame[i] = new CGroupFrame();
	}
}

public class CSprite
{
	public int					nImgWidth, nImgHeight, nCropWidth, nCropHeight, nSingle, nMulti, nAni;
	public CSingleSpr[]			pSSpr;
	public CMultiSpr[]			pMSpr;
	public CSprAni[]			pSprAni;
	/// <summary>
	/// There are MAX_SPRITE_IMAGESET image slots, and all of them are created in the
	/// constructor.
	/// </summary>
	public	CImage				[]pImg	=new CImage[Define.MAX_SPRITE_IMAGESET];
	public	CCostumeEffect		pCostumeEffect	= new CCostumeEffect();

	public	int					nSprSetCnt;
	public	int					nEvent;					// [Event가 있는 경우 Event태그임을 체크] : 몬스터 스프라이트의 떨림을 통해 몬스터의 어빌, 레전을 표현.
														// [Event가 없는 경우 여부조차 체크하지 않는다.]	
	public	int					[]nAct;
	
	public CSprite()
	{
		for(int i=0; i<Define.MAX_SPRITE_IMAGESET; i++)
		{
			pImg[i]	= new CImage();
		}
	}
}
