using System.Collections.Generic;

/// <summary>
/// Training tower data: its floors, and the enemy pools every floor draws its random enemies from
/// (built once, shared by reference).
/// </summary>
public class TrainingTowerViewModel : ViewModel
{
    public Dictionary<int, Enemy> allEnemy;
    public List<Enemy> heroEnemy = new List<Enemy>();
    public List<Enemy> peggyEnemy = new List<Enemy>();

    public TrainingTowerViewModel()
    {
        allEnemy = DataHelper.GetEnemies();
        foreach (Enemy enemy in allEnemy.Values)
        {
            if (enemy.roleType == CombatConstant.COMBAT_ROLE_TYPE_HERO)
                heroEnemy.Add(enemy);
            else if (enemy.roleType == CombatConstant.COMBAT_ROLE_TYPE_MINI)
                peggyEnemy.Add(enemy);
        }
    }

    /// <summary>
    /// The tower floors (training chapters) by sn.
    /// </summary>
    public List<ChapterVO> GetTrainingTowerChapters()
    {
        List<ChapterVO> floors = new List<ChapterVO>();
        foreach (Chapter chapter in DataHelper.GetChapters().Values)
        {
            if (chapter.chapterType == GameConstant.CHAPTER_TYPE_TRAINING)
                floors.Add(ChapterVO.Initialize(chapter));
        }
        floors.Sort((a, b) => a.sn.CompareTo(b.sn));
        return floors;
    }
}
