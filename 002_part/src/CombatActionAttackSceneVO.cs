/// <summary>
/// COMBAT_ACTION_ATTACK_OPEN (500) / ATTACK_END (501): the close-up of actorId attacking targetId opens / closes.
/// </summary>
public class CombatActionAttackSceneVO : CombatActionVO
{
    public CombatActionAttackSceneVO()
    {
    }
}
