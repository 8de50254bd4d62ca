using UnityEngine;

/// <summary>
/// Load effect.
/// 이팩트 로딩.
/// </summary>
public class LoadEffect
{
	/// <summary>
	/// The max size of the loadsprite.
	/// </summary>
	public const int MAX_LOADSPRITE_COUNT = 3;
	/// <summary>
	/// The load effect kind levelup.
	/// </summary>
	public const int LOADEFFECT_KIND_LEVELUP = 0;  // 레벨업
	/// <summary>
	/// The load effect kind levelup2.
	/// </summary>
	public const int LOADEFFECT_KIND_LEVELUP2 = 1;
	/// <summary>
	/// The load effect kind revive.
	/// </summary>
	public const int LOADEFFECT_KIND_REVIVE = 2;  // 부활
	/// <summary>
	/// The load effect kind taming.
	/// </summary>
	public const int LOADEFFECT_KIND_TAMING = 3;  // 테밍
	/// <summary>
	/// The max size of the loadeffectkind.
	/// </summary>
	public const int MAX_LOADEFFECT_KIND_COUNT = 4;

	private Graphics cGraphics;
	private ForceSprite cSprite;
	private Map cMap;
	private Hero cHero;
	private Util cUtil;
	private SoundManager cSound;

	// 이팩트 스프라이트 로딩
	private CSprite[] pEffectSpr = new CSprite[MAX_LOADSPRITE_COUNT];
	// 이팩트 로딩
	private CLoadEffect[] pLoadEffect = new CLoadEffect[MAX_LOADEFFECT_KIND_COUNT];

	/// <summary>
	/// An array size given with an initialiser must match the element count. Adding a kind means
	/// raising the MAX constant and extending every table sized by it.
	/// </summary>
	private string[] pEffectSpriteId = new string[MAX_LOADSPRITE_COUNT] { "msd_levelup", "msd_revivaleff", "msd_taming" };
	private string[] pEffectImageId = new string[MAX_LOADEFFECT_KIND_COUNT] { "levelup", "levelup", "revivaleff", "taming" };
	/// <summary>
	/// Maps each effect kind to a sprite. Both level-up kinds share sprite 0, so they share one
	/// texture.
	/// </summary>
	private int[] nEffectSpriteIndex = new int[MAX_LOADEFFECT_KIND_COUNT] { 0, 0, 1, 2 };

	private LoadEffect()
	{
		for (int i = 0; i < MAX_LOADSPRITE_COUNT; i++)
		{
			pEffectSpr[i] = new CSprite();
		}

		for (int i = 0; i < MAX_LOADEFFECT_KIND_COUNT; i++)
		{
			pLoadEffect[i] = new CLoadEffect();
		}
	}

	private static LoadEffect _instance = null;
	/// <summary>
	/// Auto create instance
	/// </summary>
	/// <value>The instance.</value>
	public static LoadEffect Instance
	{
		get
		{
			if (_instance == null)
				_instance = new LoadEffect();
			return _instance;
		}
	}

	/// <summary>
	/// Initializes the references, loads the sprites and resets every effect.
	/// </summary>
	public void Initialize()
	{
		cGraphics = Graphics.Instance;
		cSprite = ForceSprite.Instance;
		cMap = Map.Instance;
		cHero = Hero.Instance;
		cUtil = Util.Instance;
		cSound = Singleton<SoundManager>.Instance;

		for (int i = 0; i < MAX_LOADSPRITE_COUNT; i++)
		{
			Set_LoadSprite(i);
		}

		for (int i = 0; i < MAX_LOADEFFECT_KIND_COUNT; i++)
		{
			LoadEffect_Init(i, nEffectSpriteIndex[i]);
		}
	}

	/// <summary>
	/// Resets an effect and binds it to its sprite.
	/// </summary>
	/// <param name="nIndex">N index.</param>
	/// <param name="nSprIndex">N spr index.</param>
	public void LoadEffect_Init(int nIndex, int nSprIndex)
	{
		pLoadEffect[nIndex].pSpr = pEffectSpr[nSprIndex];
		pLoadEffect[nIndex].nAniNo = -1;
		pLoadEffect[nIndex].nLoadFrame = 0;
		Util.SetFrameInfo(pLoadEffect[nIndex].pFrameInfo, -1);
	}

	/// <summary>
	/// Loads an effect sprite.
	/// </summary>
	/// <param name="nSpriteIndex">N sprite index.</param>
	public void Set_LoadSprite(int nSpriteIndex)
	{
		SpriteLoader.LoadSprite(pEffectSpr[nSpriteIndex], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.EFFECT), pEffectSpriteId[nSpriteIndex]);
	}

	/// <summary>
	/// Requests an effect to be loaded and started.
	/// </summary>
	/// <param name="nEffectKind">N effect kind.</param>
	public void Set_LoadEffect(int nEffectKind)
	{
		CLoadEffect pEffect = pLoadEffect[nEffectKind];

		int nSprIndex = Get_LoadEffect_SpriteIndex(nEffectKind);

		CImage pImg = pEffectSpr[nSprIndex].pImg[0];

		// The texture is read from image 0 of the shared sprite. If another kind on that sprite
		// already loaded it, the load step is skipped.
		if (pImg.texture == null)
		{
			pEffect.nLoadFrame = 1;
		}
		else
		{
			pEffect.nLoadFrame = 2; // 이미 로딩되어있음.
		}
	}

	/// <summary>
	/// Loads textures of requested effects and starts them once loaded.
	/// </summary>
	public void LoadEffect_Load()
	{
		for (int i = 0; i < MAX_LOADEFFECT_KIND_COUNT; i++)
		{
			CLoadEffect pEffect = pLoadEffect[i];

			if (pEffect.nLoadFrame <= 0)
				continue;

			string sImgId = Get_LoadEffect_ImageId(i);
			int nSprIndex = Get_LoadEffect_SpriteIndex(i);
			CImage pImg = pEffectSpr[nSprIndex].pImg[0];

			// nLoadFrame steps through 1 (load texture), then 2 (start), then back to 0. A request
			// with no texture takes two calls to start, and one with a texture takes one.
			if (pEffect.nLoadFrame == 1)
			{
				TextureLoader.Load(pImg, AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.EFFECT), sImgId);
			}
			else if (pEffect.nLoadFrame == 2)
			{
				Set_LoadEffectStart(i, pEffectSpr[nSprIndex]);
			}

			// After a start, nLoadFrame is -1, so this brings it back to 0 and the effect is not
			// started again.
			pEffect.nLoadFrame++;
		}
	}

	/// <summary>
	/// Resets an effect and releases its texture.
	/// </summary>
	/// <param name="pEffect">P effect.</param>
	public void LoadEffect_Release(CLoadEffect pEffect)
	{
		pEffect.nAniNo = -1;
		pEffect.nLoadFrame = 0;
		Util.SetFrameInfo(pEffect.pFrameInfo, -1);

		// For LEVELUP this frees the texture that LEVELUP2 also draws from.
		TextureLoader.Release(pEffect.pSpr.pImg[0]);
	}

	/// <summary>
	/// Releases every effect whose animation has finished.
	/// </summary>
	public void LoadEffect_Release()
	{
		for (int i = 0; i < MAX_LOADEFFECT_KIND_COUNT; i++)
		{
			// LEVELUP2 is started only together with LEVELUP and uses the same texture. That
			// texture is freed when LEVELUP's animation passes its last frame.
			if (i == LOADEFFECT_KIND_LEVELUP2) // 레벨업 2는 별도 처리.
				continue;

			CLoadEffect pEffect = pLoadEffect[i];

			// True once the frame index runs past the last frame of animation 0.
			if (pEffect.pFrameInfo.nAniFrame > (pEffect.pSpr.pSprAni[0].nCnt - 1))
			{
				LoadEffect_Release(pEffect);
			}
		}
	}

	/// <summary>
	/// Starts an effect animation and plays its sound.
	/// </summary>
	/// <param name="nEffectKind">N effect kind.</param>
	/// <param name="pSpr">P spr.</param>
	public void Set_LoadEffectStart(int nEffectKind, CSprite pSpr)
	{
		CLoadEffect pEffect = pLoadEffect[nEffectKind];

		pEffect.pSpr = pSpr;
		pEffect.nAniNo = 0;
		pEffect.nLoadFrame = -1;
		Util.FrameInfo_Init(pEffect.pFrameInfo);

		// 레벨업시 레벨업2도 구동.
		if (nEffectKind == LOADEFFECT_KIND_LEVELUP)
		{
			CLoadEffect pEffect2 = pLoadEffect[LOADEFFECT_KIND_LEVELUP2];

			pEffect2.pSpr = pSpr;
			// Plays animation 1 of the same sprite. nLoadFrame 0 keeps LoadEffect_Load from
			// starting it again.
			pEffect2.nAniNo = 1;
			pEffect2.nLoadFrame = 0;
			Util.FrameInfo_Init(pEffect2.pFrameInfo);

			// 레벨업 소리
			cSound.Sound_Play(94, true);
		}
		else if (nEffectKind == LOADEFFECT_KIND_REVIVE)
		{
			// 부활 소리
			cSound.Sound_Play(93, true);
		}
		else if (nEffectKind == LOADEFFECT_KIND_TAMING)
		{
			// 테이밍 소리
			cSound.Sound_Play(101, true);
		}
	}

	/// <summary>
	/// Gets the sprite index of an effect.
	/// </summary>
	/// <returns>The load effect sprite index.</returns>
	/// <param name="nEffectKind">N effect kind.</param>
	public int Get_LoadEffect_SpriteIndex(int nEffectKind)
	{
		return nEffectSpriteIndex[nEffectKind];
	}

	/// <summary>
	/// Gets the image identifier of an effect.
	/// </summary>
	/// <returns>The load effect image identifier.</returns>
	/// <param name="nEffectKind">N effect kind.</param>
	public string Get_LoadEffect_ImageId(int nEffectKind)
	{
		return pEffectImageId[nEffectKind];
	}

	/// <summary>
	/// Releases finished effects, then loads requested ones.
	/// </summary>
	public void LoadEffect_Proc()
	{
		LoadEffect_Release();
		LoadEffect_Load();
	}

	/// <summary>
	/// Draws an effect at the hero's screen position.
	/// </summary>
	/// <param name="nEffectKind">N effect kind.</param>
	public void LoadEffect_Draw(int nEffectKind)
	{
		CLoadEffect pEffect = pLoadEffect[nEffectKind];

		// Nothing is drawn until the texture is loaded or after it is released.
		if (pEffect.pSpr.pImg[0].texture == null)
		{
			return;
		}

		// World position minus the screen origin. A hero at (500, 300) with the screen starting at
		// (320, 200) is drawn at (180, 100).
		int nX = cHero.m_pHero.ptHero.x - cMap.ptScreenStart.x;
		int nY = cHero.m_pHero.ptHero.y - cMap.ptScreenStart.y;
		cSprite.Sprite_drawAni(pEffect.pSpr, null, pEffect.nAniNo, pEffect.pFrameInfo, nX, nY);
	}
}
