/// <summary>
/// Monster skill target shapes.
/// </summary>
public static class eSkillType
{
    public const int Circle = Define.SKILL_ATTACKTYPE_ELLIPSE;
}
