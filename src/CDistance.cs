using System;

/// <summary>
/// A moving projectile. nTarget and nTargetIndex both hold DefineCount.MAX_SKILLTARGET_COUNT entries, and
/// all nested objects are created with the instance.
/// </summary>
public class CDistance
{
	public CSprite			pSpr;				// 스프라이트
	public Int32			nKind;				// 이동물 종류
	public Int32			nAttacker;			// 0 : 몬스터, 1 : 용병
	public Int32			nAttackerIndex;		// 공격자 인덱스 (몬스터, 용병)
	public Int32			nAniNo;				// 스프라이트 애니메이션 번호
	public Int32			nTotalMove;			// 총 이동 거리
	public Int32			nTickMove;			// 이동 속도
	public Int32			nRange;				// 이동 범위
	public Int32            nSize;              // 1 : 32, 2 : 64, 3 : 128
    public Int32            nAngle;             // 이미지에 출력하기 위한 각도(좌표값)
    public Int32            nImageAngle;        // 캐릭터가 바라보는 방향
    public Int32			nDmgPer;			// 데미지 퍼센트
	public Int32			nMaxTarget;			// 최대 타겟
	public Int32			nCurTarget;			// 현재 타겟
	public Int32			nShotFrame;			// 시작 프레임
	public Boolean			bShot;				// 이동 시작 여부
	public Boolean			bDamage;			// 데미지 적용 여부
	
	public CFrameInfo		pFrameInfo			= new CFrameInfo();
	public CPoint			ptPos				= new CPoint();
	public CPoint			ptMove				= new CPoint();
	public Int32[]			nTarget				= new Int32[DefineCount.MAX_SKILLTARGET_COUNT];
	public Int32[]			nTargetIndex		= new Int32[DefineCount.MAX_SKILLTARGET_COUNT];
	public CAttackInfo		pAttackInfo			= new CAttackInfo();
	public CActionValue		pActionValue		= new CActionValue();
	public CGuideInfo		pGuideInfo			= new CGuideInfo();
}
