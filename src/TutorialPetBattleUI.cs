/*
 * At step PETBATTLE_ENTER_BTN of the pet battle tutorial, targets the enter button assigned in
 * BtnEnter; other kinds and steps set nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPetBattleUI : TutorialBase 
{
    public Button BtnEnter;

    public override void OnProcess()
    {
        int kind = _Tutorial.GetKind();
        int step = _Tutorial.GetStep();

        switch (kind)
        {
            case TutorialController.KIND_PETBATTLE:
                if (step == TutorialStep.PETBATTLE_ENTER_BTN)
                {
                    // 입장
                    _Tutorial.SetTargetObject(BtnEnter.gameObject);
                }
                break;
        }
    }
}
