/*
 * Runs a fixed pool of 20 particle slots that start at a given point, circle for a while, then
 * home in on a hero or battle character and are absorbed. SetSuckEffect claims the first free
 * slot. Each frame, SuckEffect_Proc moves active slots from TURN to FOLLOW and, on arrival, to
 * GIVE. SuckEffect_Draw draws particles still in flight in map-relative coordinates, and
 * GiveSuckEffect_Draw plays the arrival animation at a position the caller supplies, then frees
 * the slot. Initialize must run before processing or drawing, because it fetches the map, hero and
 * battle singletons those methods use.
 */
using UnityEngine;

public class SuckEffect
{
	// 기본 설정 값 입니다.
	public const int 	MAX_SUCKEFFECT_COUNT 	= 20;
	/// <summary>
	/// The kind chooses the animation (23 for blood, 25 for any other kind) and whether the slot is
	/// freed the moment it arrives.
	/// </summary>
	public const int 	SUCKEFFECT_KIND_BLOOD 	= 0;
	public const int 	SUCKEFFECT_KIND_MP		= 1; 
	
	/// <summary>
	/// Turn speed is the fixed step per frame while circling; move speed is the upper limit the
	/// homing speed accelerates toward.
	/// </summary>
	public const int 	SUCK_TURN_SPEED		= 4;
	public const int 	SUCK_MOVE_SPEED		= 20; 

	/// <summary>
	/// State 0 marks a free slot; SetSuckEffect writes 1 and Set_SuckEffect_Reset writes 0 as plain
	/// numbers that match these constants.
	/// </summary>
	public const int 	SUCKEFFECT_STATE_NONE	= 0;
	public const int 	SUCKEFFECT_STATE_TURN	= 1;
	public const int 	SUCKEFFECT_STATE_FOLLOW	= 2;
	public const int 	SUCKEFFECT_STATE_GIVE	= 3;

	// 싱글턴 인스턴스
	private static SuckEffect _instance;
    // 참조 인스턴스
    private ForceSprite cSprite; // 스프라이트
    private Map cMap; // 맵
    private Hero cHero; // 주인공
    private Util cUtil; // 유틸
    private BattleChar cBattleChar; // 배틀캐릭터

    // 너의 갯수만큼 만들어서
	public CSuckEffect[] m_pSuckEffect = new CSuckEffect[MAX_SUCKEFFECT_COUNT];
	/// <summary>
	/// A scratch point reused for every slot in each SuckEffect_Proc pass and recomputed before
	/// each use.
	/// </summary>
	private CPoint ptTarget = new CPoint();

    // 생성 및 초기화
    private SuckEffect()
    {
		// 구조체 초기화		20개만 초기화 시켜
		for(int i=0; i<MAX_SUCKEFFECT_COUNT; i++)
		{
			// The whole pool is allocated once, in the constructor; slots are reused afterwards
			// and never reallocated.
			m_pSuckEffect[i] = new CSuckEffect();
		}
    }

    // 단일 인스턴스 객체를 가져온다.
    public static SuckEffect Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SuckEffect();
            }
            return _instance;
        }
    }

    // 초기화
    public void Initialize()
    {
        cSprite = ForceSprite.Instance;
        cMap = Map.Instance;
        cHero = Hero.Instance;
        cUtil = Util.Instance;
        cBattleChar = BattleChar.Instance;
    }

	//====================
	// 리셋
	//====================
	public void Set_SuckEffect_Reset()
	{
		for(int i=0; i<MAX_SUCKEFFECT_COUNT; i++)
		{
			Set_SuckEffect_Reset(m_pSuckEffect[i]);
		}
	}

	/// <summary>
	/// Returns the slot to state 0, which makes it claimable again by SetSuckEffect and hides it
	/// from both draw methods.
	/// </summary>
	public void Set_SuckEffect_Reset(CSuckEffect pSuckEffect)
	{
		// 스프라이트 개체
		pSuckEffect.pSpr			= null;

		// 공격대상 번호
		pSuckEffect.nAttacker		= 0;

		// 공격대상 인덱스
		pSuckEffect.nAttackerIndex	= -1;

		// 종류
		pSuckEffect.nKind			= SUCKEFFECT_KIND_BLOOD;

		// 상태
		pSuckEffect.nState			= 0;

		// 에니메이션 번호
		pSuckEffect.nAniNo			= 0;

		// 에니메이션 정보
		Util.SetFrameInfo(pSuckEffect.pFrameInfo, -1);

		// 각도
		pSuckEffect.nAngle			= 0;

		// 방향
		pSuckEffect.nTurnDir		= 0;

		// 회전속도
		pSuckEffect.nTurnSpeed		= 0;

		// 방향회전 각도
		pSuckEffect.nTurnAngle		= 0;

		// 이동속도
		pSuckEffect.nMoveSpeed		= 0;

		// 현재 위치
		Util.SetPoint(pSuckEffect.ptCurPos, 0, 0);
	}

	//====================
	// Suck 이펙트 설정
	//====================
	public void SetSuckEffect(CTargetInfo pTarget, int nKind, CPoint ptPos, int nHeight)
	{
		// Takes the first free slot; if all 20 are busy, the request is dropped without notice.
		for(int i=0; i<MAX_SUCKEFFECT_COUNT; i++)
		{
			CSuckEffect p = m_pSuckEffect[i];

			if(p.nState != SUCKEFFECT_STATE_NONE)
				continue;

			// 스프라이트 개체
			p.pSpr				= GameGlobal.m_pCommonSpr;

			// 공격대상 번호
			p.nAttacker			= pTarget.nAttacker;

			// 공격대상 인덱스
			p.nAttackerIndex	= pTarget.nAttackerIndex;

			// 상태
			p.nState			= 1;

			// 종류
			p.nKind				= nKind;

			// 에니메이션 번호
			if(nKind == SUCKEFFECT_KIND_BLOOD)
			{
				// Blood uses animation 23; every other kind gets 25.
				p.nAniNo		= 23;
			}
			else
			{		
				p.nAniNo		= 25;
			}

			// 에니메이션 정보
			Util.SetFrameInfo(p.pFrameInfo, Util.Rand(0, 5));

			// 각도
			p.nAngle			= Util.Rand(0, 359);

			// 방향
			p.nTurnDir			= Util.Rand(0, 1);

			// 회전속도
			p.nTurnSpeed		= SUCK_TURN_SPEED;

			// 방향회전 각도
			p.nTurnAngle		= Util.Rand(8, 10);

			// 이동속도
			p.nMoveSpeed		= 4;

			// 현재 위치
			Util.SetPoint(p.ptCurPos, ptPos.x, (ptPos.y - (nHeight >> 1)));
			
			// The particle starts at half the given height above ptPos (y 300 with height 80 gives
			// 260). The break makes each call claim at most one slot.
			break;
		}
	}

	//====================
	// Suck 이펙트 처리
	//====================
	public void SuckEffect_Proc()
	{
		// Each active slot first refreshes the target point, then accelerates, then runs its state
		// step.
		for(int i=0; i<MAX_SUCKEFFECT_COUNT; i++)
		{
			CSuckEffect p = m_pSuckEffect[i];

			if(p.nState == SUCKEFFECT_STATE_NONE)
				continue;

			// 히어로 블러드 이펙트
			if(p.nAttacker == 1)
			{
				// An attacker value of 1 targets the hero; any other value uses nAttackerIndex
				// into the battle character array.
				CHeroObj c = cHero.m_pHero;

				// The target is the character's mid-height, matching how the start point was
				// offset in SetSuckEffect.
				Util.SetPoint(ptTarget, c.ptHero.x, (c.ptHero.y - (c.nHeight >> 1)));
			}
			// 몬스터 블러드 이펙트
			else
			{
				CBattleObj c = cBattleChar.m_pBattle[p.nAttackerIndex];
                    							
				Util.SetPoint(ptTarget, c.ptBattle.x, (c.ptBattle.y - (c.nHeight >> 1)));
			}		
			// Speed starts at 4 and grows by 0.2 per frame until it reaches SUCK_MOVE_SPEED (20).
			p.nMoveSpeed+=0.2f;
			if(p.nMoveSpeed>SUCK_MOVE_SPEED)
				p.nMoveSpeed=SUCK_MOVE_SPEED;

			switch(p.nState)
			{
				case SUCKEFFECT_STATE_TURN:
				{
					// While circling, the slot steps nTurnSpeed pixels along its heading, with x
					// from the sine and y from the negated cosine of the angle.
					double f = Util.Get_MathSin(p.nAngle);
					double g = -Util.Get_MathCos(p.nAngle);

					int h = Util.ROUND_OFF(f * p.nTurnSpeed);
					int j = Util.ROUND_OFF(g * p.nTurnSpeed);
					
					p.ptCurPos.x += h;
					p.ptCurPos.y += j;

					// 방향 증가,감소
					if(p.nTurnDir == 0)
					{
						// Direction 0 turns by +nTurnAngle per frame and direction 1 by
						// -nTurnAngle, using the random 8 to 10 set at spawn.
						p.nAngle += p.nTurnAngle;
					}
					else
					{
						p.nAngle -= p.nTurnAngle;
					}
					
					// Keeps the angle within 0 to 359; for example, 355 + 9 = 364 wraps to 4.
					if(p.nAngle < 0)
					{
						p.nAngle += 360;
					}
					else if(p.nAngle >= 360)
					{
						p.nAngle -= 360;
					}

					// Circling ends once the heading is within 10 of the angle Get_CalcuAngle
					// gives toward the target.
					int t = Util.Get_CalcuAngle(p.ptCurPos, ptTarget, p.nAngle);

					if(Util.ABS(p.nAngle - t) < 10)
					{
						p.nState = SUCKEFFECT_STATE_FOLLOW;
					}
				}
				break;
				
				case SUCKEFFECT_STATE_FOLLOW:
				{
					// While following, the step is recomputed from the target angle every frame,
					// so the particle tracks a moving character.
					int t = Util.Get_CalcuAngle(p.ptCurPos, ptTarget, p.nAngle);

					double u = Util.Get_MathSin(t);
					double v = -Util.Get_MathCos(t);

					int w = Util.ROUND_OFF(u * p.nMoveSpeed);
					int x = Util.ROUND_OFF(v * p.nMoveSpeed);

					// 이펙트가 히어로에 도착
					if(Util.ABS(p.ptCurPos.x - ptTarget.x) <= p.nMoveSpeed && Util.ABS(p.ptCurPos.y - ptTarget.y) <= p.nMoveSpeed)
					{
						// Arrival is tested on each axis separately: both distances must be no
						// larger than the current speed.
						p.nState = SUCKEFFECT_STATE_GIVE;
						
						// 흡수된 블러드 이펙트
						if(p.nKind == SUCKEFFECT_KIND_BLOOD)
						{
							// A blood slot is freed on the spot and triggers hero effect 0, so
							// only other kinds stay in GIVE for GiveSuckEffect_Draw.
							Set_SuckEffect_Reset(p);
							cHero.Set_HeroEffect(0);
						}
					}
					else
					{
						// Not yet close enough, so the slot moves one step of the current speed
						// toward the target.
						p.ptCurPos.x += w;
						p.ptCurPos.y += x;
					}				
				}
				break;
			}
		}
	}

	//====================
	// Suck 그리기
	//====================
	public void SuckEffect_Draw()
	{
		// Skips free slots and arrived slots, because arrived ones are drawn by
		// GiveSuckEffect_Draw instead.
		for(int i=0; i<MAX_SUCKEFFECT_COUNT; i++)
		{
			CSuckEffect p = m_pSuckEffect[i];

			// 상태
			if(p.nState == SUCKEFFECT_STATE_NONE || p.nState == SUCKEFFECT_STATE_GIVE)
				continue;

			// 맵 기준
			int nPosX = p.ptCurPos.x - cMap.ptScreenStart.x;
			// Converts to screen space; for example, map x 500 with a screen start of 320 is drawn
			// at 180.
			int nPosY = p.ptCurPos.y - cMap.ptScreenStart.y;

			cSprite.Sprite_drawAni(p.pSpr, null, p.nAniNo, p.pFrameInfo, nPosX, nPosY, 1);
		}
	}

	//====================
	// Suck 그리기
	//====================
	public void GiveSuckEffect_Draw(int nAttacker, int nAttackerIndex, int nPosX, int nPosY)
	{
		// Only slots in GIVE whose attacker and index match the caller's character are drawn, at
		// the position the caller supplies.
		for(int i=0; i<MAX_SUCKEFFECT_COUNT; i++)
		{
			CSuckEffect p = m_pSuckEffect[i];

			// 블러드 이펙트가 캐릭터에 도착
			if(p.nState == SUCKEFFECT_STATE_GIVE && p.nAttacker == nAttacker && p.nAttackerIndex == nAttackerIndex)
			{
				// 에니메이션 끝
				if(p.pFrameInfo.nAniFrame > (p.pSpr.pSprAni[p.nAniNo].nCnt - 1))
				{
					// Once the frame index passes the last frame of the animation, the slot is
					// reset and becomes free.
					Set_SuckEffect_Reset(p);	// 리셋
				}
				// 그리기
				else
				{
					// Draws the arrival animation with a last argument of 0, where the in-flight
					// particles pass 1.
					cSprite.Sprite_drawAni(p.pSpr, null, p.nAniNo, p.pFrameInfo, nPosX, nPosY, 0);
				}
			}
		}

	}

	//====================
}
