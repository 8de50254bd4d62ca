/*
 * Shows one login option as a button background. A click reports the index set by SetItem to the
 * listener set by SetListener.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoginListItem : MonoBehaviour {

    public Image ImgBG;

    private Button _BtnSelect;

    private Action<int> _Listener;
    /// <summary>
    /// Stays -1 until SetItem runs, so a click before that reports -1.
    /// </summary>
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
    }

    public void SetItem(int index, int login) {
        _Initialize();
        _CurrentIndex = index;

        ImgBG.gameObject.SetActive(true);
        // The sprite is chosen by the login code, not by the index.
        ImgBG.sprite = IconPool.Instance.GetLoginIcon(login);
    }

    public void SetListener(Action<int> listener) {
        _Listener = listener;
    }

    private void OnDestroy() {
        // Releases the listener along with the object.
        _Listener = null;
    }
}
