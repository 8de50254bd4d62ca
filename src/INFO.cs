/// <summary>
/// Dungeon and pet island table columns (DataOffset.DUNGEON_*, BOSS_DUNGEON_*, PETISLAND_*).
/// </summary>
public enum INFO
{
    MAP_CODE = DataOffset.DUNGEON_MAP,
    PAYMENT = DataOffset.DUNGEON_TICKET_CODE,
    PAYMENT_COUNT = DataOffset.DUNGEON_TICKET_COUNT,
    EXP = DataOffset.DUNGEON_REWARD_EXP,
    ATTACK = DataOffset.BOSS_DUNGEON_ATK,
    DEFENCE = DataOffset.BOSS_DUNGEON_DEF,
    BOSS_MONSTER = DataOffset.BOSS_DUNGEON_BOSSCODE,
    PET_ISLAND_BALL = DataOffset.PETISLAND_DROP_N,
    PET_ISLAND_ITEM = DataOffset.PETISLAND_FOOD_IDX,
    PET_ISLAND_ITEM_COUNT = DataOffset.PETISLAND_FOOD_COUNT,
    REQUIRED_LIMIT = DataOffset.PETISLAND_LEVEL,
}
