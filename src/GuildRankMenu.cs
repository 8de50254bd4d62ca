/*
 * Guild ranking menu with two tabs, each with its own rank list in GuildManager. Awake resets the
 * rankings with InitRank. Each refresh either loads the current tab's list or, once it is loaded,
 * sets the tab's description and builds one row per rank.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean;

public class GuildRankMenu : BaseListMenu
{
    public const string PATH = "prefabs/menu/guild/guild_rank_menu";
    public static readonly string[] TAB_LABELS = new string[]
    {
        "UI_TEXT_547",
        "UI_TEXT_996",
    };

    public Text TxtDesc;

    GuildManager cGuildManager;

    public GuildRankMenu() : base(PATH, TAB_LABELS) { }

    protected override void Awake()
    {
        base.Awake();

        cGuildManager = GuildManager.Instance;
        cGuildManager.InitRank();
    }

    public override void OnRefresh()
    {
        // Load state is tracked per tab: 0 starts the request for nCurrentState and 2 means its
        // list is ready.
        int LoadRank = cGuildManager.LoadedRank(nCurrentState);
        if (LoadRank == 0)
        {
            cGuildManager.LoadRank(this.nCurrentState);
        }
        else if (LoadRank == 2)
        {
            // Tab 0 gets one description, and every other tab shares the second.
            if(nCurrentState == 0)
            {
                TxtDesc.text = Lean.LeanLocalization.GetText("UI_TEXT_274");
            }
            else
            {
                TxtDesc.text = Lean.LeanLocalization.GetText("UI_TEXT_1005");
            }
            _RefreshList();
        }
    }

    void _RefreshList()
    {
        _ClearListItems();

        var ranks = cGuildManager.GetRanks(nCurrentState);

        for (int i = 0; i < ranks.Count; ++i)
        {
            var itemObj = _InsertListItem();

            GuildRankListItem guildRankItem = itemObj.GetComponent<GuildRankListItem>();
            guildRankItem.RefreshInfo(nCurrentState, i, ranks[i]);
        }
    }
}
