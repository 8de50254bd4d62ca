extern alias GameServerStandIn;
using Lidgren.Network;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Accounts = GameServerStandIn::GameServerStandIn.Accounts;
using Settings = GameServerStandIn::GameServerStandIn.Settings;

// Town presence, world map travel and waypoints, quests and tutorials (jobs 11, 12, 14, 15). The
// main quest chain: 70000 (sub quest tutorial) -> 70001 (world map tutorial, reach map 2) -> 70002
// (talk to the elder of map 2, his story script) -> 70003.
[Collection("game")]
public class WorldTests
{
    const int QUEST_TUTORIAL = 70000;
    const int QUEST_TO_TOWN = 70001;
    const int QUEST_ELDER = 70002;
    const int QUEST_HUNT = 70003;
    const int TOWN_MAP = 2;

    readonly GameSession _Session;

    public WorldTests(GameSession session)
    {
        _Session = session;
        _Session.EnterGame();
    }

    static GameServerStandIn::server.GameChar _ServerChar()
    {
        return Accounts.FindChar(CAccountInfo.CurrentID);
    }

    static void _OpenQuestMenu(int state)
    {
        Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, QuestMenu.PATH, state));
        GameSession.Until(() => Object.FindObjectOfType<QuestMenu>() != null);
    }

    static void _CloseMenu()
    {
        Singleton<SceneController>.Instance.CloseView();
        GameSession.Until(() => SceneController.CurrentScene == GameScene.NAME);
    }

    // The first quest's tutorial: open the quest menu and close it.
    static void _FinishTutorialQuest()
    {
        if (QuestManager.Instance.m_pCurMainQuest.nCode != QUEST_TUTORIAL)
            return;
        _OpenQuestMenu(QuestMenu.STATE_MAIN);
        _CloseMenu();
        GameSession.Until(() => QuestManager.Instance.m_pCurMainQuest.nCode == QUEST_TO_TOWN);
    }

    // The waypoint stone's popup (MapObject opens it when the hero touches one), its town button i.
    static void _WaypointMove(int town, int map)
    {
        WayPointPopup popup = (WayPointPopup)PopupController.Instance.AppendPopup(WayPointPopup.PATH);
        popup.BtnTowns[town].OnPointerClick(null);
        GameSession.Until(() => Map.Instance.m_nCurMap == map);
    }

    [Fact]
    public void QuestTutorialEndsWhenTheQuestMenuClosesAndTheNextQuestOpensTheTown()
    {
        // Entering the game with the first quest starts its tutorial; the town is still closed.
        if (QuestManager.Instance.m_pCurMainQuest.nCode == QUEST_TUTORIAL)
        {
            Assert.Equal(TutorialController.KIND_SUBQUEST, Singleton<TutorialController>.Instance.GetKind());
            Assert.False(MapMoveManager.Instance.CheckOpenMap(80000 + TOWN_MAP));
        }

        _FinishTutorialQuest();

        Assert.False(Singleton<TutorialController>.Instance.IsTutorial());
        Assert.True(MapMoveManager.Instance.CheckOpenMap(80000 + TOWN_MAP));
        Assert.True(SystemManager.Instance.CheckSystemOpen(TutorialController.KIND_MOVE_MAP));
        GameSession.Until(() => _ServerChar().Quest.Quest != QUEST_TUTORIAL);
    }

    [Fact]
    public void DailyQuestIsTakenFromTheQuestMenuAndAnUnfinishedOneIsNotRewarded()
    {
        _OpenQuestMenu(QuestMenu.STATE_SUB);
        GameSession.Until(() => QuestManager.Instance.LoadedSub == 2 && Object.FindObjectOfType<QuestSubItem>() != null);
        if (QuestManager.Instance.m_pCurSubQuest.nCode == 0)
        {
            Object.FindObjectOfType<QuestSubItem>().BtnsButton[QuestSubItem.BTN_TYPE_NEW].OnPointerClick(null);
            GameSession.Until(() => QuestManager.Instance.m_pCurSubQuest.nCode != 0);
        }
        int code = QuestManager.Instance.m_pCurSubQuest.nCode;
        Assert.Equal(code, _ServerChar().SubQuest.Quest);
        Assert.Equal(QuestManager.QUESTSTATE_ACTION, QuestManager.Instance.m_pCurSubQuest.nState);

        // Nothing hunted yet: the reward is refused (an alert) and the quest stays.
        QuestManager.Instance.CompleteSubQuest();
        GameSession.Until(() => Object.FindObjectOfType<AlertPopup>() != null);
        Object.FindObjectOfType<AlertPopup>().BtnOK.OnPointerClick(null);
        GameSession.Until(() => Object.FindObjectOfType<AlertPopup>() == null);
        Assert.Equal(code, QuestManager.Instance.m_pCurSubQuest.nCode);
        Assert.Equal(0, _ServerChar().SubQuest.Complete);

        _CloseMenu();
    }

    [Fact]
    public void WorldMapTeleportsToTheTownAndTheWaypointSavesItAndLeadsBack()
    {
        _FinishTutorialQuest();
        if (Map.Instance.m_nCurMap != TOWN_MAP && QuestManager.Instance.m_pCurMainQuest.nCode == QUEST_TO_TOWN)
        {
            // The world map tutorial's teleport needs no scroll.
            GameSession.Find<Button>("BtnWorldMap").OnPointerClick(null);
            GameSession.Until(() => Object.FindObjectOfType<WorldMapGateItem>() != null);
            foreach (WorldMapGateItem gate in Object.FindObjectsOfType<WorldMapGateItem>())
                if (gate.MapCode == 80000 + TOWN_MAP)
                    gate.GetComponent<Button>().OnPointerClick(null);
            WorldMapMovePopup popup = Object.FindObjectOfType<WorldMapMovePopup>();
            Assert.Contains("Riverside", popup.TxtDesc.text);
            popup.BtnTeleport.OnPointerClick(null);
            _CloseMenu();
            GameSession.Until(() => Map.Instance.m_nCurMap == TOWN_MAP);
            // Reaching the town fulfils the world map tutorial's quest, which completes.
            GameSession.Until(() => QuestManager.Instance.m_pCurMainQuest.nCode == QUEST_ELDER);
        }
        else
            _WaypointMove(1, TOWN_MAP);
        Assert.NotEqual(QUEST_TO_TOWN, _ServerChar().Quest.Quest);

        // Save the town as the waypoint, then go back to the start map.
        WayPointPopup waypoint = (WayPointPopup)PopupController.Instance.AppendPopup(WayPointPopup.PATH);
        waypoint.BtnWayButton.OnPointerClick(null);
        Assert.Equal(TOWN_MAP, GameGlobal.m_pSlotInfo.nSaveTown);
        GameSession.Until(() => _ServerChar().Info.Town == TOWN_MAP);
        waypoint.BtnClose.OnPointerClick(null);
        EngineLoop.RunFrames(2, 0.05f);
        _WaypointMove(0, 1);
    }

    [Fact]
    public void TownShowsAnotherPlayerWhoEntersAndTellsThemWhenWeLeave()
    {
        _FinishTutorialQuest();
        if (Map.Instance.m_nCurMap != TOWN_MAP)
            _WaypointMove(1, TOWN_MAP);
        GameSession.Until(() => TownNetwork.Instance.CurrentMap == 80000 + TOWN_MAP);

        // A second player in the same town: login, then their entrance.
        NetClient other = new NetClient(new NetPeerConfiguration("NTales"));
        other.Start();
        other.Connect("127.0.0.1", Settings.TownPort);
        for (int i = 0; i < 100 && other.ConnectionStatus != NetConnectionStatus.Connected; i++)
            other.WaitMessage(20);
        const long OTHER = 987654;
        NetOutgoingMessage login = other.CreateMessage();
        login.Write(TownLoginProtocol.PROTOCOL);
        login.Write(80000 + TOWN_MAP);
        login.Write(OTHER);
        login.Write(0L);
        other.SendMessage(login, NetDeliveryMethod.ReliableOrdered);
        NetOutgoingMessage entrance = other.CreateMessage();
        entrance.Write(TownMessageProtocol.PROTOCOL);
        entrance.Write(OTHER);
        entrance.Write(0);
        entrance.WriteAllProperties(new server.TownUserEntrance { UserName = "Bram", UserClass = 4, UserPosx = 300, UserPosy = 300, GuildName = "" });
        other.SendMessage(entrance, NetDeliveryMethod.ReliableOrdered);

        GameSession.Until(() => System.Array.Exists(TownUser.Instance.m_pTownUser, u => u.bLoad && u.nCharDBID == OTHER));
        Assert.Equal("Bram", System.Array.Find(TownUser.Instance.m_pTownUser, u => u.nCharDBID == OTHER).pTownUserInfo.UserName);

        // Leaving the town: the other player is told who left.
        _WaypointMove(0, 1);
        long left = 0;
        for (int i = 0; i < 100 && left == 0; i++)
        {
            EngineLoop.RunFrame(0.05f);
            NetIncomingMessage msg = other.WaitMessage(20);
            if (msg != null && msg.MessageType == NetIncomingMessageType.Data && msg.ReadInt32() == TownLeaveProtocol.PROTOCOL)
                left = msg.ReadInt64();
        }
        Assert.Equal(CAccountInfo.CurrentID, left);
        other.Disconnect(string.Empty);
    }

    // A tap on an NPC's feet (the placeholder sprite has no height), in screen pixels of the
    // 1100x660 layout.
    static void _TapNpc(int code)
    {
        CNpcObj npc = null;
        GameSession.Until(() => (npc = System.Array.Find(Npc.Instance.m_pNpc, n => n.bLive && n.nCode == code)) != null
            && Npc.Instance.m_nTargetNpc >= 0);
        CPoint screenStart = Map.Instance.ptScreenStart;
        Input.mousePosition = new Vector3((npc.ptNpc.x - screenStart.x) * Screen.width / 1100f,
            (660 - (npc.ptNpc.y - screenStart.y)) * Screen.height / 660f, 0f);
        Input.SetMouseButton(0, true);
        EngineLoop.RunFrame(0.05f);
        Input.SetMouseButton(0, false);
        EngineLoop.RunFrame(0.05f);
        Input.ClearFrameInput();
    }

    // The story scene's talk: its text, then the next button, back in the field at the end.
    static string _TalkInScript()
    {
        GameSession.Until(() => SceneController.CurrentScene == ScriptScene.NAME && TalkModule.Instance != null
            && TalkModule.Instance.Buttons[TalkModule.EVENT_NEXT].gameObject.activeInHierarchy);
        string said = ForceScript.Instance.m_pTalk.pTalk;
        // Next shows the rest of the text at once, then goes on.
        for (int i = 0; i < 10 && SceneController.CurrentScene == ScriptScene.NAME; i++)
        {
            if (TalkModule.Instance != null && TalkModule.Instance.Buttons[TalkModule.EVENT_NEXT].gameObject.activeInHierarchy)
                TalkModule.Instance.Buttons[TalkModule.EVENT_NEXT].OnPointerClick(null);
            EngineLoop.RunFrames(5, 0.05f);
        }
        GameSession.Until(() => SceneController.CurrentScene == GameScene.NAME && Object.FindObjectOfType<GameScene>() != null);
        return said;
    }

    [Fact]
    public void TownElderTellsHisStoryThenTalks()
    {
        _FinishTutorialQuest();
        if (Map.Instance.m_nCurMap != TOWN_MAP)
            _WaypointMove(1, TOWN_MAP);
        GameSession.Until(() => QuestManager.Instance.m_pCurMainQuest.nCode != QUEST_TO_TOWN);

        if (QuestManager.Instance.m_pCurMainQuest.nCode == QUEST_ELDER)
        {
            // His story script: the first talk gives the task, the second completes the quest.
            _TapNpc(64000);
            Assert.StartsWith("So you found your way", _TalkInScript());
            Assert.Equal(QUEST_ELDER, QuestManager.Instance.m_pCurMainQuest.nCode);
            _TapNpc(64000);
            Assert.StartsWith("The slimes of the Green Field", _TalkInScript());
            GameSession.Until(() => QuestManager.Instance.m_pCurMainQuest.nCode == QUEST_HUNT);
        }

        // With no story left for him, he talks.
        _TapNpc(64000);
        GameSession.Until(() => Object.FindObjectOfType<NpcTalkMenu>() != null && SceneController.CurrentScene == "menu_scene");
        NpcTalkMenu talk = Object.FindObjectOfType<NpcTalkMenu>();
        Assert.Equal("Elder Rowan", talk.TxtTalkName.text);
        Assert.StartsWith("Welcome to Riverside", talk.TxtTalkDesc.text);

        talk.BtnTalk.OnPointerClick(null);
        GameSession.Until(() => SceneController.CurrentScene == GameScene.NAME);
        _WaypointMove(0, 1);
    }
}
