/*
 * Lists the login servers and marks the one matching CurrentServer. Picking a row stores that
 * server's code in CurrentServer and closes with result 0; Close returns result 1 and leaves it
 * unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SelectServerPopup : BaseListPopup
{
    public const string PATH = "prefabs/popup/etc/select_server_popup";

    public Button BtnClose;

    /// <summary>
    /// The caller should set this before Start so the right row is marked as current.
    /// </summary>
    public int CurrentServer { get; set; }

    private List<int>      _ServerCodes;

    public SelectServerPopup() : base(PATH)
    { }

    private void Start()
    {
        BtnClose.onClick.AddListener(() =>
        {
            _ClosePopup(1);
        });

        _RefreshInfo();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        _ServerCodes = null;
    }

    private void _RefreshInfo()
    {
        _ClearListItems();

        _ServerCodes = Singleton<LoginManager>.Instance.GetServerCodes();

        for (int i = 0; i < _ServerCodes.Count; ++i)
        {
            int code = _ServerCodes[i];
            // Codes of zero or below are not listed, but the remaining rows keep their original
            // positions.
            if (code <= 0)
            { continue; }

            ServerListItem item = _InsertListItem().GetComponent<ServerListItem>();

            // The row gets its position in _ServerCodes, and _OnClickItem uses that position to
            // look the code back up.
            item.SetItem(i, code, code == CurrentServer);
            item.SetListener(_OnClickItem);
        }
    }


    private void _OnClickItem(int index)
    {
        // Turns the clicked position back into a server code; the list must still be the one the
        // rows were built from.
        CurrentServer = _ServerCodes[index];

        _ClosePopup(0);
    }
}
