/// <summary>
/// Auto attack path finders.
/// </summary>
public enum FORMATION
{
    MAX_FORMATION = 4,
}
