/*
 * Holds the guild battle state for the local player: the battle entries from the server, the enemy
 * guild's identity, and whether the local character is already listed in a battle. LoadInfo sends
 * the info request and keeps a 0/1/2 load flag that views poll through LoadedInfo.
 * ConvertFromServer replaces the entries and may set m_bBattle. EnterGuildBattle checks that flag
 * and inventory space before sending the enter request. GuildBattle_Result sends the end request
 * and opens the result menu from the reply, with PvpState tracking each step.
 */
using UnityEngine;
using System.Collections.Generic;
using server;

public class GuildBattleManager
{
    #region Singleton
    /// <summary>
    /// The constructor runs Initialize, so the first access to Instance gives an empty list,
    /// m_bBattle false and a load flag of 0.
    /// </summary>
    GuildBattleManager()
    {
        Initialize();
    }

    static GuildBattleManager _instance = null;
    /// <summary>
    /// Created lazily on first access; every later access returns the same object.
    /// </summary>
    public static GuildBattleManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GuildBattleManager();
            }
            return _instance;
        }
    }
    #endregion

    #region 변수선언
    /// <summary>
    /// Owned by this manager. GetListItem hands out this same object, so callers see later Clear
    /// and AddRange calls made on it.
    /// </summary>
    List<GuildBattleInfo> _pGuildBattleInfos;
    
    public int BattleScore { get; set; }
    public bool m_bBattle { get; set; }
    public int LoadedRank { get; set; }
    /// <summary>
    /// Load progress as used by LoadInfo: 0 not requested, 1 request sent, 2 reply received.
    /// </summary>
    int _LoadedInfo;
    #endregion

    #region 멤버함수
    /// <summary>
    /// Can be called again to reset. The existing list is cleared rather than replaced, so lists
    /// already returned by GetListItem stay valid and become empty. BattleScore, LoadedRank and the
    /// enemy fields are not reset here.
    /// </summary>
    public void Initialize()
    {
        m_bBattle = false;
        _LoadedInfo = 0;
        if (_pGuildBattleInfos == null)
        {
            _pGuildBattleInfos = new List<GuildBattleInfo>();
        }
        else
        {
            _pGuildBattleInfos.Clear();
        }
    }

    public List<GuildBattleInfo> GetListItem()
    {
        return _pGuildBattleInfos;
    }

    public int LoadedInfo()
    {
        return _LoadedInfo;
    }

    /// <summary>
    /// The flag is set to 1 before sending, so a view polling LoadedInfo can tell a request is
    /// pending. When the reply is handled, the listener sets it to 2 and refreshes the current
    /// view.
    /// </summary>
    public void LoadInfo()
    {
        _LoadedInfo = 1;
        GuildBattleInfoProtocol protocol = (GuildBattleInfoProtocol)ProtocolFactory.Create(server.ProtocolGameServer.GUILD_BATTLE_INFO);
        protocol.SetListener(() =>
        {
            _LoadedInfo = 2;
            SceneController.Instance.RefreshView();
        });
        GameNetwork.Instance.SendProtocol(protocol);
    }

    //길드 대전 정보(내 길드 정보 + 상대 길드 정보)
    public long EnemyUserID { get; set; }        //길드 유저 DB
    public long EnemyGuildDBID { get; set; }   //상대 길드 DB
    public string EnemyGuildName { get; set; }   //상대 길드명

    /// <summary>
    /// The entries are copied into the owned list, so later changes to infoList do not affect it.
    /// This method can only set m_bBattle to true, never clear it. For example, if an entry has
    /// MemberCharIdx 5 and the slot's ID is 5, the flag becomes true.
    /// </summary>
    public void ConvertFromServer(long GuildIdx, string GuildName, List<GuildBattleInfo> infoList)
    {
        EnemyGuildDBID = GuildIdx;
        EnemyGuildName = GuildName;

        _pGuildBattleInfos.Clear();
        _pGuildBattleInfos.AddRange(infoList);

        foreach(GuildBattleInfo info in _pGuildBattleInfos)
        {
            if (info.MemberCharIdx == GameGlobal.m_pSlotInfo.ID)
            {
                m_bBattle = true;   //이미 길드 대전 중
                break;
            }
        }
    }

    /// <summary>
    /// Entrance is cleared first, so it becomes true again only after a successful enter reply. The
    /// already-in-battle alert takes priority over the inventory check. The request is sent only if
    /// at least one inventory slot is free.
    /// </summary>
    public void EnterGuildBattle(long EnemyIdx)
    {
        PvpState.Entrance = false;
        if (m_bBattle)
        {
            AlertPopup alert = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup") as AlertPopup;
            alert.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_156_TITLE", true));
            alert.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_163_DESC", true));
        }
        else if(!Inventory.Instance.CheckEmptyInven(1))
        {
            AlertPopup alert = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup") as AlertPopup;
            alert.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_NOT_ENTER", true));
            alert.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_FAIL_ITEM_INVEN", true));
        }
        else
        {
            _EnterGuildBattle(EnemyIdx);
        }
    }

    /// <summary>
    /// Only Result 0 counts as success. Any other result leaves PvpState unchanged and shows
    /// nothing to the player.
    /// </summary>
    void _EnterGuildBattle(long EnemyIdx)
    {
        GuildBattleEnterProtocol protocol = (GuildBattleEnterProtocol)ProtocolFactory.Create(server.ProtocolGameServer.GUILD_BATTLE_ENTER);
        protocol.EnemyCharIdx = EnemyIdx;
        protocol.SetListener(() =>
        {
            if (protocol.Result == 0)
            {
                PvpState.Type = 1;
                PvpState.Entrance = true;

                SceneController.Instance.AppendMenu(new ChangeMenuInfo(2, "prefabs/menu/loading/loading_menu", 7));
            }
        });
        GameNetwork.Instance.SendProtocol(protocol);
    }

    /// <summary>
    /// State is 2 while the end request is outstanding and is reset to 0 once the reply opens the
    /// result menu. The menu receives data slots 0 to 4: the win value from the protocol, then
    /// reward type, reward ID, reward count and score change.
    /// </summary>
    public void GuildBattle_Result(int nWin)
    {
        PvpState.State = 2;

        GuildBattleEndProtocol protocol = (GuildBattleEndProtocol)ProtocolFactory.Create(server.ProtocolGameServer.GUILD_BATTLE_END);
        protocol.GuildBattleWin = nWin;
        protocol.SetListener(() =>
        {
            ChangeMenuInfo info = new ChangeMenuInfo(1, "prefabs/menu/pvp/pvp_result_menu");
            info.PutData(0, protocol.GuildBattleWin);
            info.PutData(1, protocol.RewardType);
            info.PutData(2, protocol.RewardID);
            info.PutData(3, protocol.RewardCount);
            info.PutData(4, protocol.ChangeScore);
            SceneController.Instance.AppendMenu(info);
            PvpState.State = 0;
        });
        GameNetwork.Instance.SendProtocol(protocol);
    }
    #endregion
}
