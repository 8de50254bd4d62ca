/*
 * Guild menu with six tabs (info, member, theme, skill, store, battle); its STATE_ constants index
 * TAB_LABELS. Each construction calls base.Awake and initialises GuildManager, GuildBattleManager
 * and GuildStoreHelper, in that order.
 */
using UnityEngine;

public class GuildMenu : BaseMenu 
{
	public const string PATH = "prefabs/menu/guild/guild_menu";
	public new static readonly string[] TAB_LABELS = new string[]{"UI_TEXT_285", "UI_TEXT_549", "UI_TEXT_288", "UI_TEXT_559", "UI_TEXT_557", "UI_TEXT_994"};
	public const int STATE_INFO = 0;
	public const int STATE_MEMBER = 1;
	public const int STATE_THEME = 2;
	public const int STATE_SKILL = 3;
	public const int STATE_STORE = 4;
	public const int STATE_BATTLE = 5;

	public GuildMenu() : base(PATH, TAB_LABELS)
	{
		base.Awake();
		GuildManager.Instance.Initialize();
		GuildBattleManager.Instance.Initialize();
		GuildStoreHelper.Initialize();
	}
}
