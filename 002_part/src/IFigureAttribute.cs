/// <summary>
/// Attributes a battle unit starts with (CombatInitRole.SetFigureAttribute) and their growth per
/// level.
/// </summary>
public interface IFigureAttribute
{
    int hp { get; }
    int atk { get; }
    int spd { get; }
    int def { get; }
    int res { get; }
    int hpGrow { get; }
    int atkGrow { get; }
    int spdGrow { get; }
    int defGrow { get; }
    int resGrow { get; }
}
