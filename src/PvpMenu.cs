/*
 * Declares the two-tab PvP menu, with an info tab and a rank tab, by passing its prefab path and
 * tab label keys to BaseMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class PvpMenu : BaseMenu
{
	public new const string PATH = "prefabs/menu/pvp/pvp_menu";

	public static readonly string[] TAB_LABELS = new string[2]{ "UI_TEXT_150", "UI_TEXT_237" };

	public const int STATE_INFO = 0;
	public const int STATE_RANK = 1;

	public PvpMenu() : base(PATH, TAB_LABELS)
	{
	}
}
