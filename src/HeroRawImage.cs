/*
 * Draws a hero preview into a raw image every frame: a shadow, then the weapon and body frames of
 * one character sprite, then an optional wing effect through the linked EffectRawImage.
 * ChangeSprite builds the sprite from class, weapon, avatar and wing codes. SetSprite instead
 * takes a ready-made sprite and leaves the ownership flag unchanged. Zoom is a percentage and
 * AniNo selects the animation.
 */
using SimpleJson;
using UnityEngine;

public class HeroRawImage : BaseRawImage {
	public const int ANINO_WAIT	= 0;									

	public const int ANINO_RUN	= 4;									

	public int AniNo { get; set; }

	public int Zoom { get; set; }

	public EffectRawImage ObjEffectRawImage;

	// 무기 프레임정보.
	private CFrameInfo	pWeaponFrameInfo= new CFrameInfo();
	// 캐릭터 프레임정보.
	private CFrameInfo	pCharFrameInfo	= new CFrameInfo();
	// 그릴위치.
	private CPoint		ptCurPos		= new CPoint();

	// 강제출력 스프라이트 변수.
	private ForceSprite		cSprite;
	// 그래픽관리 변수.
	private Graphics		cGraphics;

	// 캐릭터 이미지.
	private CSprite	pCharSpr;

	private bool	_IsLoadIn;

	private int	_HeroClass;
	private int _HeroAvatar;
	private int _HeroWeapon;
	private int _HeroWing;

	// 초기화.
	public override void Awake() {
		base.Awake();

		cSprite		= ForceSprite.Instance;
		cGraphics	= Graphics.Instance;

		_RawImage.material	= null;

		AniNo	= ANINO_WAIT;
		Zoom	= 100;

		_IsLoadIn		= false;
		_HeroClass		= -1;

		CameraBG	= new Color(0.0f, 0.0f, 0.0f, 0.0f);
	}

	public void ChangeSprite(int heroClass, int weapon, int avatar, int wing) {
		if (pCharSpr == null) {
			pCharSpr = new CSprite();
			// Only here is _IsLoadIn set, which tells OnDestroy to release images 0 to 2 of the
			// sprite.
			_IsLoadIn = true;
		}

		_InitFrameInfo();

		_HeroClass		= heroClass;
		_HeroAvatar		= avatar;		// 아바타.
		_HeroWeapon		= weapon;		// 건.
		_HeroWing		= wing;			// 날개

		CharacterLoader.Character(pCharSpr, _HeroClass);
		CharacterLoader.Avatar(pCharSpr, _HeroClass, _HeroAvatar);
		CharacterLoader.Weapon(pCharSpr, _HeroWeapon, _HeroClass);
		CharacterLoader.Wing(pCharSpr, _HeroWing);

		// A negative wing code means no wing. The effect object is switched on for any wing of 0
		// or more, but it is never switched off here.
		if (_HeroWing >= 0) {
			ObjEffectRawImage.gameObject.SetActive(true);
		}
	}

	public void SetSprite(CSprite sprite, int wing) {
		_InitFrameInfo();

		pCharSpr = sprite;
		_HeroWing = wing;

		if (_HeroWing >= 0) {
			ObjEffectRawImage.gameObject.SetActive(true);
		}
	}

	private void _InitFrameInfo() {
		Util.FrameInfo_Init(pWeaponFrameInfo);
		Util.FrameInfo_Init(pCharFrameInfo);

		ObjEffectRawImage.InitFrameInfo();
	}

	private void Update() {
		if (_Camera == null) {
			return;
		}

		if (pCharSpr == null) {
			return;
		}

		Util.SetPoint(ptCurPos, 0, 0);

		RenderManager.RawImageOn(_Camera.Layer, false);

		// 그림자.
		int nZoom = Util.GetShadowZoom(64) * Zoom / 100;

		// The shadow zoom for a width of 64 is scaled by Zoom percent, so Zoom 50 halves it. This
		// pass draws common sprite frame 7 before the hero.
		cGraphics.Set_ZoomEffect(200, 0, 0, 0, nZoom, nZoom, 100);
		cSprite.Sprite_draw(GameGlobal.m_pCommonSpr, null, 7, 0, 0, 0);
		cGraphics.ZoomEffect_Init();

		cGraphics.Set_ZoomEffect(200, 0, 0, 0, Zoom, Zoom, 100);

		// Weapon frames are drawn at menu draw index 1 and body frames at index 3, each with its
		// own frame info. Index 0 is restored after the wing.
		cGraphics.SetMenuCharDrawIndex(1);
		cSprite.Sprite_drawAni(pCharSpr, null, AniNo, pWeaponFrameInfo, 0, 0, 1, ptCurPos);

		cGraphics.SetMenuCharDrawIndex(3);
		cSprite.Sprite_drawAni(pCharSpr, null, AniNo, pCharFrameInfo, 0, 0, 1, ptCurPos);

		if (_HeroWing >= 0 && ObjEffectRawImage != null) {
			cSprite.SetCostumeEffect(pCharSpr, _HeroWing, 180, true);
			ObjEffectRawImage.DrawEffect(pCharSpr, 0, 0, AniNo, ptCurPos);
		}

		cGraphics.SetMenuCharDrawIndex(0);
		cGraphics.ZoomEffect_Init();

		RenderManager.RawImageOff();
	}

	void OnDestroy() {
		if (_IsLoadIn) {
			TextureLoader.Release(pCharSpr.pImg[0]);
			TextureLoader.Release(pCharSpr.pImg[1]);
			TextureLoader.Release(pCharSpr.pImg[2]);
		}

		pCharSpr	= null;
	}
}
