/*
 * Tabbed friend menu with four tabs. Its STATE values 0 to 3 are the keys the panels pass to
 * FriendManager, and FriendManager is initialized before base.Awake.
 */
using UnityEngine;

public class FriendMenu : BaseMenu
{
    public const string PATH = "prefabs/menu/friend/friend_menu";

    public static readonly string[] TAB_LABELS = { "UI_TEXT_514", "UI_TEXT_516", "UI_TEXT_520", "UI_TEXT_523" };

    public const int STATE_LIST = 0;
    public const int STATE_RECEIVE = 1;
    public const int STATE_REQUEST = 2;
    public const int STATE_CHEERING = 3;

    public FriendMenu() : base(PATH, TAB_LABELS) { }

    protected override void Awake()
    {
        FriendManager.Instance.Initialize();

        base.Awake();
    }
}
