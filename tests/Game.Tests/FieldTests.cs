using UnityEngine;
using Xunit;

[Collection("game")]
public class FieldTests
{
    readonly GameSession _Session;

    public FieldTests(GameSession session)
    {
        _Session = session;
    }

    // The hero, the map and the game UI load their sprite data and prefab content: nothing throws
    // on the way in or in the frames after.
    [Fact]
    public void GameSceneRunsItsFramesWithoutFaults()
    {
        _Session.EnterGame();
        Assert.True(_Session.ErrorsUntilInGame.Length == 0, _Session.ErrorsUntilInGame);
        EngineLoop.Errors.Clear();
        EngineLoop.RunFrames(50, 0.05f);
        string errors = GameSession.Errors();
        Assert.True(errors.Length == 0, errors);
        Assert.NotNull(Object.FindObjectOfType<GameScene>());
    }

    // The attack button held near the slime of the start map: the hero's attacks kill it, and
    // KillMonsterProtocol 120's reply brings the monster's exp (table 6/1) and gold.
    [Fact]
    public void HoldingAttackKillsTheSlimeAndTheKillPaysExpAndGold()
    {
        _Session.EnterGame();
        CMonObj slime = Monster.Instance.m_pMon[0];
        Assert.Equal(61000, slime.nCode);
        GameSession.Until(() => slime.bLive);
        EngineLoop.Errors.Clear();
        CSlotInfo slot = GameGlobal.m_pSlotInfo;
        int exp = slot.prCurExp.GetValue();
        int gold = slot.nGold;

        CnControls.SimpleButton attack = Object.FindObjectOfType<CombatGameUI>().ObjAttack.GetComponent<CnControls.SimpleButton>();
        attack.OnPointerDown(null);
        GameSession.Until(() => slot.nGold > gold, 1200);
        attack.OnPointerUp(null);

        Assert.False(slime.bLive);
        Assert.Equal(exp + 20, slot.prCurExp.GetValue());
        Assert.Equal(gold + 10, slot.nGold);
        string errors = GameSession.Errors();
        Assert.True(errors.Length == 0, errors);
    }
}
