using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
	public class SimpleJoystick : BaseInputHelper, IPointerDownHandler, IDragHandler, IPointerUpHandler
	{
		/// <summary>
		/// TouchController reads the stick by this name. The value is the drag direction in whole
		/// degrees clockwise from straight up (up 0, right 90, down 180, left 270), or -1 at rest.
		/// </summary>
		public const string AXIS_NAME = "JoystickAngle";

		// 스틱이 중심에서 움직일 수 있는 거리.
		public float MovementRange = 50f;
		public ControlMovementDirection JoystickMoveAxis = ControlMovementDirection.Both;
		// 손가락을 따라 움직이는 스틱 이미지.
		public RectTransform Stick;

		private VirtualAxis _VirtualAxis;

		private void OnEnable()
		{
			// One axis is kept across enable cycles and reset on each enable.
			_VirtualAxis = _VirtualAxis ?? new VirtualAxis(AXIS_NAME);
			_VirtualAxis.Initilize();
			CnInputManager.RegisterVirtualAxis(_VirtualAxis);
		}

		private void OnDisable()
		{
			CnInputManager.UnregisterVirtualAxis(_VirtualAxis);
		}

		// 손을 대면 그 위치로 스틱을 옮긴다.
		public void OnPointerDown(PointerEventData eventData)
		{
			OnDrag(eventData);
		}

		/// <summary>
		/// The offset of the finger from the joystick's centre, in screen pixels, kept to the allowed
		/// axes and clamped to MovementRange, moves the stick and gives the angle.
		/// </summary>
		public void OnDrag(PointerEventData eventData)
		{
			Vector2 center = _GetCenterScreenPosition();
			float x = eventData.position.x - center.x;
			float y = eventData.position.y - center.y;

			if ((JoystickMoveAxis & ControlMovementDirection.Horizontal) == 0)
			{
				x = 0;
			}
			if ((JoystickMoveAxis & ControlMovementDirection.Vertical) == 0)
			{
				y = 0;
			}

			float length = (float)System.Math.Sqrt(x * x + y * y);
			if (length > MovementRange)
			{
				x = x * MovementRange / length;
				y = y * MovementRange / length;
			}

			if (Stick != null)
			{
				Stick.anchoredPosition = new Vector2(x, y);
			}

			// A finger right on the centre points nowhere.
			if (length == 0)
			{
				_VirtualAxis.Initilize();
				return;
			}

			// Screen y grows upward, so atan2(x, y) is the angle clockwise from up.
			float angle = (float)(System.Math.Atan2(x, y) * 180.0 / System.Math.PI);
			if (angle < 0)
			{
				angle += 360;
			}
			if (angle >= 360)
			{
				angle -= 360;
			}
			_VirtualAxis.Value = angle;
		}

		// 손을 떼면 스틱을 가운데로 돌리고 입력을 푼다.
		public void OnPointerUp(PointerEventData eventData)
		{
			if (Stick != null)
			{
				Stick.anchoredPosition = Vector2.zero;
			}

			_VirtualAxis.Initilize();
		}

		private Vector2 _GetCenterScreenPosition()
		{
			// worldCamera is null on an overlay canvas, where positions are already in screen pixels.
			Vector3 position = transform.position;
			if (UiRootCamera != null)
			{
				position = UiRootCamera.WorldToScreenPoint(position);
			}
			return new Vector2(position.x, position.y);
		}
	}
}
