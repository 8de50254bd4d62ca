/*
 * Shows the account login options as a list, behind an agreement toggle. A row click is refused
 * with a toast until the toggle is on; otherwise it starts an account login with the row's index
 * and closes with result 0. The popup has no close button of its own.
 */
using UnityEngine;
using UnityEngine.UI;


public class SelectLoginPopup : BaseListPopup
{
    public const string PATH = "prefabs/popup/etc/select_login_popup";

    /// <summary>
    /// Option values shown in order; each row also receives its position.
    /// </summary>
    public static int[] LOGIN_INDEX = new int[] { 1, 2, 4 };

    public BaseCheckToggleUI BtnAgree;

    private bool _IsAgree;

    public SelectLoginPopup() : base(PATH)
    { }

    private void Start()
    {
        _RefreshInfo();
    }

    private void _RefreshInfo()
    {
        _ClearListItems();

        for (int i = 0; i < LOGIN_INDEX.Length; ++i)
        {
            LoginListItem item = _InsertListItem().GetComponent<LoginListItem>();

            item.SetItem(i, LOGIN_INDEX[i]);
            item.SetListener(_OnClickItem);
        }

        BtnAgree.SetListener(() =>
        {
            _OnChangeToggle();
        });

        // Taken from the toggle when the list is built, then kept in sync by the toggle listener.
        _IsAgree = BtnAgree.GetOn();
    }

    private void _OnClickItem(int index)
    {
        if (!_IsAgree)
        {
            Singleton<ToastManager>.Instance.ShowMessage(Lean.LeanLocalization.GetText("TOAST_089"));
            return;
        }

        Singleton<LoginManager>.Instance.AccountLogin(index);

        _ClosePopup(0);
    }

    private void _OnChangeToggle()
    {
        _IsAgree = BtnAgree.GetOn();
    }
}
