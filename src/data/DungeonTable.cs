namespace data
{
    /// <summary>
    /// 시간 던전 (데이터 72) 컬럼.
    /// </summary>
    public enum DUNGEON
    {
        TIME_SECOND = DataOffset.TIME_DUNGEON_TIME,
    }

    /// <summary>
    /// 펫 섬 던전 (데이터 71) 컬럼.
    /// </summary>
    public enum PET_DUNGEON
    {
        TIME = DataOffset.PETISLAND_TIME,
    }
}
