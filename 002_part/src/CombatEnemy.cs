using System.Collections.Generic;

/// <summary>
/// A generated enemy (TrainingLayerCell): config enemy id, unique instance id, team, level, star,
/// role type and its skills (random ones and the star's exclusive ones).
/// </summary>
public class CombatEnemy
{
    public int id { get; set; }
    public int instanceId { get; set; }
    public int teamId { get; set; }
    public int level { get; set; }
    public int star { get; set; }
    public int roleType { get; set; }
    public List<RoleSkill> skills { get; set; }
    public List<RoleSkill> exclusiveSkills { get; set; }

    public CombatEnemy()
    {
    }
}
