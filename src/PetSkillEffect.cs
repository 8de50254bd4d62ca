/*
 * Plays the visual side of pet-battle skills. It loads one shared effect sprite plus up to eight
 * boss sprites picked by element, and it queues hit, buff and debuff effects through
 * PetBattle.Set_Appoint and Map.Set_TargetList. It also runs a timed skill cut-scene overlay.
 * Initialize must run first, because it caches the singletons and loads the shared sprite that
 * every other method uses. The cut-scene works as a countdown: SetCutSeenStart sets it,
 * CutSeenFrame_Proc decrements it once per call, and Effect_Draw draws only while it stays
 * positive.
 */
using UnityEngine;

public class PetSkillEffect
{
    private static PetSkillEffect _instance = null;
    /// <summary>
    /// Created on first access and reused after that.
    /// </summary>
    public static PetSkillEffect Instance
    {
        get
        {
            if(null == _instance)
            {
                _instance = new PetSkillEffect();
            }
            return _instance;
        }
    }

    private Util                cUtil = null;
    private Map                 cMap = null;
    private ForceSprite         cSprite = null;
    private ForceText           cText = null;
    private Graphics            cGraphics = null;
    private PetManager          cPetManager = null;
    private PetSkillManager     cPetSkillManager = null;
    private PetBattle           cPetBattle = null;
    private Particle            cParticle = null;
    private Hero                cHero = null;
    private BattleChar          cBattleChar = null;

    private string              pSkillName = null;
    private string              pSkillExplain = null;

    private CSprite             pSkillEffectSpr = new CSprite();
    /// <summary>
    /// One slot per element index 0 to 7, filled lazily by BossPetSkillEffect_Load.
    /// </summary>
    private CSprite[]           pBossSkillSpr = new CSprite[8];

    private int                 nCutSeenAniNo;
    /// <summary>
    /// Remaining cut-scene frames; Effect_Draw draws nothing once this reaches zero or below.
    /// </summary>
    private int                 nCutSeenFrame;
    public const int            MAX_CUTSEEN_FRAME = 25;
    private CFrameInfo          pCutSeenFrameInfo= new CFrameInfo();
    private CBattlePetObj       pCutSeenPet = null;
    /// <summary>
    /// Scratch point that each effect call overwrites before passing it to Set_Appoint.
    /// </summary>
    private CPoint              ptEffectPos = new CPoint();
    private CPoint              ptParticle = new CPoint();

    public PetSkillEffect()
    {
        for(int i=0; i<8; i++)
        {
            this.pBossSkillSpr[i] = new CSprite();
        }
    }

    public void Initialize()
    {
        this.cUtil          = Util.Instance;
        this.cMap           = Map.Instance;
        this.cSprite        = ForceSprite.Instance;
        this.cText          = ForceText.Instance;
        this.cGraphics      = Graphics.Instance;
        this.cPetManager    = PetManager.Instance;
        this.cPetSkillManager = PetSkillManager.Instance;
        this.cPetBattle     = PetBattle.Instance;
        this.cParticle      = Particle.Instance;
        this.cHero          = Hero.Instance;
        this.cBattleChar    = BattleChar.Instance;

        // 펫 전투 스킬 이펙트 로드
        PetSkillEffect_SpriteLoad();
    }
    public void PetSkillEffect_SpriteLoad()
    {
        SpriteLoader.LoadSprite(this.pSkillEffectSpr, AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.EFFECT), "msd_petwareff", null);
    }
    /// <summary>
    /// Loads the texture behind the shared sprite, which PetSkillEffect_SpriteLoad only sets up
    /// without a texture name.
    /// </summary>
    public void PetSkillEffect_ImageLoad()
    {
        TextureLoader.Load(this.pSkillEffectSpr.pImg[0], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.EFFECT), "petwareff");
    }

    public void PetSkillEffect_ImageRelease()
    {
        TextureLoader.Release(this.pSkillEffectSpr.pImg[0]);
    }

    public void BossPetSkillEffect_Load(int nElements)
    {
        // Skips the load when this element's texture is already present, so repeated calls cost
        // nothing; nElements must be 0 to 7 to fit the array.
        if (this.pBossSkillSpr[nElements].pImg[0].texture != null)
            return;

        // The element is padded to three digits, so element 5 becomes "msd_petwareff_005" and
        // "petwareff_005".
        SpriteLoader.LoadSprite(this.pBossSkillSpr[nElements], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.EFFECT), string.Format("msd_petwareff_{0:D3}", nElements), string.Format("petwareff_{0:D3}", nElements));
    }
    public void BossPetSkillEffect_Release()
    {
        for(int i=0; i<8; i++)
        {
            TextureLoader.Release(this.pBossSkillSpr[i].pImg[0]);
        }
    }

    // 펫 이펙트
    public void Set_PetBattle_SkillEffect(int nAttackerIndex, int[] nTargetIndex)
    {
        CBattlePetObj pAttPet = this.cPetBattle.m_pBattlePet[nAttackerIndex];
        int nAttType = DataUtil.GetInfo(pAttPet.nCode, 1);
        int nEffParam = pAttPet.pPetInfo.nElement;
        // Attack types 0, 3 and 4 get one effect per target at that target's position; every other
        // type gets a single boss effect for the whole target list.
        if (0 == nAttType ||
                3 == nAttType ||
                4 == nAttType)
        {
            int nTargetTotal = nTargetIndex.Length;
            int nTemp = 0;
            for (int i = 0; i < nTargetTotal; i++)
            {
                nTemp = nTargetIndex[i];

                // A negative index ends the whole method rather than skipping one entry, so it
                // works as an end marker for the list.
                if (nTemp < 0)
                    return;

                Util.SetPoint(this.ptEffectPos, this.cPetBattle.m_pBattlePet[nTemp].ptPet);
                Util.SetMovePoint (this.ptEffectPos, 0, 1);

                this.cPetBattle.Set_Appoint(nAttackerIndex, nTemp, this.pSkillEffectSpr,
                                            nEffParam, this.ptEffectPos, 0);
            }
        }
        else
        {
            // Integer division splits slots into sides of eight: attacker 3 gives side 0 and
            // attacker 10 gives side 1.
            int nSide = nAttackerIndex / 8;
            int nOffsetImage = 0;
            // For most elements the effect sits on the side opposite the attacker. Element 5
            // reverses this and, on side 1, uses image offset 1 instead of 0.
            if (nEffParam != 5)
            {
                if (nSide == 0)
                    Util.SetPoint(this.ptEffectPos, this.cBattleChar.m_pBattle[0].ptBattle );
                else
                    Util.SetPoint (this.ptEffectPos, cHero.m_pHero.ptHero );
            }
            else if (nSide == 0)
            {
                Util.SetPoint (this.ptEffectPos, cHero.m_pHero.ptHero );
            }
            else
            {
                Util.SetPoint(this.ptEffectPos, this.cBattleChar.m_pBattle[0].ptBattle );
                nOffsetImage = 1;
            }

            Util.SetMovePoint(this.ptEffectPos, 0, 1);
            // The whole target array goes to Set_Appoint here, and the boss sprite is chosen by
            // element, so BossPetSkillEffect_Load must have run for that element.
            this.cPetBattle.Set_Appoint(nAttackerIndex, nTargetIndex, this.pBossSkillSpr[nEffParam],
                                        nOffsetImage, this.ptEffectPos, 0);
        }
    }

    // 펫 버프 스킬 일 경우 이펙트
    public void Set_PetBattle_BuffEffect(int nAttackerIndex, int[] nTargetIndex, CActionValue pActionValue)
    {
        CBattlePetObj pAttPet = this.cPetBattle.m_pBattlePet[nAttackerIndex];
        CBattlePetObj pTargetPet;

        int nSkillNo = pAttPet.pAttackInfo.nSkillNo;
        int nBuffOrDebuff = DataUtil.GetInfo(nSkillNo, 3);
        int nOnlyEffect = DataUtil.GetInfo(nSkillNo, 7);

        // The skill is capped at one attack before each target is queued below.
        pAttPet.pAttackInfo.nMaxAttack = 1;

        int tTotalTarget = nTargetIndex.Length;
        int nIndex = 0;
        for (int i = 0; i < tTotalTarget; i++)
        {
            nIndex = nTargetIndex[i];

            // As in the attack version, a negative index stops processing the remaining targets.
            if (nIndex < 0)
                return;

            pTargetPet = this.cPetBattle.m_pBattlePet[nIndex];
            Util.SetPoint(this.ptEffectPos, pTargetPet.ptPet);

            // The buff/debuff marker and the effect-only marker can both play on the same target,
            // each nudged one unit further down.
            if (nBuffOrDebuff > 0)
            {
                Util.SetMovePoint(this.ptEffectPos, 0, 1);
                this.cPetBattle.Set_Appoint(nAttackerIndex, -1, GameGlobal.m_pCommonSpr,
                                            57, this.ptEffectPos, 0);
            }

            if (nOnlyEffect > 0)
            {
                Util.SetMovePoint(this.ptEffectPos, 0, 1);
                this.cPetBattle.Set_Appoint(nAttackerIndex, -1, GameGlobal.m_pCommonSpr,
                                            8, this.ptEffectPos, 0);
            }

            this.cMap.Set_TargetList(3, nAttackerIndex, pAttPet.pAttackInfo, 3,
                                     nIndex, pAttPet.nAngle, pActionValue);
        }
    }

    public void SetCutSeenStart(CBattlePetObj pPet)
    {
        int[] pData = DataUtil.GetInfoArray (pPet.nCode, 10, 3);

        this.pCutSeenPet = pPet;
        this.pSkillName = DataUtil.GetText(pData[0], 0, true);
        this.pSkillExplain = DataUtil.GetText(pData[0], 1, true);
        // Speed changes the animation row: element 2 at speed 1 gives 8+2+0 = 10, and at speed 0
        // it gives 8+2+10 = 20.
        this.nCutSeenAniNo = 8 + pPet.pPetInfo.nElement +
                    10 * (1 - PetBattleManager.Instance.m_nPetBattle_Speed);

        // At speed 1 the cut-scene lasts 25 frames, and at speed 0 it lasts 50.
        this.nCutSeenFrame = PetSkillEffect.MAX_CUTSEEN_FRAME * (2 - PetBattleManager.Instance.m_nPetBattle_Speed);
        Util.FrameInfo_Init (pCutSeenFrameInfo);

        Util.SetPoint(this.ptParticle, 700, 500);
        // Starts the particle group that Effect_Draw later draws as group 7.
        this.cParticle.SetParticle(4, 7, 10,
                                   this.pSkillEffectSpr, 17, this.ptParticle, 0);
    }

    public void CutSeenFrame_Proc()
    {
        this.nCutSeenFrame--;
    }

    public void Effect_Draw()
    {
        if (this.nCutSeenFrame <= 0)
            return;

        int nScreenX = 550;
        int nScreenY = 330;

        // 블랙이미지
        this.cGraphics.BlackImg_Draw (70);

        // 확대 이펙트
        this.cGraphics.Set_ZoomEffect (200, nScreenX, nScreenY, 0, 115, 115, 100);

        // 스킬 그림
        this.cSprite.Sprite_drawAni (this.pSkillEffectSpr, null, this.nCutSeenAniNo, this.pCutSeenFrameInfo, nScreenX, nScreenY,0);

        // Resets zoom so the drawing below is not scaled.
        this.cGraphics.ZoomEffect_Init();

        // The pet, rotating sprite, particles and text show only above frame 10; with 25 frames
        // that covers frames 25 to 11, and the last ten frames show just the dark backdrop and
        // skill animation.
        if(this.nCutSeenFrame > 10)
        {
            this.cSprite.Sprite_draw(this.pCutSeenPet.pSpr, null, 3, 0, 120, (nScreenY + 50));

            // The angle changes 20 degrees per frame: frame 25 gives -140 and frame 11 gives 140.
            this.cSprite.RotateSprite_draw(this.pSkillEffectSpr, 16, 0, 700, nScreenY, (360 - this.nCutSeenFrame * 20));

            // 별 이펙트
            this.cParticle.Particle_Draw(7, this.cMap.ptScreenStart);

            this.cText.SetTextInfo(DefineColor.VIOLET, 30);
            this.cText.DrawText(this.pSkillName, 700, nScreenY, TextAnchor.LowerCenter);
            this.cText.SetTextInfo(DefineColor.WHITE, 20);
            this.cText.DrawText(this.pSkillExplain, 700, (nScreenY + 28), TextAnchor.LowerCenter);
        }
    }
}
