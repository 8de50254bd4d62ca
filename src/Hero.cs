/*
 * Runs the player character through its whole lifecycle. One lazily created Hero owns the record
 * m_pHero, and Initialize caches the other game singletons. Input, hotkeys, auto play, scripted
 * paths and network damage become action changes, movement, attacks and skills. Every action
 * change goes through Hero_SetState, then Hero_SetAction, then Hero_SetAngle, which reset the
 * per-action data and choose the animation number. Object_Proc is the per-frame step: it ticks
 * timers and buffs, finishes ended animations, runs the current action, and then applies queued
 * knock and blow motion in HeroMove_Proc. Object_Draw, Shadow_Draw and the raid methods then read
 * the same shared state to render it and to send it.
 */
using server;
using Lidgren.Network;
using System;
using UnityEngine.SceneManagement;
using UnityEngine;

public class Hero
{
    /// <summary>
    /// Hero_MoveCheck sets this to true when it accepts a direction, and Hero_MoveRelease sets it
    /// back to false.
    /// </summary>
    public bool IsMoveKey = false;

    /// <summary>
    /// Backing field for Instance; it stays null until the getter is first read.
    /// </summary>
    private static Hero _instance;

    // 가지고 있는 Instance
    private Graphics cGraphics;
    private ForceSprite cSprite;
    private Inventory cInventory;
    private Util cUtil;
    private Map cMap;
    private Npc cNpc;
    private Mercenary cMerce;
    private Monster cMonster;
    private MapObject cMapObject;
    private GameUI cGameUI;
    private SkillManager cSkillManager;
    private BuffManager cBuffManager;
    private CharSkill cSkill;
    private CharSummon cCharSummon;
    private AutoAttack cAutoAttack;
    private BattleChar cBattleChar;
    private ItemManager cItemManager;
    private AutoMove cAutoMove;
    private Distance cDistance;
    private Appoint cAppoint;
    private LoadEffect cLoadEffect;
    private SelectEffect cSelectEffect;
    private GuildSkillManager cGuildSkillManager;
    private CharacterLoader cCharacterLoader;
    private GameInfoManager cGameInfoManager;
    private HeroAbilityManager cHeroAbilityManager;
    private HotkeyManager cHotkeyManager;
    private SoundManager cSound;
    private PvpManager cPvpManager;
    private ForceText cText;
    private QuestManager cQuestManager;

    /// <summary>
    /// The getter creates the object on first access. The constructor only allocates frame arrays,
    /// so Initialize must still run before any method that uses the cached singletons.
    /// </summary>
    public static Hero Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Hero();
            }
            return _instance;
        }
    }

    /// <summary>
    /// This is the shared character record. Almost every method here reads or writes it: position,
    /// angle, action, frame timers, buffs, attack info and path data.
    /// </summary>
    public CHeroObj m_pHero = new CHeroObj();
    /// <summary>
    /// Set in Initialize from GameGlobal.m_pSlotInfo. It supplies the class, name, out angle, save
    /// town and equipment slots used throughout.
    /// </summary>
    private CSlotInfo pSlotInfo;

    // Sprite FrameInfo
    private CFrameInfo pPocketFrameInfo = new CFrameInfo();
    /// <summary>
    /// Each of these three frame states pairs with the entry at the same index of nEffectAniNo in
    /// HeroEffect_Draw.
    /// </summary>
    private CFrameInfo[] pEffectFrameInfo = new CFrameInfo[3];
    private CFrameInfo pDirFrameInfo = new CFrameInfo();
    private CFrameInfo pDamageFrameInfo = new CFrameInfo();
    /// <summary>
    /// Hero_BuffEffect_Draw addresses these 20 slots by fixed indices, so each status animation
    /// keeps its own frame progress.
    /// </summary>
    private CFrameInfo[] pBuffFrameInfo = new CFrameInfo[20];
    /// <summary>
    /// One frame state per weapon debuff slot, used when the matching debuff is drawn.
    /// </summary>
    private CFrameInfo[] pWeaponFrameInfo = new CFrameInfo[3];
    /// <summary>
    /// This and pCastFrameInfo2 are handed to Graphics.Casting_Effect_Draw together with the
    /// casting data of the current frame.
    /// </summary>
    private CFrameInfo pCastFrameInfo = new CFrameInfo();
    private CFrameInfo pCastFrameInfo2 = new CFrameInfo();

    // Sprite
    private CSprite pPocketSpr;

    /// <summary>
    /// Shared scratch hit data. Every attack-frame handler resets it, then sets blow or knock on it
    /// and passes it to Set_TargetList, or copies it into a projectile or appoint slot.
    /// Hero_Buff_Proc also passes it along for the slow heal.
    /// </summary>
    private CActionValue pActionValue = new CActionValue();
    /// <summary>
    /// Scratch candidate point. The movement routines fill it and pass it to Hero_Moveable_Check,
    /// which copies it into ptHero only when the step is allowed.
    /// </summary>
    private CPoint ptChar = new CPoint();
    /// <summary>
    /// Sum of the sprite-driven offsets applied since the last Hero_SetAngle, which zeroes it.
    /// Object_Draw passes it to Sprite_drawAni.
    /// </summary>
    private CPoint ptSprite = new CPoint();
    /// <summary>
    /// Filled by Distance.GetDistanceEffect in Set_Distance and then used as the spawn offset of
    /// the projectile.
    /// </summary>
    private CPoint ptEffect = new CPoint();

    /// <summary>
    /// Touch id of the press that started an attack, or -1 when there is none.
    /// </summary>
    private int nAttackTouchId;
    /// <summary>
    /// Regeneration counter that Recovery_Proc advances by 5 per call on qualifying map types.
    /// </summary>
    private int nRecoveryFrame;

    private Lidgren.Network.NetQueue<RaidUserInfo> _SendQueue = new Lidgren.Network.NetQueue<RaidUserInfo>();
    /// <summary>
    /// Cleared at the start of every Object_Proc, then filled by SetRaidMyInfo or SetRaidMyDamage
    /// before SendRaidMyInfo sends it.
    /// </summary>
    public RaidUserInfo m_pRaidMyInfo = new RaidUserInfo();

    // 이펙트 애니메이션 넘버 배열
    private int[] nEffectAniNo = new int[] { 252, 253, 254 };
    /// <summary>
    /// Per-monster counter used by SetAutoInvoke. It is indexed by monster index, so that index
    /// must be below 30.
    /// </summary>
    private int[] nInvokeCount = new int[30];

    /// <summary>
    /// Remembers the portal tile attribute last triggered, so standing on the same portal does not
    /// request a map change again on each step.
    /// </summary>
    private int nMovePortalAtt;

    /// <summary>
    /// Arrays of class type start with null elements in C#, so each frame-info slot is created
    /// here. m_pHero's buff arrays are sized later in Initialize, because their length comes from
    /// game data.
    /// </summary>
    public Hero()
    {
        for (int i = 0; i < 3; i++)
        {
            pEffectFrameInfo[i] = new CFrameInfo();
        }

        for (int i = 0; i < 20; i++)
        {
            pBuffFrameInfo[i] = new CFrameInfo();
        }

        for (int i = 0; i < 3; i++)
        {
            pWeaponFrameInfo[i] = new CFrameInfo();
        }
    }

    // Hero Init하는 함수
    public void Initialize()
    {
        // Caches the other singletons once. Nearly every other method dereferences these fields,
        // so calling anything else before Initialize fails on null.
        cGraphics = Graphics.Instance;
        cSprite = ForceSprite.Instance;
        cInventory = Inventory.Instance;
        cUtil = Util.Instance;
        cMap = Map.Instance;
        cNpc = Npc.Instance;
        cMerce = Mercenary.Instance;
        cMonster = Monster.Instance;
        cMapObject = MapObject.Instance;
        cGameUI = GameUI.Instance;
        cSkillManager = SkillManager.Instance;
        cBuffManager = BuffManager.Instance;
        cSkill = CharSkill.Instance;
        cCharSummon = CharSummon.Instance;
        cAutoAttack = AutoAttack.Instance;
        cBattleChar = BattleChar.Instance;
        cItemManager = ItemManager.Instance;
        cAutoMove = AutoMove.Instance;
        cDistance = Distance.Instance;
        cAppoint = Appoint.Instance;
        cLoadEffect = LoadEffect.Instance;
        cSelectEffect = SelectEffect.Instance;
        cGuildSkillManager = GuildSkillManager.Instance;

        cGameInfoManager = GameInfoManager.Instance;
        cHeroAbilityManager = HeroAbilityManager.Instance;
        cHotkeyManager = HotkeyManager.Instance;
        cSound = Singleton<SoundManager>.Instance;
        cPvpManager = PvpManager.Instance;
        cText = ForceText.Instance;
        cQuestManager = QuestManager.Instance;

        // Default spawn point. RevivalTown reuses the same (100, 300) when reviving in the current
        // town.
        Hero_SetPos(100, 300);
        m_pHero.nAngle = 90;

        pSlotInfo = GameGlobal.m_pSlotInfo;

        // The count of category-12 entries (the category Hero_Hotkey_Check treats as skills). The
        // buff arrays below are indexed by skill number, so every loop over them must use this
        // same count.
        int nSkillCount = DataUtil.GetCount(12, 0);

        m_pHero.pSkillBuff = new CBuffInfo[nSkillCount];
        m_pHero.pSkillDeBuff = new CBuffInfo[nSkillCount];
        m_pHero.pStealBuff = new CBuffInfo[nSkillCount];

        for (int i = 0; i < nSkillCount; i++)
        {
            m_pHero.pSkillBuff[i] = new CBuffInfo();
            m_pHero.pSkillDeBuff[i] = new CBuffInfo();
            m_pHero.pStealBuff[i] = new CBuffInfo();
        }

        // Function buffs always get three slots. Hero_Buff_Init and Hero_Buff_Proc loop over
        // exactly three.
        m_pHero.pFuncBuff = new CBuffInfo[3];
        for (int i = 0; i < 3; i++)
        {
            m_pHero.pFuncBuff[i] = new CBuffInfo();
        }

        // Starts the raid report empty, as Object_Proc does at the start of every frame.
        m_pRaidMyInfo.Memset();
    }

    public void Hero_Buff_Init()
    {
        // HeroDie_BuffInit clears the skill buffs, weapon debuffs, immunity and status timers.
        // This method additionally clears the three function buffs and the first two special
        // buffs, which a death alone keeps.
        HeroDie_BuffInit();

        for (int i = 0; i < 3; i++)
        {
            cBuffManager.BuffInfo_Init(m_pHero.pFuncBuff[i]);
        }

        for (int i = 0; i < 2; i++)
        {
            cBuffManager.BuffInfo_Init(m_pHero.pSpecialBuff[i]);
        }
    }

    // 캐릭터가 죽었을 때 BuffInit하는 코드.
    public void HeroDie_BuffInit()
    {
        // Recomputed here instead of stored. It must equal the count Initialize used, or the loop
        // indexes past the allocated buff arrays.
        int nSkillCount = DataUtil.GetCount(12, 0);

        for (int i = 0; i < nSkillCount; i++)
        {
            cBuffManager.BuffInfo_Init(m_pHero.pSkillBuff[i]);
            cBuffManager.BuffInfo_Init(m_pHero.pSkillDeBuff[i]);
            cBuffManager.BuffInfo_Init(m_pHero.pStealBuff[i]);
        }

        for (int i = 0; i < 3; i++)
        {
            // Weapon debuffs are zeroed directly rather than through BuffManager. The loop assumes
            // pWeaponDeBuff has at least three entries.
            m_pHero.pWeaponDeBuff[i].nValue = 0;
            m_pHero.pWeaponDeBuff[i].nRemainTime = 0;
        }

        // Drops any remaining invulnerability, including the 300 frames granted by Hero_Revive.
        m_pHero.nAllImmuneFrame = 0;

        // Clears stun, hold, freeze, transform and reversal, so the hero starts the next life with
        // control.
        Hero_ActionFrame_Init();
    }

    public void Set_WeaponDeBuff(int nKind, int nAddValue) // nKind = 숙련스킬 Kind
    {
        int nDebuffKind;
        int nDebuffValue;
        int nItemValue = 0;

        // A kind of 48 arms weapon-debuff slot 0 with a time of nAddValue / 10 and a value of 0;
        // for example, 125 gives 12. Hero_Hotkey_Check refuses skills while slot 0 is running.
        if (nKind == 48)
        {
            nDebuffKind = 1;
            nDebuffValue = nAddValue / 10;
        }
        else if (nKind == 54)
        {
            nDebuffKind = 54;
            nItemValue = nAddValue;
            nDebuffValue = 60;
        }
        else
        {
            // Any unlisted kind arms slot 2 for 30. Hero_Control_Check treats slot 2 as loss of
            // control, so movement, attacks and hotkeys stop until its remaining time drops to 0.
            nDebuffKind = 3;
            nDebuffValue = 30;
        }

        // Slot index is the debuff kind minus 1. Slot 1 (kind 2) is the one Get_HeroMove_Speed
        // subtracts from speed through its nValue.
        CWeaponBuffInfo pWeaponDeBuff = m_pHero.pWeaponDeBuff[nDebuffKind - 1];
        pWeaponDeBuff.nValue = nItemValue;
        pWeaponDeBuff.nRemainTime = nDebuffValue;
    }

    public void Hero_ActionFrame_Init()
    {
        // These timers count down in Hero_Frame_Proc. Setting them to 0 ends every status effect
        // at once.
        m_pHero.nStunFrame = 0;
        m_pHero.nHoldFrame = 0;
        m_pHero.nFreezeFrame = 0;
        m_pHero.nPocketFrame = 0;
        m_pHero.nReverseFrame = 0;
    }

    public void CharSummon_Release()
    {
        // Summon ids 1 to 4 match the ids Hero_SkillTarget_Proc loads for skills 28, 31 and 43. A
        // negative index means no summon of that id exists.
        for (int i = 1; i <= 4; i++)
        {
            int nSummonIndex = cCharSummon.GetSummonIndex(CAccountInfo.CurrentID, i);
            if (nSummonIndex >= 0)
            {
                cCharSummon.Summon_Release(nSummonIndex);
            }
        }
    }

    public void Hero_ReLoad()
    {
        int nClass = pSlotInfo.nClass;
        // Reloads body and effect sprites for the slot's current class. It also refreshes
        // nFinalAttack, which Possible_HeroAttack and the attack-frame handlers compare against to
        // end a combo.
        CharacterLoader.Character(m_pHero.pSpr, nClass);
        m_pHero.nFinalAttack = Util.GetFinalAttack(nClass);
        CharacterLoader.Effect(m_pHero.pEffectSpr, nClass);

        pSlotInfo.nWeapon = -2;
        pSlotInfo.nWing = -2;
        pSlotInfo.nAvatar = -2;
    }

    public void Hero_SortInit()
    {
        int nSortIndex = 160;

        // Resets the hero's entry at index 160 of the map's sort table and marks the hero dead, so
        // Object_Proc, Object_Draw and Shadow_Draw return early.
        cMap.Set_ObjectSort_Info(cMap.m_pSort[nSortIndex], 1, 0, 0);
        m_pHero.bLive = false;
    }

    public void Hero_Setting(int nPosX, int nPosY)
    {
        // Spawns at a pixel position, facing the slot's saved out angle. Hero_Revive follows the
        // same steps but adds immunity and the optional seed effects.
        m_pHero.bLive = true;
        m_pHero.nState = 0;

        Hero_Frame_Init();

        Hero_SetPos(nPosX, nPosY);
        Hero_SetState(0, pSlotInfo.nOutAngle);

        m_pHero.nTarget = 0;
        m_pHero.nUpperZ = 0;

        m_pHero.nWidth = 64;
        m_pHero.nHeight = 90;

        // Registers the hero's new position for object sorting. Hero_Revive skips this step.
        cMap.Set_ObjectSort_Info(1, 0, 0, m_pHero.ptHero);

        HeroInfo_Init();

        m_pHero.nTotalDamage = 0;
    }

    // CHeroObj에(ObjDefine.cs) 선언된 객체 초기화
    public void Hero_Frame_Init()
    {
        // An nSpeedFrame of 8 blocks new attacks in Possible_HeroAttack until Hero_Frame_Proc
        // counts it down. A value of -1 marks the shot, knock and blow timers as idle.
        m_pHero.nSpeedFrame = 8;
        m_pHero.nShotFrame = -1;
        m_pHero.nKnockFrame = -1;
        m_pHero.nBlowFrame = -1;

        Hero_ActionFrame_Init();
    }

    public void ScriptHero_Setting(int nDir, int nPosX, int nPosY)
    {
        // Marks the hero as script-driven. Object_Draw takes the script drawing path only in the
        // script scene, and ScriptDashDelay_Proc restores nRepeat and nStopFrame afterwards.
        m_pHero.pScpObj.bScript = true;
        m_pHero.pScpObj.nIndex = 0;
        m_pHero.pScpObj.bMove = false;
        m_pHero.pScpObj.bAct = false;
        m_pHero.pScpObj.nRepeat = 1;

        m_pHero.bLive = true;
        m_pHero.nState = 0;

        Hero_Frame_Init();

        // Script positions are tile coordinates converted by Util.SetPointTile, and the facing
        // comes from a direction index through Get_DirToAngle. Hero_Setting instead takes pixels
        // and the saved angle.
        Util.SetPointTile(m_pHero.ptHero, nPosX, nPosY);
        Hero_SetState(0, Util.Get_DirToAngle(nDir));

        m_pHero.nTarget = 0;
        m_pHero.nUpperZ = 0;

        m_pHero.nWidth = 64;
        m_pHero.nHeight = 90;

        cMap.Set_ObjectSort_Info(1, 0, 0, m_pHero.ptHero);

        HeroInfo_Init();
    }

    public void Hero_Revive(int nPosX, int nPosY, bool bSeed)
    {
        m_pHero.bLive = true;
        m_pHero.nState = 0;

        Hero_Frame_Init();

        Hero_SetPos(nPosX, nPosY);
        Hero_SetState(0, pSlotInfo.nOutAngle);

        m_pHero.nTarget = 0;
        m_pHero.nUpperZ = 0;

        // Grants 300 frames of invulnerability. Hero_Frame_Proc counts it down, and
        // Hero_BuffEffect_Draw shows its effect while it is positive.
        m_pHero.nAllImmuneFrame = 300;

        // A seed revival adds special buff 0 for 1800 and clears both skill and item cooldowns. A
        // town revival does neither.
        if (bSeed == true)
        {
            cBuffManager.SetSpecialBuffInfo(0, 1800);
            CoolTime_Init();
        }

        m_pHero.nWidth = 64;
        m_pHero.nHeight = 90;

        HeroInfo_Init();

        // Clears any auto-attack target, so the revived hero does not resume chasing its old one.
        cAutoAttack.AutoAttack_Reset();

        cLoadEffect.Set_LoadEffect(2);
    }

    public void CoolTime_Init()
    {
        cSkillManager.CoolTime_Init();
        cItemManager.CoolTime_Init();
    }

    public void HeroInfo_Init()
    {
        // -1 means no combo step is queued. Object_Proc only chains into another attack when this
        // is set.
        m_pHero.nNext_AttackType = -1;
        m_pHero.nSkillMove = 0;
        m_pHero.bSkillMove = false;
        // Forgets the current attack press, so a release from before the reset is ignored.
        nAttackTouchId = -1;

        Util.AttackInfo_Init(m_pHero.pAttackInfo);
        ActionList_Init();

        // Seven dash afterimage slots, one for each dash step that DashDelay_Proc can run.
        for (int i = 0; i < 7; i++)
        {
            Util.Set_DashEffect_Reset(m_pHero.pDashInfo.pDashEffect[i]);
        }

        // 스킬 이펙트 리셋
        for (int i = 0; i < 3; i++)
        {
            // Puts all three skill effect frames back to -1 through HeroEffect_Init.
            HeroEffect_Init(i);
        }

        nRecoveryFrame = 0;
        // Team kind 1 is passed to Monster.MonTargetCheck when choosing which monsters can be hit.
        m_pHero.nTeamKind = 1;
    }

    public int Get_Hero_Height(bool bMove)
    {
        // With bMove set, the height is lowered by the current lift, nUpperZ. For example, a
        // height of 90 with nUpperZ 20 gives 70.
        int nHeight = m_pHero.nHeight;
        if (bMove == true) nHeight -= m_pHero.nUpperZ;

        return nHeight;
    }

    public bool Hero_Control_Check()
    {
        // Control is lost while weapon-debuff slot 2, stun, freeze or transform is active. Hold
        // and reversal are not checked here; they only change how Hero_MoveCheck handles direction
        // input.
        if (m_pHero.pWeaponDeBuff[2].nRemainTime > 0 ||
            m_pHero.nStunFrame > 0 || m_pHero.nFreezeFrame > 0 || m_pHero.nPocketFrame > 0)
        {
            return false;
        }
        return true;
    }

    public void Hero_MoveCheck(int nAngle)
    {
        // An angle of -1 is the no-direction signal, and it is treated like letting go. A hero
        // without control is also stopped here.
        if (nAngle == -1 || Hero_Control_Check() == false)
        {
            Hero_MoveRelease();
            return;
        }
        IsMoveKey = true;
        if (m_pHero.nReverseFrame > 0) // 조작 반전
        {
            // Reversal flips the input to the opposite direction; for example, 270 becomes (180 +
            // 270) % 360 = 90.
            nAngle = (180 + nAngle) % 360;
        }

        // While held, the hero may only turn. A standing hero just changes angle, and any other
        // action is replaced by standing with the new angle.
        if (m_pHero.nHoldFrame > 0) // 포박
        {
            if (m_pHero.nAction == 0)
            {
                Hero_SetAngle(nAngle);
            }
            else
            {
                Hero_SetState(0, nAngle);
            }
        }
        else if (m_pHero.nAction == 0)
        {
            // Action 0 switches to action 1 with the requested angle. Object_Proc then moves
            // action 1 through Hero_KeyMoveValue when auto move does not take over.
            Hero_SetState(1, nAngle);
        }
        else if (m_pHero.nAction == 1)
        {
            Hero_SetAngle(nAngle);
        }
        else if (m_pHero.nAction == 5)
        {
            // During a skill (action 5), directional input only matters while the skill allows
            // movement. It steers that movement at a speed of 8 per frame, which Object_Proc
            // applies through Hero_MoveValue.
            if (m_pHero.bSkillMove == true)
            {
                m_pHero.nAngle = nAngle;
                m_pHero.nSkillMove = 8;
            }
        }
    }

    public void Hero_MoveRelease()
    {
        IsMoveKey = false;
        m_pHero.nSkillMove = 0;

        // Only a moving hero is put back to standing. Attacks, skills and reactions continue after
        // the key is released.
        if (m_pHero.nAction == 1)
        {
            Hero_SetState(0, m_pHero.nAngle);
        }

        // Releasing the direction also cancels path following, auto move and the auto quest check.
        FindPath_Reset();
        cAutoMove.AutoMove_Info_Init(false);
        cQuestManager.AutoQuestCheck(false);
    }

    public void Hero_Attack_KeyCheck(CPoint pt)
    {
        // The cast throws InvalidCastException if pt is not a CTouchPoint.
        nAttackTouchId = ((CTouchPoint)pt).touchID;
    }

    public void Hero_Attack_KeyRelease(CPoint pt)
    {
        // Ignores releases from other touches, so lifting a movement finger does not cancel the
        // attack press.
        if (((CTouchPoint)pt).touchID != nAttackTouchId) return;

        nAttackTouchId = -1;
    }

    public void ReleaseKey()
    {
        nAttackTouchId = -1;
    }

    public void SelectKeyPress()
    {
        // No attack is started while stunned, frozen, transformed or under weapon-debuff slot 2.
        if (!Hero_Control_Check())
        {
            return;
        }

        Hero_AttackCheck();
    }

    public void Hero_AttackCheck()
    {
        // A result of -1 means no new attack may start now. Possible_HeroAttack may still have
        // queued a combo step.
        int _nAttackType = Possible_HeroAttack();
        if (_nAttackType == -1) return;

        // When option 0 is 0, the hero first turns toward the first target in range, and the
        // attack then starts in that direction.
        if (OptionManager.GetOption(0) == 0)
        {
            SearchTarget();
        }
        // Action 4 builds the attack animation from pAttackInfo.nAttackType, which
        // Possible_HeroAttack just set to 0.
        Hero_SetState(4, m_pHero.nAngle);
    }

    // 해당 공격 시점에 공격을 할 수 있는지의 여부를 체크
    public int Possible_HeroAttack()
    {
        CAttackInfo pAttackInfo = m_pHero.pAttackInfo;
        int nAutoAttack = cAutoAttack.GetAutoAttack();

        // Attacks are refused while the post-combo cooldown set in Hero_Frame_Init or Object_Proc
        // is still counting down.
        if (m_pHero.nSpeedFrame > 0)
        {
            return -1;
        }

        // No attack is in progress, so a new one starts only from standing or walking. Any other
        // action leaves the attack type at -1 and returns -1.
        if (pAttackInfo.nAttackType == -1)
        {
            if (m_pHero.nAction == 0 || m_pHero.nAction == 1)
            {
                pAttackInfo.nAttackType = 0;
                return pAttackInfo.nAttackType;
            }
        }
        else if (pAttackInfo.nAttackType != m_pHero.nFinalAttack)
        {
            // During a combo step other than the final one, the next step is queued when auto
            // attack is on, or when the current animation is in its last three frames. For
            // example, with 12 frames the input is accepted only on frames 9 to 11.
            int nMaxFrame = m_pHero.pSpr.pSprAni[m_pHero.nAniNo].nCnt;
            if (nAutoAttack != 0 ||
                (m_pHero.pFrameInfo.nAniFrame > nMaxFrame - 4 && m_pHero.pFrameInfo.nAniFrame < nMaxFrame))
            {
                m_pHero.nNext_AttackType = pAttackInfo.nAttackType + 1;
            }
        }

        // Queuing does not start an attack now. Object_Proc promotes nNext_AttackType when the
        // current attack animation ends.
        return -1;
    }

    // 핫키를 이용해서 정보를 가져온다.
    public bool Hero_Hotkey_Check(int nIndex, CPoint ptTarget = null, int nRange = 0, bool bAuto = false)
    {
        // Every hotkey is refused while control is lost, whether the press comes from the player
        // or from auto attack.
        if (!Hero_Control_Check()) return false;

        // A code of 0 is an empty slot. Cooldown, death and action 3 also refuse the press.
        int nCode = cHotkeyManager.m_nHotkey[nIndex];
        if (nCode == 0 || cHotkeyManager.GetCurCoolTime(nCode) > 0 || m_pHero.bLive == false ||
            m_pHero.nAction == 3)
        {
            return false;
        }

        // Category 12 codes are skills and category 4 codes are items. Any other category falls
        // through and reports success without doing anything.
        int nCategory = Util.GetCategory(nCode);
        if (nCategory == 12)
        {
            // When auto play is asking and option 4 is 1, skills are left to the player.
            if (bAuto == true && OptionManager.GetOption(4) == 1)
            {
                return false;
            }

            // Skills are refused on map types 1, 2, 11 and 12, and while nState is 1.
            int nMapType = DataUtil.GetInfo(8, 0, cMap.m_nCurMap, 2);
            if (nMapType == 1 || nMapType == 2 || nMapType == 12 || nMapType == 11 || m_pHero.nState == 1)
            {
                return false;
            }

            // Weapon-debuff slot 0 blocks skills. The toast is shown only for a manual press, so
            // auto play does not spam it.
            if (m_pHero.pWeaponDeBuff[0].nRemainTime > 0)
            {
                if (bAuto == false)
                {
                    Singleton<ToastManager>.Instance.ShowMessage(19);
                }
                return false;
            }

            // The last argument to Hero_SetSkillCheck is 0 from idle, move or attack and 1 from
            // the reaction actions. With 1, only skill number 0 can still fire. Any other action
            // returns false.
            if (m_pHero.nAction == 0 || m_pHero.nAction == 1 || m_pHero.nAction == 4)
            {
                return Hero_SetSkillCheck(ptTarget, nRange, 0, nCode);
            }
            else if (m_pHero.nAction == 2 || m_pHero.nAction == 13 || m_pHero.nAction == 15 || m_pHero.nAction == 16)
            {
                return Hero_SetSkillCheck(ptTarget, nRange, 1, nCode);
            }
        }
        else if (nCategory == 4)
        {
            // Auto play never uses items. A manual press returns the result of
            // ItemManager.UseItem.
            if (bAuto == true) return false;
            return cItemManager.UseItem(nCode, false);
        }

        return true;
    }

    public bool Hero_SetSkillCheck(CPoint ptTarget, int nRange, int nState, int nCode)
    {
        CAttackInfo pAttackInfo = m_pHero.pAttackInfo;
        // The MP check runs first for every skill. For skill number 0, the cost is taken right
        // here; for other skills it is taken on the first hit frame in Hero_SkillTarget_Proc.
        int nPlayerCurMP = m_pHero.prCurMP.GetValue();

        int nUseMP = cSkillManager.Get_SkillUseMP(nCode);
        if (nPlayerCurMP < nUseMP) return false;

        int nSkillNo = Util.GetNo(nCode);
        int nSkillLevel = cSkillManager.GetSkillLevel(nCode);
        // Column 4 of the skill's data. It is nonzero for summon skills, which is how the range
        // cases below pick between summon and non-summon skills.
        int nSummonInfo = DataUtil.GetInfo(nCode, 4);

        // Skill number 0 starts action 7. Hero_SetAngle sets up action 7 with dash data, and
        // DashDelay_Proc then moves the hero.
        if (nSkillNo == 0)
        {
            // When auto play reports a target in range, this skill is skipped whenever
            // Util.Rand(0, 99) returns 90 or less, leaving room for normal attacks.
            if (nRange == 1 && Util.Rand(0, 99) <= 90)
            {
                return false;
            }

            Util.AttackInfo_Init(pAttackInfo);
            // When a target point is known, the hero turns toward it before setting up the action.
            if (ptTarget != null)
            {
                m_pHero.nAngle = Util.Get_CalcuAngle(m_pHero.ptHero, ptTarget, m_pHero.nAngle);
            }

            Hero_SetState(7, m_pHero.nAngle);

            // MP is spent only in game mode 0, matching the HP and MP bars, which _HeroHP_Draw
            // shows only in that mode.
            if (cGameInfoManager.m_nGameMode == 0)
            {
                cHeroAbilityManager.HeroMPChange(-nUseMP);
            }

            cHotkeyManager.SetMaxCoolTime(nCode);
        }
        else
        {
            // From the reaction actions (nState 1), only skill number 0 is allowed.
            if (nState == 1)
            {
                return false;
            }

            // Range 0 is a manual press. Any skill may fire, except a summon skill whose summon is
            // already alive.
            if (nRange == 0)
            {
                if (cCharSummon.SummonLive_Check(nSkillNo, nSummonInfo) == true)
                {
                    return false;
                }

                Util.AttackInfo_Init(pAttackInfo);
                pAttackInfo.nSkillNo = nSkillNo;
                pAttackInfo.nSkillLevel = nSkillLevel;
                Hero_SetState(5, m_pHero.nAngle);
            }
            else if (nRange == 1)
            {
                // Range 1 means auto play has a target in range, so only non-summon skills are
                // used.
                if (nSummonInfo != 0)
                {
                    return false;
                }

                Util.AttackInfo_Init(pAttackInfo);
                pAttackInfo.nSkillNo = nSkillNo;
                pAttackInfo.nSkillLevel = nSkillLevel;
                Hero_SetState(5, m_pHero.nAngle);
            }
            else
            {
                // Range 2 and above means the target is out of range, so auto play only casts
                // summon skills whose summon is not yet alive.
                if (nSummonInfo == 0)
                {
                    return false;
                }

                if (cCharSummon.SummonLive_Check(nSkillNo, nSummonInfo) == true)
                {
                    return false;
                }

                Util.AttackInfo_Init(pAttackInfo);
                pAttackInfo.nSkillNo = nSkillNo;
                pAttackInfo.nSkillLevel = nSkillLevel;
                Hero_SetState(5, m_pHero.nAngle);
            }
        }

        // A skill cancels any queued combo step.
        m_pHero.nNext_AttackType = -1;
        return true;
    }

    public void Hero_SetSkillAttack(CSkillTarget pSkillTarget)
    {
        // Util.GetNo reduces the stored skill value to a skill number. Only numbers 16, 23, 26 and
        // 27 start a skill object here; any other number does nothing.
        int nSkillNo = Util.GetNo(pSkillTarget.pAttackInfo.nSkillNo);

        if (nSkillNo == 16)
        {
            cSkill.SetSkill_Earthquake(1, 0, pSkillTarget);
        }
        else if (nSkillNo == 23)
        {
            cSkill.SetSkill_RainFire(1, 0, pSkillTarget);
        }
        else if (nSkillNo == 26)
        {
            cSkill.SetSkill_ThunderStorm(1, 0, pSkillTarget);
        }
        else if (nSkillNo == 27)
        {
            cSkill.SetSkill_GlacierOrb(1, 0, pSkillTarget.pAttackInfo, m_pHero.ptHero);
        }
    }

    public void AutoInvoke_Init()
    {
        // Zeroes all 30 per-monster counters used by SetAutoInvoke.
        Util.Memset(nInvokeCount);
    }

    public void SetAutoInvoke(int nMonIndex)
    {
        // Does nothing when auto attack is already on or starting, or in game mode 6.
        if (cAutoAttack.GetRealAutoAttack() != 0 || cAutoAttack.GetRealAutoStart() != 0 ||
            cGameInfoManager.m_nGameMode == 6)
        {
            return;
        }

        // The third call for the same monster index pushes its count past 2. That switches auto
        // attack on, resets every counter, and activates the auto-attack module for the current
        // map.
        if (++nInvokeCount[nMonIndex] > 2)
        {
            AutoInvoke_Init();
            cAutoAttack.SetAutoAttack(true);
            AutoAttackModule autoAttackModule = AutoAttackModule.Instance;
            if (autoAttackModule != null) autoAttackModule.SetAutoAttackActive(Map.Instance.m_nCurMap);
        }
    }

    public void Hero_SetState(int nState, int nAngle)
    {
        Hero_SetAction(nState, nAngle);
    }

    public void Hero_SetAction(int nAction, int nAngle)
    {
        // While the hero is in any action other than 0 or 1, requests for action 2 or 13 are
        // dropped. That keeps hit reactions from cutting off attacks, skills, dashes, death or a
        // running reaction.
        if (m_pHero.nAction != 0 && m_pHero.nAction != 1)
        {
            if (nAction == 2 || nAction == 13)
            {
                return;
            }
        }

        m_pHero.nAction = nAction;
        // Restarts animation frames before Hero_SetAngle picks the new animation number.
        Util.FrameInfo_Init(m_pHero.pFrameInfo);

        Hero_SetAngle(nAngle);
    }

    public void Hero_SetAngle(int nAngle)
    {
        // Beyond turning, this rebuilds the whole action setup: it clears the sprite offset, dash
        // data and hit counters, chooses nAniNo, sets hit count, casting and sound, and resets
        // pathing. Hero_MoveCheck calls it alone for walking and held turns, which also restarts
        // these counters.
        int[] nAct = m_pHero.pSpr.nAct;
        int nAction = m_pHero.nAction;
        int nClass = pSlotInfo.nClass;

        int nAngleDir = Util.Get_AngleToDir(nAngle);
        CAttackInfo pAttackInfo = m_pHero.pAttackInfo;
        int nSoundNo = -1;

        Util.SetPoint(ptSprite, 0, 0);
        // Clearing the dash data means only action 7, set up below, leaves a fresh dash delay in
        // place.
        Util.DashInfo_Init(m_pHero.pDashInfo);

        pAttackInfo.nCurAttack = 0;
        m_pHero.nMaxAttack = 0;

        // Keeps nState at 1 if it was 1 and forces any other value to 0. Object_Draw draws a
        // state-1 hero through Hero_Lift_Draw.
        m_pHero.nState = (m_pHero.nState == 1) ? 1 : 0;
        // Stores angles in the range 0 to 359; for example, 450 is stored as 90.
        m_pHero.nAngle = nAngle % 360;
        // Passes -1 to Map.Set_MapDark on every change; only the skill branch then passes 1.
        cMap.Set_MapDark(-1);

        // Reaction actions 2, 13, 14 and 15 use the third action block. They also drop the current
        // and queued attack, so a hit breaks a combo.
        if (nAction == 2 || nAction == 15 || nAction == 14 || nAction == 13)
        {
            pAttackInfo.nAttackType = -1;
            m_pHero.nNext_AttackType = -1;
            m_pHero.nAniNo = nAct[2] + nAngleDir;
            FindPath_Reset();
        }
        else if (nAction == 16 || nAction == 17)
        {
            pAttackInfo.nAttackType = -1;
            m_pHero.nNext_AttackType = -1;
            m_pHero.nAniNo = nAct[3] + nAngleDir;
            FindPath_Reset();
        }
        else if (nAction == 4) // 공격
        {
            pAttackInfo.nSkillNo = -1;
            pAttackInfo.nSkillLevel = 0;

            // Animations come in blocks of four directions. The index is the action base plus the
            // direction plus four times the attack step; for example, a base of 40, direction 2
            // and step 1 give 46. From step 3 onward, Util.GetAttackAni maps the step first.
            if (pAttackInfo.nAttackType >= 3)
            {
                m_pHero.nAniNo = nAct[nAction] + nAngleDir + (Util.GetAttackAni(nClass, pAttackInfo.nAttackType) << 2);
            }
            else
            {
                m_pHero.nAniNo = nAct[nAction] + nAngleDir + (pAttackInfo.nAttackType << 2);
            }

            // Counts the damage frames of the chosen animation. The attack-frame handlers compare
            // their hit counter with this to find the last hit.
            m_pHero.nMaxAttack = Util.GetDamageCount(m_pHero.pSpr, m_pHero.nAniNo, pDamageFrameInfo);

            // Plays an attack voice only if Util.Rand(0, 99) is below 20. Game mode 5 uses sound 1
            // or 2, and game mode 4 stays silent.
            int nRand = Util.Rand(0, 99);
            if (nRand < 20) // 20% 확률로 효과음
            {
                if (cGameInfoManager.m_nGameMode == 5)
                {
                    nSoundNo = 1 + Util.Rand(0, 1);
                }
                else if (cGameInfoManager.m_nGameMode != 4)
                {
                    // Other modes pick sound 1 or 2 shifted by two for each group of three
                    // classes. For example, class 5 gives (4 / 3) << 1 = 2, so sound 3 or 4.
                    nSoundNo = 1 + Util.Rand(0, 1) + ((nClass - 1) / 3 << 1);
                }
            }
            FindPath_Reset();
        }
        else if (nAction == 5) // 스킬
        {
            CCasting pCasting = m_pHero.pFrameInfo.pCasting;
            int nMapInfo = DataUtil.GetInfo(8, 0, cMap.m_nCurMap, 2);
            m_pHero.nAniNo = nAct[nAction] + nAngleDir + (Util.GetSkillAni(nClass, pAttackInfo.nSkillNo) << 2);
            cMap.Set_MapDark(1);
            m_pHero.nMaxAttack = Util.GetDamageCount(m_pHero.pSpr, m_pHero.nAniNo, pDamageFrameInfo);
            // Cast time is reduced by a per-ten-thousand amount and never goes below 3. For
            // example, a base of 60 and a reduction of 2500 give 60 * 7500 / 10000 = 45; a
            // reduction of 10000 or more gives 3.
            int casting = DataUtil.GetInfo(12, 0, pAttackInfo.nSkillNo, 24);
            int nDecrease = cHeroAbilityManager.GetCastingIncrease(false);
            pCasting.nMaxCasting = Util.MAX(3, (casting * Util.MAX(0, 10000 - nDecrease) / 10000));
            pCasting.nCurCasting = 0;
            pCasting.nSkillCode = Util.GetCode(12, 0, pAttackInfo.nSkillNo);

            // Skill sounds are offset from skill numbers; for example, skill 11 plays sound 35.
            nSoundNo = 32 + pAttackInfo.nSkillNo - 8;
            FindPath_Reset();
        }
        else if (nAction == 7) // 대쉬
        {
            // The dash reuses the walking animation block nAct[1].
            m_pHero.nAniNo = nAct[1] + nAngleDir;

            // DashDelay_Proc subtracts 1 per frame and starts moving once this goes below 0.
            // Starting from 2, the first dash step happens on the third call.
            m_pHero.pDashInfo.nDashDelay = 2;
            // The dash data is set up from the point behind the hero, at the angle plus 180.
            Util.SetDashPos(m_pHero.pDashInfo, m_pHero.ptHero, (m_pHero.nAngle + 180) % 360);
            nSoundNo = 31;
            FindPath_Reset();
        }
        else if (nAction == 3) // 사망
        {
            m_pHero.nAniNo = nAct[nAction] + nAngleDir;
            nSoundNo = 92;

            // Entering death also kills the hero's summons.
            cCharSummon.Summon_Die(CAccountInfo.CurrentID);
            FindPath_Reset();
        }
        else
        {
            // Every other action, such as standing or walking, uses its own block plus the
            // direction.
            m_pHero.nAniNo = nAct[nAction] + nAngleDir;
        }

        if (nSoundNo != -1)
        {
            cSound.Sound_Play(nSoundNo, true);
        }
    }

    public void Hero_SetPos(int nPosX, int nPosY)
    {
        m_pHero.ptHero.x = nPosX;
        m_pHero.ptHero.y = nPosY;
    }

    public void Hero_SetBeforePos()
    {
        // Saves the current position and angle so they can be restored later.
        Util.SetPoint(m_pHero.ptBefore, m_pHero.ptHero);
        m_pHero.nBeforeAngle = m_pHero.nAngle;
    }

    public void Hero_SetBeforePos(int nPosX, int nPosY, int nAngle)
    {
        m_pHero.ptBefore.x = nPosX;
        m_pHero.ptBefore.y = nPosY;
        m_pHero.nBeforeAngle = nAngle;
    }

    public void RevivalTown()
    {
        // If the save town is already loaded, the hero revives in place at the default spawn
        // point. Otherwise, a map move to the save town is requested instead.
        if (pSlotInfo.nSaveTown == cMap.m_nCurMap)
        {
            Hero_Revive(100, 300, false);
        }
        else
        {
            MapMoveManager.Instance.SetMapMove(pSlotInfo.nSaveTown);
        }

        // Recomputes derived stats after either kind of revival.
        cHeroAbilityManager.SetHeroInfoValue();
    }

    public void RevivalSeed()
    {
        // Revives where the hero fell, with the seed extras from Hero_Revive.
        Hero_Revive(m_pHero.ptHero.x, m_pHero.ptHero.y, true);

        cHeroAbilityManager.SetHeroInfoValue();
    }

    public int Hero_LevelUp(int nType)
    {
        // Raises the level by exactly one and grants 3 stat points per level.
        int nLevel = pSlotInfo.prLevel.GetValue() + 1;
        pSlotInfo.prLevel.SetValue(nLevel);

        InvestStatManager.Instance.GiveStatPoint(3);
        cHeroAbilityManager.SetHeroInfoValue();

        cSkillManager.SetSkill_Learn();

        cLoadEffect.Set_LoadEffect(0);

        // Type 2 also resets current experience to 0; other types leave it as it is.
        if (nType == 2)
        {
            pSlotInfo.prCurExp.SetValue(0);
        }

        GameEventManager.Instance.CheckEventLevel();
        Singleton<MissionManager>.Instance.ApplyMission(23, nLevel);
        cQuestManager.QuestRefresh();

        CQuestInfo pMainQuestInfo = cQuestManager.m_pCurMainQuest;
        // If column 0 of the current main quest's data equals the new level, the main quest is
        // checked for completion against the current map's code.
        int nCondition = DataUtil.GetInfo(pMainQuestInfo.nCode, 0);
        if (nCondition == nLevel)
        {
            cQuestManager.Quest_CompleteCheck(Util.GetCode(8, 0, pSlotInfo.nCurMap));
        }

        Singleton<AndroidHelper>.Instance.SendAnalytics(4, nLevel, string.Empty);

        // Returns the new level.
        return nLevel;
    }

    // 일단 이동시 처리
    public int Get_HeroMove_Speed()
    {
        int[] nSkillCodes;
        int nSpeed = 8;
        int nSpeedIncrease = cHeroAbilityManager.GetSpeedIncrease();
        CWeaponBuffInfo pWeaponDeBuff = m_pHero.pWeaponDeBuff[1];

        // Returns up to five skill numbers whose buff type is 4, ended by a negative entry.
        nSkillCodes = cSkillManager.GetBuffType_SkillNo(4);
        // Weapon-debuff slot 1 subtracts its nValue from the per-thousand speed bonus while it
        // lasts.
        if (pWeaponDeBuff.nRemainTime > 0) nSpeedIncrease -= pWeaponDeBuff.nValue;

        for (int i = 0; i < 5; i++)
        {
            if (nSkillCodes[i] < 0) break;
            CBuffInfo pSkillDeBuff = m_pHero.pSkillDeBuff[nSkillCodes[i]];
            if (pSkillDeBuff.nRemainTime <= 0) continue;
            // Each active debuff among those skills subtracts column 15 of its skill data.
            int nAbility = DataUtil.GetInfo(12, 0, nSkillCodes[i], 15);
            nSpeedIncrease -= nAbility;
        }
        // Base speed 8 scaled per thousand, with integer division. For example, a bonus of 250
        // gives 8 + 2000 / 1000 = 10, and -130 gives 8 + (-1040 / 1000) = 7.
        return nSpeed + nSpeed * nSpeedIncrease / 1000;
    }

    public bool Hero_MoveValue(int nAngle, int nMoveSpeed, int nMoveType)
    {
        // A speed of 0 moves nothing and reports failure.
        if (nMoveSpeed == 0) return false;

        // The cosine is negated, the same way every other direction-to-offset conversion in this
        // class does it.
        double dSin = Util.Get_MathSin(nAngle);
        double dCos = -Util.Get_MathCos(nAngle);
        int nTotalMove = Util.ABS(nMoveSpeed);
        // Splits the move into 16-pixel steps plus a remainder; for example, 40 becomes two steps
        // of 16 and a last step of 8.
        int nMoveCount = nTotalMove / 16;
        int nLastMove = nTotalMove - (nMoveCount * 16);
        int nMoveX, nMoveY;

        for (int i = 0; i < nMoveCount; i++)
        {
            nMoveX = Util.ROUND_OFF(dSin * 16);
            nMoveY = Util.ROUND_OFF(dCos * 16);
            ptChar.x = m_pHero.ptHero.x + nMoveX;
            ptChar.y = m_pHero.ptHero.y + nMoveY;
            // Each step starts from the current position, which Hero_Moveable_Check updates only
            // when the step is allowed. The first blocked full step stops the move and returns
            // false.
            if (Hero_Moveable_Check(ptChar, nMoveType) == false)
            {
                return false;
            }
        }

        if (nLastMove != 0)
        {
            nMoveX = Util.ROUND_OFF(dSin * nLastMove);
            nMoveY = Util.ROUND_OFF(dCos * nLastMove);
            ptChar.x = m_pHero.ptHero.x + nMoveX;
            ptChar.y = m_pHero.ptHero.y + nMoveY;
            // The remainder step is tried, but its result does not affect the return value.
            Hero_Moveable_Check(ptChar, nMoveType);
        }

        return true;
    }

    public void Hero_KeyMoveValue(int nAngle, int nMoveSpeed)
    {
        if (nMoveSpeed == 0) return;

        double dSin = Util.Get_MathSin(nAngle);
        double dCos = -Util.Get_MathCos(nAngle);
        int nTotalMove = Util.ABS(nMoveSpeed);
        int nMoveX = Util.ROUND_OFF(dSin * nTotalMove);
        int nMoveY = Util.ROUND_OFF(dCos * nTotalMove);

        // Key movement tests x and y separately, so the hero can slide along a wall that blocks
        // only one axis.
        Util.SetPoint(ptChar, m_pHero.ptHero);

        ptChar.x = m_pHero.ptHero.x + nMoveX;
        if (Hero_Moveable_Check(ptChar, 0) == false)
        {
            // If the x step is blocked, the y test starts again from the unchanged position.
            Util.SetPoint(ptChar, m_pHero.ptHero);
        }

        ptChar.y = m_pHero.ptHero.y + nMoveY;
        // The y step's result is ignored.
        Hero_Moveable_Check(ptChar, 0);
    }

    public bool Hero_Moveable_Check(CPoint pt, int nMoveType)
    {
        CPoint ptHero = m_pHero.ptHero;
        // Tiles are 32 pixels wide and high, so pixel 100 lies in tile 3.
        int nPosX = ptHero.x / 32;
        int nPosY = ptHero.y / 32;

        // Attribute of the destination tile, while nCurAtt is the tile the hero stands on now.
        // Both are read before any position change.
        int nTileAtt = cMap.GetTileAtt(pt, ptHero, -1);
        int nCurAtt = cMap.GetTileAtt(nPosX, nPosY);

        // An attribute of -1 lets the hero move with no further checks.
        if (nTileAtt == -1)
        {
            Hero_SetPos(pt.x, pt.y);
            return true;
        }

        // Leaving portal attributes 10 to 13 clears the memory of the last portal, so the same
        // portal can fire again on the next entry.
        if (nCurAtt < 10 || nCurAtt > 13)
        {
            nMovePortalAtt = 0; // 포탈 이동 연속 탈 수 있도록
        }

        if (nTileAtt >= 10 && nTileAtt <= 13)
        {
            Hero_SetPos(pt.x, pt.y);
            // Portals always let the hero in. A map change is requested only for a new portal
            // attribute and only for move types 0 and 1, so knockback (type 4) and sprite movement
            // (type 2) can cross a portal without changing maps.
            if (nMovePortalAtt != nTileAtt && nMoveType <= 1)
            {
                nMovePortalAtt = nTileAtt;
                cMap.Map_ChangeReady(nTileAtt);
            }
            return true;
        }
        else if (nTileAtt != 1)
        {
            // Attribute 1 falls through to failure. For other tiles, the current animation frame's
            // pass flag decides whether sprite movement can go through occupied spots.
            int nPass = m_pHero.pSpr.pSprAni[m_pHero.nAniNo].pStateInfo[m_pHero.pFrameInfo.nAniFrame].nPass;
            int nMapInfo = DataUtil.GetInfo(8, 0, cMap.m_nCurMap, 2);

            // Dashes (type 1), knockback (type 4) and sprite movement on passable frames skip the
            // occupancy check. Attribute 7 calls Monster_Response and attribute 6 calls
            // Map.TileAttChange.
            if ((nMoveType == 2 && nPass == 1) || (nMoveType == 1 || nMoveType == 4))
            {
                if (nTileAtt == 7)
                {
                    cMonster.Monster_Response();
                }
                else if (nTileAtt == 6)
                {
                    cMap.TileAttChange();
                }
                Hero_SetPos(pt.x, pt.y);
                return true;
            }

            // On map type 7, only battle characters can block, and the tile triggers for 6 and 7
            // are not run.
            if (nMapInfo == 7)
            {
                if (cBattleChar.Battle_ExistCheck(pt) == false)
                {
                    Hero_SetPos(pt.x, pt.y);
                    return true;
                }
            }
            else if (cMonster.Monster_ExistCheck(pt) == false)
            {
                // On other maps, a free spot runs the same tile triggers as the forced-move case.
                if (nTileAtt == 7)
                {
                    cMonster.Monster_Response();
                }
                else if (nTileAtt == 6)
                {
                    cMap.TileAttChange();
                }
                Hero_SetPos(pt.x, pt.y);
                return true;
            }
        }

        // Reached for attribute 1, or when another object occupies the spot.
        return false;
    }

    public void ScriptHero_Move(int nSpeed, int nMoveDir)
    {
        CFindPath pFindPath = m_pHero.pFindPath;
        // Frames per path segment; for example, a speed of 8 gives 4. The path is walked from the
        // highest index down to 0.
        int nCntFrame = 32 / nSpeed;

        // Within a segment, the hero is interpolated from ptPos[nIndex] toward ptPos[nIndex - 1].
        if (++pFindPath.nFrame < nCntFrame)
        {
            CPoint ptTarget, ptPos;
            // Fewer than two points are left, so the script move ends standing with the path
            // cleared.
            if (pFindPath.nIndex < 1)
            {
                if (m_pHero.nAction != 0) Hero_SetState(0, m_pHero.nAngle);
                Util.FindPath_Init(pFindPath);
                return;
            }

            ptTarget = pFindPath.ptPos[pFindPath.nIndex];
            ptPos = pFindPath.ptPos[pFindPath.nIndex - 1];

            // Entries with any negative coordinate are skipped by moving down the path. If that
            // runs out of points, the move ends.
            for (; ; )
            {
                if (ptTarget.x < 0 || ptTarget.y < 0 || ptPos.x < 0 || ptPos.y < 0)
                {
                    if (--pFindPath.nIndex < 1)
                    {
                        if (m_pHero.nAction != 0) Hero_SetState(0, m_pHero.nAngle);
                        Util.FindPath_Init(pFindPath);
                        return;
                    }
                    ptTarget = pFindPath.ptPos[pFindPath.nIndex];
                    ptPos = pFindPath.ptPos[pFindPath.nIndex - 1];
                }
                else break;
            }

            m_pHero.nAngle = Util.Get_CalcuAngle(m_pHero.ptHero, ptPos, m_pHero.nAngle);
            // Keeps the animation block and replaces only its direction part, which is the index
            // modulo 4.
            m_pHero.nAniNo = m_pHero.nAniNo - m_pHero.nAniNo % 4 + Util.Get_AngleToDir(m_pHero.nAngle);
            // Position at frame f is start + f * (end - start) / frames. For example, from x 64 to
            // 96 over 4 frames, frame 1 gives 72.
            Util.SetPoint(m_pHero.ptHero, ptTarget.x + (pFindPath.nFrame * (ptPos.x - ptTarget.x) / nCntFrame),
                          ptTarget.y + (pFindPath.nFrame * (ptPos.y - ptTarget.y) / nCntFrame));
            // With only two frames per segment, nRepeatCount is set to the animation's repeat
            // count for this frame minus 1.
            if (nCntFrame == 2) m_pHero.pFrameInfo.nRepeatCount = m_pHero.pSpr.pSprAni[m_pHero.nAniNo].nRepeatFrame[m_pHero.pFrameInfo.nAniFrame] - 1;
        }
        else if (--pFindPath.nIndex < 0)
        {
            // Stepping below index 0 ends the move standing, with the path cleared.
            if (m_pHero.nAction != 0) Hero_SetState(0, m_pHero.nAngle);
            Util.FindPath_Init(pFindPath);
            return;
        }
        else
        {
            // At a segment end, the hero snaps to the next point and the frame counter restarts.
            CPoint ptPos = pFindPath.ptPos[pFindPath.nIndex];
            pFindPath.nFrame = 0;
            // On the final point, the hero faces the script's requested direction and is put back
            // to standing. bMove is cleared so the script can continue.
            if (pFindPath.nIndex <= 0)
            {
                m_pHero.nAngle = Util.Get_DirToAngle(nMoveDir);
                if (m_pHero.nAction != 0) Hero_SetState(0, m_pHero.nAngle);
                Util.SetPoint(m_pHero.ptHero, ptPos);
                m_pHero.pScpObj.bMove = false;
            }
            else
            {
                m_pHero.nAngle = Util.Get_CalcuAngle(m_pHero.ptHero, ptPos, m_pHero.nAngle);
                m_pHero.nAniNo = m_pHero.nAniNo - m_pHero.nAniNo % 4 + Util.Get_AngleToDir(m_pHero.nAngle);
                Util.SetPoint(m_pHero.ptHero, ptPos);
            }
        }
    }

    public void Recovery_Proc()
    {
        // Dead or dying heroes do not regenerate.
        if (m_pHero.bLive == false || m_pHero.nAction == 3) return;

        int nMapType = DataUtil.GetInfo(8, 0, cMap.m_nCurMap, 2);
        // Only map types 1, 2, 11 and 12 advance the counter. On other maps this method never
        // heals.
        if (nMapType == 1 || nMapType == 2 || nMapType == 12 || nMapType == 11)
        {
            nRecoveryFrame += 5;
        }

        // After 60 qualifying calls (60 * 5 = 300), HP and MP each regain one fiftieth of their
        // total; for example, 1000 total HP regains 20.
        if (nRecoveryFrame < 300) return;

        nRecoveryFrame = 0;
        cHeroAbilityManager.HeroHPChange(m_pHero.pAbility.TotalHP / 50);
        cHeroAbilityManager.HeroMPChange(m_pHero.pAbility.TotalMP / 50);
    }

    public void DashDelay_Proc()
    {
        CDashInfo pDashInfo = m_pHero.pDashInfo;

        // nDashDelay keeps going more negative after the delay, so every later call runs one dash
        // step.
        if (--pDashInfo.nDashDelay < 0)
        {
            // Speed falls by 4 per step: 40, 36, 32 and so on down to 16 on step 6.
            int nDashSpeed = 40 - (pDashInfo.nDashCount << 2);

            // A blocked step draws no afterimage but still advances the count, so the dash still
            // ends after seven steps.
            if (pDashInfo.nDashCount < 7 && Hero_MoveValue(m_pHero.nAngle, nDashSpeed, 1) == true)
            {
                Set_DashEffect(nDashSpeed);
            }
            else if (pDashInfo.nDashCount >= 7)
            {
                Hero_SetState(0, m_pHero.nAngle); // 다시 돌아가기
            }

            // Also indexes pDashEffect in Set_DashEffect, which has seven slots for steps 0 to 6.
            pDashInfo.nDashCount++;
        }
    }

    public void ScriptDashDelay_Proc()
    {
        CDashInfo pDashInfo = m_pHero.pDashInfo;

        // The delay is decremented twice per call, so the first script dash step comes on the
        // third call, and every call after that runs a step.
        if (--pDashInfo.nDashDelay < 0)
        {
            if (--pDashInfo.nDashDelay < 0)
            {
                int nDashSpeed = 40 - (pDashInfo.nDashCount << 2);

                if (pDashInfo.nDashCount < 7 && Hero_MoveValue(m_pHero.nAngle, nDashSpeed, 1) == true)
                {
                    Set_DashEffect(nDashSpeed);
                }
                else if (pDashInfo.nDashCount >= 7)
                {
                    // Ends the dash by returning to the script's stand animation directly, without
                    // Hero_SetState, so the script fields are restored as in Object_Draw.
                    m_pHero.nAniNo = m_pHero.pScpObj.nStandAniNo;
                    Util.SetFrameInfo(m_pHero.pFrameInfo, 0);
                    m_pHero.pScpObj.nRepeat = 1;
                    m_pHero.pScpObj.nStopFrame = -1;
                    m_pHero.nAction = 0;
                }

                pDashInfo.nDashCount++;
            }
        }
    }

    public int GetAttackType()
    {
        // Picks how basic attacks hit. 1 checks targets in the weapon's range this frame, and 2
        // fires a projectile through Set_Distance.
        int nClass = pSlotInfo.nClass;
        CAttackInfo pAttackInfo = m_pHero.pAttackInfo;
        int nAttackType;

        // 공격 직업군 체크
        if (nClass <= 3) // 전사
        {
            nAttackType = 1;
        }
        else if (nClass == 4) // 도적
        {
            nAttackType = 2;
        }
        else if (nClass == 5 || nClass == 6) // 궁수
        {
            // Classes 5 and 6 shoot for attack steps up to 2 and hit directly from step 3 on.
            if (pAttackInfo.nAttackType <= 2)
            {
                nAttackType = 2;
            }
            else
            {
                nAttackType = 1;
            }
        }
        else if (nClass <= 9) // 법사
        {
            nAttackType = 1;
        }
        else if (nClass == 10 || nClass == 12) // 거너
        {
            nAttackType = 2;
        }
        else // 격투가
        {
            nAttackType = 1;
        }

        return nAttackType;
    }
    public void Hero_Attack_Proc()
    {
        // 직업별로 공격 체크 방식이 다름.
        int nAttackType = GetAttackType();

        // Dispatches on the result of GetAttackType. The branch for 3 uses Set_Appoint.
        if (nAttackType == 1)
        {
            Hero_Target_Proc();
        }
        else if (nAttackType == 2)
        {
            Set_Distance();
        }
        else if (nAttackType == 3)
        {
            Set_Appoint();
        }
    }

    public void Hero_Target_Proc()
    {
        int nMapInfo = DataUtil.GetInfo(8, 0, cMap.m_nCurMap, 2);
        // nAtkFrame comes from the action values of the current animation frame. Only frames with
        // a positive value deal damage.
        int nAtkFrame = m_pHero.pSpr.pSprAni[m_pHero.nAniNo].pActionValue[m_pHero.pFrameInfo.nAniFrame].nAtkFrame;
        CAttackInfo pAttackInfo = m_pHero.pAttackInfo;

        // Hit data is cleared every frame, so a blow flag lasts only for the frame that sets it.
        Util.ActionValue_Init(pActionValue);

        // Damage is applied once per frame, on the first pass of a repeated frame only.
        if (nAtkFrame <= 0 || m_pHero.pFrameInfo.nRepeatCount != 0)
        {
            return;
        }

        // Counts hits within the current attack. The targeting range is chosen per hit from this
        // counter.
        pAttackInfo.nCurAttack++;

        // The last hit of the final combo step becomes a blow.
        if (pAttackInfo.nAttackType == m_pHero.nFinalAttack && pAttackInfo.nCurAttack == m_pHero.nMaxAttack)
        {
            pActionValue.nBlow = 1;
        }

        // Map type 7 hits battle characters and summons instead of monsters. Nothing is hit while
        // PvpState.State is 2.
        if (nMapInfo == 7)
        {
            if (PvpState.State == 2) return;

            Range_Battle_Check(pActionValue);
            Range_Summon_Check(pActionValue);
        }
        else
        {
            Range_Mon_Check(pActionValue);
        }
    }

    public void Hero_SkillTarget_Proc()
    {
        int nMapInfo = DataUtil.GetInfo(8, 0, cMap.m_nCurMap, 2);
        // Uses the same damage-frame gate as Hero_Target_Proc.
        int nAtkFrame = m_pHero.pSpr.pSprAni[m_pHero.nAniNo].pActionValue[m_pHero.pFrameInfo.nAniFrame].nAtkFrame;
        CAttackInfo pAttackInfo = m_pHero.pAttackInfo;

        Util.ActionValue_Init(pActionValue);

        if (nAtkFrame <= 0 || m_pHero.pFrameInfo.nRepeatCount != 0)
        {
            return;
        }

        if (++pAttackInfo.nCurAttack == 1) // 스킬 사용 성공 시 그 때 MP차감 및 핫키 쿨타임 설정해준다.
        {
            // Spending MP and starting the cooldown on the first hit means a skill cancelled
            // before it lands costs nothing. Skill number 0 is charged earlier, in
            // Hero_SetSkillCheck.
            int nCode = Util.GetCode(12, 0, pAttackInfo.nSkillNo);
            int nUseMP = cSkillManager.Get_SkillUseMP(nCode);

            if (cGameInfoManager.m_nGameMode == 0)
            {
                cHeroAbilityManager.HeroMPChange(-nUseMP);
            }

            cHotkeyManager.SetMaxCoolTime(nCode);
        }

        // -1 means the skill handled itself, 0 means hit what is in range, and 3 means summon. Any
        // other value sends the attack to Set_TargetList with target type 1.
        int _IsTarget = Hero_SetSkillTarget();

        // Self-handled skills stop here, so no extra range hit is applied.
        if (_IsTarget == -1) return;
        else if (_IsTarget == 0)
        {
            if (nMapInfo == 7)
            {
                if (PvpState.State == 2) return;

                Range_Battle_Check(pActionValue);
                Range_Summon_Check(pActionValue);
            }
            else
            {
                Range_Mon_Check(pActionValue);
            }
        }
        else if (_IsTarget == 3) // 소환
        {
            // Skill 28 loads two summons at once, ids 1 and 2.
            if (pAttackInfo.nSkillNo == 28)
            {
                cCharSummon.Summon_Load(pAttackInfo, CAccountInfo.CurrentID, 1);
                cCharSummon.Summon_Load(pAttackInfo, CAccountInfo.CurrentID, 2);
            }
            else if (pAttackInfo.nSkillNo == 31)
            {
                // Skills 31 and 43 also hit on every damage frame, but load their summon (id 3 or
                // 4) only on the last one.
                int nMaxDmg = Util.GetDamageCount(m_pHero.pSpr, m_pHero.nAniNo, pDamageFrameInfo);
                if (pAttackInfo.nCurAttack == nMaxDmg)
                {
                    cCharSummon.Summon_Load(pAttackInfo, CAccountInfo.CurrentID, 3);
                }

                if (nMapInfo == 7)
                {
                    if (PvpState.State == 2) return;

                    Range_Battle_Check(pActionValue);
                    Range_Summon_Check(pActionValue);
                }
                else
                {
                    Range_Mon_Check(pActionValue);
                }
            }
            else if (pAttackInfo.nSkillNo == 43)
            {
                int nMaxDmg = Util.GetDamageCount(m_pHero.pSpr, m_pHero.nAniNo, pDamageFrameInfo);
                if (pAttackInfo.nCurAttack == nMaxDmg)
                {
                    cCharSummon.Summon_Load(pAttackInfo, CAccountInfo.CurrentID, 4);
                }

                if (nMapInfo == 7)
                {
                    if (PvpState.State == 2) return;

                    Range_Battle_Check(pActionValue);
                    Range_Summon_Check(pActionValue);
                }
                else
                {
                    Range_Mon_Check(pActionValue);
                }
            }
        }
        else
        {
            // This path calls Set_TargetList with target type 1 and index 0, the same pair
            // Hero_Buff_Proc passes for the slow heal.
            cMap.Set_TargetList(1, 0, pAttackInfo, 1, 0, m_pHero.nAngle, pActionValue);
        }
    }

    public int Hero_SetSkillTarget()
    {
        int _IsTarget;
        CAttackInfo pAttackInfo = m_pHero.pAttackInfo;
        // The target mode is column 4 of the skill's data. Only mode 0 is refined below.
        _IsTarget = DataUtil.GetInfo(12, 0, pAttackInfo.nSkillNo, 4);
        if (_IsTarget == 0)
        {
            // Skill 16 registers a skill target and keeps mode 0, so the normal range hit also
            // runs.
            if (pAttackInfo.nSkillNo == 16)
            {
                cMap.Set_SkillTarget(1, 0, pAttackInfo, m_pHero.pEffectSpr, m_pHero.ptHero);
            }
            else if (pAttackInfo.nSkillNo == 23 || pAttackInfo.nSkillNo == 26 || pAttackInfo.nSkillNo == 27)
            {
                // Skills 23, 26 and 27 register a skill target and report -1, so no range hit is
                // applied this frame.
                _IsTarget = -1;
                cMap.Set_SkillTarget(1, 0, pAttackInfo, m_pHero.pEffectSpr, m_pHero.ptHero);
            }
            else if (pAttackInfo.nSkillNo == 11) // 바람가르기
            {
                // Skill 11 enables steering on its first hit, turns it off one hit before the end,
                // and makes the last hit a blow. Hero_MoveCheck and Object_Proc use bSkillMove.
                if (pAttackInfo.nCurAttack == 1)
                {
                    m_pHero.bSkillMove = true;
                }
                else if (pAttackInfo.nCurAttack == (m_pHero.nMaxAttack - 1))
                {
                    m_pHero.bSkillMove = false;
                }
                else if (pAttackInfo.nCurAttack == m_pHero.nMaxAttack)
                {
                    pActionValue.nBlow = 1;
                }
            }
            else if (pAttackInfo.nSkillNo == 32) // 흰색마법패킷
            {
                // Skills 32, 38 and 25 create their own skill objects and return -1. Skill 20
                // creates one but keeps mode 0 to hit in range too.
                _IsTarget = -1;
                cSkill.SetSkill_HolyBolt(1, 0, pAttackInfo, m_pHero.nAngle, m_pHero.ptHero);
            }
            else if (pAttackInfo.nSkillNo == 38) // 천사의 축복
            {
                _IsTarget = -1;
                cSkill.SetSkill_Heavens(1, 0, pAttackInfo, m_pHero.nAngle, m_pHero.ptHero);
            }
            else if (pAttackInfo.nSkillNo == 20) // 마나킥
            {
                cSkill.SetSkill_MagicKick(1, 0, pAttackInfo, m_pHero.nAngle, m_pHero.ptHero);
            }
            else if (pAttackInfo.nSkillNo == 25) // 만유인력
            {
                _IsTarget = -1;
                cSkill.SetSkill_Gravity(1, 0, pAttackInfo, m_pHero.nAngle, m_pHero.ptHero);
            }
        }

        return _IsTarget;
    }

    // 일단 전사 기본 공격의 몬스터 타겟팅 방식으로 작동
    public void SearchTarget(CAutoAttack pAutoAttack)
    {
        // Without a valid auto target, this falls back to the general search.
        if (pAutoAttack.nTargetType == 0 || pAutoAttack.nTargetIndex < 0)
        {
            SearchTarget();
            return;
        }

        int nAct = m_pHero.pSpr.nAct[4]; // 공격시
        // Range is taken from the first hit of the attack animation, not from the current frame.
        CTargetRange pTargetRange = Util.SetTargetRange(m_pHero.pSpr, nAct, 1);
        // Turns only if that one target is alive and in front range.
        int nFindAngle = Range_Mon_Check(pTargetRange.nFront, pAutoAttack.nTargetIndex);

        if (nFindAngle >= 0) Hero_SetAngle(nFindAngle);
    }

    // 사거리 안의 첫 대상 방향으로 회전
    public void SearchTarget()
    {
        int nMapInfo = DataUtil.GetInfo(8, 0, cMap.m_nCurMap, 2);
        int nAct = m_pHero.pSpr.nAct[4]; // 공격시
        // Uses the front range of the attack animation's first hit.
        CTargetRange pTargetRange = Util.SetTargetRange(m_pHero.pSpr, nAct, 1);
        int nMonCount = cMonster.m_nMonCount;

        if (nMapInfo == 7)
        {
            // Checks three battle characters and then twelve summons. The first one in range wins,
            // and the hero turns toward it.
            for (int i = 0; i < 3; i++)
            {
                int nFind = Range_Battle_Check(pTargetRange.nFront, i);
                if (nFind >= 0)
                {
                    Hero_SetAngle(nFind);
                    return;
                }
            }

            for (int i = 0; i < 12; i++)
            {
                int nFind = Range_Summon_Check(pTargetRange.nFront, i);
                if (nFind >= 0)
                {
                    Hero_SetAngle(nFind);
                    return;
                }
            }
        }
        else
        {
            // Outside map type 7, the first monster in range wins.
            for (int i = 0; i < nMonCount; i++)
            {
                int nFind = Range_Mon_Check(pTargetRange.nFront, i);
                if (nFind >= 0)
                {
                    Hero_SetAngle(nFind);
                    return;
                }
            }
        }
    }

    public int Range_Mon_Check(int nRange, int nMonIndex)
    {
        CMonObj pMon = cMonster.m_pMon[nMonIndex];

        // Targets that MonTargetCheck rejects for the hero's team count as not found.
        if (cMonster.MonTargetCheck(pMon, m_pHero.nTeamKind) == false)
        {
            return -1;
        }

        // Returns the angle to the target, or -1 if it is out of range.
        return Util.Check_Range(nRange, m_pHero.ptHero, pMon.ptMon, m_pHero.nAngle);
    }

    public void Range_Mon_Check(CActionValue pActionValue)
    {
        int nMonCount = cMonster.m_nMonCount;
        CAttackInfo pAttackInfo = m_pHero.pAttackInfo;
        // The range shape comes from the current animation and hit number, so later hits of one
        // attack can reach differently.
        CTargetRange pTargetRange = Util.SetTargetRange(m_pHero.pSpr, m_pHero.nAniNo, pAttackInfo.nCurAttack);

        for (int i = 0; i < nMonCount; i++)
        {
            // Every valid monster inside the shape is added to the target list, so one hit can
            // strike several monsters.
            Range_Mon_Check(pTargetRange, i, pActionValue);
        }
    }

    public void Range_Mon_Check(CTargetRange pTargetRange, int nMonIndex, CActionValue pActionValue)
    {
        CMonObj pMon = cMonster.m_pMon[nMonIndex];
        CAttackInfo pAttackInfo = m_pHero.pAttackInfo;

        if (cMonster.MonTargetCheck(pMon, m_pHero.nTeamKind) == false)
        {
            return;
        }

        // Kind 1 uses an angle-and-radius test, and any other kind uses a rectangle in front of
        // the hero. Both register type 5 with the monster's index.
        if (pTargetRange.nKind == 1) // 원형 타입
        {
            if (Util.Check_AttackRange(pTargetRange.nSide, pTargetRange.nAngle,
                                       m_pHero.nAngle, m_pHero.ptHero, pMon.ptMon) == true)
            {
                cMap.Set_TargetList(1, 0, pAttackInfo, 5, nMonIndex, m_pHero.nAngle, pActionValue);
            }
        }
        else
        {
            if (Util.Get_CalcuCollision(m_pHero.ptHero, pTargetRange.nAngle, pTargetRange.nFront,
                                        pTargetRange.nSide, m_pHero.nAngle, pMon.ptMon) == true)
            {
                cMap.Set_TargetList(1, 0, pAttackInfo, 5, nMonIndex, m_pHero.nAngle, pActionValue);
            }
        }
    }

    public int Range_Battle_Check(int nRange, int battleIndex)
    {
        CBattleObj pBattle = cBattleChar.m_pBattle[battleIndex];
        int nIndex = -1;

        if (pBattle.bLive == false || pBattle.nAction == 3) // 생존여부와 죽어가는 중 체크
        {
            return nIndex;
        }

        // Returns the angle to that battle character, or -1 if it is out of range.
        return Util.Check_Range(nRange, m_pHero.ptHero, pBattle.ptBattle, m_pHero.nAngle);
    }

    public void Range_Battle_Check(CActionValue pActionValue)
    {
        CAttackInfo pAttackInfo = m_pHero.pAttackInfo;
        CTargetRange pTargetRange = Util.SetTargetRange(m_pHero.pSpr, m_pHero.nAniNo, pAttackInfo.nCurAttack);

        // Exactly three battle characters are checked.
        for (int i = 0; i < 3; i++)
        {
            Range_Battle_Check(pTargetRange, i, pActionValue);
        }
    }

    public void Range_Battle_Check(CTargetRange pTargetRange, int battleIndex, CActionValue pActionValue)
    {
        CBattleObj pBattle = cBattleChar.m_pBattle[battleIndex];
        CAttackInfo pAttackInfo = m_pHero.pAttackInfo;

        if (pBattle.bLive == false || pBattle.nAction == 3) // 생존여부와 죽어가는 중 체크
        {
            return;
        }

        // Hits register with type 6 and the battle index.
        if (pTargetRange.nKind == 1) // 원형 타입
        {
            if (Util.Check_AttackRange(pTargetRange.nSide, pTargetRange.nAngle,
                                       m_pHero.nAngle, m_pHero.ptHero, pBattle.ptBattle) == true)
            {
                cMap.Set_TargetList(1, 0, pAttackInfo, 6, battleIndex, m_pHero.nAngle, pActionValue);
            }
        }
        else
        {
            if (Util.Get_CalcuCollision(m_pHero.ptHero, pTargetRange.nAngle, pTargetRange.nFront,
                                        pTargetRange.nSide, m_pHero.nAngle, pBattle.ptBattle) == true)
            {
                cMap.Set_TargetList(1, 0, pAttackInfo, 6, battleIndex, m_pHero.nAngle, pActionValue);
            }
        }
    }

    public int Range_Summon_Check(int nRange, int nSummonIndex)
    {
        CSummonObj pSummon = cCharSummon.m_pSummon[nSummonIndex];
        COwnerInfo pOwnerInfo = cCharSummon.GetOwnerInfo(pSummon);
        int nIndex = -1;

        // Also skips summons whose owner type is 1.
        if (pOwnerInfo.nOwnerType == 1 || pSummon.bLive == false || pSummon.nAction == 3) // 생존여부와 죽어가는 중 체크
        {
            return nIndex;
        }

        return Util.Check_Range(nRange, m_pHero.ptHero, pSummon.ptSummon, m_pHero.nAngle);
    }

    public void Range_Summon_Check(CActionValue pActionValue)
    {
        CAttackInfo pAttackInfo = m_pHero.pAttackInfo;
        CTargetRange pTargetRange = Util.SetTargetRange(m_pHero.pSpr, m_pHero.nAniNo, pAttackInfo.nCurAttack);

        // Exactly twelve summon slots are checked. Hits register as type 4.
        for (int i = 0; i < 12; i++)
        {
            Range_Summon_Check(pTargetRange, i, pActionValue);
        }
    }

    public void Range_Summon_Check(CTargetRange pTargetRange, int nSummonIndex, CActionValue pActionValue)
    {
        CSummonObj pSummon = cCharSummon.m_pSummon[nSummonIndex];
        CAttackInfo pAttackInfo = m_pHero.pAttackInfo;
        COwnerInfo pOwnerInfo = cCharSummon.GetOwnerInfo(pSummon);

        if (pOwnerInfo.nOwnerType == 1 || pSummon.bLive == false || pSummon.nAction == 3) // 생존여부와 죽어가는 중 체크
        {
            return;
        }

        if (pTargetRange.nKind == 1) // 원형 타입
        {
            if (Util.Check_AttackRange(pTargetRange.nSide, pTargetRange.nAngle,
                                       m_pHero.nAngle, m_pHero.ptHero, pSummon.ptSummon) == true)
            {
                cMap.Set_TargetList(1, 0, pAttackInfo, 4, nSummonIndex, m_pHero.nAngle, pActionValue);
            }
        }
        else
        {
            if (Util.Get_CalcuCollision(m_pHero.ptHero, pTargetRange.nAngle, pTargetRange.nFront,
                                        pTargetRange.nSide, m_pHero.nAngle, pSummon.ptSummon) == true)
            {
                cMap.Set_TargetList(1, 0, pAttackInfo, 4, nSummonIndex, m_pHero.nAngle, pActionValue);
            }
        }
    }

    public void Hero_Frame_Proc()
    {
        // Frame 지속 시간 처리
        m_pHero.nSpeedFrame--;
        m_pHero.nAllImmuneFrame--;

        // These counters are decremented every frame with no lower limit, so they go negative.
        // Every check compares them with > 0, so a negative value means inactive.
        m_pHero.nStunFrame--;
        m_pHero.nHoldFrame--;
        m_pHero.nFreezeFrame--;
        m_pHero.nPocketFrame--;
        m_pHero.nReverseFrame--;

        // A timer of -1 is idle. Once the shot reaction reaches its action-list length, the hero
        // stands again, but only if still in action 2.
        if (m_pHero.nShotFrame >= 0)
        {
            if (++m_pHero.nShotFrame >= Util.GetActionList_MaxFrame(1))
            {
                m_pHero.nShotFrame = -1;
                if (m_pHero.nAction == 2)
                {
                    Hero_SetState(0, m_pHero.nAngle);
                }
            }
        }

        // Knock reactions end the same way for actions 13 and 15.
        if (m_pHero.nKnockFrame >= 0)
        {
            if (++m_pHero.nKnockFrame >= Util.GetActionList_MaxFrame(2))
            {
                m_pHero.nKnockFrame = -1;
                if (m_pHero.nAction == 13 || m_pHero.nAction == 15)
                {
                    Hero_SetState(0, m_pHero.nAngle);
                }
            }
        }

        // The blow timer ends action 16 and action 17. SetHeroHPInfo also restarts it at 0 for
        // death.
        if (m_pHero.nBlowFrame >= 0)
        {
            if (++m_pHero.nBlowFrame >= Util.GetActionList_MaxFrame(5))
            {
                m_pHero.nBlowFrame = -1;
                if (m_pHero.nAction == 16)
                {
                    Hero_SetState(0, m_pHero.nAngle);
                }
                else if (m_pHero.nAction == 17)
                {
                    // Getting up from action 17 on map type 7 grants 60 frames of invulnerability,
                    // unless a longer one is already running.
                    int nMapInfo = DataUtil.GetInfo(8, 0, cMap.m_nCurMap, 2);
                    if (nMapInfo == 7)
                    {
                        SetAllImmune(60);
                    }
                    Hero_SetState(0, m_pHero.nAngle);
                }
                else if (m_pHero.nAction == 3)
                {
                    // For death, the frame is pushed to the animation's frame count. Object_Proc
                    // then sees the animation as finished and runs its death handling.
                    Util.SetFrameInfo(m_pHero.pFrameInfo, m_pHero.pSpr.pSprAni[m_pHero.nAniNo].nCnt);
                }
            }
        }
    }

    public void Hero_Buff_Proc()
    {
        // Ticks all three per-skill buff arrays with the same count used to allocate them.
        int nSkillCount = DataUtil.GetCount(12, 0);

        for (int i = 0; i < nSkillCount; i++)
        {
            cBuffManager.BuffInfo_Proc(m_pHero.pSkillBuff[i]);
            cBuffManager.BuffInfo_Proc(m_pHero.pSkillDeBuff[i]);
            cBuffManager.BuffInfo_Proc(m_pHero.pStealBuff[i]);
        }

        // Weapon debuffs are ticked over the full array length.
        nSkillCount = m_pHero.pWeaponDeBuff.Length;

        for (int i = 0; i < nSkillCount; i++)
        {
            cBuffManager.WeaponDeBuffInfo_Proc(m_pHero.pWeaponDeBuff[i]);
        }

        for (int i = 0; i < 3; i++)
        {
            cBuffManager.BuffInfo_Proc(m_pHero.pFuncBuff[i]);
        }

        // A positive result from the slow-heal step passes m_pHero.pSlowHeal to Set_TargetList
        // with target type 1, using the shared hit data.
        int nSlowHeal = cBuffManager.SetSkillBuffHeal(1, 0, m_pHero.pSlowHeal);
        if (nSlowHeal > 0)
            cMap.Set_TargetList(1, 0, m_pHero.pSlowHeal, 1, 0, m_pHero.nAngle, pActionValue);

        for (int i = 0; i < 2; i++)
        {
            cBuffManager.BuffInfo_Proc(m_pHero.pSpecialBuff[i]);
        }
    }

    public void Hero_SetSkillBuff(int nBuffKind, int nSkillNo, int nSkillLevel)
    {
        // -1 means no skill, and nothing is applied.
        if (nSkillNo == -1) return;

        if (nBuffKind == 0) // 긍정형
        {
            // Kind 0 writes the positive buff slot for the skill number and kind 1 the debuff
            // slot. Kind 2 is accepted but changes nothing.
            CBuffInfo pSkillBuff = m_pHero.pSkillBuff[nSkillNo];
            cBuffManager.SetSkillBuff(pSkillBuff, nBuffKind, nSkillNo, nSkillLevel);
        }
        else if (nBuffKind == 1) // 부정형
        {
            CBuffInfo pSkillDeBuff = m_pHero.pSkillDeBuff[nSkillNo];
            cBuffManager.SetSkillBuff(pSkillDeBuff, nBuffKind, nSkillNo, nSkillLevel);
        }
        else if (nBuffKind == 2)
        {

        }
    }

    public bool Hero_SetFuncBuff_Check(int nCode)
    {
        // On failure, toast 23 is shown and false is returned. Hero_SetFuncBuff below behaves the
        // same way for the actual apply.
        bool bReturn = cBuffManager.SetFuncBuff_Check(m_pHero.pFuncBuff, nCode);

        if (bReturn == false)
        {
            Singleton<ToastManager>.Instance.ShowMessage(23);
            return false;
        }

        return true;
    }

    public bool Hero_SetFuncBuff(int nCode)
    {
        bool bReturn = cBuffManager.SetFuncBuff(m_pHero.pFuncBuff, nCode);

        if (bReturn == false)
        {
            Singleton<ToastManager>.Instance.ShowMessage(23);
            return false;
        }

        return true;
    }

    public void SetActionList(int nKind, int nValue, int nActionAngle, int nMoveAngle)
    {
        // No reactions are accepted while RealTimeNetwork reports map entrance 1.
        if (Singleton<RealTimeNetwork>.Instance.MapEntrance == 1) return;
        // Kind 6 is applied even without control. All other kinds are dropped while stunned,
        // frozen, transformed or under weapon-debuff slot 2.
        if (nKind != 6)
            if (Hero_Control_Check() == false) return;

        // Maps the reaction kind to the action the hero will switch to.
        int nAction = Util.GetActionKind(nKind);

        // Uses the first free of ten slots, where nKind 0 means free. When all ten are busy, the
        // motion is dropped but the state change below still happens.
        for (int i = 0; i < 10; i++)
        {
            CActionList pActionList = m_pHero.pActionList[i];
            if (pActionList.nKind != 0) continue;
            pActionList.nKind = nKind;
            pActionList.nValue = nValue;
            pActionList.nAngle = nMoveAngle;
            pActionList.nCurFrame = 0;
            break;
        }

        if (nKind == 1) // 맞았을 경우
        {
            // A new hit does not restart an action that is already a reaction, so stacked hits do
            // not reset the pose.
            if (m_pHero.nAction != 2 && m_pHero.nAction != 13 &&
                m_pHero.nAction != 15 && m_pHero.nAction != 16 &&
                m_pHero.nAction != 17)
            {
                m_pHero.nShotFrame = 0;
                Hero_SetState(nAction, nActionAngle);
            }
        }
        else if (nKind == 2 || nKind == 3) // 밀려났을 경우
        {
            m_pHero.nKnockFrame = 0;
            // Knockback always restarts its timer. The pose changes only if the hero is not in
            // action 16 or 17.
            if (m_pHero.nAction != 16 && m_pHero.nAction != 17)
            {
                Hero_SetState(nAction, nActionAngle);
            }
        }
        else if (nKind == 4 || nKind == 5) // 굴림 당하는 경우
        {
            // Kinds 4, 5 and 6 always restart the blow timer and switch action.
            m_pHero.nBlowFrame = 0;
            Hero_SetState(nAction, nActionAngle);
        }
        else if (nKind == 6)
        {
            m_pHero.nBlowFrame = 0;
            Hero_SetState(nAction, nActionAngle);
        }
    }

    public void SetSpecialAction(CMonObj pMon, int nAction, int nTime)
    {
        if (Singleton<RealTimeNetwork>.Instance.MapEntrance == 1) return;
        if (nAction == 1) // 기절
        {
            m_pHero.nStunFrame = nTime;
        }
        else if (nAction == 2) // 포박
        {
            m_pHero.nHoldFrame = nTime;
        }
        else if (nAction == 3) // 빙결
        {
            m_pHero.nFreezeFrame = nTime;
        }
        else if (nAction == 4) // 변신 이펙트
        {
            // The transform uses the attacking monster's effect sprite through SetPocketHero.
            SetPocketHero(pMon.pEffectSpr, nTime);
        }
        else if (nAction == 5) // 조작 반전
        {
            m_pHero.nReverseFrame = nTime;
        }

        // Stun, freeze and transform remove control. Movement, attack, skill or dash in progress
        // is then cancelled, and the hero stands.
        if (Hero_Control_Check() == false)
        {
            // 이동관련 초기화
            if (m_pHero.nAction == 1 || m_pHero.nAction == 4 || m_pHero.nAction == 5 || m_pHero.nAction == 7)
            {
                m_pHero.nNext_AttackType = -1;
                m_pHero.bSkillMove = false;
                Util.AttackInfo_Init(m_pHero.pAttackInfo);

                Hero_MoveRelease();
                Hero_SetState(0, m_pHero.nAngle);
            }
        }
    }

    public void SetPocketHero(CSprite pSpr, int nTime)
    {
        // Object_Draw draws this sprite while nPocketFrame is positive.
        pPocketSpr = pSpr;
        m_pHero.nPocketFrame = nTime;
        Util.FrameInfo_Init(pPocketFrameInfo);
    }

    public void FindPath_Reset()
    {
        // Only flags the hero's path. AutoAttack_Reset_Check recomputes it on the next auto-attack
        // move.
        cAutoAttack.FindPath_Reset();
        m_pHero.pFindPath.bReset = true;
    }

    public void AutoAttack_Reset_Check(CFindPath pFindPath, CPoint ptStart, CPoint ptTarget)
    {
        // Searches a new path only when the path is flagged, and then clears the flag either way.
        if (pFindPath.bReset == true)
        {
            cMap.PathSearch(pFindPath, ptStart, ptTarget);
        }
        pFindPath.bReset = false;
    }

    public void Hero_AutoAttackMove(CAutoAttack pAutoAttack)
    {
        int nTargetType = pAutoAttack.nTargetType;
        int nTargetIndex = pAutoAttack.nTargetIndex;
        int nSmallDist = 8;
        // Each 32-pixel path segment is crossed in 32 / 8 = 4 frames.
        int nMoveCount = 32 / nSmallDist;
        int nAct = m_pHero.pSpr.nAct[4]; // 공격시
        // Uses the first hit's range of the attack animation.
        CTargetRange pTargetRange = Util.SetTargetRange(m_pHero.pSpr, nAct, 1);
        int nFindAngle;
        CPoint ptTarget;
        // The smaller of front and side range is used, so the hero gets close enough for both.
        int nAttackRange = Util.MIN(pTargetRange.nFront, pTargetRange.nSide);

        if (m_pHero.pAttackInfo.nAttackType == -1)  // 처음에 자동 걷기 처리로 인한 수정
        {
            // Before the first attack of a chase, AutoAttackRange may widen or narrow the range
            // per class.
            nAttackRange = cAutoAttack.AutoAttackRange(pSlotInfo.nClass, nAttackRange);
        }

        // A missing target clears the auto-attack target and does nothing else.
        if (nTargetType == 0 || nTargetIndex < 0)
        {
            pAutoAttack.nTargetType = 0;
            pAutoAttack.nTargetIndex = -1;
            return;
        }
        else if (nTargetType == 5)
        {
            // Type 5 chases a monster and type 6 a battle character; the found angle is -1 when
            // out of range.
            ptTarget = cMonster.m_pMon[nTargetIndex].ptMon;
            nFindAngle = Range_Mon_Check(nAttackRange, nTargetIndex);
        }
        else if (nTargetType == 6)
        {
            ptTarget = cBattleChar.m_pBattle[nTargetIndex].ptBattle;
            nFindAngle = Range_Battle_Check(nAttackRange, nTargetIndex);
        }
        else
        {
            // Any other target type walks toward Map.ptResponseTile and never counts as in range.
            ptTarget = cMap.ptResponseTile;
            nFindAngle = -1;
        }

        // Game mode 4 skips skills during auto attack. Elsewhere, the first of ten hotkeys that
        // succeeds ends this frame's work.
        if (cGameInfoManager.m_nGameMode != 4)
        {
            // In range, the hero turns toward the target and tries hotkeys with range 1, which
            // allows non-summon skills.
            if (nFindAngle >= 0)
            {
                m_pHero.nAngle = nFindAngle;
                for (int i = 0; i < 10; i++)
                {
                    if (Hero_Hotkey_Check(i, ptTarget, 1, true) == true)
                    {
                        return;
                    }
                }
            }
            else
            {
                // Out of range, hotkeys are tried with range 2, which allows summon skills only.
                for (int i = 0; i < 10; i++)
                {
                    if (Hero_Hotkey_Check(i, ptTarget, 2, true) == true)
                    {
                        return;
                    }
                }
            }
        }

        // Each target index has its own path.
        CFindPath pFindPath = pAutoAttack.pFindPath[nTargetIndex];
        AutoAttack_Reset_Check(pFindPath, m_pHero.ptHero, ptTarget);

        // In range, the hero turns and attacks if an attack may start. Otherwise, the path is
        // refreshed so the chase can resume.
        if (nFindAngle >= 0)
        {
            Hero_SetAngle(nFindAngle);
            if (Possible_HeroAttack() == -1)
            {
                cMap.PathSearch(pFindPath, m_pHero.ptHero, ptTarget);
                return;
            }
            // The precise turn toward the chosen target runs before the attack state is set.
            SearchTarget(pAutoAttack);
            Hero_SetState(4, m_pHero.nAngle);
        }
        else
        {
            // Walking is interpolated inside the current path segment the same way as in
            // ScriptHero_Move.
            if (++pFindPath.nFrame < nMoveCount)
            {
                // With fewer than two points left, the chase stops at the target tile through
                // FindPath_Init.
                if (pFindPath.nIndex < 1)
                {
                    FindPath_Init(pFindPath, ptTarget);
                    return;
                }
                CPoint ptLast = pFindPath.ptPos[pFindPath.nIndex];
                CPoint ptPos = pFindPath.ptPos[pFindPath.nIndex - 1];

                for (; ; )
                {
                    if (ptPos.x < 0 || ptPos.y < 0 || ptLast.x < 0 || ptLast.y < 0)
                    {
                        if (--pFindPath.nIndex < 1)
                        {
                            FindPath_Init(pFindPath, ptTarget);
                            return;
                        }
                        ptLast = pFindPath.ptPos[pFindPath.nIndex];
                        ptPos = pFindPath.ptPos[pFindPath.nIndex - 1];
                    }
                    else break;
                }

                m_pHero.nAngle = Util.Get_CalcuAngle(m_pHero.ptHero, ptPos, m_pHero.nAngle);
                Hero_SetAngle(m_pHero.nAngle);
                // For example, from (64, 32) toward (96, 32) at frame 1 of 4, the hero is at (72,
                // 32).
                Util.SetPoint(m_pHero.ptHero, ptLast.x + (pFindPath.nFrame * (ptPos.x - ptLast.x) / nMoveCount),
                              ptLast.y + (pFindPath.nFrame * (ptPos.y - ptLast.y) / nMoveCount));
            }
            else if (--pFindPath.nIndex < 0)
            {
                // Running past the start of the path ends the chase.
                FindPath_Init(pFindPath, ptTarget);
                return;
            }
            else
            {
                // At each segment end, the hero snaps to the point, keeps walking, and searches
                // the path again from there, so a moving target is followed.
                CPoint ptPos = pFindPath.ptPos[pFindPath.nIndex];
                pFindPath.nFrame = 0;
                Util.SetPoint(m_pHero.ptHero, ptPos);
                if (m_pHero.nAction != 1) Hero_SetState(1, m_pHero.nAngle);
                cMap.PathSearch(pFindPath, m_pHero.ptHero, ptTarget);
            }
        }
    }

    public void FindPath_Init(CFindPath pFindPath, CPoint ptPos)
    {
        // Reads the attribute of the tile under the given point; tiles are 32 pixels.
        int nPosX = ptPos.x / 32;
        int nPosY = ptPos.y / 32;
        int nTileAtt = cMap.GetTileAtt(nPosX, nPosY);

        // Stops any action before clearing the path.
        if (m_pHero.nAction != 0)
        {
            Hero_SetState(0, m_pHero.nAngle);
        }

        Util.FindPath_Init(pFindPath);

        // Arriving at attribute 7 calls Monster_Response, and attribute 6 calls Map.TileAttChange,
        // just as stepping onto them does.
        if (nTileAtt == 7)
        {
            cMonster.Monster_Response();
        }
        else if (nTileAtt == 6)
        {
            cMap.TileAttChange();
        }
    }

    public void Hero_Pvp_Lose()
    {
        // PvP type 0 reports a loss to PvpManager. Any other type reports it to
        // GuildBattleManager.
        if (PvpState.Type == 0)
        {
            PvpManager.Instance.Pvp_Result(0);
        }
        else
        {
            GuildBattleManager.Instance.GuildBattle_Result(0);
        }
    }

    public void Hero_Ancient_Lose()
    {
    }

    public void Hero_Dungeon_Result()
    {
        // The dungeon type picks which reward value the result menu shows.
        CDungeonInfo pDungeonInfo = DungeonManager.Instance.GetDungeonInfo();
        int dungeonType = Util.GetType(pDungeonInfo.nDungeonCode);

        if (pDungeonInfo.prMonCount.GetValue() < 0) // 몬스터 처치 카운트로 작동
        {
            // A negative kill count skips the server and opens the result menu with 0 as its
            // value.
            ChangeMenuInfo chgMenu = new ChangeMenuInfo(1, "prefabs/menu/dungeon/time_dungeon_result_menu");
            if (dungeonType == 1) // "지정 타입던전"
            {
                chgMenu.PutData(0, 0);
                chgMenu.PutData(1, 0);
            }
            else // "무제한 타입던전"
            {
                chgMenu.PutData(0, 1);  // 무제한 타입던전
                chgMenu.PutData(1, 0);
            }

            Singleton<SceneController>.Instance.AppendMenu(chgMenu);
            return;
        }

        // Otherwise, the kill count and monster code are sent. The menu opens only when the reply
        // arrives.
        ResultDungeonProtocol protocol = (ResultDungeonProtocol)ProtocolFactory.Create(140);
        protocol.MonCode = pDungeonInfo.nMonCode;
        protocol.KillCount = pDungeonInfo.prMonCount.GetValue();
        // A result of 0 shows gold for type 1 dungeons and experience for others.
        protocol.SetListener(() =>
        {
            if (protocol.Result == 0)
            {
                ChangeMenuInfo chgMenu = new ChangeMenuInfo(1, "prefabs/menu/dungeon/time_dungeon_result_menu");
                if (dungeonType == 1) // "지정 타입던전"
                {
                    chgMenu.PutData(0, 0);
                    chgMenu.PutData(1, protocol.ResultGold);
                }
                else // "무제한 타입던젼"
                {
                    chgMenu.PutData(0, 1);  // 무제한 타입던전
                    chgMenu.PutData(1, protocol.ResultExp);
                }

                Singleton<SceneController>.Instance.AppendMenu(chgMenu);
            }
            else
            {
                // Any other result opens the loading menu.
                Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(2,
                    "prefabs/menu/loading/loading_menu", 4));
            }
        });
        Singleton<GameNetwork>.Instance.SendProtocol(protocol);
    }

    public void Hero_DayDungeon_Lose()
    {
    }

    public void Object_Proc()
    {
        // The raid report is cleared first on every frame, even for a dead hero.
        RaidInfo_Memset();
        // Nothing else runs while the hero is dead.
        if (m_pHero.bLive == false)
        {
            return;
        }

        CAttackInfo pAttackInfo = m_pHero.pAttackInfo;
        int nMapType = DataUtil.GetInfo(8, 0, cMap.m_nCurMap, 2);

        // Order matters: timers and buffs tick before the action is processed, so this frame's
        // checks see the updated counters.
        Recovery_Proc();
        cHeroAbilityManager.CostumeChange();
        Hero_Frame_Proc();
        Util.DashEffect_Proc(m_pHero.pDashInfo);
        Hero_Buff_Proc();

        // 프레임이 끝나면 다시 움직이도록 해주는 부분.
        if (m_pHero.pFrameInfo.nAniFrame > (m_pHero.pSpr.pSprAni[m_pHero.nAniNo].nCnt - 1))
        {
            // The death animation has ended. The hero is marked dead, death buffs are cleared,
            // auto move stops, and the map type picks what follows.
            if (m_pHero.nAction == 3)
            {
                m_pHero.bLive = false;
                HeroDie_BuffInit();
                cAutoMove.AutoMove_Info_Init(false);

                // Map types 14 and 15 settle the dungeon, 8 and 16 call empty handlers, 6 fails
                // the infinite mode, and 7 reports a PvP loss. Type 9 and any other type open the
                // revival menu.
                if (nMapType == 14 || nMapType == 15)
                {
                    Hero_Dungeon_Result();
                }
                else if (nMapType == 8)
                {
                    Hero_Ancient_Lose();
                }
                else if (nMapType == 6)
                {
                    InfiniteManager.Instance.FailInfinite();
                }
                else if (nMapType == 7)
                {
                    Hero_Pvp_Lose();
                }
                else if (nMapType == 16)
                {
                    Hero_DayDungeon_Lose();
                }
                else if (nMapType == 9)
                {
                    if (DungeonBossManager.Instance.m_nBossFriend == 0) // 협동중에는 부활메뉴를 띄우지 않는다.
                    {
                        m_pHero.nDieCount++;
                        Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/etc/revival_menu"));
                    }
                }
                else
                {
                    Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/etc/revival_menu"));
                }
                return;
            }

            // If control is lost when an animation ends, the hero only returns to standing, and
            // this frame does nothing else.
            if (Hero_Control_Check() == false)
            {
                Hero_SetState(0, m_pHero.nAngle);
                return;
            }

            // Auto attack may switch targets once per finished animation.
            cAutoAttack.SetAutoAttackChange();

            // Any finished animation ends the skill and its steering.
            pAttackInfo.nSkillNo = -1;
            pAttackInfo.nSkillLevel = 0;
            m_pHero.nSkillMove = 0;
            m_pHero.bSkillMove = false;

            // A finished attack queues the next combo step if one is waiting. Otherwise, it resets
            // the attack type and starts the 8-frame cooldown checked by Possible_HeroAttack.
            if (m_pHero.nAction == 4)
            {
                Hero_SetState(0, m_pHero.nAngle);
                if (cAutoAttack.GetAutoAttack() != 0)
                {
                    cAutoAttack.AutoAttackTarget_Proc();
                }

                if (m_pHero.nNext_AttackType != -1)
                {
                    pAttackInfo.nAttackType = m_pHero.nNext_AttackType;
                    m_pHero.nNext_AttackType = -1;
                    Hero_SetState(4, m_pHero.nAngle);
                }
                else
                {
                    pAttackInfo.nAttackType = -1;
                    m_pHero.nSpeedFrame = 8;
                }
            }
            else if (m_pHero.nAction != 1)
            {
                // Any other finished action except walking returns to standing. After a skill or
                // dash, auto attack picks its next target right away.
                Hero_SetState(0, m_pHero.nAngle);
                if (m_pHero.nAction == 5 || m_pHero.nAction == 7)
                {
                    if (cAutoAttack.GetAutoAttack() != 0)
                    {
                        cAutoAttack.AutoAttackTarget_Proc();
                    }
                }
            }
            else
            {
                // A walk cycle simply restarts its animation.
                Util.FrameInfo_Init(m_pHero.pFrameInfo);
            }
        }

        // The action runs every frame, not only at animation ends, and only while the hero has
        // control.
        if (Hero_Control_Check() == true)
        {
            // With auto attack on, idle and walking hand over to the auto-attack target logic
            // instead of input.
            if (cAutoAttack.GetAutoAttack() != 0)
            {
                if (m_pHero.nAction == 0 || m_pHero.nAction == 1)
                {
                    cAutoAttack.AutoAttackTarget_Proc();
                }
                else if (m_pHero.nAction == 4)
                {
                    Hero_Attack_Proc();
                }
                else if (m_pHero.nAction == 5)
                {
                    Hero_SkillTarget_Proc();
                    // Steering speed is the nSkillMove set by Hero_MoveCheck, so the move is
                    // skipped while it is 0.
                    if (m_pHero.bSkillMove == true)
                    {
                        Hero_MoveValue(m_pHero.nAngle, m_pHero.nSkillMove, 0);
                    }
                }
                else if (m_pHero.nAction == 7)
                {
                    DashDelay_Proc();
                }
            }
            else
            {
                if (m_pHero.nAction == 0) // 자동 이동
                {
                    cAutoMove.AutoMoveTarget_Proc();
                }
                else if (m_pHero.nAction == 1)
                {
                    // Without auto attack, a walking hero follows auto move first. It moves by key
                    // only when AutoMoveTarget_Proc returns false.
                    bool bFinalMove = cAutoMove.AutoMoveTarget_Proc(); // 자동 이동

                    if (bFinalMove == false)
                    {
                        Hero_KeyMoveValue(m_pHero.nAngle, Get_HeroMove_Speed());
                    }
                }
                else if (m_pHero.nAction == 4)
                {
                    Hero_Attack_Proc();
                }
                else if (m_pHero.nAction == 5)
                {
                    Hero_SkillTarget_Proc();
                    if (m_pHero.bSkillMove == true)
                    {
                        Hero_MoveValue(m_pHero.nAngle, m_pHero.nSkillMove, 0);
                    }
                }
                else if (m_pHero.nAction == 7)
                {
                    DashDelay_Proc();
                }
            }
        }
        // Queued knock and blow motion and sprite-driven movement are applied last, even when
        // control is lost.
        HeroMove_Proc();
    }

    public bool SetAllImmune_Check(int nFrame)
    {
        // Returns false if a longer invulnerability is already running; equal values count as
        // allowed.
        if (m_pHero.nAllImmuneFrame > nFrame)
        {
            return false;
        }

        return true;
    }

    public bool SetAllImmune(int nFrame)
    {
        // Immunity is only extended, never shortened. For example, with 100 frames left, a request
        // for 60 returns false and keeps 100.
        if (m_pHero.nAllImmuneFrame > nFrame)
        {
            return false;
        }

        m_pHero.nAllImmuneFrame = nFrame;
        return true;
    }

    public void ActionList_Init()
    {
        // Frees all ten reaction slots.
        for (int i = 0; i < 10; i++)
        {
            Util.ActionList_Init(m_pHero.pActionList[i]);
        }
    }

    public void HeroMove_Proc()
    {
        int nMoveValue;
        for (int i = 0; i < 10; i++)
        {
            CActionList _ActionList = m_pHero.pActionList[i];
            // A slot with nKind 0 is free.
            if (_ActionList.nKind == 0)
            {
                continue;
            }
            if (_ActionList.nKind == 2)
            {
                // Knock distance per frame is the strength times a per-frame table percentage,
                // rounded to nearest. For example, 20 times 35 gives (700 + 50) / 100 = 7.
                nMoveValue = (_ActionList.nValue * GameGlobal.m_nKnockMove[_ActionList.nCurFrame] + 50) / 100;
                Hero_MoveValue(_ActionList.nAngle, nMoveValue, 4);
            }
            else if (_ActionList.nKind == 3)
            {
                nMoveValue = (_ActionList.nValue * GameGlobal.m_nKnockMove[_ActionList.nCurFrame] + 50) / 100;
                // Kind 3 pushes the hero in the opposite direction to kind 2.
                Hero_MoveValue((_ActionList.nAngle + 180) % 360, nMoveValue, 4);
            }
            else if (_ActionList.nKind == 4)
            {
                // Kind 4 only lifts the hero through nUpperZ, without moving on the ground.
                m_pHero.nUpperZ += _ActionList.nValue * GameGlobal.m_nUpperMove[_ActionList.nCurFrame] / 100;
            }
            else if (_ActionList.nKind == 5 || _ActionList.nKind == 6)
            {
                // Kinds 5 and 6 use fixed per-frame tables for both distance and lift.
                nMoveValue = GameGlobal.m_nBlowMove[_ActionList.nCurFrame];
                Hero_MoveValue(_ActionList.nAngle, nMoveValue, 4);
                m_pHero.nUpperZ += GameGlobal.m_nUpperMove[_ActionList.nCurFrame];
            }
            // When a slot reaches its kind's frame count, it is freed for reuse.
            if (++_ActionList.nCurFrame >= Util.GetActionList_MaxFrame(_ActionList.nKind))
            {
                Util.ActionList_Init(_ActionList);
            }
        }

        // Reaction, dash and death actions get no sprite-driven movement.
        if (m_pHero.nAction == 2 || m_pHero.nAction == 7 || m_pHero.nAction == 13 ||
            m_pHero.nAction == 15 || m_pHero.nAction == 16 || m_pHero.nAction == 17 ||
            m_pHero.nAction == 3)
        {
            return;
        }

        Hero_SpriteMove();

        // A shake flag on the current frame shakes the map.
        int nShake = m_pHero.pSpr.pSprAni[m_pHero.nAniNo].pStateInfo[m_pHero.pFrameInfo.nAniFrame].nShake;
        if (nShake == 1)
        {
            cMap.SetMapShake(12, 23);
        }
    }

    public void Hero_SpriteMove()
    {
       // Offsets come from the current animation frame and are given in the sprite's own axes.
       int nMoveX = m_pHero.pSpr.pSprAni[m_pHero.nAniNo].nMoveX[m_pHero.pFrameInfo.nAniFrame];
        int nMoveY = m_pHero.pSpr.pSprAni[m_pHero.nAniNo].nMoveY[m_pHero.pFrameInfo.nAniFrame];
        double dSin, dCos;
        int nAbsDiff, nMoveCount, nLastMove, nAngle;
        int nDir = Util.Get_AngleToDir(m_pHero.nAngle);
        int nMoveX2, nMoveY2;

        // Repeated frames and frames without offset do not move the hero.
        if (m_pHero.pFrameInfo.nRepeatCount != 0 || (nMoveX == 0 && nMoveY == 0))
        {
            return;
        }

        // The sprite x offset becomes a world angle that depends on the facing direction index.
        // Only x is used when it is nonzero, so y is ignored on such frames.
        if (nMoveX != 0)
        {
            if (nDir == 0)
            {
                if (nMoveX < 0)
                {
                    nAngle = m_pHero.nAngle + 90;
                }
                else
                {
                    nAngle = m_pHero.nAngle - 90;
                }
            }
            else if (nDir == 1)
            {
                if (nMoveX < 0)
                {
                    nAngle = m_pHero.nAngle;
                }
                else
                {
                    nAngle = (m_pHero.nAngle + 180) % 360;
                }
            }
            else if (nDir == 2)
            {
                if (nMoveX < 0)
                {
                    nAngle = (m_pHero.nAngle + 270) % 360;
                }
                else
                {
                    nAngle = (m_pHero.nAngle + 90) % 360;
                }
            }
            else
            {
                if (nMoveX < 0)
                {
                    nAngle = m_pHero.nAngle + 180;
                }
                else
                {
                    nAngle = m_pHero.nAngle;
                }
            }
            // The signed offset is kept; only its size is used below, and the direction is already
            // in nAngle.
            nAbsDiff = nMoveX;
        }
        else
        {
            if (nDir == 0)
            {
                if (nMoveY < 0)
                {
                    nAngle = (m_pHero.nAngle + 180) % 360;
                }
                else
                {
                    nAngle = m_pHero.nAngle;
                }
            }
            else if (nDir == 1)
            {
                if (nMoveY < 0)
                {
                    nAngle = (m_pHero.nAngle + 90) % 360;
                }
                else
                {
                    nAngle = m_pHero.nAngle - 180;
                }
            }
            else if (nDir == 2)
            {
                if (nMoveY < 0)
                {
                    nAngle = m_pHero.nAngle;
                }
                else
                {
                    nAngle = (m_pHero.nAngle + 180) % 360;
                }
            }
            else
            {
                if (nMoveY < 0)
                {
                    nAngle = (m_pHero.nAngle + 270) % 360;
                }
                else
                {
                    nAngle = m_pHero.nAngle + 90;
                }
            }
            nAbsDiff = nMoveY;
        }

        dSin = Util.Get_MathSin(nAngle);
        dCos = -Util.Get_MathCos(nAngle);

        // Moves in 32-pixel steps plus a remainder; for example, 70 becomes two steps of 32 and
        // one of 6.
        nMoveCount = Util.ABS(nAbsDiff) / 32;
        nLastMove = Util.ABS(nAbsDiff) - (nMoveCount << 5);

        for (int i = 0; i < nMoveCount; i++)
        {
            nMoveX2 = Util.ROUND_OFF(dSin * 32);
            nMoveY2 = Util.ROUND_OFF(dCos * 32);
            ptChar.x = m_pHero.ptHero.x + nMoveX2;
            ptChar.y = m_pHero.ptHero.y + nMoveY2;
            // Movement type 2 lets frames marked as passable move through occupied spots. A
            // blocked step stops the rest of this frame's movement.
            if (Hero_Moveable_Check(ptChar, 2) == false)
            {
                return;
            }
            // Only accepted steps are added to the drawn offset.
            Util.SetMovePoint(ptSprite, nMoveX2, nMoveY2);
        }

        if (nLastMove != 0)
        {
            nMoveX2 = Util.ROUND_OFF(dSin * nLastMove);
            nMoveY2 = Util.ROUND_OFF(dCos * nLastMove);
            ptChar.x = m_pHero.ptHero.x + nMoveX2;
            ptChar.y = m_pHero.ptHero.y + nMoveY2;
            if (Hero_Moveable_Check(ptChar, 2) == false)
            {
                return;
            }
            Util.SetMovePoint(ptSprite, nMoveX2, nMoveY2);
        }
    }

    public bool Hero_AutoMove(CAutoMove pAutoMove) // 캐릭터가 이동할 수 있는지 체크
    {
        // Crosses each 32-pixel path segment in four frames.
        int nSmallDist = 8;
        int nMoveCount = 32 / nSmallDist;
        CFindPath pFindPath = pAutoMove.pFindPath;
        CPoint ptLast, ptCur, ptPos;

        // Moves along the path in the same way as Hero_AutoAttackMove. Returns false when the path
        // runs out or has only bad points left.
        if (++pFindPath.nFrame < nMoveCount)
        {
            // Too few points left, so auto move ends standing and the caller falls back to key
            // movement.
            if (pFindPath.nIndex < 1)
            {
                if (m_pHero.nAction != 0)
                {
                    Hero_SetState(0, m_pHero.nAngle);
                }

                cAutoMove.AutoMove_Info_Init(false);
                Util.FindPath_Init(pFindPath);
                return false;
            }

            ptLast = pFindPath.ptPos[pFindPath.nIndex];
            ptCur = pFindPath.ptPos[pFindPath.nIndex - 1];

            // Points with a negative coordinate are skipped.
            for (; ; )
            {
                if (ptCur.x < 0 || ptCur.y < 0 || ptLast.x < 0 || ptLast.y < 0)
                {
                    if (--pFindPath.nIndex < 1)
                    {
                        if (m_pHero.nAction != 0)
                        {
                            Hero_SetState(0, m_pHero.nAngle);
                        }

                        cAutoMove.AutoMove_Info_Init(false);
                        Util.FindPath_Init(pFindPath);
                        return false;
                    }
                    ptLast = pFindPath.ptPos[pFindPath.nIndex];
                    ptCur = pFindPath.ptPos[pFindPath.nIndex - 1];
                }
                else break;
            }

            m_pHero.nAngle = Util.Get_CalcuAngle(m_pHero.ptHero, ptCur, m_pHero.nAngle);
            Hero_SetAngle(m_pHero.nAngle);
            Util.SetPoint(m_pHero.ptHero, ptLast.x + (pFindPath.nFrame * (ptCur.x - ptLast.x) / nMoveCount),
                          ptLast.y + (pFindPath.nFrame * (ptCur.y - ptLast.y) / nMoveCount));
        }
        else if (--pFindPath.nIndex < 0)
        {
            // Stepping past the start of the path ends auto move.
            if (m_pHero.nAction != 0)
            {
                Hero_SetState(0, m_pHero.nAngle);
            }

            cAutoMove.AutoMove_Info_Init(false);
            Util.FindPath_Init(pFindPath);
            return false;
        }
        else
        {
            // At a segment end, the hero snaps to the point and keeps walking.
            ptPos = pFindPath.ptPos[pFindPath.nIndex];
            pFindPath.nFrame = 0;
            Util.SetPoint(m_pHero.ptHero, ptPos);
            if (m_pHero.nAction != 1) Hero_SetState(1, m_pHero.nAngle);

            // On the final point, the hero stands and auto move is cleared, but this still returns
            // true.
            if (pFindPath.nIndex <= 0)
            {
                if (m_pHero.nAction != 0)
                {
                    Hero_SetState(0, m_pHero.nAngle);
                }
                cAutoMove.AutoMove_Info_Init(false);
            }
        }

        // Move type 1 checks for portals after moving, with the same repeat guard as
        // Hero_Moveable_Check.
        if (pAutoMove.nMoveType == 1)
        {
            int nPosX = m_pHero.ptHero.x / 32;
            int nPosY = m_pHero.ptHero.y / 32;
            int nTileAtt = cMap.GetTileAtt(nPosX, nPosY);
            if (nTileAtt < 10 || nTileAtt > 13)
            {
                nMovePortalAtt = 0; // 포탈 이동 연속 탈 수 있도록
            }
            else if(nMovePortalAtt != nTileAtt)
            {
                nMovePortalAtt = nTileAtt;
                cMap.Map_ChangeReady(nTileAtt);
            }
        }
        else if (pAutoMove.nMoveType == 2)
        {
            // Move type 2 opens the target NPC once the auto move matches it.
            if (pAutoMove.nMoveNo == cNpc.m_nTargetNpc)
            {
                if (m_pHero.nAction != 0)
                {
                    Hero_SetState(0, m_pHero.nAngle);
                }
                cAutoMove.AutoMove_Info_Init(false);
                cNpc.Npc_Select(cNpc.m_pNpc[cNpc.m_nTargetNpc]);
            }
        }
        else if (pAutoMove.nMoveType == 3)
        {
            // Move type 3 heads for a map object.
            CMapObj pMapObj = cMapObject.m_pMapObj[cMapObject.m_nTargetObj];
            // An object with attribute 20 opens a menu once the hero is inside its rectangle.
            if (pMapObj.nAtt == 20)
            {
                if (cMapObject.Object_PtInRect(pMapObj, m_pHero.ptHero) == true)
                {
                    if (m_pHero.nAction != 0)
                    {
                        Hero_SetState(0, m_pHero.nAngle);
                    }
                    cAutoMove.AutoMove_Info_Init(false);
                    Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/pure/pure_engine_menu"));
                }
            }
            else if (pMapObj.nAtt >= 30 && pMapObj.nAtt <= 36)
            {
                // Attributes 30 to 36 only stop the hero on arrival.
                if (cMapObject.Object_PtInRect(pMapObj, m_pHero.ptHero) == true)
                {
                    if (m_pHero.nAction != 0)
                    {
                        Hero_SetState(0, m_pHero.nAngle);
                    }
                    cAutoMove.AutoMove_Info_Init(false);
                }
            }
        }
        // Returns true while the move goes on and also on every arrival except the path-exhaustion
        // cases.
        return true;
    }

    public void Set_Distance()
    {
        // Uses the same damage-frame gate as the direct attack.
        int nAtkFrame = m_pHero.pSpr.pSprAni[m_pHero.nAniNo].pActionValue[m_pHero.pFrameInfo.nAniFrame].nAtkFrame;

        if (nAtkFrame <= 0 || m_pHero.pFrameInfo.nRepeatCount != 0)
        {
            return;
        }

        int nAct = m_pHero.pSpr.nAct[4]; // 공격시
        CAttackInfo pAttackInfo = m_pHero.pAttackInfo;
        // Projectile speed per tick and hit size.
        int nSpeed = 20;
        int nSize = 30;
        CEffectGroup pEffectGroup = m_pHero.pSpr.pSprAni[m_pHero.nAniNo].pEffectGroup[m_pHero.pFrameInfo.nAniFrame];
        int nAngle = m_pHero.nAngle;
        int nImageAngle = -1;
        int nClass = pSlotInfo.nClass;

        // Classes 10 and 12 set an image angle offset of 0. Other classes keep -1, which is stored
        // as is.
        if (nClass == 10 || nClass == 12)
        {
            nImageAngle = 0;
        }

        Util.ActionValue_Init(pActionValue);
        // The hit counter is advanced before the range lookup, so the projectile's range comes
        // from this hit's entry.
        pAttackInfo.nCurAttack++;
        CTargetRange pTargetRange = Util.SetTargetRange(m_pHero.pSpr, nAct, pAttackInfo.nCurAttack);

        // The last hit of the final combo step makes the projectile a blow.
        if (pAttackInfo.nAttackType == m_pHero.nFinalAttack && pAttackInfo.nCurAttack == m_pHero.nMaxAttack)
        {
            pActionValue.nBlow = 1;
        }

        // Every projectile gets knock strength 20.
        pActionValue.nKnock = 20;

        int nDistAniNo = cDistance.GetDistanceEffect(pEffectGroup, ptEffect, false);

        // Uses the first free of 200 projectile slots. If all are busy, no projectile is fired.
        for (int i = 0; i < 200; i++)
        {
            CDistance pDistance = cDistance.m_pDistance[i];
            if (pDistance.bShot == true)
            {
                continue;
            }

            pDistance.pSpr = m_pHero.pEffectSpr;
            pDistance.nKind = 0;
            pDistance.nAttacker = 1;
            pDistance.nAttackerIndex = 0;
            pDistance.nAniNo = nDistAniNo;

            Util.FrameInfo_Init(pDistance.pFrameInfo);
            Util.Memset(pDistance.nTarget, 0);
            Util.Memset(pDistance.nTargetIndex, 0);
            pDistance.nCurTarget = 0;
            pDistance.nMaxTarget = 5;

            // Starts at the hero position plus the effect offset from GetDistanceEffect.
            Util.SetPoint(pDistance.ptPos, m_pHero.ptHero, ptEffect);
            // Scatters each shot by Util.Rand(0, 20) - 10 on both axes.
            Util.SetMovePoint(pDistance.ptPos, Util.Rand(0, 20) - 10, Util.Rand(0, 20) - 10);

            // Moves 20 along the facing angle per tick, with the cosine negated as in the movement
            // code.
            pDistance.ptMove.x = Util.ROUND_OFF(Util.Get_MathSin(nAngle) * nSpeed);
            pDistance.ptMove.y = Util.ROUND_OFF(-(Util.Get_MathCos(nAngle) * nSpeed));

            pDistance.nTickMove = nSpeed;
            pDistance.nTotalMove = 0;
            // The projectile travels the larger of front and side range.
            pDistance.nRange = Util.MAX(pTargetRange.nFront, pTargetRange.nSide);
            pDistance.nSize = nSize;
            pDistance.nAngle = nAngle;

            if (nImageAngle == -1) pDistance.nImageAngle = nImageAngle;
            else pDistance.nImageAngle = (nAngle + nImageAngle) % 360;

            // Marks the slot as used. The hit data and attack info are copied in, so they survive
            // this frame's reset of pActionValue.
            pDistance.bShot = true;
            pDistance.nShotFrame = 0;

            Util.SetActionValue(pDistance.pActionValue, pActionValue);
            Util.SetAttackInfo(pDistance.pAttackInfo, pAttackInfo);
            return;
        }
    }

    public void Set_Appoint()
    {
        // Uses the same damage-frame gate as the other attack handlers.
        int nAtkFrame = m_pHero.pSpr.pSprAni[m_pHero.nAniNo].pActionValue[m_pHero.pFrameInfo.nAniFrame].nAtkFrame;

        if (nAtkFrame <= 0 || m_pHero.pFrameInfo.nRepeatCount != 0)
        {
            return;
        }

        CAppoint pAppoint;
        int nAniNo = -1;
        int nAct = m_pHero.pSpr.nAct[4]; // 공격시
        CAttackInfo pAttackInfo = m_pHero.pAttackInfo;
        CTargetRange pTargetRange = Util.SetTargetRange(m_pHero.pSpr, nAct, 1);
        int nSize = 100; // 크기
        CEffectGroup pEffectGroup = m_pHero.pSpr.pSprAni[m_pHero.nAniNo].pEffectGroup[m_pHero.pFrameInfo.nAniFrame];
        // Searches both back and front effects of the current frame.
        int nCount = pEffectGroup.nBackCount + pEffectGroup.nFrontCount;
        CEffectInfo pEffect;
        int nAngle = m_pHero.nAngle;

        Util.ActionValue_Init(pActionValue);

        for (int j = 0; j < nCount; j++) // 현재 애니메이션의 공격 이펙트 등록
        {
            // The first effect marked to shoot supplies the appoint animation.
            pEffect = pEffectGroup.pEffectInfo[j];
            if (pEffect.nShoot == 1)
            {
                nAniNo = pEffect.nAniNo;
                break;
            }
        }

        // Uses the first free of 40 appoint slots.
        for (int i = 0; i < 40; i++)
        {
            pAppoint = cAppoint.m_pAppoint[i];
            if (pAppoint.bShot == true) continue;
            pAppoint.pSpr = m_pHero.pEffectSpr;

            pAppoint.nAttacker = 1; // 공격 주체 - 주인공
            pAppoint.nAttackerIndex = 0;
            pAppoint.nAniNo = nAniNo;
            pAppoint.nAniCnt = pAppoint.pSpr.pSprAni[nAniNo].nCnt;
            Util.FrameInfo_Init(pAppoint.pFrameInfo);

            // Placed ahead of the hero: the sine is scaled by front range and the cosine by side
            // range.
            pAppoint.ptPos.x = m_pHero.ptHero.x + Util.ROUND_OFF(Util.Get_MathSin(nAngle) * pTargetRange.nFront);
            pAppoint.ptPos.y = m_pHero.ptHero.y + Util.ROUND_OFF(-(Util.Get_MathCos(nAngle) * pTargetRange.nSide));

            pAppoint.nSize = nSize;
            pAppoint.nZoom = 100;

            pAppoint.bShot = true;
            pAppoint.nShotFrame = 0;
            pAppoint.nRepeat = 0;
            pAppoint.nAngle = nAngle;

            // Copies the hit data into the slot so it persists after this frame.
            Util.SetActionValue(pAppoint.pActionValue, pActionValue);
            Util.SetAttackInfo(pAppoint.pAttackInfo, pAttackInfo);
            return;
        }
    }

    public void Set_DashEffect(int nSpeed)
    {
        CDashInfo pDashInfo = m_pHero.pDashInfo;
        // The dash count selects which of the seven afterimage slots to use.
        CDashEffect pDashEffect = pDashInfo.pDashEffect[pDashInfo.nDashCount];
        int nX = Util.ROUND_OFF(Util.Get_MathSin(m_pHero.nAngle) * nSpeed);
        int nY = Util.ROUND_OFF(-(Util.Get_MathCos(m_pHero.nAngle) * nSpeed));

        pDashEffect.nAniNo = m_pHero.nAniNo;
        pDashEffect.nAniCnt = 4;
        pDashEffect.nFrame = 0;
        // The afterimage sits one step behind the hero along the facing angle.
        pDashEffect.ptPos.x = m_pHero.ptHero.x - nX;
        pDashEffect.ptPos.y = m_pHero.ptHero.y - nY;
        pDashEffect.bEffect = true;
    }

    public void HeroEffect_Init(int nKind)
    {
        // Sets the effect frame to -1. HeroInfo_Init uses this for all three kinds.
        Util.SetFrameInfo(pEffectFrameInfo[nKind], -1);
    }

    public void Set_HeroEffect(int nKind)
    {
        // Restarts the animation of this effect kind from its start.
        Util.FrameInfo_Init(pEffectFrameInfo[nKind]);
    }

    public void Object_Draw()
    {
        // Dead heroes are not drawn at all.
        if (m_pHero.bLive == false)
        {
            return;
        }

        int nAngleDir = Util.Get_AngleToDir(m_pHero.nAngle);
        // Reaction and death poses first show the reaction animation block.
        int dieAni = m_pHero.pSpr.nAct[2] + nAngleDir;
        int nAniMaxFrame = Util.Get_DieAlphaFrame();
        // Alpha falls by 10 for each frame past the die-alpha frame and is capped at 100. For
        // example, a frame 3 past it gives 70.
        int die_Alpha = Util.MIN(100 - ((m_pHero.nBlowFrame - nAniMaxFrame) * 10), 100);

        // Converts the world position to screen coordinates by subtracting the screen start.
        int nPosX = m_pHero.ptHero.x - cMap.ptScreenStart.x;
        int nPosY = m_pHero.ptHero.y - cMap.ptScreenStart.y;
        int nAdjX = nPosX;
        // The body is drawn offset by nUpperZ. Name, HP and effects use the unlifted position.
        int nAdjY = nPosY + m_pHero.nUpperZ;

        // A transformed hero is drawn with the transform sprite only.
        if (m_pHero.nPocketFrame > 0) // 변신 스킬
        {
            cSprite.Sprite_drawAni(pPocketSpr, null, 7, pPocketFrameInfo, nAdjX, nAdjY, 0);
        }
        else if (m_pHero.nAction == 2)
        {
            // The shot reaction slides the body backward by a per-frame table amount.
            int nShotAngle = (m_pHero.nAngle + 180) % 360;
            double dSin = Util.Get_MathSin(nShotAngle);
            double dCos = -Util.Get_MathCos(nShotAngle);
            int nShotMove = GameGlobal.m_nShotMove[m_pHero.nShotFrame];
            int nMoveX = Util.ROUND_OFF(dSin * nShotMove);
            int nMoveY = Util.ROUND_OFF(dCos * nShotMove);

            if (m_pHero.nState == 1)
            {
                Hero_Lift_Draw(nAdjX + nMoveX, nAdjY + nMoveY);
            }
            else
            {
                cSprite.Sprite_draw(m_pHero.pSpr, m_pHero.pEffectSpr, m_pHero.nAniNo, 0, nAdjX + nMoveX, nAdjY + nMoveY);
            }
        }
        else if (m_pHero.nAction == 13 || m_pHero.nAction == 15)
        {
            // 캐릭터 출력
            cSprite.Sprite_draw(m_pHero.pSpr, m_pHero.pEffectSpr, m_pHero.nAniNo, 0, nAdjX, nAdjY);
        }
        else if (m_pHero.nAction == 16 || m_pHero.nAction == 17)
        {
            // Blows show the reaction pose for the first 10 frames, then the action's own
            // animation.
            if (m_pHero.nBlowFrame < 10)
            {
                cSprite.Sprite_draw(m_pHero.pSpr, m_pHero.pEffectSpr, dieAni, 0, nAdjX, nAdjY);
            }
            else
            {
                cSprite.Sprite_draw(m_pHero.pSpr, m_pHero.pEffectSpr, m_pHero.nAniNo, 0, nAdjX, nAdjY);
            }
        }
        else if (m_pHero.nAction == 3)
        {
            // Death shows the reaction pose, then the death animation, then fades it out with
            // die_Alpha.
            if (m_pHero.nBlowFrame < 10)
            {
                cSprite.Sprite_draw(m_pHero.pSpr, m_pHero.pEffectSpr, dieAni, 0, nAdjX, nAdjY);
            }
            else if (m_pHero.nBlowFrame < nAniMaxFrame)
            {
                cSprite.Sprite_draw(m_pHero.pSpr, m_pHero.pEffectSpr, m_pHero.nAniNo, 0, nAdjX, nAdjY);
            }
            else
            {
                cSprite.Sprite_draw(m_pHero.pSpr, m_pHero.pEffectSpr, m_pHero.nAniNo, 0, nAdjX, nAdjY, die_Alpha);
            }
        }
        else if (m_pHero.nAction == 7)
        {
            // Afterimages are drawn before the hero.
            DashEffect_Draw();
            Dash_Draw(nAdjX, nAdjY);
        }
        else if (m_pHero.nState == 1)
        {
            Hero_Lift_Draw(nAdjX, nAdjY);
        }
        else if (SceneController.IsCurrentScene("script_scene"))
        {
            cSprite.ScriptSprite_drawAni(m_pHero.pSpr, m_pHero.pEffectSpr, m_pHero.nAniNo, m_pHero.pFrameInfo,
                                     nAdjX, nAdjY, m_pHero.pScpObj);
            // A finished script animation switches back to the stand animation and draws it in the
            // same frame, so no blank frame appears.
            if (m_pHero.pScpObj.nRepeat == 0 && m_pHero.pFrameInfo.nAniFrame < 0)
            {
                m_pHero.nAniNo = m_pHero.pScpObj.nStandAniNo;
                Util.SetFrameInfo(m_pHero.pFrameInfo, 0);
                m_pHero.pScpObj.nRepeat = 1;
                m_pHero.pScpObj.nStopFrame = -1;
                m_pHero.nAction = 0;

                cSprite.ScriptSprite_drawAni(m_pHero.pSpr, m_pHero.pEffectSpr, m_pHero.nAniNo, m_pHero.pFrameInfo,
                                     nAdjX, nAdjY, m_pHero.pScpObj);
            }
        }
        else
        {
            // The wing costume effect is enabled only around this draw and switched off
            // afterwards.
            cSprite.SetCostumeEffect(m_pHero.pSpr, pSlotInfo.nWing, m_pHero.nAngle, true);
            cSprite.Sprite_drawAni(m_pHero.pSpr, m_pHero.pEffectSpr, m_pHero.nAniNo, m_pHero.pFrameInfo,
                               nAdjX, nAdjY, 1, ptSprite);
            m_pHero.pSpr.pCostumeEffect.bDraw = false;
        }

        // Overlays are drawn on top of the body in a fixed order, and name and HP bars come last.
        SuckEffect.Instance.GiveSuckEffect_Draw(1, 0, nAdjX, nAdjY);

        // 캐릭터 감정표현 출력
        cSprite.Sprite_drawAni(GameGlobal.m_pEmotiSpr, null, m_pHero.pEmoticon.nAni,
                              m_pHero.pEmoticon.pFrameInfo, nAdjX, nAdjY - m_pHero.nHeight, m_pHero.pEmoticon.nRepeat);

        // 캐릭터 버프 처리 출력
        Hero_BuffEffect_Draw();

        // 스킬 이펙트 출력
        for (int i = 0; i < 3; i++)
        {
            HeroEffect_Draw(i);
        }

        // 캐스팅 이펙트 출력
        Casting_Effect_Draw();

        // 캐릭터 정보 출력
        if (SceneController.IsCurrentScene("script_scene") == true) return;
        _HeroInfo_Draw(nPosX, nPosY - m_pHero.nHeight);
        _HeroHP_Draw(nPosX, nPosY - m_pHero.nHeight);
    }

    private void _HeroInfo_Draw(int nPosX, int nPosY)
    {
        CGuildInfo guildInfo = GuildManager.Instance.m_pMyGuild;

        // 캐릭터 이름 출력
        cText.SetTextInfo(DefineColor.YELLOW, 14);
        cText.DrawText(pSlotInfo.pName, nPosX, nPosY - 30, TextAnchor.LowerCenter);

        // 길드 이름 출력
        if (guildInfo.nGuildDBID > 0)
        {
            int width;
            cText.SetTextInfo(DefineColor.GREEN, 14);
            width = cText.DrawTextWidth(guildInfo.pName, nPosX, nPosY - 10, TextAnchor.LowerCenter);
            // The flag is placed left of the centred guild name. For example, a width of 60 puts
            // it at nPosX - 50.
            IconPool.Instance.FlagIcon_Draw(guildInfo.nFlag, nPosX - ((width + 40) >> 1), nPosY - 30, 20);
        }
    }

    private void _HeroHP_Draw(int nPosX, int nPosY)
    {
        int nMapInfo = DataUtil.GetInfo(8, 0, cMap.m_nCurMap, 2);
        // Bars are hidden on map type 13 and outside game mode 0.
        if (nMapInfo == 13 || GameInfoManager.Instance.m_nGameMode != 0)
        {
            return;
        }

        int nCurHp = m_pHero.prCurHP.GetValue();
        int nMaxHp = m_pHero.pAbility.TotalHP;
        // Scales current HP to a 70-wide clip of the bar.
        int nClip = Util.GetClipValue(70, nCurHp, nMaxHp);
        int nCurMp = m_pHero.prCurMP.GetValue();
        int nMaxMp = m_pHero.pAbility.TotalMP;
        int nMpClip = Util.GetClipValue(70, nCurMp, nMaxMp);

        // Each bar is drawn as a full background first, then the clipped fill on top.
        cSprite.Sprite_draw(GameGlobal.m_pWarSpr, null, 5, 6, nPosX, nPosY - 10);
        cSprite.Sprite_Clipdraw(GameGlobal.m_pWarSpr, 5, 7, nPosX, nPosY - 10, nClip, 1);
        cSprite.Sprite_draw(GameGlobal.m_pWarSpr, null, 5, 8, nPosX, nPosY - 10);
        cSprite.Sprite_Clipdraw(GameGlobal.m_pWarSpr, 5, 9, nPosX, nPosY - 10, nMpClip, 1);
    }

    public void Hero_BuffEffect_Draw()
    {
        // Status effects are hidden in the script scene.
        if (SceneController.IsCurrentScene("script_scene"))
        {
            return;
        }

        int nCount = DataUtil.GetCount(12, 0);
        int nPosX = m_pHero.ptHero.x - cMap.ptScreenStart.x;
        int nPosY = m_pHero.ptHero.y - cMap.ptScreenStart.y;
        // Uses the height reduced by the current lift.
        int nHeight = Get_Hero_Height(true);

        for (int i = 0; i < nCount; i++)
        {
            CBuffInfo pHeroBuff = m_pHero.pSkillBuff[i];
            if (pHeroBuff.nRemainTime <= 0) continue;
            // Column 17 of an active skill buff selects the effect. Effects 21, 34 and 30 are
            // drawn at half height; others are not drawn.
            int nEffectAni = DataUtil.GetInfo(12, 0, i, 17);

            if (nEffectAni == 21) // 디펜스 UP
            {
                cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 54,
                                   pBuffFrameInfo[0], nPosX, nPosY - (nHeight >> 1), 1);
            }
            else if (nEffectAni == 34) // 2차 클래스 제공
            {
                cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 55,
                                   pBuffFrameInfo[3], nPosX, nPosY - (nHeight >> 1), 1);
            }
            else if (nEffectAni == 30) // 길마 권한
            {
                cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 58,
                                   pBuffFrameInfo[5], nPosX, nPosY - (nHeight >> 1), 1);
            }
        }

        CBuffInfo pSpecialBuff_1 = m_pHero.pSpecialBuff[0]; // 최고의 아가씨 버프
        if (pSpecialBuff_1.nRemainTime > 0)
        {
            cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 367,
                                   pBuffFrameInfo[4], nPosX, nPosY, 1);
        }

        if (m_pHero.nAllImmuneFrame > 0) // 무적
        {
            cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 249,
                                   pBuffFrameInfo[2], nPosX, nPosY, 1);
        }

        if (m_pHero.nReverseFrame > 0) // 조작 반전
        {
            cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 239,
                                   pBuffFrameInfo[10], nPosX, nPosY, 1);
        }

        if (m_pHero.nStunFrame > 0) // 기절
        {
            cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 240,
                                   pBuffFrameInfo[11], nPosX, nPosY, 1);
        }

        if (m_pHero.nHoldFrame > 0) // 포박
        {
            cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 242,
                                   pBuffFrameInfo[12], nPosX, nPosY, 1);
        }

        if (m_pHero.pWeaponDeBuff[0].nRemainTime > 0) // 스킬 사용 불가
        {
            cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 246,
                                   pWeaponFrameInfo[0], nPosX, nPosY - nHeight, 1);
        }

        if (m_pHero.pWeaponDeBuff[1].nRemainTime > 0) // 이동속도 감소
        {
            cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 243,
                                   pWeaponFrameInfo[1], nPosX, nPosY, 1);
        }

        if (m_pHero.pWeaponDeBuff[2].nRemainTime > 0) // 바리어
        {
            cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 240,
                                   pWeaponFrameInfo[2], nPosX, nPosY - nHeight, 1);
        }
    }

    public void Hero_Lift_Draw(int nPosX, int nPosY)
    {
        int nAngleDir = Util.Get_AngleToDir(m_pHero.nAngle);

        // While lifting, the shot reaction draws a fixed body frame, and other actions animate the
        // body.
        if (m_pHero.nAction == 2)
        {
            if (nAngleDir == 0) // 카메라 뒷방향.
            {
                cSprite.Sprite_draw(m_pHero.pSpr, m_pHero.pEffectSpr, m_pHero.nAniNo, 0, nPosX, nPosY, 0);
                cSprite.Sprite_drawAni(m_pHero.pLiftObj.pSpr, null, m_pHero.pLiftObj.nAniNo,
                                   m_pHero.pLiftObj.pFrameInfo, nPosX,
                                   nPosY - (m_pHero.nHeight / 3), 1);
            }
            else if (nAngleDir == 1) // 카메라 앞방향.
            {
                cSprite.Sprite_draw(m_pHero.pSpr, m_pHero.pEffectSpr, m_pHero.nAniNo, 0, nPosX, nPosY, 0);
                cSprite.Sprite_drawAni(m_pHero.pLiftObj.pSpr, null, m_pHero.pLiftObj.nAniNo,
                                   m_pHero.pLiftObj.pFrameInfo, nPosX - (m_pHero.pLiftObj.nWidth >> 1),
                                   nPosY - (m_pHero.nHeight / 3), 1);
            }
            else if (nAngleDir == 2) // 시점 정면.
            {
                // Facing direction 2 draws the lifted object first, so it appears behind, at two
                // thirds of the height. For example, a height of 90 puts it 60 above.
                cSprite.Sprite_drawAni(m_pHero.pLiftObj.pSpr, null, m_pHero.pLiftObj.nAniNo,
                                   m_pHero.pLiftObj.pFrameInfo, nPosX,
                                   nPosY - ((m_pHero.nHeight << 1) / 3), 1);
                cSprite.Sprite_draw(m_pHero.pSpr, m_pHero.pEffectSpr, m_pHero.nAniNo, 0, nPosX, nPosY, 0);
            }
            else
            {
                cSprite.Sprite_draw(m_pHero.pSpr, m_pHero.pEffectSpr, m_pHero.nAniNo, 0, nPosX, nPosY, 0);
                cSprite.Sprite_drawAni(m_pHero.pLiftObj.pSpr, null, m_pHero.pLiftObj.nAniNo,
                                   m_pHero.pLiftObj.pFrameInfo, nPosX + (m_pHero.pLiftObj.nWidth >> 1),
                                   nPosY - (m_pHero.nHeight / 3), 1);
            }
        }
        else
        {
            // The other directions draw the object after the body, a third up. It is shifted half
            // its width left for direction 1 and right for direction 3.
            if (nAngleDir == 0) // 카메라 뒷방향.
            {
                cSprite.Sprite_drawAni(m_pHero.pSpr, m_pHero.pEffectSpr, m_pHero.nAniNo, m_pHero.pFrameInfo,
                                   nPosX, nPosY, 1);
                cSprite.Sprite_drawAni(m_pHero.pLiftObj.pSpr, null, m_pHero.pLiftObj.nAniNo,
                                   m_pHero.pLiftObj.pFrameInfo, nPosX,
                                   nPosY - (m_pHero.nHeight / 3), 1);
            }
            else if (nAngleDir == 1) // 카메라 앞방향.
            {
                cSprite.Sprite_drawAni(m_pHero.pSpr, m_pHero.pEffectSpr, m_pHero.nAniNo, m_pHero.pFrameInfo,
                                   nPosX, nPosY, 1);
                cSprite.Sprite_drawAni(m_pHero.pLiftObj.pSpr, null, m_pHero.pLiftObj.nAniNo,
                                   m_pHero.pLiftObj.pFrameInfo, nPosX - (m_pHero.pLiftObj.nWidth >> 1),
                                   nPosY - (m_pHero.nHeight / 3), 1);
            }
            else if (nAngleDir == 2) // 시점 정면.
            {
                cSprite.Sprite_drawAni(m_pHero.pLiftObj.pSpr, null, m_pHero.pLiftObj.nAniNo,
                                   m_pHero.pLiftObj.pFrameInfo, nPosX,
                                   nPosY - ((m_pHero.nHeight << 1) / 3), 1);
                cSprite.Sprite_drawAni(m_pHero.pSpr, m_pHero.pEffectSpr, m_pHero.nAniNo, m_pHero.pFrameInfo,
                                   nPosX, nPosY, 1);
            }
            else
            {
                cSprite.Sprite_drawAni(m_pHero.pSpr, m_pHero.pEffectSpr, m_pHero.nAniNo, m_pHero.pFrameInfo,
                                   nPosX, nPosY, 1);
                cSprite.Sprite_drawAni(m_pHero.pLiftObj.pSpr, null, m_pHero.pLiftObj.nAniNo,
                                   m_pHero.pLiftObj.pFrameInfo, nPosX + (m_pHero.pLiftObj.nWidth >> 1),
                                   nPosY - (m_pHero.nHeight / 3), 1);
            }
        }
    }

    public void DashEffect_Draw()
    {
        // Oldest slots are drawn first, so newer afterimages overlap them.
        for (int i = 6; i >= 0; i--)
        {
            CDashEffect pDashEffect = m_pHero.pDashInfo.pDashEffect[i];
            if (pDashEffect.bEffect == false)
            {
                continue;
            }
            int nPosX = pDashEffect.ptPos.x - cMap.ptScreenStart.x;
            int nPosY = pDashEffect.ptPos.y - cMap.ptScreenStart.y;

            // Alpha fades by 10 per frame, from 40 down to 10 on frame 3.
            cSprite.Sprite_draw(m_pHero.pSpr, m_pHero.pEffectSpr, m_pHero.nAniNo, 0, nPosX, nPosY,
                              40 - (pDashEffect.nFrame * 10));
        }
    }

    public void Dash_Draw(int nPosX, int nPosY)
    {
        CDashInfo pDashInfo = m_pHero.pDashInfo;
        // The dash effect is drawn at its own world point, not at the hero.
        CPoint pt = pDashInfo.ptDash;
        int nPosX2 = pt.x - cMap.ptScreenStart.x;
        int nPosY2 = pt.y - cMap.ptScreenStart.y;

        // 공격 대쉬 출력
        if (m_pHero.nAngle < 90 || m_pHero.nAngle >= 270)
        {
            // 캐릭터 출력
            cSprite.Sprite_draw(m_pHero.pSpr, m_pHero.pEffectSpr, m_pHero.nAniNo, 0, nPosX, nPosY);

            // 대쉬 이펙트 출력
            cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 29, pDashInfo.pFrameInfo, nPosX2, nPosY2, 0);
        }
        else
        {
            // 대쉬 이펙트 출력
            cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 29, pDashInfo.pFrameInfo, nPosX2, nPosY2, 0);

            // 캐릭터 출력
            cSprite.Sprite_draw(m_pHero.pSpr, m_pHero.pEffectSpr, m_pHero.nAniNo, 0, nPosX, nPosY);
        }
    }

    public void Shadow_Draw()
    {
        int nMapInfo = DataUtil.GetInfo(8, 0, cMap.m_nCurMap, 2);
        // The shadow scale comes from the hero's width.
        int nZoom = Util.GetShadowZoom(m_pHero.nWidth);

        // The map info and zoom are read before the death check, but nothing is drawn for a dead
        // hero.
        if (m_pHero.bLive == false) return;

        // 자신의 그림자 출력
        if (nMapInfo == 13)
        {
            cSprite.Sprite_draw(PetBattle.Instance.m_pPetBattleSpr, null, 0, 8,
                      m_pHero.ptHero.x - cMap.ptScreenStart.x,
                      m_pHero.ptHero.y - cMap.ptScreenStart.y);
        }

        // The zoom is applied only to the shadow draw and reset right after, so later draws are
        // not scaled.
        cGraphics.Set_ZoomEffect(200, m_pHero.ptHero.x - cMap.ptScreenStart.x, m_pHero.ptHero.y - cMap.ptScreenStart.y,
                                 0, nZoom, nZoom, 100);
        cSprite.Sprite_draw(GameGlobal.m_pCommonSpr, null, 7, 0, m_pHero.ptHero.x - cMap.ptScreenStart.x,
                            m_pHero.ptHero.y - cMap.ptScreenStart.y);
        cGraphics.ZoomEffect_Init();
        // The rotating direction marker appears only in the game scene.
        if( SceneController.IsCurrentScene("game_scene") )
        {
            cSprite.RotateSprite_drawAni(GameGlobal.m_pCommonSpr, 16,
                                pDirFrameInfo, m_pHero.ptHero.x - cMap.ptScreenStart.x,
                                m_pHero.ptHero.y - cMap.ptScreenStart.y, 1, m_pHero.nAngle);
        }
    }

    public void HeroEffect_Draw(int nKind)
    {
        // Skill effects are not drawn in the script scene.
        if ("script_scene".Equals(SceneManager.GetActiveScene().name))
        {
            return;
        }

        int nPosX = m_pHero.ptHero.x - cMap.ptScreenStart.x;
        int nPosY = m_pHero.ptHero.y - cMap.ptScreenStart.y;

        // The kind selects both the animation number and its own frame state.
        cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, nEffectAniNo[nKind], pEffectFrameInfo[nKind],
                               nPosX, nPosY, 0);
    }

    public void Casting_Effect_Draw()
    {
        CCasting pCasting = m_pHero.pFrameInfo.pCasting;

        // The casting effect is placed using the height reduced by the current lift.
        int nHeight = Get_Hero_Height(true);
        int nPosX = m_pHero.ptHero.x - cMap.ptScreenStart.x;
        int nPosY = m_pHero.ptHero.y - cMap.ptScreenStart.y;

        cGraphics.Casting_Effect_Draw(pCasting, pCastFrameInfo, pCastFrameInfo2, nHeight, nPosX, nPosY);
    }

    public void RaidInfo_Memset()
    {
        // Cleared at the start of each Object_Proc before new data is copied in.
        m_pRaidMyInfo.Memset();
    }

    public void SendRaidMyInfo()
    {
        // A dead hero sends a single death message, guarded by bDieSend, and no position updates.
        if (m_pHero.bLive == false)
        {
            if (m_pHero.bDieSend == false)
            {
                m_pHero.bDieSend = true;
                RaidDieProtocol protocol = (RaidDieProtocol)ProtocolFactory.Create(1008);
                Singleton<RealTimeNetwork>.Instance.SendProtocol(protocol);
            }
            return;
        }

        // Alive, the report is refilled from current state right before sending.
        SetRaidMyInfo();
        RaidInfoProtocol _RaidInfo = (RaidInfoProtocol)ProtocolFactory.Create(1007);
        _RaidInfo.pSendUserInfo = m_pRaidMyInfo;
        Singleton<RealTimeNetwork>.Instance.SendProtocol(_RaidInfo);
    }

    public void SetRaidMyInfo()
    {
        CPoint _CurPos = m_pHero.ptHero;
        // During an attack, the report carries the attack step. Any other action sends the skill
        // number, which is -1 when no skill is running.
        if (m_pHero.nAction == 4)
        {
            m_pRaidMyInfo.CopyToInfo(0, CAccountInfo.CurrentID, _CurPos.x, _CurPos.y,
                                          m_pHero.nAction, m_pHero.pAttackInfo.nAttackType, m_pHero.nAngle);
        }
        else
        {
            m_pRaidMyInfo.CopyToInfo(0, CAccountInfo.CurrentID, _CurPos.x, _CurPos.y,
                                          m_pHero.nAction, m_pHero.pAttackInfo.nSkillNo, m_pHero.nAngle);
        }
    }

    public void SetRaidMyDamage(long nTargetID, int nDmgKind, int nDmgValue)
    {
        // Adds a damage entry to the report for the given target.
        m_pRaidMyInfo.CopyToDamage(1, nTargetID, nDmgKind, nDmgValue);
    }

    public void SetHeroHPInfo(int DmgType, int Dmg)
    {
        // Damage to a dead or dying hero is ignored, so death is handled only once.
        if (m_pHero.bLive == false || m_pHero.nAction == 3)
        {
            return;
        }

        int nCount = m_pHero.prCurHP.GetValue();
        nCount -= Dmg;

        // HP is clamped at 0. Reaching 0 enters death, starts the blow timer that Hero_Frame_Proc
        // uses to finish the death animation, stops auto attack and kills the summons.
        if (nCount <= 0)
        {
            nCount = 0;
            m_pHero.nBlowFrame = 0;
            Hero_SetState(3, m_pHero.nAngle);
            cAutoAttack.AutoAttack_Reset();
            cCharSummon.Summon_Die(CAccountInfo.CurrentID);
            // When this death brings the alive-friend count to 0, the dungeon fails.
            if (--RealTimeDungeonManager.Instance.m_nAliveFriend == 0)
            {
                RealTimeDungeonManager.Instance.DungeonFail();
            }
        }

        // HP is stored after the death check, and the damage number is shown even for the killing
        // blow.
        m_pHero.prCurHP.SetValue(nCount);
        int height = Get_Hero_Height(true);
        Damage.Instance.Set_RaidDamageEffect(DmgType, Dmg, m_pHero.ptHero, height);
        Damage.Instance.RaidDamageSound(DmgType);
    }
}
