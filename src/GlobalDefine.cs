/// <summary>
/// Kinds and limits read by HeroAbilityManager and HotkeyManager. Most are the values of the existing holders (AbilityManager, Inventory, ItemManager, ItemOptionManager, GuildSkillManager, Define) under the names these callers use.
/// </summary>
public static class GlobalDefine
{
    public const int HUMAN_STT_HP = AbilityManager.ABILITY_VALUE_KIND_HP;
    public const int HUMAN_STT_MANA = AbilityManager.ABILITY_VALUE_KIND_MP;
    public const int HUMAN_STT_INT = AbilityManager.ABILITY_VALUE_KIND_MATTACK;
    public const int HUMAN_STT_LEVELMIN = 100;
    public const int HUMAN_STT_LEVELMAX = 101;
    public const int ELIXIR_KIND_NUM = 5;
    public const int CHARACTER_INVEST_STAT_MAX = 100;
    public const int ITEM_VALUE_ELIXIR = 10;
    public const int ITEM_OPTION_MAX_NUM = ItemOptionManager.MAX_ADDOPT_COUNT;
    public const int ITEM_TYPE_EQUIP_WEAPON = Inventory.EQUIP_WEAPON;
    public const int ITEM_TYPE_EQUIP_GLOVE = Inventory.EQUIP_HELMET;
    public const int ITEM_TYPE_EQUIP_BOOTS = Inventory.EQUIP_BOOTS;
    public const int ITEM_TYPE_EQUIP_NECKLACE = Inventory.EQUIP_RING;
    public const int ITEM_TYPE_EQUIP_RING = Inventory.EQUIP_ARMLET;
    public const int ITEM_TYPE_EQUIP_WING = Inventory.EQUIP_WING;
    public const int ITEM_TYPE_EQUIP_COSTUME = Inventory.EQUIP_AVATAR;
    public const int ITEM_TYPE_USE_ITEM = DataCate.FUNC;
    public const int ITEM_TYPE_USE_SKILL = DataCate.SKILL;
    public const int ITEM_TYPE_RECOVERY_HP = ItemManager.FUNCTION_TYPE_HP_POTION;
    public const int ITEM_TYPE_RECOVERY_HP_PARTY = ItemManager.FUNCTION_TYPE_FULL_POTION;
    public const int ITEM_AVATAR_EFFECT_VISIBLE_TYPE = Define.AVATAR_ABILITY_STAT_STR;
    public const int ITEM_AVATAR_EFFECT_DEF_PENETRATION = Define.AVATAR_ABILITY_DEFIGNORE;
    public const int ITEM_AVATAR_EFFECT_EXP_UP = Define.AVATAR_ABILITY_MONEXP;
    public const int ITEM_AVATAR_EFFECT_GOLD_PLUS = Define.AVATAR_ABILITY_MONGOLD;
    public const int ITEM_AVATAR_EFFECT_ATT_DMG_UP = 10;
    public const int NOTIFICATION_EQUIP_TIME_END = NotificationManager.TYPE_EXPIRATION_ITEM;
    public const int SPECIAL_BUFF_OTHER_INT_UP = BuffManager.SPECIAL_BUFF_GUILD;
    public const int FUNC_BUFF_EXP = Define.FUNCBUFF_EXP_INCREASE;
    public const int eBUFF_KIND_ADD_ABILITY = 0;
    public const int WEAPON_SPECIAL_OPT_DEF_IGNORE = ItemOptionManager.ADDOPT_TYPE_WEAPON_DEF_IGNORE;
    public const int WEAPON_SPECIAL_OPT_SKILL_DAMAGE = 57;
    public const int eGUILD_SKILL_BUFF_KIND_GAIN_EXP = GuildSkillManager.GUILDBUFF_KIND_EXP;
    public const int eGUILD_SKILL_BUFF_KIND_GAIN_GOLD = GuildSkillManager.GUILDBUFF_KIND_GOLD;
    public const int eGUILD_SKILL_BUFF_KIND_REDUCE_DAMAGE_LEVEL = GuildSkillManager.GUILDBUFF_KIND_REDUCTION;
    public const int eGUILD_SKILL_BUFF_KIND_REDUCE_SKILL_COOLTIME = GuildSkillManager.GUILDBUFF_KIND_SKILL_COOLTIME;
    public const int eGUILD_SKILL_BUFF_KIND_IMPROVE_ATK_SPEED = 10;
    public const int eZONE_KIND_ARENA = Define.MAP_TYPE_PVP;
    public const int eZONE_KIND_RUIN = Define.MAP_TYPE_ANCIENT;
    public const int eZONE_KIND_DEATH = Define.MAP_TYPE_INFINITE;
    public const int eZONE_KIND_BOSS = Define.MAP_TYPE_BOSS;
    public const int eZONE_KIND_GUILD_DUNGEON = Define.MAP_TYPE_GUILD;
    public const int eZONE_KIND_ADVENTURE = Define.MAP_TYPE_DAY_DUNGEON;
    public const int eZONE_KIND_UNDEAD = Define.MAP_TYPE_DAY_RAID;
    public const int item_add_opt_kind_anti_damage_pere_incre = ItemOptionManager.ADDOPT_TYPE_DAMAGE_INCREASE_NORMAL;
    public const int item_add_opt_kind_anti_damage_pere_decre = ItemOptionManager.ADDOPT_TYPE_DAMAGE_DECREASE_NORMAL;
    public const int item_add_opt_kind_call_mercenary_time_decre = ItemOptionManager.ADDOPT_TYPE_MERCECOOLTIME_DECREASE;
    public const int item_add_opt_kind_cool_time_cnt_per_decre = ItemOptionManager.ADDOPT_TYPE_SKILL_COOLTIME_DECREASE;
    public const int item_add_opt_kind_cri_damage_pere_incre = ItemOptionManager.ADDOPT_TYPE_CRI_DAMAGE_INCREASE;
    public const int item_add_opt_kind_defpenetration_incre = ItemOptionManager.ADDOPT_TYPE_DEF_IGNORE;
    public const int item_add_opt_kind_exp_amount_incre = ItemOptionManager.ADDOPT_TYPE_MONEXP_INCREASE;
    public const int item_add_opt_kind_gold_amount_incre = ItemOptionManager.ADDOPT_TYPE_MONGOLD_INCREASE;
    public const int item_add_opt_kind_move_speed_per_incre = ItemOptionManager.ADDOPT_TYPE_MOVESPEED_INCREASE;
    public const int item_add_opt_kind_pure_damage_pere_incre = ItemOptionManager.ADDOPT_TYPE_MONPURE_INCREASE;
    public const int item_add_opt_kind_skill_damage_per_decre = ItemOptionManager.ADDOPT_TYPE_SKILL_DAMAGE_DECREASE;
    public const int item_add_opt_kind_skill_damage_pere_incre = ItemOptionManager.ADDOPT_TYPE_SKILL_DAMAGE_INCREASE;
}
