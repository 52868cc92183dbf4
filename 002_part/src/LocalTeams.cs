using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The actor's teams as edited on this device, and the team chosen for battles (its index is
/// kept in PlayerPrefs per actor). Built by Initialize after initialCall.
/// </summary>
public class LocalTeams
{
    private const string PREFS_KEY_CURRENT_TEAM = "_local_team_index";

    private static LocalTeams _instance;

    public List<HeroTeamVO> teams { get; set; }
    public int currentIndex { get; private set; }

    public LocalTeams()
    {
    }

    public HeroTeamVO currentTeam
    {
        get { return teams[currentIndex]; }
    }

    public static void Initialize()
    {
        LocalTeams local = new LocalTeams();
        local.teams = new List<HeroTeamVO>();
        if (GameData.actor.teams != null)
        {
            List<int> sns = new List<int>(GameData.actor.teams.Keys);
            sns.Sort();
            foreach (int sn in sns)
            {
                local.teams.Add(HeroTeamVO.TransformActorHeroTeam(GameData.actor.teams[sn]));
            }
        }
        if (local.teams.Count == 0)
        {
            HeroTeamVO team = new HeroTeamVO();
            team.sn = 1;
            team.members = new Dictionary<int, long>();
            local.teams.Add(team);
        }
        int index = PlayerPrefs.GetInt(GameData.actor.id + PREFS_KEY_CURRENT_TEAM, 0);
        local.currentIndex = index < local.teams.Count ? index : 0;
        _instance = local;
    }

    public static LocalTeams GetLocalTeams()
    {
        return _instance;
    }

    public void SetCurrentIndex(int index)
    {
        currentIndex = index;
        PlayerPrefs.SetInt(GameData.actor.id + PREFS_KEY_CURRENT_TEAM, index);
    }

    /// <summary>
    /// The chosen team in slot order (see ActorHeroTeam.GetCombatActorHeroForm).
    /// </summary>
    public CombatForm GetCombatActorHeroForm()
    {
        return currentTeam.TransformToActorHeroTeam().GetCombatActorHeroForm();
    }

    /// <summary>
    /// Every team in the server's form, for GameService.UpdateHeroTeam.
    /// </summary>
    public List<ActorHeroTeam> GetActorHeroTeams()
    {
        return teams.ConvertAll(team => team.TransformToActorHeroTeam());
    }
}
