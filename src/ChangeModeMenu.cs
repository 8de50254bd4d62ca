/*
 * Lets the player switch between mode 0 and mode 1, where the slot's current difficulty decides
 * which side can be bought. OnRefresh hides both options, then shows only the buy button for the
 * other mode, priced by CostHelper, and a plain label for the current one. Clicking the buy button
 * opens a shared confirm popup. A yes answer closes this view and sends a ChangeModeProtocol
 * carrying the chosen mode to the server through GameNetwork.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ChangeModeMenu : BaseMenu
{
    public const string PATH = "prefabs/menu/personal/change_mode_menu";

    public BuyButtonUI BtnNormal = null;
    public BuyButtonUI BtnHell = null;

    public Button BtnExit = null;

    public Text TxtNormalBtn = null;
    public Text TxtHellBtn = null;

    public Text TxtNormalDesc = null;
    public Text TxtHellDesc = null;


    public ChangeModeMenu() : base(PATH, null, null, null) { }

    protected override void Awake()
    {
        base.Awake();

        // The Button is taken from each BuyButtonUI's GameObject, and its listeners are removed
        // first so only this menu's handler fires. If no Button is found, that option is left
        // unwired. BtnNormal always passes mode 0 and BtnHell passes mode 1.
        Button btn = BtnNormal.GetComponent<Button>();
        if (btn != null) {
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(delegate()
            {
                _OnClickChange(0);
            });
        }

        btn = BtnHell.GetComponent<Button>();
        if (btn != null) {
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(delegate()
            {
                _OnClickChange(1);
            });
        }
        
        BtnExit.onClick.AddListener(delegate()
        {
            Singleton<SceneController>.Instance.CloseView();
        });

        // Only the mode 1 side gets a description: two localized lines joined by the platform
        // newline. The mode 0 description stays empty.
        TxtNormalDesc.text = string.Empty;

        TxtHellDesc.text = string.Format("{0}{1}{2}", Lean.LeanLocalization.GetText("UI_TEXT_713"), Environment.NewLine, Lean.LeanLocalization.GetText("UI_TEXT_714"));
    }

    void OnEnable()
    {
        MenuScene.SetInvisibility();
    }

    void Update()
    {
        Map.Instance.PauseMap_Draw();
        Graphics.Instance.BlackImg_Draw(70);
    }

    /// <summary>
    /// Hides both buy buttons and both current-mode labels so that OnRefresh can turn on exactly
    /// one of each.
    /// </summary>
    void _Initilize()
    {
        BtnNormal.gameObject.SetActive(false);
        BtnHell.gameObject.SetActive(false);

        TxtNormalBtn.gameObject.SetActive(false);
        TxtHellBtn.gameObject.SetActive(false);
    }

    public override void OnRefresh()
    {
        _Initilize();

        // The cost is looked up once and handed to whichever buy button is enabled, together with
        // the count 1.
        int cost = CostHelper.GetCost(9);

        // Difficulty 0 shows the button that switches to mode 1 and labels the mode 0 side as
        // current. Any other value, for example 1, shows the mirror setup: the mode 0 button plus
        // the mode 1 label.
        if (GameGlobal.m_pSlotInfo.prDifficulty.GetValue() == 0)
        {
            BtnHell.gameObject.SetActive(true);

            BtnHell.SetLabel(Lean.LeanLocalization.GetText("UI_TEXT_715"));
            BtnHell.Refresh(1, cost);

            TxtNormalBtn.gameObject.SetActive(true);
            TxtNormalBtn.text = Lean.LeanLocalization.GetText("UI_TEXT_712");
        }
        else
        {
            BtnNormal.gameObject.SetActive(true);

            BtnNormal.SetLabel(Lean.LeanLocalization.GetText("UI_TEXT_715"));
            BtnNormal.Refresh(1, cost);

            TxtHellBtn.gameObject.SetActive(true);
            TxtHellBtn.text = Lean.LeanLocalization.GetText("UI_TEXT_716");
        }
    }

    /// <summary>
    /// The popup description formats the localized name of the target mode into the FM_MODE_CHANGE
    /// template, so the player sees which mode they are about to enter.
    /// </summary>
    void _OnClickChange(int mode)
    {
        BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
        popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_84_TITLE"));
        popup.SetDescription(string.Format(Lean.LeanLocalization.GetText("FM_MODE_CHANGE"), mode == 0 ? Lean.LeanLocalization.GetText("UI_TEXT_709") : Lean.LeanLocalization.GetText("UI_TEXT_710")));
        popup.AddListener(
            delegate(int result)
            {
                // Any answer other than 0 leaves the menu open and sends nothing.
                if (result == 0) // YES
                {
                    Singleton<SceneController>.Instance.CloseView();

                    ChangeModeProtocol protocol = (ChangeModeProtocol)ProtocolFactory.Create(189); // Nor to Hell, Hell to Nor
                    protocol.ChangeMode = mode;

                    Singleton<GameNetwork>.Instance.SendProtocol(protocol);
                }
            }
            );
    }

}
