/// <summary>
/// Keeps a fixed pool of 40 CAppoint slots, each an animated sprite with a square hit area. A slot
/// is live while bShot is set. On each tick a Proc method runs the slot's start delay and frees the
/// slot when its animation ends, unless it repeats. On frames whose action value has nAtkFrame
/// above zero, it passes every target found to Map.Set_TargetList. The three Proc methods differ in
/// which targets they test, and the pet version uses listed target indexes instead of positions.
/// Initialize must run before the Proc methods, Appoint_SortInit and Appoint_Draw, which use the
/// singletons it caches.
/// </summary>
public class Appoint
{
    /// <summary>
    /// The constructor creates every slot, so entries are never null. A slot is recycled by
    /// resetting its fields in place rather than by replacing the object.
    /// </summary>
    public CAppoint[] m_pAppoint = new CAppoint[MAX_APPOINT_COUNT];
    private Map cMap;
    private Graphics cGraphics;
    private Util cUtil;
    private ForceSprite cSprite;
    private Hero cHero;
    private Monster cMonster;
    private Mercenary cMerce;
    private BattleChar cBattleChar;
    private CharSummon cCharSummon;
    private PetBattle cPetBattle;
    private PvpManager cPvpManager;
    private static Appoint _instance = null;

    /// <summary>
    /// Created on first access. The constructor is public, so code calling new Appoint() gets a
    /// separate pool that this property does not return.
    /// </summary>
    public static Appoint Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Appoint();
            }
            return _instance;
        }
    }
    public Appoint()
    {
        for (int i = 0; i < MAX_APPOINT_COUNT; i++)
        {
            m_pAppoint[i] = new CAppoint();
        }
    }
    /// <summary>
    /// Caches the other singletons. The Proc methods, Appoint_SortInit and Appoint_Draw dereference
    /// these fields without null checks, so this must be called first.
    /// </summary>
    public void Initialize()
    {
        cMap = Map.Instance;
        cGraphics = Graphics.Instance;
        cUtil = Util.Instance;
        cSprite = ForceSprite.Instance;
        cHero = Hero.Instance;
        cMonster = Monster.Instance;
        cMerce = Mercenary.Instance;
        cBattleChar = BattleChar.Instance;
        cCharSummon = CharSummon.Instance;
        cPetBattle = PetBattle.Instance;
        cPvpManager = PvpManager.Instance;
    }
    public const int MAX_APPOINT_COUNT = 40;
    /// <summary>
    /// Scratch rectangle reused by every Appoint_Check call, so the hit test allocates nothing; its
    /// contents hold only until the next call.
    /// </summary>
    private CRect pRect = new CRect();
    /// <summary>
    /// Scratch frame info handed to Util.GetDamageCount in PetBattleAppoint_Proc.
    /// </summary>
    private CFrameInfo pDamageFrameInfo = new CFrameInfo();
    public void Set_Appoint_Reset()
    {
        for (int i = 0; i < MAX_APPOINT_COUNT; ++i)
        {
            Set_Appoint_Reset(m_pAppoint[i]);
        }
    }

    /// <summary>
    /// Returns one slot to idle: with bShot false, every Proc method and Appoint_Draw skip it.
    /// nZoom 100 and nImageAngle -1 restore the values that send Appoint_Draw down the unrotated
    /// zoom path. pSpr, pAttackInfo and nAngle are left unchanged.
    /// </summary>
    public void Set_Appoint_Reset(CAppoint pAppoint)
    {
        pAppoint.nAttacker = 0;
        pAppoint.nAttackerIndex = -1;
        // Target entries are filled with -1, which PetBattleAppoint_Proc treats as empty because
        // it skips negative entries.
        Util.Memset(pAppoint.nTargetIndex, -1);
        pAppoint.nAniNo = 0;
        pAppoint.nAniCnt = 0;
        Util.SetFrameInfo(pAppoint.pFrameInfo, -1);
        pAppoint.ptPos.x = 0;
        pAppoint.ptPos.y = 0;
        pAppoint.nSize = 0;
        pAppoint.nZoom = 100;
        pAppoint.bShot = false;
        pAppoint.nShotFrame = 0;
        pAppoint.nImageAngle = -1;
        pAppoint.nRepeat = 0;
        Util.ActionValue_Init(pAppoint.pActionValue);
    }

    /// <summary>
    /// Registers slot i at sort position MAX_OBJ + i, so the 40 slots occupy MAX_OBJ through
    /// MAX_OBJ + 39, typed TYPE_APPOINT.
    /// </summary>
    public void Appoint_SortInit()
    {
        int nBaseIndex = (int)AppDefine.SortIndex.MAX_OBJ;
        for (int i = 0; i < MAX_APPOINT_COUNT; ++i)
        {
            cMap.Set_ObjectSort_Info(cMap.m_pSort[(nBaseIndex + i)], (int)AppDefine.ObjType.TYPE_APPOINT, 0, i, m_pAppoint[i].ptPos);
        }
    }
    /// <summary>
    /// Tests pt against the square of half-width nSize centred on ptPos. Example: ptPos (100, 50)
    /// with nSize 20 gives left 80, right 120, top 30, bottom 70.
    /// </summary>
    public bool Appoint_Check(CAppoint pAppoint, CPoint pt)
    {
        pRect.left = pAppoint.ptPos.x - pAppoint.nSize;
        pRect.right = pAppoint.ptPos.x + pAppoint.nSize;
        pRect.top = pAppoint.ptPos.y - pAppoint.nSize;
        pRect.bottom = pAppoint.ptPos.y + pAppoint.nSize;
        return Util.Check_PtInRect(pt, pRect);
    }
    public void Appoint_Proc()
    {
        // Looked up once per tick. It matters only for monster-fired slots, which also test battle
        // characters when the mode is MAP_MODE_BATTLE.
        int nMapMode = DataUtil.GetInfo((int)AppDefine.WorldMapInfo.INFO_MODE, 0, cMap.m_nCurMap, (int)AppDefine.WorldMapInfo.MODE_TOWER);
        for (int i = 0; i < MAX_APPOINT_COUNT; i++)
        {
            CAppoint pAppoint = m_pAppoint[i];
            if (!pAppoint.bShot) continue;

            // The increment happens before the test, so a negative start delays the slot. Example:
            // -3 becomes -2, then -1 (both ticks skipped), then 0 on the third tick, when
            // processing begins.
            if (++pAppoint.nShotFrame < 0) continue;

            if (pAppoint.pFrameInfo.nAniFrame < 0) Set_Appoint_Reset(pAppoint);
            else
            {
                // Past the last frame (nAniCnt - 1) the slot is freed unless nRepeat is
                // APPOINT_REPEAT. In that case the frame info is reinitialised and the restarted
                // frame is tested below in the same tick.
                if (pAppoint.pFrameInfo.nAniFrame > (pAppoint.nAniCnt - 1))
                {
                    if (pAppoint.nRepeat != (int)AppDefine.AppointRepeat.APPOINT_REPEAT)
                    {
                        Set_Appoint_Reset(pAppoint);
                        continue;
                    }
                    else Util.FrameInfo_Init(pAppoint.pFrameInfo);
                }
                // Hits are tested only when the size is non-zero, nRepeatCount is zero and the
                // current frame is an attack frame. Any exception here, such as an index out of
                // range, just skips the slot for this tick.
                try
                {
                    if (pAppoint.nSize == 0 || pAppoint.pFrameInfo.nRepeatCount != 0 || pAppoint.pSpr.pSprAni[pAppoint.nAniNo].pActionValue[pAppoint.pFrameInfo.nAniFrame].nAtkFrame <= 0) continue;
                }
                catch (System.Exception)
                {
                    continue;
                }

                // Copies the frame's nUpper into the slot's action values, which are passed on
                // with each hit.
                pAppoint.pActionValue.nUpper = pAppoint.pSpr.pSprAni[pAppoint.nAniNo].pActionValue[pAppoint.pFrameInfo.nAniFrame].nUpper;


                // Monster shots test the hero, plus battle characters in battle mode; any other
                // attacker type tests monsters.
                if (pAppoint.nAttacker == (int)AppDefine.ObjType.TYPE_MON)
                {
                    AppointTarget_Hero_Check(pAppoint);
                    if (nMapMode == (int)AppDefine.MapMode.MAP_MODE_BATTLE) AppointTarget_Battle_Check(pAppoint);
                }
                else
                {
                    AppointTarget_Monster_Check(pAppoint);
                }
            }
        }
    }

    /// <summary>
    /// Skips a hero who is not alive or is in ACTION_DIE, and records nothing while PvpState.State
    /// is 2. A hit is logged as TYPE_HERO with index 0.
    /// </summary>
    public void AppointTarget_Hero_Check(CAppoint pAppoint)
    {
        CHeroObj pHero = cHero.m_pHero;
        CAttackInfo pAttackInfo = pAppoint.pAttackInfo;
        int nType = pAppoint.nAttacker;
        int nAttackerIndex = pAppoint.nAttackerIndex;

        if (!pHero.bLive || pHero.nAction == (int)AppDefine.CharAction.ACTION_DIE) return;
        if (PvpState.State == 2) return;

        if (Appoint_Check(pAppoint, pHero.ptHero))
        {
            cMap.Set_TargetList(nType, nAttackerIndex, pAttackInfo, (int)AppDefine.ObjType.TYPE_HERO, 0, pAppoint.nAngle, pAppoint.pActionValue);
        }
    }

    /// <summary>
    /// Scans the 12 summon slots and records every summon that passes Summon_Owner_Check for
    /// nOwnerType and lies in the square, so one attack frame can hit several summons.
    /// </summary>
    public void AppointTarget_Summon_Check(CAppoint pAppoint, int nOwnerType)
    {
        CAttackInfo pAttackInfo = pAppoint.pAttackInfo;
        int nType = pAppoint.nAttacker;
        int nAttackerIndex = pAppoint.nAttackerIndex;

        if (PvpState.State == 2) return;

        for (int i = 0; i < 12; i++)
        {
            CSummonObj pSummon = cCharSummon.m_pSummon[i];
            if (!cCharSummon.Summon_Owner_Check(pSummon, nOwnerType)) continue;

            if (Appoint_Check(pAppoint, pSummon.ptSummon))
            {
                cMap.Set_TargetList(nType, nAttackerIndex, pAttackInfo, (int)AppDefine.ObjType.TYPE_SUMMON, i, pAppoint.nAngle, pAppoint.pActionValue);
            }
        }
    }

    public void AppointTarget_Monster_Check(CAppoint pAppoint)
    {
        CAttackInfo pAttackInfo = pAppoint.pAttackInfo;
        int nType = pAppoint.nAttacker;
        int nAttackerIndex = pAppoint.nAttackerIndex;

        // The monster count is read once at loop start, and MonTargetCheck decides per monster
        // whether this attacker may hit it.
        for (int i = 0, nMonster = cMonster.m_nMonCount; i < nMonster; i++)
        {
            CMonObj pMon = cMonster.m_pMon[i];
            if (!cMonster.MonTargetCheck(pMon, nType, nAttackerIndex)) continue;

            if (Appoint_Check(pAppoint, pMon.ptMon))
            {
                cMap.Set_TargetList(nType, nAttackerIndex, pAttackInfo, (int)AppDefine.ObjType.TYPE_MON, i, pAppoint.nAngle, pAppoint.pActionValue);
            }
        }
    }

    /// <summary>
    /// Records a hit on battle pet nIndex with no position test, only a live-and-not-dying check.
    /// It overwrites nMaxAttack in the slot's attack info, and the attacker type is always
    /// TYPE_BATTLE_PET.
    /// </summary>
    public void AppointTarget_Pet_Check(CAppoint pAppoint, int nIndex, int nMaxAttack)
    {
        CBattlePetObj pPet = cPetBattle.m_pBattlePet[nIndex];
        CAttackInfo pAttackInfo = pAppoint.pAttackInfo;
        int nAttackerIndex = pAppoint.nAttackerIndex;

        if (!pPet.bLive || pPet.nAction == (int)AppDefine.CharAction.ACTION_DIE) return;

        pAttackInfo.nMaxAttack = nMaxAttack;
        cMap.Set_TargetList((int)AppDefine.ObjType.TYPE_BATTLE_PET, nAttackerIndex, pAttackInfo, (int)AppDefine.ObjType.TYPE_BATTLE_PET, nIndex, pAppoint.nAngle, pAppoint.pActionValue);
    }

    /// <summary>
    /// Battle version of the Proc loop with the same delay, end and repeat handling. Unlike
    /// Appoint_Proc, it has no try/catch around the attack-frame test and does not copy nUpper.
    /// </summary>
    public void BattleAppoint_Proc()
    {
        for (int i = 0; i < MAX_APPOINT_COUNT; i++)
        {
            CAppoint appoint = m_pAppoint[i];
            if (!appoint.bShot) continue;
            if (++appoint.nShotFrame < 0) continue;
            if (appoint.pFrameInfo.nAniFrame < 0) Set_Appoint_Reset(appoint);
            else
            {
                if (appoint.pFrameInfo.nAniFrame > (appoint.nAniCnt - 1))
                {
                    if (appoint.nRepeat != (int)AppDefine.AppointRepeat.APPOINT_REPEAT)
                    {
                        Set_Appoint_Reset(appoint);
                        continue;
                    }
                    Util.FrameInfo_Init(appoint.pFrameInfo);
                }

                if (appoint.nSize == 0 || appoint.pFrameInfo.nRepeatCount != 0 || appoint.pSpr.pSprAni[appoint.nAniNo].pActionValue[appoint.pFrameInfo.nAniFrame].nAtkFrame <= 0) continue;

                int type = appoint.nAttacker;
                int index = appoint.nAttackerIndex;
                // Hero shots hit battle characters and summons owned by TYPE_BATTLE_SUMMON. Battle
                // monster shots hit the hero and hero-owned summons.
                if (type == (int)AppDefine.ObjType.TYPE_HERO)
                {
                    AppointTarget_Battle_Check(appoint);
                    AppointTarget_Summon_Check(appoint, (int)AppDefine.ObjType.TYPE_BATTLE_SUMMON);
                }
                else if (type == (int)AppDefine.ObjType.TYPE_BATTLE_MON)
                {
                    AppointTarget_Hero_Check(appoint);
                    AppointTarget_Summon_Check(appoint, (int)AppDefine.ObjType.TYPE_HERO);
                }
                else
                {
                    // Other attackers take their owner's side: a mercenary uses its nOwnerType,
                    // anything else uses GetOwnerInfo(index). A hero-owned attacker hits like the
                    // hero; any other owner hits like a battle monster.
                    int ownerType = 0;
                    if (type == (int)AppDefine.ObjType.TYPE_MERCE)
                    {
                        ownerType = cMerce.m_pMerce[index].nOwnerType;
                    }
                    else
                    {
                        COwnerInfo ownerInfo = cCharSummon.GetOwnerInfo(index);
                        ownerType = ownerInfo.nOwnerType;
                    }
                    if (ownerType == (int)AppDefine.ObjType.TYPE_HERO)
                    {
                        AppointTarget_Battle_Check(appoint);
                        AppointTarget_Summon_Check(appoint, (int)AppDefine.ObjType.TYPE_BATTLE_SUMMON);
                    }
                    else
                    {
                        AppointTarget_Hero_Check(appoint);
                        AppointTarget_Summon_Check(appoint, (int)AppDefine.ObjType.TYPE_HERO);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tests the three battle character slots, skipping dead or dying ones, and records overlaps as
    /// TYPE_BATTLE_MON. It does nothing while PvpState.State is 2.
    /// </summary>
    public void AppointTarget_Battle_Check(CAppoint pAppoint)
    {
        CAttackInfo pAttackInfo = pAppoint.pAttackInfo;
        int nType = pAppoint.nAttacker;
        int nAttackerIndex = pAppoint.nAttackerIndex;
        if (PvpState.State == 2) return;

        for (int i = 0; i < 3; i++)
        {
            CBattleObj pBattle = cBattleChar.m_pBattle[i];
            if (!pBattle.bLive || pBattle.nAction == (int)AppDefine.CharAction.ACTION_DIE) continue;

            if (Appoint_Check(pAppoint, pBattle.ptBattle))
            {
                cMap.Set_TargetList(nType, nAttackerIndex, pAttackInfo, (int)AppDefine.ObjType.TYPE_BATTLE_MON, i, pAppoint.nAngle, pAppoint.pActionValue);
            }
        }
    }
    public void PetBattleAppoint_Proc()
    {
        for (int i = 0; i < MAX_APPOINT_COUNT; i++)
        {
            CAppoint pAppoint = m_pAppoint[i];
            if (!pAppoint.bShot) continue;

            if (++pAppoint.nShotFrame < 0) continue;

            if (pAppoint.pFrameInfo.nAniFrame < 0) Set_Appoint_Reset(pAppoint);
            else
            {
                if (pAppoint.pFrameInfo.nAniFrame > (pAppoint.nAniCnt - 1))
                {
                    if (pAppoint.nRepeat != (int)AppDefine.AppointRepeat.APPOINT_REPEAT)
                    {
                        Set_Appoint_Reset(pAppoint);
                        continue;
                    }
                    else Util.FrameInfo_Init(pAppoint.pFrameInfo);
                }

                if (pAppoint.nSize == 0 || pAppoint.pFrameInfo.nRepeatCount != 0 || pAppoint.pSpr.pSprAni[pAppoint.nAniNo].pActionValue[pAppoint.pFrameInfo.nAniFrame].nAtkFrame <= 0) continue;

                // The animation's damage count becomes nMaxAttack for every listed target.
                // nCurAttack rises once per attack frame however many targets are hit.
                int nAttackCount = Util.GetDamageCount(pAppoint.pSpr, pAppoint.nAniNo, pDamageFrameInfo);
                pAppoint.pAttackInfo.nCurAttack++;

                // Reads up to 16 target entries and skips negative ones.
                for (int j = 0; j < 16; j++)
                {
                    int nTargetIndex = pAppoint.nTargetIndex[j];
                    if (nTargetIndex < 0) continue;

                    AppointTarget_Pet_Check(pAppoint, nTargetIndex, nAttackCount);
                }
            }
        }
    }
    /// <summary>
    /// Draws the slot only once it is live and past its start delay. Screen position is world
    /// position minus the screen origin: ptPos (500, 300) with ptScreenStart (320, 200) draws at
    /// (180, 100).
    /// </summary>
    public void Appoint_Draw(int nIndex)
    {
        CAppoint pAppoint = m_pAppoint[nIndex];

        if (!pAppoint.bShot) return;
        if (pAppoint.nShotFrame < 0) return;

        int nMcx = pAppoint.ptPos.x - cMap.ptScreenStart.x;
        int nMcy = pAppoint.ptPos.y - cMap.ptScreenStart.y;

        // nImageAngle -1 selects the zoomed draw, which uses nRepeat and nZoom. Otherwise the
        // sprite is rotated by nAngle + nImageAngle and nZoom is not applied.
        if (pAppoint.nImageAngle == -1)
        {
            cSprite.Sprite_drawAni_Zoom(pAppoint.pSpr, pAppoint.nAniNo, pAppoint.pFrameInfo, nMcx, nMcy, pAppoint.nRepeat, pAppoint.nZoom);
        }
        else
        {
            cSprite.RotateSprite_drawAni(pAppoint.pSpr, pAppoint.nAniNo, pAppoint.pFrameInfo, nMcx, nMcy, 0, pAppoint.nAngle + pAppoint.nImageAngle);
        }
    }
}
