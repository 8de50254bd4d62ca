/*
 * Shows a modal menu whose OK button closes the current view through SceneController. While it is
 * enabled it hides the menu scene and keeps drawing the paused map under a darkened overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class BurningMenu : BaseMenu
{
    public const string PATH = "prefabs/menu/personal/burning_menu";

    public Button BtnOk = null;

    public Text TxtTitle = null;
    public Text TxtDay = null;
    public Text TxtDesc = null;
    

    public BurningMenu() : base(PATH, null, null, null) { }

    protected override void Awake ()
    {
        base.Awake();

        BtnOk.onClick.AddListener(delegate()
        {
            Singleton<SceneController>.Instance.CloseView();
        });
	}

    void OnEnable()
    {
        MenuScene.SetInvisibility();
    }
    
    /// <summary>
    /// Runs every frame, so the paused map and the overlay, drawn with the value 70, are redrawn
    /// for as long as the menu is active.
    /// </summary>
    void Update()
    {
        Map.Instance.PauseMap_Draw();
        Graphics.Instance.BlackImg_Draw(70);
    }
}
