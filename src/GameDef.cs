/// <summary>
/// Game modes.
/// </summary>
public static class GameDef
{
    public const int eGAMEMODE_GENERAL = 0;
    public const int eGAMEMODE_AUTOLEVEL = 1;
}
