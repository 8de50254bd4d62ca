using UnityEngine;
using server;

/// <summary>
/// Runtime state for one pet on the map, with its sprite, path and animation frames.
/// </summary>
public class CPetObj
{
	public CSprite	pSpr				= new CSprite();
	public CSprite	pEffectSpr			= new CSprite();
	public CFindPath pFindPath			= new CFindPath();
	public CPetInfo pPetInfo;
	public CPoint ptPet					= new CPoint();
	public CFrameInfo pFrameInfo		= new CFrameInfo();
	/// <summary>
	/// Monster effects are limited, so a few divided effect frames are enough.
	/// </summary>
	public CFrameInfo pEffectFrameInfo1	= new CFrameInfo();		// 몬스터는 표현용 이펙트가 제한적이어서 디바이드 처리한 3개 정도면 충분
	public CFrameInfo pEffectFrameInfo2	= new CFrameInfo();
	public CFrameInfo pEffectFrameInfo3	= new CFrameInfo();
	public CFrameInfo pEffectFrameInfo4	= new CFrameInfo();
	public CFrameInfo pEffectFrameInfo5	= new CFrameInfo();
	public CFrameInfo pEmotiFrameInfo	= new CFrameInfo();		// 이모티콘은 별도로 이펙트의 기본 속성을 적용안함.
	public CAttackInfo	pAttackInfo		= new CAttackInfo();
		
	public long nPetDBID;
	public int	nCode, nNextCode, nLayer, nSpecial, nAtt, nClass, nEnchant,
				nTranscend, nWidth, nHeight, nState, nAction, nAniNo, nAngle;
	
	/// <summary>
	/// A pet that is not alive cannot move.
	/// </summary>
	public bool	bLive;	// 죽은 상태에서 이동불가

	public int	nSpeedFrame;
	public int  nCurHP;
	public int  nTarget;		// 대상(타겟) 프리셋 슬롯
}
