/*
*	미니맵을 그려낸다.
*	background 로 깔리는 경우도 있고 foreground 로 깔리는 경우의 Layer 는 따로 분리해서 관리하도록 한다.
*/

using SimpleJson;
using UnityEngine;
using UnityEngine.UI;

public class MiniMapRawImage : BaseRawImage {

	private MiniMapManager	cMiniMapManager;

	// 초기화.
	public override void Awake() {
		base.Awake();

		cMiniMapManager	= MiniMapManager.Instance;

		CameraBG = new Color(0.0f, 0.0f, 0.0f, 0.0f);
	}

	/// <summary>
	/// The minimap is set up again on every enable, so it shows the current map when it appears.
	/// </summary>
	protected override void OnEnable() {
		base.OnEnable();

		cMiniMapManager.SetMiniMap();
	}

	private void Update() {
		if (_Camera == null) {
			return;
		}

		// Passes true, like WingRawImage, where the character images pass false.
		RenderManager.RawImageOn(_Camera.Layer, true);

		// 크기량 변환시키지 않고 100 으로 설정.
		cMiniMapManager.MiniMap_Draw(100, 100, 100, -50, -50);

		RenderManager.RawImageOff();
	}

}
