using System.Collections.Generic;

/// <summary>
/// A site in a chapter list: status -1 locked, 0 open, 1 passed (the actor's progress), the
/// stamina cost (costVo), the strongest defender's level and star, and one MemberVO per defender.
/// </summary>
public class SiteVO
{
    public int siteId { get; set; }
    public int sn { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public int type { get; set; }
    public int diff { get; set; }
    public int status { get; set; }
    public int maxEnemyLevel { get; set; }
    public int maxEnemyStar { get; set; }
    public AwardVO costVo { get; set; }
    public List<MemberVO> members { get; set; }

    public SiteVO()
    {
    }

    /// <summary>
    /// Defenders come from the site's team rows; a site without rows (training tower) shows its
    /// defender cells' level and star rules.
    /// </summary>
    public static SiteVO Initialize(Site site)
    {
        SiteVO vo = new SiteVO();
        vo.siteId = site.id;
        vo.sn = site.sn;
        vo.name = site.name;
        vo.description = site.description;
        vo.type = site.siteType;
        vo.diff = site.diff;
        ActorSite actorSite = GameData.actor.GetActorSite(site);
        vo.status = actorSite == null ? GameConstant.ACTOR_SITE_STATUS_NOT_OPEN : actorSite.status;
        vo.costVo = CreateStaminaCost(site);
        vo.members = new List<MemberVO>();
        List<CombatTeamMember> defenders = DataHelper.GetCombatTeamMembers(site.defenderTeamId);
        foreach (CombatTeamMember member in defenders)
        {
            vo.maxEnemyLevel = System.Math.Max(vo.maxEnemyLevel, member.level);
            vo.maxEnemyStar = System.Math.Max(vo.maxEnemyStar, member.star);
            vo.members.Add(MemberVO.Initialize(member.enemy));
        }
        if (defenders.Count == 0 && site.siteMap != null)
        {
            foreach (Vector7 point in site.siteMap.defenderBase)
            {
                vo.maxEnemyLevel = System.Math.Max(vo.maxEnemyLevel, point.maxlv);
                vo.maxEnemyStar = System.Math.Max(vo.maxEnemyStar, point.star);
            }
        }
        return vo;
    }

    /// <summary>
    /// The sites of a chapter in sn order.
    /// </summary>
    public static List<SiteVO> InitializeChapterSites(int chapterId)
    {
        Dictionary<int, Site> sites = DataHelper.GetChapterSites(chapterId);
        List<int> sns = new List<int>(sites.Keys);
        sns.Sort();
        return sns.ConvertAll(sn => Initialize(sites[sn]));
    }

    /// <summary>
    /// The site's stamina cost as an award of the stamina attribute (icon and amount).
    /// </summary>
    public static AwardVO CreateStaminaCost(Site site)
    {
        Acquisition cost = new Acquisition();
        cost.targetType = GameConstant.ACQUISITION_TARGET_TYPE_ACTOR_ATTRIBUTE;
        cost.targetId = GameConstant.ROLE_ATTRIBUTE_TYPE_STAMINA;
        cost.amount = site.consumeStamina;
        return AwardVO.Initialize(cost);
    }
}
