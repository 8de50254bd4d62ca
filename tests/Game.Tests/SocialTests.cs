extern alias GameServerStandIn;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Chat, friends and mail, through the game's own menus and the server stand-in.
[Collection("game")]
public class SocialTests
{
    readonly GameSession _Session;

    public SocialTests(GameSession session)
    {
        _Session = session;
    }

    static void _Until(System.Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            EngineLoop.RunFrame(0.05f);
            System.Threading.Thread.Sleep(5);
        }
        if (!done())
            foreach (System.Exception e in EngineLoop.Errors)
                System.Console.WriteLine("DBG " + e);
        Assert.True(done());
    }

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

    static T _Row<T>(System.Func<T, bool> match) where T : Component
    {
        foreach (T row in Object.FindObjectsOfType<T>())
            if (row.gameObject.activeInHierarchy && match(row))
                return row;
        return null;
    }

    static void _OpenMenu(string path, int state = 0)
    {
        Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, path, state));
        _Until(() => SceneController.CurrentScene == "menu_scene");
        EngineLoop.RunFrames(5, 0.05f);
    }

    static void _CloseMenu()
    {
        Singleton<SceneController>.Instance.OnBackPressed();
        _Until(() => SceneController.CurrentScene != "menu_scene");
    }

    [Fact]
    public void ChatSendsThroughTheChatServerFilteredAndChangesChannel()
    {
        _Session.EnterGame();
        ChattingManager chat = ChattingManager.Instance;
        _Until(() => chat.CurrentChannel > 0);
        ChatModule module = Object.FindObjectOfType<ChatModule>();

        module.EtEdit.text = "you damn slime";
        module.EtEdit.onEndEdit.Invoke(module.EtEdit.text);
        _Until(() => _HasChat(ChattingManager.STATE_PUBLIC, "Tess : you **** slime"));
        Assert.Equal(string.Empty, module.EtEdit.text);

        module.BtnChannel.onClick.Invoke();
        InputPopup popup = Object.FindObjectOfType<InputPopup>();
        popup.EtInput.text = "3";
        popup.BtnOK.onClick.Invoke();
        _Until(() => chat.CurrentChannel == 3);
        System.Console.WriteLine("DBG modules " + Object.FindObjectsOfType<ChatModule>().Length + " " + module.isActiveAndEnabled);
        Assert.Equal("ch.3", module.TxtNormalChannel.text);
    }

    [Fact]
    public void FriendSearchOfAnUnknownNameShowsTheAlertAndSelfIsNeverOffered()
    {
        _Session.EnterGame();
        _OpenMenu(FriendMenu.PATH, FriendMenu.STATE_REQUEST);
        FriendRequestPanel panel = Object.FindObjectOfType<FriendRequestPanel>();
        _Until(() => FriendManager.Instance.LoadState(FriendMenu.STATE_REQUEST) == 2);
        Assert.DoesNotContain(FriendManager.Instance.GetListItem(FriendMenu.STATE_REQUEST), u => u.Name == "Tess");

        panel.EtSearchFriend.text = "Nobody";
        panel.EtSearchFriend.onEndEdit.Invoke("Nobody");
        _Until(() => _Row<AlertPopup>(r => r.name.EndsWith("(Clone)")) != null);
        Assert.Equal(string.Empty, panel.EtSearchFriend.text);
        _Row<AlertPopup>(r => r.name.EndsWith("(Clone)")).BtnOK.onClick.Invoke();
        _Until(() => _Row<AlertPopup>(r => r.name.EndsWith("(Clone)")) == null);

        panel.EtSearchFriend.onEndEdit.Invoke("Tess");
        _Until(() => _Row<AlertPopup>(r => r.name.EndsWith("(Clone)")) != null);
        _Row<AlertPopup>(r => r.name.EndsWith("(Clone)")).BtnOK.onClick.Invoke();
        _Until(() => _Row<AlertPopup>(r => r.name.EndsWith("(Clone)")) == null);
        _CloseMenu();
    }

    [Fact]
    public void FriendRequestGoesToAPlayerFoundByNameAndAReceivedOneIsAccepted()
    {
        _Session.EnterGame();
        var ally = _OtherPlayer("Ally");
        var bob = _OtherPlayer("Bob");
        long myIdx = GameGlobal.m_pSlotInfo.ID;
        GameServerStandIn::GameServerStandIn.Accounts.FindChar(myIdx).FriendRequestMap[bob.Info.CharIdx] =
            new GameServerStandIn::server.Friend { CharIdx = myIdx, FIdx = bob.Info.CharIdx };

        _OpenMenu(FriendMenu.PATH, FriendMenu.STATE_REQUEST);
        FriendRequestPanel panel = Object.FindObjectOfType<FriendRequestPanel>();
        _Until(() => FriendManager.Instance.LoadState(FriendMenu.STATE_REQUEST) == 2);
        panel.EtSearchFriend.onEndEdit.Invoke("ally");
        _Until(() => _Row<FriendListItem>(r => r.TxtName.text.Contains("Ally")) != null);
        _Row<FriendListItem>(r => r.TxtName.text.Contains("Ally")).BtnAction.onClick.Invoke();
        _Until(() => ally.FriendRequestMap.ContainsKey(myIdx));
        _Until(() => _Row<FriendListItem>(r => r.TxtName.text.Contains("Ally")) == null);
        _CloseMenu();

        _OpenMenu(FriendMenu.PATH, FriendMenu.STATE_RECEIVE);
        _Until(() => _Row<FriendListItem>(r => r.TxtName.text.Contains("Bob")) != null);
        _Row<FriendListItem>(r => r.TxtName.text.Contains("Bob")).BtnAction.onClick.Invoke();
        _Until(() => bob.FriendMap.ContainsKey(myIdx));
        _Until(() => _Row<FriendListItem>(r => r.TxtName.text.Contains("Bob")) == null);
        _CloseMenu();

        _OpenMenu(FriendMenu.PATH, FriendMenu.STATE_LIST);
        _Until(() => _Row<FriendListItem>(r => r.TxtName.text.Contains("Bob")) != null);
        _CloseMenu();
    }

    [Fact]
    public void CouponMailIsReceivedFromTheMailbox()
    {
        _Session.EnterGame();
        CouponInputPopup coupon = (CouponInputPopup)PopupController.Instance.AppendPopup(CouponInputPopup.PATH);
        coupon.EtCoupon.text = "welcome";
        coupon.BtnInput.onClick.Invoke();
        _Until(() => _Row<AlertPopup>(r => r.name.EndsWith("(Clone)")) != null);
        _Row<AlertPopup>(r => r.name.EndsWith("(Clone)")).BtnOK.onClick.Invoke();
        _Until(() => _Row<AlertPopup>(r => r.name.EndsWith("(Clone)")) == null);
        int gold = GameGlobal.m_pSlotInfo.nGold;

        _OpenMenu(PostMenu.PATH, PostMenu.STATE_ITEM);
        _Until(() => _Row<PostListItem>(r => true) != null);
        _Row<PostListItem>(r => true).ReceiveBtn.onClick.Invoke();
        _Until(() => GameGlobal.m_pSlotInfo.nGold == gold + 1000);
        _Until(() => _Row<PostListItem>(r => true) == null);
        Assert.Empty(PostManager.Instance.PostData[PostMenu.STATE_ITEM]);
        _CloseMenu();
    }
}
