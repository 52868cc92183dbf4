/// <summary>
/// A skill as the skill icons show it: type is CombatConstant.SKILL_TYPE_*, status a SkillState.
/// </summary>
public class SkillVO
{
    public int id { get; set; }
    public int type { get; set; }
    public int status { get; set; }
    public string name { get; set; }
    public string icon { get; set; }

    public SkillVO()
    {
    }

    public static SkillVO Initialize(RoleSkill skill, int status)
    {
        SkillVO vo = new SkillVO();
        vo.SetSkill(skill);
        vo.status = status;
        return vo;
    }

    protected void SetSkill(RoleSkill skill)
    {
        id = skill.id;
        type = skill.skillType;
        name = skill.name;
        icon = skill.resource.icon1;
    }
}
