/*
 * Fills one combat-result cell with either an item or a pet. Each RefreshInfo overload first calls
 * _Initilize to reset the title and hide the pet, equipment and star views. It then returns early
 * on null or a zero code, and otherwise turns on only the view that fits the data.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean;

public class CombatResultItem : MonoBehaviour {

    public Text TxtTitle;
    public Text TxtName;
    public Image ImgEquip;
    public PetRawImage ImgPet;
    public GameObject ObjStarContainer;

    private Image[] pStarChildren;

    private void _Initilize() {
        TxtTitle.text = LeanLocalization.GetText("UI_TEXT_8", true);
        ImgPet.gameObject.SetActive(false);
        ImgEquip.gameObject.SetActive(false);
        if (ObjStarContainer != null) {
            ObjStarContainer.gameObject.SetActive(false);
        }
    }

    public void RefreshInfo(CItem item) {
        _Initilize();
        if (item == null || item.nCode == 0) {
            return;
        }
        int iCategory = Util.GetCategory(item.nCode);
        // Category 1 items show class stars and a name built with count 1. Other categories pass
        // the bundle size as the count.
        if (iCategory == 1) {
            if (ObjStarContainer != null) {
                pStarChildren = ObjStarContainer.GetComponentsInChildren<Image>();
                ObjStarContainer.gameObject.SetActive(true);
                int iClass = item.prClass.GetValue();
                for (int iCnt = 0; iCnt < 6; iCnt++) {
                    // Star iCnt is lit when iCnt <= class, so class 0 lights one star and class 2
                    // lights three. The container needs at least six Image children.
                    pStarChildren[iCnt].gameObject.SetActive(iCnt <= iClass);
                }
            }
            TxtName.text = Util.TranslateText(item.nCode, 1);
        } else {
            TxtName.text = Util.TranslateText(item.nCode, item.prBundle.GetValue());
        }
        ImgEquip.gameObject.SetActive(true);
        ImgEquip.sprite = IconPool.Instance.GetIcon(item.nCode);
    }

    public void RefreshInfo(CPetInfo petInfo) {
        _Initilize();
        if (petInfo == null || petInfo.Code == 0) {
            return;
        }
        int iClass = petInfo.prClass.GetValue();
        // Wraps the pet name in a Unity rich-text color tag whose hex value comes from the pet's
        // class.
        TxtName.text = string.Format("<color={1}>{0}</color>", DataUtil.GetText(petInfo.nMonsterCode, 0, true), DefineColor.GetItemColorHex(iClass));
        ImgPet.gameObject.SetActive(true);
        ImgPet.SetPetInfo(petInfo.Code);
        ImgPet.SetPetClass(petInfo.prClass.GetValue());
    }
}
