/*
 * Shows one server entry as a button, with a background chosen by server code and a marker for the
 * current server. A click reports the index from SetItem to the listener from SetListener, or -1
 * before SetItem has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerListItem : MonoBehaviour {

    public Image ImgBG;
    public Image ImgCurrent;

    private Button _BtnSelect;

    private System.Action<int> _Listener;
    private int _CurrentIndex = -1;

    protected void Awake() {
        _BtnSelect = GetComponent<Button>();
        if (_BtnSelect != null) {
            _BtnSelect.onClick.AddListener(delegate () {
                if (_Listener != null) {
                    _Listener(_CurrentIndex);
                }
            });
        }
        _Initialize();
    }

    private void _Initialize() {
        ImgBG.gameObject.SetActive(false);
        ImgCurrent.gameObject.SetActive(false);
    }

    public void SetItem(int index, int code, bool isCurrent) {
        // Both images are hidden before redrawing, so a reused entry loses the current marker
        // unless isCurrent is true.
        _Initialize();
        _CurrentIndex = index;

        ImgBG.gameObject.SetActive(true);
        ImgBG.sprite = IconPool.Instance.GetServerBG(code);
        if (isCurrent) {
            ImgCurrent.gameObject.SetActive(true);
        }
    }

    public void SetListener(System.Action<int> listener) {
        _Listener = listener;
    }

    private void OnDestroy() {
        _Listener = null;
    }
}
