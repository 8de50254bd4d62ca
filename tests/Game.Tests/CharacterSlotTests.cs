using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class CharacterSlotTests
{
    readonly GameSession _Session;

    public CharacterSlotTests(GameSession session)
    {
        _Session = session;
    }

    // Main menu -> options -> character list (CharacterListProtocol 2): slot_scene lists Tess, and
    // Start enters her again (EnterGameProtocol 4).
    [Fact]
    public void BackToTheCharacterListListsTessAndEntersHer()
    {
        _Session.EnterGame();
        EngineLoop.Errors.Clear();
        _GoToCharacterList();
        Assert.Equal(new[] { "Tess" }, _ListedNames());

        _StartSelected();
        Assert.Equal("Tess", GameGlobal.m_pSlotInfo.pName);
        string errors = GameSession.Errors();
        Assert.True(errors.Length == 0, errors);
    }

    // An empty slot opens character creation; the new character (Ada) is deleted from the list
    // after the confirm popup (DeleteCharProtocol 5), also on the server's next list.
    [Fact]
    public void ACharacterMadeFromAnEmptySlotIsDeleted()
    {
        _Session.EnterGame();
        _GoToCharacterList();
        _Slot(1).BtnClick.OnPointerClick(null);
        GameSession.Until(() => Object.FindObjectOfType<CreateScene>() != null);
        GameSession.Find<Button>("BtnCreate").OnPointerClick(null);
        CreateCharPopup popup = Object.FindObjectOfType<CreateCharPopup>();
        popup.EtName.text = "Ada";
        popup.BtnCreate.OnPointerClick(null);
        GameSession.Until(() => Object.FindObjectOfType<GameScene>() != null);
        Assert.Equal("Ada", GameGlobal.m_pSlotInfo.pName);

        _GoToCharacterList();
        Assert.Equal(new[] { "Tess", "Ada" }, _ListedNames());
        _Slot(1).BtnDelete.OnPointerClick(null);
        Object.FindObjectOfType<ConfirmPopup>().BtnYes.OnPointerClick(null);
        GameSession.Until(() => LoginManager.Instance.CharsInfo.Count == 1);
        EngineLoop.RunFrames(2, 0.05f);
        Assert.Equal(new[] { "Tess" }, _ListedNames());

        _StartSelected();
        _GoToCharacterList();
        Assert.Equal(new[] { "Tess" }, _ListedNames());
        _StartSelected();
        Assert.Equal("Tess", GameGlobal.m_pSlotInfo.pName);
    }

    // As a player does it from the field: the main menu button, the options tab, then the
    // character list button.
    void _GoToCharacterList()
    {
        GameSession.Find<Button>("BtnMenus_0").OnPointerClick(null);
        GameSession.Until(() => Object.FindObjectOfType<MainMenu>() != null);
        EngineLoop.RunFrames(2, 0.05f);
        GameSession.Find<Toggle>("Tab_7").OnPointerClick(null);
        GameSession.Until(() => Object.FindObjectOfType<OptionMenu>() != null);
        Object.FindObjectOfType<OptionMenu>().BtnGotoSlot.OnPointerClick(null);
        GameSession.Until(() => Object.FindObjectOfType<SlotScene>() != null);
        EngineLoop.RunFrames(5, 0.05f);
    }

    void _StartSelected()
    {
        GameSession.Find<Button>("BtnStart").OnPointerClick(null);
        GameSession.Until(() => Object.FindObjectOfType<GameScene>() != null);
        EngineLoop.RunFrames(10, 0.05f);
    }

    static SlotItem _Slot(int index)
    {
        return Object.FindObjectOfType<SlotScene>().ObjSlotContainer.transform.GetChild(index).GetComponent<SlotItem>();
    }

    // The names the slots show, in slot order, up to the first empty slot.
    static string[] _ListedNames()
    {
        System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
        for (int i = 0; i < Object.FindObjectOfType<SlotScene>().ObjSlotContainer.transform.childCount; i++)
        {
            string name = _Slot(i).TxtName.text;
            if (!_Slot(i).TxtName.gameObject.activeSelf)
                break;
            names.Add(name);
        }
        return names.ToArray();
    }
}
