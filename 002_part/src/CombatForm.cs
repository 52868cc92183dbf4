using System.Collections.Generic;

/// <summary>
/// The attacking heroes sent with startSiteCombat / arenaDuel (JSON-encoded), in slot order.
/// </summary>
public class CombatForm
{
    public List<CombatFormUnit> form { get; set; }

    public CombatForm()
    {
    }
}
