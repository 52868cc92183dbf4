/// <summary>
/// The actor's progress in a chapter: status (-1 locked, ChapterStatus.New 0 open,
/// ChapterStatus.Live 1 passed), its sites keyed by site sn, and when a weekly chapter closes
/// (server ms, 0 = never).
/// </summary>
public class ActorChapter
{
    public int chapterId { get; set; }
    public int status { get; set; }
    public long endTime { get; set; }
    public IntJsonMap<ActorSite> sites { get; set; }

    public ActorChapter()
    {
    }
}
