/*
 * Drives the pure engine tutorials. The pure kind targets the pure tab and then the OK button of
 * the result popup. The battery kind targets the battery tab, the result OK button and the close
 * button. Clicking the pure result OK also advances the main quest and starts the battery
 * tutorial, which chains the two kinds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPureEngineUI : TutorialBase
{
    public Button BtnPure;
    public Button BtnBattery;
    public Button BtnReward;
    public Button BtnClose;
    public override void OnProcess()
    {
        int kind = _Tutorial.GetKind();
        int step = _Tutorial.GetStep();

        switch (kind)
        {
            // The pure and battery step constants share the values 4 and 5, so only the kind tells
            // these branches apart.
            case TutorialController.KIND_PUREENGINE_PURE:
                if (step == TutorialStep.PUREENGINE_PURE_SELECT_PURE)
                {
                    // 퓨어 탭 선택
                    _Tutorial.SetTargetObject(BtnPure.gameObject);
                }
                else if (step == TutorialStep.PUREENGINE_PURE_RESULT_CONFIRM)
                {
                    // 결과 확인
                    var popupTemp = PopupController.Instance.GetComponentInChildren<ObtainPopup>();
                    if (popupTemp != null)
                    {
                        _Tutorial.SetTargetObject(popupTemp.BtnOK.transform.parent.gameObject);
                        // On the OK click the listener sets the current main quest's state to 4
                        // and prepares the next quest info. It then moves the tutorial to the
                        // battery kind at step PUREENGINE_CLICK_ENGINE.
                        popupTemp.BtnOK.onClick.AddListener(() =>
                        {
                            QuestManager.Instance.Set_QuestState(QuestManager.Instance.m_pCurMainQuest, 4);
                            QuestManager.Instance.SetupNextQuestInfo();
                            
                            Singleton<TutorialController>.Instance.SetupNext(TutorialController.KIND_PUREENGINE_BATTERY, TutorialStep.PUREENGINE_CLICK_ENGINE);
                        });
                    }
                }
                break;
            case TutorialController.KIND_PUREENGINE_BATTERY:
                if (step == TutorialStep.PUREENGINE_BAT_SELECT_BAT)
                {
                    // 배터리 탭 선택
                    _Tutorial.SetTargetObject(BtnBattery.gameObject);
                }
                else if (step == TutorialStep.PUREENGINE_BAT_RESULT_CONFIRM)
                {
                    // 결과 확인
                    var popupTemp = PopupController.Instance.GetComponentInChildren<ObtainPopup>();
                    if (popupTemp != null)
                    {
                        _Tutorial.SetTargetObject(popupTemp.BtnOK.transform.parent.gameObject);

                    }
                }
                else if (step == TutorialStep.PUREENGINE_BAT_CLOSE)
                {
                    // 닫기 버튼
                    _Tutorial.SetTargetObject(BtnClose.gameObject);
                }
                break;
        }
    }
}
