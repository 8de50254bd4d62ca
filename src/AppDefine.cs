/// <summary>
/// Codes used by Appoint. ObjType holds the attacker and target kinds (Define.ATTACKER_*), the
/// owner kind of a battle character's summons and the sort type of an appoint. MAX_OBJ is the
/// first of the 40 free sort slots 190 to 229, between the summons (178 to 189) and the skill
/// effects (230 to 379).
/// </summary>
public static class AppDefine
{
    public enum ObjType
    {
        TYPE_HERO = Define.ATTACKER_HERO,
        TYPE_MERCE = Define.ATTACKER_MERCE,
        TYPE_BATTLE_PET = Define.ATTACKER_PET,
        TYPE_SUMMON = Define.ATTACKER_SUMMON,
        TYPE_MON = Define.ATTACKER_MONSTER,
        TYPE_BATTLE_MON = Define.ATTACKER_BATTLECHAR,
        TYPE_BATTLE_SUMMON = Define.OWNER_TYPE_BATTLECHAR,
        TYPE_APPOINT = Define.OBJECT_TYPE_APPOINT,
    }
    public enum SortIndex
    {
        MAX_OBJ = 190,
    }
    public enum WorldMapInfo
    {
        INFO_MODE = DataCate.MAP,
        MODE_TOWER = DataOffset.MAP_TYPE,
    }
    public enum MapMode
    {
        MAP_MODE_BATTLE = Define.MAP_TYPE_PVP,
    }
    public enum AppointRepeat
    {
        APPOINT_REPEAT = Define.REPEAT_KIND_CONTINUE,
    }
    public enum CharAction
    {
        ACTION_DIE = Define.ACTION_DIE,
    }
}
