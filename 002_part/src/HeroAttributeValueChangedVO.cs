/// <summary>
/// How much a hero's level, grade and attributes rose (level-up and merge result views).
/// </summary>
public class HeroAttributeValueChangedVO
{
    public int level { get; set; }
    public int grade { get; set; }
    public int hp { get; set; }
    public int dmg { get; set; }
    public int speed { get; set; }
    public int defPhy { get; set; }
    public int defMag { get; set; }
    public int sp { get; set; }

    public HeroAttributeValueChangedVO()
    {
    }

    public static HeroAttributeValueChangedVO Initialize(FigureVO before, FigureVO after)
    {
        HeroAttributeValueChangedVO vo = new HeroAttributeValueChangedVO();
        vo.level = after.level - before.level;
        vo.grade = after.grade - before.grade;
        vo.hp = after.hp.value - before.hp.value;
        vo.dmg = after.dmg.value - before.dmg.value;
        vo.speed = after.speed.value - before.speed.value;
        vo.defPhy = after.defPhy.value - before.defPhy.value;
        vo.defMag = after.defMag.value - before.defMag.value;
        vo.sp = after.sp.value - before.sp.value;
        return vo;
    }
}
