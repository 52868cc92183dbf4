using System;
using System.Collections.Generic;

/// <summary>
/// Weekly (special) story data: the open weekly chapters and their sites. The chapter list handed
/// out is refilled in place when a chapter runs out, before SpecialChapterChanged is raised.
/// </summary>
public class SpecialStoryViewModel : ViewModel
{
    public SpecialStoryViewModel()
    {

    }

    public event Action SpecialChapterChanged;

    private List<SpecialChapterVO> _specialChapterVOs = new List<SpecialChapterVO>();

    public override string[] InterestedNotifications()
    {
        return new string[] { "ACTOR_SPECIAL_CHAPTER_CHANGED" };
    }

    public override void HandleNotification(Notice notice)
    {
        base.HandleNotification(notice);

        switch (notice.Name)
        {
            case "ACTOR_SPECIAL_CHAPTER_CHANGED":
                GetSpecialStoryActorChapters();
                if (SpecialChapterChanged != null)
                    SpecialChapterChanged();
                break;
        }
    }

    /// <summary>
    /// The actor's open weekly chapters (types 8 and 10) that have not ended (an end time of 0
    /// never ends).
    /// </summary>
    public List<SpecialChapterVO> GetSpecialStoryActorChapters()
    {
        _specialChapterVOs.Clear();
        List<ActorChapter> actorChapters = GameData.actor.GetActorChapters(ChapterType.Hero);
        actorChapters.AddRange(GameData.actor.GetActorChapters(ChapterType.HeroTest));
        foreach (ActorChapter actorChapter in actorChapters)
        {
            if (actorChapter.status >= 0 && (actorChapter.endTime == 0 || actorChapter.endTime > TimeUtil.ServerMilliseconds))
            {
                _specialChapterVOs.Add(SpecialChapterVO.Initialize(actorChapter));
            }
        }
        return _specialChapterVOs;
    }

    /// <summary>
    /// The sites of a weekly chapter in sn order.
    /// </summary>
    public List<SiteVO> GetSpecialSiteVos(int chapterId)
    {
        return SiteVO.InitializeChapterSites(chapterId);
    }
}
