/*
 * Builds the pet battle menu by passing its prefab path and two tab label keys to BaseMenu;
 * STATE_INFO 0 and STATE_RANK 1 match the positions of those two labels.
 */
using UnityEngine;

public class PetBattleMenu : BaseMenu
{
	public  const string PATH  = "prefabs/menu/petbattle/petbattle_menu";
    public static readonly string[] TAB_LABELS = {"UI_TEXT_151", "UI_TEXT_237"};

    public const int STATE_INFO    = 0;
    public const int STATE_RANK    = 1;

    public PetBattleMenu()
        : base(PATH, TAB_LABELS)
    {
    }
}
