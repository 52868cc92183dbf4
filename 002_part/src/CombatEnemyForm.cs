using System.Collections.Generic;

/// <summary>
/// Enemies generated on the client (training tower floors), sent with startSiteCombat so the
/// server builds the same defending team. Story sites send null.
/// </summary>
public class CombatEnemyForm
{
    public List<CombatEnemyUnit> form { get; set; }

    public CombatEnemyForm()
    {
    }

    public static CombatEnemyForm Initialize(List<CombatEnemyUnit> enemies)
    {
        CombatEnemyForm enemyForm = new CombatEnemyForm();
        enemyForm.form = enemies;
        return enemyForm;
    }
}
