/// <summary>
/// Fixes GAME_MODE at compile time; it is currently developer mode (1).
/// </summary>
public class AppGlobal
{
    public const int GAME_NORMAL_MODE = 0;
    public const int GAME_DEVELOPER_MODE = 1;

    public const int GAME_MODE = GAME_DEVELOPER_MODE;
}
