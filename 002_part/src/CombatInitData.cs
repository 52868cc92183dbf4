using System.Collections.Generic;

/// <summary>
/// What a battle starts from: both teams, the map, the random numbers the combat engine draws
/// from, the round limit (0 = none), and the site's mode and victory model ("AllIn;AllKill;").
/// </summary>
public class CombatInitData
{
    public CombatInitTeam initTeamAttack { get; set; }
    public CombatInitTeam initTeamDefense { get; set; }
    public CombatInitMap initMap { get; set; }
    public List<int> randomNumberList { get; set; }
    public int roundLimit { get; set; }
    public int mode { get; set; }
    public string model { get; set; }

    public CombatInitData()
    {
    }
}
