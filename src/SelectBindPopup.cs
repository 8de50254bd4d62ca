/*
 * Shows the account binding options as a list, behind an agreement toggle. Each row is built from
 * a fixed option table. A row click is refused with a toast until the toggle is on; otherwise it
 * binds the account with the index the row reports and closes with result 0. Close returns result
 * 1.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean;
using server;

public class SelectBindPopup : BaseListPopup
{
    public const string PATH = "prefabs/popup/etc/select_bind_popup";

    public BaseCheckToggleUI BtnAgree;

    /// <summary>
    /// Option values handed to the rows in order, each paired with its position.
    /// </summary>
    public static int[] BIND_INDEX = new int[] { 1,2};
    private bool _IsAgree;

    public Button BtnClose;

    public SelectBindPopup() : base(PATH)
    { }

    private void Start()
    {
        BtnClose.onClick.AddListener(() =>
        {
            _ClosePopup(1);
        });
        _RefreshInfo();
    }

    private void _RefreshInfo()
    {
        _ClearListItems();

        for (int i = 0; i < BIND_INDEX.Length; ++i)
        {
            LoginListItem item = _InsertListItem().GetComponent<LoginListItem>();

            item.SetItem(i, BIND_INDEX[i]);
            item.SetListener(_OnClickItem);
        }

        // The agreement state is cached and updated on each toggle change, so clicks read the
        // cached value.
        BtnAgree.SetListener(() =>
        {
            _OnChangeToggle();
        });

        // Reads the toggle's starting state so a toggle already on counts without the user
        // touching it.
        _IsAgree = BtnAgree.GetOn();
    }

    private void _OnClickItem(int index)
    {
        if (!_IsAgree)
        {
            Singleton<ToastManager>.Instance.ShowMessage(Lean.LeanLocalization.GetText("TOAST_089"));
            return;
        }

        // Binding runs before the popup closes, with the index the list row passed back.
        Singleton<LoginManager>.Instance.BindLogin(index);

        _ClosePopup(0);
    }

    private void _OnChangeToggle()
    {
        _IsAgree = BtnAgree.GetOn();
    }
}
