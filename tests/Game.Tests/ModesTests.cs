/*
 * Exercises four play modes from the game scene through their managers' singletons, waiting on
 * menus and popups rather than on fixed delays. The tower test opens the tower by adding its kind
 * to SystemManager's open set and removes it at the end, since that set lives in the shared
 * session. The other three modes end in a refusal, shown as an AlertPopup that _CloseAlert
 * dismisses.
 */
extern alias GameServerStandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The play modes: infinite tower, arena PvP, pet battle, guild battle (jobs 30 to 33). The tester
// plays alone: PvP and pet battle have no opponent, and the character has no guild.
[Collection("game")]
public class ModesTests
{
    readonly GameSession _Session;

    public ModesTests(GameSession session)
    {
        _Session = session;
    }

    /// <summary>
    /// Does nothing but run frames when no alert is up. The five frames at 0.05 s each let the
    /// closing popup leave the scene before the next lookup.
    /// </summary>
    static void _CloseAlert()
    {
        AlertPopup alert = Object.FindObjectOfType<AlertPopup>();
        if (alert != null)
            alert.BtnOK.OnPointerClick(null);
        EngineLoop.RunFrames(5, 0.05f);
    }

    [Fact]
    public void InfiniteTowerShowsTicketsAndAFailedRunSpendsOneAndShowsTheResult()
    {
        _Session.EnterGame();
        InfiniteManager tower = InfiniteManager.Instance;

        // A new character has not reached the quest that opens the tower.
        tower.EnterTower();
        // The refusal shows SystemClosedPopup, and no tower menu may open.
        SystemClosedPopup closed = Object.FindObjectOfType<SystemClosedPopup>();
        Assert.NotNull(closed);
        Assert.Null(Object.FindObjectOfType<InfiniteTowerMenu>());
        closed.BtnOK.OnPointerClick(null);
        EngineLoop.RunFrames(5, 0.05f);

        // What that quest's completion adds (SystemManager.SetSystemOpen).
        SystemManager.Instance.m_pSystemOpen.Add(TutorialController.KIND_INFINITE);
        tower.EnterTower();
        // Waits for both the menu and LoadState() returning 2. The reload after the run waits on
        // the same state before it reads tickets.
        GameSession.Until(() => Object.FindObjectOfType<InfiniteTowerMenu>() != null && tower.LoadState() == 2);
        int tickets = tower.m_nTicketCount;
        Assert.True(tickets > 0);
        Assert.Equal(0, tower.m_nTotalFloor);
        // The shown ticket count must contain the loaded number.
        Assert.Contains(tickets.ToString(), GameSession.Find<Text>("TxtTickets").text);

        // A floor above the highest cleared one is refused on the client.
        Assert.False(tower.IsEnterInfinite(1));
        _CloseAlert();

        // With nothing cleared (m_nTotalFloor 0), floor 0 is the only floor allowed.
        Assert.True(tower.IsEnterInfinite(0));
        tower.StartGame(0);
        // The tower menu closing is the sign that the run has left it.
        GameSession.Until(() => Object.FindObjectOfType<InfiniteTowerMenu>() == null);

        // Ends the run as a failure, which brings up InfiniteResultMenu.
        tower.FailInfinite();
        GameSession.Until(() => Object.FindObjectOfType<InfiniteResultMenu>() != null);
        GameSession.Find<Button>("BtnExit").OnPointerClick(null);
        GameSession.Until(() => Object.FindObjectOfType<GameScene>() != null && Object.FindObjectOfType<InfiniteResultMenu>() == null);

        // Extra frames after the return to game_scene, before the tower info is asked for again.
        EngineLoop.RunFrames(20, 0.05f);

        // The run took one ticket.
        tower.LoadInfo();
        // A fresh load is needed: the ticket count is compared only after the server answers
        // again. For example, 3 tickets before the run must read 2.
        GameSession.Until(() => tower.LoadState() == 2);
        Assert.Equal(tickets - 1, tower.m_nTicketCount);
        SystemManager.Instance.m_pSystemOpen.Remove(TutorialController.KIND_INFINITE);
    }

    [Fact]
    public void ArenaOpensWithTheDailyEntriesAndFindsNoOpponentAlone()
    {
        _Session.EnterGame();
        PvpManager pvp = PvpManager.Instance;

        pvp.LoadInfo();
        GameSession.Until(() => Object.FindObjectOfType<PvpMenu>() != null);
        // With no battles fought, the entries match the server's DAILY_BATTLE_TOKEN constant, and
        // the lone player ranks 1.
        Assert.Equal(GameServerStandIn::GameServerStandIn.GameServer.DAILY_BATTLE_TOKEN, pvp.m_pMyPvpInfo.nPossible);
        Assert.Equal(1, pvp.m_pMyPvpInfo.nRanking);

        pvp.EnterPvp();
        GameSession.Until(() => Object.FindObjectOfType<AlertPopup>() != null);
        // Alone, the entry is refused: the alert appears and PvpState.Entrance stays false.
        Assert.False(PvpState.Entrance);
        _CloseAlert();

        // Closes the PvP menu so the next test starts from the game scene.
        Singleton<SceneController>.Instance.CloseView();
        GameSession.Until(() => Object.FindObjectOfType<PvpMenu>() == null);
    }

    [Fact]
    public void PetBattleOpensWithTheDailyEntriesAndFindsNoOpponentAlone()
    {
        _Session.EnterGame();
        PetBattleManager pet = PetBattleManager.Instance;

        pet.LoadInfo();
        GameSession.Until(() => Object.FindObjectOfType<PetBattleMenu>() != null);
        Assert.Equal(GameServerStandIn::GameServerStandIn.GameServer.DAILY_BATTLE_TOKEN, pet.m_pMyPvpInfo.nPossible);

        pet.EnterPetBattle();
        GameSession.Until(() => Object.FindObjectOfType<AlertPopup>() != null);
        Assert.False(pet.m_bEntrance);
        _CloseAlert();

        Singleton<SceneController>.Instance.CloseView();
        GameSession.Until(() => Object.FindObjectOfType<PetBattleMenu>() == null);
    }

    [Fact]
    public void GuildBattleWithoutAGuildIsRefused()
    {
        _Session.EnterGame();
        GuildBattleManager guild = GuildBattleManager.Instance;
        // Initialize runs before LoadInfo so the manager starts from its initial state.
        guild.Initialize();

        guild.LoadInfo();
        GameSession.Until(() => Object.FindObjectOfType<AlertPopup>() != null);
        // A character without a guild gets an alert and an empty battle list.
        Assert.Empty(guild.GetListItem());
        _CloseAlert();
    }
}
