/*
 * Shows one NPC in a raw image. SetNpcNo hides the object for a negative number and otherwise
 * reloads the sprite when the number changes. _LoadSprite chooses the texture bundle and name from
 * the NPC's data. Update draws the first animation only once the sprite has a height.
 */
using SimpleJson;
using UnityEngine;

public class NpcRawImage : BaseRawImage {
	// NPC 이미지
	private CSprite	pNpcSpr	= new CSprite();
	// 프레임정보.
	private CFrameInfo pFrameInfo = new CFrameInfo();

	private int _CurrentNpcNo;

	// 초기화.
	public override void Awake() {
		base.Awake();

		_CurrentNpcNo = -1;

		CameraBG = new Color(0.0f, 0.0f, 0.0f, 0.0f);
	}

	public void SetNpcNo(int npcNo) {
		if (npcNo < 0) {
			gameObject.SetActive(false);
			return;
		}
		else {
			gameObject.SetActive(true);
		}

		if (npcNo == _CurrentNpcNo) {
			return;
		}

		_CurrentNpcNo = npcNo;

		TextureLoader.Release(pNpcSpr.pImg[0]);
		
		// The old texture is released before the number is packed into a code with GetCode for
		// data lookup.
		_LoadSprite(Util.GetCode(6, 4, npcNo));
	}

	private void _LoadSprite(int npcCode) {
		int nNo		= Util.GetNo(npcCode);

		int nCode	= DataUtil.GetInfo(npcCode, 1);
		int nBNo	= Util.GetNo(nCode);
		int nClass;
		// When data field 1 is zero, class 4 is used with the number GetNo takes from the NPC
		// code; if that number is 12, texture n_012 is loaded from the NPC bundle.
		if (nCode == 0) {
			nClass = 4;
			nBNo = nNo;
		}
		else { 
			nClass = Util.GetType(nCode);
		}
		SpriteLoader.LoadSprite(
			pNpcSpr,
			AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.NPC),
			string.Format("msd_n_{0:D3}", nNo),
			null
		);

		if (nClass == 4) {
			// Number 73 picks its texture from the current slot's class as (class - 1) / 3, so
			// classes 1 to 3 give nc_000 and classes 4 to 6 give nc_001.
			if (nBNo == 73) {
				int nClass2 = GameGlobal.m_pSlotInfo.nClass;
				int nClassType = (nClass2 - 1) / 3;
				TextureLoader.Load(
					pNpcSpr.pImg[0],
					AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.NPC),
					string.Format("nc_{0:D3}", nClassType)
				);
			}
			else {
				TextureLoader.Load(
					pNpcSpr.pImg[0],
					AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.NPC),
					string.Format("n_{0:D3}", nBNo)
				);
			}
		}
		else {
			// Any class other than 4 loads its texture from the monster bundle instead.
			TextureLoader.Load(
				pNpcSpr.pImg[0],
				AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.MONSTER),
				string.Format("z_{0:D3}", nBNo)
			);
		}
	}

	private void Update() {
		if (_Camera == null) {
			return;
		}

		if (_CurrentNpcNo < 0) {
			return;
		}

		int nHeight	= Util.GetObjectHeight(pNpcSpr, 0);
		// Drawing waits until the sprite reports a non-zero height.
		if (nHeight == 0) {
			return;
		}

		RenderManager.RawImageOn(_Camera.Layer, false);

		ForceSprite.Instance.Sprite_drawAni(pNpcSpr, null, 0, pFrameInfo, 0, nHeight >> 1, 1);

		RenderManager.RawImageOff();
	}

	void OnDestroy() {
		TextureLoader.Release(pNpcSpr.pImg[0]);
	}
}
