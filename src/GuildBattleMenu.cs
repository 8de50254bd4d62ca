/*
 * Shows a guild battle list whose entries and enemy guild name come from GuildBattleManager.
 * RefreshMenu caches them, OnRefresh rebuilds one row per entry, and the refresh button asks the
 * manager to load again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using server;

public class GuildBattleMenu : BaseListMenu
{
	public const string PATH = "prefabs/menu/guild/guild_battle_menu";
	
	public Button BtnRefresh;

	public Text TxtGuildName;
	public Text TxtDesc;

	List<GuildBattleInfo> _pGuilBattleInfos;

	public GuildBattleMenu() : base(PATH) { }

	protected override void Start()
	{

		BtnRefresh.onClick.AddListener(() => {
			_OnClickRefresh();
		});
		base.Start();
	}

	public override void RefreshMenu(ChangeMenuInfo info) {

		_pGuilBattleInfos = GuildBattleManager.Instance.GetListItem();

		TxtGuildName.text = GuildBattleManager.Instance.EnemyGuildName;

		base.RefreshMenu(info);
	}

	#region WhiteViewMenu method
	public override void OnRefresh() {
		_RefreshList();
	}

	/// <summary>
	/// 刷新全部列表
	/// </summary>
	private void _RefreshList() {

		GuildBattleManager.Instance.m_bBattle = false;
		_ClearListItems();

		for (int i = 0; i < _pGuilBattleInfos.Count; i++) {
			GuildBattleListItem item = _InsertListItem().GetComponent<GuildBattleListItem>();
			item.RefreshInfo(_pGuilBattleInfos[i]);
		}
		_ScrollToFirst();
	}
	#endregion

	#region event method 
	private void _OnClickRefresh() {
		// Only requests new data. The rows are rebuilt later, when a refresh reaches OnRefresh.
		GuildBattleManager.Instance.LoadInfo();
	}
	#endregion
}
