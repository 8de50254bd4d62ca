/// <summary>
/// Keeps a fixed pool of 50 floating damage numbers. The Set_Damage and Set_RaidDamage methods put
/// a number into the first free slot, and Damage_Draw ages and draws every live number once per
/// call, freeing its slot at the end. A slot is free while its nType is DAMAGE_TYPE_NONE, and a new
/// number is dropped when no slot is free. Number_Draw and ComboNumber_Draw split a value into up
/// to five decimal digits and draw each digit as a frame from GameGlobal.m_pWarSpr. The raid
/// helpers also start hit or miss animations in Map's effect pool and choose an impact sound, and
/// Initialize must run before any drawing.
/// </summary>
public class Damage {
    public const int NUMBER_IAMGE_WIDTH = 128;
    public const int NUMBER_IAMGE_HEIGHT = 16;
    public const int DAMAGE_TYPE_NONE = 0;
    public const int DAMAGE_TYPE_NORMAL = 1;
    public const int DAMAGE_TYPE_CRI = 2;
    public const int DAMAGE_TYPE_HERO = 3;
    public const int DAMAGE_TYPE_NUMBER = 4;
    public const int DAMAGE_TYPE_HEROHEAL = 5;
    public const int DAMAGE_TYPE_HEROMP = 6;
    public const int MAX_DAMAGE_COUNT = 50;
    /// <summary>
    /// Frame limits for Damage_Draw: frames 0-4 shrink from zoom 400, frames 5-9 hold at 100,
    /// frames 10-19 fade out, and the slot is freed at frame 20.
    /// </summary>
    public const int MAX_DAMAGE_ZOOMFRAME = 5;
    public const int MAX_DAMAGE_SHOWFRAME = 10;
    public const int MAX_DAMAGE_CANCELFRAME = 10;
    public const int WAR_ANINO_DAMAGE = 0;
    public const int WAR_ANINO_COMBO_MAIN = 1;
    public const int WAR_ANINO_COMBO_BACK = 2;
    public const int WAR_ANINO_MISS = 3;
    public const int WAR_ANINO_CASTING = 4;
    public const int WAR_ANINO_GAUGE = 5;
    public const int WAR_ANINO_GUILD = 6;
    public const int WAR_ANINO_QUEST = 7;
    public const int WAR_ANINO_MONSTER = 8;
    public const int WAR_ANINO_AUTO = 9;
    public const int WAR_ANINO_CHARGRADE = 10;
    public const int WAR_ANINO_NPCFUNC = 11;
    public const int WAR_ANINO_AUTOMOVE = 12;
    public const int WAR_ANINO_MINIMAP = 13;
    public const int WAR_ANINO_MINICHAR = 14;
    public const int WAR_ANINO_START = 15;

    private const int TARGET_HERO = 1;
    private const int TARGET_SUMMON = 4;
    private const int HERO_KIND_HEAL = 4;
    private const int HERO_KIND_MP = 5;
    private const int MON_DAMAGE_NORMAL = 1;
    private const int MON_DAMAGE_CRITICAL = 2;
    private const int MON_DAMAGE_HEAL = 4;
    private const int POS_RIGHT = 1;
    private const int POS_CENTER = 2;
    private const int MAX_SPR_EFFECT = 150;
    private const int EFFECT_FRONT = 4;
    private const int SOUND_EFFECT_SMASH1 = 21;

    /// <summary>
    /// Set by Initialize and null until it runs.
    /// </summary>
    private Graphics cGraphics;
    private ForceSprite cSprite;
    public CDamage[] m_pDamage = new CDamage[MAX_DAMAGE_COUNT];

    public Damage() {
        for (int i = 0; i < MAX_DAMAGE_COUNT; i++) {
            m_pDamage[i] = new CDamage();
        }
    }

    private static Damage _instance = null;
    public static Damage Instance {
        get {
            if (_instance == null) {
                _instance = new Damage();
            }
            return _instance;
        }
    }

    public void Initialize() {
        cGraphics = Graphics.Instance;
        cSprite = ForceSprite.Instance;
    }

    /// <summary>
    /// Setting nType to DAMAGE_TYPE_NONE is what returns the slot to the pool.
    /// </summary>
    public void Set_DamageInit(CDamage pDamage) {
        pDamage.nType = DAMAGE_TYPE_NONE;
        pDamage.nDamage = 0;
        pDamage.nCurFrame = 0;
        pDamage.ptPos.x = 0;
        pDamage.ptPos.y = 0;
    }

    /// <summary>
    /// Takes the first free slot and colours the number with Get_DamageType; x is offset by
    /// Util.Rand(0, 40) - 20 so that repeated hits on one spot spread out.
    /// </summary>
    public void Set_Damage(CTargetInfo pTarget, int nPosX, int nPosY) {
        int nType = Get_DamageType(pTarget);
        for (int i = 0; i < MAX_DAMAGE_COUNT; i++) {
            CDamage pDamage = m_pDamage[i];
            if (pDamage.nType != DAMAGE_TYPE_NONE) continue;
            pDamage.nType = nType;
            pDamage.nDamage = pTarget.nDamage;
            pDamage.nCurFrame = 0;
            pDamage.ptPos.x = nPosX + (Util.Rand(0, 40) - 20);
            pDamage.ptPos.y = nPosY;
            return;
        }
    }

    /// <summary>
    /// Uses a caller-given type and a wider horizontal spread of Util.Rand(0, 300) - 150.
    /// </summary>
    public void Set_Damage(int nDamage, int nDamageType, int nPosX, int nPosY) {
        for (int i = 0; i < MAX_DAMAGE_COUNT; i++) {
            CDamage pDamage = m_pDamage[i];
            if (pDamage.nType != DAMAGE_TYPE_NONE) continue;
            pDamage.nType = nDamageType;
            pDamage.nDamage = nDamage;
            pDamage.nCurFrame = 0;
            pDamage.ptPos.x = nPosX + (Util.Rand(0, 300) - 150);
            pDamage.ptPos.y = nPosY;
            return;
        }
    }

    /// <summary>
    /// Hero targets pick the heal, MP or plain hero colour from nKind. Summon targets, and monster
    /// targets with any other nKind, keep DAMAGE_TYPE_NORMAL, and a monster heal uses the hero-heal
    /// colour.
    /// </summary>
    public int Get_DamageType(CTargetInfo pTarget) {
        int nType = DAMAGE_TYPE_NORMAL;
        if (pTarget.nTarget == TARGET_HERO) {
            if (pTarget.nKind == HERO_KIND_HEAL) nType = DAMAGE_TYPE_HEROHEAL;
            else if (pTarget.nKind == HERO_KIND_MP) nType = DAMAGE_TYPE_HEROMP;
            else nType = DAMAGE_TYPE_HERO;
        } else if (pTarget.nTarget != TARGET_SUMMON) {
            if (pTarget.nKind == MON_DAMAGE_NORMAL) nType = DAMAGE_TYPE_NORMAL;
            else if (pTarget.nKind == MON_DAMAGE_CRITICAL) nType = DAMAGE_TYPE_CRI;
            else if (pTarget.nKind == MON_DAMAGE_HEAL) nType = DAMAGE_TYPE_HEROHEAL;
        }
        return nType;
    }

    /// <summary>
    /// pt is the screen origin in map coordinates and is subtracted to get screen positions; each
    /// live number advances one frame per call.
    /// </summary>
    public void Damage_Draw(CPoint pt) {
        int nBottom, nLife;
        for (int i = 0; i < MAX_DAMAGE_COUNT; i++) {
            CDamage pDamage = m_pDamage[i];
            if (pDamage.nType == DAMAGE_TYPE_NONE) continue;
            // nBottom is passed to Number_Draw as nZoom and goes 400, 340, 280, 220, 160 over
            // frames 0-4.
            if (pDamage.nCurFrame < MAX_DAMAGE_ZOOMFRAME) {
                nLife = 100;
                nBottom = 400 - (pDamage.nCurFrame * 60);
            } else if (pDamage.nCurFrame < MAX_DAMAGE_SHOWFRAME) {
                nLife = 100;
                nBottom = 100;
            } else if (pDamage.nCurFrame < MAX_DAMAGE_SHOWFRAME + MAX_DAMAGE_CANCELFRAME) {
                nLife = 100 - ((pDamage.nCurFrame - MAX_DAMAGE_SHOWFRAME) * 10);
                nBottom = 100;
            } else {
                Set_DamageInit(pDamage);
                continue;
            }
            int nPosX = pDamage.ptPos.x - pt.x;
            // The number rises 2 pixels per frame (nCurFrame << 1) over its whole life, and kind 2
            // (POS_CENTER) centres the digits on nPosX.
            int nPosY = pDamage.ptPos.y - (pDamage.nCurFrame << 1) - pt.y;
            Number_Draw(pDamage.nType, pDamage.nDamage, nBottom, nLife, nPosX, nPosY, 2);
            pDamage.nCurFrame++;
        }
    }

    /// <summary>
    /// Draws combo digits from WAR_ANINO_COMBO_MAIN at frame digit + 1, with a fixed 24-pixel step;
    /// each later digit sits 4 pixels higher.
    /// </summary>
    public void ComboNumber_Draw(int nNumber, int nAlpha, int nPosX, int nPosY, int nKind) {
        int nLen = 0;
        int nWidth = 24;
        int nTemp;
        int[] nTemp2 = new int[5];

        // nTemp2[0] holds the ones digit, and nLen is the position of the highest non-zero digit.
        // For 1234, nTemp2 is {4,3,2,1,0} and nLen is 4.
        for (int i = 4; i >= 0; i--) {
            int nSum = 1;
            for (int j = 0; j < i; j++) {
                nSum *= 10;
            }
            nTemp2[i] = nNumber / nSum % 10;
            if (nLen == 0 && nTemp2[i] != 0) {
                nLen = i + 1;
            }
        }
        // Zero has no non-zero digit, so a single 0 is drawn.
        if (nLen == 0) {
            nLen = 1;
        }

        // For three digits, POS_RIGHT shifts left by 72 pixels and POS_CENTER by 36; any other
        // kind starts the digits at nPosX.
        if (nKind == POS_RIGHT) {
            nPosX -= (nLen * nWidth);
        } else if (nKind == POS_CENTER) {
            nPosX -= (nLen * nWidth) >> 1;
        }

        // Reading nTemp2 from the top down puts the most significant digit leftmost.
        for (int i = 0; i < nLen; i++) {
            nTemp = nTemp2[nLen - 1 - i];
            cSprite.Sprite_draw(GameGlobal.m_pWarSpr, null, WAR_ANINO_COMBO_MAIN, nTemp + 1, nPosX + (nWidth * i),
                                nPosY - (4 * i), nAlpha);
        }
    }

    /// <summary>
    /// The digit frame is nColor plus the digit. nZoom is a percentage that scales both the sprite
    /// and the digit step.
    /// </summary>
    public void Number_Draw(int nType, int nNumber, int nZoom, int nAlpha, int nPosX, int nPosY, int nKind) {
        int nLen = 0;
        int wSizeX = 0;
        int wSizeY = 0;
        int nTemp;
        int[] nTemp2 = new int[5];
        int nColor = 0;

        for (int i = 4; i >= 0; i--) {
            int nSum = 1;
            for (int j = 0; j < i; j++) {
                nSum *= 10;
            }
            nTemp2[i] = nNumber / nSum % 10;
            if (nLen == 0 && nTemp2[i] != 0) {
                nLen = i + 1;
            }
        }
        if (nLen == 0) {
            nLen = 1;
        }

        // The step is 13 * nZoom / 100, or 33 * nZoom / 100 for criticals, so zoom 400 gives 52
        // pixels. Types with no branch keep a step of 0 and colour 0.
        if (nType == DAMAGE_TYPE_NORMAL) {
            wSizeX = WAR_ANINO_MINIMAP * nZoom / 100;
            wSizeY = WAR_ANINO_MINICHAR;
            nColor = 0;
        } else if (nType == DAMAGE_TYPE_CRI) {
            wSizeX = 33 * nZoom / 100;
            wSizeY = 38;
            nColor = 30;
        } else if (nType == DAMAGE_TYPE_HERO) {
            wSizeX = WAR_ANINO_MINIMAP * nZoom / 100;
            wSizeY = WAR_ANINO_MINICHAR;
            nColor = 10;
        } else if (nType == DAMAGE_TYPE_HEROHEAL) {
            wSizeX = WAR_ANINO_MINIMAP * nZoom / 100;
            wSizeY = WAR_ANINO_MINICHAR;
            nColor = 20;
        } else if (nType == DAMAGE_TYPE_HEROMP) {
            wSizeX = WAR_ANINO_MINIMAP * nZoom / 100;
            wSizeY = WAR_ANINO_MINICHAR;
            nColor = 40;
        }

        if (nKind == POS_RIGHT) {
            nPosX -= (nLen * wSizeX);
        } else if (nKind == POS_CENTER) {
            nPosX -= (nLen * wSizeX) >> 1;
        }

        // Criticals first draw frame 50 of WAR_ANINO_DAMAGE at the left edge, before the digits.
        if (nType == DAMAGE_TYPE_CRI) {
            cSprite.Sprite_draw(GameGlobal.m_pWarSpr, null, WAR_ANINO_DAMAGE, MAX_DAMAGE_COUNT, nPosX, nPosY - wSizeY,
                                nAlpha);
        }

        for (int i = 0; i < nLen; i++) {
            nTemp = nTemp2[nLen - 1 - i];
            // At full size the alpha goes straight to the sprite call. Otherwise the zoom effect
            // wraps that single draw and is cleared right after it, so later sprites are not
            // zoomed.
            if (nZoom == 100) {
                cSprite.Sprite_draw(GameGlobal.m_pWarSpr, null, WAR_ANINO_DAMAGE, nColor + nTemp, nPosX + (wSizeX * i),
                                    nPosY - wSizeY, nAlpha);
            } else {
                cGraphics.Set_ZoomEffect(200, nPosX + (wSizeX * i), nPosY - wSizeY, 0, nZoom, nZoom, nAlpha);
                cSprite.Sprite_draw(GameGlobal.m_pWarSpr, null, WAR_ANINO_DAMAGE, nColor + nTemp, nPosX + (wSizeX * i),
                                    nPosY - wSizeY);
                cGraphics.ZoomEffect_Init();
            }
        }
    }

    /// <summary>
    /// DAMAGE_TYPE_HERO shows only the miss animation and no number. For other types a positive Dmg
    /// spawns a number two thirds of nHeight above pt: nHeight 90 gives (90 &lt;&lt; 1) / 3 = 60
    /// pixels.
    /// </summary>
    public void Set_RaidDamageEffect(int DmgType, int Dmg, CPoint pt, int nHeight) {
        if (DmgType == DAMAGE_TYPE_HERO) {
            Set_RaidMissEffect(pt, nHeight);
            return;
        } else if (DmgType == DAMAGE_TYPE_CRI) {
            int btRand = Util.Rand(4, 5);
            Set_RaidAttackEffect(btRand, pt, nHeight);
        } else if (DmgType == DAMAGE_TYPE_NORMAL) {
            int btRand = Util.Rand(0, 5);
            Set_RaidAttackEffect(btRand, pt, nHeight);
        }
        if (Dmg > 0) {
            Set_RaidDamage(DmgType, Dmg, pt.x, pt.y - (nHeight << 1) / 3);
        }
    }

    /// <summary>
    /// Takes the first inactive entry among Map's first 150 effects and plays a common-sprite
    /// animation half of nHeight above pt. nAniCnt is that animation's frame count, and nothing
    /// starts if every entry is active.
    /// </summary>
    public void Set_RaidAttackEffect(int nAniNo, CPoint pt, int nHeight) {
        for (int i = 0; i < MAX_SPR_EFFECT; i++) {
            CEffect pEffect = Map.Instance.m_pEffect[i];
            if (pEffect.bEffect) continue;
            pEffect.pSpr = GameGlobal.m_pCommonSpr;
            pEffect.nCode = 0;
            pEffect.nIndex = -1;
            pEffect.nLayer = EFFECT_FRONT;
            Util.SetPoint(pEffect.ptPos, pt.x, pt.y - (nHeight >> 1));
            Util.SetPoint(pEffect.ptMove, 0, 0);
            pEffect.nAniNo = nAniNo;
            pEffect.nAniCnt = pEffect.pSpr.pSprAni[pEffect.nAniNo].nCnt;
            Util.FrameInfo_Init(pEffect.pFrameInfo);
            pEffect.bEffect = true;
            break;
        }
    }

    /// <summary>
    /// Same slot search as Set_RaidAttackEffect, but always plays WAR_ANINO_MISS from the war
    /// sprite.
    /// </summary>
    public void Set_RaidMissEffect(CPoint pt, int nHeight) {
        for (int i = 0; i < MAX_SPR_EFFECT; i++) {
            CEffect pEffect = Map.Instance.m_pEffect[i];
            if (pEffect.bEffect) continue;
            pEffect.pSpr = GameGlobal.m_pWarSpr;
            pEffect.nCode = 0;
            pEffect.nIndex = -1;
            pEffect.nLayer = EFFECT_FRONT;
            Util.SetPoint(pEffect.ptPos, pt.x, pt.y - (nHeight >> 1));
            Util.SetPoint(pEffect.ptMove, 0, 0);
            pEffect.nAniNo = WAR_ANINO_MISS;
            pEffect.nAniCnt = pEffect.pSpr.pSprAni[pEffect.nAniNo].nCnt;
            Util.FrameInfo_Init(pEffect.pFrameInfo);
            pEffect.bEffect = true;
            break;
        }
    }

    public void Set_RaidDamage(int DmgType, int Dmg, int nPosX, int nPosY) {
        for (int i = 0; i < MAX_DAMAGE_COUNT; i++) {
            CDamage pDamage = m_pDamage[i];
            if (pDamage.nType != DAMAGE_TYPE_NONE) continue;
            pDamage.nType = DmgType;
            pDamage.nDamage = Dmg;
            pDamage.nCurFrame = 0;
            pDamage.ptPos.x = nPosX + (Util.Rand(0, 40) - 20);
            pDamage.ptPos.y = nPosY;
            break;
        }
    }

    /// <summary>
    /// Only normal and critical hits play a sound. The id is 21 + Util.Rand(0, 1) + ((nClass - 1) /
    /// 3 &lt;&lt; 1); division binds before the shift, so classes 1-3 add 0 and classes 4-6 add 2.
    /// </summary>
    public void RaidDamageSound(int DmgType) {
        if (DmgType == DAMAGE_TYPE_NORMAL || DmgType == DAMAGE_TYPE_CRI) {
            Singleton<SoundManager>.Instance.Sound_Play(SOUND_EFFECT_SMASH1 + Util.Rand(0, 1) + ((GameGlobal.m_pSlotInfo.nClass - 1) / 3 << 1), true);
        }
    }
}
