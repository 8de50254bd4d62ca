/*
 * Points the tutorial at the OK button area of a lottery result popup. For the pet lottery kind it
 * looks for a DetailPetInfoPopup, and for the weapon lottery kind a DetailItemInfoPopup, each
 * among the children of PopupController.Instance.
 */
using UnityEngine;

public class TutorialLotteryResultUI : TutorialBase 
{
    public override void OnProcess()
    {
        int kind = _Tutorial.GetKind();
        int step = _Tutorial.GetStep();

        switch (kind)
        {
            case TutorialController.KIND_LOTTERY_PET:
                {
                    if (step == TutorialStep.LOTTERY_PET_RESULT_OK)
                    {
                        var popupTemp = PopupController.Instance.GetComponentInChildren<DetailPetInfoPopup>();
                        // The target is the parent of BtnOK rather than the button itself, and
                        // nothing is set while no such popup is open.
                        if (popupTemp != null)
                            _Tutorial.SetTargetObject(popupTemp.BtnOK.transform.parent.gameObject);
                    }
                }
                break;
            case TutorialController.KIND_LOTTERY_WEAPON:
                {
                    if (step == TutorialStep.LOTTERY_WEAPON_RESULT_OK)
                    {
                        var popupTemp = PopupController.Instance.GetComponentInChildren<DetailItemInfoPopup>();
                        if (popupTemp != null)
                            _Tutorial.SetTargetObject(popupTemp.BtnOK.transform.parent.gameObject);
                    }
                }
                break;
        }
    }
}
