extern alias GameServerStandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Chat, friends, mail and guilds, through the game's own menus and the server stand-in.
[Collection("game")]
public class SocialTests
{
    readonly GameSession _Session;

    public SocialTests(GameSession session)
    {
        _Session = session;
    }

    /// <summary>
    /// Scans every chat stored for one tab and matches by suffix, because stored messages carry a
    /// sender prefix such as "Tess : "; a null message is skipped rather than failing the scan.
    /// </summary>
    static bool _HasChat(int state, string text)
    {
        ChattingManager chat = ChattingManager.Instance;
        foreach (int key in chat.GetChatKeys(state))
            if (chat.GetChat(key).Message != null && chat.GetChat(key).Message.EndsWith(text))
                return true;
        return false;
    }

    // Another player on the server: a character of another account (the server keeps them all).
    static GameServerStandIn::server.GameChar _OtherPlayer(string name)
    {
        lock (GameServerStandIn::GameServerStandIn.Accounts.Lock)
        {
            GameServerStandIn::server.GameChar other = GameServerStandIn::GameServerStandIn.Accounts.FindCharByName(name);
            if (other != null)
                return other;
            GameServerStandIn::GameServerStandIn.Account account = GameServerStandIn::GameServerStandIn.Accounts.Login(0, "other-" + name, string.Empty);
            return GameServerStandIn::GameServerStandIn.Accounts.CreateChar(account, 1, name, string.Empty);
        }
    }

    /// <summary>
    /// Returns the first active component the predicate accepts, or null; since several rows may be
    /// found, callers pass a predicate that picks one row by its text.
    /// </summary>
    static T _Row<T>(System.Func<T, bool> match) where T : Component
    {
        foreach (T row in Object.FindObjectsOfType<T>())
            if (row.gameObject.activeInHierarchy && match(row))
                return row;
        return null;
    }

    /// <summary>
    /// Only the scene is waited on, so if menu_scene is already showing the wait passes at once;
    /// for that reason every caller closes its menu before opening the next. The extra frames let
    /// the menu build its rows.
    /// </summary>
    static void _OpenMenu(string path, int state = 0)
    {
        Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, path, state));
        GameSession.Until(() => SceneController.CurrentScene == "menu_scene");
        EngineLoop.RunFrames(5, 0.05f);
    }

    static void _CloseMenu()
    {
        // Expects one back press to leave menu_scene; it waits until the game scene is back.
        Singleton<SceneController>.Instance.OnBackPressed();
        GameSession.Until(() => SceneController.CurrentScene != "menu_scene");
    }

    [Fact]
    public void ChatSendsThroughTheChatServerFilteredAndChangesChannel()
    {
        _Session.EnterGame();
        ChattingManager chat = ChattingManager.Instance;
        // The chat joins a channel after entering the game; sending before then would have no
        // channel.
        GameSession.Until(() => chat.CurrentChannel > 0);
        ChatModule module = Object.FindObjectOfType<ChatModule>();

        // Setting the text and firing onEndEdit is how the edit field sends. The expected line has
        // the sender's name prefixed and the filtered word replaced by asterisks of the same
        // length ("damn" becomes "****"), and the field is cleared after sending.
        module.EtEdit.text = "you damn slime";
        module.EtEdit.onEndEdit.Invoke(module.EtEdit.text);
        GameSession.Until(() => _HasChat(ChattingManager.STATE_PUBLIC, "Tess : you **** slime"));
        Assert.Equal(string.Empty, module.EtEdit.text);

        module.BtnChannel.onClick.Invoke();
        // The channel button opens an input popup; _Clone picks the instantiated copy, whose name
        // ends in "(Clone)". Entering "3" moves the chat to channel 3, which the label shows as
        // "ch.3".
        InputPopup popup = _Clone<InputPopup>();
        popup.EtInput.text = "3";
        popup.BtnOK.onClick.Invoke();
        GameSession.Until(() => chat.CurrentChannel == 3);
        Assert.Equal("ch.3", module.TxtNormalChannel.text);
    }

    [Fact]
    public void FriendSearchOfAnUnknownNameShowsTheAlertAndSelfIsNeverOffered()
    {
        _Session.EnterGame();
        _OpenMenu(FriendMenu.PATH, FriendMenu.STATE_REQUEST);
        FriendRequestPanel panel = Object.FindObjectOfType<FriendRequestPanel>();
        // The request list is loaded once its load state reaches 2. The character's own name must
        // not be among the suggested players.
        GameSession.Until(() => FriendManager.Instance.LoadState(FriendMenu.STATE_REQUEST) == 2);
        Assert.DoesNotContain(FriendManager.Instance.GetListItem(FriendMenu.STATE_REQUEST), u => u.Name == "Tess");

        // An unknown name brings an alert and clears the field; the alert must be closed before
        // the next search, or the next wait for an alert would pass at once.
        panel.EtSearchFriend.text = "Nobody";
        panel.EtSearchFriend.onEndEdit.Invoke("Nobody");
        GameSession.Until(() => _Clone<AlertPopup>() != null);
        Assert.Equal(string.Empty, panel.EtSearchFriend.text);
        _Clone<AlertPopup>().BtnOK.onClick.Invoke();
        GameSession.Until(() => _Clone<AlertPopup>() == null);

        // Searching for one's own name also ends in an alert; only the event argument carries the
        // name here, as the field was just cleared.
        panel.EtSearchFriend.onEndEdit.Invoke("Tess");
        GameSession.Until(() => _Clone<AlertPopup>() != null);
        _Clone<AlertPopup>().BtnOK.onClick.Invoke();
        GameSession.Until(() => _Clone<AlertPopup>() == null);
        _CloseMenu();
    }

    [Fact]
    public void FriendRequestGoesToAPlayerFoundByNameAndAReceivedOneIsAccepted()
    {
        _Session.EnterGame();
        var ally = _OtherPlayer("Ally");
        var bob = _OtherPlayer("Bob");
        long myIdx = GameGlobal.m_pSlotInfo.ID;
        // Plants a pending request from Bob directly in this character's server-side map, keyed by
        // Bob's id, so the received tab has a row to accept.
        GameServerStandIn::GameServerStandIn.Accounts.FindChar(myIdx).FriendRequestMap[bob.Info.CharIdx] =
            new GameServerStandIn::server.Friend { CharIdx = myIdx, FIdx = bob.Info.CharIdx };

        _OpenMenu(FriendMenu.PATH, FriendMenu.STATE_REQUEST);
        FriendRequestPanel panel = Object.FindObjectOfType<FriendRequestPanel>();
        GameSession.Until(() => FriendManager.Instance.LoadState(FriendMenu.STATE_REQUEST) == 2);
        // The lowercase "ally" still finds "Ally", so the search is expected to ignore case.
        panel.EtSearchFriend.text = "ally";
        panel.EtSearchFriend.onEndEdit.Invoke("ally");
        // The cleared field marks the search as handled; the two frames let the result rows
        // appear.
        GameSession.Until(() => panel.EtSearchFriend.text.Length == 0);
        EngineLoop.RunFrames(2, 0.05f);
        GameSession.Until(() => _Row<FriendListItem>(r => r.TxtName.text.Contains("Ally")) != null);
        _Row<FriendListItem>(r => r.TxtName.text.Contains("Ally")).BtnAction.onClick.Invoke();
        // Sending the request records it in Ally's server-side request map under this character's
        // id, and the row leaves the list.
        GameSession.Until(() => ally.FriendRequestMap.ContainsKey(myIdx));
        GameSession.Until(() => _Row<FriendListItem>(r => r.TxtName.text.Contains("Ally")) == null);
        _CloseMenu();

        _OpenMenu(FriendMenu.PATH, FriendMenu.STATE_RECEIVE);
        GameSession.Until(() => _Row<FriendListItem>(r => r.TxtName.text.Contains("Bob")) != null);
        _Row<FriendListItem>(r => r.TxtName.text.Contains("Bob")).BtnAction.onClick.Invoke();
        // Accepting puts this character into Bob's friend map on the server; the friend list tab
        // then shows Bob.
        GameSession.Until(() => bob.FriendMap.ContainsKey(myIdx));
        GameSession.Until(() => _Row<FriendListItem>(r => r.TxtName.text.Contains("Bob")) == null);
        _CloseMenu();

        _OpenMenu(FriendMenu.PATH, FriendMenu.STATE_LIST);
        GameSession.Until(() => _Row<FriendListItem>(r => r.TxtName.text.Contains("Bob")) != null);
        _CloseMenu();
    }

    [Fact]
    public void CouponMailIsReceivedFromTheMailboxAndTheCouponWorksOnce()
    {
        _Session.EnterGame();
        CouponInputPopup coupon = (CouponInputPopup)PopupController.Instance.AppendPopup(CouponInputPopup.PATH);
        coupon.EtCoupon.text = "welcome";
        coupon.BtnInput.onClick.Invoke();
        GameSession.Until(() => _Clone<AlertPopup>() != null);
        _Clone<AlertPopup>().BtnOK.onClick.Invoke();
        GameSession.Until(() => _Clone<AlertPopup>() == null);
        // Gold is read after the coupon and before the mail is received, so receiving its
        // attachment must add exactly 1000.
        int gold = GameGlobal.m_pSlotInfo.nGold;

        _OpenMenu(PostMenu.PATH, PostMenu.STATE_ITEM);
        GameSession.Until(() => _Row<PostListItem>(r => true) != null);
        _Row<PostListItem>(r => true).ReceiveBtn.onClick.Invoke();
        GameSession.Until(() => GameGlobal.m_pSlotInfo.nGold == gold + 1000);
        GameSession.Until(() => _Row<PostListItem>(r => true) == null);
        // Receiving the only mail leaves the item tab's post data empty.
        Assert.Empty(PostManager.Instance.PostData[PostMenu.STATE_ITEM]);
        _CloseMenu();

        // A coupon is used once: the second time brings no mail.
        coupon = (CouponInputPopup)PopupController.Instance.AppendPopup(CouponInputPopup.PATH);
        // The second entry differs from the first only in case, so the refusal also covers the
        // same coupon typed in another case.
        coupon.EtCoupon.text = "WELCOME";
        coupon.BtnInput.onClick.Invoke();
        GameSession.Until(() => _Clone<AlertPopup>() != null);
        _Clone<AlertPopup>().BtnOK.onClick.Invoke();
        // Both popups must be gone before the mailbox is checked. The empty server mailbox shows
        // that the first mail was removed when it was received and that the second use mailed
        // nothing.
        GameSession.Until(() => _Clone<AlertPopup>() == null && _Clone<CouponInputPopup>() == null);
        Assert.Empty(_Me().MailMap);
        Assert.Equal(gold + 1000, GameGlobal.m_pSlotInfo.nGold);
    }

    static GameServerStandIn::server.GameChar _Me()
    {
        return GameServerStandIn::GameServerStandIn.Accounts.FindChar(GameGlobal.m_pSlotInfo.ID);
    }

    static T _Clone<T>() where T : Component
    {
        // Instantiated popups are named with a "(Clone)" suffix, which tells them apart from any
        // other object of the same type.
        return _Row<T>(r => r.name.EndsWith("(Clone)"));
    }

    // The move to the guild house after creating or joining: at level 1 the guild system is still
    // closed, so it stops at its popup.
    static void _CloseSystemClosed()
    {
        GameSession.Until(() => _Clone<SystemClosedPopup>() != null);
        // The popup is closed and its removal awaited, so a later wait for a popup does not find
        // this one.
        _Clone<SystemClosedPopup>().BtnOK.onClick.Invoke();
        GameSession.Until(() => _Clone<SystemClosedPopup>() == null);
    }

    // The guild creation of the guild NPC (GuildManager.CheckCreateGuild): name, confirm, created.
    static void _CreateGuild(string name)
    {
        // The flow is the NPC's: a name prompt, then a confirmation. The client's guild id turning
        // positive marks the server's reply, after which the move to the guild house stops at the
        // closed-system popup.
        GuildManager.Instance.CheckCreateGuild();
        GameSession.Until(() => _Clone<InputPopup>() != null);
        _Clone<InputPopup>().EtInput.text = name;
        _Clone<InputPopup>().BtnOK.onClick.Invoke();
        GameSession.Until(() => _Clone<ConfirmPopup>() != null);
        _Clone<ConfirmPopup>().BtnYes.onClick.Invoke();
        GameSession.Until(() => GuildManager.Instance.m_pMyGuild.nGuildDBID > 0);
        _CloseSystemClosed();
    }

    // The guild shortcut: guild info, then the guild menu on its info tab.
    static GuildInfoPanel _OpenGuildMenu()
    {
        // Reserving the guild-battle key and processing it is the shortcut path into the guild
        // menu; the wait needs both the menu scene and the info panel, because the scene changes
        // before the panel exists.
        ReservekeyManager.Instance.nReserveType = ReservekeyManager.RESERVE_TYPE_GUILDBATTLE;
        ReservekeyManager.Instance.OnProcess();
        GameSession.Until(() => SceneController.CurrentScene == "menu_scene" && Object.FindObjectOfType<GuildInfoPanel>() != null);
        return Object.FindObjectOfType<GuildInfoPanel>();
    }

    // Leaves the guild from the guild menu's info tab; the game goes back to the saved town.
    static void _WithdrawFromGuild(GuildInfoPanel info)
    {
        // Withdrawal needs a confirmation. The client's guild id returning to 0 and the scene
        // leaving the menu mark the reply, and waiting for GameScene ensures the town is loaded
        // before the server record is checked.
        info.ObjsBottomButton[GuildInfoPanel.EVENT_WITHDRAW].onClick.Invoke();
        GameSession.Until(() => _Clone<ConfirmPopup>() != null);
        _Clone<ConfirmPopup>().BtnYes.onClick.Invoke();
        GameSession.Until(() => GuildManager.Instance.m_pMyGuild.nGuildDBID == 0 && SceneController.CurrentScene != "menu_scene");
        GameSession.Until(() => Object.FindObjectOfType<GameScene>() != null);
        Assert.Equal(0, _Me().GuildIdx);
    }

    [Fact]
    public void GuildIsJoinedFromTheListAndCreatedByNameAndAnUnknownGuildIsNotFound()
    {
        _Session.EnterGame();
        // A guild left by an earlier test would keep the join from being tested, so any membership
        // is dropped first.
        if (_Me().GuildIdx != 0)
            _WithdrawFromGuild(_OpenGuildMenu());
        var dora = _OtherPlayer("Dora");
        // Dora's guild is created on the server only once and is reused by later runs.
        if (dora.GuildIdx == 0)
            GameServerStandIn::GameServerStandIn.GameServer.CreateGuild(dora, "Doras");

        _OpenMenu("prefabs/menu/guild/guild_join_menu");
        GuildJoinRequestPanel panel = Object.FindObjectOfType<GuildJoinRequestPanel>();
        panel.EtSearchFriend.onEndEdit.Invoke("Nowhere");
        GameSession.Until(() => _Clone<AlertPopup>() != null);
        _Clone<AlertPopup>().BtnOK.onClick.Invoke();
        GameSession.Until(() => _Clone<AlertPopup>() == null);
        // Refreshing lists the server's guilds, including Dora's; joining one moves the game out
        // of the menu toward the guild house.
        panel.BtnRefresh.onClick.Invoke();
        GameSession.Until(() => _Row<GuildJoinListItem>(r => r.TxtName.text == "Doras") != null);
        _Row<GuildJoinListItem>(r => r.TxtName.text == "Doras").BtnJoin.onClick.Invoke();
        GameSession.Until(() => SceneController.CurrentScene != "menu_scene");
        _CloseSystemClosed();
        Assert.Equal(dora.GuildIdx, _Me().GuildIdx);
        // The character leaves Dora's guild so that it is guildless when it creates its own.
        _WithdrawFromGuild(_OpenGuildMenu());

        _CreateGuild("Knight");
        // The creator is the master, and the server records the new guild's id on the character.
        Assert.Equal("Knight", GuildManager.Instance.m_pMyGuild.pName);
        Assert.True(GuildManager.Instance.m_pMyGuild.IsMaster);
        Assert.Equal(GuildManager.Instance.m_pMyGuild.nGuildDBID, _Me().GuildIdx);
    }

    [Fact]
    public void GuildHallShowsTheGuildAndItsMembersAndTheMasterManagesItAndLeaves()
    {
        _Session.EnterGame();
        // Notice, acceptance and ban need the master, so a plain membership is left and a guild is
        // then created if none remains.
        if (_Me().GuildIdx != 0 && !GuildManager.Instance.m_pMyGuild.IsMaster)
            _WithdrawFromGuild(_OpenGuildMenu());
        if (_Me().GuildIdx == 0)
            _CreateGuild("Hall");
        string guildName = GuildManager.Instance.m_pMyGuild.pName;
        var eve = _OtherPlayer("Eve");
        // Eve is put on the guild's waiting list directly on the server so that the manage menu
        // has someone to accept.
        GameServerStandIn::GameServerStandIn.GameServer.Guilds[_Me().GuildIdx].Waiting.Add(eve.Info.CharIdx);

        GuildInfoPanel info = _OpenGuildMenu();
        // The name label starts with the guild name followed by an opening parenthesis; waiting on
        // it shows the guild info has loaded.
        GameSession.Until(() => info.TxtName.text.StartsWith(guildName + "("));
        info.EtNotice.onEndEdit.Invoke("Hello all");
        GameSession.Until(() => GuildManager.Instance.m_pMyGuild.pNotice == "Hello all");

        // With no path and a state, this changes the open guild menu to its member tab, where the
        // character itself must be listed.
        Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(4, null, GuildMenu.STATE_MEMBER));
        GameSession.Until(() => _Row<GuildMemberListItem>(r => r.TxtName.text.Contains("Tess")) != null);

        // Management: accept the player waiting, then ban them.
        Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(4, null, GuildMenu.STATE_INFO));
        // The manage button opens the waiting list; accepting Eve gives her this guild's id on the
        // server.
        info.ObjsBottomButton[GuildInfoPanel.EVENT_MANAGE].onClick.Invoke();
        GameSession.Until(() => _Row<UserListItem>(r => r.TxtName.text.Contains("Eve")) != null);
        _Row<UserListItem>(r => r.TxtName.text.Contains("Eve")).BtnAction.onClick.Invoke();
        GameSession.Until(() => eve.GuildIdx == _Me().GuildIdx);
        // On the ban tab Eve is now a member. A ban needs a confirmation and clears her guild id.
        Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(4, null, GuildManageMenu.STATE_BAN));
        GameSession.Until(() => _Row<UserListItem>(r => r.TxtName.text.Contains("Eve")) != null);
        _Row<UserListItem>(r => r.TxtName.text.Contains("Eve")).BtnAction.onClick.Invoke();
        GameSession.Until(() => _Clone<ConfirmPopup>() != null);
        _Clone<ConfirmPopup>().BtnYes.onClick.Invoke();
        GameSession.Until(() => eve.GuildIdx == 0);
        Singleton<SceneController>.Instance.OnBackPressed();

        // The guild ranking lists the guild.
        GameSession.Until(() => Object.FindObjectOfType<GuildInfoPanel>() != null);
        // The info panel is looked up again after going back, as it may have been rebuilt.
        info = Object.FindObjectOfType<GuildInfoPanel>();
        info.BtnRanking.onClick.Invoke();
        GameSession.Until(() => _Row<GuildRankListItem>(r => r.TxtGuildName.text == guildName) != null);
        Singleton<SceneController>.Instance.OnBackPressed();

        GameSession.Until(() => Object.FindObjectOfType<GuildInfoPanel>() != null);
        // The master leaves at the end, so later tests start without a guild.
        _WithdrawFromGuild(Object.FindObjectOfType<GuildInfoPanel>());
    }

    [Fact]
    public void GuildHouseThemeAndGuildSkillAreBoughtWithTheGuildsMedals()
    {
        _Session.EnterGame();
        if (_Me().GuildIdx != 0 && !GuildManager.Instance.m_pMyGuild.IsMaster)
            _WithdrawFromGuild(_OpenGuildMenu());
        if (_Me().GuildIdx == 0)
            _CreateGuild("House");
        var guild = GameServerStandIn::GameServerStandIn.GameServer.Guilds[_Me().GuildIdx];
        // Medals are set on the server; opening the guild menu loads them into the client, which
        // the next wait checks.
        guild.Info.Medal = 20;

        GuildInfoPanel info = _OpenGuildMenu();
        GameSession.Until(() => GuildManager.Instance.m_pMyGuild.nMedal == 20);
        Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(4, null, GuildMenu.STATE_THEME));
        GameSession.Until(() => _Row<ThemeListItem>(r => true) != null);
        _Row<ThemeListItem>(r => true).BtnTheme.GetComponent<Button>().onClick.Invoke();
        GameSession.Until(() => _Clone<ConfirmPopup>() != null);
        _Clone<ConfirmPopup>().BtnYes.onClick.Invoke();
        // The theme counts as bought once its state is 1; medals falling from 20 to 10 show that
        // it cost 10.
        GameSession.Until(() => GuildManager.Instance.m_pMyGuild.pThemes.ContainsKey(250000) && GuildManager.Instance.m_pMyGuild.pThemes[250000].nState == 1);
        Assert.Equal(10, GuildManager.Instance.m_pMyGuild.nMedal);

        // The theme's furniture list: the furniture is placed and gives the guild its exp.
        _Row<ThemeListItem>(r => true).BtnFurniture.onClick.Invoke();
        GameSession.Until(() => _Row<FurnitureListItem>(r => true) != null);
        _Row<FurnitureListItem>(r => true).BtnFurniture.GetComponent<Button>().onClick.Invoke();
        GameSession.Until(() => _Clone<ConfirmPopup>() != null);
        _Clone<ConfirmPopup>().BtnYes.onClick.Invoke();
        GameSession.Until(() => GuildManager.Instance.m_pMyGuild.pFurnitures.ContainsKey(251000) && GuildManager.Instance.m_pMyGuild.pFurnitures[251000].nState == 1);
        // Placing the theme's furniture raises the guild's exp to 10.
        Assert.Equal(10, GuildManager.Instance.m_pMyGuild.nExp);
        Singleton<SceneController>.Instance.OnBackPressed();
        // After going back either the info panel or the theme list may show, so either one ends
        // the wait.
        GameSession.Until(() => Object.FindObjectOfType<GuildInfoPanel>() != null || _Row<ThemeListItem>(r => true) != null);

        Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(4, null, GuildMenu.STATE_SKILL));
        GameSession.Until(() => _Row<GuildSkillListItem>(r => true) != null);
        _Row<GuildSkillListItem>(r => true).BtnInvest.onClick.Invoke();
        GameSession.Until(() => _Clone<ConfirmPopup>() != null);
        _Clone<ConfirmPopup>().BtnYes.onClick.Invoke();
        GameSession.Until(() => GuildSkillManager.Instance.GetSkillLevel(122000) == 1);
        // The skill investment takes the remaining 10 medals, leaving 0 on the client and on the
        // server alike.
        Assert.Equal(0, GuildManager.Instance.m_pMyGuild.nMedal);
        Assert.Equal(0, guild.Info.Medal);

        // Back on the info tab, the withdraw button of the panel opened earlier is reachable
        // again.
        Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(4, null, GuildMenu.STATE_INFO));
        _WithdrawFromGuild(info);
    }
}
