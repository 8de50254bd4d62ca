/*
 * Walks the stat point tutorial over the status screen. Tip steps highlight a panel through
 * _Tutorial.SetTempTarget, and action steps point at a button through SetTargetObject. The tips
 * cover the stat point panel and each stat row. The player is then led through raising a stat,
 * applying, resetting, confirming the reset and closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialMyInfoUI : TutorialBase 
{
    public GameObject ObjStatPointBG;
    /// <summary>
    /// Stat row panels in tip order; steps 3 to 7 read entries 0 to 4, so the array needs at least
    /// five entries.
    /// </summary>
    public GameObject[] ObjStatsBG;
    public Button[] BtnStats;
    public Button BtnApply;
    public Button BtnInit;

    public override void OnProcess()
    {
        int kind = _Tutorial.GetKind();
        int step = _Tutorial.GetStep();

        switch (kind)
        {
            case TutorialController.KIND_STATPOINT:
                if (step == TutorialStep.STATPOINT_TIP0)
                {
                    _Tutorial.SetTempTarget(ObjStatPointBG);
                }
                else if (step == 3 || step == 4 || step == 5 || step == 6 || step == 7)
                {
                    // Maps each tip step to a row by subtracting 3; for example, step 5
                    // (STATPOINT_TIP3) gives ObjStatsBG[2].
                    _Tutorial.SetTempTarget(ObjStatsBG[step - 3]);
                }
                else if (step == 8 || step == 9 || step == 10)
                {
                    // Steps 8, 9 and 10 each target the first stat button, so the same button is
                    // the target three times in a row.
                    _Tutorial.SetTargetObject(BtnStats[0].gameObject);
                }
                else if (step == TutorialStep.STATPOINT_CLICK_APPLY)
                {
                    _Tutorial.SetTargetObject(BtnApply.gameObject);
                }
                else if (step == TutorialStep.STATPOINT_TIP6)
                {
                    _Tutorial.SetTempTarget(ObjStatPointBG);
                }
                else if (step == TutorialStep.STATPOINT_CLICK_INIT)
                {
                    _Tutorial.SetTargetObject(BtnInit.gameObject);
                }
                else if (step == TutorialStep.STATPOINT_CLICK_CONFIRM)
                {
                    var popupTemp = PopupController.Instance.GetComponentInChildren<ConfirmPopup>();
                    if (popupTemp != null)
                        _Tutorial.SetTargetObject(popupTemp.BtnYes.transform.parent.gameObject);
                }
                else if (step == TutorialStep.STATPOINT_TIP7)
                {
                    _Tutorial.SetTempTarget(ObjStatPointBG);
                }
                else if (step == TutorialStep.STATPOINT_CLOSE)
                {
                    var topScript = FindObjectOfType<CommonBottomUI>();
                    if (topScript != null)
                        _Tutorial.SetTargetObject(topScript.BtnBack.gameObject);
                }
                break;
        }
    }
}
