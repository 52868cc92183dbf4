/// <summary>
/// A weekly chapter in the special story list, with when it closes (server ms).
/// </summary>
public class SpecialChapterVO
{
    public int chapterId { get; set; }
    public string chapterName { get; set; }
    public string title { get; set; }
    public string imageName { get; set; }
    public long endTime { get; set; }

    public SpecialChapterVO()
    {
    }

    public static SpecialChapterVO Initialize(ActorChapter actorChapter)
    {
        Chapter chapter = DataHelper.GetChapter(actorChapter.chapterId);
        SpecialChapterVO vo = new SpecialChapterVO();
        vo.chapterId = chapter.id;
        vo.chapterName = chapter.name;
        vo.title = chapter.title;
        vo.imageName = chapter.imageName;
        vo.endTime = actorChapter.endTime;
        return vo;
    }
}
