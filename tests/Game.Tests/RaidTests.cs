using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The co-op boss dungeon (job 29), played alone: the list, a room of one, its start and the raid.
[Collection("game")]
public class RaidTests
{
    readonly GameSession _Session;

    public RaidTests(GameSession session)
    {
        _Session = session;
    }

    // The first boss from the list (DungeonPanel's boss button): a room created on the raid server
    // (1003), its wait list (1011), the owner's start (1005) and the way into raid_scene.
    [Fact]
    public void AloneCreatesARoomStartsAndReachesTheRaid()
    {
        _Session.EnterGame();
        SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, BossDungeonListMenu.PATH));
        GameSession.Until(() => Object.FindObjectOfType<BossDungeonListItem>() != null);
        Object.FindObjectOfType<BossDungeonListItem>().BtnPure.GetComponent<Button>().OnPointerClick(null);
        Object.FindObjectOfType<DungeonEnterPopup>().BtnCreateRoom.OnPointerClick(null);

        // The wait list shows the owner alone (1011, asked again by the menu's Start, which also
        // joins the enter button).
        GameSession.Until(() => Object.FindObjectOfType<BossDungeonWaitItem>() != null
            && RealTimeDungeonManager.Instance.WaitMembers.Count == 1);
        EngineLoop.RunFrames(5, 0.05f);
        Assert.True(RealTimeDungeonManager.Instance.IsOwener);
        Assert.Equal(700000, RealTimeDungeonManager.Instance.DungeonCode);
        Assert.Equal(CAccountInfo.CurrentID, RealTimeDungeonManager.Instance.WaitMembers[0].DBID);

        Object.FindObjectOfType<BossDungeonWaitMenu>().BtnEnter.OnPointerClick(null);
        GameSession.Until(() => Object.FindObjectOfType<RaidScene>() != null && Singleton<RealTimeNetwork>.Instance.MapEntrance == 1);
        Assert.Equal(152, GameGlobal.m_pSlotInfo.nCurMap);
        Assert.Equal(1, DungeonBossManager.Instance.m_nBossMode);
    }
}
