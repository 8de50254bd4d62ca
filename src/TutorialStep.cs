/*
 * Holds the step numbers of every tutorial kind as integer constants, grouped by kind. Each group
 * counts its steps from 1 in the order the player meets them. The same number therefore appears in
 * many groups, and a step only has meaning together with the kind from _Tutorial.GetKind(). The
 * per-screen tutorial scripts compare _Tutorial.GetStep() against these values, and some compare
 * raw numbers, so renumbering a group must be matched there.
 */
using UnityEngine;

public class TutorialStep 
{
	/// <summary>
	/// Weapon equip steps: open the inventory, select the weapon, press the equip button, then
	/// close; TutorialInvenUI handles steps 2 to 4.
	/// </summary>
	public const int EQUIP_WEAPON_TO_INVEN					              = 1;
	public const int EQUIP_WEAPON_SELECT_WEAPON                           = 2;
	public const int EQUIP_WEAPON_EQUIP_BUTTON							  = 3;
	public const int EQUIP_WEAPON_CLOSE                                   = 4;
	
	/// <summary>
	/// Potion steps; TutorialInvenUI handles ETC_TAB through CLOSE and assigns hotkey slot 0 at
	/// CLOSE.
	/// </summary>
	public const int LIQUOR_TO_INVEN				                      = 1;
	public const int LIQUOR_ETC_TAB				                          = 2;
	public const int LIQUOR_SELECT_POTION                                 = 3;
	public const int LIQUOR_HOTKEY_BUTTON                                 = 4;
	public const int LIQUOR_CLOSE                                         = 5;

    public const int AUTOMOVE_CLICK                                       = 1;
	
	/// <summary>
	/// Pet lottery steps: 2, 3 and 5 are handled by the seed shop script, and step 4 by the lottery
	/// result script.
	/// </summary>
	public const int LOTTERY_PET_TO_SEEDSHOP			                  = 1;
	public const int LOTTERY_PET_CLICK_LOTTERY			                  = 2;
    public const int LOTTERY_PET_LOTTERY_OK                               = 3;
    public const int LOTTERY_PET_RESULT_OK                                = 4;
	public const int LOTTERY_PET_CLOSE				                      = 5;
	
	public const int EQUIP_PET_TO_MENU				                      = 1;
	/// <summary>
	/// Pet equip runs two rounds, steps 2 to 4 on the combat list and 6 to 8 on the battle list,
	/// split by the battle tab at step 5. TutorialInvenUI's kind 11 compares the literals 2, 3 and
	/// 9, which match SELECT_PET0, EQUIP_BTN0 and CLOSE.
	/// </summary>
	public const int EQUIP_PET_SELECT_PET0				                  = 2;
	public const int EQUIP_PET_EQUIP_BTN0                                 = 3;
    public const int EQUIP_PET_SELECT_SLOT0                               = 4;
    public const int EQUIP_PET_BATTLE_TAB                                 = 5;
    public const int EQUIP_PET_SELECT_PET1                                = 6;
    public const int EQUIP_PET_EQUIP_BTN1                                 = 7;
    public const int EQUIP_PET_SELECT_SLOT1                               = 8;
	public const int EQUIP_PET_CLOSE				                      = 9;
	
	public const int WAYPOINT_CLICK					                      = 1;
    public const int WAYPOINT_SAVE                                        = 2;
	public const int WAYPOINT_CLOSE					                      = 3;
	
	public const int MOVE_MAP_TO_WORLDMAP			                      = 1;
	public const int MOVE_MAP_FOREST_CLICK			                      = 2;
    public const int MOVE_MAP_MAP_CLICK                                   = 3;
    public const int MOVE_MAP_MOVE                                        = 4;
    
    /// <summary>
    /// Weapon lottery follows the pet lottery numbering step for step.
    /// </summary>
    public const int LOTTERY_WEAPON_TO_SEEDSHOP		                      = 1;
    public const int LOTTERY_WEAPON_CLICK_LOTTERY	                      = 2;
    public const int LOTTERY_WEAPON_LOTTERY_OK                            = 3;
    public const int LOTTERY_WEAPON_RESULT_OK                             = 4;
    public const int LOTTERY_WEAPON_CLOSE			                      = 5;
	
	public const int ENCHANT_WEAPON_TO_INVEN		                      = 1;
    public const int ENCHANT_WEAPON_SELECT_WEAPON	                      = 2;
    public const int ENCHANT_WEAPON_UPGRADE_BTN0	                      = 3;
	public const int ENCHANT_WEAPON_SELECT_MATERIAL	                      = 4;
    public const int ENCHANT_WEAPON_UPGRADE_BTN1	                      = 5;
    public const int ENCHANT_WEAPON_CONFIRM_BTN	                          = 6;
    public const int ENCHANT_WEAPON_RESULT_BTN                            = 7;
    public const int ENCHANT_WEAPON_CLOSE0		                          = 8;
	public const int ENCHANT_WEAPON_CLOSE1			                      = 9;
	
	/// <summary>
	/// The battery tutorial is started at PUREENGINE_CLICK_ENGINE (3) when the pure result OK is
	/// clicked. It then reuses 4 and 5 under the BAT names, and its close step is 6.
	/// </summary>
	public const int PUREENGINE_TO_PUREENGINE		                      = 1;
	public const int PUREENGINE_MOVE_CONFIRM		                      = 2;
	public const int PUREENGINE_CLICK_ENGINE		                      = 3;
	public const int PUREENGINE_PURE_SELECT_PURE	                      = 4;
	public const int PUREENGINE_PURE_RESULT_CONFIRM	                      = 5;
	public const int PUREENGINE_BAT_SELECT_BAT	                          = 4;
	public const int PUREENGINE_BAT_RESULT_CONFIRM	                      = 5;
	public const int PUREENGINE_BAT_CLOSE	                              = 6;

	// pvp
	public const int PVP_MAIN_MENU							              = 1;
	/// <summary>
	/// PVP and pet battle use the same numbering: main menu, battle tab, room entry, move confirm,
	/// NPC, enter button.
	/// </summary>
	public const int PVP_MENU_BATTLE						              = 2;
	public const int PVP_TO_ROOM							              = 3;
	public const int PVP_MOVE_CONFIRM						              = 4;
	public const int PVP_CLICK_NPC							              = 5;
	public const int PVP_ENTER_BTN							              = 6;

	// pet battle
	public const int PETBATTLE_MAIN_MENU					              = 1;
	public const int PETBATTLE_MENU_BATTLE					              = 2;
	public const int PETBATTLE_TO_ROOM						              = 3;
	public const int PETBATTLE_MOVE_CONFIRM					              = 4;
	public const int PETBATTLE_CLICK_NPC					              = 5;
	public const int PETBATTLE_ENTER_BTN					              = 6;

	// dungeon infinite
	public const int INFINITE_MAIN_MENU						              = 1;
	public const int INFINITE_MENU_DUNGEON					              = 2;
	public const int INFINITE_TO_MENU						              = 3;
	public const int INFINITE_CLICK_FLOOR					              = 4;

	// guild
	public const int GUILD_MAIN_MENU						              = 1;
	public const int GUILD_TO_MENU							              = 2;
	public const int GUILD_CLOSE							              = 3;
	
	public const int SUBQUEST_TO_MENU						              = 1;
	public const int SUBQUEST_TAB							              = 2;
	public const int SUBQUEST_CLOSE							              = 3;
	
	public const int STATPOINT_TO_STATUS					              = 1;
	public const int STATPOINT_TIP0							              = 2;
	/// <summary>
	/// TIP1 to TIP5 (3 to 7) must stay consecutive, because TutorialMyInfoUI picks the stat row as
	/// step minus 3 and compares the literal numbers 3 to 10.
	/// </summary>
	public const int STATPOINT_TIP1							              = 3;
	public const int STATPOINT_TIP2							              = 4;
	public const int STATPOINT_TIP3							              = 5;
	public const int STATPOINT_TIP4							              = 6;
	public const int STATPOINT_TIP5							              = 7;
	public const int STATPOINT_CLICK_STAT0					              = 8;
	public const int STATPOINT_CLICK_STAT1					              = 9;
	public const int STATPOINT_CLICK_STAT2					              = 10;
	public const int STATPOINT_CLICK_APPLY					              = 11;
	public const int STATPOINT_TIP6							              = 12;
	public const int STATPOINT_CLICK_INIT					              = 13;
	public const int STATPOINT_CLICK_CONFIRM				              = 14;
	public const int STATPOINT_TIP7							              = 15;
	public const int STATPOINT_CLOSE						              = 16;
}
