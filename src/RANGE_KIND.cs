/// <summary>
/// Target range kinds.
/// </summary>
public enum RANGE_KIND
{
    RANGE_KIND_TILE = Define.ATTACK_RANGE_KIND_QUARDANGLE,
}
