/*
 * Single-button popup like the alert, except that the button label can be changed through
 * SetButtonText; pressing the button closes it with RESULT_OK.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomPopup : BasePopup
{
    public const string PATH = "prefabs/popup/common/custom_popup";

    [Header("Elements")]
    public Button BtnOK;
    public Text TxtBtn;

    public CustomPopup()
        : base(PATH)
    {
    }

    protected override void Awake()
    {
        base.Awake();

        BtnOK.onClick.AddListener(() => { _ClosePopup(RESULT_OK); });
    }

    public void SetButtonText(string text)
    {
        TxtBtn.text = text;
    }
}
