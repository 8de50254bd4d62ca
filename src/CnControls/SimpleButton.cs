/*
 * Connects UI pointer events to a virtual button named "Attack". The button is registered with
 * CnInputManager while this component is enabled. Pointer down presses it and dims the image to
 * 0.8 alpha, and pointer up releases it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CnControls {
	public class SimpleButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
		public const string	BUTTON_NAME = "Attack";

		private VirtualButton _virtualButton;

		public Image ImgAttack;

		private void OnEnable() {
			// The same VirtualButton is reused across enable cycles, so OnDisable unregisters the
			// very instance that was registered.
			_virtualButton = _virtualButton ?? new VirtualButton(BUTTON_NAME);
			_virtualButton.Initilize();
			CnInputManager.RegisterVirtualButton(_virtualButton);

			if (ImgAttack != null) {
				ImgAttack.color = new Color(1f, 1f, 1f, 1f);
			}
		}

		private void OnDisable() {
			CnInputManager.UnregisterVirtualButton(_virtualButton);
		}

		// 손을 떼면 클릭 상태를 풀어준다.
		public void OnPointerUp(PointerEventData eventData) {
			if (ImgAttack != null) {
				ImgAttack.color = new Color(1f, 1f, 1f, 1f);
			}

			_virtualButton.Release();
		}

		// 손을 대면 클릭을 체크한다.
		public void OnPointerDown(PointerEventData eventData) {
			if (ImgAttack != null) {
				ImgAttack.color = new Color(1f, 1f, 1f, 0.8f);
			}

			_virtualButton.Press();
		}
	}
}
