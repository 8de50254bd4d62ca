/*
 * Runs the single companion pet that follows the hero, held in one shared m_pPet record. Each
 * frame Object_Proc re-syncs with the equipped pet through Pet_Setting, then runs a small state
 * machine: roaming near the hero, following a monster target, or walking back along a searched
 * path. When its speed counter drops below zero it starts an attack, and on attack frames it does
 * a melee check, fires a projectile or places an area effect. It then applies the animation's own
 * per-frame displacement. Movement goes in steps of up to 16 units, checked against 32-unit tiles,
 * and Initialize must run first because every method uses the singleton references it caches.
 */
using UnityEngine;

public class Pet {
    /// <summary>
    /// Created on first access to Instance; the constructor is empty, so Initialize is still needed
    /// before any other method is used.
    /// </summary>
    private static Pet _instance;
    public static Pet Instance {
        get {
            if (_instance == null) {
                _instance = new Pet();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Cached singletons, null until Initialize runs.
    /// </summary>
    private ForceSprite cSprite;
    private Inventory cInventory;
    private Map cMap;
    private PetManager cPetManager;
    private Hero cHero;
    private MapObject cMapObject;
    private Util cUtil;
    private Graphics cGraphics;
    private Monster cMonster;
    private Distance cDistance;
    private Appoint cAppoint;
    private SelectEffect cSelectEffect;

    /// <summary>
    /// All live pet state (position, state, action, animation number, target index, path, frame
    /// counters) sits here and is shared by every method below.
    /// </summary>
    public CPetObj m_pPet = new CPetObj();
    public byte[] m_pPetInfo = new byte[13];

    /// <summary>
    /// Scratch value reset by ActionValue_Init before each attack and then copied into projectile
    /// or area-effect slots, so each shot keeps its own copy.
    /// </summary>
    private CActionValue pActionValue = new CActionValue();

    /// <summary>
    /// Candidate position tested by Pet_Moveable_Check; the pet only moves if that check commits it
    /// through Pet_SetPos.
    /// </summary>
    private CPoint ptPetPos = new CPoint();

    /// <summary>
    /// Filled by GetDistanceEffect with the projectile's spawn offset, which Set_Distance adds to
    /// the pet position.
    /// </summary>
    private CPoint ptEffect = new CPoint();

    /// <summary>
    /// The methods compare nState with the literals 0, 1 and 2 rather than these names.
    /// </summary>
    public const int PET_STATE_ROAMING = 0;

    public const int PET_STATE_FOLLOW = 1;

    public const int PET_STATE_RETURN = 2;

    public const int PET_STATE_CUTSEEN = 3;

    public void Initialize() {
        cSprite = ForceSprite.Instance;
        cInventory = Inventory.Instance;
        cMap = Map.Instance;
        cPetManager = PetManager.Instance;
        cHero = Hero.Instance;
        cMapObject = MapObject.Instance;
        cUtil = Util.Instance;
        cGraphics = Graphics.Instance;
        cMonster = Monster.Instance;
        cDistance = Distance.Instance;
        cAppoint = Appoint.Instance;
        cSelectEffect = SelectEffect.Instance;
    }

    /// <summary>
    /// Registers 16 sort slots, m_pSort[161] through m_pSort[176], with kind 5 and sub-indices 0 to
    /// 15, then clears the path finder used by Pet_Return.
    /// </summary>
    public void Pet_SortInit() {
        int num = 161;
        for (int i = 0; i < 16; i++) {
            cMap.Set_ObjectSort_Info(cMap.m_pSort[num + i], 5, 0, i);
        }

        Util.FindPath_Init(m_pPet.pFindPath);
    }

    /// <summary>
    /// Zeroing nPetDBID and nCode makes the next Pet_Setting treat any equipped pet as new and
    /// reload its sprites.
    /// </summary>
    public void Pet_Release() {
        m_pPet.bLive = false;
        m_pPet.nCode = 0;
        m_pPet.nNextCode = 0;
        m_pPet.nPetDBID = 0L;
        m_pPet.pPetInfo = null;
        TextureLoader.Release(m_pPet.pSpr.pImg[0]);
        TextureLoader.Release(m_pPet.pEffectSpr.pImg[0]);
    }

    /// <summary>
    /// Called every frame with bMapLoad false from Object_Proc, so its early returns are what keep
    /// that per-frame call cheap.
    /// </summary>
    public void Pet_Setting(bool bMapLoad) {
        int info = DataUtil.GetInfo(8, 0, GameGlobal.m_pSlotInfo.nCurMap, 2);
        if (info == 6 || info == 8 || info == 14 || info == 15 || info == 16 || info == 18 ||
            DungeonBossManager.Instance.m_nBossMode != 0) {
            // On these map kinds or during boss mode the pet is left as it is, neither released
            // nor refreshed.
            return;
        }

        CPetInfo normalEquipPet = cInventory.GetNormalEquipPet(0);
        if (normalEquipPet == null) {
            Pet_Release();
            return;
        }

        // Same pet still equipped and no map load: nothing to redo, so position, state and
        // animation continue undisturbed.
        if (!bMapLoad && m_pPet.nPetDBID == normalEquipPet.nDBID) {
            return;
        }

        // Zoom percent for this pet code, with 0 meaning 100. Example: sprite width 40 and value
        // 150 give nWidth 40*150/100 = 60; Object_Draw reads the same value.
        int info2 = DataUtil.GetInfo(normalEquipPet.Code, 8);
        if (info2 == 0) {
            info2 = 100;
        }

        CMonSprInfo monsterSpriteNo = Monster.GetMonsterSpriteNo(normalEquipPet.nMonsterCode);
        // Sprites reload only when the pet code changes, so a different pet with the same code
        // keeps the already loaded images.
        if (m_pPet.nCode != normalEquipPet.Code) {
            SpriteLoader.LoadSprite(m_pPet.pSpr, AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.MONSTER),
                $"msd_z_{monsterSpriteNo.nSprNo:D3}", $"z_{monsterSpriteNo.nImgNo:D3}");
            SpriteLoader.LoadSprite(m_pPet.pEffectSpr,
                AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.MONSTER), $"msd_zn_{monsterSpriteNo.nImgNo:D3}",
                $"zn_{monsterSpriteNo.nImgNo:D3}");
        }

        m_pPet.pPetInfo = normalEquipPet;
        m_pPet.nPetDBID = normalEquipPet.nDBID;
        m_pPet.nCode = normalEquipPet.Code;
        m_pPet.nClass = normalEquipPet.prClass.GetValue();
        m_pPet.nEnchant = normalEquipPet.prEnchant.GetValue();
        m_pPet.nTranscend = normalEquipPet.prTranscend.GetValue();
        m_pPet.nWidth = Util.GetObjectWidth(m_pPet.pSpr, 0) * info2 / 100;
        m_pPet.nHeight = Util.GetObjectHeight(m_pPet.pSpr, 0) * info2 / 100;
        m_pPet.bLive = true;
        m_pPet.nCurHP = cPetManager.Get_PetInfo_Total(normalEquipPet, 7);
        // Attack cooldown in frames, decremented each frame by Pet_Frame_Proc; an attack may start
        // once it is below zero.
        m_pPet.nSpeedFrame = Get_PetSpeedFrame();
        // A fresh pet starts roaming with a random heading, placed one unit above the hero.
        Pet_SetState(0, Pet_RandAngle());
        Pet_SetPos(cHero.m_pHero.ptHero.x, cHero.m_pHero.ptHero.y - 1);
        Util.AttackInfo_Init(m_pPet.pAttackInfo);
        cMap.Set_ObjectSort_Info(5, 0, 0, m_pPet.ptPet);
    }

    /// <summary>
    /// Maps the pet code to a monster code (field 0), reads that monster's value 21 and shifts it
    /// right by 5, dividing by 32 with the remainder dropped. Example: 330 gives 10 frames.
    /// </summary>
    public int Get_PetSpeedFrame() {
        int info = DataUtil.GetInfo(m_pPet.nCode, 0);
        int monInfo = MonsterHelper.GetMonInfo(info, 21, 0, 0);
        return monInfo >> 5;
    }

    public void Pet_SetPos(int nPosX, int nPosY) {
        Util.SetPoint(m_pPet.ptPet, nPosX, nPosY);
    }

    /// <summary>
    /// Every state except follow (1) drops the target. The walk action is forced only when not
    /// already walking, so an already walking pet keeps its animation frame and ignores nAngle
    /// here.
    /// </summary>
    public void Pet_SetState(int nState, int nAngle) {
        if (nState != 1) {
            m_pPet.nTarget = -1;
        }

        if (m_pPet.nAction != 1) {
            Pet_SetAction(1, nAngle);
        }

        m_pPet.nState = nState;
    }

    /// <summary>
    /// Resets the frame counters, so the new action's animation starts from its first frame, and
    /// recomputes the animation number through Pet_SetAngle.
    /// </summary>
    public void Pet_SetAction(int nAction, int nAngle) {
        m_pPet.nAction = nAction;
        Util.FrameInfo_Init(m_pPet.pFrameInfo);
        Pet_SetAngle(nAngle);
    }

    /// <summary>
    /// The animation number is the sprite's base index for the action plus a direction offset from
    /// the angle. The stored angle is reduced modulo 360, and C# keeps the sign, so -90 stays -90.
    /// Clearing nCurAttack restarts the hit count.
    /// </summary>
    public void Pet_SetAngle(int nAngle) {
        int[] nAct = m_pPet.pSpr.nAct;
        int nAction = m_pPet.nAction;
        int nDir = Util.Get_AngleToDir(nAngle);
        m_pPet.nAngle = nAngle % 360;
        m_pPet.pAttackInfo.nCurAttack = 0;
        m_pPet.nAniNo = nAct[nAction] + nDir;
    }

    /// <summary>
    /// An existing target is kept. A new one is taken only by a live pet with none, and Pet_Roaming
    /// then switches to follow.
    /// </summary>
    public void Pet_SetTarget(int nIndex) {
        if (!m_pPet.bLive) {
            return;
        }

        if (m_pPet.nTarget < 0) {
            m_pPet.nTarget = nIndex;
        }
    }

    /// <summary>
    /// Searches at 80% of the given range, e.g. 200 becomes 160. A non-negative result is used as
    /// the new facing angle.
    /// </summary>
    public bool SearchTarget(int nRange) {
        int num = nRange * 8 / 10;
        int num2 = Range_Mon_Check(num);
        if (num2 >= 0) {
            Pet_SetAngle(num2);
            return true;
        }

        return false;
    }

    public int Range_Mon_Check(int nRange) {
        // If the target no longer passes MonTargetCheck, the pet turns toward the hero and falls
        // back to roaming, which also clears nTarget. It returns -1, so SearchTarget reports no
        // target.
        CMonObj cMonObj = cMonster.m_pMon[m_pPet.nTarget];
        if (!cMonster.MonTargetCheck(cMonObj, 3, 0)) {
            int nAngle = Util.Get_CalcuAngle(m_pPet.ptPet, cHero.m_pHero.ptHero, m_pPet.nAngle);
            Pet_SetState(0, nAngle);
            return -1;
        }

        return Util.Check_Range(nRange, m_pPet.ptPet, cMonObj.ptMon, m_pPet.nAngle);
    }

    /// <summary>
    /// Melee hit test: counts one attack, and adds the target to the map's target list only if it
    /// lies within nRange and inside the nRangeAngle cone around the facing angle.
    /// </summary>
    public void Range_Mon_Check(int nRange, int nRangeAngle) {
        CMonObj cMonObj = cMonster.m_pMon[m_pPet.nTarget];
        CAttackInfo pAttackInfo = m_pPet.pAttackInfo;
        if (!cMonster.MonTargetCheck(cMonObj, 3, 0)) {
            return;
        }

        Util.ActionValue_Init(pActionValue);
        pAttackInfo.nCurAttack++;
        if (Util.Check_AttackRange(nRange, nRangeAngle, m_pPet.nAngle, m_pPet.ptPet, cMonObj.ptMon)) {
            cMap.Set_TargetList(3, 0, pAttackInfo, 5, m_pPet.nTarget, m_pPet.nAngle, pActionValue);
        }
    }

    /// <summary>
    /// Fires one projectile, only on attack frames (nAtkFrame above 0), on the first pass of a
    /// repeated frame and while a target exists. The same guard appears in Set_Appoint and
    /// Target_Proc.
    /// </summary>
    public void Set_Distance() {
        int nAtkFrame = m_pPet.pSpr.pSprAni[m_pPet.nAniNo].pActionValue[m_pPet.pFrameInfo.nAniFrame].nAtkFrame;
        if (nAtkFrame <= 0 || m_pPet.pFrameInfo.nRepeatCount != 0 || m_pPet.nTarget < 0) {
            return;
        }

        CAttackInfo pAttackInfo = m_pPet.pAttackInfo;
        int info = DataUtil.GetInfo(m_pPet.nCode, 0);
        int info2 = DataUtil.GetInfo(info, 23);
        int info3 = DataUtil.GetInfo(info, 24);
        int info4 = DataUtil.GetInfo(info, 25);
        CEffectGroup cEffectGroup = m_pPet.pSpr.pSprAni[m_pPet.nAniNo].pEffectGroup[m_pPet.pFrameInfo.nAniFrame];
        int nAngle = m_pPet.nAngle;
        Util.ActionValue_Init(pActionValue);
        // Incremented before a free slot is found, so if all 200 slots are busy the attack is
        // counted but nothing is fired.
        pAttackInfo.nCurAttack++;
        int distanceEffect = cDistance.GetDistanceEffect(cEffectGroup, ptEffect, false);
        for (int i = 0; i < 200; i++) {
            // This local shadows the field of the same name, hence the explicit this.cDistance on
            // the pool access.
            CDistance cDistance = this.cDistance.m_pDistance[i];
            if (!cDistance.bShot) {
                cDistance.pSpr = m_pPet.pEffectSpr;
                cDistance.nKind = 0;
                cDistance.nAttacker = 3;
                cDistance.nAttackerIndex = 0;
                cDistance.nAniNo = distanceEffect;
                Util.FrameInfo_Init(cDistance.pFrameInfo);
                Util.Memset(cDistance.nTarget, 0);
                Util.Memset(cDistance.nTargetIndex, 0);
                cDistance.nCurTarget = 0;
                cDistance.nMaxTarget = 1;
                Util.SetPoint(cDistance.ptPos, m_pPet.ptPet, ptEffect);
                // Velocity is speed times sin and minus cos of the angle in degrees, so 0 moves up
                // the screen (negative y). Example: angle 90 and speed 12 give ptMove (12, 0).
                cDistance.ptMove.x = Util.ROUND_OFF(Util.Get_MathSin(nAngle) * info3);
                cDistance.ptMove.y = Util.ROUND_OFF(-(Util.Get_MathCos(nAngle) * info3));
                cDistance.nTickMove = info3;
                cDistance.nTotalMove = 0;
                cDistance.nRange = info2;
                cDistance.nSize = info4;
                cDistance.nAngle = nAngle;
                cDistance.bShot = true;
                cDistance.nShotFrame = 0;
                Util.SetActionValue(cDistance.pActionValue, pActionValue);
                Util.SetAttackInfo(cDistance.pAttackInfo, pAttackInfo);
                break;
            }
        }
    }

    /// <summary>
    /// Places an area effect either on the target or, if the target is out of range, at full range
    /// in its direction.
    /// </summary>
    public void Set_Appoint() {
        int nAtkFrame = m_pPet.pSpr.pSprAni[m_pPet.nAniNo].pActionValue[m_pPet.pFrameInfo.nAniFrame].nAtkFrame;
        if (nAtkFrame <= 0 || m_pPet.pFrameInfo.nRepeatCount != 0 || m_pPet.nTarget < 0) {
            return;
        }

        int nAniNo = -1;
        CAttackInfo pAttackInfo = m_pPet.pAttackInfo;
        int info = DataUtil.GetInfo(m_pPet.nCode, 0);
        int info2 = DataUtil.GetInfo(info, 23);
        int info3 = DataUtil.GetInfo(info, 25);
        CEffectGroup cEffectGroup = m_pPet.pSpr.pSprAni[m_pPet.nAniNo].pEffectGroup[m_pPet.pFrameInfo.nAniFrame];
        // Scans the frame's back and front effects together for the first one flagged as the shot,
        // whose animation the area effect uses.
        int num = cEffectGroup.nBackCount + cEffectGroup.nFrontCount;
        CMonObj pMonObj = cMonster.m_pMon[m_pPet.nTarget];
        // A negative result means out of range, which selects the fallback position below.
        int num2 = Util.Check_Range(info2, m_pPet.ptPet, pMonObj.ptMon, m_pPet.nAngle);
        int num3 = Util.Get_CalcuAngle(m_pPet.ptPet, pMonObj.ptMon, m_pPet.nAngle);
        Util.ActionValue_Init(pActionValue);
        pAttackInfo.nCurAttack++;
        for (int i = 0; i < num; i++) {
            CEffectInfo cEffectInfo = cEffectGroup.pEffectInfo[i];
            if (cEffectInfo.nShoot == 1) {
                nAniNo = cEffectInfo.nAniNo;
                break;
            }
        }

        for (int j = 0; j < 40; j++) {
            CAppoint cAppoint = this.cAppoint.m_pAppoint[j];
            if (!cAppoint.bShot) {
                cAppoint.pSpr = m_pPet.pEffectSpr;
                cAppoint.nAttacker = 3;
                cAppoint.nAttackerIndex = 0;
                cAppoint.nAniNo = nAniNo;
                cAppoint.nAniCnt = cAppoint.pSpr.pSprAni[nAniNo].nCnt;
                Util.FrameInfo_Init(cAppoint.pFrameInfo);
                if (num2 < 0) {
                    // Full-range point along the angle toward the target. Example: range 100 and
                    // angle 90 put it 100 units to the right of the pet.
                    cAppoint.ptPos.x = m_pPet.ptPet.x + Util.ROUND_OFF(Util.Get_MathSin(num3) * info2);
                    cAppoint.ptPos.y = m_pPet.ptPet.y + Util.ROUND_OFF(-(Util.Get_MathCos(num3) * info2));
                } else {
                    cAppoint.ptPos.x = pMonObj.ptMon.x;
                    cAppoint.ptPos.y = pMonObj.ptMon.y;
                }

                cAppoint.nSize = info3;
                cAppoint.nZoom = 100;
                cAppoint.bShot = true;
                cAppoint.nRepeat = 0;
                cAppoint.nAngle = num3;
                Util.SetActionValue(cAppoint.pActionValue, pActionValue);
                Util.SetAttackInfo(cAppoint.pAttackInfo, pAttackInfo);
                break;
            }
        }
    }

    public void Pet_Frame_Proc() {
        m_pPet.nSpeedFrame--;
    }

    /// <summary>
    /// Per-frame update. It first syncs the equipped pet and counts down the cooldown, then reacts
    /// to a finished animation, then runs per-action and per-state behaviour, and last applies
    /// sprite-driven movement.
    /// </summary>
    public void Object_Proc() {
        Pet_Setting(false);
        if (!m_pPet.bLive) {
            return;
        }

        Pet_Frame_Proc();
        int info = DataUtil.GetInfo(m_pPet.nCode, 0);
        // Field 22 picks the attack kind used below (1 melee, 2 projectile, 3 area effect), and
        // field 23 is the attack range.
        int info2 = DataUtil.GetInfo(info, 22);
        int info3 = DataUtil.GetInfo(info, 23);
        // The frame index ran past the last frame (nCnt - 1), so the animation has ended. The pet
        // drops to action 0 and picks what to do next from its state.
        if (m_pPet.pFrameInfo.nAniFrame > m_pPet.pSpr.pSprAni[m_pPet.nAniNo].nCnt - 1) {
            Pet_SetAction(0, m_pPet.nAngle);
            if (m_pPet.nState == 0) {
                Pet_Roaming();
            } else if (m_pPet.nState == 1) {
                if (SearchTarget(info3)) {
                    if (m_pPet.nSpeedFrame < 0) {
                        Pet_Attack(m_pPet.nAngle);
                    } else {
                        Pet_SetAction(0, m_pPet.nAngle);
                    }
                } else {
                    Pet_Follow();
                }
            } else if (m_pPet.nState == 2) {
                Pet_Return();
            }
        }

        // While the attack action plays, its handler runs every frame but acts only on attack
        // frames.
        if (m_pPet.nAction == 4) {
            switch (info2) {
                case 1:
                    Target_Proc();
                    break;
                case 2:
                    Set_Distance();
                    break;
                case 3:
                    Set_Appoint();
                    break;
            }
        } else if (m_pPet.nState == 0) {
            if (m_pPet.nAction == 1) {
                Pet_Roaming();
            }
        } else if (m_pPet.nState == 2) {
            Pet_Return();
        } else if (m_pPet.nState == 1 && (m_pPet.nAction == 0 || m_pPet.nAction == 1)) {
            if (SearchTarget(info3)) {
                if (m_pPet.nSpeedFrame < 0) {
                    Pet_Attack(m_pPet.nAngle);
                } else if (m_pPet.nAction == 1) {
                    Pet_SetAction(0, m_pPet.nAngle);
                }
            } else {
                Pet_Follow();
            }
        }

        Pet_SpriteMove();
    }

    /// <summary>
    /// Starting an attack restarts the cooldown from the table value.
    /// </summary>
    public void Pet_Attack(int nAngle) {
        Pet_SetAction(4, nAngle);
        m_pPet.nSpeedFrame = Get_PetSpeedFrame();
    }

    /// <summary>
    /// Applies the current animation frame's built-in displacement. nMoveX takes priority over
    /// nMoveY, and the offset is turned into a world angle relative to the facing direction given
    /// by Get_AngleToDir.
    /// </summary>
    public void Pet_SpriteMove() {
        int num = m_pPet.pSpr.pSprAni[m_pPet.nAniNo].nMoveX[m_pPet.pFrameInfo.nAniFrame];
        int num2 = m_pPet.pSpr.pSprAni[m_pPet.nAniNo].nMoveY[m_pPet.pFrameInfo.nAniFrame];
        int nDir = Util.Get_AngleToDir(m_pPet.nAngle);
        // Skipped on repeat passes of a frame so the displacement is applied once per frame, and
        // skipped when the frame has no displacement.
        if (m_pPet.pFrameInfo.nRepeatCount != 0 || (num == 0 && num2 == 0)) {
            return;
        }

        int num4;
        int nAngle;
        if (num != 0) {
            if (nDir == 0) {
                if (num < 0) {
                    nAngle = m_pPet.nAngle + 90;
                } else {
                    nAngle = m_pPet.nAngle - 90;
                }
            } else if (nDir == 1) {
                if (num < 0) {
                    nAngle = m_pPet.nAngle;
                } else {
                    nAngle = (m_pPet.nAngle + 180) % 360;
                }
            } else if (nDir == 2) {
                if (num < 0) {
                    nAngle = (m_pPet.nAngle + 270) % 360;
                } else {
                    nAngle = (m_pPet.nAngle + 90) % 360;
                }
            } else if (num < 0) {
                nAngle = m_pPet.nAngle + 180;
            } else {
                nAngle = m_pPet.nAngle;
            }

            num4 = num;
        } else {
            if (nDir == 0) {
                if (num2 < 0) {
                    nAngle = (m_pPet.nAngle + 180) % 360;
                } else {
                    nAngle = m_pPet.nAngle;
                }
            } else if (nDir == 1) {
                if (num2 < 0) {
                    nAngle = (m_pPet.nAngle + 90) % 360;
                } else {
                    nAngle = m_pPet.nAngle - 180;
                }
            } else if (nDir == 2) {
                if (num2 < 0) {
                    nAngle = m_pPet.nAngle;
                } else {
                    nAngle = (m_pPet.nAngle + 180) % 360;
                }
            } else if (num2 < 0) {
                nAngle = (m_pPet.nAngle + 270) % 360;
            } else {
                nAngle = m_pPet.nAngle + 90;
            }

            num4 = num2;
        }

        double num5 = Util.Get_MathSin(nAngle);
        double num6 = 0 - Util.Get_MathCos(nAngle);
        // Example: an offset of 40 gives two 16-unit steps and a remainder of 8. Each step starts
        // from the position the previous one committed.
        int num7 = Util.ABS(num4) / 16;
        int num8 = Util.ABS(num4) - num7 * 16;
        for (int i = 0; i < num7; i++) {
            int num9 = Util.ROUND_OFF(num5 * 16.0);
            int num10 = Util.ROUND_OFF(num6 * 16.0);
            ptPetPos.x = m_pPet.ptPet.x + num9;
            ptPetPos.y = m_pPet.ptPet.y + num10;
            // Move type 2 has no sidestep fallback, so the first blocked step ends the movement.
            if (!Pet_Moveable_Check(ptPetPos, 2)) {
                return;
            }
        }

        if (num8 != 0) {
            int num11 = Util.ROUND_OFF(num5 * num8);
            int num12 = Util.ROUND_OFF(num6 * num8);
            ptPetPos.x = m_pPet.ptPet.x + num11;
            ptPetPos.y = m_pPet.ptPet.y + num12;
            Pet_Moveable_Check(ptPetPos, 2);
        }
    }

    /// <summary>
    /// Keeps the pet within 64 to 320 units of the hero. Example: at 200 it walks, at 40 it idles
    /// facing the hero, at 400 it switches to returning along a searched path.
    /// </summary>
    public void Pet_Roaming() {
        int num = cHero.Get_HeroMove_Speed();
        CPoint ptHero = cHero.m_pHero.ptHero;
        CPoint ptPet = m_pPet.ptPet;
        int num2 = (int)Util.Get_CalcuDistance(ptPet, ptHero);
        int num3 = Util.Get_CalcuAngle(ptPet, ptHero, m_pPet.nAngle);
        int num4 = 64;
        int num5 = 320;
        if (num2 > num5) {
            // Pet_SetState also forces the walk action, so the move at the end of this method
            // still runs on this frame.
            Pet_SetState(2, num3);
            cMap.PathSearch(m_pPet.pFindPath, ptPet, ptHero);
        } else {
            if (num2 < num4) {
                Pet_SetAction(0, num3);
            } else if (m_pPet.nAction != 1) {
                // The heading is taken from the hero's position only when walking starts; a pet
                // already walking keeps its previous angle here.
                Pet_SetAction(1, num3);
            }

            // Any target set through Pet_SetTarget turns roaming into following that monster.
            if (m_pPet.nTarget >= 0) {
                CMonObj cMonObj = cMonster.m_pMon[m_pPet.nTarget];
                num3 = Util.Get_CalcuAngle(ptPet, cMonObj.ptMon, m_pPet.nAngle);
                Pet_SetState(1, num3);
            }
        }

        if (m_pPet.nAction == 1) {
            // Moves at the hero's own speed with move type 0, which sidesteps through
            // Pet_MoveablePos when blocked.
            Pet_MoveValue(m_pPet.nAngle, num, 0);
        }
    }

    /// <summary>
    /// Chases the target at hero speed. With no target, or a target that is dead or in action 3, it
    /// goes back to roaming, turned toward the hero in the latter case.
    /// </summary>
    public void Pet_Follow() {
        if (m_pPet.nTarget < 0) {
            Pet_SetState(0, m_pPet.nAngle);
            return;
        }

        CMonObj cMonObj = cMonster.m_pMon[m_pPet.nTarget];
        int num = cHero.Get_HeroMove_Speed();
        int num2 = Util.Get_CalcuAngle(m_pPet.ptPet, cMonObj.ptMon, m_pPet.nAngle);
        if (!cMonObj.bLive || cMonObj.nAction == 3) {
            num2 = Util.Get_CalcuAngle(m_pPet.ptPet, cHero.m_pHero.ptHero, m_pPet.nAngle);
            Pet_SetState(0, num2);
            return;
        }

        if (m_pPet.nAction != 1) {
            Pet_SetAction(1, num2);
        } else {
            Pet_MoveValue(m_pPet.nAngle, num, 0);
        }
    }

    /// <summary>
    /// Walks the searched path from high indices toward 0, ptPos[nIndex] being the current node and
    /// ptPos[nIndex - 1] the next. With 32/16 each segment takes two frames: frame 1 moves halfway,
    /// frame 2 snaps to the next node.
    /// </summary>
    public void Pet_Return() {
        CFindPath pFindPath = m_pPet.pFindPath;
        int num = 16;
        // Both values are constants, so num2 is always 2 and the check on it further down always
        // holds.
        int num2 = 32 / num;
        // The first call after entering this state only ensures the walk action and moves nothing.
        if (m_pPet.nAction != 1) {
            Pet_SetAction(1, m_pPet.nAngle);
            return;
        }

        pFindPath.nFrame++;
        if (pFindPath.nFrame < num2) {
            if (pFindPath.nIndex < 1) {
                Pet_SetState(0, m_pPet.nAngle);
                return;
            }

            CPoint cPoint = pFindPath.ptPos[pFindPath.nIndex];
            CPoint cPoint2 = pFindPath.ptPos[pFindPath.nIndex - 1];
            while (true) {
                // Nodes with a negative coordinate are skipped. If that leaves fewer than two
                // nodes, the pet goes back to roaming.
                if (cPoint2.x < 0 || cPoint2.y < 0 || cPoint.x < 0 || cPoint.y < 0) {
                    pFindPath.nIndex--;
                    if (pFindPath.nIndex < 1) {
                        Pet_SetState(0, m_pPet.nAngle);
                        return;
                    }

                    cPoint = pFindPath.ptPos[pFindPath.nIndex];
                    cPoint2 = pFindPath.ptPos[pFindPath.nIndex - 1];
                    continue;
                }

                break;
            }

            int nAngle = Util.Get_CalcuAngle(m_pPet.ptPet, cPoint2, m_pPet.nAngle);
            Pet_SetAngle(nAngle);
            // Example: from (0,0) to (32,0) with nFrame 1 gives (16,0).
            Util.SetPoint(m_pPet.ptPet, cPoint.x + pFindPath.nFrame * (cPoint2.x - cPoint.x) / num2,
                cPoint.y + pFindPath.nFrame * (cPoint2.y - cPoint.y) / num2);
            if (num2 == 2) {
                m_pPet.pFrameInfo.nRepeatCount =
                    m_pPet.pSpr.pSprAni[m_pPet.nAniNo].nRepeatFrame[m_pPet.pFrameInfo.nAniFrame] - 1;
            }
        } else {
            pFindPath.nIndex--;
            if (pFindPath.nIndex < 0) {
                Pet_SetState(0, m_pPet.nAngle);
                return;
            }

            CPoint cPoint3 = pFindPath.ptPos[pFindPath.nIndex];
            pFindPath.nFrame = 0;
            // Reaching node 0 ends the return: the pet snaps onto it and resumes roaming.
            if (pFindPath.nIndex <= 0) {
                Pet_SetState(0, m_pPet.nAngle);
                Util.SetPoint(m_pPet.ptPet, cPoint3);
            } else {
                int nAngle2 = Util.Get_CalcuAngle(m_pPet.ptPet, cPoint3, m_pPet.nAngle);
                Pet_SetAngle(nAngle2);
                Util.SetPoint(m_pPet.ptPet, cPoint3);
            }
        }
    }

    public int Pet_RandAngle() {
        // If 360 comes back, Pet_SetAngle stores it as 0.
        return Util.Rand(1, 360);
    }

    /// <summary>
    /// Moves nMoveSpeed units along nAngle in steps of up to 16, e.g. 20 gives one 16-unit step
    /// then a 4-unit one. Only the absolute speed is used, so direction comes from the angle alone,
    /// and speed 0 does nothing.
    /// </summary>
    public void Pet_MoveValue(int nAngle, int nMoveSpeed, int nMoveType) {
        if (nMoveSpeed == 0) {
            return;
        }

        double num = Util.Get_MathSin(nAngle);
        double num2 = 0 - Util.Get_MathCos(nAngle);
        int num3 = Util.ABS(nMoveSpeed) / 16;
        int num4 = Util.ABS(nMoveSpeed) - num3 * 16;
        for (int i = 0; i < num3; i++) {
            int num5 = Util.ROUND_OFF(num * 16.0);
            int num6 = Util.ROUND_OFF(num2 * 16.0);
            ptPetPos.x = m_pPet.ptPet.x + num5;
            ptPetPos.y = m_pPet.ptPet.y + num6;
            // With move type 0 a blocked step is replaced by a sidestep and reported as success,
            // so the loop continues from the sidestepped position.
            if (!Pet_Moveable_Check(ptPetPos, nMoveType)) {
                return;
            }
        }

        if (num4 != 0) {
            int num7 = Util.ROUND_OFF(num * num4);
            int num8 = Util.ROUND_OFF(num2 * num4);
            ptPetPos.x = m_pPet.ptPet.x + num7;
            ptPetPos.y = m_pPet.ptPet.y + num8;
            Pet_Moveable_Check(ptPetPos, nMoveType);
        }
    }

    /// <summary>
    /// Converts the point to 32-unit tile coordinates and treats tile attribute 1 as blocked. Any
    /// other attribute commits the move. Integer division truncates toward zero, so x = -10 maps to
    /// tile 0.
    /// </summary>
    public bool Pet_Moveable_Check(CPoint pt, int nMoveType) {
        int num = pt.x / 32;
        int num2 = pt.y / 32;
        int tileAtt = cMap.GetTileAtt(num, num2);
        if (tileAtt != 1) {
            Pet_SetPos(pt.x, pt.y);
            return true;
        }

        if (nMoveType == 0) {
            Pet_MoveablePos();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sidestep for a blocked pet. The first of four directions is the quadrant toward the target
    /// when following, toward the hero when roaming, or random otherwise. Example: angle 200 gives
    /// 2, so 180, 270, 0 and 90 degrees are tried in that order.
    /// </summary>
    public void Pet_MoveablePos() {
        int num = cHero.Get_HeroMove_Speed();
        int num2 = Util.Rand(0, 3);
        if (m_pPet.nState == 1) {
            CMonObj cMonObj = cMonster.m_pMon[m_pPet.nTarget];
            num2 = Util.Get_CalcuAngle(m_pPet.ptPet, cMonObj.ptMon, m_pPet.nAngle) / 90;
        } else if (m_pPet.nState == 0) {
            num2 = Util.Get_CalcuAngle(m_pPet.ptPet, cHero.m_pHero.ptHero, m_pPet.nAngle) / 90;
        }

        for (int i = 0; i < 4; i++) {
            int num3 = (num2 + i) % 4;
            // Only the tile attribute reported for that direction is checked. The jump below moves
            // hero-speed units without passing through Pet_Moveable_Check.
            int tileAtt = cMap.GetTileAtt(m_pPet.ptPet, num3);
            if (tileAtt == 1) {
                continue;
            }

            Pet_SetAngle(num3 * 90);
            int num4 = Util.ROUND_OFF(Util.Get_MathSin(m_pPet.nAngle) * num);
            int num5 = Util.ROUND_OFF(-(Util.Get_MathCos(m_pPet.nAngle) * num));
            m_pPet.ptPet.x += num4;
            m_pPet.ptPet.y += num5;
            return;
        }

        // All four directions blocked: the pet stays put and falls back to roaming.
        Pet_SetState(0, m_pPet.nAngle);
    }

    /// <summary>
    /// Melee variant of the attack handler: on attack frames it tests a 90-degree cone at the pet's
    /// range (field 23).
    /// </summary>
    public void Target_Proc() {
        int info = DataUtil.GetInfo(m_pPet.nCode, 0);
        int info2 = DataUtil.GetInfo(info, 23);
        int nRangeAngle = 90;
        int nAtkFrame = m_pPet.pSpr.pSprAni[m_pPet.nAniNo].pActionValue[m_pPet.pFrameInfo.nAniFrame].nAtkFrame;
        if (nAtkFrame <= 0 || m_pPet.pFrameInfo.nRepeatCount != 0 || m_pPet.nTarget < 0) {
            return;
        }

        Range_Mon_Check(info2, nRangeAngle);
    }

    /// <summary>
    /// Only pet index 0 exists, so any other index draws nothing. Screen position is world position
    /// minus the map's screen origin.
    /// </summary>
    public void Object_Draw(int nPetIndex) {
        if (!m_pPet.bLive || nPetIndex != 0) {
            return;
        }

        int nZoom = DataUtil.GetInfo(m_pPet.nCode, 8);
        if (nZoom == 0) {
            nZoom = 100;
        }

        int nDrawX = m_pPet.ptPet.x - cMap.ptScreenStart.x;
        int nDrawY = m_pPet.ptPet.y - cMap.ptScreenStart.y;
        // Zoom is set only around the body sprite and reset right after, so the emoticon, badge
        // and class effects draw at normal size.
        cGraphics.Set_ZoomEffect(200, nDrawX, nDrawY, 0, nZoom, nZoom, 100);
        cSprite.Sprite_drawAni(m_pPet.pSpr, m_pPet.pEffectSpr, m_pPet.nAniNo, m_pPet.pFrameInfo, nDrawX, nDrawY, 1);
        cGraphics.ZoomEffect_Init();
        cSprite.Sprite_drawAni(GameGlobal.m_pEmotiSpr, null, 11, m_pPet.pEmotiFrameInfo, nDrawX,
            nDrawY - m_pPet.nHeight, 1);
        cSprite.Sprite_draw(GameGlobal.m_pWarSpr, null, 15, m_pPet.nClass, nDrawX, nDrawY - m_pPet.nHeight);
        // Classes 4 and 5 get extra overlay animations, and class 5 layers a second effect sprite
        // on top.
        if (m_pPet.nClass == 4) {
            CSprite selectSprite = cSelectEffect.Get_SelectSprite(0);
            cSprite.Sprite_drawAni(selectSprite, null, 1, m_pPet.pEffectFrameInfo2, nDrawX, nDrawY, 1);
            cSprite.Sprite_drawAni(selectSprite, null, 2, m_pPet.pEffectFrameInfo3, nDrawX, nDrawY, 1);
        } else if (m_pPet.nClass == 5) {
            CSprite selectSprite = cSelectEffect.Get_SelectSprite(1);
            cSprite.Sprite_drawAni(selectSprite, null, 1, m_pPet.pEffectFrameInfo2, nDrawX, nDrawY, 1);
            cSprite.Sprite_drawAni(selectSprite, null, 2, m_pPet.pEffectFrameInfo3, nDrawX, nDrawY, 1);
            selectSprite = cSelectEffect.Get_SelectSprite(2);
            cSprite.Sprite_drawAni(selectSprite, null, 0, m_pPet.pEffectFrameInfo4, nDrawX, nDrawY, 1);
            cSprite.Sprite_drawAni(selectSprite, null, 1, m_pPet.pEffectFrameInfo5, nDrawX, nDrawY, 1);
        }
    }

    /// <summary>
    /// Draws the class ground effect, then a shadow scaled to the pet's zoomed width, under the
    /// same index and live checks as Object_Draw.
    /// </summary>
    public void Shadow_Draw(int nPetIndex) {
        if (!m_pPet.bLive || nPetIndex != 0) {
            return;
        }

        int nShadowZoom = Util.GetShadowZoom(m_pPet.nWidth);
        int nDrawX = m_pPet.ptPet.x - cMap.ptScreenStart.x;
        int nDrawY = m_pPet.ptPet.y - cMap.ptScreenStart.y;
        if (m_pPet.nClass == 4) {
            CSprite selectSprite = cSelectEffect.Get_SelectSprite(0);
            cSprite.Sprite_drawAni(selectSprite, null, 0, m_pPet.pEffectFrameInfo1, nDrawX, nDrawY, 1);
        } else if (m_pPet.nClass == 5) {
            CSprite selectSprite = cSelectEffect.Get_SelectSprite(1);
            cSprite.Sprite_drawAni(selectSprite, null, 0, m_pPet.pEffectFrameInfo1, nDrawX, nDrawY, 1);
        }

        cGraphics.Set_ZoomEffect(200, nDrawX, nDrawY, 0, nShadowZoom, nShadowZoom, 100);
        cSprite.Sprite_draw(GameGlobal.m_pCommonSpr, null, 7, 0, nDrawX, nDrawY);
        cGraphics.ZoomEffect_Init();
    }

    public Pet() {
    }
}
