/*
 * Defines two sets of integer constants and no behavior. DataOffset gives indexes into records,
 * built group by group as chains in which each name is the previous name plus one, or plus a wider
 * step where one entry spans several consecutive slots. Most groups start at 0, but some branch
 * from a name in another group and continue from there. DataType gives small code values that are
 * distinct only within their own group, so the same number, usually 0, appears under many
 * unrelated names. All members are const, so their values are fixed when the code that uses them
 * is compiled.
 */
using UnityEngine;

//=================================================

public class DataOffset
{
    /// <summary>
    /// AVATAR_TEXT_NAME is 0, the same value as AVATAR_CHAR, but it is not part of the chain that
    /// follows, which starts from AVATAR_CHAR. The same pattern recurs in many groups below: a
    /// TEXT_ constant at 0 sits beside a numeric chain that also starts at 0.
    /// </summary>
    public const int AVATAR_TEXT_NAME = 0;
    public const int AVATAR_CHAR = 0;
    public const int AVATAR_LEVEL = (DataOffset.AVATAR_CHAR + 1);
    public const int AVATAR_SOCKET = (DataOffset.AVATAR_LEVEL + 1);
    /// <summary>
    /// AVATAR_KIND is 3, and AVATAR_VALUE adds 3 to it, so KIND covers indexes 3, 4 and 5. VALUE is
    /// 6 and also spans three slots, 6 to 8, because GOLDCOST adds 3 again; that gives GOLDCOST 9
    /// and ICON 10. Inserting a name anywhere in this chain shifts every later index.
    /// </summary>
    public const int AVATAR_KIND = (DataOffset.AVATAR_SOCKET + 1);
    public const int AVATAR_VALUE = (DataOffset.AVATAR_KIND + 3);
    public const int AVATAR_GOLDCOST = (DataOffset.AVATAR_VALUE + 3);
    public const int AVATAR_ICON = (DataOffset.AVATAR_GOLDCOST + 1);
    /// <summary>
    /// AVATAR_MAX_STAT is a literal 3 outside the chain. It has the same value as the widths of
    /// KIND and VALUE, but nothing ties them together, so changing either step leaves it at 3.
    /// </summary>
    public const int AVATAR_MAX_STAT = 3;

    /// <summary>
    /// Battle grade indexes run TYPE 0, TIER 1, POINT_MIN 2, RATING_TYPE 3, RATING_MIN 4,
    /// RATING_MAX 5.
    /// </summary>
    public const int BATTLE_GRADE_TYPE = 0;
    public const int BATTLE_GRADE_TIER = (DataOffset.BATTLE_GRADE_TYPE + 1);
    public const int BATTLE_GRADE_POINT_MIN = (DataOffset.BATTLE_GRADE_TIER + 1);
    public const int BATTLE_GRADE_RATING_TYPE = (DataOffset.BATTLE_GRADE_POINT_MIN + 1);
    public const int BATTLE_GRADE_RATING_MIN = (DataOffset.BATTLE_GRADE_RATING_TYPE + 1);
    public const int BATTLE_GRADE_RATING_MAX = (DataOffset.BATTLE_GRADE_RATING_MIN + 1);

    /// <summary>
    /// The character text chain, NAME 0 and INFO 1, is separate from the stat chain that begins at
    /// CHARACTER_BASE_STR, which is also 0.
    /// </summary>
    public const int CHARACTER_TEXT_NAME = 0;
    public const int CHARACTER_TEXT_INFO = (DataOffset.CHARACTER_TEXT_NAME + 1);
    /// <summary>
    /// The five base stats take 0 to 4 in the order STR, DEX, INT, VIT, LUK, and DISTANCE and FACE
    /// take 5 and 6. The recommended stats repeat the same order at 7 to 11, so each recommended
    /// index is the matching base index plus 7; for example, LUK is 4 and RECOMMEND_LUK is 11.
    /// </summary>
    public const int CHARACTER_BASE_STR = 0;
    public const int CHARACTER_BASE_DEX = (DataOffset.CHARACTER_BASE_STR + 1);
    public const int CHARACTER_BASE_INT = (DataOffset.CHARACTER_BASE_DEX + 1);
    public const int CHARACTER_BASE_VIT = (DataOffset.CHARACTER_BASE_INT + 1);
    public const int CHARACTER_BASE_LUK = (DataOffset.CHARACTER_BASE_VIT + 1);
    public const int CHARACTER_DISTANCE = (DataOffset.CHARACTER_BASE_LUK + 1);
    public const int CHARACTER_FACE = (DataOffset.CHARACTER_DISTANCE + 1);
    public const int CHARACTER_RECOMMEND_STR = (DataOffset.CHARACTER_FACE + 1);
    public const int CHARACTER_RECOMMEND_DEX = (DataOffset.CHARACTER_RECOMMEND_STR + 1);
    public const int CHARACTER_RECOMMEND_INT = (DataOffset.CHARACTER_RECOMMEND_DEX + 1);
    public const int CHARACTER_RECOMMEND_VIT = (DataOffset.CHARACTER_RECOMMEND_INT + 1);
    public const int CHARACTER_RECOMMEND_LUK = (DataOffset.CHARACTER_RECOMMEND_VIT + 1);
    /// <summary>
    /// CHANGE_WEAPON is 12. After it come LEVEL/STAT pairs, HP at 13 and 14 and MP at 15 and 16,
    /// then NATK 17, LATK 18, MATK 19 and DEF 20, the last character index.
    /// </summary>
    public const int CHARACTER_CHANGE_WEAPON = (DataOffset.CHARACTER_RECOMMEND_LUK + 1);
    public const int CHARACTER_HP_LEVEL = (DataOffset.CHARACTER_CHANGE_WEAPON + 1);
    public const int CHARACTER_HP_STAT = (DataOffset.CHARACTER_HP_LEVEL + 1);
    public const int CHARACTER_MP_LEVEL = (DataOffset.CHARACTER_HP_STAT + 1);
    public const int CHARACTER_MP_STAT = (DataOffset.CHARACTER_MP_LEVEL + 1);
    public const int CHARACTER_NATK_STAT = (DataOffset.CHARACTER_MP_STAT + 1);
    public const int CHARACTER_LATK_STAT = (DataOffset.CHARACTER_NATK_STAT + 1);
    public const int CHARACTER_MATK_STAT = (DataOffset.CHARACTER_LATK_STAT + 1);
    public const int CHARACTER_DEF_STAT = (DataOffset.CHARACTER_MATK_STAT + 1);

    /// <summary>
    /// Cost definitions are a key/value pair at 0 and 1.
    /// </summary>
    public const int COST_DEFINE_KEY = 0;
    public const int COST_DEFINE_VALUE = (DataOffset.COST_DEFINE_KEY + 1);
   
    /// <summary>
    /// Darkness store indexes are ITEMCODE 0, PERIOD 1, BUNDLE 2, SEEDCOST 3 and GOLDCOST 4, with
    /// the two costs side by side at the end.
    /// </summary>
    public const int DARKNESS_STORE_ITEMCODE = 0;
    public const int DARKNESS_STORE_PERIOD = (DataOffset.DARKNESS_STORE_ITEMCODE + 1);
    public const int DARKNESS_STORE_BUNDLE = (DataOffset.DARKNESS_STORE_PERIOD + 1);
    public const int DARKNESS_STORE_SEEDCOST = (DataOffset.DARKNESS_STORE_BUNDLE + 1);
    public const int DARKNESS_STORE_GOLDCOST = (DataOffset.DARKNESS_STORE_SEEDCOST + 1);

    /// <summary>
    /// The dungeon chain, MAP 0 through REWARD_GOLD 4, is a shared prefix. The boss-dungeon,
    /// pet-island and time-dungeon groups below each continue from one of these names instead of
    /// restarting at 0.
    /// </summary>
    public const int DUNGEON_MAP = 0;
    public const int DUNGEON_TICKET_CODE = (DataOffset.DUNGEON_MAP + 1);
    public const int DUNGEON_TICKET_COUNT = (DataOffset.DUNGEON_TICKET_CODE + 1);
    public const int DUNGEON_REWARD_EXP = (DataOffset.DUNGEON_TICKET_COUNT + 1);
    public const int DUNGEON_REWARD_GOLD = (DataOffset.DUNGEON_REWARD_EXP + 1);

    /// <summary>
    /// Boss-dungeon names continue after DUNGEON_REWARD_GOLD, so their own indexes start at 5:
    /// DROP_N 5, DROP_V 6, DROP_K 7, ATK 8, DEF 9, BOSSCODE 10 and QUEST 11. Indexes 0 to 4 are the
    /// ones named by the DUNGEON_ constants.
    /// </summary>
    public const int BOSS_DUNGEON_DROP_N = (DataOffset.DUNGEON_REWARD_GOLD + 1);
    public const int BOSS_DUNGEON_DROP_V = (DataOffset.BOSS_DUNGEON_DROP_N + 1);
    public const int BOSS_DUNGEON_DROP_K = (DataOffset.BOSS_DUNGEON_DROP_V + 1);
    public const int BOSS_DUNGEON_ATK = (DataOffset.BOSS_DUNGEON_DROP_K + 1);
    public const int BOSS_DUNGEON_DEF = (DataOffset.BOSS_DUNGEON_ATK + 1);
    public const int BOSS_DUNGEON_BOSSCODE = (DataOffset.BOSS_DUNGEON_DEF + 1);
    public const int BOSS_DUNGEON_QUEST = (DataOffset.BOSS_DUNGEON_BOSSCODE + 1);

    /// <summary>
    /// PETISLAND_DROP_N also starts at DUNGEON_REWARD_GOLD + 1, so it shares index 5 with
    /// BOSS_DUNGEON_DROP_N, and DROP_V shares 6. From 7 onward the groups give the same indexes
    /// different names: FOOD_IDX 7 against BOSS_DUNGEON_DROP_K 7, up to FREE_COUNT 11 against
    /// BOSS_DUNGEON_QUEST 11.
    /// </summary>
    public const int PETISLAND_DROP_N = (DataOffset.DUNGEON_REWARD_GOLD + 1);
    public const int PETISLAND_DROP_V = (DataOffset.PETISLAND_DROP_N + 1);
    public const int PETISLAND_FOOD_IDX = (DataOffset.PETISLAND_DROP_V + 1);
    public const int PETISLAND_FOOD_COUNT = (DataOffset.PETISLAND_FOOD_IDX + 1);
    public const int PETISLAND_TIME = (DataOffset.PETISLAND_FOOD_COUNT + 1);
    public const int PETISLAND_LEVEL = (DataOffset.PETISLAND_TIME + 1);
    public const int PETISLAND_FREE_COUNT = (DataOffset.PETISLAND_LEVEL + 1);

    /// <summary>
    /// TIME_DUNGEON_TIME branches from DUNGEON_TICKET_COUNT rather than from REWARD_GOLD, so it is
    /// 3, the same index as DUNGEON_REWARD_EXP. LEVEL is 4, matching DUNGEON_REWARD_GOLD, and
    /// FREE_COUNT is 5. The time-dungeon group therefore shares the dungeon prefix only up to the
    /// ticket count.
    /// </summary>
    public const int TIME_DUNGEON_TIME = (DataOffset.DUNGEON_TICKET_COUNT + 1);
    public const int TIME_DUNGEON_LEVEL = (DataOffset.TIME_DUNGEON_TIME + 1);
    public const int TIME_DUNGEON_FREE_COUNT = (DataOffset.TIME_DUNGEON_LEVEL + 1);

    /// <summary>
    /// Equip text and the equip chain both start at 0. The chain runs from CHAR 0 to SETNAME 20,
    /// and every step in it is 1.
    /// </summary>
    public const int EQUIP_TEXT_NAME = 0;
    public const int EQUIP_CHAR = 0;
    public const int EQUIP_EFFECT = (DataOffset.EQUIP_CHAR + 1);
    public const int EQUIP_SOCKET = (DataOffset.EQUIP_EFFECT + 1);
    /// <summary>
    /// The equip stat entries are NATTACK 3, LATTACK 4, MATTACK 5, DEF 6, CRI 7, DOD 8, HIT 9, HP
    /// 10, MP 11, MOVESPEED 12 and CASTING 13; ICON follows at 14 and COST at 15.
    /// </summary>
    public const int EQUIP_NATTACK = (DataOffset.EQUIP_SOCKET + 1);
    public const int EQUIP_LATTACK = (DataOffset.EQUIP_NATTACK + 1);
    public const int EQUIP_MATTACK = (DataOffset.EQUIP_LATTACK + 1);
    public const int EQUIP_DEF = (DataOffset.EQUIP_MATTACK + 1);
    public const int EQUIP_CRI = (DataOffset.EQUIP_DEF + 1);
    public const int EQUIP_DOD = (DataOffset.EQUIP_CRI + 1);
    public const int EQUIP_HIT = (DataOffset.EQUIP_DOD + 1);
    public const int EQUIP_HP = (DataOffset.EQUIP_HIT + 1);
    public const int EQUIP_MP = (DataOffset.EQUIP_HP + 1);
    public const int EQUIP_MOVESPEED = (DataOffset.EQUIP_MP + 1);
    public const int EQUIP_CASTING = (DataOffset.EQUIP_MOVESPEED + 1);
    public const int EQUIP_ICON = (DataOffset.EQUIP_CASTING + 1);
    public const int EQUIP_COST = (DataOffset.EQUIP_ICON + 1);
    public const int EQUIP_DROPMONSTER = (DataOffset.EQUIP_COST + 1);
    public const int EQUIP_STORE = (DataOffset.EQUIP_DROPMONSTER + 1);
    /// <summary>
    /// SETOPT 18 and SETOPT2 19 are adjacent, and SETNAME 20 closes the equip chain.
    /// </summary>
    public const int EQUIP_SETOPT = (DataOffset.EQUIP_STORE + 1);
    public const int EQUIP_SETOPT2 = (DataOffset.EQUIP_SETOPT + 1);
    public const int EQUIP_SETNAME = (DataOffset.EQUIP_SETOPT2 + 1);

    /// <summary>
    /// EQUIP_OPTION_TEXT_INFO is a parenthesized 0 and stands alone. The option chain itself starts
    /// at EQUIP_OPTION_CALCU, also 0, and runs to GRADE 4.
    /// </summary>
    public const int EQUIP_OPTION_TEXT_INFO = (0);
    public const int EQUIP_OPTION_CALCU = 0;
    public const int EQUIP_OPTION_PERCENT = (DataOffset.EQUIP_OPTION_CALCU + 1);
    public const int EQUIP_OPTION_EQUIP = (DataOffset.EQUIP_OPTION_PERCENT + 1);
    public const int EQUIP_OPTION_TYPE = (DataOffset.EQUIP_OPTION_EQUIP + 1);
    public const int EQUIP_OPTION_GRADE = (DataOffset.EQUIP_OPTION_TYPE + 1);
   
    /// <summary>
    /// EXP_VALUE is a single index, 0. The expand-inventory chain is COUNT 0, COST 1 and BUYCOUNT
    /// 2.
    /// </summary>
    public const int EXP_VALUE = 0;
    public const int EXPAND_INVEN_COUNT = 0;
    public const int EXPAND_INVEN_COST = (DataOffset.EXPAND_INVEN_COUNT + 1);
    public const int EXPAND_INVEN_BUYCOUNT = (DataOffset.EXPAND_INVEN_COST + 1);

    /// <summary>
    /// Func text runs NAME 0, DESC 1 and MSG 2, separate from the func data chain below.
    /// </summary>
    public const int FUNC_TEXT_NAME = 0;
    public const int FUNC_TEXT_DESC = (DataOffset.FUNC_TEXT_NAME + 1);
    public const int FUNC_TEXT_MSG = (DataOffset.FUNC_TEXT_DESC + 1);

    /// <summary>
    /// The func data chain is USE 0, KIND 1, VALUE 2, ICON 3, SELLKIND 4, GOLDCOST 5, EMERALDCOST
    /// 6, BUYLEVEL 7 and COOLTIME 8. DataOffset.FUNC_USE and DataType.FUNC_USE share a name and the
    /// value 0 but belong to different classes, so the class prefix is what tells a reader which
    /// one is meant.
    /// </summary>
    public const int FUNC_USE = 0;
    public const int FUNC_KIND = (DataOffset.FUNC_USE + 1);
    public const int FUNC_VALUE = (DataOffset.FUNC_KIND + 1);
    public const int FUNC_ICON = (DataOffset.FUNC_VALUE + 1);
    public const int FUNC_SELLKIND = (DataOffset.FUNC_ICON + 1);
    public const int FUNC_GOLDCOST = (DataOffset.FUNC_SELLKIND + 1);
    public const int FUNC_EMERALDCOST = (DataOffset.FUNC_GOLDCOST + 1);
    public const int FUNC_BUYLEVEL = (DataOffset.FUNC_EMERALDCOST + 1);
    public const int FUNC_COOLTIME = (DataOffset.FUNC_BUYLEVEL + 1);

    /// <summary>
    /// The guild reward chain gives each reward source one index, from CHARGE 0 to FLAG 12,
    /// thirteen names in all.
    /// </summary>
    public const int GUILD_REWARD_CHARGE = 0;
    public const int GUILD_REWARD_ATTEND = (DataOffset.GUILD_REWARD_CHARGE + 1);
    public const int GUILD_REWARD_BATTLE_WIN = (DataOffset.GUILD_REWARD_ATTEND + 1);
    public const int GUILD_REWARD_STORE = (DataOffset.GUILD_REWARD_BATTLE_WIN + 1);
    public const int GUILD_REWARD_THEME = (DataOffset.GUILD_REWARD_STORE + 1);
    public const int GUILD_REWARD_FURNITURE = (DataOffset.GUILD_REWARD_THEME + 1);
    public const int GUILD_REWARD_SKILL = (DataOffset.GUILD_REWARD_FURNITURE + 1);
    public const int GUILD_REWARD_BATTLE_RANK = (DataOffset.GUILD_REWARD_SKILL + 1);
    public const int GUILD_REWARD_PVP = (DataOffset.GUILD_REWARD_BATTLE_RANK + 1);
    public const int GUILD_REWARD_PETBATTLE = (DataOffset.GUILD_REWARD_PVP + 1);
    public const int GUILD_REWARD_BOSS = (DataOffset.GUILD_REWARD_PETBATTLE + 1);
    public const int GUILD_REWARD_INFINITE = (DataOffset.GUILD_REWARD_BOSS + 1);
    public const int GUILD_REWARD_FLAG = (DataOffset.GUILD_REWARD_INFINITE + 1);

    /// <summary>
    /// Guild skill indexes are LEVEL 0, TYPE 1, VALUE_KIND 2, VALUE 3 and COST 4.
    /// </summary>
    public const int GUILDSKILL_LEVEL = 0;
    public const int GUILDSKILL_TYPE = (DataOffset.GUILDSKILL_LEVEL + 1);
    public const int GUILDSKILL_VALUE_KIND = (DataOffset.GUILDSKILL_TYPE + 1);
    public const int GUILDSKILL_VALUE = (DataOffset.GUILDSKILL_VALUE_KIND + 1);
    public const int GUILDSKILL_COST = (DataOffset.GUILDSKILL_VALUE + 1);

    /// <summary>
    /// Item growth indexes run 0 to 9. Upgrade exp and its two use values take 0 to 2. The gold
    /// costs for upgrade, compose, advance, transcend and smelt take 3 to 7. The advance and smelt
    /// counts take 8 and 9.
    /// </summary>
    public const int ITEMGROW_NEXT_UPGRADE_EXP = 0;
    public const int ITEMGROW_USE_UPGRADE_BASEEXP = (DataOffset.ITEMGROW_NEXT_UPGRADE_EXP + 1);
    public const int ITEMGROW_USE_UPGRADE_TICKEXP = (DataOffset.ITEMGROW_USE_UPGRADE_BASEEXP + 1);
    public const int ITEMGROW_NEXT_UPGRADE_GOLD = (DataOffset.ITEMGROW_USE_UPGRADE_TICKEXP + 1);
    public const int ITEMGROW_NEXT_COMPOSE_GOLD = (DataOffset.ITEMGROW_NEXT_UPGRADE_GOLD + 1);
    public const int ITEMGROW_NEXT_ADVANCE_GOLD = (DataOffset.ITEMGROW_NEXT_COMPOSE_GOLD + 1);
    public const int ITEMGROW_NEXT_TRANSCEND_GOLD = (DataOffset.ITEMGROW_NEXT_ADVANCE_GOLD + 1);
    public const int ITEMGROW_NEXT_SMELT_GOLD = (DataOffset.ITEMGROW_NEXT_TRANSCEND_GOLD + 1);
    public const int ITEMGROW_NEXT_ADVANCE_COUNT = (DataOffset.ITEMGROW_NEXT_SMELT_GOLD + 1);
    public const int ITEMGROW_NEXT_SMELT_COUNT = (DataOffset.ITEMGROW_NEXT_ADVANCE_COUNT + 1);

    /// <summary>
    /// Pet growth matches item growth for indexes 0 to 4, then differs. EVOLUTION_GOLD is 5, where
    /// ITEMGROW has ADVANCE_GOLD. TRANSCEND_GOLD is 6 in both groups. There is no smelt entry, and
    /// ADVANCE_COUNT is 7 here but 8 for items, so the two ADVANCE_COUNT names cannot be swapped
    /// for each other.
    /// </summary>
    public const int PETGROW_NEXT_UPGRADE_EXP = 0;
    public const int PETGROW_USE_UPGRADE_BASEEXP = (DataOffset.PETGROW_NEXT_UPGRADE_EXP + 1);
    public const int PETGROW_USE_UPGRADE_TICKEXP = (DataOffset.PETGROW_USE_UPGRADE_BASEEXP + 1);
    public const int PETGROW_NEXT_UPGRADE_GOLD = (DataOffset.PETGROW_USE_UPGRADE_TICKEXP + 1);
    public const int PETGROW_NEXT_COMPOSE_GOLD = (DataOffset.PETGROW_NEXT_UPGRADE_GOLD + 1);
    public const int PETGROW_NEXT_EVOLUTION_GOLD = (DataOffset.PETGROW_NEXT_COMPOSE_GOLD + 1);
    public const int PETGROW_NEXT_TRANSCEND_GOLD = (DataOffset.PETGROW_NEXT_EVOLUTION_GOLD + 1);
    public const int PETGROW_NEXT_ADVANCE_COUNT = (DataOffset.PETGROW_NEXT_TRANSCEND_GOLD + 1);

    /// <summary>
    /// House text is NAME 0 and DESC 1. In the chains below, the theme chain is COST 0 and LEVEL 1,
    /// and the furniture chain is THEME 0, TYPE 1, EXP 2 and COST 3, so COST sits at a different
    /// index in each.
    /// </summary>
    public const int HOUSE_TEXT_NAME = 0;
    public const int HOUSE_TEXT_DESC = (DataOffset.HOUSE_TEXT_NAME + 1);

    public const int HOUSE_THEME_COST = 0;
    public const int HOUSE_THEME_LEVEL = (DataOffset.HOUSE_THEME_COST + 1);

    public const int HOUSE_FURNITURE_THEME = 0;
    public const int HOUSE_FURNITURE_TYPE = (DataOffset.HOUSE_FURNITURE_THEME + 1);
    public const int HOUSE_FURNITURE_EXP = (DataOffset.HOUSE_FURNITURE_TYPE + 1);
    public const int HOUSE_FURNITURE_COST = (DataOffset.HOUSE_FURNITURE_EXP + 1);

    public const int INFINITE_ELEMENT = 0;
    public const int INFINITE_LEVEL = (DataOffset.INFINITE_ELEMENT + 1);
    /// <summary>
    /// INFINITE_MONINFO is 2, and the next name adds 6, so MONINFO spans 2 through 7 and BOSSCODE
    /// is 8. The rest follow one apart: BOSSCOUNT 9, FIRST_CLEAR_REWARD 10 and its LEVEL 11,
    /// CLEAR_REWARD 12 and its COUNT 13, and GOLD 14.
    /// </summary>
    public const int INFINITE_MONINFO = (DataOffset.INFINITE_LEVEL + 1);
    public const int INFINITE_BOSSCODE = (DataOffset.INFINITE_MONINFO + 6);
    public const int INFINITE_BOSSCOUNT = (DataOffset.INFINITE_BOSSCODE + 1);
    public const int INFINITE_FIRST_CLEAR_REWARD = (DataOffset.INFINITE_BOSSCOUNT + 1);
    public const int INFINITE_FIRST_CLEAR_REWARD_LEVEL = (DataOffset.INFINITE_FIRST_CLEAR_REWARD + 1);
    public const int INFINITE_CLEAR_REWARD = (DataOffset.INFINITE_FIRST_CLEAR_REWARD_LEVEL + 1);
    public const int INFINITE_CLEAR_REWARD_COUNT = (DataOffset.INFINITE_CLEAR_REWARD + 1);
    public const int INFINITE_GOLD = (DataOffset.INFINITE_CLEAR_REWARD_COUNT + 1);

    /// <summary>
    /// MAP_TEXT_NAME and MAP_LEVEL are both 0; the map chain starts from MAP_LEVEL.
    /// </summary>
    public const int MAP_TEXT_NAME = 0;
    public const int MAP_LEVEL = 0;
    public const int MAP_EFFECT = (DataOffset.MAP_LEVEL + 1);
    public const int MAP_TYPE = (DataOffset.MAP_EFFECT + 1);
    public const int MAP_CATE = (DataOffset.MAP_TYPE + 1);
    public const int MAP_SAVE = (DataOffset.MAP_CATE + 1);
    public const int MAP_SOUND = (DataOffset.MAP_SAVE + 1);
    /// <summary>
    /// MAP_PORTAL is 6 and spans four slots, 6 to 9, because MAP_MONSTER adds 4. MAP_MONSTER is 10
    /// and spans three, 10 to 12, because MAP_OPEN adds 3. That places OPEN at 13 and OPEN2 at 14.
    /// </summary>
    public const int MAP_PORTAL = (DataOffset.MAP_SOUND + 1);
    public const int MAP_MONSTER = (DataOffset.MAP_PORTAL + 4);
    public const int MAP_OPEN = (DataOffset.MAP_MONSTER + 3);
    public const int MAP_OPEN2 = (DataOffset.MAP_OPEN + 1);
    public const int MAP_MINIMAP = (DataOffset.MAP_OPEN2 + 1);
    public const int MAP_NETTOWN = (DataOffset.MAP_MINIMAP + 1);
    /// <summary>
    /// The average block is LEVEL 17, ATK 18, DEF 19, ATK2 20 and DEF2 21, and RESPONSE comes last
    /// at 22.
    /// </summary>
    public const int MAP_AVERAGE_LEVEL = (DataOffset.MAP_NETTOWN + 1);
    public const int MAP_AVERAGE_ATK = (DataOffset.MAP_AVERAGE_LEVEL + 1);
    public const int MAP_AVERAGE_DEF = (DataOffset.MAP_AVERAGE_ATK + 1);
    public const int MAP_AVERAGE_ATK2 = (DataOffset.MAP_AVERAGE_DEF + 1);
    public const int MAP_AVERAGE_DEF2 = (DataOffset.MAP_AVERAGE_ATK2 + 1);
    public const int MAP_RESPONSE = (DataOffset.MAP_AVERAGE_DEF2 + 1);

    /// <summary>
    /// Mission text is NAME 0 and DESC 1.
    /// </summary>
    public const int MISSION_TEXT_NAME = 0;
    public const int MISSION_TEXT_DESC = (DataOffset.MISSION_TEXT_NAME + 1);

    /// <summary>
    /// The mission chain runs from LIMIT_QUEST 0 to REWARD_COUNT 5. Three groups then branch from
    /// REWARD_COUNT, and all of them start at index 6.
    /// </summary>
    public const int MISSION_LIMIT_QUEST = 0;
    public const int MISSION_TYPE = (DataOffset.MISSION_LIMIT_QUEST + 1);
    public const int MISSION_COMPLETE_COUNT = (DataOffset.MISSION_TYPE + 1);
    public const int MISSION_POST_CODE = (DataOffset.MISSION_COMPLETE_COUNT + 1);
    public const int MISSION_REWARD_CODE = (DataOffset.MISSION_POST_CODE + 1);
    public const int MISSION_REWARD_COUNT = (DataOffset.MISSION_REWARD_CODE + 1);
    /// <summary>
    /// MISSION_E_REWARD_CODE 6 and E_REWARD_COUNT 7 continue the main chain.
    /// </summary>
    public const int MISSION_E_REWARD_CODE = (DataOffset.MISSION_REWARD_COUNT + 1);
    public const int MISSION_E_REWARD_COUNT = (DataOffset.MISSION_E_REWARD_CODE + 1);

    /// <summary>
    /// MISSION_T_TYPE also branches from REWARD_COUNT, so it is 6, the same index as
    /// MISSION_E_REWARD_CODE and MISSION_A_GRADE.
    /// </summary>
    public const int MISSION_T_TYPE = (DataOffset.MISSION_REWARD_COUNT + 1);

    /// <summary>
    /// The MISSION_A_ names are GRADE 6, NEXT_CODE 7 and GOOGLE 8; NEXT_CODE shares index 7 with
    /// E_REWARD_COUNT.
    /// </summary>
    public const int MISSION_A_GRADE = (DataOffset.MISSION_REWARD_COUNT + 1);
    public const int MISSION_A_NEXT_CODE = (DataOffset.MISSION_A_GRADE + 1);
    public const int MISSION_A_GOOGLE = (DataOffset.MISSION_A_NEXT_CODE + 1);
    /// <summary>
    /// Monster AI indexes are PROBABILITY 0, PAGETYPE 1, PAGEMIN 2, PAGEMAX 3, CONDITION_TYPE 4 and
    /// CONDITION_VALUE 5, then ACTION_TYPE 6, ACTION_SUMMON 7, ACTION_VALUE 8 and NEXT_AI 9.
    /// </summary>
    public const int MONAI_PROBABILITY = 0;
    public const int MONAI_PAGETYPE = (DataOffset.MONAI_PROBABILITY + 1);
    public const int MONAI_PAGEMIN = (DataOffset.MONAI_PAGETYPE + 1);
    public const int MONAI_PAGEMAX = (DataOffset.MONAI_PAGEMIN + 1);
    public const int MONAI_CONDITION_TYPE = (DataOffset.MONAI_PAGEMAX + 1);
    public const int MONAI_CONDITION_VALUE = (DataOffset.MONAI_CONDITION_TYPE + 1);
    public const int MONAI_ACTION_TYPE = (DataOffset.MONAI_CONDITION_VALUE + 1);
    public const int MONAI_ACTION_SUMMON = (DataOffset.MONAI_ACTION_TYPE + 1);
    public const int MONAI_ACTION_VALUE = (DataOffset.MONAI_ACTION_SUMMON + 1);
    public const int MONAI_NEXT_AI = (DataOffset.MONAI_ACTION_VALUE + 1);
    /// <summary>
    /// MONSTER_TEXT_NAME and MONSTER_LEVEL are both 0. The monster chain starts from LEVEL and runs
    /// to PURE_VALUE at 51.
    /// </summary>
    public const int MONSTER_TEXT_NAME = 0;
    public const int MONSTER_LEVEL = 0;
    public const int MONSTER_SPRITE = (DataOffset.MONSTER_LEVEL + 1);
    public const int MONSTER_IMAGE = (DataOffset.MONSTER_SPRITE + 1);
    public const int MONSTER_CLASS = (DataOffset.MONSTER_IMAGE + 1);
    public const int MONSTER_ELEMENTS = (DataOffset.MONSTER_CLASS + 1);
    public const int MONSTER_TYPE = (DataOffset.MONSTER_ELEMENTS + 1);
    /// <summary>
    /// The first stat block runs from ATTACK 6 to EXP 12. The second block, ATTACK2 to EXP2,
    /// repeats the same seven names in the same order at 13 to 19, so each second-block index is
    /// the first-block index plus 7; for example, HP is 11 and HP2 is 18.
    /// </summary>
    public const int MONSTER_ATTACK = (DataOffset.MONSTER_TYPE + 1);
    public const int MONSTER_DEF = (DataOffset.MONSTER_ATTACK + 1);
    public const int MONSTER_CRI = (DataOffset.MONSTER_DEF + 1);
    public const int MONSTER_DOD = (DataOffset.MONSTER_CRI + 1);
    public const int MONSTER_HIT = (DataOffset.MONSTER_DOD + 1);
    public const int MONSTER_HP = (DataOffset.MONSTER_HIT + 1);
    public const int MONSTER_EXP = (DataOffset.MONSTER_HP + 1);
    public const int MONSTER_ATTACK2 = (DataOffset.MONSTER_EXP + 1);
    public const int MONSTER_DEF2 = (DataOffset.MONSTER_ATTACK2 + 1);
    public const int MONSTER_CRI2 = (DataOffset.MONSTER_DEF2 + 1);
    public const int MONSTER_DOD2 = (DataOffset.MONSTER_CRI2 + 1);
    public const int MONSTER_HIT2 = (DataOffset.MONSTER_DOD2 + 1);
    public const int MONSTER_HP2 = (DataOffset.MONSTER_HIT2 + 1);
    public const int MONSTER_EXP2 = (DataOffset.MONSTER_HP2 + 1);
    public const int MONSTER_MOVE_SPEED = (DataOffset.MONSTER_EXP2 + 1);
    public const int MONSTER_ATTACK_SPEED = (DataOffset.MONSTER_MOVE_SPEED + 1);
    public const int MONSTER_ATTACK_TYPE = (DataOffset.MONSTER_ATTACK_SPEED + 1);
    public const int MONSTER_ATTACK_RANGE = (DataOffset.MONSTER_ATTACK_TYPE + 1);
    public const int MONSTER_DISTANCE_MOVE = (DataOffset.MONSTER_ATTACK_RANGE + 1);
    public const int MONSTER_DISTANCE_SIZE = (DataOffset.MONSTER_DISTANCE_MOVE + 1);
    public const int MONSTER_ROAMING = (DataOffset.MONSTER_DISTANCE_SIZE + 1);
    public const int MONSTER_FOLLOW = (DataOffset.MONSTER_ROAMING + 1);
    public const int MONSTER_MOTION = (DataOffset.MONSTER_FOLLOW + 1);
    /// <summary>
    /// MONSTER_SKILL is 29 and spans three slots, 29 to 31, and MONSTER_AI is 32 and spans five, 32
    /// to 36, because the names after them add 3 and 5. DROPITEM therefore lands on 37. Changing
    /// either width moves every later monster index.
    /// </summary>
    public const int MONSTER_SKILL = (DataOffset.MONSTER_MOTION + 1);
    public const int MONSTER_AI = (DataOffset.MONSTER_SKILL + 3);
    public const int MONSTER_DROPITEM = (DataOffset.MONSTER_AI + 5);
    public const int MONSTER_COLLISIONX = (DataOffset.MONSTER_DROPITEM + 1);
    public const int MONSTER_COLLISIONY = (DataOffset.MONSTER_COLLISIONX + 1);
    public const int MONSTER_PET = (DataOffset.MONSTER_COLLISIONY + 1);
    public const int MONSTER_MAP = (DataOffset.MONSTER_PET + 1);
    public const int MONSTER_RECOGNIZE = (DataOffset.MONSTER_MAP + 1);
    public const int MONSTER_ZOOM = (DataOffset.MONSTER_RECOGNIZE + 1);
    public const int MONSTER_FACE = (DataOffset.MONSTER_ZOOM + 1);
    public const int MONSTER_RESPONSETIME = (DataOffset.MONSTER_FACE + 1);
    public const int MONSTER_TARGET_WIDTH = (DataOffset.MONSTER_RESPONSETIME + 1);
    public const int MONSTER_TARGET_HEIGHT = (DataOffset.MONSTER_TARGET_WIDTH + 1);
    /// <summary>
    /// The chain ends with ICON 48, PETCLASS 49, TARGET_TYPE 50 and PURE_VALUE 51.
    /// </summary>
    public const int MONSTER_ICON = (DataOffset.MONSTER_TARGET_HEIGHT + 1);
    public const int MONSTER_PETCLASS = (DataOffset.MONSTER_ICON + 1);
    public const int MONSTER_TARGET_TYPE = (DataOffset.MONSTER_PETCLASS + 1);
    public const int MONSTER_PURE_VALUE = (DataOffset.MONSTER_TARGET_TYPE + 1);
    /// <summary>
    /// Monster book indexes are MONCODE 0, AREA 1, SOUL 2 and MATERIAL 3, then the bonus triple
    /// TYPE 4, PER 5 and VALUE 6.
    /// </summary>
    public const int MONSTERBOOK_MONCODE = 0;
    public const int MONSTERBOOK_AREA = (DataOffset.MONSTERBOOK_MONCODE + 1);
    public const int MONSTERBOOK_SOUL = (DataOffset.MONSTERBOOK_AREA + 1);
    public const int MONSTERBOOK_MATERIAL = (DataOffset.MONSTERBOOK_SOUL + 1);
    public const int MONSTERBOOK_BONUS_TYPE = (DataOffset.MONSTERBOOK_MATERIAL + 1);
    public const int MONSTERBOOK_BONUS_PER = (DataOffset.MONSTERBOOK_BONUS_TYPE + 1);
    public const int MONSTERBOOK_BONUS_VALUE = (DataOffset.MONSTERBOOK_BONUS_PER + 1);
    /// <summary>
    /// Monster skill runs from TYPE 0 to CASTING 13. ATTACK is 6, the debuff triple TYPE, VALUE,
    /// TIME takes 7 to 9, and the buff triple takes 10 to 12.
    /// </summary>
    public const int MONSKILL_TYPE = 0;
    public const int MONSKILL_TARGET = (DataOffset.MONSKILL_TYPE + 1);
    public const int MONSKILL_ATTACK_RANGE = (DataOffset.MONSKILL_TARGET + 1);
    public const int MONSKILL_ATTACK_SIZE = (DataOffset.MONSKILL_ATTACK_RANGE + 1);
    public const int MONSKILL_STATE_CHECK = (DataOffset.MONSKILL_ATTACK_SIZE + 1);
    public const int MONSKILL_STATE_VALUE = (DataOffset.MONSKILL_STATE_CHECK + 1);
    public const int MONSKILL_ATTACK = (DataOffset.MONSKILL_STATE_VALUE + 1);
    public const int MONSKILL_DEBUFF_TYPE = (DataOffset.MONSKILL_ATTACK + 1);
    public const int MONSKILL_DEBUFF_VALUE = (DataOffset.MONSKILL_DEBUFF_TYPE + 1);
    public const int MONSKILL_DEBUFF_TIME = (DataOffset.MONSKILL_DEBUFF_VALUE + 1);
    public const int MONSKILL_BUFF_TYPE = (DataOffset.MONSKILL_DEBUFF_TIME + 1);
    public const int MONSKILL_BUFF_VALUE = (DataOffset.MONSKILL_BUFF_TYPE + 1);
    public const int MONSKILL_BUFF_TIME = (DataOffset.MONSKILL_BUFF_VALUE + 1);
    public const int MONSKILL_CASTING = (DataOffset.MONSKILL_BUFF_TIME + 1);
    /// <summary>
    /// NPC text is NAME 0 and TALK 1, separate from the NPC chain below, which runs from TYPE 0 to
    /// FACE 6.
    /// </summary>
    public const int NPC_TEXT_NAME = 0;
    public const int NPC_TEXT_TALK = (DataOffset.NPC_TEXT_NAME + 1);

    public const int NPC_TYPE = 0;
    public const int NPC_SPRITE = (DataOffset.NPC_TYPE + 1);
    public const int NPC_ROAMING = (DataOffset.NPC_SPRITE + 1);
    public const int NPC_MOVE_SPEED = (DataOffset.NPC_ROAMING + 1);
    public const int NPC_COLLISIONX = (DataOffset.NPC_MOVE_SPEED + 1);
    public const int NPC_COLLISIONY = (DataOffset.NPC_COLLISIONX + 1);
    public const int NPC_FACE = (DataOffset.NPC_COLLISIONY + 1);
    /// <summary>
    /// PAYMENT_CASHCODE and PET_TEXT_NAME are single indexes, both 0.
    /// </summary>
    public const int PAYMENT_CASHCODE = 0;
    public const int PET_TEXT_NAME = 0;

    public const int PET_MON_CODE = 0;
    public const int PET_KIND = (DataOffset.PET_MON_CODE + 1);
    public const int PET_MINCLASS = (DataOffset.PET_KIND + 1);
    public const int PET_MAXCLASS = (DataOffset.PET_MINCLASS + 1);
    public const int PET_ATTACK = (DataOffset.PET_MAXCLASS + 1);
    public const int PET_DEF = (DataOffset.PET_ATTACK + 1);
    public const int PET_PIERCE = (DataOffset.PET_DEF + 1);
    public const int PET_HP = (DataOffset.PET_PIERCE + 1);
    public const int PET_ZOOM = (DataOffset.PET_HP + 1);
    public const int PET_BATTLE_ZOOM = (DataOffset.PET_ZOOM + 1);
    /// <summary>
    /// PET_SKILL is 10 and spans three slots, 10 to 12, because PET_COST adds 3. COST is therefore
    /// 13, followed by COLLECT 14, AREA 15, BOOK 16 and ELEMENT 17.
    /// </summary>
    public const int PET_SKILL = (DataOffset.PET_BATTLE_ZOOM + 1);
    public const int PET_COST = (DataOffset.PET_SKILL + 3);
    public const int PET_COLLECT = (DataOffset.PET_COST + 1);
    public const int PET_AREA = (DataOffset.PET_COLLECT + 1);
    public const int PET_BOOK = (DataOffset.PET_AREA + 1);
    public const int PET_ELEMENT = (DataOffset.PET_BOOK + 1);

    /// <summary>
    /// Pet skill text is NAME 0 and DESC 1. The pet skill chain runs from TYPE 0 to ACTION 10, with
    /// the SPECIAL_ block, PROBABILITY, KIND, VALUE and TURN, at 5 to 8.
    /// </summary>
    public const int PETSKILL_TEXT_NAME = 0;
    public const int PETSKILL_TEXT_DESC = (DataOffset.PETSKILL_TEXT_NAME + 1);
    public const int PETSKILL_TYPE = 0;
    public const int PETSKILL_TARGET = (DataOffset.PETSKILL_TYPE + 1);
    public const int PETSKILL_TARGET_COUNT = (DataOffset.PETSKILL_TARGET + 1);
    public const int PETSKILL_VALUE = (DataOffset.PETSKILL_TARGET_COUNT + 1);
    public const int PETSKILL_VALUE_UNIT = (DataOffset.PETSKILL_VALUE + 1);
    public const int PETSKILL_SPECIAL_PROBABILITY = (DataOffset.PETSKILL_VALUE_UNIT + 1);
    public const int PETSKILL_SPECIAL_KIND = (DataOffset.PETSKILL_SPECIAL_PROBABILITY + 1);
    public const int PETSKILL_SPECIAL_VALUE = (DataOffset.PETSKILL_SPECIAL_KIND + 1);
    public const int PETSKILL_SPECIAL_TURN = (DataOffset.PETSKILL_SPECIAL_VALUE + 1);
    public const int PETSKILL_SKILL_MOVE = (DataOffset.PETSKILL_SPECIAL_TURN + 1);
    public const int PETSKILL_ACTION = (DataOffset.PETSKILL_SKILL_MOVE + 1);
    
    /// <summary>
    /// Pet food text is NAME 0 and DESC 1, and the pet food data below is ELEMENT 0 and EXP 1.
    /// </summary>
    public const int PETFOOD_TEXT_NAME = 0;
    public const int PETFOOD_TEXT_DESC = (DataOffset.PETFOOD_TEXT_NAME + 1);

    public const int PETFOOD_ELEMENT = 0;
    public const int PETFOOD_EXP = (DataOffset.PETFOOD_ELEMENT + 1);
    /// <summary>
    /// Play reward is CODE 0 and COUNT 1. POST_TEXT_NAME, below, is a single index, 0.
    /// </summary>
    public const int PLAY_REWARD_CODE = 0;
    public const int PLAY_REWARD_COUNT = (DataOffset.PLAY_REWARD_CODE + 1);

    public const int POST_TEXT_NAME = 0;

    /// <summary>
    /// Pure gate indexes are PUREVALUE 0, GATEKEY 1, DROPPET 2, GIVEEXP 3, DROPGOLD 4, ATTACK 5 and
    /// DEF 6.
    /// </summary>
    public const int PUREGATE_PUREVALUE = 0;
    public const int PUREGATE_GATEKEY = (DataOffset.PUREGATE_PUREVALUE + 1);
    public const int PUREGATE_DROPPET = (DataOffset.PUREGATE_GATEKEY + 1);
    public const int PUREGATE_GIVEEXP = (DataOffset.PUREGATE_DROPPET + 1);
    public const int PUREGATE_DROPGOLD = (DataOffset.PUREGATE_GIVEEXP + 1);
    public const int PUREGATE_ATTACK = (DataOffset.PUREGATE_DROPGOLD + 1);
    public const int PUREGATE_DEF = (DataOffset.PUREGATE_ATTACK + 1);

    /// <summary>
    /// Quest text is TITLE 0, DESC 1 and ITEMNAME 2.
    /// </summary>
    public const int QUEST_TEXT_TITLE = 0;
    public const int QUEST_TEXT_DESC = (DataOffset.QUEST_TEXT_TITLE + 1);
    public const int QUEST_TEXT_ITEMNAME = (DataOffset.QUEST_TEXT_DESC + 1);

    /// <summary>
    /// The quest chain runs from LEVEL 0 to TUTORIAL 17. The reward block is EXP 6, GOLD 7, SEED 8,
    /// ITEM 9 and ITEM_VALUE 10, followed by MAP 11, RESULTMAP 12, STARTNPC 13, RESULTNPC 14,
    /// NEXTQUEST 15 and CHAPTER 16.
    /// </summary>
    public const int QUEST_LEVEL = 0;
    public const int QUEST_MONLEVEL = (DataOffset.QUEST_LEVEL + 1);
    public const int QUEST_KIND = (DataOffset.QUEST_MONLEVEL + 1);
    public const int QUEST_RESULT = (DataOffset.QUEST_KIND + 1);
    public const int QUEST_RESULT_COUNT = (DataOffset.QUEST_RESULT + 1);
    public const int QUEST_PROBABILITY = (DataOffset.QUEST_RESULT_COUNT + 1);
    public const int QUEST_REWARDEXP = (DataOffset.QUEST_PROBABILITY + 1);
    public const int QUEST_REWARDGOLD = (DataOffset.QUEST_REWARDEXP + 1);
    public const int QUEST_REWARDSEED = (DataOffset.QUEST_REWARDGOLD + 1);
    public const int QUEST_REWARDITEM = (DataOffset.QUEST_REWARDSEED + 1);
    public const int QUEST_REWARDITEM_VALUE = (DataOffset.QUEST_REWARDITEM + 1);
    public const int QUEST_MAP = (DataOffset.QUEST_REWARDITEM_VALUE + 1);
    public const int QUEST_RESULTMAP = (DataOffset.QUEST_MAP + 1);
    public const int QUEST_STARTNPC = (DataOffset.QUEST_RESULTMAP + 1);
    public const int QUEST_RESULTNPC = (DataOffset.QUEST_STARTNPC + 1);
    public const int QUEST_NEXTQUEST = (DataOffset.QUEST_RESULTNPC + 1);
    public const int QUEST_CHAPTER = (DataOffset.QUEST_NEXTQUEST + 1);
    public const int QUEST_TUTORIAL = (DataOffset.QUEST_CHAPTER + 1);

    /// <summary>
    /// Quest reward starts with LEVEL 0, followed by five CODE/OPT pairs, W, M, C, AC and AS, at 1
    /// and 2, 3 and 4, 5 and 6, 7 and 8, and 9 and 10. Every CODE is odd, and its OPT is the next
    /// index.
    /// </summary>
    public const int QUEST_REWARD_LEVEL = 0;
    public const int QUEST_REWARD_W_CODE = (DataOffset.QUEST_REWARD_LEVEL + 1);
    public const int QUEST_REWARD_W_OPT = (DataOffset.QUEST_REWARD_W_CODE + 1);
    public const int QUEST_REWARD_M_CODE = (DataOffset.QUEST_REWARD_W_OPT + 1);
    public const int QUEST_REWARD_M_OPT = (DataOffset.QUEST_REWARD_M_CODE + 1);
    public const int QUEST_REWARD_C_CODE = (DataOffset.QUEST_REWARD_M_OPT + 1);
    public const int QUEST_REWARD_C_OPT = (DataOffset.QUEST_REWARD_C_CODE + 1);
    public const int QUEST_REWARD_AC_CODE = (DataOffset.QUEST_REWARD_C_OPT + 1);
    public const int QUEST_REWARD_AC_OPT = (DataOffset.QUEST_REWARD_AC_CODE + 1);
    public const int QUEST_REWARD_AS_CODE = (DataOffset.QUEST_REWARD_AC_OPT + 1);
    public const int QUEST_REWARD_AS_OPT = (DataOffset.QUEST_REWARD_AS_CODE + 1);
 
    /// <summary>
    /// Reward indexes are TYPE 0, COMPLETE 1, CODE 2, COUNT 3, POST_CODE 4 and CASH_STORE 5.
    /// </summary>
    public const int REWARD_TYPE = 0;
    public const int REWARD_COMPLETE = (DataOffset.REWARD_TYPE + 1);
    public const int REWARD_CODE = (DataOffset.REWARD_COMPLETE + 1);
    public const int REWARD_COUNT = (DataOffset.REWARD_CODE + 1);
    public const int REWARD_POST_CODE = (DataOffset.REWARD_COUNT + 1);
    public const int REWARD_CASH_STORE = (DataOffset.REWARD_POST_CODE + 1);

    /// <summary>
    /// Skill text is NAME 0, DESC 1 and SIMPLE 2.
    /// </summary>
    public const int SKILL_TEXT_NAME = 0;
    public const int SKILL_TEXT_DESC = (DataOffset.SKILL_TEXT_NAME + 1);
    public const int SKILL_TEXT_SIMPLE = (DataOffset.SKILL_TEXT_DESC + 1);

    /// <summary>
    /// The skill chain steps by 1 from CHAR 0 to LEVEL_CASTING 32. NATTACK, LATTACK and MATTACK
    /// take 10 to 12. The debuff and buff blocks, each TYPE, PER, VALUE and TIME, take 13 to 16 and
    /// 17 to 20, and the passive TYPE, PER and VALUE take 21 to 23.
    /// </summary>
    public const int SKILL_CHAR = 0;
    public const int SKILL_LEVEL = (DataOffset.SKILL_CHAR + 1);
    public const int SKILL_TYPE = (DataOffset.SKILL_LEVEL + 1);
    public const int SKILL_COOLTIME = (DataOffset.SKILL_TYPE + 1);
    public const int SKILL_TARGET = (DataOffset.SKILL_COOLTIME + 1);
    public const int SKILL_ATTACK_RANGE = (DataOffset.SKILL_TARGET + 1);
    public const int SKILL_ATTACK_SIZE = (DataOffset.SKILL_ATTACK_RANGE + 1);
    public const int SKILL_STATECHECK = (DataOffset.SKILL_ATTACK_SIZE + 1);
    /// <summary>
    /// SKILL_CHECAK_VALUE is 8, directly after STATECHECK 7.
    /// </summary>
    public const int SKILL_CHECAK_VALUE = (DataOffset.SKILL_STATECHECK + 1);
    public const int SKILL_USEMP = (DataOffset.SKILL_CHECAK_VALUE + 1);
    public const int SKILL_NATTACK = (DataOffset.SKILL_USEMP + 1);
    public const int SKILL_LATTACK = (DataOffset.SKILL_NATTACK + 1);
    public const int SKILL_MATTACK = (DataOffset.SKILL_LATTACK + 1);
    public const int SKILL_DEBUFF_TYPE = (DataOffset.SKILL_MATTACK + 1);
    public const int SKILL_DEBUFF_PER = (DataOffset.SKILL_DEBUFF_TYPE + 1);
    public const int SKILL_DEBUFF_VALUE = (DataOffset.SKILL_DEBUFF_PER + 1);
    public const int SKILL_DEBUFF_TIME = (DataOffset.SKILL_DEBUFF_VALUE + 1);
    public const int SKILL_BUFF_TYPE = (DataOffset.SKILL_DEBUFF_TIME + 1);
    public const int SKILL_BUFF_PER = (DataOffset.SKILL_BUFF_TYPE + 1);
    public const int SKILL_BUFF_VALUE = (DataOffset.SKILL_BUFF_PER + 1);
    public const int SKILL_BUFF_TIME = (DataOffset.SKILL_BUFF_VALUE + 1);
    public const int SKILL_PASSIVE_TYPE = (DataOffset.SKILL_BUFF_TIME + 1);
    public const int SKILL_PASSIVE_PER = (DataOffset.SKILL_PASSIVE_TYPE + 1);
    public const int SKILL_PASSIVE_VALUE = (DataOffset.SKILL_PASSIVE_PER + 1);
    public const int SKILL_CASTING = (DataOffset.SKILL_PASSIVE_VALUE + 1);
    /// <summary>
    /// The LEVEL_ block begins at SKILL_LEVEL_SIZE 25 and ends at LEVEL_CASTING 32. SKILL_LEVEL, at
    /// 1, is a different index despite the shared prefix.
    /// </summary>
    public const int SKILL_LEVEL_SIZE = (DataOffset.SKILL_CASTING + 1);
    public const int SKILL_LEVEL_USEMP = (DataOffset.SKILL_LEVEL_SIZE + 1);
    public const int SKILL_LEVEL_ATTACK = (DataOffset.SKILL_LEVEL_USEMP + 1);
    public const int SKILL_LEVEL_DEBUFF_VALUE = (DataOffset.SKILL_LEVEL_ATTACK + 1);
    public const int SKILL_LEVEL_DEBUFF_TIME = (DataOffset.SKILL_LEVEL_DEBUFF_VALUE + 1);
    public const int SKILL_LEVEL_BUFF_VALUE = (DataOffset.SKILL_LEVEL_DEBUFF_TIME + 1);
    public const int SKILL_LEVEL_BUFF_TIME = (DataOffset.SKILL_LEVEL_BUFF_VALUE + 1);
    public const int SKILL_LEVEL_CASTING = (DataOffset.SKILL_LEVEL_BUFF_TIME + 1);

    /// <summary>
    /// SHOP_ITEMCODE 0, BUNDLE 1 and COST 2 form a prefix that the SEEDSHOP_ names extend, so
    /// SEEDSHOP_TYPE is 3 and SEEDSHOP_ITEM_GRADE is 8.
    /// </summary>
    public const int SHOP_ITEMCODE = 0;
    public const int SHOP_BUNDLE = (DataOffset.SHOP_ITEMCODE + 1);
    public const int SHOP_COST = (DataOffset.SHOP_BUNDLE + 1);
    public const int SEEDSHOP_TYPE = (DataOffset.SHOP_COST + 1);
    public const int SEEDSHOP_BONUS = (DataOffset.SEEDSHOP_TYPE + 1);
    public const int SEEDSHOP_COST_TYPE = (DataOffset.SEEDSHOP_BONUS + 1);
    public const int SEEDSHOP_PAY_INDEX = (DataOffset.SEEDSHOP_COST_TYPE + 1);
    public const int SEEDSHOP_AD_KIND = (DataOffset.SEEDSHOP_PAY_INDEX + 1);
    public const int SEEDSHOP_ITEM_GRADE = (DataOffset.SEEDSHOP_AD_KIND + 1);

    /// <summary>
    /// The summon chain runs from KIND 0 to TARGET_HEIGHT 14. Unlike the monster chain,
    /// SUMMON_SKILL (9) and SUMMON_AI (10) are single slots, so names shared with monsters land at
    /// different indexes; for example, COLLISIONX is 11 here and 38 for monsters.
    /// </summary>
    public const int SUMMON_KIND = 0;
    public const int SUMMON_LEVEL = (DataOffset.SUMMON_KIND + 1);
    public const int SUMMON_TYPE = (DataOffset.SUMMON_LEVEL + 1);
    public const int SUMMON_MOVE_SPEED = (DataOffset.SUMMON_TYPE + 1);
    public const int SUMMON_ATTACK_SPEED = (DataOffset.SUMMON_MOVE_SPEED + 1);
    public const int SUMMON_ATTACK_TYPE = (DataOffset.SUMMON_ATTACK_SPEED + 1);
    public const int SUMMON_ATTACK_RANGE = (DataOffset.SUMMON_ATTACK_TYPE + 1);
    public const int SUMMON_DISTANCE_MOVE = (DataOffset.SUMMON_ATTACK_RANGE + 1);
    public const int SUMMON_DISTANCE_SIZE = (DataOffset.SUMMON_DISTANCE_MOVE + 1);
    public const int SUMMON_SKILL = (DataOffset.SUMMON_DISTANCE_SIZE + 1);
    public const int SUMMON_AI = (DataOffset.SUMMON_SKILL + 1);
    public const int SUMMON_COLLISIONX = (DataOffset.SUMMON_AI + 1);
    public const int SUMMON_COLLISIONY = (DataOffset.SUMMON_COLLISIONX + 1);
    public const int SUMMON_TARGET_WIDTH = (DataOffset.SUMMON_COLLISIONY + 1);
    public const int SUMMON_TARGET_HEIGHT = (DataOffset.SUMMON_TARGET_WIDTH + 1);

    /// <summary>
    /// Subquest text is TITLE 0, DESC 1 and SIMPLE 2.
    /// </summary>
    public const int SUBQUEST_TEXT_TITLE = 0;
    public const int SUBQUEST_TEXT_DESC = (DataOffset.SUBQUEST_TEXT_TITLE + 1);
    public const int SUBQUEST_TEXT_SIMPLE = (DataOffset.SUBQUEST_TEXT_DESC + 1);

    /// <summary>
    /// The subquest chain matches the quest chain up to REWARDGOLD 7, then leaves out the seed,
    /// item and result-map entries. SUBQUEST_MAP is 8 where QUEST_MAP is 11, STARTNPC is 9 and
    /// CHAPTER is 10, so quest and subquest names differ past index 7.
    /// </summary>
    public const int SUBQUEST_LEVEL = 0;
    public const int SUBQUEST_MONLEVEL = (DataOffset.SUBQUEST_LEVEL + 1);
    public const int SUBQUEST_KIND = (DataOffset.SUBQUEST_MONLEVEL + 1);
    public const int SUBQUEST_RESULT = (DataOffset.SUBQUEST_KIND + 1);
    public const int SUBQUEST_RESULT_COUNT = (DataOffset.SUBQUEST_RESULT + 1);
    public const int SUBQUEST_PROBABILITY = (DataOffset.SUBQUEST_RESULT_COUNT + 1);
    public const int SUBQUEST_REWARDEXP = (DataOffset.SUBQUEST_PROBABILITY + 1);
    public const int SUBQUEST_REWARDGOLD = (DataOffset.SUBQUEST_REWARDEXP + 1);
    public const int SUBQUEST_MAP = (DataOffset.SUBQUEST_REWARDGOLD + 1);
    public const int SUBQUEST_STARTNPC = (DataOffset.SUBQUEST_MAP + 1);
    public const int SUBQUEST_CHAPTER = (DataOffset.SUBQUEST_STARTNPC + 1);

    /// <summary>
    /// VIP_TXT_BENEFIT and VIP_LEVEL are both 0. The VIP chain is LEVEL 0, PAYMENT 1, BENEFIT_TYPE
    /// 2, BENEFIT_VALUE 3 and BENEFIT_DISPLAY 4.
    /// </summary>
    public const int VIP_TXT_BENEFIT = 0; 
    public const int VIP_LEVEL = 0;
    public const int VIP_PAYMENT = (DataOffset.VIP_LEVEL + 1);
    public const int VIP_BENEFIT_TYPE = (DataOffset.VIP_PAYMENT + 1);
    public const int VIP_BENEFIT_VALUE = (DataOffset.VIP_BENEFIT_TYPE + 1);
    public const int VIP_BENEFIT_DISPLAY = (DataOffset.VIP_BENEFIT_VALUE + 1);

    /// <summary>
    /// VIP_REWARD_CODE starts at 1 rather than 0, so the pair is CODE 1 and VALUE 2, and no
    /// VIP_REWARD_ name refers to index 0.
    /// </summary>
    public const int VIP_REWARD_CODE = 1;
    public const int VIP_REWARD_VALUE = (DataOffset.VIP_REWARD_CODE + 1);

    /// <summary>
    /// Skill enchant is LEARN 0 and COST 1, and equip info below is TYPE 0 and BASE 1.
    /// </summary>
    public const int SKILL_ENCHANT_LEARN = 0;
    public const int SKILL_ENCHANT_COST = (DataOffset.SKILL_ENCHANT_LEARN + 1);

    public const int EQUIPINFO_TYPE = 0;
    public const int EQUIPINFO_BASE = (DataOffset.EQUIPINFO_TYPE + 1);

    /// <summary>
    /// Attack info is COUNT 0 and PER 1.
    /// </summary>
    public const int ATTACKINFO_COUNT = 0;
    public const int ATTACKINFO_PER = (DataOffset.ATTACKINFO_COUNT + 1);
    /// <summary>
    /// Battle reward starts with MIN 0 and MAX 1, then two CODE/COUNT pairs at 2 and 3 and at 4 and
    /// 5, and POST at 6.
    /// </summary>
    public const int BATTLE_REWARD_MIN = 0;
    public const int BATTLE_REWARD_MAX = (DataOffset.BATTLE_REWARD_MIN + 1);
    public const int BATTLE_REWARD_CODE = (DataOffset.BATTLE_REWARD_MAX + 1);
    public const int BATTLE_REWARD_COUNT = (DataOffset.BATTLE_REWARD_CODE + 1);
    public const int BATTLE_REWARD_CODE2 = (DataOffset.BATTLE_REWARD_COUNT + 1);
    public const int BATTLE_REWARD_COUNT2 = (DataOffset.BATTLE_REWARD_CODE2 + 1);
    public const int BATTLE_REWARD_POST = (DataOffset.BATTLE_REWARD_COUNT2 + 1);
    /// <summary>
    /// Pure engine indexes are CODE 0, COUNT 1, PURE_CHANCE 2 and BATTERY_CHANCE 3.
    /// </summary>
    public const int PUREENGINE_CODE = 0;
    public const int PUREENGINE_COUNT = (DataOffset.PUREENGINE_CODE + 1);
    public const int PUREENGINE_PURE_CHANCE = (DataOffset.PUREENGINE_COUNT + 1);
    public const int PUREENGINE_BATTERY_CHANCE = (DataOffset.PUREENGINE_PURE_CHANCE + 1);

    /// <summary>
    /// Rank reward starts with GRADE_CODE 0 and POST_CODE 1, then CODE1/VALUE1 at 2 and 3 and
    /// CODE2/VALUE2 at 4 and 5.
    /// </summary>
    public const int RANK_REWARD_GRADE_CODE = 0;
    public const int RANK_REWARD_POST_CODE = (DataOffset.RANK_REWARD_GRADE_CODE + 1);
    public const int RANK_REWARD_CODE1 = (DataOffset.RANK_REWARD_POST_CODE + 1);
    public const int RANK_REWARD_VALUE1 = (DataOffset.RANK_REWARD_CODE1 + 1);
    public const int RANK_REWARD_CODE2 = (DataOffset.RANK_REWARD_VALUE1 + 1);
    public const int RANK_REWARD_VALUE2 = (DataOffset.RANK_REWARD_CODE2 + 1);

    /// <summary>
    /// Special store indexes are CHANCE 0, ITEMCODE 1, ITEMCOUNT 2 and ITEMCOST 3.
    /// </summary>
    public const int SPECIAL_STORE_CHANCE = 0;
    public const int SPECIAL_STORE_ITEMCODE = (DataOffset.SPECIAL_STORE_CHANCE + 1);
    public const int SPECIAL_STORE_ITEMCOUNT = (DataOffset.SPECIAL_STORE_ITEMCODE + 1);
    public const int SPECIAL_STORE_ITEMCOST = (DataOffset.SPECIAL_STORE_ITEMCOUNT + 1);
}

//=================================================

public class DataType
{
    /// <summary>
    /// DataType codes repeat across groups: AI, AVATAR and BATTLE_GRADE are all 0, as are many
    /// single-member names below. A value alone therefore does not identify its group, and a check
    /// is only meaningful against names from the same group.
    /// </summary>
    public const int AI = 0;
    public const int AVATAR = 0;
    public const int BATTLE_GRADE = 0;
  
    /// <summary>
    /// Boss dungeon codes are NORMAL 0 and HARD 1.
    /// </summary>
    public const int BOSS_DUNGEON_NORMAL = 0;
    public const int BOSS_DUNGEON_HARD = 1;
    /// <summary>
    /// The five cost codes are SEED 0, GOLD 1, ITEM 2, EMERALD 3 and PURE 4. COST_DEFINE, also 0,
    /// is a separate single name.
    /// </summary>
    public const int COST_SEED = 0;
    public const int COST_GOLD = 1;
    public const int COST_ITEM = 2;
    public const int COST_EMERALD = 3;
    public const int COST_PURE = 4;
    public const int COST_DEFINE = 0;
    /// <summary>
    /// Equip part codes run from WEAPON 0 to ARMLET 6, seven in all. EQUIP_OPTION follows and is 0
    /// again, so it equals EQUIP_WEAPON.
    /// </summary>
    public const int EQUIP_WEAPON = 0;
    public const int EQUIP_HELMET = 1;
    public const int EQUIP_ARMOR = 2;
    public const int EQUIP_GLOVES = 3;
    public const int EQUIP_BOOTS = 4;
    public const int EQUIP_RING = 5;
    public const int EQUIP_ARMLET = 6;
    public const int EQUIP_OPTION = 0;
    /// <summary>
    /// EXP codes are CHARACTER 0, PET 1 and GUILD 2.
    /// </summary>
    public const int EXP_CHARACTER = 0;
    public const int EXP_PET = 1;
    public const int EXP_GUILD = 2;
    /// <summary>
    /// The expand codes are INVEN 0 and BLESSING 1, and the func codes below are USE 0 and ETC 1.
    /// </summary>
    public const int EXPAND_INVEN = 0;
    public const int EXPAND_BLESSING = 1;
    public const int FUNC_USE = 0;
    public const int FUNC_ETC = 1;
    public const int ITEMGROW = 0;
    public const int PETGROW = 1;

    public const int HALFBODY = 0;
    public const int HOUSE_THEME = 0;
    public const int HOUSE_FURNITURE = 1;
    public const int INFINITE = 0;
    public const int MAP = 0;
    /// <summary>
    /// Mission codes are EVENT 0, DAILY 1, WEEK 2, MONTH 3 and HONOR 4.
    /// </summary>
    public const int MISSION_EVENT = 0;
    public const int MISSION_DAILY = 1;
    public const int MISSION_WEEK = 2;
    public const int MISSION_MONTH = 3;
    public const int MISSION_HONOR = 4;
    public const int MONSTER_COLLECTION = 0;
    public const int OBJECT = 0;
    /// <summary>
    /// Payment codes run from SEED 0 to MARTIN 4.
    /// </summary>
    public const int PAYMENT_SEED = 0;
    public const int PAYMENT_AMOUNT = 1;
    public const int PAYMENT_XMAS = 2;
    public const int PAYMENT_BOSS_PET = 3;
    public const int PAYMENT_MARTIN = 4;

    /// <summary>
    /// PETISLAND is 0, and the seven pet food codes follow at 1 to 7, WIND through DARK, so no pet
    /// food code is 0.
    /// </summary>
    public const int PETISLAND = 0;
    public const int PETFOOD_WIND = 1;
    public const int PETFOOD_EARTH = 2;
    public const int PETFOOD_FOREST = 3;
    public const int PETFOOD_WATER = 4;
    public const int PETFOOD_FIRE = 5;
    public const int PETFOOD_LIGHT = 6;
    public const int PETFOOD_DARK = 7;

    /// <summary>
    /// Play reward codes are PVP 0 and PETBATTLE 1, the same order the rank reward codes use below.
    /// </summary>
    public const int PLAY_REWARD_PVP = 0;
    public const int PLAY_REWARD_PETBATTLE = 1;
    public const int POST = 0;
    public const int PURE_ENGINE = 0;
    /// <summary>
    /// Quest codes run from MAIN 0 to HONOR 4. QUEST_HONOR and MISSION_HONOR are both 4, but they
    /// belong to different groups.
    /// </summary>
    public const int QUEST_MAIN = 0;
    public const int QUEST_SUB = 1;
    public const int QUEST_MISSION = 2;
    public const int QUEST_ACHIVEMENT = 3;
    public const int QUEST_HONOR = 4;
    public const int QUEST_REWARD = 0;
    public const int REWARD = 0;
    /// <summary>
    /// Seed shop codes are GOOGLE 0 and MYCARD 1.
    /// </summary>
    public const int SEEDSHOP_GOOGLE = 0;
    public const int SEEDSHOP_MYCARD = 1;
    /// <summary>
    /// Shop codes are SPECIAL 0, GUILD 1, FUNC 2 and EQUIP 3.
    /// </summary>
    public const int SHOP_SPECIAL = 0;
    public const int SHOP_GUILD = 1;
    public const int SHOP_FUNC = 2;
    public const int SHOP_EQUIP = 3;
    /// <summary>
    /// Skill codes are CHARACTER 0, PET 1, GUILD 2 and RANKER 3.
    /// </summary>
    public const int SKILL_CHARACTER = 0;
    public const int SKILL_PET = 1;
    public const int SKILL_GUILD = 2;
    public const int SKILL_RANKER = 3;
    public const int TILE = 0;
    /// <summary>
    /// Time dungeon codes are EXP 0 and GOLD 1.
    /// </summary>
    public const int TIME_DUNGEON_EXP = 0;
    public const int TIME_DUNGEON_GOLD = 1;

    /// <summary>
    /// Unit codes run from CHARACTER 0 to NPC 4, and then UNIT_ME jumps to 9. The codes are not
    /// contiguous, so a 0-to-4 range check leaves UNIT_ME out.
    /// </summary>
    public const int UNIT_CHARACTER = 0;
    public const int UNIT_MONSTER = 1;
    public const int UNIT_SUMMON = 2;
    public const int UNIT_PET = 3;
    public const int UNIT_NPC = 4;
    public const int UNIT_ME = 9;
    /// <summary>
    /// Effect codes are GUILD 0, BOSS 1, PURE 2 and SCRIPT 3.
    /// </summary>
    public const int EFFECT_GUILD = 0;
    public const int EFFECT_BOSS = 1;
    public const int EFFECT_PURE = 2;
    public const int EFFECT_SCRIPT = 3;

    public const int SKILL_ENCHANT_CHARACTER = 0;
    public const int EQUIPINFO = 0;
    public const int WING = 0;
    /// <summary>
    /// VIP codes are VIP 0, FIRST_REWARD 1 and DAILY_REWARD 2.
    /// </summary>
    public const int VIP = 0;
    public const int VIP_FIRST_REWARD = 1;
    public const int VIP_DAILY_REWARD = 2;

    /// <summary>
    /// Attack info codes are NORMAL 0 and SKILL 1.
    /// </summary>
    public const int ATTACKINFO_NORMAL = 0;
    public const int ATTACKINFO_SKILL = 1;
    public const int BATTLE_REWARD = 0;
    public const int PUREENGINE = 0;
    public const int RANK_REWARD_PVP = 0;
    public const int RANK_REWARD_PETBATTLE = 1;
    public const int COUNTRY_NORMAL = 0;
    /// <summary>
    /// Guild reward codes are EXP 0 and MEDAL 1.
    /// </summary>
    public const int GUILD_REWARD_EXP = 0;
    public const int GUILD_REWARD_MEDAL = 1;
    /// <summary>
    /// BUFF_SPECAIL is 0 and is the last code in the class.
    /// </summary>
    public const int BUFF_SPECAIL = 0;
}
