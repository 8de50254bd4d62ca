/// <summary>
/// Runs a pool of 200 projectiles. A slot is in flight while bShot is set and waits while
/// nShotFrame is negative. It is reset to idle once it has hit its target limit or flown past one
/// and a half times its range. Each tick, Distance_Proc or BattleDistance_Proc moves every shot by
/// ptMove (Distance_Proc first steers guided shots through GuideInfo_Proc) and tests it against the
/// hero, summons, battle characters or monsters, depending on who fired it. A hit is recorded on
/// the projectile and reported to Map.Set_TargetList, and Distance_Draw renders launched shots
/// relative to the map's screen origin.
/// </summary>
public class Distance {
    public const int MAX_DISTANCE_TARGET_COUNT = 5;
    public const int MAX_DISTANCE_COUNT = 200;
    public const int DISTANCE_KIND_NORMAL = 0;
    public const int DISTANCE_KIND_GUIDE = 1;
    public const int GUIDEINFO_STATE_NONE = 0;
    public const int GUIDEINFO_STATE_MOVE = 1;
    public const int GUIDEINFO_STATE_TURN = 2;
    public const int GUIDEINFO_STATE_FOLLOW = 3;

    private const int ATTACKER_NONE = 0;
    private const int ATTACKER_CHARACTER = 1;
    private const int ATTACKER_MERCE = 2;
    private const int ATTACKER_MONSTER = 5;
    private const int ATTACKER_BATTLE = 6;
    private const int TARGET_HERO = 1;
    private const int TARGET_SUMMON = 4;
    private const int TARGET_MONSTER = 5;
    private const int TARGET_BATTLE = 6;
    private const int ACTION_DIE = 3;
    private const int PC_SUMMON_END = 12;
    private const int BATTLE_CHAR_TOTAL = 3;
    private const int CHAR_SUMMON_TYPE_PC = 1;
    private const int CHAR_SUMMON_TYPE_BATTLE = 2;
    private const int DATAINFO_MON_WIDTH = 46;
    private const int IMG_MIDDLE_BOTTOM = 1;

    private Graphics cGraphics;
    private ForceSprite cSprite;
    private Map cMap;
    private Hero cHero;
    private Mercenary cMerce;
    private Monster cMonster;
    private Util cUtil;
    private CharSummon cCharSummon;
    private BattleChar cBattleChar;
    private PvpManager cPvpManager;
    /// <summary>
    /// Slots are created once in the constructor and reused after Set_Distance_Reset.
    /// </summary>
    public CDistance[] m_pDistance = new CDistance[MAX_DISTANCE_COUNT];
    /// <summary>
    /// Scratch rectangles overwritten by each Distance_Check call instead of being allocated per
    /// test.
    /// </summary>
    private CRect rtObj = new CRect();
    private CRect rtDistance = new CRect();

    public Distance() {
        for (int i = 0; i < MAX_DISTANCE_COUNT; i++) {
            m_pDistance[i] = new CDistance();
        }
    }

    private static Distance _instance = null;
    public static Distance Instance {
        get {
            if (_instance == null) {
                _instance = new Distance();
            }
            return _instance;
        }
    }

    public void Initialize() {
        cGraphics = Graphics.Instance;
        cSprite = ForceSprite.Instance;
        cMap = Map.Instance;
        cHero = Hero.Instance;
        cMerce = Mercenary.Instance;
        cMonster = Monster.Instance;
        cUtil = Util.Instance;
        cCharSummon = CharSummon.Instance;
        cBattleChar = BattleChar.Instance;
        cPvpManager = PvpManager.Instance;
    }

    public void Set_Distance_Reset() {
        for (int i = 0; i < MAX_DISTANCE_COUNT; i++) {
            Set_Distance_Reset(m_pDistance[i]);
        }
    }

    /// <summary>
    /// Makes the slot idle: bShot is false, there is no attacker, nImageAngle is -1 for unrotated
    /// drawing, and guidance is off. nTarget, nTargetIndex, nCurTarget and nMaxTarget are left as
    /// they are.
    /// </summary>
    public void Set_Distance_Reset(CDistance pDistance) {
        pDistance.nKind = 0;
        pDistance.nAttacker = ATTACKER_NONE;
        pDistance.nAttackerIndex = -1;
        pDistance.nAniNo = 0;
        Util.SetFrameInfo(pDistance.pFrameInfo, -1);
        pDistance.ptPos.x = 0;
        pDistance.ptPos.y = 0;
        pDistance.ptMove.x = 0;
        pDistance.ptMove.y = 0;
        pDistance.nTotalMove = 0;
        pDistance.nTickMove = 0;
        pDistance.nRange = 0;
        pDistance.nSize = 0;
        pDistance.bShot = false;
        pDistance.nShotFrame = 0;
        pDistance.bDamage = false;
        pDistance.nImageAngle = -1;
        Util.ActionValue_Init(pDistance.pActionValue);
        GuideInfo_Reset(pDistance.pGuideInfo);
    }

    /// <summary>
    /// With state NONE, GuideInfo_Proc returns at once and the shot keeps its fixed ptMove.
    /// </summary>
    public void GuideInfo_Reset(CGuideInfo pGuideInfo) {
        pGuideInfo.nState = GUIDEINFO_STATE_NONE;
        pGuideInfo.nStartAngle = -1;
        pGuideInfo.nTurnAngle = 0;
        pGuideInfo.nMoveSpeed = 0.000000f;
        pGuideInfo.nTickMoveSpeed = 0.000000f;
        pGuideInfo.nMaxMoveSpeed = 0;
    }

    public void Set_GuideInfo(CGuideInfo pGuideInfo,
                              int nState, int nStartAngle, int nTurnAngle, float nMoveSpeed, float nTickMoveSpeed, int nMaxMoveSpeed) {
        pGuideInfo.nState = nState;
        pGuideInfo.nStartAngle = nStartAngle;
        pGuideInfo.nTurnAngle = nTurnAngle;
        pGuideInfo.nMoveSpeed = nMoveSpeed;
        pGuideInfo.nTickMoveSpeed = nTickMoveSpeed;
        pGuideInfo.nMaxMoveSpeed = nMaxMoveSpeed;
    }

    /// <summary>
    /// Copies the six guidance fields from pGuideInfo2; ptTargetPos is not copied.
    /// </summary>
    public void Set_GuideInfo(CGuideInfo pGuideInfo, CGuideInfo pGuideInfo2) {
        pGuideInfo.nState = pGuideInfo2.nState;
        pGuideInfo.nStartAngle = pGuideInfo2.nStartAngle;
        pGuideInfo.nTurnAngle = pGuideInfo2.nTurnAngle;
        pGuideInfo.nMoveSpeed = pGuideInfo2.nMoveSpeed;
        pGuideInfo.nTickMoveSpeed = pGuideInfo2.nTickMoveSpeed;
        pGuideInfo.nMaxMoveSpeed = pGuideInfo2.nMaxMoveSpeed;
    }

    /// <summary>
    /// pt is the target's feet. Its box is nWidth wide, centred on pt.x, and reaches nHeight up
    /// from pt.y; the shot is a square reaching nSize from ptPos. For example, pt (100,200) with
    /// size 40x80 gives left 80, right 120, top 120, bottom 200.
    /// </summary>
    public bool Distance_Check(CDistance pDistance, CPoint pt, int nWidth, int nHeight) {
        rtObj.left = pt.x - (nWidth >> 1);
        rtObj.right = pt.x + (nWidth >> 1);
        rtObj.top = pt.y - (nHeight << 0);
        rtObj.bottom = pt.y;
        rtDistance.left = pDistance.ptPos.x - pDistance.nSize;
        rtDistance.right = pDistance.ptPos.x + pDistance.nSize;
        rtDistance.top = pDistance.ptPos.y - pDistance.nSize;
        rtDistance.bottom = pDistance.ptPos.y + pDistance.nSize;

        return Util.Check_RectInRect(rtObj, rtDistance);
    }

    /// <summary>
    /// Returns false for a target already stored in the first nMaxTarget entries, so a piercing
    /// shot strikes each target once.
    /// </summary>
    public bool DistanceTarget_Check(CDistance pDistance, CPoint pt, int nTarget, int nTargetIndex, int nWidth,
                                     int nHeight) {
        for (int i = 0; i < pDistance.nMaxTarget; i++) {
            if (pDistance.nTarget[i] == nTarget && pDistance.nTargetIndex[i] == nTargetIndex) return false;
        }
        return Distance_Check(pDistance, pt, nWidth, nHeight);
    }

    /// <summary>
    /// Stores the hit at index nCurTarget; each caller advances nCurTarget right after.
    /// </summary>
    public void SetDistanceTarget(CDistance pDistance, int nTarget, int nTargetIndex) {
        pDistance.nTarget[pDistance.nCurTarget] = nTarget;
        pDistance.nTargetIndex[pDistance.nCurTarget] = nTargetIndex;
    }

    /// <summary>
    /// Scans the group's back and front effects for the first with nShoot 1 and nFrame 0. It copies
    /// that effect's offset into ptEffect and returns its animation number, or -1 if none matches.
    /// For unguided shots the stored offset is first set to (0, -30), which changes the group's own
    /// entry.
    /// </summary>
    public int GetDistanceEffect(CEffectGroup pEffectGroup, CPoint ptEffect, bool bGuide) {
        int MaxEffectCount = pEffectGroup.nBackCount + pEffectGroup.nFrontCount;

        for (int i = 0; i < MaxEffectCount; i++) {
            CEffectInfo pEffectInfo = pEffectGroup.pEffectInfo[i];
            if (pEffectInfo.nShoot == 1 && pEffectInfo.nFrame == 0) {
                if (!bGuide) {
                    Util.SetPoint(pEffectInfo.ptPos, 0, -30);
                }
                Util.SetPoint(ptEffect, pEffectInfo.ptPos);

                return pEffectInfo.nAniNo;
            }
        }
        return -1;
    }

    /// <summary>
    /// nShotFrame is incremented before the check, so a shot set to -3 is skipped on two ticks and
    /// moves on the third.
    /// </summary>
    public void Distance_Proc() {
        for (int i = 0; i < MAX_DISTANCE_COUNT; i++) {
            CDistance pDistance = m_pDistance[i];
            if (!pDistance.bShot) continue;
            if (++pDistance.nShotFrame < 0) continue;
            // Guidance runs before movement so that this tick uses the new ptMove and nTickMove.
            GuideInfo_Proc(pDistance);
            pDistance.nTotalMove += pDistance.nTickMove;
            pDistance.ptPos.x += pDistance.ptMove.x;
            pDistance.ptPos.y += pDistance.ptMove.y;
            // A shot lives until nTotalMove passes 1.5 times nRange, so range 200 allows 300. A
            // hit that set bDamage on the previous tick also frees the slot here, so a spent shot
            // stays in flight, and is drawn, until the next tick.
            int nMaxThrowRange = pDistance.nRange + (pDistance.nRange >> 1);
            if (pDistance.bDamage || pDistance.nTotalMove > nMaxThrowRange) {
                Set_Distance_Reset(pDistance);
                continue;
            } else {
                // Monster shots test the hero, then battle characters, then monsters, and a false
                // return stops the later groups. Every other attacker tests only monsters.
                if (pDistance.nAttacker == ATTACKER_MONSTER) {
                    if (DistanceTarget_Hero_Check(pDistance)) {
                        if (DistanceTarget_Battle_Check(pDistance)) {
                            DistanceTarget_Monster_Check(pDistance);
                        }
                    }
                } else {
                    DistanceTarget_Monster_Check(pDistance);
                }
                continue;
            }
        }
    }

    /// <summary>
    /// Returns false, which stops the caller's chain, when the hero is dead, when PvpState.State is
    /// 2, or when this hit used the last target slot. Otherwise it returns true, whether or not the
    /// hero was hit.
    /// </summary>
    public bool DistanceTarget_Hero_Check(CDistance pDistance) {
        CHeroObj pHero = cHero.m_pHero;
        CAttackInfo pAttackInfo = pDistance.pAttackInfo;
        int nAttacker = pDistance.nAttacker;
        int nAttackerIndex = pDistance.nAttackerIndex;

        if (!pHero.bLive || pHero.nAction == ACTION_DIE) return false;
        if (PvpState.State == 2) return false;

        if (DistanceTarget_Check(pDistance, pHero.ptHero, TARGET_HERO, 0, pHero.nWidth, pHero.nHeight)) {
            SetDistanceTarget(pDistance, TARGET_HERO, 0);
            cMap.Set_TargetList(nAttacker, nAttackerIndex, pAttackInfo, TARGET_HERO, 0, pDistance.nAngle,
                                pDistance.pActionValue);
            if (++pDistance.nCurTarget >= pDistance.nMaxTarget) {
                pDistance.bDamage = true;
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Tests the 12 summon slots that Summon_Owner_Check accepts for nOwnerType, in index order.
    /// </summary>
    public bool DistanceTarget_Summon_Check(CDistance pDistance, int nOwnerType) {
        CAttackInfo pAttackInfo = pDistance.pAttackInfo;
        int nAttacker = pDistance.nAttacker;
        int nAttackerIndex = pDistance.nAttackerIndex;

        for (int i = 0; i < PC_SUMMON_END; i++) {
            CSummonObj pCharSummon = cCharSummon.m_pSummon[i];
            if (!cCharSummon.Summon_Owner_Check(pCharSummon, nOwnerType)) continue;
            if (DistanceTarget_Check(pDistance, pCharSummon.ptSummon, TARGET_SUMMON, i, pCharSummon.nWidth,
                                     pCharSummon.nHeight)) {
                SetDistanceTarget(pDistance, TARGET_SUMMON, i);
                cMap.Set_TargetList(nAttacker, nAttackerIndex, pAttackInfo, TARGET_SUMMON, i, pDistance.nAngle,
                                    pDistance.pActionValue);
                if (++pDistance.nCurTarget >= pDistance.nMaxTarget) {
                    pDistance.bDamage = true;
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Tests the first m_nMonCount monsters that MonTargetCheck accepts for this attacker. Width
    /// and height both read DataUtil key DATAINFO_MON_WIDTH, so the box is square.
    /// </summary>
    public bool DistanceTarget_Monster_Check(CDistance pDistance) {
        int nMonCount = cMonster.m_nMonCount;
        CAttackInfo pAttackInfo = pDistance.pAttackInfo;
        int nAttacker = pDistance.nAttacker;
        int nAttackerIndex = pDistance.nAttackerIndex;
        for (int i = 0; i < nMonCount; i++) {
            CMonObj pMon = cMonster.m_pMon[i];
            if (!cMonster.MonTargetCheck(pMon, nAttacker, nAttackerIndex)) continue;
            int nWidth = DataUtil.GetInfo(pMon.nCode, DATAINFO_MON_WIDTH);
            int nHeight = DataUtil.GetInfo(pMon.nCode, DATAINFO_MON_WIDTH);
            if (!DistanceTarget_Check(pDistance, pMon.ptMon, TARGET_MONSTER, i, nWidth, nHeight)) continue;
            SetDistanceTarget(pDistance, TARGET_MONSTER, i);
            cMap.Set_TargetList(nAttacker, nAttackerIndex, pAttackInfo, TARGET_MONSTER, i, pDistance.nAngle,
                                pDistance.pActionValue);
            if (++pDistance.nCurTarget >= pDistance.nMaxTarget) {
                pDistance.bDamage = true;
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Uses the same delay, movement and range rules as Distance_Proc, but without guidance.
    /// Character shots hit battle characters, then battle-owned summons; battle shots hit the hero,
    /// then player summons.
    /// </summary>
    public void BattleDistance_Proc() {
        for (int i = 0; i < MAX_DISTANCE_COUNT; i++) {
            CDistance pDistance = m_pDistance[i];

            if (!pDistance.bShot) continue;
            if (++pDistance.nShotFrame < 0) continue;

            pDistance.nTotalMove += pDistance.nTickMove;
            pDistance.ptPos.x += pDistance.ptMove.x;
            pDistance.ptPos.y += pDistance.ptMove.y;

            int nMaxThrowRange = pDistance.nRange + (pDistance.nRange >> 1);
            if (pDistance.bDamage || pDistance.nTotalMove > nMaxThrowRange) {
                Set_Distance_Reset(pDistance);
                continue;
            } else {
                int nAttacker = pDistance.nAttacker;
                int nAttackerIndex = pDistance.nAttackerIndex;

                if (nAttacker == ATTACKER_CHARACTER) {
                    if (DistanceTarget_Battle_Check(pDistance)) {
                        DistanceTarget_Summon_Check(pDistance, CHAR_SUMMON_TYPE_BATTLE);
                    }
                } else if (nAttacker == ATTACKER_BATTLE) {
                    if (DistanceTarget_Hero_Check(pDistance)) {
                        DistanceTarget_Summon_Check(pDistance, CHAR_SUMMON_TYPE_PC);
                    }
                } else {
                    // Mercenary and summon shots take their owner's side: a PC owner aims at the
                    // battle side, and any other owner aims at the hero's side.
                    int nOwnerType = 0;
                    if (nAttacker == ATTACKER_MERCE) {
                        // Here nAttackerIndex indexes the mercenary array; for summons it is
                        // passed to GetOwnerInfo instead.
                        nOwnerType = cMerce.m_pMerce[nAttackerIndex].nOwnerType;
                    } else {
                        COwnerInfo pOwnerInfo = cCharSummon.GetOwnerInfo(nAttackerIndex);
                        nOwnerType = pOwnerInfo.nOwnerType;
                    }

                    if (nOwnerType == CHAR_SUMMON_TYPE_PC) {
                        if (DistanceTarget_Battle_Check(pDistance)) {
                            DistanceTarget_Summon_Check(pDistance, CHAR_SUMMON_TYPE_BATTLE);
                        }
                    } else {
                        if (DistanceTarget_Hero_Check(pDistance)) {
                            DistanceTarget_Summon_Check(pDistance, CHAR_SUMMON_TYPE_PC);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tests the 3 living battle characters; returns false when PvpState.State is 2 or when the
    /// shot runs out of targets.
    /// </summary>
    public bool DistanceTarget_Battle_Check(CDistance pDistance) {
        CAttackInfo pAttackInfo = pDistance.pAttackInfo;
        int nAttacker = pDistance.nAttacker;
        int nAttackerIndex = pDistance.nAttackerIndex;

        if (PvpState.State == 2) return false;

        for (int i = 0; i < BATTLE_CHAR_TOTAL; i++) {
            CBattleObj pBattle = cBattleChar.m_pBattle[i];
            if (!pBattle.bLive || pBattle.nAction == ACTION_DIE) continue;
            if (DistanceTarget_Check(pDistance, pBattle.ptBattle, TARGET_BATTLE, i, pBattle.nWidth, pBattle.nHeight)) {
                SetDistanceTarget(pDistance, TARGET_BATTLE, i);
                cMap.Set_TargetList(nAttacker, nAttackerIndex, pAttackInfo, TARGET_BATTLE, i, pDistance.nAngle,
                                    pDistance.pActionValue);
                if (++pDistance.nCurTarget >= pDistance.nMaxTarget) {
                    pDistance.bDamage = true;
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Homes in on the hero. Speed grows by nTickMoveSpeed each tick up to nMaxMoveSpeed. MOVE
    /// flies at nStartAngle until top speed; TURN then rotates by nTurnAngle per tick until within
    /// 10 degrees of the angle to the hero, and FOLLOW re-aims every tick.
    /// </summary>
    public void GuideInfo_Proc(CDistance pDistance) {
        CHeroObj pHero = cHero.m_pHero;
        CGuideInfo pGuideInfo = pDistance.pGuideInfo;
        if (pGuideInfo.nState == GUIDEINFO_STATE_NONE) return;

        double fSin = 0.000000;
        double fCos = 0.000000;
        // nTickMove stays 0 in MOVE and TURN, so only FOLLOW travel counts toward the range limit
        // in Distance_Proc.
        pDistance.nTickMove = 0;
        pGuideInfo.nMoveSpeed += pGuideInfo.nTickMoveSpeed;

        if (pGuideInfo.nMoveSpeed > pGuideInfo.nMaxMoveSpeed) {
            pGuideInfo.nMoveSpeed = pGuideInfo.nMaxMoveSpeed;
            if (pGuideInfo.nState == GUIDEINFO_STATE_MOVE) {
                pGuideInfo.nState = GUIDEINFO_STATE_TURN;
            }
        }

        if (pGuideInfo.nState == GUIDEINFO_STATE_MOVE) {
            pDistance.nAngle = pGuideInfo.nStartAngle;
            fSin = Util.Get_MathSin(pDistance.nAngle);
            fCos = -Util.Get_MathCos(pDistance.nAngle);
        } else if (pGuideInfo.nState == GUIDEINFO_STATE_TURN) {
            // Sine and cosine are taken before the turn, so this tick moves along the previous
            // heading.
            fSin = Util.Get_MathSin(pDistance.nAngle);
            fCos = -Util.Get_MathCos(pDistance.nAngle);
            // The aim point is half the hero's height above its feet.
            Util.SetPoint(pGuideInfo.ptTargetPos, pHero.ptHero.x, pHero.ptHero.y - (pHero.nHeight >> 1));
            int nGapAngle = Util.Get_CalcuAngle(pDistance.ptPos, pGuideInfo.ptTargetPos, pDistance.nAngle);

            // Adding 360 keeps the angle in 0-359 for negative turns: 5 with a turn of -20 gives
            // (5 - 20 + 360) % 360 = 345.
            pDistance.nAngle = (pDistance.nAngle + pGuideInfo.nTurnAngle + 360) % 360;
            if (Util.ABS(pDistance.nAngle - nGapAngle) < 10) {
                pGuideInfo.nState = GUIDEINFO_STATE_FOLLOW;
            }
        } else if (pGuideInfo.nState == GUIDEINFO_STATE_FOLLOW) {
            pDistance.nTickMove = (int)pGuideInfo.nMoveSpeed;
            // When the hero is dead, the shot keeps its last heading.
            if (pHero.bLive && pHero.nAction != ACTION_DIE) {
                Util.SetPoint(pGuideInfo.ptTargetPos, pHero.ptHero.x, pHero.ptHero.y - (pHero.nHeight >> 1));
                pDistance.nAngle = Util.Get_CalcuAngle(pDistance.ptPos, pGuideInfo.ptTargetPos, pDistance.nAngle);
            }
            fSin = Util.Get_MathSin(pDistance.nAngle);
            fCos = -Util.Get_MathCos(pDistance.nAngle);
        }

        // ptMove is the heading scaled by the current speed and rounded to whole pixels.
        pDistance.ptMove.x = Util.ROUND_OFF(fSin * pGuideInfo.nMoveSpeed);
        pDistance.ptMove.y = Util.ROUND_OFF(fCos * pGuideInfo.nMoveSpeed);
    }

    /// <summary>
    /// Draws shots anchored at middle bottom. nImageAngle -1 draws the animation unrotated; any
    /// other value rotates it by that angle.
    /// </summary>
    public void Distance_Draw() {
        for (int i = 0; i < MAX_DISTANCE_COUNT; i++) {
            CDistance pDistance = m_pDistance[i];
            if (!pDistance.bShot) continue;
            if (pDistance.nShotFrame < 0) continue;

            int nWidth = pDistance.ptPos.x - cMap.ptScreenStart.x;
            int nHeight = pDistance.ptPos.y - cMap.ptScreenStart.y;
            if (pDistance.nImageAngle == -1) {
                cSprite.Sprite_drawAni(pDistance.pSpr, null, pDistance.nAniNo, pDistance.pFrameInfo, nWidth, nHeight,
                                       IMG_MIDDLE_BOTTOM);
            } else {
                cSprite.RotateSprite_drawAni(pDistance.pSpr, pDistance.nAniNo, pDistance.pFrameInfo, nWidth, nHeight,
                                             IMG_MIDDLE_BOTTOM, pDistance.nImageAngle);
            }
        }
    }
}
