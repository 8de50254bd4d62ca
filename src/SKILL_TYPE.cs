/// <summary>
/// Skill attack types (Define.SKILL_ATTACKTYPE_*).
/// </summary>
public enum SKILL_TYPE
{
    SKILL_TYPE_FIELD = Define.SKILL_ATTACKTYPE_ELLIPSE,
}
