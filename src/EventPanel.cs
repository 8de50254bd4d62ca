/*
 * Routes the event buttons, with Awake binding button i to index i. Index 0 opens the VIP menu, 1
 * shows the coupon popup with a localized title and description, and 2 opens the game event menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventPanel : BasePanel
{
    private const int EVENT_VIP = 0;
    private const int EVENT_COUPON = 1;
    private const int EVENT_LAUNCHING = 2;
    [SerializeField]
    public Button[] BtnEvents;

    protected override void Awake()
    {
        base.Awake();

        for(int i = 0; i < BtnEvents.Length; ++i)
        {
            // Each handler captures its own IntMessage, so button i always reports i.
            IntMessage message = new IntMessage(i);
            BtnEvents[i].onClick.AddListener(() =>
            {
                _OnClickButton(message);
            });
        }
    }

    #region Button_Click

    private void _OnClickButton(IntMessage message)
    {
        switch(message.value)
        {
            case EVENT_VIP:
                {
                    Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, VipMenu.PATH));
                }
                break;
            case EVENT_COUPON:
                {
                    // The result is cast to CouponInputPopup. The title and description keys are
                    // the same ones MainMenu uses for its coupon tab.
                    CouponInputPopup popup = PopupController.Instance.AppendPopup(CouponInputPopup.PATH) as CouponInputPopup;
                    popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_145_TITLE"));
                    popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_145_DESC"));
                }
                break;
            case EVENT_LAUNCHING:
                {
                    Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, GameEventMenu.PATH));
                }
                break;
        }
    }

    #endregion
}
