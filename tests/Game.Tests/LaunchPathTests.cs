extern alias GameServerStandIn;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The program as start/ runs it: the server stand-in, then update_scene and frames, driven by
// clicks and typing as a player does.
public class LaunchSession : IDisposable
{
    public string TitleServerName;
    public bool TitleStartShown;

    public LaunchSession()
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

    public static void Until(Func<bool> done, int frames = 600)
    {
        for (int i = 0; i < frames && !done(); i++)
        {
            EngineLoop.RunFrame(0.05f);
            System.Threading.Thread.Sleep(5);
        }
        Assert.True(done());
    }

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

public class LaunchPathTests : IClassFixture<LaunchSession>
{
    readonly LaunchSession _Session;

    public LaunchPathTests(LaunchSession session)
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
        LaunchSession.Find<Button>("BtnStart").OnPointerClick(null);
        LaunchSession.Until(() => UnityEngine.Object.FindObjectOfType<CreateScene>() != null);

        LaunchSession.Find<Button>("BtnCreate").OnPointerClick(null);
        CreateCharPopup popup = UnityEngine.Object.FindObjectOfType<CreateCharPopup>();
        popup.EtName.text = " ";
        popup.BtnCreate.OnPointerClick(null);
        EngineLoop.RunFrames(20, 0.05f);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<CreateCharPopup>());

        popup.EtName.text = "Tess";
        popup.BtnCreate.OnPointerClick(null);
        LaunchSession.Until(() => UnityEngine.Object.FindObjectOfType<GameScene>() != null);
        EngineLoop.RunFrames(10, 0.05f);
        Assert.Equal(1, GameGlobal.m_pSlotInfo.nCurMap);
    }
}
