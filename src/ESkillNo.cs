/// <summary>
/// Skill numbers checked by MathCalcu.
/// </summary>
public enum ESkillNo
{
    ESN_ATTACK_NURA = 1,
}
