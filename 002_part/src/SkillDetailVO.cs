/// <summary>
/// A skill level in the hero detail's skill list: description, power, range, the skill points it
/// costs, and the star and category level it needs (set by the caller). status starts at 0
/// (locked) until the caller sets the hero's status.
/// </summary>
public class SkillDetailVO : SkillVO
{
    public string des { get; set; }
    public int power { get; set; }
    public int range { get; set; }
    public int skillPoint { get; set; }
    public int requireStar { get; set; }
    public int skillLevel { get; set; }

    public SkillDetailVO()
    {
    }

    public static SkillDetailVO Initialize(int skillId)
    {
        return Initialize(DataHelper.GetRoleSkill(skillId));
    }

    public static SkillDetailVO Initialize(RoleSkill skill)
    {
        SkillDetailVO vo = new SkillDetailVO();
        vo.SetSkill(skill);
        vo.des = skill.description;
        vo.power = skill.power;
        vo.range = skill.range;
        vo.skillPoint = skill.sp;
        vo.skillLevel = skill.level;
        return vo;
    }
}
