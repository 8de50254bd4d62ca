/// <summary>
/// Keeps a fixed pool of MAX_PARTICLE_COUNT particle slots, reached through a lazily created shared
/// instance, and runs short sprite bursts in them. SetParticle picks per-kind speeds, lifetimes and
/// direction pairs. It hands each particle to the slot-filling overload, or to SetDonateParticle
/// for the donate kind. Both take the first slot whose bEffect is false and drop the request when
/// none is free. Each Particle_Proc call bends, slows and moves every active particle, and returns
/// it to the pool through Set_Particle_Reset once nCurTime passes nMaxTime. Particle_Draw and
/// DrawDustPaticle render active particles by layer or by dust kind, fading them after
/// MAX_PARTICLE_ALPHA_TIME ticks, and need Initialize to have run first.
/// </summary>
public class Particle
{
    /// 최대 파티클 갯수
    public const int MAX_PARTICLE_COUNT = 50;
    /// 최대 파티클 시간
    public const int MAX_PARTICLE_TIME = 30;
    /// 최대 파티클 알파블랜드 시간
    public const int MAX_PARTICLE_ALPHA_TIME = 16;
    /// 파티블 순서 없음
    public const int PARTICLE_TYPE_NONE = 0;
    /// 파티블 순서 왼쪽아래->우측위
    public const int PARTICLE_TYPE_LEFT = 1;
    /// 파티블 순서 우측위->왼쪽아래
    public const int PARTICLE_TYPE_RIGHT = 2;
    /// 파티블 순서 중앙->상단
    public const int PARTICLE_TYPE_TOP = 3;
    /// 파티블 순서 중앙->하단
    public const int PARTICLE_TYPE_BOTTOM = 4;
    /// 파티블 순서 중앙->우상단
    public const int PARTICLE_TYPE_RIGHT_UP = 5;
    /// 파티블 순서 중앙->우하단
    public const int PARTICLE_TYPE_RIGHT_DOWN = 6;
    /// 파티블 순서 중앙->좌하단
    public const int PARTICLE_TYPE_LEFT_DOWN = 7;
    /// 파티블 순서 중앙->좌상단
    public const int PARTICLE_TYPE_LEFT_UP = 8;

    /// 파티클 타입 없음
    public const int PARTICLE_KIND_NONE = 0;
    /// 파티클 타입 공격
    public const int PARTICLE_KIND_ATTACK = 1; 
    /// 파티클 타입 독
    public const int PARTICLE_KIND_POISON = 2;
    /// 파티클 타입 후원
    public const int PARTICLE_KIND_DONATE = 3;
    /// 파티클 타입 펫공격
    public const int PARTICLE_KIND_PETBATTLE = 4;
    /// 파티클 타입 나비
    public const int PARTICLE_KIND_BUTTERFLY = 5;
    /// 파티클 타입 몬스터의 발 먼지
    public const int PARTICLE_KIND_DUST = 6;
    /// 파티클 타입 몬스터 사망
    public const int PARTICLE_KIND_DESTROY = 7;

    /// <summary>
    /// Helper singletons fetched by Initialize; they stay null until it runs, and only the draw
    /// methods call through cGraphics and cSprite.
    /// </summary>
    private Graphics cGraphics = null;
    private ForceSprite cSprite = null;
    private Util cUtil = null;
    

    /// <summary>
    /// Cooldown for attack, pet-battle and destroy bursts: SetParticle sets it to 5 and refuses a
    /// new burst while it is above 0, and each Particle_Proc call lowers it by one, so such bursts
    /// start at most once per five Proc calls.
    /// </summary>
    private int nParticleFrame = 0;
    /// <summary>
    /// Slots are allocated once and reused; a slot is in use exactly while its bEffect is true, and
    /// the constructor fills every entry so no slot is null.
    /// </summary>
    public CParticle[] m_pParticle = new CParticle[MAX_PARTICLE_COUNT];

    public Particle()
    {
        for (int i = 0; i < MAX_PARTICLE_COUNT; i++)
        {
            m_pParticle[i] = new CParticle();
        }
    }
    private static Particle _instance = null;
    /// <summary>
    /// Creates the shared instance on first access and returns the same one afterwards; Initialize
    /// still has to be called on it before drawing.
    /// </summary>
    public static Particle Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Particle();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Must run before Particle_Draw or DrawDustPaticle, which call through cGraphics and cSprite.
    /// </summary>
    public void Initialize()
    {
        cGraphics = Graphics.Instance;
        cSprite = ForceSprite.Instance;
        cUtil = Util.Instance;
    }

    /// <summary>
    /// 모든파티클 초기화
    /// </summary>
    public void Set_Particle_Reset()
    {
        // Returns every slot to the pool, including particles still in flight.
        for (int i = 0; i < MAX_PARTICLE_COUNT; i++)
        {
            Set_Particle_Reset(m_pParticle[i]);
        }
    }

    /// <summary>
    /// 파티클 초기화
    /// </summary>
    /// <param name="pParticle"></param>
    public void Set_Particle_Reset(CParticle pParticle)
    {
        // Clearing bEffect is what frees the slot for the next SetParticle or SetDonateParticle
        // search; zoom goes back to 100 rather than 0.
        pParticle.pSpr = null;
        pParticle.nType = Particle.PARTICLE_TYPE_NONE;
        pParticle.nKind = Particle.PARTICLE_KIND_NONE;
        pParticle.nLayer = 0;
        pParticle.nAniNo = 0;
        Util.SetFrameInfo(pParticle.pFrameInfo, -1);
        pParticle.nMaxTime = 0;
        pParticle.nCurTime = 0;
        pParticle.nZoom = 100;

        pParticle.nAngle = 0;
        pParticle.nMoveAngle = 0;
        pParticle.nMoveSpeed = 0;
        pParticle.nSpeed = 0;

        pParticle.nMinAngle = 0;
        pParticle.nMaxAngle = 0;
        Util.SetPoint(pParticle.ptPos, 0, 0);
        pParticle.bEffect = false;
    }

    /// <summary>
    /// 파티클 셋팅
    /// </summary>
    /// <param name="nKind">파티클의 종류</param>
    /// <param name="nLayer">파티클의 출력 레이어</param>
    /// <param name="nCount">파티클의 갯수</param>
    /// <param name="pSpr">파티클의 모습</param>
    /// <param name="nAniNo">파티클 모습의 애니값</param>
    /// <param name="pt">파티클 타켓 지점</param>
    /// <param name="nHeight">파티클 타겟의 높히</param>
    public void SetParticle(int nKind, int nLayer, int nCount, CSprite pSpr, int nAniNo, CPoint pt, int nHeight)
    {
        // Attack, pet-battle and destroy share one throttled burst: if one started within the last
        // five Particle_Proc calls the whole request is dropped. Kinds with no branch here,
        // including PARTICLE_KIND_DUST, spawn nothing through this method.
        if (nKind == PARTICLE_KIND_ATTACK || nKind == PARTICLE_KIND_PETBATTLE || nKind == PARTICLE_KIND_DESTROY)
        {
            if (nParticleFrame > 0)
                return;
            nParticleFrame = 5;
            // Each pass asks for two particles, one curving each way, so nCount 3 uses up to six
            // slots; requests beyond the free slots are silently lost.
            for (int i = 0; i < (int)nCount; i++)
            {
                // Start speed is drawn between 10 and MAX_PARTICLE_ALPHA_TIME and drops by 0.7 per
                // tick down to the floor of 2 in Particle_Proc.
                SetParticle(pSpr, nAniNo, nLayer, PARTICLE_TYPE_RIGHT, nKind, pt, nHeight, 10, MAX_PARTICLE_ALPHA_TIME, -0.7);
                SetParticle(pSpr, nAniNo, nLayer, PARTICLE_TYPE_LEFT, nKind, pt, nHeight, 10, MAX_PARTICLE_ALPHA_TIME, -0.7);
            }
        }
        else if (nKind == PARTICLE_KIND_POISON)
        {
            // Poison sprays a downward pair per pass, starting faster than attack bursts and with
            // no cooldown.
            for (int i = 0; i < (int)nCount; i++)
            {
                SetParticle(pSpr, nAniNo, nLayer, PARTICLE_TYPE_RIGHT_DOWN, nKind, pt, nHeight, 15, MAX_PARTICLE_TIME, -0.7);
                SetParticle(pSpr, nAniNo, nLayer, PARTICLE_TYPE_LEFT_DOWN, nKind, pt, nHeight, 15, MAX_PARTICLE_TIME, -0.7);
            }
        }
        else if (nKind == PARTICLE_KIND_DONATE)
        {
            // Donate requests go through SetDonateParticle, which sets the kind itself and adds a
            // random zoom.
            for (int i = 0; i < (int)nCount; i++)
            {
                SetDonateParticle(pSpr, nAniNo, nLayer, PARTICLE_TYPE_LEFT, pt, nHeight, 15, 25, -0.5);
                SetDonateParticle(pSpr, nAniNo, nLayer, PARTICLE_TYPE_RIGHT, pt, nHeight, 15, 25, -0.5);
            }
        }
        else if (nKind == PARTICLE_KIND_BUTTERFLY)
        {
            // Butterfly pairs start at speed 2 to 4 and drop by 0.3 per tick; one starting at 4
            // would be at 1.9 after 7 ticks and is held at 2.
            for (int i = 0; i < (int)nCount; i++)
            {
                SetParticle(pSpr, nAniNo, nLayer, PARTICLE_TYPE_RIGHT_DOWN, nKind, pt, nHeight, 2, 4, -0.3);
                SetParticle(pSpr, nAniNo, nLayer, PARTICLE_TYPE_LEFT_DOWN, nKind, pt, nHeight, 2, 4, -0.3);
            }
        }
        
    }
    /// <summary>
    /// 파티클 셋팅
    /// </summary>
    /// <param name="pSpr"></param>
    /// <param name="nAniNo"></param>
    /// <param name="nLayer"></param>
    /// <param name="nType"></param>
    /// <param name="nKind"></param>
    /// <param name="pt"></param>
    /// <param name="nHeight"></param>
    /// <param name="nMinSpeed"></param>
    /// <param name="nMaxSpeed"></param>
    /// <param name="nMoveSpeed"></param>
    public void SetParticle(CSprite pSpr, int nAniNo, int nLayer, int nType, int nKind, CPoint pt, int nHeight, int nMinSpeed, int nMaxSpeed, double nMoveSpeed)
    {
        // Fills only the first free slot and then stops at the break; when all MAX_PARTICLE_COUNT
        // slots are busy the request does nothing.
        for (int i = 0; i < MAX_PARTICLE_COUNT; i++)
        {
            CParticle pParticle = m_pParticle[i];
            if (pParticle.bEffect)
                continue;

            pParticle.pSpr = pSpr;
            pParticle.nType = nType;
            pParticle.nKind = nKind;
            pParticle.nLayer = nLayer;
            pParticle.nAniNo = nAniNo;
			
            // Attack, destroy and butterfly particles seed their frame info with Rand(1, 3); every
            // other kind gets a fresh FrameInfo_Init state.
            if (nKind == PARTICLE_KIND_ATTACK || nKind == PARTICLE_KIND_DESTROY)
            {
                Util.SetFrameInfo(pParticle.pFrameInfo, Util.Rand(1, 3));
            }
            else if (nKind == PARTICLE_KIND_BUTTERFLY)
            {
                Util.SetFrameInfo(pParticle.pFrameInfo, Util.Rand(1, 3));
            }
            else
            {
                Util.FrameInfo_Init(pParticle.pFrameInfo);
            }

            pParticle.nCurTime = 0;
            pParticle.nZoom = 100;

            pParticle.ptPos.x = pt.x;
            // Spawns half the target's height above pt: pt.y 200 with nHeight 81 gives 81 >> 1 =
            // 40 and a start y of 160.
            pParticle.ptPos.y = pt.y - (nHeight >> 1);
            pParticle.bEffect = true;
            
            pParticle.nMoveSpeed = nMoveSpeed;
            // Particle_Proc adds nMoveSpeed to this every tick, so a negative value slows the
            // particle toward the floor of 2.
            pParticle.nSpeed = Util.Rand(nMinSpeed, nMaxSpeed);
            // Angles use degree ranges, where 0 steps toward smaller y and 90 toward larger x.
            // Particle_Proc turns nAngle by nMoveAngle each tick and clamps it into [nMinAngle,
            // nMaxAngle], after which the heading stays fixed.
            if (nType == PARTICLE_TYPE_LEFT)
            {
                // LEFT starts up-left (270 to 359) and turns by a negative step until pinned at
                // 180, straight down, tracing an arc to the left.
                pParticle.nAngle = Util.Rand(270, 359);
                pParticle.nMoveAngle = -Util.Rand(2, 6);
                pParticle.nMinAngle = 180;
                pParticle.nMaxAngle = 359;
                pParticle.nMaxTime = MAX_PARTICLE_TIME;
            }
            else if (nType == PARTICLE_TYPE_RIGHT)
            {
                // RIGHT mirrors LEFT: it starts up-right (1 to 90), turns by a positive step and
                // is pinned at 180, straight down.
                pParticle.nAngle = Util.Rand(1, 90);
                pParticle.nMoveAngle = Util.Rand(2, 6);
                pParticle.nMinAngle = 1;
                pParticle.nMaxAngle = 180;
                pParticle.nMaxTime = MAX_PARTICLE_TIME;
            }
            else if (nType == PARTICLE_TYPE_LEFT_DOWN)
            {
                // Butterflies going down-left stay within 180 to 270, between straight down and
                // straight left.
                if (nKind == PARTICLE_KIND_BUTTERFLY)
                {
                    pParticle.nZoom = Util.Rand(60, 80);
                    pParticle.nAngle = Util.Rand(180, 270);
                    pParticle.nMoveAngle = -Util.Rand(2, 6);
                    pParticle.nMinAngle = 180;
                    pParticle.nMaxAngle = 270;
                    pParticle.nMaxTime = MAX_PARTICLE_TIME;
                }
                else
                {
                    // Other kinds going down-left start between 225 and 315 and turn toward 180.
                    pParticle.nAngle = Util.Rand(225, 315);
                    pParticle.nMoveAngle = -Util.Rand(2, 6);
                    pParticle.nMinAngle = 180;
                    pParticle.nMaxAngle = 315;
                    pParticle.nMaxTime = MAX_PARTICLE_COUNT;
                }
            }
            else if (nType == PARTICLE_TYPE_RIGHT_DOWN)
            {
                // Butterflies going down-right stay within 90 to 180, between straight right and
                // straight down.
                if (nKind == PARTICLE_KIND_BUTTERFLY)
                {
                    pParticle.nZoom = Util.Rand(60, 80);
                    pParticle.nAngle = Util.Rand(90, 180);
                    pParticle.nMoveAngle = Util.Rand(2, 6);
                    pParticle.nMinAngle = 90;
                    pParticle.nMaxAngle = 180;
                    pParticle.nMaxTime = MAX_PARTICLE_TIME;
                }
                else
                {
                    // Other kinds start between 45 and 135, up-right to down-right, and turn
                    // toward the cap of 180, straight down.
                    pParticle.nAngle = Util.Rand(45, 135);
                    pParticle.nMoveAngle = Util.Rand(2, 6);
                    pParticle.nMinAngle = 45;
                    pParticle.nMaxAngle = 180;
                    pParticle.nMaxTime = MAX_PARTICLE_COUNT;
                }
            }
            // Dust overrides whatever the type branch set, whatever nType is: it starts between 45
            // and 314 and turns by a negative step toward 45.
            if (nKind == PARTICLE_KIND_DUST)
            {
                pParticle.nAngle = Util.Rand(45, 314);
                pParticle.nMoveAngle = -Util.Rand(2, 6);
                pParticle.nMinAngle = 45;
                pParticle.nMaxAngle = 315;
                pParticle.nMaxTime = MAX_PARTICLE_COUNT;
            }
            break;
        }
    }

    /// <summary>
    /// 후원 파티클 셋팅
    /// </summary>
    /// <param name="pSpr"></param>
    /// <param name="nAniNo"></param>
    /// <param name="nLayer"></param>
    /// <param name="nType"></param>
    /// <param name="pt"></param>
    /// <param name="nHeight"></param>
    /// <param name="nMinSpeed"></param>
    /// <param name="nMaxSpeed"></param>
    /// <param name="nMoveSpeed"></param>
    public void SetDonateParticle(CSprite pSpr, int nAniNo, int nLayer, int nType, CPoint pt, int nHeight, int nMinSpeed, int nMaxSpeed, double nMoveSpeed)
    {
        // Like the general overload, fills only the first free slot and does nothing when the pool
        // is full.
        for (int i = 0; i < MAX_PARTICLE_COUNT; i++)
        {
            CParticle pParticle = m_pParticle[i];
            if (pParticle.bEffect)
                continue;

            pParticle.pSpr = pSpr;
            pParticle.nType = nType;
            pParticle.nKind = PARTICLE_KIND_DONATE;
            pParticle.nLayer = (int)nLayer;
            pParticle.nAniNo = (int)nAniNo;
            Util.FrameInfo_Init(pParticle.pFrameInfo);
            // Lifetime defaults to the animation's last frame index, so a 12-frame animation gives
            // 11. LEFT and RIGHT overwrite it with MAX_PARTICLE_TIME. The four diagonal types keep
            // it and use it as their step count in SetParticlePos.
            pParticle.nMaxTime = pSpr.pSprAni[nAniNo].nCnt - 1;
            // This random 100 to 150 zoom is applied only when Particle_Draw draws donate
            // particles.
            pParticle.nZoom = Util.Rand(100, 150);
            pParticle.nCurTime = 0;

            pParticle.ptPos.x = pt.x;
            pParticle.ptPos.y = pt.y - (nHeight >> 1);
            pParticle.bEffect = true;

            pParticle.nMoveSpeed = nMoveSpeed;
            pParticle.nSpeed = Util.Rand(nMinSpeed, nMaxSpeed);
            // Donate arcs turn more slowly than in the general overload, by 1 to 3 per tick, and
            // stop at 181 or 179, just short of straight down.
            if (nType == PARTICLE_TYPE_LEFT)
            {
                pParticle.nAngle = Util.Rand(270, 359);
                pParticle.nMoveAngle = -Util.Rand(1, 3);
                pParticle.nMinAngle = 181;
                pParticle.nMaxAngle = 359;
                pParticle.nMaxTime = MAX_PARTICLE_TIME;
            }
            else if (nType == PARTICLE_TYPE_RIGHT)
            {
                pParticle.nAngle = Util.Rand(1, 90);
                pParticle.nMoveAngle = Util.Rand(1, 3);
                pParticle.nMinAngle = 1;
                pParticle.nMaxAngle = 179;
                pParticle.nMaxTime = MAX_PARTICLE_TIME;
            }
            else if (nType == PARTICLE_TYPE_RIGHT_UP)
            {
                // Diagonal types fly straight (nMoveAngle 0) within one quadrant. Their start is
                // pushed outward first so that Particle_Proc, which moves donate types 5 and above
                // backwards, brings them in toward the spawn point.
                pParticle.nMinAngle = 1;
                pParticle.nMaxAngle = 89;
                pParticle.nAngle = Util.Rand(pParticle.nMinAngle, pParticle.nMaxAngle);
                pParticle.nMoveAngle = 0;
                // Must come after nAngle, nSpeed and nMaxTime are set, because SetParticlePos
                // reads all three.
                SetParticlePos(pParticle, pt);
            }
            else if (nType == PARTICLE_TYPE_RIGHT_DOWN)
            {
                pParticle.nMinAngle = 91;
                pParticle.nMaxAngle = 179;
                pParticle.nAngle = Util.Rand(pParticle.nMinAngle, pParticle.nMaxAngle);
                pParticle.nMoveAngle = 0;
                SetParticlePos(pParticle, pt);
            }
            else if (nType == PARTICLE_TYPE_LEFT_DOWN)
            {
                pParticle.nMinAngle = 181;
                pParticle.nMaxAngle = 269;
                pParticle.nAngle = Util.Rand(pParticle.nMinAngle, pParticle.nMaxAngle);
                pParticle.nMoveAngle = 0;
                SetParticlePos(pParticle, pt);
            }
            else if (nType == PARTICLE_TYPE_LEFT_UP)
            {
                pParticle.nMinAngle = 271;
                pParticle.nMaxAngle = 359;
                pParticle.nAngle = Util.Rand(pParticle.nMinAngle, pParticle.nMaxAngle);
                pParticle.nMoveAngle = 0;
                SetParticlePos(pParticle, pt);
            }
            break;
        }
    }

    /// <summary>
    /// 파티클의 pos를 셋팅한다. (후원몬스터에서만 사용)
    /// </summary>
    /// <param name="pParticle"></param>
    /// <param name="ptTarget"></param>
    public void SetParticlePos(CParticle pParticle, CPoint ptTarget)
    {
        // Builds the one-tick step the same way Particle_Proc does and adds it nMaxTime times to
        // the spawn point already raised by half the target height. With speed 10 at angle 90 and
        // nMaxTime 7, the particle starts 70 to the right.
        double rSin = Util.Get_MathSin(pParticle.nAngle);
        double rCos = -Util.Get_MathCos(pParticle.nAngle);
        int nX = (int)Util.ROUND_OFF(rSin * (double)pParticle.nSpeed);
        int nY = (int)Util.ROUND_OFF(rCos * (double)pParticle.nSpeed);
        // Adds the same rounded step on each pass, matching Particle_Proc's per-step rounding;
        // when nMaxTime is 0 or less the position is left unchanged.
        for (int j = 0; j < pParticle.nMaxTime; j++)
        {
            pParticle.ptPos.x += nX;
            pParticle.ptPos.y += nY;
        }
    }

    /// <summary>
    /// 현재 파티클의 수
    /// </summary>
    /// <returns></returns>
    public int GetParticleCount()
    {
        // Counts slots with bEffect set: 0 means the pool is idle, and MAX_PARTICLE_COUNT means
        // new requests will be dropped.
        CParticle pParticle = null;
        int nCount = 0;
        for (int i = 0; i < MAX_PARTICLE_COUNT; i++)
        {
            pParticle = m_pParticle[i];
            if (!pParticle.bEffect)
                continue;
            nCount++;
        }
        return nCount;
    }

    /// <summary>
    /// Advances every active particle by one step; each call also counts down the burst cooldown
    /// SetParticle checks.
    /// </summary>
    public void Particle_Proc()
    {
        CParticle pParticle = null;
        double rSin = 0;
        double rCos = 0;
        int nX = 0;
        int nY = 0;
        // Lowered even when no burst is pending, so it keeps going below zero; SetParticle only
        // tests for values above 0.
        nParticleFrame--;
        for (int i = 0; i < MAX_PARTICLE_COUNT; i++)
        {
            pParticle = m_pParticle[i];
            if (!pParticle.bEffect)
                continue;

            // Turns first, then clamps, so a curving particle moves straight once it reaches a
            // bound.
            pParticle.nAngle += pParticle.nMoveAngle;
            pParticle.nAngle = (pParticle.nAngle < pParticle.nMinAngle) ? pParticle.nMinAngle : pParticle.nAngle;
            pParticle.nAngle = (pParticle.nAngle > pParticle.nMaxAngle) ? pParticle.nMaxAngle : pParticle.nAngle;
            rSin = Util.Get_MathSin(pParticle.nAngle);
            rCos = -Util.Get_MathCos(pParticle.nAngle);
            // The step uses the speed from before this tick's change: at speed 10 and angle 90 it
            // is (10, 0), and with nMoveSpeed -0.7 the next tick uses 9.3.
            nX = (int)Util.ROUND_OFF(rSin * (double)pParticle.nSpeed);
            nY = (int)Util.ROUND_OFF(rCos * (double)pParticle.nSpeed);
            pParticle.nSpeed += pParticle.nMoveSpeed;
            // The floor keeps slowed particles drifting instead of stopping: starting at 10 with
            // -0.7, the raw speed would be 1.6 after 12 ticks and is held at 2.
            pParticle.nSpeed = (pParticle.nSpeed < 2) ? 2 : pParticle.nSpeed;

            if (pParticle.nKind == PARTICLE_KIND_DONATE)
            {
                // Donate types below 5 (LEFT, RIGHT, TOP, BOTTOM) move outward; diagonal types 5
                // to 8 move against their heading, back toward where SetParticlePos pushed them
                // from.
                if (pParticle.nType < 5)
                {
                    pParticle.ptPos.x += nX;
                    pParticle.ptPos.y += nY;
                }
                else
                {
                    pParticle.ptPos.x -= nX;
                    pParticle.ptPos.y -= nY;
                }
            }
            else
            {
                pParticle.ptPos.x += nX;
                pParticle.ptPos.y += nY;
            }

            // The tick is counted after moving, so a particle with nMaxTime 30 moves 31 times and
            // is reset on the tick its count reaches 31. With unchanged speed, a diagonal donate
            // particle is back at its spawn point on its nMaxTime-th step.
            if ((pParticle.nCurTime += 1) > pParticle.nMaxTime)
            {
                Set_Particle_Reset(pParticle);
            }
        }
    }

    /// <summary>
    /// 파티클 출력
    /// </summary>
    /// <param name="nLayer">출력 레이어</param>
    /// <param name="ptScreenStart">스크린 시작지점</param>
    public void Particle_Draw(int nLayer, CPoint ptScreenStart)
    {
        // Draws only active particles on the requested layer, so it must be called once per layer
        // for every particle to appear.
        CParticle pParticle = null;
        int nPosX = 0;
        int nPosY = 0;
        for (int i = 0; i < MAX_PARTICLE_COUNT; i++)
        {
            pParticle = m_pParticle[i];
            if (pParticle.nLayer != nLayer)
                continue;
            if (!pParticle.bEffect)
                continue;

            // Layers at or above EFFECT_LAYER_MOST_FRONT hold positions that are drawn as-is. Lower
            // layers hold world positions and are shifted by the screen start.
            if (pParticle.nLayer >= Define.EFFECT_LAYER_MOST_FRONT)
            {
                nPosX = pParticle.ptPos.x;
                nPosY = pParticle.ptPos.y;
            }
            else
            {
                nPosX = pParticle.ptPos.x - ptScreenStart.x;
                nPosY = pParticle.ptPos.y - ptScreenStart.y;
            }

            // The zoom effect is set just before a donate draw and cleared by ZoomEffect_Init
            // right after, so it does not carry over to later draws.
            if (pParticle.nKind == PARTICLE_KIND_DONATE)
            {
                cGraphics.Set_ZoomEffect(200, nPosX, nPosY, 0, pParticle.nZoom, pParticle.nZoom, 100);
                // Outward donate types fade once past MAX_PARTICLE_ALPHA_TIME: with nMaxTime 30
                // the value passed is 130 at tick 17 and 0 at tick 30. Diagonal types animate with
                // no fade.
                if (pParticle.nType < 5)
                {
                    if (pParticle.nCurTime > MAX_PARTICLE_ALPHA_TIME)
                    {
                        cSprite.Sprite_drawAni_Alpha(pParticle.pSpr, null, pParticle.nAniNo, pParticle.pFrameInfo, nPosX, nPosY, 0, (pParticle.nMaxTime - pParticle.nCurTime) * 10);
                    }
                    else
                    {
                        cSprite.Sprite_drawAni(pParticle.pSpr, null, pParticle.nAniNo, pParticle.pFrameInfo, nPosX, nPosY, 0);
                    }
                }
                else
                {
                    cSprite.Sprite_drawAni(pParticle.pSpr, null, pParticle.nAniNo, pParticle.pFrameInfo, nPosX, nPosY, 0);
                }
                cGraphics.ZoomEffect_Init();
            }
            else
            {
                // Other kinds draw one fixed frame from their frame info and switch to the fading
                // call after MAX_PARTICLE_ALPHA_TIME ticks. Poison instead switches to playing the
                // next animation, nAniNo + 1, with no fade value.
                if (pParticle.nCurTime > MAX_PARTICLE_ALPHA_TIME)
                {
                    if (pParticle.nKind == PARTICLE_KIND_POISON)
                    {
                        cSprite.Sprite_drawAni(pParticle.pSpr, null, pParticle.nAniNo + 1, pParticle.pFrameInfo, nPosX, nPosY, 0);
                    }
                    else
                    {
                        cSprite.Sprite_draw(pParticle.pSpr, null, pParticle.nAniNo, pParticle.pFrameInfo.nAniFrame, nPosX, nPosY, (pParticle.nMaxTime - pParticle.nCurTime) * 10);
                    }
                }
                else
                {
                    cSprite.Sprite_draw(pParticle.pSpr, null, pParticle.nAniNo, pParticle.pFrameInfo.nAniFrame, nPosX, nPosY);
                }
            }
        }
    }

    /// <summary>
    /// Draws only dust particles, whatever their layer, adding ptPos to the given origin so dust
    /// positions act as offsets from it. Like the other kinds, they fade after
    /// MAX_PARTICLE_ALPHA_TIME ticks using (nMaxTime - nCurTime) * 10.
    /// </summary>
    public void DrawDustPaticle(int nPosX,int nPosY)
    {
        CParticle pParticle = null;
        for (int i = 0; i < MAX_PARTICLE_COUNT; i++)
        {
            pParticle = m_pParticle[i];
            if (!pParticle.bEffect)
                continue;
            if (pParticle.nKind != PARTICLE_KIND_DUST)
                continue;
            if (pParticle.nCurTime > MAX_PARTICLE_ALPHA_TIME)
            {
                cSprite.Sprite_draw(pParticle.pSpr, null, pParticle.nAniNo, pParticle.pFrameInfo.nAniFrame, nPosX + pParticle.ptPos.x, nPosY + pParticle.ptPos.y, (pParticle.nMaxTime - pParticle.nCurTime) * 10);
            }
            else
            {
                cSprite.Sprite_draw(pParticle.pSpr, null, pParticle.nAniNo, pParticle.pFrameInfo.nAniFrame, nPosX + pParticle.ptPos.x, nPosY + pParticle.ptPos.y);
            }
        }
    }

}
