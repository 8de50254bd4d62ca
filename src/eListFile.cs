/// <summary>
/// Table categories used by the map move manager.
/// </summary>
public static class eListFile
{
    public const int MAP = DataCate.MAP;
    public const int NPC = DataCate.UNIT;
    public const int QUEST = DataCate.QUEST;
}
