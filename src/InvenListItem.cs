/*
 * Draws one inventory grid cell for either a pet or an item. SetType picks the display mode and
 * which toggle, if any, becomes _CurrentToggle; SetListener and SetToggleGroup act on that toggle,
 * so SetType must come first. SetInfo stores the data and hides every view, and OnRefresh later
 * draws from the stored data, so SetInfo must run before OnRefresh. ReturnToPool unbinds the
 * toggle's listeners and group and clears the data before handing the cell back to the base pool.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InvenListItem : BaseListItem {

    public const int TYPE_NORMAL = 0; // 일반 버젼
    public const int TYPE_SELECT = 1; // 선택시 Toggle 사용
    public const int TYPE_VIEW = 2; // 버튼 기능 OFF
    public const int TYPE_INFO = 3; // 배경 비우기
    public const int TYPE_PET_COLLECT = 4; // 펫 도감 용

    public GameObject ObjContent;
    public Image ImgInvenBG; // 인벤 배경
    public Image ImgGradeBG; // 인벤 배경 아이템 위 뒷배경
    public Image ImgIcon; // 아이템 아이콘
    public GameObject ObjTransBG; // 초월 아이템 있을 시 배경
    public GameObject ObjStars;
    public Text TxtTopRight;
    public Text TxtBottomRight;
    public Text TxtLevel;
    public Image ImgNew;
    public GameObject ObjEquiped;
    public Image ImgElement;
    public Image ImgNotUse;
    public Toggle ToggleInven; // InvenList Toggle 사용
    public Toggle ToggleSelect; // SelectInven Toggle 사용
    public Image ImgCollection;

    /// <summary>
    /// Toggle chosen by the last SetType. On a fresh cell it is null until a type with a toggle is
    /// set, and while it is null the listener, toggle and group methods do nothing.
    /// </summary>
    private Toggle _CurrentToggle;
    /// <summary>
    /// Star images found under ObjStars in Awake; _ShowStars indexes the first six.
    /// </summary>
    private Image[] _StarChildren;

    /// <summary>
    /// _EquipedCurrent and _EquipedAnother are the first and second Image children of ObjEquiped.
    /// _ShowEquipStatus shows one of them at a time.
    /// </summary>
    private Image _EquipedCurrent; // 장착
    private Image _EquipedAnother;
    private Text _EquipedText; // 장착 인덱스

    private IconPool cIconPool;

    private int _CurrentType;

    private CPetInfo _PetInfo;
    private CItem _Item;
    /// <summary>
    /// Encodes the pet's equip state: -1 means not equipped, 0 means an index was given with
    /// isCurrent false, and index + 1 means it was given with isCurrent true.
    /// </summary>
    private int _EquipIndex;
    private int _CurrentIndex;
    private Action<bool, int> _Listener;

    private void Awake() {
        cIconPool = IconPool.Instance;
        _StarChildren = ObjStars.GetComponentsInChildren<Image>();
        if (ObjEquiped != null) {
            _EquipedText = ObjEquiped.GetComponentInChildren<Text>();
            Image[] pChild = ObjEquiped.GetComponentsInChildren<Image>();
            // With fewer than two Image children, both equip images stay null and Awake stops
            // here.
            if (pChild == null || pChild.Length < 2) {
                return;
            }
            _EquipedCurrent = pChild[0];
            _EquipedAnother = pChild[1];
        }
    }

    /// <summary>
    /// Resets scale, local position and RectTransform offsets each time the cell is enabled, so an
    /// instance coming back from the pool does not keep a previous layout.
    /// </summary>
    private void OnEnable() {
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        ((RectTransform)transform).offsetMin = Vector2.zero;
        ((RectTransform)transform).offsetMax = Vector2.zero;
    }

    /// <summary>
    /// Clears both data fields and hides every view. The null checks cover the optional views,
    /// which may be unassigned.
    /// </summary>
    private void _Initialize() {
        _PetInfo = null;
        _Item = null;

        ImgIcon.gameObject.SetActive(false);
        ObjContent.SetActive(false);
        TxtLevel.gameObject.SetActive(false);
        ImgNew.gameObject.SetActive(false);
        TxtTopRight.gameObject.SetActive(false);
        TxtBottomRight.gameObject.SetActive(false);
        ObjTransBG.gameObject.SetActive(false);
        ObjStars.gameObject.SetActive(false);
        if (ImgElement != null) {
            ImgElement.transform.parent.gameObject.SetActive(false);
        }
        if (ImgGradeBG != null) {
            ImgGradeBG.gameObject.SetActive(false);
        }
        if (ObjEquiped != null) {
            ObjEquiped.gameObject.SetActive(false);
        }
        if (ImgNotUse != null) {
            ImgNotUse.gameObject.SetActive(false);
        }
    }

    public override void OnRefresh() {
        ObjContent.SetActive(true);
        if (_PetInfo != null) {
            ImgIcon.gameObject.SetActive(true);
            ImgIcon.sprite = cIconPool.GetIcon(_PetInfo.nMonsterCode);
            int iClass = _PetInfo.prClass.GetValue();
            _ShowStars(iClass);
            if (ImgGradeBG != null) {
                ImgGradeBG.gameObject.SetActive(true);
                ImgGradeBG.sprite = cIconPool.GetInvenGradeIcon(iClass);
            }
            TxtBottomRight.gameObject.SetActive(true);
            TxtBottomRight.text = Common.FormatLevel(_PetInfo.prLevel.GetValue());
            TxtTopRight.gameObject.SetActive(true);
            int iTranscend = _PetInfo.prTranscend.GetValue();
            // A transcend level above 0 shows the transcend background and replaces the enchant
            // text with the localized FM_TRANS format. Otherwise an enchant of 5 reads "+5".
            if (iTranscend > 0) {
                ObjTransBG.gameObject.SetActive(true);
                TxtTopRight.text = string.Format(Lean.LeanLocalization.GetText("FM_TRANS", true), iTranscend);
            } else {
                int iEnchant = _PetInfo.prEnchant.GetValue();
                TxtTopRight.text = string.Format("+{0}", iEnchant);
            }
            ImgElement.transform.parent.gameObject.SetActive(true);
            ImgElement.sprite = cIconPool.GetElementIcon(_PetInfo.nElement);
            if (_PetInfo.bNew) {
                ImgNew.gameObject.SetActive(true);
            }
            // Example: SetInfo(pet, 2, true) gives _EquipIndex 3, drawn as the number 3.
            // SetInfo(pet, 2, false) gives 0, drawn as the localized label instead, and -1 draws
            // nothing.
            if (_EquipIndex >= 0) {
                if (_EquipIndex > 0) {
                    _ShowEquipStatus(_EquipIndex);
                } else {
                    _ShowEquipStatus();
                }
            }
        }
        if (_Item != null) {
            ImgIcon.gameObject.SetActive(true);
            ImgIcon.sprite = cIconPool.GetIcon(_Item.nCode);
            int iCategory = Util.GetCategory(_Item.nCode);
            // Categories 4, 16 and 33 show a bundle count, categories 1 to 3 show equipment
            // details, and any other category shows only the icon.
            switch (iCategory) {
                case 4:
                case 16:
                case 33:
                    _RefreshFuncType(_Item);
                    break;
                case 1:
                case 2:
                case 3:
                    _RefreshEquipmentType(_Item);
                    break;
                default:
                    break;
            }
        }
    }

    public void SetType(int type, int collectcode = 0) {
        _CurrentType = type;
        _RefreshType(collectcode);
    }

    private void _RefreshType(int collectcode) {
        // Both toggles and the collection marker start hidden, so each type turns on at most one
        // toggle and resets it to off.
        ToggleInven.gameObject.SetActive(false);
        ToggleSelect.gameObject.SetActive(false);
        ImgCollection.gameObject.SetActive(false);

        switch (_CurrentType) {
            case TYPE_NORMAL:
                ImgInvenBG.gameObject.SetActive(true);
                ToggleInven.gameObject.SetActive(true);
                ToggleInven.isOn = false;
                _CurrentToggle = ToggleInven;
                break;
            case TYPE_SELECT:
                ImgInvenBG.gameObject.SetActive(true);
                ToggleSelect.gameObject.SetActive(true);
                ToggleSelect.isOn = false;
                _CurrentToggle = ToggleSelect;
                break;
            case TYPE_VIEW:
                ImgInvenBG.gameObject.SetActive(true);
                break;
            case TYPE_INFO:
                ImgInvenBG.gameObject.SetActive(false);
                break;
            case TYPE_PET_COLLECT:
                ImgInvenBG.gameObject.SetActive(true);
                ToggleInven.gameObject.SetActive(true);
                ToggleInven.isOn = false;
                _CurrentToggle = ToggleInven;
                // The collection marker appears when PetCollectionHelper reports the code as not
                // collected.
                if (PetCollectionHelper.IsCollect(collectcode) == false) {
                    ImgCollection.gameObject.SetActive(true);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Resets the cell, then keeps the pet and encodes its equip slot. A null pet or a Code of 0
    /// leaves the cell empty, and the default index of -1 means not equipped.
    /// </summary>
    public void SetInfo(CPetInfo pet, int index = -1, bool isCurrent = true) {
        _Initialize();
        if (pet == null || pet.Code == 0) {
            return;
        }
        _PetInfo = pet;
        _EquipIndex = -1;
        if (index >= 0) {
            if (isCurrent) {
                _EquipIndex = index + 1;
            } else {
                _EquipIndex = 0;
            }
        }
    }

    public void SetInfo(CItem item) {
        _Initialize();
        if (item == null || item.nCode == 0) {
            return;
        }
        _Item = item;
    }

    /// <summary>
    /// Draws stars, grade background, upgrade or transcend text, equip badge and new marker for
    /// categories 1 to 3. Only category 1 also shows a level.
    /// </summary>
    private void _RefreshEquipmentType(CItem item) {
        int iClass = item.prClass.GetValue();
        _ShowStars(iClass);
        if (ImgGradeBG != null) {
            ImgGradeBG.gameObject.SetActive(true);
            ImgGradeBG.sprite = cIconPool.GetInvenGradeIcon(iClass);
        }
        TxtTopRight.gameObject.SetActive(true);
        int iTranscend = item.prTranscend.GetValue();
        if (iTranscend > 0) {
            ObjTransBG.gameObject.SetActive(true);
            TxtTopRight.text = string.Format(Lean.LeanLocalization.GetText("FM_TRANS", true), iTranscend);
        } else {
            int iUpGrade = item.prUpGrade.GetValue();
            TxtTopRight.text = string.Format("+{0}", iUpGrade);
        }
        // Equipped items always use the labeled badge and never a number, because no index is
        // passed.
        if (item.bIsEquip == true) {
            _ShowEquipStatus();
        }
        if (item.bNew) {
            ImgNew.gameObject.SetActive(true);
        }
        int iCategory = Util.GetCategory(item.nCode);
        if (iCategory == 1) {
            TxtLevel.gameObject.SetActive(true);
            TxtLevel.text = Common.FormatLevel(item.prLevel.GetValue());
        }
        if (ImgNotUse != null) {
            // A negative result from CheckEquipItem shows the not-usable overlay.
            if (ItemManager.Instance.CheckEquipItem(item) < 0) {
                ImgNotUse.gameObject.SetActive(true);
            }
        }
    }

    private void _RefreshFuncType(CItem item) {
        TxtBottomRight.gameObject.SetActive(true);
        TxtBottomRight.text = string.Format("x{0}", item.prBundle.GetValue());
    }

    private void _ShowStars(int count) {
        ObjStars.gameObject.SetActive(true);
        // Star iCnt is lit when iCnt <= count, so class 0 lights one star and any class of 5 or
        // more lights all six.
        for (int iCnt = 0; iCnt < 6; iCnt++) {
            _StarChildren[iCnt].gameObject.SetActive(iCnt <= count);
        }
    }

    private void _ShowEquipStatus(int index = -1) {
        if (ObjEquiped == null) {
            return;
        }
        // Equip badges appear only in TYPE_NORMAL, TYPE_SELECT or unlisted types; the info, view
        // and pet-collection modes skip them.
        if (_CurrentType == TYPE_INFO || _CurrentType == TYPE_VIEW || _CurrentType == TYPE_PET_COLLECT) {
            return;
        }
        ObjEquiped.gameObject.SetActive(true);
        // A negative index shows the other-equip image with the UI_TEXT_662 label. Any other index
        // shows the current-equip image with that number.
        if (index < 0) {
            _EquipedCurrent.gameObject.SetActive(false);
            _EquipedAnother.gameObject.SetActive(true);
            _EquipedText.text = Lean.LeanLocalization.GetText("UI_TEXT_662", true);
        } else {
            _EquipedCurrent.gameObject.SetActive(true);
            _EquipedAnother.gameObject.SetActive(false);
            _EquipedText.text = index.ToString();
        }
    }

    public void SetListener(int index, Action<bool, int> listener) {
        if (_CurrentToggle == null) {
            return;
        }
        _CurrentIndex = index;
        _Listener = listener;
        // Each call adds another handler, and handlers are removed only in ReturnToPool. The
        // handler reads _Listener and _CurrentIndex when it fires, so a later SetListener call
        // changes what it reports.
        _CurrentToggle.onValueChanged.AddListener(delegate (bool value) {
            if (_Listener != null) {
                _Listener(value, _CurrentIndex);
            }
        });
    }

    public void ChangeToggle(bool isClicked) {
        if (_CurrentToggle != null) {
            // A Toggle raises onValueChanged when isOn changes, so this also runs the listener
            // registered through SetListener.
            _CurrentToggle.isOn = isClicked;
        }
    }

    public void SetToggleGroup(ToggleGroup group) {
        if (_CurrentToggle != null) {
            _CurrentToggle.group = group;
        }
    }

    public override void ReturnToPool() {
        _Item = null;
        _PetInfo = null;

        if (_CurrentToggle != null) {
            // Removing the listeners and the group here stops a pooled cell from reporting to its
            // previous user or staying in that user's toggle group.
            _CurrentToggle.onValueChanged.RemoveAllListeners();
            _CurrentToggle.group = null;
        }
        _Listener = null;

        _Initialize();

        base.ReturnToPool();
    }
}
