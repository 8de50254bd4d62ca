extern alias GameServerStandIn;
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Server = GameServerStandIn::GameServerStandIn;

// Jobs 4, 7, 8, 9: back to the character list and in again, binding the guest account, stat points,
// raising a skill, difficulty mode.
[Collection("game")]
public class AccountTests
{
    /// <summary>
    /// xUnit passes the "game" collection's session in through the constructor, so the tests of the
    /// collection share one game.
    /// </summary>
    readonly GameSession _Session;

    public AccountTests(GameSession session)
    {
        _Session = session;
    }

    /// <summary>
    /// The server's record of the character the client is playing now, found by the ID of the
    /// client's current slot.
    /// </summary>
    static GameServerStandIn::server.CharInfo ServerChar()
    {
        return Server.Accounts.FindChar(GameGlobal.m_pSlotInfo.ID).Info;
    }

    // Changes the character on the server while it is idle.
    static void OnServer(Action<GameServerStandIn::server.CharInfo> change)
    {
        lock (Server.Accounts.Lock)
            change(ServerChar());
    }

    static T Wait<T>() where T : Component
    {
        // Until returns nothing, so once an instance exists it is looked up a second time.
        GameSession.Until(() => UnityEngine.Object.FindObjectOfType<T>() != null);
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    static OptionMenu OpenOptions()
    {
        SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, OptionMenu.PATH));
        OptionMenu menu = Wait<OptionMenu>();
        // Returns only once the menu scene is current, not as soon as the OptionMenu object
        // exists.
        GameSession.Until(() => SceneController.CurrentScene == MenuScene.NAME);
        return menu;
    }

    static void CloseMenu()
    {
        SceneController.Instance.CloseView();
        GameSession.Until(() => UnityEngine.Object.FindObjectOfType<MenuScene>() == null);
    }

    // Yes on the confirm popup, which then closes.
    static void Confirm()
    {
        // Passing null works because the stub Button ignores its event data.
        Wait<ConfirmPopup>().BtnYes.OnPointerClick(null);
        GameSession.Until(() => UnityEngine.Object.FindObjectOfType<ConfirmPopup>() == null);
    }

    // The option menu's "character list" button, then the slot screen's start: the character is
    // loaded again from the server.
    static void BackToListAndEnter()
    {
        OpenOptions().BtnGotoSlot.OnPointerClick(null);
        Wait<SlotScene>().BtnStart.OnPointerClick(null);
        Wait<GameScene>();
        GameSession.Until(() => UnityEngine.Object.FindObjectOfType<SlotScene>() == null);
        EngineLoop.RunFrames(10, 0.05f);
    }

    [Fact]
    public void OptionsGoBackToTheCharacterListAndEnterAgain()
    {
        _Session.EnterGame();
        long id = GameGlobal.m_pSlotInfo.ID;

        OpenOptions().BtnGotoSlot.OnPointerClick(null);
        Wait<SlotScene>();
        // The list has exactly one character, and it is the one that was just played: same name,
        // same ID.
        Assert.Single(LoginManager.Instance.CharsInfo);
        Assert.Equal("Tess", LoginManager.Instance.CharsInfo[0].pName);
        Assert.Equal(id, LoginManager.Instance.CharsInfo[0].ID);

        UnityEngine.Object.FindObjectOfType<SlotScene>().BtnStart.OnPointerClick(null);
        Wait<GameScene>();
        EngineLoop.RunFrames(10, 0.05f);
        // Entering from the slot screen gives back the same character, by ID and by name.
        Assert.Equal(id, GameGlobal.m_pSlotInfo.ID);
        Assert.Equal("Tess", GameGlobal.m_pSlotInfo.pName);
    }

    [Fact]
    public void GuestBindsItsAccountFromTheOptions()
    {
        _Session.EnterGame();
        Sdk.UnityPlayerActivity activity = Sdk.UnityPlayerActivity.Current;
        Assert.True(activity.IsGuest());

        OptionMenu menu = OpenOptions();
        // A guest account is shown the bind button in the options.
        Assert.True(menu.ObjBindAccount.activeSelf);
        menu.ObjsButtons[OptionMenu.BUTTON_BIND_ACCOUNT].OnPointerClick(null);
        SelectBindPopup popup = Wait<SelectBindPopup>();
        EngineLoop.RunFrames(2, 0.05f);
        LoginListItem[] items = popup.GetComponentsInChildren<LoginListItem>();
        // Not agreed yet: nothing happens.
        items[LoginManager.GLOBAL_LOGIN_GOOGLE].GetComponent<Button>().OnPointerClick(null);
        EngineLoop.RunFrames(5, 0.05f);
        // The server still records a guest login after that first click.
        Assert.Equal(Sdk.UnityPlayerActivity.LOGIN_GUEST, Server.Accounts.OwnerOf(GameGlobal.m_pSlotInfo.ID).LoginType);

        // Setting isOn fires the toggle's onValueChanged, as a click would, so the popup sees the
        // agreement.
        popup.BtnAgree.GetComponent<Toggle>().isOn = true;
        items[LoginManager.GLOBAL_LOGIN_GOOGLE].GetComponent<Button>().OnPointerClick(null);
        GameSession.Until(() => Server.Accounts.OwnerOf(GameGlobal.m_pSlotInfo.ID).LoginType == Sdk.UnityPlayerActivity.LOGIN_GOOGLE);
        // Once the server has the account under the Google login, the client side no longer
        // reports a guest.
        Assert.False(activity.IsGuest());
        GameSession.Until(() => UnityEngine.Object.FindObjectOfType<SelectBindPopup>() == null);
        CloseMenu();
    }

    [Fact]
    public void StatPointsAreInvestedAndResetForSeeds()
    {
        _Session.EnterGame();
        // Three stat points and 100 seeds on the server; the 30-seed reset further down should
        // leave 70.
        OnServer(c => { c.StatPoint = 3; c.Seed = 100; });
        // Out of the tutorials: during one, Apply only stages the points.
        GameSession.EnterOnTheHunt();
        CSlotInfo slot = GameGlobal.m_pSlotInfo;
        Assert.Equal(3, slot.prStatPoint.GetValue());

        SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, GameMenu.PATH));
        GameMyInfoPanel panel = Wait<GameMyInfoPanel>();
        // Index 0 pairs with STRInvest and index 3 with VITInvest, as the checks after Apply show.
        GameMenuStatItem str = panel.ObjStats[0].GetComponent<GameMenuStatItem>();
        GameMenuStatItem vit = panel.ObjStats[3].GetComponent<GameMenuStatItem>();
        // Two points go to STR and one to VIT, which uses all three, so the panel shows "0" points
        // left.
        str.BtnPlusStat.OnPointerClick(null);
        str.BtnPlusStat.OnPointerClick(null);
        vit.BtnPlusStat.OnPointerClick(null);
        EngineLoop.RunFrames(2, 0.05f);
        // Every point is staged: no more plus.
        Assert.False(str.BtnPlusStat.gameObject.activeSelf);
        Assert.Equal("0", panel.TxtPoint.text);

        panel.BtnApply.OnPointerClick(null);
        Confirm();
        GameSession.Until(() => ServerChar().STRInvest == 2);
        Assert.Equal(1, ServerChar().VITInvest);
        Assert.Equal(0, ServerChar().StatPoint);
        // The server is checked first; the client's staged values follow once the reply arrives.
        GameSession.Until(() => slot.prInvestStat[0].GetValue() == 2);
        Assert.Equal(1, slot.prInvestStat[3].GetValue());
        Assert.Equal(0, slot.prStatPoint.GetValue());

        // The reset gives the points back for 30 seeds.
        Assert.True(panel.BtnInit.gameObject.activeSelf);
        panel.BtnInit.OnPointerClick(null);
        Confirm();
        // The reset gives back all 3 points, clears the investments, and counts one reset in
        // prStatInit. Seeds go from 100 to 70.
        GameSession.Until(() => slot.prStatPoint.GetValue() == 3);
        Assert.Equal(0, slot.prInvestStat[0].GetValue());
        Assert.Equal(1, slot.prStatInit.GetValue());
        Assert.Equal(70, CAccountInfo.Seed);
        Assert.Equal(70, ServerChar().Seed);
        Assert.Equal(0, ServerChar().STRInvest);
        CloseMenu();
        // Opening the menus (this one, the option menu and the quest menu on the way here) fills
        // the tab bar and the main quest cards without faults.
        Assert.DoesNotContain(EngineLoop.Errors, e => e.TargetSite != null
            && (e.TargetSite.DeclaringType == typeof(MainTabContainerUI) || e.TargetSite.DeclaringType == typeof(QuestMainItem)));
    }

    [Fact]
    public void DifficultyModeChangesForGoldAndBack()
    {
        _Session.EnterGame();
        // With 2500 gold in normal mode, re-entering gives the client these values.
        OnServer(c => { c.Money = 2500; c.GameMode = 0; });
        BackToListAndEnter();
        CSlotInfo slot = GameGlobal.m_pSlotInfo;

        SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, ChangeModeMenu.PATH));
        ChangeModeMenu menu = Wait<ChangeModeMenu>();
        EngineLoop.RunFrames(3, 0.05f);
        Assert.True(menu.BtnHell.gameObject.activeSelf);
        menu.BtnHell.GetComponent<Button>().OnPointerClick(null);
        Confirm();
        GameSession.Until(() => slot.prDifficulty.GetValue() == 1);
        // Hell costs 1000 here (2500 → 1500). Going back to normal further down costs another 1000
        // (1500 → 500).
        Assert.Equal(1500, slot.nGold);
        Assert.Equal(1, ServerChar().GameMode);
        // The mode menu closes by itself after a change that succeeds.
        Assert.Null(UnityEngine.Object.FindObjectOfType<ChangeModeMenu>());

        SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, ChangeModeMenu.PATH));
        menu = Wait<ChangeModeMenu>();
        EngineLoop.RunFrames(3, 0.05f);
        Assert.True(menu.BtnNormal.gameObject.activeSelf);
        menu.BtnNormal.GetComponent<Button>().OnPointerClick(null);
        Confirm();
        GameSession.Until(() => slot.prDifficulty.GetValue() == 0);
        Assert.Equal(500, slot.nGold);
        Assert.Equal(0, ServerChar().GameMode);

        // Short of gold: the server refuses and nothing changes.
        SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, ChangeModeMenu.PATH));
        menu = Wait<ChangeModeMenu>();
        EngineLoop.RunFrames(3, 0.05f);
        menu.BtnHell.GetComponent<Button>().OnPointerClick(null);
        Confirm();
        // No state change is expected, so a fixed number of frames runs before the checks. Gold
        // stays at 500, below the 1000 that Hell cost before.
        EngineLoop.RunFrames(20, 0.05f);
        Assert.Equal(0, slot.prDifficulty.GetValue());
        Assert.Equal(0, ServerChar().GameMode);
        Assert.Equal(500, ServerChar().Money);
    }

    [Fact]
    public void SkillTabRaisesTheSelectedSkill()
    {
        _Session.EnterGame();
        // A skill can be raised from level 3 on (SkillManager.GetEnchantLevel).
        OnServer(c => c.Lev = 3);
        BackToListAndEnter();
        GameServerStandIn::server.SkillInfo skills = Server.Accounts.FindChar(GameGlobal.m_pSlotInfo.ID).SkillInfo;
        // The skill's level on the server before the enchant; both sides are expected to show
        // exactly one more.
        int before = skills.Skill0;

        SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, GameMenu.PATH, GameMenu.STATE_SKILL));
        GameSkillPanel panel = Wait<GameSkillPanel>();
        EngineLoop.RunFrames(3, 0.05f);
        panel.ObjSkillDetailInfo.BtnEnchant.OnPointerClick(null);
        GameSession.Until(() => skills.Skill0 == before + 1);
        GameSession.Until(() => SkillManager.Instance.m_pMySkill[0].nInvest == before + 1);
        CloseMenu();
        // Level 1 is set again and the character re-entered, so level 3 is not left on the
        // session's shared character for other tests.
        OnServer(c => c.Lev = 1);
        BackToListAndEnter();
    }
}

// Job 10: looking at another player.
[Collection("game")]
public class CharacterViewTests
{
    readonly GameSession _Session;

    public CharacterViewTests(GameSession session)
    {
        _Session = session;
    }

    static T Wait<T>() where T : Component
    {
        GameSession.Until(() => UnityEngine.Object.FindObjectOfType<T>() != null);
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    [Fact]
    public void AnotherPlayersCharacterOpensInTheCharacterView()
    {
        _Session.EnterGame();
        long otherID;
        lock (Server.Accounts.Lock)
        {
            // A fresh GUID in the login name makes a new guest account on every run.
            Server.Account account = Server.Accounts.Login(Sdk.UnityPlayerActivity.LOGIN_GUEST, "other-" + Guid.NewGuid().ToString("N"), string.Empty);
            GameServerStandIn::server.CharInfo info = Server.Accounts.CreateChar(account, 4, "Ola" + account.UserIdx, string.Empty).Info;
            info.Lev = 7;
            info.DEXInvest = 12;
            otherID = info.CharIdx;
        }

        CharInfoManager.Instance.DoOtherCharInfo(otherID);
        Wait<OtherCharMenu>();
        GameSession.Until(() => SceneController.CurrentScene == MenuScene.NAME);
        CCharInfo shown = CharInfoManager.Instance.m_pCharInfo;
        Assert.Equal(otherID, shown.nCharDBID);
        Assert.StartsWith("Ola", shown.pName);
        Assert.Equal(4, shown.nClass);
        Assert.Equal(7, shown.nLevel);
        // DEX was invested through DEXInvest, and the view shows it at index 1 of nInvestStat.
        Assert.Equal(12, shown.nInvestStat[1]);
        SceneController.Instance.CloseView();
        GameSession.Until(() => UnityEngine.Object.FindObjectOfType<MenuScene>() == null);

        // A character that is not there: no view.
        CharInfoManager.Instance.DoOtherCharInfo(-1);
        // Nothing should appear, so the test runs a fixed number of frames and then checks that no
        // view opened.
        EngineLoop.RunFrames(20, 0.05f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<OtherCharMenu>());
    }
}
