/// <summary>
/// Which quest the auto quest follows.
/// </summary>
public enum AUTO_QUEST
{
    MAIN = 1,
    SUB = 2,
}
