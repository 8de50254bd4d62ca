/*
 * Shows one character slot, either empty with the create text or filled with a character's level,
 * name and class. Clicks on the slot or the delete button call the listener with EVENT_ACTIVE or
 * EVENT_DELETE plus the slot index. Those clicks are ignored until SetListener sets an index other
 * than -1. Active and InActive switch sprites and can slide the container between two positions
 * captured after one frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SlotItem : MonoBehaviour {

    public const int EVENT_ACTIVE = 0;
    public const int EVENT_DELETE = 1;

    public Sprite[] ActiveSpr;
    public Sprite[] InActiveSpr;
    public Sprite[] ItemBgSpr;

    public GameObject ObjContainer;

    public Image ImgBg;
    public Image ImgClass;
    public Text TxtLevel;
    public Text TxtName;
    public Text TxtClass;
    public Text TxtCreate;
    public Button BtnClick;
    public Button BtnDelete;

    private Action<int, int> _Listener;
    private int _Index = -1;

    private bool _IsActive;
    private CSlotInfo _SlotInfo;
    private Vector3 _ActivePosition;
    private Vector3 _InActivePosition;

    private void Awake() {
        BtnDelete.onClick.AddListener(delegate () {
            if (_Listener != null && _Index != -1) {
                _Listener(EVENT_DELETE, _Index);
            }
        });
        BtnClick.onClick.AddListener(delegate () {
            if (_Listener != null && _Index != -1) {
                _Listener(EVENT_ACTIVE, _Index);
            }
        });
        _IsActive = false;
        // Positions are read in a coroutine after one yield on GameGlobal.EndFrame, so they are
        // taken after Awake rather than during it.
        StartCoroutine(_InitilizePosition());
    }

    private IEnumerator _InitilizePosition() {
        yield return GameGlobal.EndFrame;
        // The active position is the container's starting position and the inactive one is the
        // click button's position. The container then snaps to whichever one matches _IsActive at
        // that moment.
        _ActivePosition = ObjContainer.transform.position;
        _InActivePosition = BtnClick.transform.position;
        if (_IsActive) {
            ObjContainer.transform.position = _ActivePosition;
        } else {
            ObjContainer.transform.position = _InActivePosition;
        }
    }

    private void _Initilize() {
        ImgClass.gameObject.SetActive(false);
        TxtLevel.gameObject.SetActive(false);
        TxtName.gameObject.SetActive(false);
        TxtClass.gameObject.SetActive(false);
        BtnDelete.gameObject.SetActive(false);
        TxtCreate.gameObject.SetActive(true);
    }

    private void _InfoMode(CSlotInfo info) {
        _SlotInfo = info;
        ImgClass.gameObject.SetActive(true);
        TxtLevel.gameObject.SetActive(true);
        TxtName.gameObject.SetActive(true);
        TxtClass.gameObject.SetActive(true);
        BtnDelete.gameObject.SetActive(true);
        TxtCreate.gameObject.SetActive(false);
    }

    public void RefreshInfo(CSlotInfo info) {
        _Initilize();
        // A null info leaves the slot in create mode.
        if (info == null) {
            return;
        }
        _InfoMode(info);
        TxtLevel.text = Common.FormatLevel(info.prLevel.GetValue());
        TxtName.text = info.pName;
        TxtClass.text = DataUtil.GetText(6, 0, info.nClass - 1, 0);
        if (_IsActive) {
            // The sprite arrays are indexed by nClass - 1, so class 1 uses element 0. ItemBgSpr[0]
            // is the active background and ItemBgSpr[1] the inactive one.
            ImgClass.sprite = ActiveSpr[info.nClass - 1];
            ImgBg.sprite = ItemBgSpr[0];
        } else {
            ImgClass.sprite = InActiveSpr[info.nClass - 1];
            ImgBg.sprite = ItemBgSpr[1];
        }
    }

    public void SetListener(int index, Action<int, int> listener) {
        _Index = index;
        _Listener = listener;
    }

    public void Active(bool isMove) {
        _IsActive = true;
        // The click button is hidden while the slot is active, so only an inactive slot raises
        // EVENT_ACTIVE.
        BtnClick.gameObject.SetActive(false);
        if (isMove) {
            // Moves over 0.2 seconds. With isMove false, only the flag, the button and the sprites
            // change.
            LeanTween.move(ObjContainer, _ActivePosition, 0.2f);
        }
        if (_SlotInfo != null) {
            ImgClass.sprite = ActiveSpr[_SlotInfo.nClass - 1];
        } else {
            ImgClass.sprite = null;
        }
        ImgBg.sprite = ItemBgSpr[0];
    }

    public void InActive(bool isMove) {
        _IsActive = false;
        BtnClick.gameObject.SetActive(true);
        if (isMove) {
            LeanTween.move(ObjContainer, _InActivePosition, 0.2f);
        }
        if (_SlotInfo != null) {
            ImgClass.sprite = InActiveSpr[_SlotInfo.nClass - 1];
        } else {
            ImgClass.sprite = null;
        }
        ImgBg.sprite = ItemBgSpr[1];
    }
}
