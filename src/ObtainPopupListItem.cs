/*
 * Holds a background object and an info button; it has no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObtainPopupListItem : MonoBehaviour {

    public GameObject ObjBG;
    public Button BtnInfo;
}
