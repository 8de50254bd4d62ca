/*
 * Options screen with on/off toggle pairs for six saved settings, action buttons addressed by
 * index, and a button that leaves for the slot scene. Awake shows either the account bind or the
 * account delete entry, depending on guest status. It then wires every button and toggle and sets
 * the toggles from the saved options. A toggle change saves its option through OptionManager, and
 * for sound, vibration and push it also applies the change right away.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionMenu : BaseMenu
{
    public const string PATH = "prefabs/menu/etc/option_menu";

    public const int STATE_ITEM = 0;
    public const int STATE_GOLD = 1;
    public const int STATE_SEED = 2;
    public const int STATE_SUMMON = 3;

    /// <summary>
    /// Saved option values index the toggle pairs: 0 selects the on toggle and 1 selects the off
    /// toggle.
    /// </summary>
    public const int TOGGLE_ON = 0;
    public const int TOGGLE_OFF = 1;

    /// <summary>
    /// These values match positions in ObjsButtons, because Awake passes each button its array
    /// index.
    /// </summary>
    public const int BUTTON_EVENT = 0;
    public const int BUTTON_CUSTOM = 1;
    public const int BUTTON_GAMEGUIDE = 2;
    public const int BUTTON_LEAVE = 3;
    public const int BUTTON_CHANGE_LANGUAGE = 4;
    public const int BUTTON_BIND_ACCOUNT = 5;
    public const int BUTTON_DELETE_ACCOUNT = 6;

    public readonly static string[] TAB_LABELS = new string[] { "UI_TEXT_11" };

    public Button BtnGotoSlot;
    public Button[] ObjsButtons;
    public GameObject ObjBindAccount;
    public GameObject ObjDeleteAccount;
    public Toggle[] TogglesAutoTarget;
    public Toggle[] TogglesAutoSkill;
    public Toggle[] TogglesBGM;
    public Toggle[] TogglesEffect;
    public Toggle[] TogglesVib;
    public Toggle[] TogglesPush;
    public GameObject ObjCheat;

    public OptionMenu()
        : base(PATH, TAB_LABELS)
    {
    }

    protected override void Awake()
    {
        base.Awake();

        // Guests see only the bind entry, and other accounts see only the delete entry.
        ObjBindAccount.SetActive(Singleton<AndroidHelper>.Instance.IsGuest());
        ObjDeleteAccount.SetActive(!Singleton<AndroidHelper>.Instance.IsGuest());

        BtnGotoSlot.onClick.AddListener(_OnClickGotoSlot);

        for (int i = 0; i < ObjsButtons.Length; i++)
        {
            // A fresh IntMessage per iteration gives each handler its own index. The for variable
            // is shared, so capturing it would leave every handler with the last index.
            IntMessage cIntMessage = new IntMessage(i);
            ObjsButtons[i].onClick.AddListener(
                () => _OnClickButton(cIntMessage)
                );
        }

        // Option ids used here: auto target 0, BGM 1, effect 2, vibration 3, auto skill 4, push 5.
        // _SetToggleValue reads the same ids.
        for (int i = 0; i < TogglesAutoTarget.Length; i++)
        {
            IntMessage cIntMessage = new IntMessage(i);
            TogglesAutoTarget[i].onValueChanged.AddListener(
                delegate(bool value)
                {
                    // Handlers act only when a toggle turns on, so within a pair only the newly
                    // chosen side saves its index.
                    if (value == true)
                    {
                        _OnChangeOption(0, cIntMessage);
                    }
                }
                );
        }

        for (int i = 0; i < TogglesAutoSkill.Length; i++)
        {
            IntMessage cIntMessage = new IntMessage(i);
            TogglesAutoSkill[i].onValueChanged.AddListener(
                delegate(bool value)
                {
                    if (value == true)
                    {
                        _OnChangeOption(4, cIntMessage);
                    }
                }
                );
        }

        for (int i = 0; i < TogglesBGM.Length; i++)
        {
            IntMessage cIntMessage = new IntMessage(i);
            TogglesBGM[i].onValueChanged.AddListener(
                delegate(bool value)
                {
                    if (value == true)
                    {
                        _OnChangeOption(1, cIntMessage);
                    }
                }
                );
        }

        for (int i = 0; i < TogglesEffect.Length; i++)
        {
            IntMessage cIntMessage = new IntMessage(i);
            TogglesEffect[i].onValueChanged.AddListener(
                delegate(bool value)
                {
                    if (value == true)
                    {
                        _OnChangeOption(2, cIntMessage);
                    }
                }
                );
        }

        for (int i = 0; i < TogglesVib.Length; i++)
        {
            IntMessage cIntMessage = new IntMessage(i);
            TogglesVib[i].onValueChanged.AddListener(
                delegate(bool value)
                {
                    if (value == true)
                    {
                        _OnChangeOption(3, cIntMessage);
                    } 
                }
                );
        }

        for (int i = 0; i < TogglesPush.Length; i++)
        {
            IntMessage cIntMessage = new IntMessage(i);
            TogglesPush[i].onValueChanged.AddListener(
                delegate(bool value)
                {
                    if (value == true)
                    {
                        _OnChangeOption(5, cIntMessage);
                    }
                }
                );
        }

        // Listeners are already attached, so any toggle whose state changes inside _SetToggleValue
        // runs its handler and saves the same value again.
        _SetToggleValue();
    }

    private void _OnChangeOption(int option, IntMessage message)
    {
        // Every option is saved first, and options 0, 2 and 4 have no further effect here.
        OptionManager.SaveOption(option, message.value);

        switch (option)
        {
            case 1:
                // Value 0 means on and starts the BGM, while 1 calls Sound_Stop.
                if (message.value == 0)
                {
                    Singleton<SoundManager>.Instance.Bgm_Play();
                }
                else
                {
                    Singleton<SoundManager>.Instance.Sound_Stop();
                }
                break;
            case 3:
                if (message.value == 0)
                {
                    // Only switching to on triggers a vibration, and switching off only saves.
                    Singleton<SoundManager>.Instance.SetVibrate();
                }
                break;
            case 5:
                if (message.value == 0)
                {
                    // On subscribes to the "AllUser" push topic, and off removes it.
                    Singleton<AndroidHelper>.Instance.SetPushTopic("AllUser");
                }
                else
                {
                    Singleton<AndroidHelper>.Instance.RemovePushTopic("AllUser");
                }
                break;
            default:
                break;
        }
    }

    private void _SetToggleValue()
    {
        int _index;

        _index = OptionManager.GetOption(0);
        // 1 - _index picks the other toggle of the pair, so each saved value must be 0 or 1 and
        // each array must hold two toggles. A saved 1 turns on index 1 and turns off index 0.
        TogglesAutoTarget[_index].isOn = true;
        TogglesAutoTarget[1 - _index].isOn = false;

        _index = OptionManager.GetOption(1);
        TogglesBGM[_index].isOn = true;
        TogglesBGM[1 - _index].isOn = false;

        _index = OptionManager.GetOption(2);
        TogglesEffect[_index].isOn = true;
        TogglesEffect[1 - _index].isOn = false;

        _index = OptionManager.GetOption(3);
        TogglesVib[_index].isOn = true;
        TogglesVib[1 - _index].isOn = false;

        _index = OptionManager.GetOption(4);
        TogglesAutoSkill[_index].isOn = true;
        TogglesAutoSkill[1 - _index].isOn = false;

        _index = OptionManager.GetOption(5);
        TogglesPush[_index].isOn = true;
        TogglesPush[1 - _index].isOn = false;
    }


    private void _OnClickButton(IntMessage message)
    {
        switch (message.value)
        {
            // The event and game guide entries have no action here.
            case BUTTON_EVENT:
                break;
            case BUTTON_CUSTOM:
                Singleton<AndroidHelper>.Instance.CallCustomerService();
                break;
            case BUTTON_GAMEGUIDE:
                break;
            case BUTTON_LEAVE:
                // All connections are dropped before returning to the title scene.
                Singleton<LoginManager>.Instance.DisconnectAll();
                Singleton<SceneController>.Instance.ChangeScene("title_scene");
                break;

            case BUTTON_CHANGE_LANGUAGE:
                BasePopup cCreatedPopup = PopupController.Instance.AppendPopup("prefabs/popup/etc/change_language_popup");
                // The popup's result is ignored: the language saved under "language" is read back,
                // falling back to DEFAULT_LANGUAGE, then applied, and the view is redrawn.
                cCreatedPopup.AddListener(
                    delegate(int result)
                    {
                        int index = PlayerPrefs.GetInt("language", Lean.LeanLocalization.DEFAULT_LANGUAGE);
                        Singleton<Lean.LeanLocalization>.Instance.ChangeLanguage(index);
                        Singleton<SceneController>.Instance.RefreshView();
                    }
                    );
                break;
            case BUTTON_BIND_ACCOUNT:
                Singleton<AndroidHelper>.Instance.BindAccount();
                break;

            case BUTTON_DELETE_ACCOUNT:
                Singleton<AndroidHelper>.Instance.DeleteAccount();
                break;
            default:
                break;
        }
        
    }

    private void _OnClickGotoSlot()
    {
        
        // The community connection is dropped before the request is sent. The scene changes only
        // when the reply's Result is 0, otherwise the menu stays open.
        Singleton<LoginManager>.Instance.DisconnectCommunity();

        GameProtocol cProtocol = ProtocolFactory.Create(2);
        cProtocol.SetListener(delegate()
        {
            if (cProtocol.Result == 0)
            {
                Singleton<SceneController>.Instance.ChangeScene("slot_scene");
            }
        }
        );

        Singleton<GameNetwork>.Instance.SendProtocol(cProtocol);
    }
}
