/*
 * Drives a daily and an event mission from progress to reward, reading the server's character
 * directly through the aliased server assembly. A lottery bought through the ShopTests helpers
 * advances the mission. The test waits on the server-side count, then clicks the reward button in
 * the matching menu and checks the server's reward flag and mailbox. The UI part sits in
 * try/finally so the menus are closed for the next test on the session.
 */
extern alias GameServerStandIn;
using UnityEngine;
using Xunit;
using GameChar = GameServerStandIn::server.GameChar;

// Job 40: mission progress goes to the server (UpdateMissionProtocol 166) and a finished mission's
// reward is taken from the mission menu (RewardMissionProtocol 167) into the mailbox.
[Collection("game")]
public class MissionTests
{
    readonly GameSession _Session;

    public MissionTests(GameSession session)
    {
        _Session = session;
    }

    [Fact]
    public void LotteryDrawFinishesTheDailyMissionWhoseRewardIsMailedOnce()
    {
        _Session.EnterGame();
        // One code keys both the client's mission list and the server character's MissionMap,
        // which ties the two sides together.
        int code = Util.GetCode(18, 1, 0);
        CMissionInfo info = Singleton<MissionManager>.Instance.DailyItems.Find(m => m.Code == code);
        Assert.NotNull(info);
        GameChar gameChar = ShopTests.Char();
        try
        {
            ShopTests.BuyLottery();
            // Polls the server-side character until the mission's count reaches the value DataUtil
            // gives for this code at index 2, so the reward button is live before the menu opens.
            GameSession.Until(() => gameChar.MissionMap[code].Cnt >= DataUtil.GetInfo(code, 2), 1200);

            MissionMainMenu menu = ShopTests.OpenMenu<MissionMainMenu>(MissionMainMenu.PATH);
            MissionTimeItemUI item = menu.GetComponentInChildren<MissionTimeItemUI>();
            Assert.True(item.BtnReward.gameObject.activeSelf);
            // The mail count is taken just before the click, so only mail caused by the reward is
            // counted.
            int mails = gameChar.MailMap.Count;
            item.BtnReward.OnPointerClick(null);
            // The client's IsReward flag is the signal. After it, the server must show the reward
            // as taken (1) and exactly one new mail.
            GameSession.Until(() => info.IsReward);
            Assert.Equal(1, gameChar.MissionMap[code].Reward);
            Assert.Equal(mails + 1, gameChar.MailMap.Count);

            // Asked again, the server refuses: nothing more is mailed.
            Singleton<MissionManager>.Instance.ReceiveReward(info);
            // A refusal changes no client state to wait on, so the loop simply runs for a while
            // before the count is checked again.
            ShopTests.RunWhile(60);
            Assert.Equal(mails + 1, gameChar.MailMap.Count);
        }
        finally
        {
            ShopTests.CloseMenus();
        }
    }

    [Fact]
    public void LotteryDrawFinishesTheEventMissionWhoseTwoRewardsAreMailed()
    {
        _Session.EnterGame();
        // The same flow for an event mission, looked up in EventItems and opened from the event
        // menu.
        int code = Util.GetCode(18, 0, 0);
        CMissionInfo info = Singleton<MissionManager>.Instance.EventItems.Find(m => m.Code == code);
        Assert.NotNull(info);
        GameChar gameChar = ShopTests.Char();
        try
        {
            ShopTests.BuyLottery();
            GameSession.Until(() => gameChar.MissionMap[code].Cnt >= DataUtil.GetInfo(code, 2), 1200);

            MissionEventMenu menu = ShopTests.OpenMenu<MissionEventMenu>(MissionEventMenu.PATH);
            MissionEventItemUI item = menu.GetComponentInChildren<MissionEventItemUI>();
            Assert.True(item.BtnReward.gameObject.activeSelf);
            int mails = gameChar.MailMap.Count;
            item.BtnReward.OnPointerClick(null);
            GameSession.Until(() => info.IsReward);
            Assert.Equal(1, gameChar.MissionMap[code].Reward);
            // This mission's reward arrives as two mails.
            Assert.Equal(mails + 2, gameChar.MailMap.Count);
        }
        finally
        {
            ShopTests.CloseMenus();
        }
    }
}
