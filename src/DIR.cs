/// <summary>
/// Mercenary directions (Define.MOVE_DIR_*).
/// </summary>
public enum DIR
{
    DIR_SOUTH = Define.MOVE_DIR_DOWN,
    DIR_EAST = Define.MOVE_DIR_RIGHT,
    DIR_NORTH = Define.MOVE_DIR_UP,
}
