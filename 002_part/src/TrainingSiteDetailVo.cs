using System.Collections.Generic;

/// <summary>
/// A generated training tower floor before its battle: the site (TrainingDetailView shows its
/// SiteDetailVO) and the enemies built for it with the form sent to startSiteCombat.
/// </summary>
public class TrainingSiteDetailVo
{
    public int siteId { get; set; }
    public List<CombatEnemyUnit> enemies { get; set; }
    public CombatEnemyForm enemyForm { get; set; }

    public TrainingSiteDetailVo()
    {
    }

    public static TrainingSiteDetailVo Initialize(int siteId, List<CombatEnemyUnit> enemies)
    {
        TrainingSiteDetailVo vo = new TrainingSiteDetailVo();
        vo.siteId = siteId;
        vo.enemies = new List<CombatEnemyUnit>(enemies);
        vo.enemyForm = CombatEnemyForm.Initialize(vo.enemies);
        return vo;
    }
}
