/*
 * At step PVP_ENTER_BTN of the PVP tutorial, targets the room's enter button assigned in BtnEnter;
 * any other kind or step leaves the tutorial as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPvpUI : TutorialBase 
{
    public Button BtnEnter;

    public override void OnProcess()
    {
        int kind = _Tutorial.GetKind();
        int step = _Tutorial.GetStep();

        switch (kind)
        {
            case TutorialController.KIND_PVP:
                if (step == TutorialStep.PVP_ENTER_BTN)
                {
                    // 입장
                    _Tutorial.SetTargetObject(BtnEnter.gameObject);
                }
                break;
        }
    }
}
