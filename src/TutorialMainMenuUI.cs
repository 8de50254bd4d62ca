/*
 * Points the tutorial at a tab toggle of the main menu's BaseTabContainerUI, chosen by tutorial
 * kind. The index is 9 for both PVP and pet battle, 8 for the infinite dungeon and 11 for the
 * newbie guild. Each branch finds the container with FindObjectOfType, fetches the toggle by
 * index, and returns without a target if either lookup gives null.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialMainMenuUI : TutorialBase 
{
    public override void OnProcess()
    {
        int kind = _Tutorial.GetKind();
        int step = _Tutorial.GetStep();

        switch (kind)
        {
            case TutorialController.KIND_PVP:
                if (step == TutorialStep.PVP_MENU_BATTLE)
                {
                    // 배틀 탭 활성화
                    var tabScript = FindObjectOfType<BaseTabContainerUI>();
                    if (tabScript == null)
                        return;
                    
                    // PVP and pet battle share toggle index 9, so both tutorials lead to the same
                    // tab.
                    Toggle tabToggle = tabScript.GetToggle(9);
                    if (tabToggle == null)
                        return;
                    // The PVP, pet battle and infinite branches pass false as the second argument,
                    // while the guild branch calls the one-argument form instead.
                    _Tutorial.SetTargetObject(tabToggle.gameObject, false);
                }
                break;
            case TutorialController.KIND_PETBATTLE:
                if (step == TutorialStep.PETBATTLE_MENU_BATTLE)
                {
                    // 펫대결 NPC 배틀 탭 활성화
                    var tabScript = FindObjectOfType<BaseTabContainerUI>();
                    if (tabScript == null)
                        return;

                    Toggle tabToggle = tabScript.GetToggle(9);
                    if (tabToggle == null)
                        return;
                    _Tutorial.SetTargetObject(tabToggle.gameObject, false);
                }
                break;
            case TutorialController.KIND_INFINITE:
                if (step == TutorialStep.INFINITE_MENU_DUNGEON)
                {
                    // 던전 탭 활성화
                    var tabScript = FindObjectOfType<BaseTabContainerUI>();
                    if (tabScript == null)
                        return;

                    // Index 8 is the tab used for the infinite dungeon kind.
                    Toggle tabToggle = tabScript.GetToggle(8);
                    if (tabToggle == null)
                        return;
                    _Tutorial.SetTargetObject(tabToggle.gameObject, false);
                }
                break;
            case TutorialController.KIND_NEWBIE_GUILD:
                if (step == TutorialStep.GUILD_TO_MENU)
                {
                    // 길드전 NPC 배틀 탭 활성화
                    var tabScript = FindObjectOfType<BaseTabContainerUI>();
                    if (tabScript == null)
                        return;

                    Toggle tabToggle = tabScript.GetToggle(11);
                    if (tabToggle == null)
                        return;
                    _Tutorial.SetTargetObject(tabToggle.gameObject);
                }
                break;
        }
    }
}
