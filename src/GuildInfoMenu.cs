/*
 * Guild home screen. It shows my guild's details and member list from GuildManager and wires the
 * buttons for ranking, management, battle, reward and leaving. OnRefresh reads m_pMyGuild into
 * _GuildInfo, and that cached value is what the leave button and the member rows use. The member
 * list loads lazily: a first refresh sends a request, and a later refresh, once the list exists,
 * builds the rows.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using server;

public class GuildInfoMenu : BaseListMenu
{
    public const string PATH = "prefabs/menu/guild/guild_info_menu";

    public Text TxtName;
    public Text TxtMember;
    public Text TxtLevel;
    public Text TxtRanking;
    public Text TxtScore;
    public Text TxtBattleRanking;

    public BaseGaugeUI ObjLevelGauge;

    public Image ImgFlag;

    public Button BtnLeave;
    public Button BtnReward;
    public Button BtnRanking;
    public Button BtnSkill; 
    public Button BtnStore;
    public Button BtnManage;
    public Button BtnBattle;

    #region -------------------------private / protected field

    /// <summary>
    /// Filled in by OnRefresh and used by the leave handler, so leaving reflects the last refresh.
    /// </summary>
    private CGuildInfo _GuildInfo;

    private GuildManager cGuildManager;
    private List<CUserInfo> _Items;

    #endregion

    public GuildInfoMenu() : base(PATH) { }

    protected override void Awake()
    {
        cGuildManager = GuildManager.Instance;
        // The manager is initialized here, before any button can fire or OnRefresh can read its
        // data.
        cGuildManager.Initialize();

        BtnRanking.onClick.AddListener(() => {
            Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/guild/guild_rank_menu"));
        });

        BtnSkill.onClick.AddListener(() => {
           
        });

        BtnStore.onClick.AddListener(() => {
           
        });

        BtnManage.onClick.AddListener(() => {
            Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/guild/guild_manage_menu"));
        });

        BtnBattle.onClick.AddListener(() => {
            GuildBattleManager.Instance.LoadInfo();
        });      

        BtnLeave.onClick.AddListener(() => {

            if (_GuildInfo.IsMaster && _GuildInfo.nMember > 1)
            {
                BasePopup cPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
                cPopup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_107_DESC"));
                return;
            }

            BasePopup basePopup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
            basePopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_6_TITLE"));
            basePopup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_6_DESC"));
            basePopup.AddListener((int result) => {
                // 확인
                if (result == 0) {
                    cGuildManager.LeaveGuild();
                }
            });
        });

        BtnReward.onClick.AddListener(() => {
            PopupController.Instance.AppendPopup("prefabs/popup/reward/guild_battle_reward_popup");
        }); 

        base.Awake();
    }

    #region WhiteViewMenu method
    public override void OnRefresh()
    {
        _GuildInfo = cGuildManager.m_pMyGuild;       

        ImgFlag.sprite = IconPool.Instance.GetFlagIcon(_GuildInfo.nFlag);

        TxtName.text = _GuildInfo.pName;
        TxtMember.text = string.Format("{0}/{1}", _GuildInfo.nMember, _GuildInfo.nMaxMember);
        TxtLevel.text = Common.FormatLevel(_GuildInfo.nLevel);
        ObjLevelGauge.SetValue(_GuildInfo.nExp, _GuildInfo.nExp, false);
        TxtRanking.text = string.Format(Lean.LeanLocalization.GetText("FM_RANKING"), _GuildInfo.nRanking);
        TxtScore.text = _GuildInfo.nPower.ToString();

        // A battle ranking of 0 or below shows "--". Otherwise the text is the localized rank
        // followed by the localized score in parentheses.
        if (_GuildInfo.nBattleRanking <= 0)
        {
            TxtBattleRanking.text = "--";
        }
        else
        {
            TxtBattleRanking.text = string.Format("{0}({1})", string.Format(Lean.LeanLocalization.GetText("FM_RANKING"), _GuildInfo.nBattleRanking),
                                                            string.Format(Lean.LeanLocalization.GetText("FM_SCORE"), _GuildInfo.nBattleScore));
        }    

        _RefreshMaster();
        _RefreshMembers();        
    }

    private void _RefreshMembers()
    {
        int nState = cGuildManager.LoadedList((int)E_GUILD_LIST.MEMBER);

        // 길드원 목록 없으면 요청
        if (nState == 0)
        {
            cGuildManager.LoadList((int)E_GUILD_LIST.MEMBER);
        }
        // 길드원 목록이 존재할경우
        else if (nState == 2)
        {
            _Items = cGuildManager.GetListItem((int)E_GUILD_LIST.MEMBER);
            _RefreshList();
        }
    }

    private void _RefreshList()
    {
        // Clearing first keeps rows from doubling. If _Items is null, the list simply stays empty.
        _ClearListItems();

        if (_Items == null) return;

        for (int i = 0; i < _Items.Count; i++)
        {
            GuildInfoListItem item = _InsertListItem().GetComponent<GuildInfoListItem>();
            // Each row is marked as master by comparing its DBID with the guild's nMasterID.
            item.RefreshInfo(_Items[i], _Items[i].DBID == _GuildInfo.nMasterID);
        }
    }

    private void _RefreshMaster()
    {
        BtnSkill.gameObject.SetActive(false);
        BtnStore.gameObject.SetActive(false);

        if (_GuildInfo.IsMaster)
            BtnManage.gameObject.SetActive(true);
        else
            BtnManage.gameObject.SetActive(false);
    }
    #endregion
}
