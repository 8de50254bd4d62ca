extern alias GameServerStandIn;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One play-through shared by every test (the engine and the game's singletons are process-wide):
// the server stand-in, then the program as start/ runs it, driven by clicks and typing as a player
// does. The constructor launches to the title screen; EnterGame goes on to game_scene once, and
// notes what it saw on the way.
public class GameSession : IDisposable
{
    public string TitleServerName;
    public bool TitleStartShown;
    public bool SawCreateScene;
    public bool EmptyNameRefused;
    public bool InGame;
    public string ErrorsUntilInGame;

    public GameSession()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests-prefs-" + Guid.NewGuid() + ".txt");
        Sdk.UnityPlayerActivity.Current.SignInUserID = "tester-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        GameServerStandIn::GameServerHost.Start();
        SceneManager.LoadScene(UpdateScene.NAME);
        Until(() => UnityEngine.Object.FindObjectOfType<TitleScene>() != null && Find<Text>("TxtServer") != null
            && Find<Text>("TxtServer").text.Length > 0);
        TitleServerName = Find<Text>("TxtServer").text;
        TitleStartShown = Find<Button>("BtnStart").gameObject.activeInHierarchy;
    }

    // Start with no character: create one named Tess (after trying an empty name) and enter the game.
    public void EnterGame()
    {
        if (InGame) return;
        Find<Button>("BtnStart").OnPointerClick(null);
        Until(() => UnityEngine.Object.FindObjectOfType<CreateScene>() != null);
        SawCreateScene = true;

        Find<Button>("BtnCreate").OnPointerClick(null);
        CreateCharPopup popup = UnityEngine.Object.FindObjectOfType<CreateCharPopup>();
        popup.EtName.text = " ";
        popup.BtnCreate.OnPointerClick(null);
        EngineLoop.RunFrames(20, 0.05f);
        EmptyNameRefused = UnityEngine.Object.FindObjectOfType<CreateCharPopup>() != null;

        popup.EtName.text = "Tess";
        popup.BtnCreate.OnPointerClick(null);
        Until(() => UnityEngine.Object.FindObjectOfType<GameScene>() != null);
        EngineLoop.RunFrames(10, 0.05f);
        InGame = true;
        ErrorsUntilInGame = Errors();
    }

    // What the game threw so far (EngineLoop keeps going past a fault, as the engine does).
    public static string Errors()
    {
        return string.Join("\n", EngineLoop.Errors.ConvertAll(e => e.ToString()));
    }

    public static void Until(Func<bool> done, int frames = 600)
    {
        for (int i = 0; i < frames && !done(); i++)
        {
            EngineLoop.RunFrame(0.05f);
            System.Threading.Thread.Sleep(5);
        }
        Assert.True(done());
    }

    // The first main quests are tutorials: while one is on, monsters leave the hero alone
    // (Monster.GetRecognizeCheck) and screens only stage what they would send (TutorialController.IsTutorial).
    // Ends the first quest's tutorial as the player does (the quest menu opened and closed), puts the
    // character on the slime hunt (70003) on the server and enters again from the character list.
    public static void EnterOnTheHunt()
    {
        if (QuestManager.Instance.m_pCurMainQuest.nCode == 70000)
        {
            SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, QuestMenu.PATH, QuestMenu.STATE_MAIN));
            Until(() => UnityEngine.Object.FindObjectOfType<QuestMenu>() != null);
            SceneController.Instance.CloseView();
            Until(() => SceneController.CurrentScene == GameScene.NAME);
            // The next quest's state (UpdateMainQuest) has reached the server.
            CQuestInfo next = null;
            Until(() => (next = QuestManager.Instance.m_pCurMainQuest).nCode != 70000);
            Until(() => GameServerStandIn::GameServerStandIn.Accounts.FindChar(GameGlobal.m_pSlotInfo.ID).Quest.Quest == next.nCode
                && GameServerStandIn::GameServerStandIn.Accounts.FindChar(GameGlobal.m_pSlotInfo.ID).Quest.State == next.nState);
        }
        lock (GameServerStandIn::GameServerStandIn.Accounts.Lock)
        {
            GameServerStandIn::server.QuestInfo quest = GameServerStandIn::GameServerStandIn.Accounts.FindChar(GameGlobal.m_pSlotInfo.ID).Quest;
            quest.Quest = 70003;
            quest.State = 0;
            quest.Count = 0;
        }
        SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, OptionMenu.PATH));
        Until(() => UnityEngine.Object.FindObjectOfType<OptionMenu>() != null && SceneController.CurrentScene == MenuScene.NAME);
        UnityEngine.Object.FindObjectOfType<OptionMenu>().BtnGotoSlot.OnPointerClick(null);
        Until(() => UnityEngine.Object.FindObjectOfType<SlotScene>() != null);
        UnityEngine.Object.FindObjectOfType<SlotScene>().BtnStart.OnPointerClick(null);
        Until(() => UnityEngine.Object.FindObjectOfType<GameScene>() != null && UnityEngine.Object.FindObjectOfType<SlotScene>() == null);
        EngineLoop.RunFrames(10, 0.05f);
    }

    // The active component of that object name.
    public static T Find<T>(string name) where T : Component
    {
        foreach (T c in UnityEngine.Object.FindObjectsOfType<T>())
            if (c.name == name && c.gameObject.activeInHierarchy)
                return c;
        return null;
    }

    public void Dispose()
    {
        GameServerStandIn::GameServerHost.Stop();
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameSession> { }
