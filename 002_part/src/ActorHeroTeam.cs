using System.Collections.Generic;

/// <summary>
/// A saved team (Actor.teams, ArenaActor.team): members keyed by slot 1..n.
/// </summary>
public class ActorHeroTeam
{
    public int sn { get; set; }
    public string name { get; set; }
    public IntJsonMap<ActorHeroTeamMember> members { get; set; }
    public int power { get; set; }

    public ActorHeroTeam()
    {
    }

    /// <summary>
    /// The members in slot order. Grid cells are left at 0: the battle places the units on the
    /// site's attacker (or defender) base in this order.
    /// </summary>
    public CombatForm GetCombatActorHeroForm()
    {
        CombatForm form = new CombatForm();
        form.form = new List<CombatFormUnit>();
        if (members == null)
        {
            return form;
        }
        List<int> slots = new List<int>(members.Keys);
        slots.Sort();
        foreach (int slot in slots)
        {
            CombatFormUnit unit = new CombatFormUnit();
            unit.actorHeroId = members[slot].actorHeroId;
            form.form.Add(unit);
        }
        return form;
    }
}
