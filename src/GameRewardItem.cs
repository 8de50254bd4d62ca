/*
 * Shows one reward cell. RefreshInfo clears the text and hides the received, closed and
 * receive-button states, then fills the count and icon unless the code is 0. Closed, Received and
 * ReadyReceive each switch on one state.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean;

public class GameRewardItem : MonoBehaviour {

    public Text TxtTitle;
    public Text TxtCount;
    public Image ImgIcon;
    public GameObject ObjReceived;
    public GameObject ObjClosed;
    public Button BtnReceive;

    private void _Initilize() {
        TxtTitle.text = string.Empty;
        TxtCount.text = string.Empty;
        ObjReceived.SetActive(false);
        ObjClosed.SetActive(false);
        BtnReceive.transform.parent.gameObject.SetActive(false);
    }

    public void RefreshInfo(int code, int count) {
        _Initilize();
        if (code == 0) {
            return;
        }
        if (TxtCount != null) {
            TxtCount.text = Util.TranslateCount(code, count);
        }
        if (ImgIcon != null) {
            ImgIcon.sprite = IconPool.Instance.GetIcon(code);
        }
    }

    public void Closed() {
        ObjClosed.SetActive(true);
    }

    public void Received() {
        ObjReceived.SetActive(true);
    }

    public void ReadyReceive(UnityEngine.Events.UnityAction listener) {
        // Drops earlier handlers so that repeated calls leave only this listener on the button;
        // the button's parent is the object that gets shown.
        BtnReceive.onClick.RemoveAllListeners();
        BtnReceive.transform.parent.gameObject.SetActive(true);
        BtnReceive.onClick.AddListener(listener);
    }
}
