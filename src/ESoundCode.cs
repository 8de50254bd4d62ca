/// <summary>
/// Sound numbers (Define.SOUND_*).
/// </summary>
public enum ESoundCode
{
    ESC_DAMAGE1 = Define.SOUND_HERO_ATTACK,
    ESC_PET_ATTACK1 = Define.SOUND_MONSTER_SHOT,
    ESC_PET_HEAL = Define.SOUND_SKILL_HEAL,
}
