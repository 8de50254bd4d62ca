/*
 * Menu that hosts the pet growth tabs (enchant, compose, evolution, transcend); its STATE_
 * constants index TAB_LABELS. It also keeps the target pet ID that the growth panels read through
 * GetTargetID.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GrowPetMenu:BaseMenu
{
	public const string PATH = "prefabs/menu/growpet/grow_pet_menu";
	public new static readonly string[] TAB_LABELS = new string[]{"UI_TEXT_60","UI_TEXT_61","UI_TEXT_941","UI_TEXT_401"};
	public const int STATE_ENCHANT = 0;
    public const int STATE_COMPOSE = 1;
    public const int STATE_EVOLUTION = 2;
    public const int STATE_TRANSCEND = 3;

	public const int KEY_TARGET = 0;
	private long TargetID;


    public GrowPetMenu() : base(PATH,TAB_LABELS)
	{
	}

	public override void RefreshMenu(ChangeMenuInfo  info)
	{
		base.RefreshMenu(info);

		if(info.Data != null){
			// When Data is null, the previous TargetID is kept. long.Parse throws if the
			// KEY_TARGET entry is not a whole number.
			TargetID = long.Parse(info.Data[KEY_TARGET]);
		}
	}

	public long GetTargetID()
	{
		return TargetID;
	}

	public override string GetTabLabel()
	{
		// nCurrentState indexes TAB_LABELS directly, so it must be 0 to 3.
		return TAB_LABELS[nCurrentState];
	}
}
