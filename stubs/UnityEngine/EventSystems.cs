// Stand-in for the Unity engine: UnityEngine.EventSystems. No raycasts: RaycastAll hits nothing.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	// Base of the UI components; an object given one gets a RectTransform.
	public abstract class UIBehaviour : MonoBehaviour
	{
		public bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}

	public class EventSystem : UIBehaviour
	{
		public int pixelDragThreshold { get; set; } = 5;
		public GameObject currentSelectedGameObject { get; private set; }

		// The first EventSystem on an active object.
		public static EventSystem current
		{
			get { return Object.FindObjectOfType<EventSystem>(); }
		}

		/// <summary>
		/// Only stores the object; Unity also sends deselect and select events to the handlers on
		/// the old and new objects.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected)
		{
			currentSelectedGameObject = selected;
		}

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
		}

		/// <summary>
		/// Always false here, while Unity answers whether the pointer is over a UI object.
		/// </summary>
		public bool IsPointerOverGameObject()
		{
			return false;
		}
	}

	public abstract class BaseInputModule : UIBehaviour { }
	public abstract class PointerInputModule : BaseInputModule { }
	public class StandaloneInputModule : PointerInputModule { }
	public class TouchInputModule : PointerInputModule { }

	public abstract class AbstractEventData
	{
		public bool used { get; private set; }
		public void Use() { used = true; }
	}

	public class BaseEventData : AbstractEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
			currentInputModule = eventSystem == null ? null : eventSystem.GetComponent<BaseInputModule>();
		}

		public BaseInputModule currentInputModule { get; private set; }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public bool dragging { get; set; }
		public int pointerId { get; set; }
		public int clickCount { get; set; }
		public GameObject pointerPress { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
		public float distance;
		public Vector3 worldPosition;
		public Vector2 screenPosition;
	}
}
