/*
 * Named integer codes, one class for each of the chat, town, raid and game groups, held as public
 * const int fields alongside a few nested enums. The const values are distinct within each class
 * but not across classes. For example, 101 is both ProtocolRaidServer.GUILD_ENTER and
 * ProtocolGameServer.UPDATE_CHARACTER, and 103 is both the raid GUILD_INFO and the game
 * UPDATE_QUEST. A number therefore only has one meaning when read together with its class. The
 * classes have no access modifier, so they are internal to this assembly.
 */
namespace server
{
/// <summary>
/// Chat codes form one contiguous run from 2001 to 2007. LOGIN here is 2001 while
/// ProtocolGameServer.LOGIN is 1, so always keep the class name when referring to LOGIN.
/// </summary>
class ProtocolChatServer
{
    public const int LOGIN = 2001;
    public const int CHAT_MESSAGE = 2002;
    public const int CHANGE_CHANNEL = 2003;
    public const int LEAVE = 2004;
    public const int NOTICE = 2005;
    public const int USER_KICK = 2006;
    public const int USER_MESSAGE = 2007;

}
/// <summary>
/// Town codes run from 3001 to 3003. Placing the MESSAGETYPE enum between them has no effect on the
/// const values.
/// </summary>
class ProtocolTownServer
{
    public const int TOWN_SERVER_LOGIN = 3001;
    /// <summary>
    /// Members take implicit values in declaration order, TYPE_ENTRANCE = 0 and TYPE_USERINFO = 1,
    /// so inserting or reordering members renumbers them.
    /// </summary>
    public enum MESSAGETYPE
    {
        TYPE_ENTRANCE,
        TYPE_USERINFO
    };
    public const int TOWN_SERVER_MESSAGE = 3002;
    public const int TOWN_SERVER_LEAVE = 3003;

}
/// <summary>
/// Raid codes are 1000 and 1003 to 1016 with gaps, plus a separate block from 101 to 104 whose
/// values overlap codes in ProtocolGameServer.
/// </summary>
class ProtocolRaidServer
{
    public const int RAID_SERVER = 1000;
    /// <summary>
    /// Implicit values 0, 1 and 2 in declaration order. The trailing comma after the last member is
    /// legal C# and adds no member.
    /// </summary>
    public enum USERKIND
    {
        KIND_USER_HERO,
        KIND_USER_MONSTER,
        KIND_USER_SUMMON,
    };
    public const int CREATE_ROOM = 1003;
    public const int ENTER_ROOM = 1004;
    public const int ROOM_STATUS = 1005;
    public const int START = 1006;
    public const int USER_INFO = 1007;
    public const int USER_DIE = 1008;
    public const int LEAVE_ROOM = 1010;
    public const int WAIT_INFO = 1011;
    public const int RAID_END = 1012;
    public const int HP_INFO = 1016;

    /// <summary>
    /// These four codes sit far below the rest of this class, inside the range ProtocolGameServer
    /// also uses for its own codes.
    /// </summary>
    public const int GUILD_ENTER = 101;
    public const int GUILD_POS = 102;
    public const int GUILD_INFO = 103;
    public const int GUILD_ACTION = 104;
}

/// <summary>
/// Game codes come in several ranges: 1 to 5 and 11 at the low end, then a dense block from 100 to
/// 194 that skips a few numbers, then widely spaced codes from 10001 up to 1000001. The largest
/// still fits comfortably in an int.
/// </summary>
class ProtocolGameServer
{
    public const int LOGIN = 1;
    public const int CHARACTER_LIST = 2;
    public const int CREATE_CHARACTER = 3;
    public const int ENTER_CHARACTER = 4;
    public const int DELETE_CHARACTER = 5;
    public const int GLOBAL_LOGIN = 11;

    public const int IN_GAME_MESSAGE = 100;
    public const int UPDATE_CHARACTER = 101;
    public const int ADD_PET_EXP = 102;
    public const int UPDATE_QUEST = 103;
    public const int FRIEND_REMOVE = 104;
    public const int HOT_KEY = 105;
    public const int FRIEND_LIST = 106;
    public const int FRIEND_SEARCH = 107;
    public const int FRIEND_MOD = 108;
    public const int ITEM_EQUIP = 109;
    public const int PET_EQUIP = 110;
    public const int ITEM_ENCHANT = 111;
    public const int ITEM_COMPOSE = 112;
    public const int ITEM_SMELT = 113;
    public const int ITEM_TRANSCENDENCE = 114;
    public const int PET_ENCHANT = 115;
    public const int PET_COMPOSE = 116;
    public const int PET_EVOLUTION = 117;
    public const int PET_TRANSCENDENCE = 118;
    public const int MAP_MOVE = 119;
    public const int KILL_MONSTER = 120;
    public const int DROP_ITEM = 121;
    public const int SELL_ITEM = 122;
    public const int SHOP_BUY = 123;
    public const int CLASS_CHANGE = 124;
    public const int BATTLE_INFO = 125;
    public const int BATTLE_ENTER = 126;
    public const int BATTLE_END = 127;
    public const int BATTLE_PET_INFO = 129;
    public const int BATTLE_PET_ENTER = 130;
    public const int BATTLE_PET_END = 131;
    public const int EXPAND_INVEN = 132;
    public const int PURE_ENGIN = 133;
    public const int PURE_GATE = 134;
    public const int TOWER_INFO = 135;
    public const int TOWER_ENTER = 136;
    public const int TOWER_END = 137;
    public const int TOWER_RANK = 138;
    public const int DUNGEON_ENTER = 139;
    public const int DUNGEON_END = 140;
    public const int BATTLE_RANK = 141;
    public const int BATTLE_PET_RANK = 142;
    public const int USE_ITEM = 143;
    public const int POST_LIST = 144;
    public const int POST_RECV = 145;
    public const int BATTLE_ENTER_REWARD = 146;
    public const int REVIVAL = 148;
    public const int REWARD_INFO = 149;
    public const int REWARD_RECEIVE = 150;
    public const int GUILD_CREATE = 151;
    public const int GUILD_JOIN = 152;
    public const int GUILD_INFO = 153;
    public const int GUILD_RECOMMEND_LIST = 154;
    public const int GUILD_SEARCH = 155;
    public const int GUILD_USER_LIST = 156;
    public const int GUILD_FLAG_MOD = 157;
    public const int GUILD_MOD = 158;
    public const int GUILD_RANK_LIST = 159;
    public const int SUB_QUEST_INFO = 160;
    public const int SUB_QUEST_MOD = 161;
    public const int SUB_QUEST_UPDATE = 162;
    public const int DUNGEON_ADD_PET_LOTTERY = 163;
    public const int PET_FOOD = 164;
    public const int MULTI_SELL = 165;
    public const int MISSION_UPDATE = 166;
    public const int MISSION_REWARD = 167;
    public const int COMPLETE_QUEST = 168;
    public const int WEEKTODAY_INFO = 169;
    public const int ITEMOPTION_CHANGE = 170;
    public const int OTHERCHAR_INFO = 171;
    public const int ITEM_BREAK = 173;
    public const int SKILL_ENCHANT = 174;
    public const int INVEST_STAT = 175;
    public const int ITEM_ADVANCE = 176;
    public const int BATTLE_END_GET_ENEMY = 177;
    public const int BATTLE_PET_END_GET_ENEMY = 178;
    public const int GUILD_BATTLE_END_GET_ENEMY = 179;
    public const int REFRESH_SEED = 180;
    public const int EVENT = 181;
    public const int VIP_DAILY_REWARD = 182;
    public const int EVENT_RANK_LIST = 183;
    public const int STAT_INIT = 184;
    public const int GUILD_BATTLE_INFO = 185;
    public const int GUILD_BATTLE_ENTER = 186;
    public const int GUILD_BATTLE_END = 187;
    public const int GUILD_BATTLE_RANK_LIST = 188;
    public const int GAME_MODE_CHANGE = 189;
    public const int SPECIAL_STORE_BUY = 190;
    public const int GUILD_THEME_MOD = 191;
    public const int GUILD_FURNITURE_MOD = 192;
    public const int GUILD_STORE_BUY = 193;
    public const int GUILD_SKILL_INVEST = 194;
    public const int USER_COUNT = 10001;
    public const int CHECK_SERVER = 10002;

    /// <summary>
    /// Private, so visible only inside ProtocolGameServer. Its values 100 and 101 repeat
    /// IN_GAME_MESSAGE and UPDATE_CHARACTER, but being an enum type they need a cast before
    /// comparing with those ints.
    /// </summary>
    private enum GAME
    {
        TEST_PROTOCOL1 = 100,
        TEST_PROTOCOL2 = 101
    };

    public const int HACK_USER = 20001;
    public const int MOD_USER = 20002;
    public const int DELETE_ACCOUNT = 30001;
    public const int BIND_ACCOUNT = 30002;
    public const int KICK_USER = 1000001;
}
}
