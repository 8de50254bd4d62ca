/*
 * Leads the pet equip tutorial through two rounds on the pet screen. First the player picks the
 * first pet in the combat list, presses the detail panel button, taps the combat slot and switches
 * to the battle pet tab. The pick, button and slot steps then repeat on the battle list before the
 * player leaves through the back button. List items and slots come from the serialized fields,
 * while the detail panel, tab container and back button are found at runtime with
 * FindObjectOfType.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPetUI : TutorialBase 
{
    /// <summary>
    /// The first round reads from ObjCombatContainer and ObjCombatEquip1, the second from
    /// ObjBattleContainer and ObjBattleEquip1.
    /// </summary>
    public GameObject ObjCombatContainer;
    public GameObject ObjCombatEquip1;

    public GameObject ObjBattleContainer;
    public GameObject ObjBattleEquip1;
    public override void OnProcess()
    {
        int kind = _Tutorial.GetKind();
        int step = _Tutorial.GetStep();

        switch (kind)
        {
            case TutorialController.KIND_EQUIP_PET:
                {
                    if (step == TutorialStep.EQUIP_PET_SELECT_PET0)
                    {
                        // 펫1
                        InvenListItem item = ObjCombatContainer.GetComponentInChildren<InvenListItem>();
                        if (item == null)
                            return;
                        // Returns without a target when the first list item's content is hidden or
                        // no Toggle exists beneath it.
                        if (item.ObjContent.activeSelf == false)
                            return;
                        var temp = item.GetComponentInChildren<Toggle>();
                        if (temp == null)
                            return;
                        _Tutorial.SetTargetObject(item.gameObject);
                    }
                    else if (step == TutorialStep.EQUIP_PET_EQUIP_BTN0)
                    {
                        // 장착,해제 버튼
                        var detailScript = FindObjectOfType<PetInvenDetailPanelUI>();
                        if (detailScript == null)
                            return;
                        // Waits until LeanTween has no tween on the pet detail panel before its
                        // button is targeted.
                        if (LeanTween.isTweening(detailScript.gameObject) == true)
                            return;
                        // Both rounds target index 4 of ObjsBottomButton, so that array needs at
                        // least five entries.
                        _Tutorial.SetTargetObject(detailScript.ObjsBottomButton[4].gameObject);
                    }
                    else if (step == TutorialStep.EQUIP_PET_SELECT_SLOT0)
                    {
                        // 펫 슬롯
                        _Tutorial.SetTargetObject(ObjCombatEquip1);
                    }
                    else if (step == TutorialStep.EQUIP_PET_BATTLE_TAB)
                    {
                        // 배틀펫탭
                        var topScript = FindObjectOfType<MainTabContainerUI>();
                        if (topScript != null)
                            _Tutorial.SetTargetObject(topScript.GetToggle(1).gameObject);
                    }
                    else if (step == TutorialStep.EQUIP_PET_SELECT_PET1)
                    {
                        // 펫2
                        InvenListItem item = ObjBattleContainer.GetComponentInChildren<InvenListItem>();
                        if (item == null)
                            return;
                        if (item.ObjContent.activeSelf == false)
                            return;
                        var temp = item.GetComponentInChildren<Toggle>();
                        if (temp == null)
                            return;
                        _Tutorial.SetTargetObject(item.gameObject);
                    }
                    else if (step == TutorialStep.EQUIP_PET_EQUIP_BTN1)
                    {
                        // 장착,해제 버튼
                        var detailScript = FindObjectOfType<PetInvenDetailPanelUI>();
                        if (detailScript == null)
                            return;
                        if (LeanTween.isTweening(detailScript.gameObject) == true)
                            return;
                        _Tutorial.SetTargetObject(detailScript.ObjsBottomButton[4].gameObject);
                    }
                    else if (step == TutorialStep.EQUIP_PET_SELECT_SLOT1)
                    {
                        // 펫 슬롯
                        _Tutorial.SetTargetObject(ObjBattleEquip1);
                    }
                    else if (step == TutorialStep.EQUIP_PET_CLOSE)
                    {
                        // 나가기(닫기) 버튼
                        var topScript = FindObjectOfType<CommonBottomUI>();
                        if (topScript != null)
                            _Tutorial.SetTargetObject(topScript.BtnBack.gameObject);
                    }
                } break;
        }
    }
}
