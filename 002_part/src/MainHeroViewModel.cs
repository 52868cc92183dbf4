using System;
using System.Collections.Generic;

/// <summary>
/// Hero screen data: the owned heroes as head VOs (one list kept up to date after each hero
/// operation), the tab filters and sort orders, and the hero and team commands (level up,
/// advance, merge, team names, team members).
/// </summary>
public class MainHeroViewModel : ViewModel
{
    public MainHeroViewModel()
    {

    }

    public event Action<ActorHero> ActorHeroChanged;
    public event Action<ActorHero> ActorHeroLevelUp;
    public event Action<ActorHero> ActorHeroAdvance;
    public event Action<ActorHero> ActorHeroMerge;
    public event Action<string> SortHeroChanged;
    /// <summary>
    /// Team sn and its new name.
    /// </summary>
    public event Action<int, string> TeamNameChanged;

    /// <summary>
    /// The list handed out by GetAchievedHeroes; hero operations update its entries in place, so
    /// the hero screen's copy of the list stays current.
    /// </summary>
    private List<HeroHeadVO> _heroHeadVOs = new List<HeroHeadVO>();

    public override string[] InterestedNotifications()
    {
        return new string[] {
        GAME_CONST.HERO_SORT_CHANGED
        };
    }

    public override void HandleNotification(Notice notice)
    {
        base.HandleNotification(notice);

        switch (notice.Name)
        {
            case GAME_CONST.HERO_SORT_CHANGED:
                // As with the skill filter, the sort view closes only when the hero screen listens.
                if (SortHeroChanged != null)
                {
                    SortHeroChanged((string)notice.Body);
                    Game.ViewManager.CloseView<HeroChooseSortOrderView>();
                }
                break;
        }
    }

    /// <summary>
    /// One head VO per owned hero.
    /// </summary>
    public List<HeroHeadVO> GetAchievedHeroes()
    {
        _heroHeadVOs.Clear();
        foreach (ActorHero ah in GameData.actor.heroes.Values)
        {
            _heroHeadVOs.Add(HeroHeadVO.TransformActorHeroToHeroHeadVO(ah));
        }
        return _heroHeadVOs;
    }

    /// <summary>
    /// The heroes a tab offers: formation all of them; upgrade those below the top level; advance
    /// those below the top star; merge those with another hero of the same kind to consume;
    /// evolution all of them (the feature is not open).
    /// </summary>
    public List<HeroHeadVO> FilterHeroDataByHeroViewType(List<HeroHeadVO> datas, HeroViewType type)
    {
        switch (type)
        {
            case HeroViewType.upgrade:
                return datas.FindAll(vo => vo.level < GameConstant.HERO_MAX_LEVEL);
            case HeroViewType.advance:
                return datas.FindAll(vo => vo.star < GameConstant.HERO_MAX_STAR);
            case HeroViewType.merge:
                return datas.FindAll(vo => datas.Exists(other => other != vo && other.prototypeId == vo.prototypeId));
            default:
                return new List<HeroHeadVO>(datas);
        }
    }

    /// <summary>
    /// Sorts in place, highest first (move type: by arm type); ties keep the higher star, then the
    /// higher level first.
    /// </summary>
    public void SortHeroList(List<HeroHeadVO> datas, string sortType)
    {
        Func<HeroHeadVO, int> key;
        switch (sortType)
        {
            case "HERO_SORT_TYPE_TOTAL_VALUE":
                key = vo => vo.totalValue;
                break;
            case "HERO_SORT_TYPE_HP":
                key = vo => vo.hp.value;
                break;
            case "HERO_SORT_TYPE_ATK":
                key = vo => vo.dmg.value;
                break;
            case "HERO_SORT_TYPE_SPEED":
                key = vo => vo.speed.value;
                break;
            case "HERO_SORT_TYPE_DEF":
                key = vo => vo.defPhy.value;
                break;
            case "HERO_SORT_TYPE_RES":
                key = vo => vo.defMag.value;
                break;
            case "HERO_SORT_TYPE_MOVE_TYPE":
                key = vo => -vo.armType;
                break;
            default:
                key = vo => vo.star;
                break;
        }
        datas.Sort((a, b) =>
        {
            int result = key(b).CompareTo(key(a));
            if (result == 0)
                result = b.star.CompareTo(a.star);
            if (result == 0)
                result = b.level.CompareTo(a.level);
            return result;
        });
    }

    /// <summary>
    /// Sends every local team (edited on the formation tab) to the server.
    /// </summary>
    public void UpdateHeroTeam()
    {
        HUDView.Show();
        GameService.UpdateHeroTeam(LocalTeams.GetLocalTeams().GetActorHeroTeams(), (response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                Result<IntJsonMap<ActorHeroTeam>> result = response.message as Result<IntJsonMap<ActorHeroTeam>>;
                GameData.actor.teams = result.result;
                GameData.actor.Notify("HEROES_CHANGED", null);
            }
        });
    }

    public void LevelUpHero(long actorHeroId, int targetLevel, Action callback)
    {
        // Taken before the answer replaces the hero in the actor.
        FigureVO before = FigureVO.TransformActorHero(GameData.actor.GetActorHero(actorHeroId));
        HUDView.Show();
        GameService.LevelupHero(actorHeroId, targetLevel, (response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                Result<ActorHero> result = response.message as Result<ActorHero>;
                ActorHero ah = UpdateActorHero(actorHeroId, result.result);
                if (ActorHeroLevelUp != null)
                    ActorHeroLevelUp(ah);
                if (ActorHeroChanged != null)
                    ActorHeroChanged(ah);
                callback();
                ShowResult<HeroLevelUpedAttributeInfoView, LevelUpEffectView>(before, ah);
            }
        });
    }

    public void AdvanceHero(long actorHeroId, Action callback)
    {
        // Taken before the answer replaces the hero in the actor.
        FigureVO before = FigureVO.TransformActorHero(GameData.actor.GetActorHero(actorHeroId));
        HUDView.Show();
        GameService.AdvanceHero(actorHeroId, (response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                Result<ActorHero> result = response.message as Result<ActorHero>;
                ActorHero ah = UpdateActorHero(actorHeroId, result.result);
                if (ActorHeroAdvance != null)
                    ActorHeroAdvance(ah);
                if (ActorHeroChanged != null)
                    ActorHeroChanged(ah);
                callback();
                ShowResult<HeroAdvanceInfoView, RarityUpEffectView>(before, ah);
            }
        });
    }

    /// <summary>
    /// The consumed hero leaves the actor (and the hero list); the target takes the server's state.
    /// </summary>
    public void MergeHero(long targetId, long consumeId, Action<ActorHero> callback)
    {
        // Taken before the answer replaces the hero in the actor.
        FigureVO before = FigureVO.TransformActorHero(GameData.actor.GetActorHero(targetId));
        HUDView.Show();
        GameService.MergeHero(targetId, consumeId, (response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                Result<ActorHero> result = response.message as Result<ActorHero>;
                GameData.actor.heroes.Remove(consumeId);
                _heroHeadVOs.RemoveAll(vo => vo.instanceId == consumeId);
                ActorHero ah = UpdateActorHero(targetId, result.result);
                GameData.actor.Notify("HEROES_CHANGED", null);
                if (ActorHeroMerge != null)
                    ActorHeroMerge(ah);
                if (ActorHeroChanged != null)
                    ActorHeroChanged(ah);
                callback(ah);
                ShowResult<HeroMergeInfoView, GradeUpEffectView>(before, ah);
            }
        });
    }

    public void ChangeTeamName(int teamSn, string name, Action callback)
    {
        HUDView.Show();
        GameService.UpdateHeroTeamName(teamSn, name, (response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                HeroTeamVO team = LocalTeams.GetLocalTeams().teams.Find(t => t.sn == teamSn);
                if (team != null)
                    team.name = name;
                ActorHeroTeam actorTeam = GameData.actor.teams == null ? null : GameData.actor.teams[teamSn];
                if (actorTeam != null)
                    actorTeam.name = name;
                if (TeamNameChanged != null)
                    TeamNameChanged(teamSn, name);
                callback();
            }
        });
    }

    /// <summary>
    /// After a hero operation: the attribute change (before and after) under its effect, which
    /// closes itself when its animation ends.
    /// </summary>
    private static void ShowResult<TInfo, TEffect>(FigureVO before, ActorHero ah) where TInfo : HeroLevelUpedAttributeInfoView where TEffect : LevelUpEffectView
    {
        HeroAttributeValueChangedVO change = HeroAttributeValueChangedVO.Initialize(before, FigureVO.TransformActorHero(ah));
        Game.ViewManager.ShowView<TInfo>(new Tuple<FigureVO, HeroAttributeValueChangedVO, bool>(before, change, false));
        Game.ViewManager.ShowView<TEffect>();
    }

    /// <summary>
    /// Copies the server's state of a hero onto the actor's hero (the object other views hold),
    /// recomputes its attributes and renews its entry in the hero list.
    /// </summary>
    private ActorHero UpdateActorHero(long actorHeroId, ActorHero server)
    {
        ActorHero ah = GameData.actor.GetActorHero(actorHeroId);
        ah.level = server.level;
        ah.exp = server.exp;
        ah.star = server.star;
        ah.grade = server.grade;
        ah.sp = server.sp;
        if (server.skills != null)
            ah.skills = server.skills;
        ah.figureRoleVo = ah.CalculateTotalAttributes();
        int index = _heroHeadVOs.FindIndex(vo => vo.instanceId == actorHeroId);
        if (index >= 0)
            _heroHeadVOs[index] = HeroHeadVO.TransformActorHeroToHeroHeadVO(ah);
        return ah;
    }
}
