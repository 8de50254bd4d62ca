/// <summary>
/// Map types (Define.MAP_TYPE_*) that QuestModule treats as dungeons.
/// </summary>
public enum CATEGORYTYPE_MAP
{
    MAP_DUNGEON = Define.MAP_TYPE_DUNGEON,
    MAP_GOLD = Define.MAP_TYPE_GOLD_TRIPLE,
    MAP_PUREENGINE = Define.MAP_TYPE_BOSSGATE,
    MAP_RAID = Define.MAP_TYPE_DAY_RAID,
    MAP_ROOTTOWER = Define.MAP_TYPE_INFINITE,
}
