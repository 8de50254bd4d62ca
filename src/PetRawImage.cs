/*
 * Shows a pet in a raw image. SetPetInfo maps the pet code to a monster code and loads that
 * monster's sprite. SetPetClass stores a frame number for war sprite 15. Update draws a shadow,
 * the pet and that frame each frame.
 */
using SimpleJson;
using UnityEngine;

public class PetRawImage : BaseRawImage {
	// 몬스터 이미지
	private CSprite	pMonSpr	= new CSprite();
	// 프레임정보.
	private CFrameInfo pFrameInfo = new CFrameInfo();

	// 강제출력 스프라이트 변수.
	private ForceSprite		cSprite;
	// 그래픽관리 변수.
	private Graphics		cGraphics;

	private int _CurrentPetCode;
	private int _CurrentMonCode;
	private int _CurrentPetClass;

	// 초기화.
	public override void Awake() {
		base.Awake();

		cGraphics	= Graphics.Instance;
		cSprite		= ForceSprite.Instance;

		_CurrentMonCode	= -1;
		_CurrentPetCode	= -1;

		CameraBG	= new Color(0.0f, 0.0f, 0.0f, 0.0f);
	}

	// 애완동물.
	public void SetPetInfo(int petCode) {
		if (petCode == _CurrentMonCode) {
			return;
		}

		_CurrentPetCode	= petCode;
		// Data field 0 of the pet code gives the monster whose sprite is shown.
		_CurrentMonCode	= DataUtil.GetInfo(petCode, 0);

		TextureLoader.Release(pMonSpr.pImg[0]);

		CMonSprInfo cInfo = Monster.GetMonsterSpriteNo(_CurrentMonCode);

		SpriteLoader.LoadSprite(
			pMonSpr,
			AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.MONSTER),
			string.Format("msd_z_{0:D3}", cInfo.nSprNo),
			string.Format("z_{0:D3}", cInfo.nImgNo)
		);

		if (cInfo.nSprNo == 94) {
			TextureLoader.Load(pMonSpr.pImg[1], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.MONSTER), "zc_001");
		}
	}

	// 애완동물의 class.
	public void SetPetClass(int petclass) {
		_CurrentPetClass	= petclass;
	}

	private void Update() {
		if (_Camera == null) {
			return;
		}

		// Nothing is drawn until a positive pet code has been set.
		if (_CurrentPetCode <= 0) {
			return;
		}

		int nW;
		int nH;

		// 줌.
		int nZoom = DataUtil.GetInfo(_CurrentPetCode, 9);
		// Field 9 holds the pet's zoom percent, and 0 falls back to 100.
		if (nZoom == 0) {
			nZoom = 100;
		}

		// 그림자.
		nW		= Util.GetObjectWidth(pMonSpr, 0) * nZoom / 100;
		// The shadow is sized from the zoomed sprite width: an 80-wide sprite at zoom 150 gives nW
		// = 120, then GetShadowZoom(120).
		nH		= Util.GetShadowZoom(nW);

		RenderManager.RawImageOn(_Camera.Layer, false);

		// The shadow and the pet are drawn at y 64 with zoom. Frame _CurrentPetClass of war sprite
		// 15 is drawn at y -80 after the zoom is reset.
		cGraphics.Set_ZoomEffect(200, 0, 64, 0, nH, nH, 100);
		cSprite.Sprite_draw(GameGlobal.m_pCommonSpr, null, 7, 0, 0, 64);
		cGraphics.ZoomEffect_Init();

		// 펫
		cGraphics.Set_ZoomEffect(200, 0, 64, 0, nZoom, nZoom, 100);
		cSprite.Sprite_drawAni(pMonSpr, null, 0, pFrameInfo, 0, 64, 1);
		cGraphics.ZoomEffect_Init();

		cSprite.Sprite_draw(GameGlobal.m_pWarSpr, null, 15, _CurrentPetClass, 0, -80);

		RenderManager.RawImageOff();
	}

	void OnDestroy() {
		TextureLoader.Release(pMonSpr.pImg[0]);
		TextureLoader.Release(pMonSpr.pImg[1]);
	}
}
