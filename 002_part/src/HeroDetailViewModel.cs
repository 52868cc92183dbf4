/*
 * Supplies a hero detail screen with skill data and relays skill notices. HERO_SKILL_CHANGED
 * passes the changed ActorHero to heroSkillChanged, and HERO_SKILL_FILTER passes a filter string
 * to SkillFilterChanged and closes the sort-order view. The list builders merge a hero prototype's
 * configured skill levels with per-skill status, taken either from the actor's own hero or from a
 * PVE figure. EquipSkillChanged and LearnSkill send requests; on success they write the returned
 * skills back to the cached ActorHero, recompute its attributes and notify HERO_SKILL_CHANGED with
 * that hero.
 */
using System.Collections.Generic;

public class HeroDetailViewModel : ViewModel
{
	public HeroDetailViewModel()
	{

	}
    public event System.Action<ActorHero> heroSkillChanged;
    public event System.Action<string> SkillFilterChanged;

    public override string[] InterestedNotifications()
    {
        return new string[] {
        GAME_CONST.HERO_SKILL_CHANGED,
        GAME_CONST.HERO_SKILL_FILTER
        };
    }

    public override void HandleNotification(Notice notice)
    {
        base.HandleNotification(notice);

        switch (notice.Name)
        {
            case GAME_CONST.HERO_SKILL_CHANGED:
                if (heroSkillChanged != null)
                {
                    // The body is cast only when a handler exists, and the cast requires an
                    // ActorHero body.
                    ActorHero actorHero = (ActorHero)notice.Body;
                    heroSkillChanged(actorHero);
                }
                break;
            case GAME_CONST.HERO_SKILL_FILTER:
                if (SkillFilterChanged != null)
                {
                    string filterType = (string)notice.Body;
                    SkillFilterChanged(filterType);
                    // The sort-order view is closed only when a SkillFilterChanged handler exists.
                    // With no handler, the notice is ignored and the view stays open.
                    Game.ViewManager.CloseView<HeroSkillSortOrderView>();
                }
                break;
        }
    }

    /// <summary>
    /// 获取所有技能细节VO
    /// </summary>
    public List<SkillDetailVO> GetAllHeroSkillDetailVO(long actorHeroId)
    {
        // Produces one entry per skill level of every skill category of the hero's prototype. A
        // hero with 2 categories of 3 levels each yields 6 entries.
        List<SkillDetailVO> targetList = new List<SkillDetailVO>();
        var actorHero = GameData.actor.GetActorHero(actorHeroId);
        Hero hero = actorHero.GetHero();
        var heroSkillDic = hero.heroSkills;
        foreach (var itemSkill in heroSkillDic)
        {
            var heroSkillLevelDic = itemSkill.Value.GetSkills();
            foreach (var itemSkillLevel in heroSkillLevelDic)
            {
                var skillDetail = SkillDetailVO.Initialize(itemSkillLevel.Key);
                skillDetail.requireStar = itemSkillLevel.Value.requiredStar;
                skillDetail.skillLevel = itemSkillLevel.Value.skillLevel;
                // The loop keeps scanning after a match, so the last matching key sets status.
                // Levels with no matching entry keep the status that Initialize gave them.
                foreach (var actorItem in actorHero.skills)
                {
                    if (skillDetail.id == actorItem.Key)
                        skillDetail.status = actorItem.Value.status;
                }
                targetList.Add(skillDetail);
            }
        }
        return targetList;
    }

    /// <summary>
    ///  PVE 玩家角色技能
    /// </summary>
    public List<SkillDetailVO> GetAllHeroSkillDetailVO(FigureVO figureVO)
    {
        // Builds the same layout as the overload above, but the prototype comes from
        // figureVO.prototypeId and status comes from figureVO.SkillVos.
        List<SkillDetailVO> targetList = new List<SkillDetailVO>();
        Hero hero = DataHelper.GetHero(figureVO.prototypeId);
        var heroSkillDic = hero.heroSkills;
        foreach (var itemSkill in heroSkillDic)
        {
            var heroSkillLevelDic = itemSkill.Value.GetSkills();
            foreach (var itemSkillLevel in heroSkillLevelDic)
            {
                var skillDetail = SkillDetailVO.Initialize(itemSkillLevel.Key);
                skillDetail.requireStar = itemSkillLevel.Value.requiredStar;
                skillDetail.skillLevel = itemSkillLevel.Value.skillLevel;
                // Each non-matching entry before a match sets UN_KNOW, and a match sets the real
                // status and stops. With SkillVos ids [5, 7], skill 7 is first set to UN_KNOW,
                // then to its real status; skill 9 ends as UN_KNOW. An empty SkillVos leaves
                // Initialize's status.
                foreach (var actorItem in figureVO.SkillVos)
                {
                    if (skillDetail.id == actorItem.id)
                    {
                        skillDetail.status = actorItem.status;
                        break;
                    }
                    else
                        skillDetail.status = SkillState.UN_KNOW;
                }
                targetList.Add(skillDetail);
            }
        }
        return targetList;
    }

    /// <summary>
    /// 修改装备中技能
    /// </summary>
    public void EquipSkillChanged(long ahId, List<SkillDetailVO> equippedSkillList)
    {
        // The server receives skill ids in the same order as equippedSkillList, so the list order
        // is the equip order sent.
        List<int> equippedSkills = new List<int>();
        // Only the ids are sent, in list order.
        for (int i = 0; i < equippedSkillList.Count; i++)
        {
            equippedSkills.Add(equippedSkillList[i].id);
        }
        GameService.EquipSkill(ahId, equippedSkills, (response) =>
        {
            // Only a checked, ok response updates state. On failure nothing changes, no notice is
            // sent, and the caller is not told.
            if (GameUtil.CheckResponse(response) && response.ok)
            {
                Result<ActorHero> result = response.message as Result<ActorHero>;
                ActorHero actorHero = GameData.actor.GetActorHero(ahId);
                // The cached hero's skills are replaced wholesale by the server copy, and
                // attributes are recomputed afterwards from the new set.
                actorHero.skills = result.result.skills;
                actorHero.figureRoleVo = actorHero.CalculateTotalAttributes();
                GameData.actor.Notify(GAME_CONST.HERO_SKILL_CHANGED, actorHero);
            }
        });
    }
    /// <summary>
    /// 人物学习技能
    /// </summary>
    public void LearnSkill(long ahId,int skillId,bool isEquipped, System.Action callBack)
    {
        var ah = GameData.actor.GetActorHero(ahId);
        // When the hero is not cached, no request is sent and callBack is never called.
        if (ah == null) return;
        GameService.LearnSkill(ahId, skillId, isEquipped, (response) =>
        {
            if (GameUtil.CheckResponse(response) && response.ok)
            {
                Result<ActorHero> result = response.message as Result<ActorHero>;
                ah.skills = result.result.skills;
                // Besides skills, sp is also copied from the server result before attributes are
                // recomputed.
                ah.sp = result.result.sp;
                ah.figureRoleVo = ah.CalculateTotalAttributes();
                GameData.actor.Notify(GAME_CONST.HERO_SKILL_CHANGED, ah);
            }
            // callBack runs once the answer is in, after the HERO_SKILL_CHANGED notice on success.
            callBack();
        });
    }

    /// <summary>
    /// 获取所有已装备技能细节
    /// </summary>
    public List<SkillDetailVO> GetAllEquipSkillDetailVO(long actorHeroId)
    {
        // Only entries whose status is EQUIPPED are included, and each one is built from its
        // category's configured level.
        List<SkillDetailVO> targetList = new List<SkillDetailVO>();
        var actorHero = GameData.actor.GetActorHero(actorHeroId);
        foreach (var itemSkill in actorHero.skills)
        {
            if (itemSkill.Value.status == SkillState.EQUIPPED)
            {
                var skillCategory = DataHelper.GetRoleSkillCategory((itemSkill.Value.skillCategoryId));
                // The category's skills map is indexed by the entry's skillLevel, so that level
                // must exist in the category.
                var skillDetail = SkillDetailVO.Initialize(skillCategory.skills[itemSkill.Value.skillLevel]);
                skillDetail.status = itemSkill.Value.status;
                targetList.Add(skillDetail);
            }
        }
        return targetList;
    }
}
