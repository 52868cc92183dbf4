using System.Collections.Generic;

/// <summary>
/// A generated training tower floor before its battle: the site, its cost and rewards, and the
/// enemies built for it with the form sent to startSiteCombat.
/// </summary>
public class TrainingSiteDetailVo
{
    public int siteId { get; set; }
    public int chapterId { get; set; }
    public int sn { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public AwardVO costVo { get; set; }
    public List<AwardVO> rewardList { get; set; }
    public List<CombatEnemyUnit> enemies { get; set; }
    public CombatEnemyForm enemyForm { get; set; }

    public TrainingSiteDetailVo()
    {
    }

    public static TrainingSiteDetailVo Initialize(int siteId, List<CombatEnemyUnit> enemies)
    {
        Site site = DataHelper.GetSite(siteId);
        TrainingSiteDetailVo vo = new TrainingSiteDetailVo();
        vo.siteId = site.id;
        vo.chapterId = site.chapterId;
        vo.sn = site.sn;
        vo.name = site.name;
        vo.description = site.description;
        vo.costVo = SiteVO.CreateStaminaCost(site);
        vo.rewardList = site.rewards.ConvertAll(AwardVO.Initialize);
        vo.enemies = new List<CombatEnemyUnit>(enemies);
        vo.enemyForm = CombatEnemyForm.Initialize(vo.enemies);
        return vo;
    }
}
