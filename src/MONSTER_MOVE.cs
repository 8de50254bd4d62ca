/// <summary>
/// Move kinds of a mercenary step (Define.MOVE_TYPE_*); a plain move (MOVE_TYPE_MYSELF) is not
/// among them.
/// </summary>
public enum MONSTER_MOVE
{
    MONSTER_MOVE_ATTACK = Define.MOVE_TYPE_SPRITE,
    MONSTER_MOVE_DASH = Define.MOVE_TYPE_DASH,
    MONSTER_MOVE_DUMMY = Define.MOVE_TYPE_PASS,
}
