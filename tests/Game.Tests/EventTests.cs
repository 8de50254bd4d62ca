extern alias GameServerStandIn;
using UnityEngine;
using Xunit;
using GameChar = GameServerStandIn::server.GameChar;

// Job 41: the event menu loads the character's event state (GameEventInfoProtocol 149) and the
// daily attendance reward of the day is taken once (ReceiveGameEventProtocol 150) into the mailbox.
[Collection("game")]
public class EventTests
{
    readonly GameSession _Session;

    public EventTests(GameSession session)
    {
        _Session = session;
    }

    [Fact]
    public void DailyAttendanceRewardOfTheDayIsMailedOnce()
    {
        _Session.EnterGame();
        GameChar gameChar = ShopTests.Char();
        try
        {
            GameEventMenu menu = ShopTests.OpenMenu<GameEventMenu>(GameEventMenu.PATH);
            GameSession.Until(() => GameEventManager.Instance.Loaded == 2);
            Assert.Equal(1, GameEventManager.Instance.Today);

            menu.buttons[GameEventManager.TYPE_DAILY].OnPointerClick(null);
            EngineLoop.RunFrames(3, 0.05f);
            GameRewardItem day1 = null;
            foreach (GameRewardItem item in menu.GetComponentsInChildren<GameRewardItem>())
                if (item.TxtTitle.text == "1")
                    day1 = item;
            Assert.NotNull(day1);
            int mails = gameChar.MailMap.Count;
            day1.BtnReceive.OnPointerClick(null);
            GameSession.Until(() => (GameEventManager.Instance.LastReward & (1 << 1)) != 0);
            Assert.Equal(mails + 1, gameChar.MailMap.Count);
            Assert.Equal(1 << 1, gameChar.Reward.LastReward);

            // Asked again the same day, the server refuses: nothing more is mailed.
            GameEventManager.Instance.ReceiveEventReward(GameEventManager.TYPE_DAILY, Util.GetCode(19, 0, 0), 0);
            ShopTests.RunWhile(60);
            Assert.Equal(mails + 1, gameChar.MailMap.Count);
        }
        finally
        {
            ShopTests.CloseMenus();
        }
    }

    // No screen asks for it (GameEventRankPanel is empty): the manager's LoadRank is the entry.
    [Fact]
    public void EventRankingListsThePlayers()
    {
        _Session.EnterGame();
        GameEventManager.Instance.LoadRank();
        GameSession.Until(() => GameEventManager.Instance.LoadedRank == 2);
        Assert.Contains(GameEventManager.Instance.m_pRanks, u => u.DBID == CAccountInfo.CurrentID && u.Name == "Tess");
    }
}
