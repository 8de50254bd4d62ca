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
}
