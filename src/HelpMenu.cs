/*
 * Help screen with a back button and, for each help topic state, a title, a description and an
 * image. Only STATE_BLESSING is handled: it fills its texts and loads the matching picture from
 * the help asset bundle. Any other state leaves the view as it is.
 */
using AssetBundles;
using Lean;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class HelpMenu : BaseMenu
{
    public const string PATH = "prefabs/menu/help/help_menu";

    public const int STATE_BLESSING = 0;

    public Button BtnBack;

    public Text TxtTitle;
    public Text TxtDesc;
    public Image ImgHelp;

    public HelpMenu() 
        : base(PATH) { }

    protected override void Awake()
    {
        base.Awake();

        BtnBack.onClick.AddListener(() =>
        {
            Singleton<SceneController>.Instance.CloseView();
        });
    }

    public override void OnRefresh()
    {
        switch (nCurrentState)
        {
            case STATE_BLESSING:
            {
                TxtTitle.text = LeanLocalization.GetText("UI_TEXT_25");
                TxtDesc.text = LeanLocalization.GetText("HELP_TEXT_BLESSING");

                // The asset name is built from the state, so state 0 loads help_0. A missing
                // texture leaves the image unchanged.
                Texture texture = AssetBundleManager.LoadAssetSync<Texture>(Bundles.Name(Bundles.TYPE.HELP), string.Format("help_{0}", nCurrentState));
                if (texture != null)
                {
                    // The sprite covers the whole texture, with its pivot at the center.
                    Rect rect = new Rect(0f, 0f, texture.width, texture.height);
                    ImgHelp.sprite = Sprite.Create((Texture2D)texture, rect, new Vector2(0.5f, 0.5f));
                }
            }
            break;
        }
    }
}
