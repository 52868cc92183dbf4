/// <summary>
/// A summon banner: title, image, gold title, whether the next summon is free, and its end
/// (server ms).
/// </summary>
public class SummonFocusVO
{
    public int focusId { get; set; }
    public string titleName { get; set; }
    public string summonFocusImage { get; set; }
    public bool isGoldTitle { get; set; }
    public bool isFirstSummon { get; set; }
    public long endTime { get; set; }

    public SummonFocusVO()
    {
    }

    public static SummonFocusVO Initialize(SummonFocus focus, ActorSummonRecord record)
    {
        SummonFocusVO vo = new SummonFocusVO();
        vo.focusId = focus.id;
        vo.titleName = focus.name;
        vo.summonFocusImage = focus.image;
        vo.isGoldTitle = focus.gold;
        vo.isFirstSummon = record != null && record.freeSummon;
        vo.endTime = focus.endTime;
        return vo;
    }
}
