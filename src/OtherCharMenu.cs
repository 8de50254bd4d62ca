/*
 * Opens the other-character menu prefab with four tabs, passing four localization keys as labels
 * to BaseMenu; the STATE constants number the tabs 0 to 3.
 */
using Lean;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class OtherCharMenu : BaseMenu
{
    #region Variable
    public const string PATH = "prefabs/menu/otherchar/otherchar_menu";

    public const int STATE_CHARINFO = 0;
    public const int STATE_EQUIP = 1;
    public const int STATE_SKILL = 2;
    public const int STATE_PET = 3;

    public static readonly string[] TAB_LABELS = { "UI_TEXT_629", "UI_TEXT_69", "UI_TEXT_24","UI_TEXT_16"};
    #endregion

    public OtherCharMenu() : base(PATH,TAB_LABELS)
    {
    }
}
