using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Town, world map travel, NPC and story scripts, quests and tutorials (jobs 11 to 15).
[Collection("game")]
public class WorldTests
{
    readonly GameSession _Session;

    public WorldTests(GameSession session)
    {
        _Session = session;
    }

    [Fact]
    public void Probe()
    {
        _Session.EnterGame();
        Console.WriteLine("quest " + QuestManager.Instance.m_pCurMainQuest.nCode + " state " + QuestManager.Instance.m_pCurMainQuest.nState
            + " tutorial " + Singleton<TutorialController>.Instance.GetKind() + " step " + Singleton<TutorialController>.Instance.GetStep());
        Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, QuestMenu.PATH, 1));
        for (int i = 0; i < 100 && QuestManager.Instance.LoadedSub != 2; i++) { EngineLoop.RunFrame(0.05f); System.Threading.Thread.Sleep(5); }
        EngineLoop.RunFrames(5, 0.05f);
        QuestSubItem item = UnityEngine.Object.FindObjectOfType<QuestSubItem>();
        Console.WriteLine("item " + (item != null) + " btns " + (item != null ? item.BtnsButton.Length : -1) + " newactive " + (item != null ? item.BtnsButton[2].gameObject.activeInHierarchy : false));
        if (item != null) item.BtnsButton[QuestSubItem.BTN_TYPE_NEW].OnPointerClick(null);
        for (int i = 0; i < 100 && QuestManager.Instance.m_pCurSubQuest.nCode == 0; i++) { EngineLoop.RunFrame(0.05f); System.Threading.Thread.Sleep(5); }
        Console.WriteLine("menu " + (UnityEngine.Object.FindObjectOfType<QuestMenu>() != null) + " loaded " + QuestManager.Instance.LoadedSub
            + " sub " + QuestManager.Instance.m_pCurSubQuest.nCode + " items " + UnityEngine.Object.FindObjectsOfType<QuestSubItem>().Length
            + " tutorial " + Singleton<TutorialController>.Instance.GetKind() + " step " + Singleton<TutorialController>.Instance.GetStep());
        foreach (Exception e in EngineLoop.Errors) Console.WriteLine("ERR " + e);
        Singleton<SceneController>.Instance.CloseView();
        for (int i = 0; i < 100 && QuestManager.Instance.m_pCurMainQuest.nCode == 70000; i++) { EngineLoop.RunFrame(0.05f); System.Threading.Thread.Sleep(5); }
        Console.WriteLine("quest " + QuestManager.Instance.m_pCurMainQuest.nCode + " state " + QuestManager.Instance.m_pCurMainQuest.nState
            + " tutorial " + Singleton<TutorialController>.Instance.GetKind() + " menu " + (UnityEngine.Object.FindObjectOfType<QuestMenu>() != null));
        foreach (Exception e in EngineLoop.Errors) Console.WriteLine("ERR " + e);
    
        Button world = GameSession.Find<Button>("BtnWorldMap");
        Console.WriteLine("worldbtn " + (world != null));
        world.OnPointerClick(null);
        for (int i = 0; i < 30 && UnityEngine.Object.FindObjectOfType<WorldMapMenu>() == null; i++) { EngineLoop.RunFrame(0.05f); System.Threading.Thread.Sleep(5); }
        EngineLoop.RunFrames(5, 0.05f);
        WorldMapGateItem gate = null;
        foreach (WorldMapGateItem g in UnityEngine.Object.FindObjectsOfType<WorldMapGateItem>()) if (g.MapCode == 80002) gate = g;
        Console.WriteLine("worldmenu " + (UnityEngine.Object.FindObjectOfType<WorldMapMenu>() != null) + " gate " + (gate != null));
        gate.GetComponent<Button>().OnPointerClick(null);
        EngineLoop.RunFrames(5, 0.05f);
        WorldMapMovePopup popup = UnityEngine.Object.FindObjectOfType<WorldMapMovePopup>();
        Console.WriteLine("popup " + (popup != null) + " " + (popup != null ? popup.TxtDesc.text : ""));
        popup.BtnTeleport.OnPointerClick(null);
        for (int i = 0; i < 60; i++) { EngineLoop.RunFrame(0.05f); System.Threading.Thread.Sleep(5); }
        Console.WriteLine("next " + GameGlobal.m_pSlotInfo.nNextMap + " cur " + GameGlobal.m_pSlotInfo.nCurMap + " map " + Map.Instance.m_nCurMap + " town " + TownNetwork.Instance.CurrentMap
            + " quest " + QuestManager.Instance.m_pCurMainQuest.nCode + " state " + QuestManager.Instance.m_pCurMainQuest.nState + " count " + QuestManager.Instance.m_pCurMainQuest.prCount.GetValue()
            + " worldmenu " + (UnityEngine.Object.FindObjectOfType<WorldMapMenu>() != null));
        foreach (Exception e in EngineLoop.Errors) if (!e.StackTrace.Contains("Hero_SetAngle")) Console.WriteLine("ERR " + e);
    }
}
