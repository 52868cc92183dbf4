using System.Collections.Generic;

/// <summary>
/// Which chapter list to open and what to show on arrival: world, chapter type (model), chapter
/// sn and id, the site to open (showDetail), the highest open chapter sn of that world and type,
/// the highest open site sn of the chapter (taken when the VO is made, so sites opened by a
/// battle appear after the reward pop-ups), and the battle's rewards and tips.
/// </summary>
public class StoryVO
{
    public int worldId { get; set; }
    public int model { get; set; }
    public int sn { get; set; }
    public int chapterId { get; set; }
    public int siteId { get; set; }
    public bool showDetail { get; set; }
    public int openedChapterSn { get; set; }
    public int openedSiteSn { get; set; }
    public List<AwardVO> awardVos { get; set; }
    public List<string> tipList { get; set; }

    public StoryVO()
    {
    }

    /// <summary>
    /// A chapter by id (weekly chapters).
    /// </summary>
    public static StoryVO Initialize(int chapterId)
    {
        return Create(DataHelper.GetChapter(chapterId), false);
    }

    /// <summary>
    /// Chapter sn of a chapter type in any world, e.g. (4, 1) the training tower's first floor.
    /// </summary>
    public static StoryVO Initialize(int model, int sn)
    {
        return Initialize(0, model, sn);
    }

    /// <summary>
    /// Chapter sn of a chapter type in a world (worldId 0 matches any world).
    /// </summary>
    public static StoryVO Initialize(int worldId, int model, int sn, bool showDetail = false)
    {
        Chapter chapter = null;
        foreach (Chapter item in DataHelper.GetChapters().Values)
        {
            if (item.chapterType == model && item.sn == sn && (worldId == 0 || item.worldId == worldId))
            {
                chapter = item;
                break;
            }
        }
        if (chapter != null)
        {
            return Create(chapter, showDetail);
        }
        StoryVO vo = new StoryVO();
        vo.worldId = worldId;
        vo.model = model;
        vo.sn = sn;
        vo.showDetail = showDetail;
        vo.UpdateOpenedChapterSn();
        return vo;
    }

    /// <summary>
    /// The chapter of a site, with that site to open when showDetail is true.
    /// </summary>
    public static StoryVO Initialize(Site site, bool showDetail = false)
    {
        StoryVO vo = Create(DataHelper.GetChapter(site.chapterId), showDetail);
        vo.siteId = site.id;
        return vo;
    }

    private static StoryVO Create(Chapter chapter, bool showDetail)
    {
        StoryVO vo = new StoryVO();
        vo.worldId = chapter.worldId;
        vo.model = chapter.chapterType;
        vo.sn = chapter.sn;
        vo.chapterId = chapter.id;
        vo.showDetail = showDetail;
        vo.UpdateOpenedChapterSn();
        ActorChapter actorChapter = GameData.actor.chapters[chapter.id];
        if (actorChapter != null && actorChapter.sites != null)
        {
            foreach (KeyValuePair<int, ActorSite> site in actorChapter.sites)
            {
                if (site.Value.status >= 0 && site.Key > vo.openedSiteSn)
                {
                    vo.openedSiteSn = site.Key;
                }
            }
        }
        return vo;
    }

    /// <summary>
    /// The battle's rewards (result rewards, then bonus); returns this.
    /// </summary>
    public StoryVO InitializeCombatAcquisition(SiteCombatResult result)
    {
        awardVos = GameUtil.InitializeCombatAcquisition(result.rewards, result.bonus);
        return this;
    }

    public StoryVO InitializeCombatAcquisition(List<Acquisition> acquisitions)
    {
        awardVos = GameUtil.InitializeCombatAcquisition(acquisitions, null);
        return this;
    }

    public void SetStoryShowTips(List<string> tips)
    {
        tipList = tips;
    }

    /// <summary>
    /// The highest sn of the actor's open chapters of this type and world.
    /// </summary>
    public void UpdateOpenedChapterSn()
    {
        openedChapterSn = 0;
        foreach (ActorChapter actorChapter in GameData.actor.GetActorChapters(model))
        {
            Chapter chapter = DataHelper.GetChapter(actorChapter.chapterId);
            if (actorChapter.status >= 0 && (worldId == 0 || chapter.worldId == worldId) && chapter.sn > openedChapterSn)
            {
                openedChapterSn = chapter.sn;
            }
        }
    }
}
