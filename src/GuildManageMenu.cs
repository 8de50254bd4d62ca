/*
 * Guild management menu with four tabs whose order matches the STATE_ constants: accept, ban,
 * master switch and flag change. GuildManager.Initialize is called when the menu is built and
 * again when it is destroyed.
 */
using Lean;
using UnityEngine;

public class GuildManageMenu : BaseMenu
{
    public const string PATH = "prefabs/menu/guild/guild_manage_menu";
    public static readonly string[] TAB_LABELS =  new string[] 
    {
        "UI_TEXT_870",
        "UI_TEXT_866",
        "UI_TEXT_892",
        "UI_TEXT_394",
    };
    public const int STATE_ACCEPT = 0; // 가입 승인
    public const int STATE_BAN = 1; // 강퇴
    public const int STATE_SWITCH = 2; // 마스터 위임
    public const int STATE_FALG_CHANGE = 3; // 깃발 변경

    public GuildManageMenu()
        : base(PATH, TAB_LABELS)
    {
        base.Awake();

        GuildManager.Instance.Initialize();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        GuildManager.Instance.Initialize();
    }
}
