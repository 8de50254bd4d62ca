extern alias GameServerStandIn;
using UnityEngine;
using Xunit;

[Collection("game")]
public class DeathTests
{
    readonly GameSession _Session;

    public DeathTests(GameSession session)
    {
        _Session = session;
    }

    // A hero on the slime hunt (no tutorial, so the slime fights) with 1 HP left next to the slime
    // dies; the revival menu opens. Without seeds the paid revive sends nothing; with 10 seeds (its
    // cost, table 29/0) ReviveSeedProtocol 148 takes them on the server, and the hero revives in place.
    [Fact]
    public void DyingOpensTheRevivalMenuAndSeedsReviveInPlace()
    {
        _Session.EnterGame();
        GameSession.EnterOnTheHunt();
        CHeroObj hero = Hero.Instance.m_pHero;
        GameSession.Until(() => Monster.Instance.m_pMon[0].bLive);
        EngineLoop.Errors.Clear();
        hero.prCurHP.SetValue(1);
        GameSession.Until(() => Object.FindObjectOfType<RevivalMenu>() != null, 3000);
        Assert.False(hero.bLive);

        RevivalMenu menu = Object.FindObjectOfType<RevivalMenu>();
        CAccountInfo.Seed = 0;
        menu.BtnSeed.GetComponent<UnityEngine.UI.Button>().OnPointerClick(null);
        EngineLoop.RunFrames(10, 0.05f);
        Assert.NotNull(Object.FindObjectOfType<RevivalMenu>());

        GameServerStandIn::GameServerStandIn.Accounts.FindCharByName("Tess").Info.Seed = 10;
        CAccountInfo.Seed = 10;
        CPoint where = new CPoint();
        Util.SetPoint(where, hero.ptHero);
        menu.BtnSeed.GetComponent<UnityEngine.UI.Button>().OnPointerClick(null);
        GameSession.Until(() => Object.FindObjectOfType<RevivalMenu>() == null);
        Assert.True(hero.bLive);
        Assert.Equal(0, CAccountInfo.Seed);
        Assert.Equal(0, GameServerStandIn::GameServerStandIn.Accounts.FindCharByName("Tess").Info.Seed);
        Assert.Equal(where.x, hero.ptHero.x);
        Assert.Equal(where.y, hero.ptHero.y);
        string errors = GameSession.Errors();
        Assert.True(errors.Length == 0, errors);
    }
}
