/*
 * Runs a fixed pool of twelve summoned creatures, each owned either by the local hero or by one of
 * three battle characters. A slot is claimed by owner ID and summon type, then Summon_Load loads
 * its sprites and derives its stats from the owner's current stats. Object_Proc drives every live
 * slot once per tick: AI check, lifetime countdown, end-of-animation decisions, a state machine of
 * roaming, following and returning, attack dispatch to melee checks or the shared Distance and
 * Appoint pools, and finally movement baked into the animation frames. Several scratch objects are
 * shared by all slots and methods, and Initialize must run before any method that touches the
 * other singletons. Raid play sends the local player's summon info over the network and queues
 * incoming info on matching remote summons.
 */
using UnityEngine;
using System.Collections;

using AssetBundles;

public class CharSummon
{
    /// <summary>
    /// Pool size. Every loop over m_pSummon uses it, and Summon_SortInit maps the slots onto map
    /// sort entries 178 through 189.
    /// </summary>
    public const int MAX_CHARSUMMON_COUNT = 12;
    /// <summary>
    /// Values of nState. Roaming stays near the owner, follow chases nTargetType/nTargetIndex, and
    /// return walks the path stored in pFindPath back toward the owner.
    /// </summary>
    public const int SUMMON_STATE_ROAMING = 0;
    public const int SUMMON_STATE_FOLLOW = 1;
    public const int SUMMON_STATE_RETURN = 2;

    /// <summary>
    /// Values of nSummonType. Their order matters because Summon_PosMove and Summon_Load compare
    /// against SKELETON2 and DEVIL with "&lt;", so the types are treated as numeric ranges.
    /// </summary>
    public const int SUMMON_TYPE_NONE = 0;
    public const int SUMMON_TYPE_SKELETON1 = 1;
    public const int SUMMON_TYPE_SKELETON2 = 2;
    public const int SUMMON_TYPE_DEVIL = 3;
    public const int SUMMON_TYPE_ANGEL = 4;

    /// <summary>
    /// Singleton references cached by Initialize; they stay null until it runs, so calling
    /// Object_Proc, Summon_Load and similar methods first throws.
    /// </summary>
    ForceSprite cSprite;
    Map cMap;
    Hero cHero;
    Graphics cGraphics;
    Monster cMonster;
    SummonAI cSummonAI;
    BattleChar cBattleChar;
    BattleManager cBattleManager;
    Distance cDistance;
    Appoint cAppoint;
    AbilityManager cAbilityManager;
    HeroAbilityManager cHeroAbilityManager;

    /// <summary>
    /// Slots are created once in the constructor and reused for the life of the instance.
    /// SetSummonIndex treats a slot as free when its nOwnerID is 0.
    /// </summary>
    public CSummonObj[] m_pSummon = new CSummonObj[MAX_CHARSUMMON_COUNT];

    /// <summary>
    /// Scratch objects shared by every summon and method. Each call overwrites them, so a caller
    /// must use a result before the next call that fills the same object.
    /// </summary>
    CActionValue pActionValue = new CActionValue();
    CPoint ptSummonPos = new CPoint();
    CPoint ptEffect = new CPoint();
    /// <summary>
    /// GetOwnerInfo(int) fills pOwnerInfo and GetOwnerInfo(CSummonObj) fills pOwnerInfo2.
    /// Summon_SetTarget relies on this split to hold the attacker's and the target's owner info at
    /// once. Two calls to the same overload overwrite each other.
    /// </summary>
    COwnerInfo pOwnerInfo = new COwnerInfo();
    COwnerInfo pOwnerInfo2 = new COwnerInfo();

    private static CharSummon _instance = null;
    /// <summary>
    /// Creates the shared instance on first access. The constructor is public, so code can still
    /// build other instances that do not share its slots.
    /// </summary>
    public static CharSummon Instance {
        get {
            if (_instance == null) {
                _instance = new CharSummon();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Fills every slot with an empty CSummonObj, so no later index lookup finds a null slot.
    /// </summary>
    public CharSummon()
    {
        for( int i = 0; i < MAX_CHARSUMMON_COUNT; i++ )
        {
            m_pSummon[i] = new CSummonObj();
        }
    }

    /// <summary>
    /// Caches the singletons used by every other method. Call it after those singletons exist and
    /// before the first Summon_SortInit or Object_Proc.
    /// </summary>
    public void Initialize() {
        cSprite = ForceSprite.Instance;
        cMap = Map.Instance;
        cHero = Hero.Instance;
        cGraphics = Graphics.Instance;
        cMonster = Monster.Instance;
        cSummonAI = SummonAI.Instance;
        cBattleChar = BattleChar.Instance;
        cBattleManager = BattleManager.Instance;
        cDistance = Distance.Instance;
        cAppoint = Appoint.Instance;
        cAbilityManager = AbilityManager.Instance;
        cHeroAbilityManager = HeroAbilityManager.Instance;
    }

    /// <summary>
    /// Links each slot to its own map sort entry with kind 9, marks it dead and resets its path.
    /// Owner ID and type stay as they were, so a slot claimed earlier stays claimed until
    /// Summon_Release runs.
    /// </summary>
    public void Summon_SortInit()
    {
        // First sort entry used by summons. For example, slot 3 is tied to m_pSort[181].
        int nSortIndex = 178;

        for (int i = 0; i < MAX_CHARSUMMON_COUNT; i++)
        {
            cMap.Set_ObjectSort_Info(cMap.m_pSort[nSortIndex + i], 9, 0, i);
            m_pSummon[i].bLive = false;
            Util.FindPath_Init(m_pSummon[i].pFindPath);
        }
    }

    /// <summary>
    /// Releases all twelve slots, including slots that are already free.
    /// </summary>
    public void Summon_Release()
    {
        for( int i = 0; i < MAX_CHARSUMMON_COUNT; i++ )
        {
            Summon_Release(i);
        }
    }

    /// <summary>
    /// Frees both textures and clears ownership, so SetSummonIndex can reuse the slot. Setting
    /// nCode to 0 forces Summon_Load to reload sprites next time. HP, stats and position keep their
    /// old values until the next load.
    /// </summary>
    public void Summon_Release(int nIndex)
    {
        CSummonObj pSummon = m_pSummon[nIndex];

        TextureLoader.Release(pSummon.pSpr.pImg[0]);
        TextureLoader.Release(pSummon.pEffectSpr.pImg[0]);

        pSummon.bLive = false;
        pSummon.nSummonTime = 0;
        pSummon.nCode = 0;
        
        pSummon.nOwnerID = 0;
        pSummon.nOwnerType = 0;
        pSummon.nOwnerIndex = 0;
        pSummon.nSummonType = 0;
    }
    
    /// <summary>
    /// Returns false when nTargetKind is not 3. For skill 28 it also returns false unless the
    /// current account has both skeleton slots, for skill 31 unless it has a devil slot, and for
    /// skill 43 unless it has an angel slot. Slot ownership is tested, not bLive, so a dying summon
    /// still counts until its slot is released. Any other skill returns true.
    /// </summary>
    public bool SummonLive_Check( int nSkillNo, int nTargetKind )
    {
        if( nTargetKind != 3 )
        {
            return false;
        }
        
        if( nSkillNo == 28 )
        {
            int nSkeletonIndex1, nSkeletonIndex2;
            
            nSkeletonIndex1 = GetSummonIndex( CAccountInfo.CurrentID, SUMMON_TYPE_SKELETON1 );
            nSkeletonIndex2 = GetSummonIndex( CAccountInfo.CurrentID, SUMMON_TYPE_SKELETON2 );
            
            if( nSkeletonIndex1 < 0 || nSkeletonIndex2 < 0 )
            {
                return false;
            }
        }
        else if( nSkillNo == 31 )
        {
            int nDevilIndex;
            
            nDevilIndex = GetSummonIndex( CAccountInfo.CurrentID, SUMMON_TYPE_DEVIL );
            if( nDevilIndex < 0 )
            {
                return false;
            }
        }
        else if( nSkillNo == 43 )
        {
            int nAngelIndex;
            
            nAngelIndex = GetSummonIndex( CAccountInfo.CurrentID, SUMMON_TYPE_ANGEL );
            if( nAngelIndex < 0 )
            {
                return false;
            }
        }
        
        return true;
    }

    /// <summary>
    /// Linear scan that returns the first slot matching both owner and type, or -1. It also matches
    /// slots that are dead but not yet released, because only Summon_Release clears nOwnerID.
    /// </summary>
    public int GetSummonIndex(long ownerID, int summonType)
    {
        for( int i = 0; i < MAX_CHARSUMMON_COUNT; i++ )
        {
            CSummonObj pSummon = m_pSummon[i];
            
            if( ownerID == pSummon.nOwnerID && summonType == pSummon.nSummonType )
            {
                return i;
            }
        }
        return -1;
    }
    
    /// <summary>
    /// Claims the first free slot without checking for an existing match, so callers search with
    /// GetSummonIndex first to avoid two slots for one owner and type. Returns -1 when all twelve
    /// slots are claimed.
    /// </summary>
    public int SetSummonIndex(long ownerID, int summonType)
    {
        for( int i = 0; i < MAX_CHARSUMMON_COUNT; i++ )
        {
            CSummonObj pSummon = m_pSummon[i];
            
            if( pSummon.nOwnerID == 0 )
            {
                pSummon.nOwnerID = ownerID;
                pSummon.nSummonType = summonType;
                
                return i;
            }
        }
        return -1;
    }
    
    /// <summary>
    /// Owner type 1 means the current account's hero, always at index 0. Owner type 2 means a
    /// battle character, found by matching the DB ID among the first three battle slots. If none
    /// matches, nOwnerIndex keeps whatever value the slot held before.
    /// </summary>
    public void SetOwnerType(CSummonObj pSummon, long ownerID)
    {
        if( ownerID == CAccountInfo.CurrentID )
        {
            pSummon.nOwnerType = 1;
            pSummon.nOwnerIndex = 0;
        }
        else
        {
            pSummon.nOwnerType = 2;
            for( int i = 0; i < 3;  i++ )
            {
                CBattleObj pBattle = cBattleChar.m_pBattle[i];
                if( ownerID == pBattle.pCharInfo.nCharDBID )
                {
                    pSummon.nOwnerIndex = i;
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// Copies ownership into the shared pOwnerInfo and returns that same object on every call.
    /// </summary>
    public COwnerInfo GetOwnerInfo(int nSummonIndex)
    {
        CSummonObj pSummon = m_pSummon[nSummonIndex];
        pOwnerInfo.nOwnerType = pSummon.nOwnerType;
        pOwnerInfo.nOwnerIndex = pSummon.nOwnerIndex;
        
        return pOwnerInfo;
    }
    
    /// <summary>
    /// Same as the index overload but fills the separate pOwnerInfo2 object.
    /// </summary>
    public COwnerInfo GetOwnerInfo(CSummonObj pSummon)
    {
        pOwnerInfo2.nOwnerType = pSummon.nOwnerType;
        pOwnerInfo2.nOwnerIndex = pSummon.nOwnerIndex;
        
        return pOwnerInfo2;
    }

    /// <summary>
    /// Puts back the local player's existing summon of the given type beside the hero, or releases
    /// the slot if its lifetime has run out. Sprite data and stats from the last Summon_Load are
    /// reused; only position, state, facing and attack info are reset.
    /// </summary>
    public void Summon_ReSetting( int summonType )
    {
        int nMySummonIndex = GetSummonIndex( CAccountInfo.CurrentID, summonType );
        
        if( nMySummonIndex < 0 )
        {
            return;
        }

        CSummonObj pSummon = m_pSummon[nMySummonIndex];
        // A lifetime of zero or below means the summon expired. Summon_Die sets it to 0 as well,
        // so a killed summon is released here instead of restored.
        if( pSummon.nSummonTime <= 0 )
        {
            Summon_Release(nMySummonIndex);
            return;
        }

        pSummon.bLive = true;
        pSummon.nOwnerType = 1;
        pSummon.nOwnerIndex = 0;
        pSummon.nSummonType = summonType;
        
        // nCode survived because the slot was not released, so the speed lookup still reads the
        // same summon data.
        pSummon.nSpeedFrame = Get_SummonSpeedFrame( pSummon );
        
        CPoint ptHero;
        
        if( pSummon.nOwnerType == 1)
        {
            ptHero = cHero.m_pHero.ptHero;
        }
        else
        {
            ptHero = cBattleChar.m_pBattle[pSummon.nOwnerIndex].ptBattle;
        }
        
        Summon_SetPos(pSummon, ptHero);
        Summon_PosMove(pSummon, summonType);
        
        // Roaming also clears any target, so the summon starts with no target and a random facing.
        Summon_SetState(pSummon, SUMMON_STATE_ROAMING, Summon_RandAngle());
        Util.AttackInfo_Init(pSummon.pAttackInfo );
        
        // Moves the slot's map sort entry to the new position so drawing order follows it.
        cMap.Set_ObjectSort_Info( 9, 0, nMySummonIndex, pSummon.ptSummon );
    }
    
    /// <summary>
    /// Only type values below SKELETON2 (SKELETON1 and 0) get a random offset of up to 32 px on
    /// each axis. The offset is dropped for a 1 px upward nudge when the destination tile has
    /// attribute 1, the value Summon_Moveable_Check treats as blocking. All other types get only
    /// the nudge. Example: at (100,200) with offsets (20,-10), tile (3,5) is tested, and if it is
    /// not blocked the summon moves to (120,190).
    /// </summary>
    public void Summon_PosMove(CSummonObj pSummon, int nSummonType)
    {   
        if( nSummonType < SUMMON_TYPE_SKELETON2 ) //스캘레톤에 적용 
        {
            int nRandX, nRandY;
            int nMapX, nMapY;
            int nMapAtt = -1;
            
            nRandX = Util.Rand(-32, 32);
            nRandY = Util.Rand(-32, 32);

            // Dividing by 32 turns pixels into tile coordinates; integer division truncates toward
            // zero for negative sums.
            nMapX = (pSummon.ptSummon.x + nRandX) / 32;
            nMapY = (pSummon.ptSummon.y + nRandY) / 32;
            
            nMapAtt = cMap.GetTileAtt( nMapX, nMapY );
            
            if( nMapAtt != 1 )
            {
                pSummon.ptSummon.x += nRandX;
                pSummon.ptSummon.y += nRandY;
            }
            else
                pSummon.ptSummon.y -= 1 ;
        }
        else
        {
            pSummon.ptSummon.y -= 1 ;
        }
    }
    
    /// <summary>
    /// Derives the summon's strength from the casting skill's data: nAbility = base (field 19) +
    /// per-level bonus (field 30) × (skill level − 1). Example: base 300, bonus 20 and level 5 give
    /// 380, which Summon_Ability_Setting applies as 380 per mille of the owner's stats. Field 20
    /// becomes the lifetime, counted in Object_Proc ticks.
    /// </summary>
    public void Summon_Load(CAttackInfo pAttackInfo, long ownerID, int summonType)
    {
        int nRand;
        int nCode = Util.GetCode(12, 0, pAttackInfo.nSkillNo );
        int nSkillLevel = DataUtil.GetInfo( nCode, 19 );
        int nAddLevel = DataUtil.GetInfo( nCode, 30 );
        int nAbility = nSkillLevel + nAddLevel * ( pAttackInfo.nSkillLevel - 1 );
        int nSkillType = DataUtil.GetInfo( nCode, 20 );
    
    
        // Reuses this owner's existing slot of the same type, otherwise claims a free one. If the
        // pool is full the summon is not created and nothing reports it.
        int nSummonIndex = GetSummonIndex(ownerID, summonType);
        if( nSummonIndex < 0 )
        {
            nSummonIndex = SetSummonIndex(ownerID, summonType);
        }
        if( nSummonIndex < 0 )
        {
            return;
        }
        CSummonObj pSummon = m_pSummon[nSummonIndex];
        
        // nRand picks the summon variant, which selects both the data code and the sprite names.
        // Skeletons use bands of ten skill levels, the devil rolls Util.Rand(4, 6) and gets
        // nAbilityType 1 only on a roll of 5, and the angel is always variant 7.
        if( summonType < SUMMON_TYPE_DEVIL)
        {
            // Example: skill level 15 gives (15 − 1) / 10 = 1, so the sprites "sm_001" and
            // "smn_001" are used. Levels 1 to 10 give variant 0.
            nRand = (pAttackInfo.nSkillLevel - 1) / 10;
            pSummon.nAbilityType = 0;
        }
        else if( summonType == SUMMON_TYPE_DEVIL)
        {
            pSummon = m_pSummon[nSummonIndex];
            nRand = Util.Rand(4, 6);
            if( nRand == 5 )
            {
                pSummon.nAbilityType = 1;
            }
            else
            {
                pSummon.nAbilityType = 0;
            }
        }
        else
        {
            pSummon = m_pSummon[nSummonIndex];
            nRand = 7;
            pSummon.nAbilityType = 0;
        }
        
        int nSummonCode;
        
        // Sprites are reloaded only when the variant code changes. A released slot has nCode 0, so
        // it always reloads.
        nSummonCode = Util.GetCode( 6, 2, nRand );
        if( pSummon.nCode != nSummonCode )
        {
            // Names pad the variant to three digits, for example 7 becomes "msd_sm_007"/"sm_007".
            // The effect sprite uses the "smn" prefix.
            SpriteLoader.LoadSprite(pSummon.pSpr, Bundles.Name(Bundles.TYPE.MONSTER), "msd_sm_" + string.Format("{0:D3}", nRand), "sm_" + string.Format("{0:D3}", nRand));
            SpriteLoader.LoadSprite(pSummon.pEffectSpr, Bundles.Name(Bundles.TYPE.MONSTER), "msd_smn_" + string.Format("{0:D3}", nRand), "smn_" + string.Format("{0:D3}", nRand));
        }

        pSummon.nCode = nSummonCode;
        // Size comes from frame zero of the body sprite; Shadow_Draw later scales the shadow from
        // nWidth.
        pSummon.nWidth = Util.GetObjectWidth( pSummon.pSpr, Define.ZERO );
        pSummon.nHeight = Util.GetObjectHeight( pSummon.pSpr, Define.ZERO );
        pSummon.bLive = true;
        
        // Must run before the owner-type branch below, which reads nOwnerType and nOwnerIndex.
        SetOwnerType(pSummon, ownerID);
        
        pSummon.nSummonType = summonType;
        
        // Lifetime is reset on every cast, so casting again while the summon is alive renews it.
        pSummon.nSummonTime = nSkillType;
        pSummon.nSpeedFrame = Get_SummonSpeedFrame(pSummon);
        
        // Stats are copied from the owner's values at this moment and are not recalculated when
        // the owner's stats change later.
        if( pSummon.nOwnerType == 1 )
        {
            Summon_SetPos(pSummon, cHero.m_pHero.ptHero);
            Summon_Ability_Setting(pSummon, nAbility, 1, 0);
        }
        else
        {
            Summon_SetPos(pSummon, cBattleChar.m_pBattle[pSummon.nOwnerIndex].ptBattle);
            Summon_Ability_Setting(pSummon, nAbility, 2, pSummon.nOwnerIndex);
        }
        Summon_PosMove(pSummon, summonType);
        // Starts at full HP, after Summon_Ability_Setting has set nMaxHP.
        pSummon.nCurHP = pSummon.nMaxHP;
        Summon_SetState(pSummon, SUMMON_STATE_ROAMING, Summon_RandAngle());
        Util.AttackInfo_Init(pSummon.pAttackInfo );

        cMap.Set_ObjectSort_Info( 9, 0, nSummonIndex, pSummon.ptSummon );
    }
    
    /// <summary>
    /// Scales each owner stat by nAbility per mille, multiplying before dividing so integer
    /// division loses at most one point. Example: owner attack 250 with nAbility 380 gives 250 ×
    /// 380 / 1000 = 95. Ability IDs 3 to 6 give defense, critical, dodge and hit, and the attack ID
    /// depends on the owner's class. All values are ints, so very large stats times nAbility can
    /// overflow.
    /// </summary>
    public void Summon_Ability_Setting(CSummonObj pSummon, int nAbility, int nOwnerType, int nOwnerIndex)
    {
        CAbilityInfo pOwnerAbility;
        int nOwnerAttack, nOwnerDef, nOwnerCri, nOwnerDod, nOwnerHit;
        
       if( nOwnerType == 1 )
        {
            // The summon's level always equals the owner's level.
            pSummon.nLevel = GameGlobal.m_pSlotInfo.prLevel.GetValue();
            pOwnerAbility = cHero.m_pHero.pAbility;
            
            int nAttackKind = cAbilityManager.GetClassAbilityType(GameGlobal.m_pSlotInfo.nClass);
            nOwnerAttack = cHeroAbilityManager.GetHeroAbilityValue( nAttackKind );
            nOwnerDef = cHeroAbilityManager.GetHeroAbilityValue( 3 );
            nOwnerCri = cHeroAbilityManager.GetHeroAbilityValue( 4 );
            nOwnerDod = cHeroAbilityManager.GetHeroAbilityValue( 5 );
            nOwnerHit = cHeroAbilityManager.GetHeroAbilityValue( 6 );
        }
        else
        {
            CBattleObj pBattle = cBattleChar.m_pBattle[nOwnerIndex];
            pSummon.nLevel = pBattle.pCharInfo.nLevel;
            pOwnerAbility = pBattle.pAbility;
            
            int nAttackKind = cAbilityManager.GetClassAbilityType(pBattle.pCharInfo.nClass);
            nOwnerAttack = cBattleManager.GetBattleAbilityValue( pBattle, nAttackKind );
            nOwnerDef = cBattleManager.GetBattleAbilityValue( pBattle, 3 );
            nOwnerCri = cBattleManager.GetBattleAbilityValue( pBattle, 4 );
            nOwnerDod = cBattleManager.GetBattleAbilityValue( pBattle, 5 );
            nOwnerHit = cBattleManager.GetBattleAbilityValue( pBattle, 6 );
        }
        
        pSummon.nAttack = nOwnerAttack * nAbility / 1000;
        pSummon.nDef = nOwnerDef * nAbility / 1000;
        pSummon.nCri = nOwnerCri * nAbility / 1000;
        pSummon.nDod = nOwnerDod * nAbility / 1000;
        pSummon.nHit = nOwnerHit * nAbility / 1000;

        // Max HP uses the owner's TotalHP with the same per-mille scaling as the other stats.
        pSummon.nMaxHP = pOwnerAbility.TotalHP * nAbility / 1000;
    }
    
    /// <summary>
    /// Half of data field 4, by right shift: 30 becomes 15. Object_Proc uses this as an attack
    /// cooldown. Summon_Frame_Proc lowers it by one each tick, and the summon may attack only after
    /// it drops below zero.
    /// </summary>
    public int Get_SummonSpeedFrame(CSummonObj pSummon)
    {
        int nMoveSpeed = DataUtil.GetInfo( pSummon.nCode, 4 );
        return nMoveSpeed >> 1;
    }
    
    public void Summon_SetPos(CSummonObj pSummon, CPoint ptPos)
    {
        Util.SetPoint(pSummon.ptSummon, ptPos);
    }
    
    public void Summon_SetPos(CSummonObj pSummon, int nPosX, int nPosY)
    {
        Util.SetPoint(pSummon.ptSummon, nPosX, nPosY);
    }
    
    /// <summary>
    /// Any state other than follow drops the target (type 0, index -1). The move action 1 is
    /// started only when the summon is not already in it. In that case the angle passed in is never
    /// applied, and the summon keeps its current facing.
    /// </summary>
    public void Summon_SetState(CSummonObj pSummon, int nState, int nAngle)
    {
        if( nState != SUMMON_STATE_FOLLOW )
        {
            pSummon.nTargetType = 0;
            pSummon.nTargetIndex = -1;
        }
        
        if( pSummon.nAction != 1 )
        {
            Summon_SetAction(pSummon, 1, nAngle);
        }
        pSummon.nState = nState;
    }

    /// <summary>
    /// Starting any action restarts its animation from the first frame and reapplies the angle,
    /// which picks the animation for that action and direction.
    /// </summary>
    public void Summon_SetAction(CSummonObj pSummon, int nAction, int nAngle)
    {
        pSummon.nAction = nAction;
        Util.FrameInfo_Init(pSummon.pFrameInfo);
        this.Summon_SetAngle(pSummon, nAngle);
    }

    /// <summary>
    /// The animation is the sprite's first animation for this action plus a direction offset from
    /// Util.Get_AngleToDir. The stored angle is reduced modulo ANGLE360, but the direction is
    /// computed from the angle as passed. Resetting nCurAttack makes every facing or action change
    /// restart the attack hit count.
    /// </summary>
    public void Summon_SetAngle(CSummonObj pSummon, int nAngle)
    {
        int[] pActionAngle = pSummon.pSpr.nAct;
        int nAction = pSummon.nAction;

        int nTargetDir = Util.Get_AngleToDir(nAngle);

        pSummon.nAngle = nAngle % Define.ANGLE360;

        pSummon.pAttackInfo.nCurAttack = 0;
        pSummon.nAniNo = pActionAngle[nAction]+nTargetDir;
    }
    
    /// <summary>
    /// Ignored when the summon is dead, dying (action 3) or already has a target, so the first
    /// accepted target wins until a non-follow state clears it. Type 1 (hero) is refused for
    /// hero-owned summons. Type 6 (battle character) is refused for battle-owned summons and on
    /// maps whose attribute is not 7. Type 5 (monster) needs the caller's owner type to match. Type
    /// 4 (summon) is refused between summons of the same owner type and on maps whose attribute is
    /// not 7. Any other type is accepted.
    /// </summary>
    public void Summon_SetTarget(int nOwnerType, int nAttackerIndex, int nTargetType, int nTargetIndex){
        CSummonObj pSummon = m_pSummon[nAttackerIndex];
        
        if( !pSummon.bLive || pSummon.nAction == 3 || pSummon.nTargetType != 0 )
        {
            return;
        }
        
        COwnerInfo pOwner = GetOwnerInfo(pSummon);
        
        if( nTargetType == 1 )
        {
            if( pOwner.nOwnerType == 1 )
            {
                return;
            }
        }
        else if( nTargetType == 6 )
        {
            if( pOwner.nOwnerType == 2 )
            {
                return;
            }
            
            //마을맵이 아니면.  
            int nMapAtt = DataUtil.GetInfo( 8, 0, cMap.m_nCurMap, 2 );
            if( nMapAtt != 7 )
            {
                return;  
            }
        }
        else if( nTargetType == 5 )
        {
            if( pOwner.nOwnerType != nOwnerType )
            {
                return;
            }
        }
        else if( nTargetType == 4 )
        {
            // The index overload fills pOwnerInfo, so the attacker's info in pOwnerInfo2 is not
            // overwritten.
            COwnerInfo pTargetOwner = GetOwnerInfo(nTargetIndex);
            if( pOwner.nOwnerType == pTargetOwner.nOwnerType )
            {
                return;
            }
            
            int nMapAtt = DataUtil.GetInfo( 8, 0, cMap.m_nCurMap, 2 );
            if( nMapAtt != 7 )
            {
                return;
            }
        }
        
        pSummon.nTargetType = nTargetType;
        pSummon.nTargetIndex = nTargetIndex;
    }
    
    /// <summary>
    /// Picks the range check for the target type: 5 monster, 1 hero, 6 battle character, anything
    /// else another summon. A check returns a non-negative angle when the target is in reach, and
    /// the summon then turns to face it. A check that finds its target invalid also puts the summon
    /// back into roaming.
    /// </summary>
    public bool SearchTarget(int nRange, int nSummonIndex)
    {
        int nAngle;
        CSummonObj pSummon = m_pSummon[nSummonIndex];
        
        if( pSummon.nTargetType == 5 )
        {
            nAngle = Range_Mon_Check(nRange, nSummonIndex);
        }
        else if( pSummon.nTargetType == 1 )
        {
            nAngle = Range_Hero_Check(nRange, nSummonIndex);
        }
        else if( pSummon.nTargetType == 6 )
        {
            nAngle = Range_Battle_Check(nRange, nSummonIndex);
        }
        else
        {
            nAngle = Range_Summon_Check(nRange, nSummonIndex);
        }
        
        if( nAngle >= Define.ZERO )
        {
            Summon_SetAngle(pSummon, nAngle);
            return true;
        }
        
        return false;
    }
    
    //몬스터 사정범위체크
    public int Range_Mon_Check(int nRange, int nSummonIndex)
    {
        // When the monster is no longer a valid target for this summon, the summon turns toward
        // the hero and roams, whoever its owner is.
        CSummonObj pSummon = m_pSummon[nSummonIndex];
        CMonObj pMon = cMonster.m_pMon[pSummon.nTargetIndex];
        
        if( !cMonster.MonTargetCheck(pMon, 4, nSummonIndex) )
        {
            int nMonAngle = Util.Get_CalcuAngle( pSummon.ptSummon, cHero.m_pHero.ptHero, pSummon.nAngle );
            
            Summon_SetState(pSummon, SUMMON_STATE_ROAMING, nMonAngle);
            return -1;
        }
    
        return Util.Check_Range(nRange, pSummon.ptSummon, pMon.ptMon, pSummon.nAngle);
    }
    
    /// <summary>
    /// Only battle-owned summons can reach the hero. If the hero is dead or dying, the summon turns
    /// toward its own battle owner and roams.
    /// </summary>
    public int Range_Hero_Check(int nRange, int nSummonIndex)
    {
        CSummonObj pSummon = m_pSummon[nSummonIndex];
        COwnerInfo pOwner = GetOwnerInfo(nSummonIndex);
        
        if( pOwner.nOwnerType == 1 )
        {
            return -1;
        }
        
        CPoint ptBattle = cBattleChar.m_pBattle[pOwner.nOwnerIndex].ptBattle;
        
        CHeroObj pHero = cHero.m_pHero;
        if( !pHero.bLive || pHero.nAction == 3 )
        {
            int nHeroAngle = Util.Get_CalcuAngle( pSummon.ptSummon, ptBattle, pSummon.nAngle );
            Summon_SetState(pSummon, SUMMON_STATE_ROAMING, nHeroAngle);
            return -1;
        }
        return Util.Check_Range(nRange, pSummon.ptSummon, pHero.ptHero, pSummon.nAngle);
    }
    
    /// <summary>
    /// Only hero-owned summons pass. Liveness and distance are checked on the battle character at
    /// the summon's nOwnerIndex, which SetOwnerType sets to 0 for hero-owned summons. On failure
    /// the summon turns toward the hero and roams.
    /// </summary>
    public int Range_Battle_Check(int nRange, int nSummonIndex)
    {
        CSummonObj pSummon = m_pSummon[nSummonIndex];
        COwnerInfo pOwner = GetOwnerInfo(nSummonIndex);
        
        if( pOwner.nOwnerType == 2 )
        {
            return -1;
        }
        
        CPoint ptBattle = cHero.m_pHero.ptHero;
         
        CBattleObj pBattle = cBattleChar.m_pBattle[pOwner.nOwnerIndex];
        
        if( !pBattle.bLive || pBattle.nAction == 3 )
        {
            int nBattleAngle = Util.Get_CalcuAngle( pSummon.ptSummon, ptBattle, pSummon.nAngle );
            Summon_SetState(pSummon, SUMMON_STATE_ROAMING, nBattleAngle);
            return -1;
        }
        
        return Util.Check_Range(nRange, pSummon.ptSummon, pBattle.ptBattle, pSummon.nAngle);
    }
    
    /// <summary>
    /// Checks the summon's own owner first, then the target summon. If either is dead or dying, the
    /// summon turns toward its owner and roams, and -1 is returned.
    /// </summary>
    public int Range_Summon_Check(int nRange, int nSummonIndex)
    {
        CSummonObj pSummon = m_pSummon[nSummonIndex];
        CSummonObj pTarget = m_pSummon[pSummon.nTargetIndex];
        
        COwnerInfo pOwner = GetOwnerInfo(nSummonIndex);
        
        CPoint ptOwner;
        
        if( pOwner.nOwnerType == 1 )
        {
            CHeroObj pHero = cHero.m_pHero;
            ptOwner = pHero.ptHero;
            
            if( !pHero.bLive || pHero.nAction == 3 )
            {
                int nOwnerAngle = Util.Get_CalcuAngle( pSummon.ptSummon, ptOwner, pSummon.nAngle );
                
                Summon_SetState(pSummon, SUMMON_STATE_ROAMING, nOwnerAngle);
                
                return -1;
            }
        }
        else
        {
            CBattleObj pBattle = cBattleChar.m_pBattle[pOwner.nOwnerIndex];
            ptOwner = pBattle.ptBattle;
            
            if( !pBattle.bLive || pBattle.nAction == 3 )
            {
                int nOwnerAngle = Util.Get_CalcuAngle( pSummon.ptSummon, ptOwner, pSummon.nAngle );
                
                Summon_SetState(pSummon, SUMMON_STATE_ROAMING, nOwnerAngle);
                
                return -1;
            }
        }
        
        if( !pTarget.bLive || pTarget.nAction == 3 )
        {
            int nTargetAngle = Util.Get_CalcuAngle( pSummon.ptSummon, ptOwner, pSummon.nAngle );
            Summon_SetState(pSummon, SUMMON_STATE_ROAMING, nTargetAngle);
            return -1;
        }
        
        return Util.Check_Range(nRange, pSummon.ptSummon, pTarget.ptSummon, pSummon.nAngle);
    }
    
    /// <summary>
    /// Melee hit step against a monster: counts one attack on the summon's attack info and, when
    /// the monster is inside nRange and the nRangeAngle arc around the summon's facing, adds it to
    /// the map's target list with attacker kind 4 and target kind 5. An invalid monster skips the
    /// count as well.
    /// </summary>
    public void Range_Mon_Check(int nRange, int nRangeAngle, int nSummonIndex)
    {
        CSummonObj pSummon = m_pSummon[nSummonIndex];
        CMonObj pMon = cMonster.m_pMon[pSummon.nTargetIndex];
        CAttackInfo pAttackInfo = pSummon.pAttackInfo;
        
        if( !cMonster.MonTargetCheck(pMon, 4, nSummonIndex) )
        {
            return;
        }
        
        Util.ActionValue_Init( pActionValue );
        pAttackInfo.nCurAttack++;
        
        if( Util.Check_AttackRange(nRange, nRangeAngle, pSummon.nAngle, pSummon.ptSummon, pMon.ptMon) )
        {
            cMap.Set_TargetList(4,  nSummonIndex, pAttackInfo, 5, pSummon.nTargetIndex, pSummon.nAngle, pActionValue );
        }
    }
    
    /// <summary>
    /// Melee hit step against the hero: same as the monster version, with target kind 1 and index 0
    /// and no liveness check.
    /// </summary>
    public void Range_Hero_Check(int nRange, int nRangeAngle, int nSummonIndex)
    {
        CSummonObj pSummon = m_pSummon[nSummonIndex];
        CHeroObj pHero = cHero.m_pHero;
        CAttackInfo pAttackInfo = pSummon.pAttackInfo;
        
        Util.ActionValue_Init( pActionValue );
        pAttackInfo.nCurAttack++;
        
        if( Util.Check_AttackRange(nRange, nRangeAngle, pSummon.nAngle, pSummon.ptSummon, pHero.ptHero) )
        {
            cMap.Set_TargetList(4, nSummonIndex, pAttackInfo, 1, 0, pSummon.nAngle, pActionValue);
        }
    }
    
    /// <summary>
    /// Melee hit step against the battle character at nTargetIndex, added with target kind 6.
    /// </summary>
    public void Range_Battle_Check(int nRange, int nRangeAngle, int nSummonIndex)
    {
        CSummonObj pSummon = m_pSummon[nSummonIndex];
        CBattleObj pBattle = cBattleChar.m_pBattle[pSummon.nTargetIndex];
        CAttackInfo pAttackInfo = pSummon.pAttackInfo;
        
        Util.ActionValue_Init( pActionValue );
        pAttackInfo.nCurAttack++;
        
        if( Util.Check_AttackRange(nRange, nRangeAngle, pSummon.nAngle, pSummon.ptSummon, pBattle.ptBattle) )
        {
            cMap.Set_TargetList(4, nSummonIndex, pAttackInfo, 6, pSummon.nTargetIndex, pSummon.nAngle, pActionValue);
        }
    }
    
    /// <summary>
    /// Melee hit step against another summon, added with target kind 4.
    /// </summary>
    public void Range_Summon_Check(int nRange, int nRangeAngle, int nSummonIndex)
    {
        CSummonObj pSummon = m_pSummon[nSummonIndex];
        CSummonObj pTarget = m_pSummon[pSummon.nTargetIndex];
        CAttackInfo pAttackInfo = pSummon.pAttackInfo;
        
        Util.ActionValue_Init( pActionValue );
        pAttackInfo.nCurAttack++;
        
        if( Util.Check_AttackRange(nRange, nRangeAngle, pSummon.nAngle, pSummon.ptSummon, pTarget.ptSummon) )
        {
            cMap.Set_TargetList(4, nSummonIndex, pAttackInfo, 4, pSummon.nTargetIndex, pSummon.nAngle, pActionValue);
        }
    }
    
    /// <summary>
    /// Only resets the shared action value and counts one attack for the summon.
    /// </summary>
    public void SetSkillTarget(int nRange, int nRangeAngle, int nSummonIndex)
    {
        CSummonObj pTarget = m_pSummon[nSummonIndex];
        CAttackInfo pAttackInfo = pTarget.pAttackInfo;
        
        Util.ActionValue_Init( pActionValue );
        pAttackInfo.nCurAttack++;
    }
    
    /// <summary>
    /// Fires one projectile on an attack frame. It skips frames without an attack value, repeats of
    /// a held frame (nRepeatCount not 0), so one frame fires only once, and summons without a
    /// target. Range, speed and size come from data fields 6, 7 and 8. The first idle slot among
    /// the 200 projectiles is used; if all are busy, no shot is made.
    /// </summary>
    public void Set_Distance(int nSummonIndex)
    {
        CSummonObj pSummon = m_pSummon[nSummonIndex];
        int nAtkFrame = pSummon.pSpr.pSprAni[pSummon.nAniNo].pActionValue[pSummon.pFrameInfo.nAniFrame].nAtkFrame;
        
        if( nAtkFrame <= 0 || pSummon.pFrameInfo.nRepeatCount != 0 || pSummon.nTargetType == 0 )
        {
            return;
        }
        
        CAttackInfo pAttackInfo = pSummon.pAttackInfo;
        int nRange = DataUtil.GetInfo( pSummon.nCode, 6 );
        int nMoveSpeed = DataUtil.GetInfo( pSummon.nCode, 7 );
        int nSize = DataUtil.GetInfo( pSummon.nCode, 8 );
        
        CEffectGroup pEffectGroup = pSummon.pSpr.pSprAni[pSummon.nAniNo].pEffectGroup[pSummon.pFrameInfo.nAniFrame];
        int nSummonAngle = pSummon.nAngle;
        int imageAngle = -1;
        // Only a devil rolled with ability type 1 passes an image angle, so its projectile image
        // turns with the summon's facing. All others pass -1.
        if( pSummon.nAbilityType == 1 )
        {
            imageAngle = 0;
        }
        
        Util.ActionValue_Init( pActionValue );
        pAttackInfo.nCurAttack++;
        // Fills the shared ptEffect with the effect offset that is added to the summon's position
        // when the shot is placed.
        int nDistanceIndex = cDistance.GetDistanceEffect(pEffectGroup, ptEffect, false);
        for( int j = 0; j < 200; j++ )
        {
            CDistance pDistance = cDistance.m_pDistance[j];
            if( !pDistance.bShot )
            {
                pDistance.pSpr = pSummon.pEffectSpr;
                pDistance.nKind = Define.ZERO;
                pDistance.nAttacker = 4;
                pDistance.nAttackerIndex = nSummonIndex;
                pDistance.nAniNo = nDistanceIndex;
                Util.FrameInfo_Init(pDistance.pFrameInfo);
                Util.Memset( pDistance.nTarget, Define.ZERO );
                Util.Memset( pDistance.nTargetIndex, Define.ZERO );
                pDistance.nCurTarget = 0;
                pDistance.nMaxTarget = 2;
                Util.SetPoint(pDistance.ptPos, pSummon.ptSummon, ptEffect);
                // Velocity per tick: sin of the facing times speed on x, and negated cos on y, so
                // the same angle convention as summon movement is used.
                pDistance.ptMove.x = Util.ROUND_OFF(Util.Get_MathSin(nSummonAngle) * nMoveSpeed);
                pDistance.ptMove.y = Util.ROUND_OFF(- (Util.Get_MathCos(nSummonAngle) * nMoveSpeed) );
                pDistance.nTickMove = nMoveSpeed;
                pDistance.nTotalMove = Define.ZERO;
                pDistance.nRange = nRange;
                pDistance.nSize = nSize;
                pDistance.nAngle = nSummonAngle;  
                if( imageAngle == -1 )
                    pDistance.nImageAngle = imageAngle;
                else
                    pDistance.nImageAngle = (nSummonAngle + imageAngle) % Define.ANGLE360;
                
                pDistance.bShot = true;
                pDistance.nShotFrame = Define.ZERO;
                // The shot carries copies of the current action value and attack info, and damage
                // is resolved from those later.
                Util.SetActionValue( pDistance.pActionValue, pActionValue );
                Util.SetAttackInfo( pDistance.pAttackInfo,  pAttackInfo );
                return;
            }
        }
    }
    
    /// <summary>
    /// Places an area effect on an attack frame, with the same guards as Set_Distance. The effect's
    /// animation is the first entry in the frame's effect group marked nShoot 1, and the first idle
    /// of the 40 Appoint slots is used.
    /// </summary>
    public void Set_Appoint(int nSummonIndex)
    {
        CSummonObj pSummon = m_pSummon[nSummonIndex];
        int nAtkFrame = pSummon.pSpr.pSprAni[pSummon.nAniNo].pActionValue[pSummon.pFrameInfo.nAniFrame].nAtkFrame;
        
        if( nAtkFrame <= 0 || pSummon.pFrameInfo.nRepeatCount != 0 || pSummon.nTargetType == 0 )
        {
            return;
        }
        
        CAppoint pAppoint;
        int nAniNo = -1;
        CAttackInfo pAttackInfo = pSummon.pAttackInfo;
        int nRange = DataUtil.GetInfo( pSummon.nCode, 6 );
        int nSize = DataUtil.GetInfo( pSummon.nCode, 8 );
        
        CEffectGroup pEffectGroup = pSummon.pSpr.pSprAni[pSummon.nAniNo].pEffectGroup[pSummon.pFrameInfo.nAniFrame];
        int nEffectCount = pEffectGroup.nBackCount + pEffectGroup.nFrontCount;
        CEffectInfo pEffectInfo;
        int nSummonAngle = pSummon.nAngle;
        Util.ActionValue_Init( pActionValue );
        
        for( int i = 0; i < nEffectCount; i++ )
        {
            pEffectInfo = pEffectGroup.pEffectInfo[i];
            if( pEffectInfo.nShoot == 1)
            {
            
                nAniNo = pEffectInfo.nAniNo;
                break;
            }
        }
        
        for( int i = 0; i < 40; i++ )
        {
            pAppoint = cAppoint.m_pAppoint[i];
            if( !pAppoint.bShot )
            {
                pAppoint.pSpr = pSummon.pEffectSpr;
                pAppoint.nAttacker = 4;
                pAppoint.nAttackerIndex = nSummonIndex;
                pAppoint.nAniNo = nAniNo;
                pAppoint.nAniCnt = pAppoint.pSpr.pSprAni[nAniNo].nCnt;
                Util.FrameInfo_Init(pAppoint.pFrameInfo);
                // The effect lands half the data range ahead along the facing: a range of 100 puts
                // it 50 px from the summon.
                pAppoint.ptPos.x = pSummon.ptSummon.x + Util.ROUND_OFF(Util.Get_MathSin(nSummonAngle) * (nRange >> 1));
                pAppoint.ptPos.y = pSummon.ptSummon.y + Util.ROUND_OFF(- (Util.Get_MathCos(nSummonAngle) * (nRange >> 1)) );
                pAppoint.nSize = nSize;
                pAppoint.nZoom = Define.HUNDRED;
                pAppoint.bShot = true;
                pAppoint.nShotFrame = Define.ZERO;
                pAppoint.nRepeat = Define.ZERO;
                pAppoint.nAngle = nSummonAngle;
                Util.SetActionValue( pAppoint.pActionValue, pActionValue );
                Util.SetAttackInfo( pAppoint.pAttackInfo, pAttackInfo );
                
                return;
            }
        }
    }

    /// <summary>
    /// Called once per live summon per tick. The countdown is checked after decrementing, so a
    /// summon loaded with nSummonTime 3 passes through 2, 1, 0 and dies on the fourth call, when it
    /// reaches −1.
    /// </summary>
    public void Summon_Frame_Proc(CSummonObj pSummon)
    {
        pSummon.nSpeedFrame--;

        pSummon.nSummonTime--;
        if( pSummon.nSummonTime < 0 )
        {
            Summon_Die(pSummon);
        }
    }
    
    /// <summary>
    /// Kills every summon type the owner has; types without a slot are skipped.
    /// </summary>
    public void Summon_Die( long ownerID )
    {
        Summon_Die( ownerID, SUMMON_TYPE_SKELETON1 );
        Summon_Die( ownerID, SUMMON_TYPE_SKELETON2 );
        Summon_Die( ownerID, SUMMON_TYPE_DEVIL );
        Summon_Die( ownerID, SUMMON_TYPE_ANGEL );
    }

    public void Summon_Die( long ownerID, int SummonType )
    {
        int nIndex = GetSummonIndex(ownerID, SummonType);
        
        if( nIndex < 0 )
        {
            return;
        }

        Summon_Die( m_pSummon[nIndex] );
    }
    
    /// <summary>
    /// Zeroing the lifetime first makes a later Summon_ReSetting release the slot, even when the
    /// summon is already dead. A live summon loses its target (state 0) and starts death action 3.
    /// Object_Proc releases the slot once that animation finishes.
    /// </summary>
    public void Summon_Die( CSummonObj pSummon )
    {
        pSummon.nSummonTime = 0;
        
        if( !pSummon.bLive || pSummon.nAction == 3 )
        {
            return;
        }
        
        Summon_SetState(pSummon, 0, pSummon.nAngle);
        Summon_SetAction(pSummon, 3, pSummon.nAngle);
    }
    
    /// <summary>
    /// True only for a live, non-dying summon whose owner type matches.
    /// </summary>
    public bool Summon_Owner_Check( CSummonObj pSummon, int nOwnerType )
    {
        COwnerInfo pOwner = GetOwnerInfo(pSummon);
        
        if( pSummon.bLive && pSummon.nAction != 3 && pOwner.nOwnerType == nOwnerType )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Per-tick driver. Raid info is cleared for every slot, including dead ones, before the
    /// liveness check. Each live summon then runs AI and the lifetime tick. When its animation
    /// ends, the summon chooses its next action by state. It then runs any attack for the current
    /// action and finally applies the movement stored in the sprite frame.
    /// </summary>
    public void Object_Proc()
    {
        for( int i = 0; i < MAX_CHARSUMMON_COUNT; i++ )
        {
            CSummonObj pSummon = m_pSummon[i];
            CAttackInfo pAttackInfo = pSummon.pAttackInfo;

            RaidInfo_Memset(pSummon);
            if( !pSummon.bLive )
            {
                continue;
            }

            Summon_AI_Proc(pSummon);
            Summon_Frame_Proc(pSummon);
            
            int nActType = DataUtil.GetInfo( pSummon.nCode, 5 );
            int nSummonRange = DataUtil.GetInfo( pSummon.nCode, 6 );
            
            // The animation has run past its last frame. This branch picks a new action, and
            // action 0 replaces whatever just finished.
            if( pSummon.pFrameInfo.nAniFrame > pSummon.pSpr.pSprAni[pSummon.nAniNo].nCnt-1)
            {
                // Death animation finished: the slot is released and skips the rest of this tick.
                if( pSummon.nAction == 3)
                {
                    Summon_SetAction(pSummon, 0, pSummon.nAngle);
                    Summon_Release( i );
                    continue;
                }
                
                Summon_SetAction(pSummon, 0, pSummon.nAngle);

                if( pSummon.nState == SUMMON_STATE_ROAMING )
                {
                    Summon_Roaming(pSummon);
                }
                else if( pSummon.nState == SUMMON_STATE_FOLLOW )
                {
                    if( SearchTarget( nSummonRange, i ) )
                    {
                        // Cooldown over, so the summon attacks. It uses a skill when the AI has
                        // set nAIState 1, otherwise a normal attack. Until then it idles facing
                        // the target.
                        if( pSummon.nSpeedFrame < 0 )
                        {
                            if( pSummon.nAIState == 1 )
                            {
                                Summon_SetSkill(pSummon, pSummon.nAngle);
                            }
                            else
                                Summon_SetAttack(pSummon, pSummon.nAngle);
                        }
                        else
                        {
                            Summon_SetAction(pSummon, 0, pSummon.nAngle);
                        }       
                    }
                    else
                    {
                        Summon_Follow(pSummon);
                    }
                }
                else if( pSummon.nState == SUMMON_STATE_RETURN )
                {
                    Summon_Return(pSummon);
                }
                
                // Skill markers last only until the end of the animation that used them.
                pAttackInfo.nSkillNo = -1;
                pAttackInfo.nSkillLevel = 0;
            }
            
            // Attack action 4 is handled by data field 5: 1 melee hit test, 2 projectile, 3 placed
            // effect. Each handler acts only on frames that carry an attack value.
            if( pSummon.nAction == 4 )
            {
                if( nActType == 1 )
                {
                    Target_Proc(i);
                }
                else if( nActType == 2 )
                {
                    Set_Distance(i);
                }
                else if( nActType == 3 )
                {
                    Set_Appoint(i);       
                }
            }
            else if( pSummon.nAction == 5 )
            {
                SkillTarget_Proc(i);
            }
            else if( pSummon.nState == SUMMON_STATE_ROAMING )
            {
                if( pSummon.nAction == 1 )
                {
                    Summon_Roaming(pSummon);
                }
            }
            else if( pSummon.nState == SUMMON_STATE_RETURN)
            {
                Summon_Return(pSummon);
            }
            else if( pSummon.nState == SUMMON_STATE_FOLLOW )
            {
                // A following summon re-evaluates only while idle or moving, so attack and skill
                // animations play to their end.
                if( pSummon.nAction == 0 || pSummon.nAction == 1 )
                {
                    if( SearchTarget( nSummonRange, i ) )
                    {
                        if( pSummon.nSpeedFrame < 0 )
                        {
                            if( pSummon.nAIState == 1 )
                            {
                                Summon_SetSkill(pSummon, pSummon.nAngle);
                            }
                            else
                                Summon_SetAttack(pSummon, pSummon.nAngle);
                        }
                        else
                        {
                            if( pSummon.nAction == 1 )
                                Summon_SetAction(pSummon, 0, pSummon.nAngle);
                        }
                    }
                    else
                    {
                        Summon_Follow(pSummon);
                    }
                }  
            }
            
            // Runs for every live summon after the state logic, including summons that are
            // attacking.
            Summon_SpriteMove(pSummon);
        }        
    }
    
    /// <summary>
    /// Attacking restarts the cooldown from the summon's speed data.
    /// </summary>
    public void Summon_SetAttack( CSummonObj pSummon, int nAngle )
    {
        Summon_SetAction(pSummon, 4, nAngle);
        pSummon.nSpeedFrame = Get_SummonSpeedFrame(pSummon);
    }

    /// <summary>
    /// nSkillNo 0 marks the attack as a skill for this animation. The AI state goes back to 0, so
    /// the next skill needs the AI to set it again.
    /// </summary>
    public void Summon_SetSkill( CSummonObj pSummon, int nAngle )
    {
        pSummon.pAttackInfo.nSkillNo = 0;
        Summon_SetAction(pSummon, 5, nAngle);
        pSummon.nSpeedFrame = Get_SummonSpeedFrame(pSummon);
        cSummonAI.Summon_SetAIState(pSummon, 0);
    }
    
    /// <summary>
    /// Applies the x or y offset stored in the current animation frame, turned into a world angle
    /// from the summon's facing direction. Only one axis is used, and x wins when both are set.
    /// Repeats of a held frame are skipped, so each frame moves once. Movement uses move type 2, so
    /// a blocked tile stops it without any sidestep.
    /// </summary>
    public void Summon_SpriteMove(CSummonObj pSummon)
    {
        int nMoveX = pSummon.pSpr.pSprAni[pSummon.nAniNo].nMoveX[pSummon.pFrameInfo.nAniFrame];
        int nMoveY = pSummon.pSpr.pSprAni[pSummon.nAniNo].nMoveY[pSummon.pFrameInfo.nAniFrame]; 

        if( pSummon.pFrameInfo.nRepeatCount != Define.ZERO || (nMoveX == 0 && nMoveY == 0))
        {
            return;
        }

        int nTickMove;
        int nMoveAngle;
        int nTargetDir = Util.Get_AngleToDir(pSummon.nAngle);

        // The x offset is sideways in the frame's own space, so the chosen world angle is a
        // quarter or half turn from the facing, depending on the direction index and the offset's
        // sign.
        if( nMoveX != 0 )
        {
            if( nTargetDir == 0)
            {
                if( nMoveX < 0 )
                {
                    nMoveAngle = pSummon.nAngle + Define.ANGLE90;
                }
                else
                {
                    nMoveAngle = pSummon.nAngle - Define.ANGLE90;
                }
            }
            else if( nTargetDir == 1)
            {
                if( nMoveX < 0 )
                {
                    nMoveAngle = pSummon.nAngle ;
                }
                else
                {
                    nMoveAngle = (pSummon.nAngle + Define.ANGLE180) % Define.ANGLE360;;
                }
            }
            else if( nTargetDir == 2)
            {
                if( nMoveX < 0 )
                {
                    nMoveAngle = (pSummon.nAngle + (Define.ANGLE90+Define.ANGLE180) ) % Define.ANGLE360;
                }
                else
                {
                    nMoveAngle = (pSummon.nAngle + Define.ANGLE90) % Define.ANGLE360;;
                }
            }
            else 
            {
                if( nMoveX < 0 )
                {
                    nMoveAngle = pSummon.nAngle + Define.ANGLE180;
                }
                else
                {
                    nMoveAngle = pSummon.nAngle;
                }
            }
            
            // Only the size is used here; the sign was turned into the angle above.
            nTickMove = nMoveX;   
        }
        else
        {
            // A y offset moves along the facing axis, forward or backward depending on the
            // direction and the sign.
            if( nTargetDir == 0)
            {
                if( nMoveY < 0 )
                {
                    nMoveAngle = (pSummon.nAngle + Define.ANGLE180 ) % Define.ANGLE360;
                }
                else
                {
                    nMoveAngle = pSummon.nAngle;
                }
            }
            else if( nTargetDir == 1)
            {
                if( nMoveY < 0 )
                {
                    nMoveAngle = ( pSummon.nAngle + Define.ANGLE90) % Define.ANGLE360;
                }
                else
                {
                    nMoveAngle = pSummon.nAngle - Define.ANGLE180;;
                }
            }
            else if( nTargetDir == 2)
            {
                if( nMoveY < 0 )
                {
                    nMoveAngle = pSummon.nAngle;
                }
                else
                {
                    nMoveAngle = ( pSummon.nAngle + Define.ANGLE180) % Define.ANGLE360;
                }
            }
            else 
            {
                if( nMoveY < 0 )
                {
                    nMoveAngle = ( pSummon.nAngle + (Define.ANGLE90+Define.ANGLE180)) % Define.ANGLE360;
                }
                else
                {
                    nMoveAngle = pSummon.nAngle + Define.ANGLE90;
                }
            }
            
            nTickMove = nMoveY;
        }
        
        double dMathSin = (double)Util.Get_MathSin(nMoveAngle);
        // Negated cos, matching the y convention of the summon's other movement.
        double dMathCos = -(double)Util.Get_MathCos(nMoveAngle);
        
        // The distance is cut into 16 px steps plus a remainder, and each step is tile-checked.
        // Example: −40 gives two steps of 16 and a final step of 8.
        int nCount = Util.ABS(nTickMove) / 16;
        int nSumCount = Util.ABS(nTickMove) - (nCount * 16);
        
        for( int i = 0; i < nCount; i++ )
        {
            int nAngleX, nAngleY;
            
            nAngleX = Util.ROUND_OFF(dMathSin * 16);
            nAngleY = Util.ROUND_OFF(dMathCos * 16);

            ptSummonPos.x = pSummon.ptSummon.x + nAngleX;
            ptSummonPos.y = pSummon.ptSummon.y + nAngleY;

            // A blocked step ends the movement at the last free position.
            if( !Summon_Moveable_Check(pSummon, ptSummonPos, 2 ) )
            {
                return;
            }
        }
        
        if( nSumCount != 0 )
        {
            int nAngleX, nAngleY;
            nAngleX = Util.ROUND_OFF(dMathSin * nSumCount);
            nAngleY = Util.ROUND_OFF(dMathCos * nSumCount);

            ptSummonPos.x = pSummon.ptSummon.x + nAngleX;
            ptSummonPos.y = pSummon.ptSummon.y + nAngleY;
            Summon_Moveable_Check(pSummon, ptSummonPos, 2 );            
        }
    }
    
    /// <summary>
    /// Keeps the summon near its owner at hero walking speed. Beyond 384 px it switches to return
    /// and plans a path. Under 96 px it idles facing the owner. In between it walks toward the
    /// owner. Example: at 200 px it starts or keeps the move action.
    /// </summary>
    public void Summon_Roaming(CSummonObj pSummon)
    {   
        int nHeroMoveSpeed = cHero.Get_HeroMove_Speed();
        CPoint ptSummon = pSummon.ptSummon;

        int nNearDistance = 96;
        int nFarDistance = 384;

        COwnerInfo pOwner = GetOwnerInfo(pSummon);
        
        CPoint pOwnerPos;
        if( pOwner.nOwnerType == 1 )
        {
            pOwnerPos = cHero.m_pHero.ptHero;
        }
        else
        {
            pOwnerPos = cBattleChar.m_pBattle[pOwner.nOwnerIndex].ptBattle;
        }
        
        int nDistance = (int)Util.Get_CalcuDistance(ptSummon, pOwnerPos);
        
        int nOwnerAngle = Util.Get_CalcuAngle( ptSummon, pOwnerPos, pSummon.nAngle );
        
        // The path is planned once here into pFindPath, and Summon_Return walks it on later ticks.
        if( nDistance > nFarDistance )
        {
            Summon_SetState(pSummon, SUMMON_STATE_RETURN, nOwnerAngle);
            cMap.PathSearch(pSummon.pFindPath, ptSummon, pOwnerPos);
        }
        else
        {
            if( nDistance < nNearDistance )
            {
                Summon_SetAction(pSummon, 0, nOwnerAngle );
            }
            else if(pSummon.nAction != 1)
            {
                Summon_SetAction(pSummon, 1, nOwnerAngle );
            }

            // A target set by Summon_SetTarget while roaming switches the summon to follow, facing
            // the target.
            if( pSummon.nTargetType != 0 )
            {
                CPoint pTargetPos;
                if( pSummon.nTargetType == 5 )
                {
                    pTargetPos = cMonster.m_pMon[pSummon.nTargetIndex].ptMon;
                }
                else if( pSummon.nTargetType == 1 )
                {
                    pTargetPos = cHero.m_pHero.ptHero;
                }
                else if( pSummon.nTargetType == 6 )
                {
                    pTargetPos = cBattleChar.m_pBattle[pSummon.nTargetIndex].ptBattle;
                }
                else
                {
                    pTargetPos = m_pSummon[pSummon.nTargetIndex].ptSummon;
                }
              
                nOwnerAngle = Util.Get_CalcuAngle( ptSummon, pTargetPos, pSummon.nAngle );
                Summon_SetState(pSummon, SUMMON_STATE_FOLLOW, nOwnerAngle);
            }
        }
        
        // Movement uses the stored facing. If the move action was already running, that facing may
        // differ from the angle computed above, because Summon_SetAction was not called.
        if( pSummon.nAction == 1 )
        {
            Summon_MoveValue(pSummon, pSummon.nAngle, nHeroMoveSpeed, 0);
        }
    }
    
    /// <summary>
    /// Chases the current target at hero speed. With no target it goes back to roaming. If the
    /// target is dead or dying, it faces its owner and roams. The first call only starts the move
    /// action toward the target. Later calls keep walking along the stored facing, which
    /// SearchTarget updates once the target is in range.
    /// </summary>
    public void Summon_Follow(CSummonObj pSummon)
    {
        if( pSummon.nTargetType == 0 )
        {
            Summon_SetState(pSummon, SUMMON_STATE_ROAMING, pSummon.nAngle );
            return;
        }

        CPoint pTargetPos;
        int nHeroMoveSpeed = cHero.Get_HeroMove_Speed();
        int nAngle;
        CHeroObj pHero = cHero.m_pHero;
        CPoint ptHero = pHero.ptHero;
        
        COwnerInfo pOwner = GetOwnerInfo(pSummon);
        
        // pTargetPos holds the owner's position, and the failure branches below use it to face
        // back toward the owner.
        if( pOwner.nOwnerType == 1 )
        {
            pTargetPos = ptHero;
        }
        else
        {
            pTargetPos = cBattleChar.m_pBattle[pOwner.nOwnerIndex].ptBattle;
        }

        if( pSummon.nTargetType == 5 )
        {
            CMonObj pMon = cMonster.m_pMon[pSummon.nTargetIndex];
            nAngle = Util.Get_CalcuAngle( pSummon.ptSummon, pMon.ptMon, pSummon.nAngle );
            
            if( !pMon.bLive || pMon.nAction == 3 )
            {
                nAngle = Util.Get_CalcuAngle( pSummon.ptSummon, pTargetPos, pSummon.nAngle );            
                Summon_SetState(pSummon, SUMMON_STATE_ROAMING, nAngle );
                return;
            }
        }
        else if( pSummon.nTargetType == 1 )
        {
            nAngle = Util.Get_CalcuAngle( pSummon.ptSummon, ptHero, pSummon.nAngle );

            if( !pHero.bLive || pHero.nAction == 3 )
            {
                nAngle = Util.Get_CalcuAngle( pSummon.ptSummon, pTargetPos, pSummon.nAngle );
                Summon_SetState(pSummon, SUMMON_STATE_ROAMING, nAngle );
                return;
            }
        }
        else if( pSummon.nTargetType == 6 )
        {
            CBattleObj pBattle = cBattleChar.m_pBattle[pSummon.nTargetIndex];
            nAngle = Util.Get_CalcuAngle( pSummon.ptSummon, pBattle.ptBattle, pSummon.nAngle ) ;

            if( !pBattle.bLive || pBattle.nAction == 3 )
            {
                nAngle = Util.Get_CalcuAngle( pSummon.ptSummon, pTargetPos, pSummon.nAngle );
                Summon_SetState(pSummon, SUMMON_STATE_ROAMING, nAngle );
                return;
            }
        }
        else
        {
            CSummonObj pTargetSummon = m_pSummon[pSummon.nTargetIndex];
            nAngle = Util.Get_CalcuAngle( pSummon.ptSummon, pTargetSummon.ptSummon, pSummon.nAngle );
        
            if( !pTargetSummon.bLive || pTargetSummon.nAction == 3 )
            {
                nAngle = Util.Get_CalcuAngle( pSummon.ptSummon, pTargetPos, pSummon.nAngle );
                Summon_SetState(pSummon, SUMMON_STATE_ROAMING, nAngle );
                return;
            }
        }

        // The step is taken only when the move action is already running, so the tick that starts
        // the action does not move.
        if( pSummon.nAction != 1 )
        {
            Summon_SetAction(pSummon, 1, nAngle );
        }
        else
        {
            Summon_MoveValue(pSummon, pSummon.nAngle, nHeroMoveSpeed, 0);
        }
    }
    
    /// <summary>
    /// Walks the planned path from pFindPath.nIndex down toward 0, moving between ptPos[nIndex] and
    /// ptPos[nIndex − 1] over nMoveFrame ticks per segment. Points with negative coordinates are
    /// skipped. When the index runs out, the summon switches back to roaming at the last node.
    /// </summary>
    public void Summon_Return(CSummonObj pSummon)
    {
        CFindPath pFindPath = pSummon.pFindPath;
        int nMoveSpeed = 16;
        
        // With the fixed speed of 16 this is 2 ticks per 32 px segment. At nFrame 1 the summon is
        // halfway, for example at x 64 + 1 × (96 − 64) / 2 = 80. At nFrame 2 it moves to the next
        // node.
        int nMoveFrame = 32/nMoveSpeed;
        
        if( pSummon.nAction != 1 )
        {
            Summon_SetAction(pSummon, 1, pSummon.nAngle );

        }
        else
        {
            CPoint ptPrecursory, ptRear;

            // Pre-increment, so the first tick on a segment already moves by one step.
            if( (++pFindPath.nFrame) < nMoveFrame)
            {
                if( pFindPath.nIndex < 1 )
                {
                    if( pSummon.nAction != 0 )
                    {
                        Summon_SetState(pSummon, SUMMON_STATE_ROAMING, pSummon.nAngle );
                    }
                    return;
                }
            
                ptPrecursory = pFindPath.ptPos[pFindPath.nIndex];
                ptRear = pFindPath.ptPos[pFindPath.nIndex-1];
            
                while(true)
                {
                    // Drops segments with negative coordinates by moving the index down. Running
                    // out of segments this way ends the return.
                    if( ptRear.x < 0 || ptRear.y < 0 || ptPrecursory.x < 0 || ptPrecursory.y < 0 )
                    {
                        if( (--pFindPath.nIndex) < 1 )
                        {
                            if( pSummon.nAction != 0 )
                            {
                                Summon_SetState(pSummon, SUMMON_STATE_ROAMING, pSummon.nAngle );
                            }
                            return;  
                            
                        }
                        ptPrecursory = pFindPath.ptPos[pFindPath.nIndex];
                        ptRear = pFindPath.ptPos[pFindPath.nIndex-1];
                    }
                    else
                        break;
                }

                // The summon faces the next path point before moving.
                Summon_SetAngle(pSummon, Util.Get_CalcuAngle( pSummon.ptSummon, ptRear, pSummon.nAngle ));
                Util.SetPoint( pSummon.ptSummon, 
                        ptPrecursory.x + pFindPath.nFrame*(ptRear.x - ptPrecursory.x)/nMoveFrame,
                        ptPrecursory.y + pFindPath.nFrame*(ptRear.y - ptPrecursory.y)/nMoveFrame);

                // Always true at the fixed speed of 16. It sets the frame's repeat count from the
                // sprite's repeat table minus one.
                if (nMoveFrame == 2) { 
                    pSummon.pFrameInfo.nRepeatCount = pSummon.pSpr.pSprAni[pSummon.nAniNo].nRepeatFrame[pSummon.pFrameInfo.nAniFrame]-1;                }
            }
            else
            {
                // The segment is done, so the summon moves to the next node. Below index 0 no
                // nodes remain.
                if( (--pFindPath.nIndex) < 0)
                {
                    if( pSummon.nAction != 0 )
                    {
                        Summon_SetState(pSummon, SUMMON_STATE_ROAMING, pSummon.nAngle );
                    }
                    return;
                }
                
                ptPrecursory = pFindPath.ptPos[pFindPath.nIndex];
                pFindPath.nFrame = 0;
                // The last node reached: the summon snaps onto it and roams from there.
                if( pFindPath.nIndex <= 0 )
                {
                    Summon_SetState(pSummon, SUMMON_STATE_ROAMING, pSummon.nAngle );
                    Util.SetPoint(pSummon.ptSummon, ptPrecursory);
                }
                else
                {
                    Summon_SetAngle(pSummon, Util.Get_CalcuAngle( pSummon.ptSummon, ptPrecursory, pSummon.nAngle ));
                    Util.SetPoint(pSummon.ptSummon, ptPrecursory);
                }
            }    
        }        
    }
    
    /// <summary>
    /// Angle from Util.Rand(1, ANGLE360), used for a fresh roaming facing.
    /// </summary>
    public int Summon_RandAngle()
    {
        return Util.Rand(1, Define.ANGLE360);
    }
    
    /// <summary>
    /// Moves the summon nMoveSpeed pixels along nAngle in tile-checked 16 px steps plus a
    /// remainder, for example 20 becomes 16 then 4. A speed of zero does nothing. With nMoveType 0,
    /// a blocked step lets Summon_MoveablePos push the summon aside, and the loop goes on.
    /// </summary>
    public void Summon_MoveValue(CSummonObj pSummon, int nAngle, int nMoveSpeed, int nMoveType)
    {
        if( nMoveSpeed == 0 )
        {
            return ;
        }

        double dMathSin = (double)Util.Get_MathSin(nAngle);
        double dMathCos = -(double)Util.Get_MathCos(nAngle);
        
        int nCount = Util.ABS(nMoveSpeed) / 16;
        int nSumCount = Util.ABS(nMoveSpeed) - (nCount * 16);
        
        for( int i = 0; i < nCount; i++ )
        {
            int nAngleX, nAngleY;
            
            nAngleX = Util.ROUND_OFF(dMathSin * 16);
            nAngleY = Util.ROUND_OFF(dMathCos * 16);

            ptSummonPos.x = pSummon.ptSummon.x + nAngleX;
            ptSummonPos.y = pSummon.ptSummon.y + nAngleY;

            if( !Summon_Moveable_Check(pSummon, ptSummonPos, nMoveType) )
            {
                return;
            }
        }
        
        if( nSumCount != 0 )
        {
            int nAngleX, nAngleY;
            nAngleX = Util.ROUND_OFF(dMathSin * nSumCount);
            nAngleY = Util.ROUND_OFF(dMathCos * nSumCount);

            ptSummonPos.x = pSummon.ptSummon.x + nAngleX;
            ptSummonPos.y = pSummon.ptSummon.y + nAngleY;
            Summon_Moveable_Check(pSummon, ptSummonPos, nMoveType);            
        }
    }
    
    /// <summary>
    /// Converts the point to a tile. Any attribute other than 1 is walkable, and the summon moves
    /// there. A blocked tile with move type 0 sidesteps and still reports true. Other move types
    /// report false and leave the summon in place.
    /// </summary>
    public bool Summon_Moveable_Check(CSummonObj pSummon, CPoint pt, int nMoveType)
    {
        int tx = pt.x / 32;
        int ty = pt.y / 32;
        
        int nMapAtt = cMap.GetTileAtt( tx, ty);
        
        if( nMapAtt != 1 )
        {
            Summon_SetPos(pSummon, pt);
            return true;
        }
        else if( nMoveType == 0 )
        {   
            Summon_MoveablePos(pSummon);
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// Pushes a blocked summon one hero step in a free direction. Following summons with a target
    /// start from the quarter-turn direction toward the target, roaming summons from the direction
    /// toward the owner, and other states from a random one. The four directions are tried in turn
    /// from there. If all four are blocked, the summon is set to roaming and does not move.
    /// </summary>
    public void Summon_MoveablePos(CSummonObj pSummon)
    {
        int nHeroMoveSpeed = cHero.Get_HeroMove_Speed();
        int pMapDir;
        int nMapDir = Util.Rand(0, 3);
        int nTargetAngle = Define.ZERO;
        
        CHeroObj pHero = cHero.m_pHero;
        CPoint ptHero = pHero.ptHero;
        
        COwnerInfo pOwner = GetOwnerInfo(pSummon);

        CPoint pOwnerPos;
        if( pOwner.nOwnerType == 1 )
        {
            pOwnerPos = ptHero;
        }
        else
        {
            pOwnerPos = cBattleChar.m_pBattle[pOwner.nOwnerIndex].ptBattle;
        }
        
        if( pSummon.nState == 1 )
        {
            if( pSummon.nTargetType != 0 )
            {
                CPoint pTargetPos;
                if( pSummon.nTargetType == 5 )
                {
                    pTargetPos = cMonster.m_pMon[pSummon.nTargetIndex].ptMon;
                }
                else if( pSummon.nTargetType == 1 )
                {
                    pTargetPos = cHero.m_pHero.ptHero;
                }
                else if( pSummon.nTargetType == 6 )
                {
                    pTargetPos = cBattleChar.m_pBattle[pSummon.nTargetIndex].ptBattle;
                }
                else
                {
                    pTargetPos = m_pSummon[pSummon.nTargetIndex].ptSummon;
                }
              
                nTargetAngle = Util.Get_CalcuAngle( pSummon.ptSummon, pTargetPos, pSummon.nAngle );
                // Integer division turns the angle into a direction index 0 to 3. Example: an
                // angle of 1.5 × ANGLE90 gives direction 1.
                nMapDir = nTargetAngle / Define.ANGLE90;
            }
        }
        else if( pSummon.nState == 0 )
        {
            nTargetAngle = Util.Get_CalcuAngle(pSummon.ptSummon, pOwnerPos, pSummon.nAngle );
            nMapDir = nTargetAngle/ Define.ANGLE90;
        }
        
        for( int i = 0; i < 4; i++ )
        {
            pMapDir = (nMapDir+i) % 4;
            // Map overload that reads the tile attribute in direction pMapDir from the summon's
            // position.
            int nMapAtt = cMap.GetTileAtt(pSummon.ptSummon, pMapDir);  
            
            if( nMapAtt == 1 )
            {
                continue;
            }
            else
            {
                // Faces the free direction before moving, so the step uses that direction's exact
                // angle.
                Summon_SetAngle(pSummon, pMapDir * Define.ANGLE90);
    
                int nAngleX, nAngleY;
                        
                nAngleX = Util.ROUND_OFF(Util.Get_MathSin(pSummon.nAngle) * nHeroMoveSpeed);
                nAngleY = Util.ROUND_OFF( -(Util.Get_MathCos(pSummon.nAngle) * nHeroMoveSpeed) );

                pSummon.ptSummon.x += nAngleX;
                pSummon.ptSummon.y += nAngleY;
                
                return;
            }
        }
            
        Summon_SetState(pSummon, SUMMON_STATE_ROAMING, pSummon.nAngle);
    }
    
    /// <summary>
    /// Melee hit step, run while the attack action plays. It works only on frames with an attack
    /// value, on the first pass of a held frame, and with a target. It uses data range field 6 and
    /// a fixed arc value of 90.
    /// </summary>
    public void Target_Proc(int nSummonIndex)
    {
        CSummonObj pSummon = m_pSummon[nSummonIndex];
        int nRange = DataUtil.GetInfo( pSummon.nCode, 6 );
        int nSummonRange = 90;
        int nAtkFrame = pSummon.pSpr.pSprAni[pSummon.nAniNo].pActionValue[pSummon.pFrameInfo.nAniFrame].nAtkFrame;
        
        if( nAtkFrame <= 0 || pSummon.pFrameInfo.nRepeatCount != 0 || pSummon.nTargetType == 0 )
        {
            return;
        }
        
        if( pSummon.nTargetType == 5 )
        {
            Range_Mon_Check(nRange, nSummonRange, nSummonIndex);
        }
        else if( pSummon.nTargetType == 1 )
        {
            Range_Hero_Check(nRange, nSummonRange, nSummonIndex);
        }
        else if( pSummon.nTargetType == 6 )
        {
            Range_Battle_Check(nRange, nSummonRange, nSummonIndex);
        }
        else if( pSummon.nTargetType == 4 )
        {
            Range_Summon_Check(nRange, nSummonRange, nSummonIndex);
        }
    }
    
    
    public void SkillTarget_Proc(int nSummonIndex)
    {
        CSummonObj pSummon = m_pSummon[nSummonIndex];
        // Range is doubled before the skill check, for the reason the existing note gives.
        int nRange = (DataUtil.GetInfo( pSummon.nCode, 6 ) << 1); //1/2로 계산하기 때문.  
        int nSummonRange = Define.HALF_ANGLE360;
        int nAtkFrame = pSummon.pSpr.pSprAni[pSummon.nAniNo].pActionValue[pSummon.pFrameInfo.nAniFrame].nAtkFrame;
        
        // Unlike a normal attack, a skill step does not require a target.
        if( nAtkFrame <= 0 || pSummon.pFrameInfo.nRepeatCount != 0 )
        {
            return;
        }
        
        SetSkillTarget(nRange, nSummonRange, nSummonIndex);
    }

    /// <summary>
    /// Only summons with a non-zero AI code get the AI check; others run purely on the state logic
    /// in Object_Proc.
    /// </summary>
    public void Summon_AI_Proc(CSummonObj pSummon)
    {
      if( pSummon.pSummonAI.nCode == 0 )
      {
          return ;
      }
      
      cSummonAI.SetSummonAI_Check(pSummon);
    }
    
    public void Object_Draw(int nSummonIndex )
    {
        CSummonObj pSummon =  m_pSummon[nSummonIndex];
        if( !pSummon.bLive )
        {
            return;
        }

        // World to screen: subtract the map's screen origin.
        int nPosX = pSummon.ptSummon.x - cMap.ptScreenStart.x;
        int nPosY = pSummon.ptSummon.y - cMap.ptScreenStart.y;

        cSprite.Sprite_drawAni(pSummon.pSpr, pSummon.pEffectSpr, pSummon.nAniNo, pSummon.pFrameInfo, nPosX, nPosY, 1);    
    }
    
    /// <summary>
    /// Draws a shadow scaled from the summon's width. The zoom effect is set just before drawing
    /// and reset right after, so it does not affect later draws.
    /// </summary>
    public void Shadow_Draw(int nSummonIndex)
    {
        CSummonObj pSummon =  m_pSummon[nSummonIndex];
        int nZoom = Util.GetShadowZoom(pSummon.nWidth);
        
        if( !pSummon.bLive )
        {
            return;
        }
  
        int xx = pSummon.ptSummon.x - cMap.ptScreenStart.x;
        int yy = pSummon.ptSummon.y - cMap.ptScreenStart.y;

        cGraphics.Set_ZoomEffect(200, xx, yy, 0, nZoom, nZoom, 100);
        cSprite.Sprite_draw(GameGlobal.m_pCommonSpr, null, 7, Define.ZERO, xx, yy);
        cGraphics.ZoomEffect_Init(); 
    }

    public void RaidInfo_Memset(CSummonObj pSummon)
    {
        pSummon.pRaidInfo.Memset();
    }
    
    /// <summary>
    /// Sends raid info for every slot owned by the current account, including slots that are dying
    /// but not yet released.
    /// </summary>
    public void SendRaidSummonInfo() {
        for( int i = 0; i < MAX_CHARSUMMON_COUNT; i++ )
        {
            CSummonObj pSummon = m_pSummon[i];
            if( pSummon.nOwnerID != CAccountInfo.CurrentID ) continue;
            SendRaidSummonInfo( pSummon );
        }
    }
    
    /// <summary>
    /// Refreshes the slot's raid info, then sends it in a USER_INFO packet that holds that
    /// pRaidInfo object.
    /// </summary>
    public void SendRaidSummonInfo(CSummonObj pSummon)
    {
        SetRaidSummonInfo(pSummon);
        RaidInfoProtocol netPacket;
        
        netPacket = (RaidInfoProtocol) ProtocolFactory.Create(server.ProtocolRaidServer.USER_INFO);

        netPacket.pSendUserInfo = pSummon.pRaidInfo;
        Singleton<RealTimeNetwork>.Instance.SendProtocol( netPacket );
    }
    
    public void SetRaidSummonInfo(CSummonObj pSummon)
    {
        CPoint ptSummon = pSummon.ptSummon;
        // Packs the ID, position, action, current skill number and facing; nSkillNo is −1 outside
        // a skill animation.
        pSummon.pRaidInfo.CopyToInfo(2, pSummon.nSummonID, ptSummon.x, ptSummon.y, pSummon.nAction, pSummon.pAttackInfo.nSkillNo, pSummon.nAngle);     
    }
    
    /// <summary>
    /// Adds one damage record to the slot's raid info; Object_Proc clears it on the next tick.
    /// </summary>
    public void SetRaidSummonDamage(CSummonObj pSummon, long nTargetID, int nDmgKind, int nDmgValue)
    {
        pSummon.pRaidInfo.CopyToDamage(1, nTargetID, nDmgKind, nDmgValue);
    }
    
    /// <summary>
    /// Routes incoming raid info to every slot whose nSummonID matches, skipping summons owned by
    /// the current account so local state is never overwritten by it.
    /// </summary>
    public void SetSummonInfo(server.RaidUserInfo pUserInfo)
    {
        for( int i = 0; i < MAX_CHARSUMMON_COUNT; i++ )
        {
            CSummonObj pSummon = m_pSummon[i];
            if( pSummon.nSummonID != pUserInfo.UserID || pSummon.nOwnerID == CAccountInfo.CurrentID ) continue;
            SetSummonInfo(pSummon, pUserInfo);
        }
    }
    
    /// <summary>
    /// The queue is created on first use with an initial capacity of 20 and grows past that if
    /// needed. This method only adds entries.
    /// </summary>
    public void SetSummonInfo(CSummonObj pSummon, server.RaidUserInfo pUserInfo)
    {
        if( pSummon.pRaidInfoQueue == null )
        {
            pSummon.pRaidInfoQueue = new System.Collections.Generic.Queue<server.RaidUserInfo>(20);
        }
        pSummon.pRaidInfoQueue.Enqueue(pUserInfo);
    }
}
