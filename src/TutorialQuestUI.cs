/*
 * Guides the sub quest tutorial on the quest screen, first to the toggle at index 1 of the
 * MainTabContainerUI, then to the back button of CommonBottomUI. Both are found at runtime with
 * FindObjectOfType, and a missing container means no target is set for that call.
 */
using UnityEngine;

public class TutorialQuestUI : TutorialBase 
{
    public override void OnProcess()
    {
        int kind = _Tutorial.GetKind();
        int step = _Tutorial.GetStep();

        switch (kind)
        {
            case TutorialController.KIND_SUBQUEST:
                {
                    if (step == TutorialStep.SUBQUEST_TAB)
                    {
                        // 일일퀘스트
                        var tabScript = FindObjectOfType<MainTabContainerUI>();
                        if (tabScript != null)
                            _Tutorial.SetTargetObject(tabScript.GetToggle(1).gameObject);
                    }
                    else if (step == TutorialStep.SUBQUEST_CLOSE)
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
