/// <summary>
/// Text column of the name (every *_TEXT_NAME is 0).
/// </summary>
public enum TEXT
{
    NAME = DataOffset.MONSTER_TEXT_NAME,
}
