/*
 * Hosts the item growth tabs and keeps the ID of the item they act on. TAB_LABELS holds
 * localization keys in the order of the STATE_ constants, so STATE_TRANSCEND (3) maps to
 * UI_TEXT_401. RefreshMenu parses the ID from info.Data[KEY_TARGET], and the panels read it
 * through GetTargetID.
 */
using UnityEngine;
using System;

public class GrowItemMenu : BaseMenu
{
	public static readonly string[] TAB_LABELS = { "UI_TEXT_60", "UI_TEXT_61", "UI_TEXT_258", "UI_TEXT_401", "UI_TEXT_62" };
    public const int STATE_ENCHANT = 0;
    public const int STATE_COMPOSE = 1;
    public const int STATE_SMELT = 2;
    public const int STATE_TRANSCEND = 3;
    public const int STATE_ADVANCE = 4;

	public const int KEY_TARGET = 0;

	public const string PATH = "prefabs/menu/growitem/grow_item_menu";

    private long TargetID;

	public GrowItemMenu() : base(PATH, TAB_LABELS)
	{
	}

    public override void RefreshMenu(ChangeMenuInfo info)
    {
        base.RefreshMenu(info);

		if (info.Data != null)
		{
			// Int64.Parse throws on a non-numeric string; when info.Data is null, the previous ID
			// is kept.
			TargetID = Int64.Parse(info.Data[KEY_TARGET]);
		}
    }

    public long GetTargetID()
    {
        return TargetID;
    }

	public override string GetTabLabel ()
	{
		// nCurrentState must lie between 0 and 4, or the array lookup throws.
		return TAB_LABELS [nCurrentState];
	}
}
