/// <summary>
/// Story chapter data: a chapter of a world at a difficulty (chapter type), with its sites.
/// </summary>
public class StoryViewModel : ViewModel
{
    public StoryViewModel()
    {

    }

    /// <summary>
    /// The chapter numbered sn of the world's chapters of type model (1/2/3 in world 1, 21/22/23
    /// in world 2); null when there is none.
    /// </summary>
    public ChapterVO GetChapterVo(int worldId, int model, int sn)
    {
        foreach (Chapter chapter in DataHelper.GetChapters().Values)
        {
            if (chapter.worldId == worldId && chapter.chapterType == model && chapter.sn == sn)
            {
                return ChapterVO.Initialize(chapter);
            }
        }
        return null;
    }
}
