/*
 * A static helper that, on the frame a press begins, raycasts the UI at the touch or mouse
 * position. If nothing is hit, or the topmost hit is TargetObj, it records that position. Every
 * call resets and returns the same shared CRayCastInfo, so a result should be read before the next
 * call.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class TouchRayCastManager
{
    static private CRayCastInfo pRayCastInfo = new CRayCastInfo();

    public static CRayCastInfo GetTouchRayCast(GameObject TargetObj)
    {
        pRayCastInfo.Initialize();

        if (Input.GetMouseButton(0))
        {
            // Uses the first touch when any touch exists, otherwise the mouse position.
            Vector2 vMousePos = Input.touchCount == 0 ? (Vector2)Input.mousePosition : Input.GetTouch(0).position;

            // Only the press-down frame is checked; a held press returns the reset info.
            if (Input.GetMouseButtonDown(0))
            {
                PointerEventData eventData = new PointerEventData(EventSystem.current);
                eventData.position = vMousePos;
                List<RaycastResult> results = new List<RaycastResult>();
                EventSystem.current.RaycastAll(eventData, results);
                // RaycastAll sorts its results, so results[0] is the topmost UI object under the
                // pointer.
                if (results.Count == 0 || results[0].gameObject.Equals(TargetObj))
                {
                    pRayCastInfo.CopyTo(vMousePos);
                }
            }
        }

        return pRayCastInfo;
    }
}
