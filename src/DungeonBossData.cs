/// <summary>
/// Boss dungeon modes.
/// </summary>
public static class DungeonBossData
{
    public const int BOSS_MODE_NORMAL = DataType.BOSS_DUNGEON_NORMAL;
}
