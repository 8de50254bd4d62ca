using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class PetTests
{
    readonly GameSession _Session;

    public PetTests(GameSession session)
    {
        _Session = session;
    }

    // The pet island as a player goes there: its list, the first island, the wait in dungeon_scene,
    // the eggs opened on the result menu and the way back to game_scene.
    static void _VisitPetIsland()
    {
        DungeonManager.Instance.PetDungeonMenu();
        GameSession.Until(() => Object.FindObjectOfType<PetDungeonListMenu>() != null);
        GameSession.Find<Button>("BtnDungeons0").OnPointerClick(null);
        GameSession.Find<ConfirmPopup>("confirm_popup(Clone)").BtnYes.OnPointerClick(null);
        for (int i = 0; i < 200; i++) { EngineLoop.RunFrame(0.05f); System.Threading.Thread.Sleep(5); if (i % 10 == 0) System.Console.WriteLine("DBG " + i + " code=" + DungeonManager.Instance.GetDungeonInfo().nDungeonCode + " loading=" + (Object.FindObjectOfType<LoadingMenu>() != null) + " confirm=" + (Object.FindObjectOfType<ConfirmPopup>() != null) + " scene=" + SceneController.CurrentScene + " ds=" + (Object.FindObjectOfType<DungeonScene>() != null) + " gs=" + (Object.FindObjectOfType<GameScene>() != null) + " errs=" + EngineLoop.Errors.Count); }
        GameSession.Until(() => Object.FindObjectOfType<DungeonScene>() != null);
        GameSession.Until(() => Object.FindObjectOfType<PetDungeonResultMenu>() != null);
        PetDungeonResultMenu result = Object.FindObjectOfType<PetDungeonResultMenu>();
        result.BtnOpen.OnPointerClick(null);
        result.BtnExit.OnPointerClick(null);
        GameSession.Until(() => Object.FindObjectOfType<GameScene>() != null && Object.FindObjectOfType<PetDungeonResultMenu>() == null);
    }

    // The count of the day's pet island food (33/weekday/0); the day comes from the server (169).
    static int _FoodOfTheDay()
    {
        CItem food = Inventory.Instance.GetFood(Util.GetCode(33, Inventory.Instance.WeekToday, 0));
        return food == null ? 0 : food.prBundle.GetValue();
    }

    [Fact]
    public void PetIslandGivesItsPetsAndTheFoodOfTheDay()
    {
        _Session.EnterGame();
        int pets = Inventory.Instance.GetPetCount();
        int food = _FoodOfTheDay();
        _VisitPetIsland();
        Assert.Equal(pets + 2, Inventory.Instance.GetPetCount());
        Assert.Equal(food + 3, _FoodOfTheDay());
    }
}
