using System;
using System.Collections.Generic;

/// <summary>
/// Arena data: the last arena dashboard (season record and the opponents of a pending match),
/// the award tables, and the arena commands (match, abort, buy a duel). A duel is built on the
/// client (no start command); its end comes back as the BATTLE_END notice, which opens the result.
/// </summary>
public class ArenaViewModel : ViewModel
{
    private const int OPPONENT_COUNT = 3;

    public ArenaViewModel()
    {

    }

    public ActorArenaDashboard arenaDashboard;

    /// <summary>
    /// The result of the last duel (BATTLE_END).
    /// </summary>
    public ArenaDuelCombatResult arenaCombatResult;

    /// <summary>
    /// Score of the current run and win streak just before the last duel.
    /// </summary>
    public int preSumScore;
    public int preWinCount;

    public override string[] InterestedNotifications()
    {
        return new string[] { "BATTLE_END" };
    }

    public override void HandleNotification(Notice notice)
    {
        base.HandleNotification(notice);

        switch (notice.Name)
        {
            case "BATTLE_END":
                arenaCombatResult = (ArenaDuelCombatResult)notice.Body;
                arenaDashboard = arenaCombatResult.dashboard;
                Game.ViewManager.OpenArenaResultView();
                break;
        }
    }

    public void GetActorArenaDashboard(Action callback)
    {
        HUDView.Show();
        GameService.ArenaDuelDashboard((response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                SetDashboard((response.message as Result<ActorArenaDashboard>).result);
                callback();
            }
        });
    }

    public int GetArenaStatus()
    {
        return arenaDashboard.record.status;
    }

    public long GetEndTime()
    {
        return arenaDashboard.record.endTime;
    }

    public int GetCurrentSeasonTier()
    {
        return arenaDashboard.record.tier;
    }

    public int GetAttackScore()
    {
        return arenaDashboard.record.attackScore;
    }

    public int GetCurrentAttackScore()
    {
        return arenaDashboard.record.currentAttackScore;
    }

    public int GetDefenceScore()
    {
        return arenaDashboard.record.defenceScore;
    }

    public int GetCurrentRank()
    {
        return arenaDashboard.record.rank;
    }

    public int GetCurrentWinCount()
    {
        return arenaDashboard.record.winCount;
    }

    public int[] GetSeasonHeroes()
    {
        return arenaDashboard.record.seasonHeroes;
    }

    /// <summary>
    /// Duels left (the actor's duel chances, as in the top bar).
    /// </summary>
    public int GetArenaCount()
    {
        return GameData.actor.duelChance.value;
    }

    /// <summary>
    /// The award pages: attack score, defence score, rank; each row marks the player's bracket.
    /// </summary>
    public List<List<ArenaAwardTypeVO>> GetShowData()
    {
        ArenaRecord record = arenaDashboard.record;
        List<ArenaAwardTypeVO> attack = new List<ArenaAwardTypeVO>();
        List<ArenaAwardTypeVO> defence = new List<ArenaAwardTypeVO>();
        List<ArenaAwardTypeVO> rank = new List<ArenaAwardTypeVO>();
        foreach (ArenaAward award in DataHelper.GetArenaAwards())
        {
            ArenaAwardTypeVO vo;
            switch (award.awardType)
            {
                case "award_type_attack_score":
                    vo = ArenaAwardTypeVO.InitializeAttackScoreVO();
                    vo.isCurrent = InRange(record.attackScore, award.minScore, award.maxScore);
                    attack.Add(vo);
                    break;
                case "award_type_defence_score":
                    vo = ArenaAwardTypeVO.InitializeDefenceScoreVO();
                    vo.isCurrent = InRange(record.defenceScore, award.minScore, award.maxScore);
                    defence.Add(vo);
                    break;
                default:
                    vo = ArenaAwardTypeVO.InitializeRankVO();
                    vo.isCurrent = award.maxRank != 0 && record.rank > 0 && InRange(record.rank, award.minRank, award.maxRank);
                    rank.Add(vo);
                    break;
            }
            vo.tier = award.tier;
            vo.minScore = award.minScore;
            vo.maxScore = award.maxScore;
            vo.scoreRange = FormatRange(award.minScore, award.maxScore, "");
            vo.minRank = award.minRank;
            vo.maxRank = award.maxRank;
            vo.rankRange = FormatRange(award.minRank, award.maxRank, "");
            vo.minPercent = award.minPercent;
            vo.maxPercent = award.maxPercent;
            vo.percentRange = FormatRange(award.minPercent, award.maxPercent, "%");
            vo.awards = award.rewards.ConvertAll(AwardVO.Initialize);
        }
        // A ranked player outside every rank bracket falls in the percent bracket.
        if (record.rank > 0 && !rank.Exists(vo => vo.isCurrent))
        {
            ArenaAwardTypeVO percent = rank.Find(vo => vo.maxPercent != 0);
            if (percent != null)
                percent.isCurrent = true;
        }
        List<List<ArenaAwardTypeVO>> pages = new List<List<ArenaAwardTypeVO>>();
        foreach (List<ArenaAwardTypeVO> page in new List<ArenaAwardTypeVO>[] { attack, defence, rank })
        {
            if (page.Count > 0)
                pages.Add(page);
        }
        return pages;
    }

    /// <summary>
    /// A maximum of 0 means no upper bound.
    /// </summary>
    private static bool InRange(int value, int min, int max)
    {
        return value >= min && (max == 0 || value <= max);
    }

    /// <summary>
    /// "min~max", "min+" without an upper bound, "-" when both are 0.
    /// </summary>
    private static string FormatRange(int min, int max, string unit)
    {
        if (min == 0 && max == 0)
            return "-";
        if (max == 0)
            return min + unit + "+";
        return min + unit + "~" + max + unit;
    }

    /// <summary>
    /// Asks for opponents for the current team; the dashboard then holds the match.
    /// </summary>
    public void GetArenaOpponents(Action callback)
    {
        HUDView.Show();
        GameService.StartDuelMatch(LocalTeams.GetLocalTeams().currentTeam.sn, (response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                SetDashboard((response.message as Result<ActorArenaDashboard>).result);
                callback();
            }
        });
    }

    /// <summary>
    /// The opponents of the pending match (at most 3), easiest first; null without a match.
    /// </summary>
    public List<ArenaOpponentVO> GetArenaOpponentDatas()
    {
        List<ArenaActor> matchInfo = arenaDashboard.record.matchInfo;
        if (matchInfo == null)
        {
            return null;
        }
        int teamMemberCount = LocalTeams.GetLocalTeams().GetCombatActorHeroForm().form.Count;
        List<ArenaOpponentVO> opponents = new List<ArenaOpponentVO>();
        for (int i = 0; i < matchInfo.Count && i < OPPONENT_COUNT; i++)
        {
            opponents.Add(ArenaOpponentVO.TransformArenaActor(matchInfo[i], i, teamMemberCount));
        }
        return opponents;
    }

    public ArenaActor GetArenaActorById(long actorId)
    {
        return arenaDashboard.record.matchInfo.Find(arenaActor => arenaActor.actor.id == actorId);
    }

    /// <summary>
    /// Builds the duel on the arena site (current team against the opponent's team) and starts
    /// it; the server hears of it only at the end (CombatManager sends arenaDuel).
    /// </summary>
    public void StartArenaCombat(ArenaActor opponent, ArenaOpponentVO vo)
    {
        preSumScore = GetCurrentAttackScore();
        preWinCount = GetCurrentWinCount();

        Site site = GetArenaSite();
        CombatInitData initData = new CombatInitData();
        initData.initMap = CombatInitMap.TransformFromSiteMap(site.id, site.siteMap);
        initData.initTeamAttack = CombatInitTeam.CreateAttackTeam(site.id,
            InSlotOrder(LocalTeams.GetLocalTeams().currentTeam.TransformToActorHeroTeam(), slot => slot));
        initData.initTeamDefense = CombatInitTeam.CreateDefenderTeam(site.id,
            InSlotOrder(opponent.team, slot => opponent.heroes.Find(hero => hero.id == slot.actorHeroId)));
        initData.roundLimit = site.roundLimit;
        initData.model = site.model;
        CombatStartResult result = new CombatStartResult();
        result.initData = initData;

        SiteDetailVO siteDetailVO = SiteDetailVO.Initialize(site.id);
        Game.ViewManager.LoadCombatResources(() =>
        {
            Game.ViewManager.RemoveAllView();
            Game.ViewManager.ShowView<SitePreludeView>(siteDetailVO);
            CombatManager.GetInstance().Initialize(result, opponent);
        });
    }

    /// <summary>
    /// The team's members by slot, turned into what the team builder takes.
    /// </summary>
    private static List<T> InSlotOrder<T>(ActorHeroTeam team, Func<ActorHeroTeamMember, T> select)
    {
        List<int> slots = new List<int>(team.members.Keys);
        slots.Sort();
        return slots.ConvertAll(slot => select(team.members[slot]));
    }

    /// <summary>
    /// The site of the arena chapter (the map duels are fought on).
    /// </summary>
    private static Site GetArenaSite()
    {
        foreach (Chapter chapter in DataHelper.GetChapters().Values)
        {
            if (chapter.chapterType == GameConstant.CHAPTER_TYPE_ARENA_DUEL)
            {
                return DataHelper.GetChapterSites(chapter.id)[1];
            }
        }
        return null;
    }

    /// <summary>
    /// Buys one more duel with the arena article ("article") or with money ("money").
    /// </summary>
    public void BuyArenaChance(string exchangeType, Action callback)
    {
        HUDView.Show();
        GameService.BuyDuelChance(exchangeType, (response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                GameData.actor.duelChance = (response.message as Result<TimeValue>).result;
                GameData.actor.Notify(GAME_CONST.ARENA_DUEL_CHANCE_CHANGED, null);
                callback();
            }
        });
    }

    public void AbortDuelMatch(Action callback)
    {
        HUDView.Show();
        GameService.AbortDuelMatch((response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                SetDashboard((response.message as Result<ActorArenaDashboard>).result);
                callback();
            }
        });
    }

    /// <summary>
    /// Keeps the dashboard and the local arena state (whether a match is pending) in step.
    /// </summary>
    private void SetDashboard(ActorArenaDashboard dashboard)
    {
        arenaDashboard = dashboard;
        LocalArena.Initialize(dashboard.record, dashboard.record.matchInfo != null, false);
    }
}
