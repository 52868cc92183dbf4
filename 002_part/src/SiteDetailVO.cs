using System.Collections.Generic;

/// <summary>
/// A site before its battle: victory condition text keys (formatted with roundLimit), first-clear
/// rewards, stamina cost, type (SiteType) and the actor's status of it (-1 locked, 0 open, 1 passed).
/// </summary>
public class SiteDetailVO
{
    public int siteId { get; set; }
    public int chapterId { get; set; }
    public int sn { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public int type { get; set; }
    public int status { get; set; }
    public int roundLimit { get; set; }
    public List<string> victoryConditions { get; set; }
    public List<AwardVO> rewardList { get; set; }
    public AwardVO costVo { get; set; }

    public SiteDetailVO()
    {
    }

    public static SiteDetailVO Initialize(int siteId)
    {
        Site site = DataHelper.GetSite(siteId);
        SiteDetailVO vo = new SiteDetailVO();
        vo.siteId = site.id;
        vo.chapterId = site.chapterId;
        vo.sn = site.sn;
        vo.name = site.name;
        vo.description = site.description;
        vo.type = site.siteType;
        ActorSite actorSite = GameData.actor.GetActorSite(site);
        vo.status = actorSite == null ? GameConstant.ACTOR_SITE_STATUS_NOT_OPEN : actorSite.status;
        vo.roundLimit = site.roundLimit;
        vo.victoryConditions = site.victoryConditions;
        vo.rewardList = site.rewards.ConvertAll(AwardVO.Initialize);
        vo.costVo = SiteVO.CreateStaminaCost(site);
        return vo;
    }
}
