/// <summary>
/// COMBAT_ACTION_SKILL: actorId strikes targetId with skillId (the units' new state follows as SYNC actions).
/// </summary>
public class CombatActionSkillVO : CombatActionVO
{
    public CombatActionSkillVO()
    {
    }
}
