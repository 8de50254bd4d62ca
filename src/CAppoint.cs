/*
 * Plain data record for one sprite-driven attack: attacker side and index, animation, size,
 * angles, zoom, shot timing, repeats and target indexes, with its nested info objects created with
 * each instance.
 */
using UnityEngine;

public class CAppoint
{
	public CSprite			pSpr;
	public int				nAttacker;              // 0 : 몬스터, 1 : 용병
	public int				nAttackerIndex;         // 공격자 인덱스 (몬스터, 용병)
	public int				nAniNo;
	public int				nAniCnt;
	public int				nSize;
	public int				nAngle;                 // 이미지에 출력하기 위한 각도(좌표값)
	public int				nImageAngle;            // 캐릭터가 바라보는 방향
	public int				nZoom;
	public int				nShotFrame;
	public bool				bShot;
	public int				nRepeat;
	/// <summary>
	/// Fixed at 16 slots, unlike CDistance, which sizes its target arrays by
	/// DefineCount.MAX_SKILLTARGET_COUNT.
	/// </summary>
	public int[]			nTargetIndex			= new int[16];

	public CFrameInfo		pFrameInfo				= new CFrameInfo();
	public CPoint			ptPos					= new CPoint();
	public CAttackInfo		pAttackInfo				= new CAttackInfo();
	public CActionValue		pActionValue			= new CActionValue();
}
