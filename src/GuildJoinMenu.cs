/*
 * Menu for finding and joining a guild, with a single request tab. Awake initializes
 * GuildJoinManager before the base menu setup, and leaving by back finishes any running tutorial
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
//======================================================================//
//                              길드 관리                               //
//======================================================================//
public class GuildJoinMenu : BaseMenu
{
    public const string PATH = "prefabs/menu/guild/guild_join_menu";
    public static readonly string[] TAB_LABELS = new string[] 
    {
        "UI_TEXT_530",
    };
    public const int STATE_REQUEST = 0; // 가입 요청
    public GuildJoinMenu()
        : base(PATH, TAB_LABELS)
    {
    }
    protected override void Awake()
    {
        GuildJoinManager.Instance.Initialize();
        base.Awake();
    }

    public override bool OnBackPressed()
    {
        // Backing out counts as finishing an active tutorial, and the normal back handling then
        // decides the result.
        if(Singleton<TutorialController>.Instance.IsTutorial())
        {
            Singleton<TutorialController>.Instance.CompleteTutorial();
        }
        return base.OnBackPressed();
    }
}
