using System.Collections.Generic;

/// <summary>
/// A team as the team views edit it: members maps slot (1..n) to actor-hero id.
/// </summary>
public class HeroTeamVO
{
    public int sn { get; set; }
    public string name { get; set; }
    public Dictionary<int, long> members { get; set; }

    public HeroTeamVO()
    {
    }

    public static HeroTeamVO TransformActorHeroTeam(ActorHeroTeam team)
    {
        HeroTeamVO vo = new HeroTeamVO();
        vo.sn = team.sn;
        vo.name = team.name;
        vo.members = new Dictionary<int, long>();
        if (team.members != null)
        {
            foreach (KeyValuePair<int, ActorHeroTeamMember> item in team.members)
            {
                vo.members[item.Key] = item.Value.actorHeroId;
            }
        }
        return vo;
    }

    /// <summary>
    /// The team in the server's form (updateHeroTeam). Members the actor no longer has are left out.
    /// </summary>
    public ActorHeroTeam TransformToActorHeroTeam()
    {
        ActorHeroTeam team = new ActorHeroTeam();
        team.sn = sn;
        team.name = name;
        team.members = new IntJsonMap<ActorHeroTeamMember>();
        foreach (KeyValuePair<int, long> item in members)
        {
            ActorHero hero = GameData.actor.GetActorHero(item.Value);
            if (hero != null)
            {
                ActorHeroTeamMember member = new ActorHeroTeamMember();
                member.actorHeroId = item.Value;
                member.heroId = hero.heroId;
                team.members[item.Key] = member;
            }
        }
        return team;
    }
}
