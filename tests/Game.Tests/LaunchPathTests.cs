/*
 * Checks the launch path on the shared game session: the title shows the listed server, and
 * entering with no character goes through character creation, which refuses an empty name, into
 * the game scene on map 1.
 */
using UnityEngine;
using Xunit;

[Collection("game")]
public class LaunchPathTests
{
    readonly GameSession _Session;

    public LaunchPathTests(GameSession session)
    {
        _Session = session;
    }

    [Fact]
    public void LaunchSignsInAndShowsTheServerFromTheList()
    {
        Assert.Equal("Local Server", _Session.TitleServerName);
        Assert.True(_Session.TitleStartShown);
    }

    [Fact]
    public void StartWithNoCharacterCreatesOneAndEntersTheStartMap()
    {
        _Session.EnterGame();
        Assert.True(_Session.SawCreateScene);
        Assert.True(_Session.EmptyNameRefused);
        // A GameScene object existing is what shows the start map was entered.
        Assert.NotNull(Object.FindObjectOfType<GameScene>());
        Assert.Equal(1, GameGlobal.m_pSlotInfo.nCurMap);
    }
}
