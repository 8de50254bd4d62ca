/*
 * Points the tutorial at the room entry for PVP or pet battle, then at the yes button of the
 * confirm popup that follows. The room entries are scene objects assigned to the fields. The
 * confirm popup is found among the children of PopupController.Instance, and the parent of its
 * BtnYes is the target.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialMainMenuBattleUI : TutorialBase 
{
    public GameObject ObjPvp;
    public GameObject ObjPetBattle;

    public override void OnProcess()
    {
        int kind = _Tutorial.GetKind();
        int step = _Tutorial.GetStep();

        switch (kind)
        {
            case TutorialController.KIND_PVP:
                // Both kinds run the same two steps under their own constants; the two step groups
                // share the values 3 and 4.
                if (step == TutorialStep.PVP_TO_ROOM)
                {
                    // 대결NPC
                    if(ObjPvp != null)
                        _Tutorial.SetTargetObject(ObjPvp);
                }
                else if (step == TutorialStep.PVP_MOVE_CONFIRM)
                {
                    // 던전으로 이동하시겠습니까? pvp대결장 버튼
                    var popupTemp = PopupController.Instance.GetComponentInChildren<ConfirmPopup>();
                    // No target is set while the confirm popup has not been opened yet.
                    if (popupTemp != null)
                        _Tutorial.SetTargetObject(popupTemp.BtnYes.transform.parent.gameObject);
                }
                break;
            case TutorialController.KIND_PETBATTLE:
                if (step == TutorialStep.PETBATTLE_TO_ROOM)
                {
                    // 대결NPC
                    _Tutorial.SetTargetObject(ObjPetBattle);
                }
                else if (step == TutorialStep.PETBATTLE_MOVE_CONFIRM)
                {
                    // 던전으로 이동하시겠습니까? pvp대결장 버튼
                    var popupTemp = PopupController.Instance.GetComponentInChildren<ConfirmPopup>();
                    if (popupTemp != null)
                        _Tutorial.SetTargetObject(popupTemp.BtnYes.transform.parent.gameObject);
                }
                break;
        }
    }
}
