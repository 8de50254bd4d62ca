/*
 * Base for input helpers: on Awake it caches a pointer-event object bound to the scene's
 * EventSystem and takes the camera of the parent Canvas.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
	public class BaseInputHelper : MonoBehaviour
	{
		protected PointerEventData PointerEventDataCache;
		protected Camera UiRootCamera;
		protected int LastFingerId = -1;

		protected virtual void Awake()
		{
			PointerEventDataCache = new PointerEventData(FindObjectOfType<EventSystem>());
			UiRootCamera = GetComponentInParent<Canvas>().worldCamera;
		}
    }
}
