/// <summary>
/// Skill table columns (DataOffset.SKILL_*).
/// </summary>
public enum SKILL_INFO
{
    NAME = DataOffset.SKILL_TEXT_NAME,
    DESCRIPTION = DataOffset.SKILL_TEXT_DESC,
    SKILL_TYPE = DataOffset.SKILL_TYPE,
    SKILL_DELAY = DataOffset.SKILL_COOLTIME,
}
