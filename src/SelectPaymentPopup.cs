/*
 * Lets the player choose between two payment buttons and stores the choice for the caller to read
 * after the popup closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SelectPaymentPopup : BasePopup
{
    public const string PATH = "prefabs/popup/etc/select_payment_popup";

    public Button BtnGoogle;
    public Button BtnMyCard;
    public Button BtnClose;

    /// <summary>
    /// 0 for the first button, 1 for the second; a close with result 1 leaves it unset, at 0.
    /// </summary>
    public int SelectPayment { get; private set; }

    public SelectPaymentPopup() : base(PATH)
    { }

    private void Start()
    {
        BtnClose.onClick.AddListener(() =>
        {
            _ClosePopup(1);
        });

        BtnGoogle.onClick.AddListener(() =>
        {
            _OnClickItem(0);
        });

        BtnMyCard.onClick.AddListener(() =>
        {
            _OnClickItem(1);
        });
    }

    private void _OnClickItem(int type)
    {
        // Stored before closing so that whatever handles the close result 0 can read it.
        SelectPayment = type;
        _ClosePopup(0);
    }
}
