/// <summary>
/// Holds the integer category numbers that data lookups take as their category argument, as
/// CostHelper does when it passes COST_DEFINE (29) to DataUtil.GetCount and DataUtil.GetInfo. The
/// numbers are not contiguous: they run from 0 to 27, then jump to 29 and 30, then 32 to 43, and
/// then to sparse values such as 50, 70 to 72, 100, 111 and 200, with no two constants sharing a
/// value. A new category needs a number that none of these already uses.
/// </summary>
public class DataCate {
    public const int NONE = 0;
    public const int EQUIP = 1;
    public const int WING = 2;
    public const int AVATAR = 3;
    public const int FUNC = 4;
    public const int EQUIP_OPTION = 5;
    public const int UNIT = 6;

    /// <summary>
    /// 메인 퀘스트 보상 데이타
    /// </summary>
    public const int QUEST = 7;
    public const int MAP = 8;
    public const int AI = 9;
    public const int PAYMENT = 10;
    public const int SHOP = 11;
    public const int SKILL = 12;
    /// <summary>
    /// 1회 한정 보상 데이타
    /// </summary>
    public const int QUEST_REWARD = 13;
    public const int TILE = 14;
    public const int OBJECT = 15;
    public const int COST = 16;
    public const int POST = 17;
    public const int MISSION = 18;
    public const int REWARD = 19;
    public const int MONSTER_COLLECTION = 20;
    public const int INFINITE = 21;
    public const int HALFBODY = 22;
    public const int EXPAND_INVEN = 23;
    public const int EFFECT = 24;
    public const int HOUSE = 25;
    public const int GROW = 26;
    public const int EXP = 27;
    public const int COST_DEFINE = 29;
    public const int PLAY_REWARD = 30;
    public const int VIP = 32;
    public const int PETFOOD = 33;
    public const int SKILLENCHANT = 34;
    public const int EQUIPINFO = 35;
    public const int SERVERLIST = 36;
    public const int BATTLE_GRADE = 37;
    public const int ATTACKINFO = 38;
    public const int BATTLE_REWARD = 39;
    public const int SEEDSHOP = 40;
    public const int GOOGLE_ACHIEVEMENT = 41;
    public const int GUILD_REWARD = 42;
    public const int BUFF = 43;
    public const int COUPON = 50;
    public const int BOSS_DUNGEON = 70;
    public const int PET_ISLAND = 71;
    public const int TIME_DUNGEON = 72;
    public const int RANK_REWARD = 100;
    public const int PUREENGINE = 111;
    public const int COUNTRY = 200;
}
