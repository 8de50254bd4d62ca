using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 46: the option menu keeps each choice in PlayerPrefs; the language popup switches the
// localization (only EN ships: another language loads no text, as the code does); help shows its text.
[Collection("game")]
public class OptionTests
{
    readonly GameSession _Session;

    public OptionTests(GameSession session)
    {
        _Session = session;
    }

    [Fact]
    public void OptionsAreKeptAndALanguageWithoutDataLoadsNoText()
    {
        _Session.EnterGame();
        try
        {
            OptionMenu menu = ShopTests.OpenMenu<OptionMenu>(OptionMenu.PATH);
            _Choose(menu.TogglesBGM, OptionMenu.TOGGLE_OFF);
            Assert.Equal(OptionMenu.TOGGLE_OFF, OptionManager.GetOption(1));
            Assert.Equal(OptionMenu.TOGGLE_OFF, PlayerPrefs.GetInt(OptionManager.OPTION[1], -1));
            _Choose(menu.TogglesBGM, OptionMenu.TOGGLE_ON);
            Assert.Equal(OptionMenu.TOGGLE_ON, PlayerPrefs.GetInt(OptionManager.OPTION[1], -1));

            string text = Lean.LeanLocalization.GetText("DT_POPUP_142_DESC", false);
            Assert.NotEqual(string.Empty, text);
            _ChooseLanguage(menu, Lean.LeanLocalization.TYPE_KOR);
            Assert.Equal(Lean.LeanLocalization.TYPE_KOR, PlayerPrefs.GetInt("language", -1));
            Assert.Equal(string.Empty, Lean.LeanLocalization.GetText("DT_POPUP_142_DESC", false));

            _ChooseLanguage(menu, Lean.LeanLocalization.TYPE_ENG);
            Assert.Equal(text, Lean.LeanLocalization.GetText("DT_POPUP_142_DESC", false));
        }
        finally
        {
            if (Singleton<Lean.LeanLocalization>.Instance.GetLanguageIndex() != Lean.LeanLocalization.TYPE_ENG)
            {
                PlayerPrefs.SetInt("language", Lean.LeanLocalization.TYPE_ENG);
                Singleton<Lean.LeanLocalization>.Instance.ChangeLanguage(Lean.LeanLocalization.TYPE_ENG);
            }
            ShopTests.CloseMenus();
        }
    }

    // A pair of toggles shares a group in the menu: choosing one turns the other off.
    static void _Choose(Toggle[] pair, int index)
    {
        pair[1 - index].isOn = false;
        pair[index].isOn = true;
    }

    static void _ChooseLanguage(OptionMenu menu, int language)
    {
        menu.ObjsButtons[OptionMenu.BUTTON_CHANGE_LANGUAGE].OnPointerClick(null);
        ChangeLanguagePopup popup = Object.FindObjectOfType<ChangeLanguagePopup>();
        EngineLoop.RunFrames(2, 0.05f);
        popup.BtnsLanguage[language].SetOn();
        popup.BtnOK.OnPointerClick(null);
        EngineLoop.RunFrames(3, 0.05f);
        Assert.Null(Object.FindObjectOfType<ChangeLanguagePopup>());
    }

    // Opened from the expand menu's help button at state 0 (blessing): its title and text; the
    // help picture is not shipped and stays as it was.
    [Fact]
    public void HelpShowsTheBlessingHelp()
    {
        _Session.EnterGame();
        try
        {
            HelpMenu menu = ShopTests.OpenMenu<HelpMenu>(HelpMenu.PATH, HelpMenu.STATE_BLESSING);
            Assert.Equal(Lean.LeanLocalization.GetText("UI_TEXT_25", false), menu.TxtTitle.text);
            Assert.Equal(Lean.LeanLocalization.GetText("HELP_TEXT_BLESSING", false), menu.TxtDesc.text);
            Assert.NotEqual(string.Empty, menu.TxtDesc.text);
            menu.BtnBack.OnPointerClick(null);
            EngineLoop.RunFrames(5, 0.05f);
            Assert.Null(Object.FindObjectOfType<HelpMenu>());
        }
        finally
        {
            ShopTests.CloseMenus();
        }
    }
}
