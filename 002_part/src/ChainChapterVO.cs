/// <summary>
/// A stage of a chain challenge; status -1 not open, 0 open, 1 passed.
/// </summary>
public class ChainChapterVO
{
    public int chapterId { get; set; }
    public string chapterName { get; set; }
    public string title { get; set; }
    public int status { get; set; }

    public ChainChapterVO()
    {
    }
}
