/// <summary>
/// A mail attachment; heroHeadVO is set for a hero attachment only.
/// </summary>
public class MailAwardVO : AwardVO
{
    public HeroHeadVO heroHeadVO { get; set; }

    public MailAwardVO()
    {
    }

    public static new MailAwardVO Initialize(Acquisition acquisition)
    {
        MailAwardVO vo = new MailAwardVO();
        vo.Transform(acquisition.targetType, acquisition.targetId, acquisition.amount);
        if (acquisition.targetType == GameConstant.ACQUISITION_TARGET_TYPE_HERO)
        {
            vo.heroHeadVO = HeroHeadVO.TransformHero(DataHelper.GetHero(acquisition.targetId), (int)acquisition.amount);
        }
        return vo;
    }
}
