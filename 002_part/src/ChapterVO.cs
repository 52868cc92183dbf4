using System.Collections.Generic;

/// <summary>
/// A chapter as the chapter lists show it: status -1 locked, 1 open, 2 cleared (the actor
/// chapter's status + 1), and its sites in sn order.
/// </summary>
public class ChapterVO
{
    public int chapterId { get; set; }
    public string chapterName { get; set; }
    public int chapterType { get; set; }
    public string seriesName { get; set; }
    public string title { get; set; }
    public int sn { get; set; }
    public int status { get; set; }
    public int worldId { get; set; }
    public List<SiteVO> siteVos { get; set; }

    public ChapterVO()
    {
    }

    public static ChapterVO Initialize(Chapter chapter)
    {
        ChapterVO vo = new ChapterVO();
        vo.chapterId = chapter.id;
        vo.chapterName = chapter.name;
        vo.chapterType = chapter.chapterType;
        vo.seriesName = chapter.seriesName;
        vo.title = chapter.title;
        vo.sn = chapter.sn;
        vo.worldId = chapter.worldId;
        ActorChapter actorChapter = GameData.actor.chapters[chapter.id];
        vo.status = actorChapter == null || actorChapter.status < 0 ? -1 : actorChapter.status + 1;
        vo.siteVos = SiteVO.InitializeChapterSites(chapter.id);
        return vo;
    }
}
