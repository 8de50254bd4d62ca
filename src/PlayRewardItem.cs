/*
 * Draws one reward with a name built from its code and count, an icon, and an optional current
 * marker.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean;

public class PlayRewardItem : MonoBehaviour {

    public Text TxtName;
    public Image ImgIcon;
    public GameObject ObjCurrent;

    public void RefreshInfo(int code, int count = 1) {
        // The name and marker are cleared before the code check, so a code of 0 leaves the name
        // blank.
        TxtName.text = string.Empty;
        OnOffCurrent(false);
        if (code == 0) {
            return;
        }
        _DrawText(Util.TranslateText(code, count));
        _DrawIcon(code);
    }

    private void _DrawText(string text) {
        if (TxtName != null) {
            TxtName.text = text;
        }
    }

    private void _DrawIcon(int code) {
        if (ImgIcon != null) {
            ImgIcon.sprite = IconPool.Instance.GetIcon(code);
        }
    }

    /// <summary>
    /// Does nothing when the marker is not assigned.
    /// </summary>
    public void OnOffCurrent(bool isOn) {
        if (ObjCurrent != null) {
            ObjCurrent.gameObject.SetActive(isOn);
        }
    }
}
