/// <summary>
/// How much a hero's grade and attributes rose, and its level after the change (the result views
/// show level as it is given), for the level-up, advance and merge result views.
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
        vo.level = after.level;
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
