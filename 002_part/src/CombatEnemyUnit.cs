/// <summary>
/// A generated enemy and its grid cell.
/// </summary>
public class CombatEnemyUnit
{
    public CombatEnemy combatEnemy { get; set; }
    public int x { get; set; }
    public int y { get; set; }

    public CombatEnemyUnit()
    {
    }
}
