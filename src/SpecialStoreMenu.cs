/*
 * Special-store screen. RefreshMenu stores the store ID and code passed in the menu data and sets
 * the title and NPC face. OnRefresh builds the offers from those two values. A buy click first
 * checks that the matching inventory has a free slot; if not, it offers to open the expansion menu
 * instead of buying.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class SpecialStoreMenu : BaseListMenu
{
    #region Constant

    public const string PATH = "prefabs/menu/shop/specialstore_menu";

    /// <summary>
    /// Keys read from the ChangeMenuInfo data in RefreshMenu.
    /// </summary>
    public const int KEY_SPECIALSTORE_ID = 0;
    public const int KEY_SPECIALSTORE_CODE = 1;
    #endregion

    #region Variables
    public Text TxtTitle;
    public FaceRawImage ObjHalfNpc;

    ShopManager _cShopManager;

    List<CSpecialStoreItemInfo> pItems;

    /// <summary>
    /// Overwritten only when the menu info carries data, so a refresh without data keeps the
    /// previous store; both start at 0.
    /// </summary>
    long _SpecialStore_ID;
    int _SpecialStore_Code;
    int _CurrentFaceNo;
    #endregion

    #region Initialize
    public SpecialStoreMenu()
        : base(PATH, null)
    {
    }

    protected override void Awake()
    {
        base.Awake();
        _cShopManager = ShopManager.Instance;
    }

    public override void RefreshMenu(ChangeMenuInfo info)
    {
        base.RefreshMenu(info);

        if (info.Data != null)
        {
            _SpecialStore_ID = info.GetData(KEY_SPECIALSTORE_ID, 0L);
            _SpecialStore_Code = info.GetData(KEY_SPECIALSTORE_CODE, 0);
        }
        TxtTitle.text = Lean.LeanLocalization.GetText("UI_TEXT_803"); // 단골 상점

        // 프리셋 페이스로 설정
        _SetFace((int)Constant_DB.FACE_CODE.SPECIALSTORE);
        // _SetFace must run first so _CurrentFaceNo is set before ChangeSprite reads it.
        ObjHalfNpc.gameObject.SetActive(true);
        ObjHalfNpc.ChangeSprite(_CurrentFaceNo);
    }

    public override void OnRefresh()
    {
        _ClearListItems();
        // The store always builds two entries, indices 0 and 1, each described by store ID, code
        // and index.
        for (int i = 0; i < 2; i++)
        {
            var _listItem = _InsertListItem().GetComponent<SpecialStoreItem>();

            // Declared inside the loop so each click handler keeps its own entry.
            CSpecialStoreItemInfo _info_index = new CSpecialStoreItemInfo(_SpecialStore_ID, _SpecialStore_Code, i);
            _listItem.RefreshInfo(_info_index);
            _listItem.AddListener(() =>
            {
                OnClickBuyButton(_info_index);
            });
        }
    }


    void OnClickBuyButton(CSpecialStoreItemInfo info)
    {
        // Types 1 and 2 (item, costume) need one free inventory slot and type 3 (pet) needs one
        // free pet slot; any other type buys with no space check.
        int typecheck = ShopManager.Instance.CheckSpecialStoreType(info.nItemCode);

        // 아이템, 복장
        if (typecheck == 2 || typecheck == 1)
        {
            if (Inventory.Instance.CheckEmptyInven(1) == false)
            {
                BasePopup _popup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
                _popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_57_TITLE"));
                _popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_62_DESC_ITEM"));

                // On OK this opens the expansion list menu with data 0 for item slots, while the
                // pet branch passes 1; the purchase itself is not retried afterwards.
                _popup.AddListener((int result) =>
                {
                    // 확인을 누를때만 확장 창으로 이동
                    if (result == BasePopup.RESULT_OK)
                    {
                        // 확장 화면으로 이동
                        ChangeMenuInfo _info = new ChangeMenuInfo(ChangeMenuInfo.TYPE_CHANGE,
                            "prefabs/menu/expand/expand_list_menu");
                        _info.PutData(0, 0);
                        Singleton<SceneController>.Instance.AppendMenu(_info);
                    }
                });
                return;
            }
        }
        // 펫
        else if (typecheck == 3)
        {
            if (Inventory.Instance.CheckEmptyPet(1) == false)
            {
                BasePopup _popup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
                _popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_57_TITLE"));
                _popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_62_DESC_PET"));

                _popup.AddListener((int result) =>
                {
                    // 확인을 누를때만 확장 창으로 이동
                    if (result == BasePopup.RESULT_OK)
                    {
                        // 확장 화면으로 이동
                        ChangeMenuInfo _info = new ChangeMenuInfo(ChangeMenuInfo.TYPE_CHANGE,
                            "prefabs/menu/expand/expand_list_menu");
                        _info.PutData(0, 1);
                        Singleton<SceneController>.Instance.AppendMenu(_info);
                    }
                });
                return;
            }
        }

        // Reached only when the space check passed or wasn't needed.
        _cShopManager.SpecialStoreBuyItem(info.nStoreID, info.nIndex);
    }
    #endregion

    /// <summary>
    /// Resolves the NPC face number from a code: pets and costumes read the FACE column of their
    /// own table, and anything else uses the character face table row for the current slot's class.
    /// </summary>
    void _SetFace(int nCode)
    {
        int _type = Util.GetType(nCode);
        int _code = -1;

        // 펫 타입의 경우 테이블에서 페이스 코드 가져와서 설정함.
        if (_type == (int)Constant_DB.TYPE.PET)
        {
            _code = DataUtil.GetInfo(nCode, (int)Constant_DB_Pet_Info.FACE);
        }
        // 코스튬 타입의 경우 테이블에서 페이스 코드 가져와서 설정함.
        else if (_type == (int)Constant_DB.TYPE.COSTUME)
        {
            _code = DataUtil.GetInfo(nCode, (int)Constant_DB_Costume.FACE);
        }
        // 그 외 캐릭터 또는 보스는 슬롯 인포의 클래스로 페이스 설정함.
        else
        {
            // nClass is used as 1-based here, so class 1 reads row 0.
            _code = DataUtil.GetInfo(6, 0, GameGlobal.m_pSlotInfo.nClass - 1, DataOffset.CHARACTER_FACE);
        }
        _CurrentFaceNo = Util.GetNo(_code);
    }
}
