/*
 * Runs the reveal of one slot in a multi-draw lottery result. RefreshInfo looks up the drawn item
 * or pet in the inventory by DBID and shows it on an info card placed in the container. It then
 * lays a cover image over the card and fades it out, with a delay staggered by the slot index.
 * State moves from close to opening to open, and each finished fade calls the registered listener
 * so the owner can check the other slots. The info button opens a detail popup for whichever of
 * item or pet is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DecadItemUI : MonoBehaviour
{
    /// <summary>
    /// Owners compare State against these values, for example to see whether every slot has reached
    /// STATE_OPEN.
    /// </summary>
    public const int STATE_CLOSE = 0;
    public const int STATE_OPENING = 1;
    public const int STATE_OPEN = 2;

    public int State { get; private set; }

    public ItemInvenInfoUI PfItemInfo;
    public PetInvenInfoUI PfPetInfo;
    public GameObject ObjContainer;

    public Image ImgNormal;
    public Image ImgSpecial;
    public Button BtnInfo;

    /// <summary>
    /// Read only when a fade completes, so it may be set after RefreshInfo as long as that happens
    /// before the tween ends.
    /// </summary>
    System.Action _Listener;

    CItem _ItemInfo;
    CPetInfo _PetInfo;
    ItemInvenInfoUI _ItemInfoUI;
    PetInvenInfoUI _PetInfoUI;

    void Awake()
    {
        ObjContainer.SetActive(false);
        ImgNormal.gameObject.SetActive(false);
        ImgSpecial.gameObject.SetActive(false);

        BtnInfo.gameObject.SetActive(false);
        BtnInfo.onClick.AddListener(_ShowDetailInfo);
    }

    /// <summary>
    /// Clears both references so that _ShowDetailInfo opens only the popup for the current draw and
    /// not one left over from an earlier refresh.
    /// </summary>
    void _Initialize()
    {
        if (_ItemInfoUI != null)
        {
            _ItemInfoUI.gameObject.SetActive(false);
        }
        if (_PetInfoUI != null)
        {
            _PetInfoUI.gameObject.SetActive(false);
        }

        _ItemInfo = null;
        _PetInfo = null;
    }

    /// <summary>
    /// Type 0 is an item and any other type is a pet. The index only delays the fade: index 3 waits
    /// 3 * 0.2 = 0.6 s before its 0.5 s fade.
    /// </summary>
    public void RefreshInfo(int index, DecadItem item)
    {
        _Initialize();

        State = STATE_CLOSE;

        // 뽑힌 총 10개의 아이템 정보들을 받아 관리하는 클래스에 연결
        if (item.Type == 0)
        {
            _ItemInfo = Inventory.Instance.GetItem(item.DBID);

            if (_ItemInfoUI == null)
            {
                // The card is created once and reused on later refreshes.
                _ItemInfoUI = Instantiate(PfItemInfo);
            }

            _ItemInfoUI.gameObject.SetActive(true);

            Transform tran = _ItemInfoUI.transform;
            tran.SetParent(ObjContainer.transform);
            // Scale and position are reset after parenting so the card sits at the container's
            // origin at unit scale.
            tran.localScale = Vector3.one;
            tran.localPosition = Vector3.zero;

            _ItemInfoUI.RefreshInfo(_ItemInfo, 0, 0);
        }
        else
        {
            _PetInfo = Inventory.Instance.GetPet(item.DBID);

            if (_PetInfoUI == null)
            {
                _PetInfoUI = Instantiate(PfPetInfo);
            }

            _PetInfoUI.gameObject.SetActive(true);

            Transform tran = _PetInfoUI.transform;
            tran.SetParent(ObjContainer.transform);
            tran.localScale = Vector3.one;
            tran.localPosition = Vector3.zero;

            _PetInfoUI.RefreshInfo(_PetInfo, 0);
        }

        // 등급별 유물과 아닌 것들을 분류
        if (item.Grade >= 3)
        {
            // Grade 3 and above get the special cover; lower grades get the normal one.
            _Animation(ImgSpecial, index * 0.2f);
        }
        else
        {
            _Animation(ImgNormal, index * 0.2f);
        }
    }

    void _Animation(Image img, float delay)
    {
        // The cover starts fully opaque so the card is hidden until alpha reaches 0. The container
        // and button are shown at once behind it.
        img.gameObject.SetActive(true);
        img.color = new Color(1f, 1f, 1f, 1f);

        State = STATE_OPENING;

        ObjContainer.SetActive(true);
        BtnInfo.gameObject.SetActive(true);

        LeanTween.alpha(img.rectTransform, 0f, 0.5f).setDelay(delay).onComplete = _CompletedOpen;
    }

	void _CompletedOpen()
	{
        State = STATE_OPEN;

        if (_Listener != null)
        {
            _Listener();
        }
	}

    void _ShowDetailInfo()
    {
        // The two checks are independent, but after _Initialize and one RefreshInfo only one of
        // the references is set.
        if (_PetInfo != null)
        {
            var popPet = PopupController.Instance.AppendPopup("prefabs/popup/info/detail_pet_info_popup") as DetailPetInfoPopup;
            popPet.SetPet(_PetInfo);            
        }

        if (_ItemInfo != null)
        {
            var popItem = PopupController.Instance.AppendPopup("prefabs/popup/info/detail_item_info_popup") as DetailItemInfoPopup;
            popItem.SetItem(_ItemInfo);
        }
    }

    public void SetListener(System.Action listener)
    {
        _Listener = listener;
    }
}
