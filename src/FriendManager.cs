/*
 * Keeps one user list and one load state per friend tab, both indexed by the state value and sized
 * by FriendMenu.TAB_LABELS.Length. LoadFriendList requests a tab from the server and tracks its
 * progress. InputInfo replaces a tab's list.
 */
using System.Collections.Generic;
using data;

public class FriendManager
{
    List<CUserInfo>[] _UsersInfo = new List<CUserInfo>[FriendMenu.TAB_LABELS.Length];
    /// <summary>
    /// Load state per tab: 0 means not requested, 1 means the request was sent, 2 means a response
    /// arrived.
    /// </summary>
    int[] _Loaded = new int[FriendMenu.TAB_LABELS.Length];

    private FriendManager()
    {

    }

    private static FriendManager _instance = null;

    public static FriendManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FriendManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Must run before InputInfo or GetListItem, because the lists stay null until here. Later
    /// calls clear the existing lists instead of allocating new ones.
    /// </summary>
    public void Initialize()
    {
        Util.Memset(_Loaded, 0);

        for (int i = 0; i < _UsersInfo.Length; i++)
        {
            if (_UsersInfo[i] == null)
            {
                _UsersInfo[i] = new List<CUserInfo>();
            }
            else
            {
                _UsersInfo[i].Clear();
            }
        }
    }

    public List<CUserInfo> GetListItem(int state)
    {
        return _UsersInfo[state];
    }

    public int LoadState(int state)
    {
        return _Loaded[state];
    }

    public void LoadFriendList(int state)
    {
        // Set to 1 before sending, so callers can tell a pending tab from one never requested.
        _Loaded[state] = 1;

        FriendListProtocol protocol = (FriendListProtocol)ProtocolFactory.Create(106);
        protocol.State = state;
        protocol.SetListener(delegate
        {
            _Loaded[state] = 2;  // 친구는 0개라도 정보로드 완료

            Singleton<SceneController>.Instance.RefreshView();
        });

        Singleton<GameNetwork>.Instance.SendProtocol(protocol);
    }

    /// <summary>
    /// 친구리스트 받기
    /// </summary>
    public void InputInfo(int state, List<CUserInfo> users)
    {
        _UsersInfo[state].Clear();

        // Null or empty input leaves the tab empty.
        if (users == null || users.Count == 0)
        {
            return;
        }

        _UsersInfo[state].AddRange(users);
    }

    public void InputInfo(int state, CUserInfo user)
    {
        // Replaces the whole tab with this single user.
        _UsersInfo[state].Clear();
        _UsersInfo[state].Add(user);
    }
}
