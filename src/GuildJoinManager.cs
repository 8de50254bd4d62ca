/*
 * Caches guild lists for the guild join menu, with one list and one load flag per tab, indexed by
 * the state value passed to every method. Initialize must run first, because it creates the arrays
 * sized to GuildJoinMenu.TAB_LABELS.Length. LoadList sends a request for a tab and moves its flag
 * from 1 to 2 when the reply is handled. InputInfo replaces a tab's contents.
 */
using UnityEngine;
using System.Collections.Generic;

//길드 가입/위임/대전 신청하기
public class GuildJoinManager
{
    #region Singleton
    GuildJoinManager()
    { }

    static GuildJoinManager _instance = null;
    public static GuildJoinManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GuildJoinManager();
            }
            return _instance;
        }
    }
    #endregion

    #region 변수선언
    /// <summary>
    /// Every state argument must lie in 0 to TAB_LABELS.Length minus 1; any other value throws
    /// IndexOutOfRangeException.
    /// </summary>
    List<CGuildInfo>[] _GuildsInfo;
    int[] _Loaded;

    #endregion

    #region 멤버함수
    /// <summary>
    /// The arrays are allocated only once. Later calls zero the flags and clear the lists in place,
    /// so list references already handed out stay the same objects.
    /// </summary>
    public void Initialize()
    {
        if (_GuildsInfo == null)
        {
            _GuildsInfo = new List<CGuildInfo>[GuildJoinMenu.TAB_LABELS.Length];
            _Loaded = new int[GuildJoinMenu.TAB_LABELS.Length];
        }
        Util.Memset(_Loaded, 0);
        for (int i = 0; i < _GuildsInfo.Length; i++)
        {
            if (_GuildsInfo[i] == null)
            {
                _GuildsInfo[i] = new List<CGuildInfo>();
            }
            else
            {
                _GuildsInfo[i].Clear();
            }
        }
    }

    public void InputInfo(int state, List<CGuildInfo> guilds)
    {
        // Clearing before the empty check means a null or empty input leaves the tab empty rather
        // than holding stale guilds.
        _GuildsInfo[state].Clear();

        //길드 리스트가 없다 
        if (guilds == null || guilds.Count == 0)
            return;
        _GuildsInfo[state].AddRange(guilds);
    }

    /// <summary>
    /// Replaces the tab's contents with exactly one guild.
    /// </summary>
    public void InputInfo(int state, CGuildInfo guild)
    {
        _GuildsInfo[state].Clear();
        _GuildsInfo[state].Add(guild);
    }

    public List<CGuildInfo> GetListItem(int state)
    {
        return _GuildsInfo[state];
    }

    public int LoadState(int state)
    {
        return _Loaded[state];
    }

    public void LoadList(int state)
    {
        // Set to 1 before sending so polling views can see a pending request; the listener sets 2
        // and refreshes the view.
        _Loaded[state] = 1;
        GuildJoinListProtocol protocol = (GuildJoinListProtocol)ProtocolFactory.Create(server.ProtocolGameServer.GUILD_RECOMMEND_LIST);
        protocol.State = state;
        protocol.SetListener(() =>
        {
            _Loaded[state] = 2;
            SceneController.Instance.RefreshView();
        });
        GameNetwork.Instance.SendProtocol(protocol);
    }
    #endregion
}
