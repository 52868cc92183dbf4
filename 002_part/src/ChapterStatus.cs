/// <summary>
/// ActorChapter.status values: New, a chapter open and not passed; Live, a passed chapter
/// (-1 is a locked one).
/// </summary>
public static class ChapterStatus
{
    public const int New = GameConstant.ACTOR_CHAPTER_STATUS_OPEN;
    public const int Live = GameConstant.ACTOR_CHAPTER_STATUS_PASS;
}
