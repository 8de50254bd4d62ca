/// <summary>
/// Face image alignment and NPC face kinds.
/// </summary>
public static class Facelib
{
    public enum ALIGN
    {
        LEFT = Define.SORT_LEFT,
    }
    public enum NPCTYPE
    {
        CONT = 0,
    }
}
