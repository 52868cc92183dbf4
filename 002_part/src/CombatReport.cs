using System.Collections.Generic;

/// <summary>
/// The combat engine's report (CombatBridge.GetCombatReport): the init data as JSON text, the
/// player's operations in order and the outcome (CombatActionCombatOverVO.status). It is sent to
/// the server as is and kept in CombatLog.reportStr to resume a battle.
/// </summary>
public class CombatReport
{
    public string combatInitData { get; set; }
    public List<UserOperation> operations { get; set; }
    public int status { get; set; }

    public CombatReport()
    {
    }

    public CombatInitData initData
    {
        get { return JSON.Decode<CombatInitData>(combatInitData); }
    }

    public List<UserOperation> GetOperations()
    {
        return operations ?? new List<UserOperation>();
    }
}
