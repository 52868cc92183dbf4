/// <summary>
/// The engine's prediction of an attack (CombatBridge.TestAttackJson / TestAttackJson2):
/// both units after it and the skill used.
/// </summary>
public class AttackResultVO
{
    public RoleAttackResultVO executor { get; set; }
    public RoleAttackResultVO target { get; set; }
    public int skillId { get; set; }

    public AttackResultVO()
    {
    }
}
