/*
 * Shows one monster in a raw image. SetMonsterCode reloads the sprite only when the code changes,
 * releasing the old image first. Update draws the first animation, scaled to the height of the raw
 * image.
 */
using SimpleJson;
using UnityEngine;
using UnityEngine.UI;

public class MonsterRawImage : BaseRawImage {
	// 몬스터 이미지
	private CSprite	pMonSpr	= new CSprite();
	// 프레임정보.
	private CFrameInfo pFrameInfo = new CFrameInfo();

	// 강제출력 스프라이트 변수.
	private ForceSprite		cSprite;
	// 그래픽관리 변수.
	private Graphics		cGraphics;

	private int _CurrentMonCode;

	// 초기화.
	public override void Awake() {
		base.Awake();

		cGraphics	= Graphics.Instance;
		cSprite		= ForceSprite.Instance;

		_CurrentMonCode	= -1;

		CameraBG	= new Color(0.0f, 0.0f, 0.0f, 0.0f);
	}

	// 몬스터 코드.
	public void SetMonsterCode(int monCode) {
		if (monCode == _CurrentMonCode) {
			return;
		}

		_CurrentMonCode = monCode;

		TextureLoader.Release(pMonSpr.pImg[0]);

		CMonSprInfo cInfo = Monster.GetMonsterSpriteNo(monCode);

		SpriteLoader.LoadSprite(
			pMonSpr,
			AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.MONSTER),
			string.Format("msd_z_{0:D3}", cInfo.nSprNo),
			string.Format("z_{0:D3}", cInfo.nImgNo)
		);

		// Sprite set 94 also loads an extra image into slot 1, which OnDestroy releases along with
		// slot 0.
		if (cInfo.nSprNo == 94) {
			TextureLoader.Load(pMonSpr.pImg[1], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.MONSTER), "zc_001");
		}
	}

	private void Update() {
		if (_Camera == null) {
			return;
		}

		int nHeight = Util.GetObjectHeight(pMonSpr, 0);

		// Zoom is a percentage of a 480-unit reference height, so a raw image 240 high gives
		// 100*240/480 = 50.
		int nZoom = 100 * (int)_RawImage.rectTransform.rect.height / 480;

		RenderManager.RawImageOn(_Camera.Layer, false);

		// 강제로 캐릭을 그린다.
		cGraphics.Set_ZoomEffect(200, 0, 0, 0, nZoom, nZoom, 100);
		// The vertical offset is half the object height.
		cSprite.Sprite_drawAni(pMonSpr, null, 0, pFrameInfo, 0, nHeight >> 1, 1);
		cGraphics.ZoomEffect_Init();

		RenderManager.RawImageOff();
	}

	void OnDestroy() {
		TextureLoader.Release(pMonSpr.pImg[0]);
		TextureLoader.Release(pMonSpr.pImg[1]);
	}
}
