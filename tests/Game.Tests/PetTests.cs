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
        GameSession.Find<Button>("BtnDungeons_0").OnPointerClick(null);
        GameSession.Find<ConfirmPopup>("confirm_popup(Clone)").BtnYes.OnPointerClick(null);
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

    [Fact(Skip = "waits for monster 61000's row and sprite (art): the pet island's monsters")]
    public void PetIslandGivesItsPetsAndTheFoodOfTheDay()
    {
        _Session.EnterGame();
        int pets = Inventory.Instance.GetPetCount();
        int food = _FoodOfTheDay();
        _VisitPetIsland();
        Assert.Equal(pets + 2, Inventory.Instance.GetPetCount());
        Assert.Equal(food + 3, _FoodOfTheDay());
    }

    // The first exp time dungeon from its menu: the entry, the time running out in dungeon_scene,
    // the result (ResultDungeonProtocol) and the way back to game_scene.
    [Fact]
    public void TimeDungeonRunsOutItsTimeAndShowsTheResult()
    {
        _Session.EnterGame();
        SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, TimeDungeonMenu.PATH));
        GameSession.Until(() => Object.FindObjectOfType<TimeDungeonMenu>() != null);
        GameSession.Find<Button>("Buttons_0").OnPointerClick(null);
        GameSession.Find<ConfirmPopup>("confirm_popup(Clone)").BtnYes.OnPointerClick(null);
        GameSession.Until(() => Object.FindObjectOfType<DungeonScene>() != null);
        Assert.Equal(151, GameGlobal.m_pSlotInfo.nCurMap);
        GameSession.Until(() => Object.FindObjectOfType<TimeDungeonResultMenu>() != null);
        Object.FindObjectOfType<TimeDungeonResultMenu>().BtnExit.OnPointerClick(null);
        GameSession.Until(() => Object.FindObjectOfType<GameScene>() != null && Object.FindObjectOfType<TimeDungeonResultMenu>() == null);
        Assert.Equal(1, GameGlobal.m_pSlotInfo.nCurMap);
    }
}
