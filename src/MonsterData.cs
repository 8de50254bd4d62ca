/// <summary>
/// Monster table columns (DataOffset.MONSTER_*).
/// </summary>
public static class MonsterData
{
    public const int NAME_TEXT = DataOffset.MONSTER_TEXT_NAME;
    public const int HP = DataOffset.MONSTER_HP;
    public const int ATTACK_PHYSIC = DataOffset.MONSTER_ATTACK;
    public const int DEFENSE_PHYSIC = DataOffset.MONSTER_DEF;
    public const int DEFENSE_MAGIC = DataOffset.MONSTER_DEF2;
}
