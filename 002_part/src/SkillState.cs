/// <summary>
/// Skill status values (GameConstant.ACTOR_HERO_SKILL_STATUS_*: 0 locked, 1 unlocked, 2 learned,
/// 3 equipped); UN_KNOW marks a skill the shown figure does not carry.
/// </summary>
public static class SkillState
{
    public const int EQUIPPED = GameConstant.ACTOR_HERO_SKILL_STATUS_EQUIPPED;
    public const int UN_KNOW = -1;
}
