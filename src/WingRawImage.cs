/*
 * Previews a wing on an opaque background colour. ChangeWing loads the wing texture and picks
 * effect sprite 17 plus the wing number. Update draws two effect layers and then the clipped wing
 * image each frame.
 */
using SimpleJson;
using UnityEngine;

public class WingRawImage : BaseRawImage {
	// 이펙트 이미지를 관리하는 구조체.
	private CSprite	pEffectSpr;
	// 이펙트 프레임 정보.
	private CFrameInfo	pEffectFrameInfo= new CFrameInfo();

	// 날개 이미지
	private CImage	pWingImage;

	private CRect pRectF= new CRect();
	private CRect pRect	= new CRect();

	// 강제출력 스프라이트 변수.
	private ForceSprite		cSprite;
	// 그래픽관리 변수.
	private Graphics		cGraphics;

	// 입고 있는 날개.
	int _WingNo;

	// 초기화.
	public override void Awake() {
		base.Awake();

		cGraphics	= Graphics.Instance;
		cSprite		= ForceSprite.Instance;

		CameraBG = new Color(0.42352942f, 0.27058825f, 0.16078432f, 1f);
		_WingNo = -1;
	}

	public void ChangeWing(int wing) {
		_WingNo = wing;

		// A negative wing makes Update draw nothing, and the texture and effect already loaded are
		// kept.
		if (_WingNo >= 0) {
			if (pWingImage == null) {
				pWingImage = new CImage();
			}

			TextureLoader.Load(
				pWingImage,
				AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.ITEM),
				 string.Format("d_{0:D3}", _WingNo)
			);

			pEffectSpr = SelectEffect.Instance.Get_SelectSprite(17 + _WingNo);
		}
	}

	private void Update() {
		if (_Camera == null) {
			return;
		}

		if (_WingNo < 0) {
			return;
		}

		RenderManager.RawImageOn(_Camera.Layer, true);

		cSprite.CostumeSprite_draw(pEffectSpr, 0, pEffectFrameInfo.nAniFrame, 0, 0);

		cSprite.CostumeSprite_drawAni(pEffectSpr, 1, pEffectFrameInfo, 0, 0, 1);

		// The 256 by 128 source area is set against the texture size. The target is centred on the
		// texture width, so a width of 256 places it at x -128, y -64.
		Util.SetImgRectF(pRectF, 0, 0, 256, 128, pWingImage.nWidth, pWingImage.nHeight);
		Util.SetRect(pRect ,((0 - pWingImage.nWidth) >> 1), -64, 256, 128);

		cGraphics.DrawClipImage(
			pWingImage.texture,
			pRectF,
			pRect
		);

		RenderManager.RawImageOff();
	}

	void OnDestroy() {
		pEffectSpr	= null;

		TextureLoader.Release(pWingImage);
	}
}
