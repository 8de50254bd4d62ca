/// <summary>
/// Maps where a mercenary does not follow.
/// </summary>
public enum MAP_TYPE
{
    MAP_TOWN = Define.MAP_TYPE_TOWN,
    MAP_CASTLE = Define.MAP_TYPE_GUILD,
    MAP_AGENT = Define.MAP_TYPE_LOBBY,
    MAP_QUEST = Define.MAP_TYPE_SHELTER,
}
