/*
 * Pause menu that exposes itself through a static Instance set in Awake. Its buttons resume by
 * closing the view, open the combat exit popup, or stack the options menu on top. While
 * SceneController reports the game is not continuing, each frame redraws the map in its paused
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : BaseMenu
{
    public const string PATH = "prefabs/menu/etc/pause_menu";

    public static PauseMenu Instance
    {
        get; private set;
    }

    public Button BtnContinue;
    public Button BtnExit;
    public Button BtnOpt;

    public PauseMenu()
        : base(PATH)
    {
    }

    protected override void Awake()
    {
        base.Awake();

        Instance = this;

        BtnContinue.onClick.AddListener(
            () =>
            {
                Singleton<SceneController>.Instance.CloseView();
            }
            );

        BtnExit.onClick.AddListener(
            () =>
            {
                PopupCreate.Instance.CreateCombatExitPopup();
            }
            );

        BtnOpt.onClick.AddListener(
            () =>
            {
                Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, OptionMenu.PATH));
            }
            );
    }

    void Update()
    {
        if (!Singleton<SceneController>.Instance.GameContinue)
        {
            Map.Instance.PauseMap_Draw();
        }
    }
}
