extern alias GameServerStandIn;
using UnityEngine;
using Xunit;
using Accounts = GameServerStandIn::GameServerStandIn.Accounts;

// Job 42: a coupon typed in the coupon popup goes to the web server, whose answer the popup shows.
[Collection("game")]
public class CouponTests
{
    readonly GameSession _Session;

    public CouponTests(GameSession session)
    {
        _Session = session;
    }

    static string _Use(string code)
    {
        CouponInputPopup popup = PopupController.Instance.AppendPopup(CouponInputPopup.PATH) as CouponInputPopup;
        popup.EtCoupon.text = code;
        popup.BtnInput.OnPointerClick(null);
        GameSession.Until(() => Object.FindObjectOfType<AlertPopup>() != null);
        AlertPopup alert = Object.FindObjectOfType<AlertPopup>();
        string desc = alert.TxtDesc.text;
        alert.BtnOK.OnPointerClick(null);
        EngineLoop.RunFrames(3, 0.05f);
        // Releasing any coupon popup still open lets the next _Use start from a fresh one, and
        // lets the test's closing check find no popup.
        if (Object.FindObjectOfType<CouponInputPopup>() != null)
            Object.FindObjectOfType<CouponInputPopup>().Release();
        EngineLoop.RunFrames(2, 0.05f);
        return desc;
    }

    [Fact]
    public void CouponIsTakenOnceAndItsRewardMailed()
    {
        _Session.EnterGame();
        // The mail count is read before any coupon is used, so later counts compare against it.
        int mails = Accounts.FindChar(CAccountInfo.CurrentID).MailMap.Count;

        Assert.Equal(Lean.LeanLocalization.GetText("DT_POPUP_143_DESC"), _Use("nosuchcode"));
        Assert.Equal(Lean.LeanLocalization.GetText("DT_POPUP_142_DESC"), _Use(" welcome "));
        Assert.True(NotificationManager.GetStatus(3));
        Assert.Equal(mails + 1, Accounts.FindChar(CAccountInfo.CurrentID).MailMap.Count);
        // The same code in a different case gets a different answer, and no second mail follows.
        Assert.Equal(Lean.LeanLocalization.GetText("DT_POPUP_144_DESC"), _Use("WELCOME"));
        Assert.Equal(mails + 1, Accounts.FindChar(CAccountInfo.CurrentID).MailMap.Count);
        Assert.Null(Object.FindObjectOfType<BasePopup>());
    }
}
