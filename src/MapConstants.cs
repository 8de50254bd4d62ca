/// <summary>
/// Map move results and draw limits used by Map.
/// </summary>
public static class MapConstants
{
    public const int EFFECT_LAYER_FRONT = Define.EFFECT_LAYER_OBJECT_FRONT;
    public const int MAP_MOVE_SUCCEED = Define.MAPMOVE_POSSIBLE;
    public const int MAP_STATE_SCRIPT_MOVE = Define.NEXTMAP_TYPE_GATEMAP;
    public const int MAP_STATE_BOSS_ROOM = Define.NEXTMAP_TYPE_BOSSMAP;
    public const int MAP_STATE_EXIT_MOVE = Define.NEXTMAP_TYPE_ANCIENTMAP;
    public const int MAX_NUM_SORT = 423;
}
