using System.Collections.Generic;

/// <summary>
/// World map data: the chapters of one world map.
/// </summary>
public class WorldMapViewModel : ViewModel
{
    public WorldMapViewModel()
    {

    }

    /// <summary>
    /// Every chapter of the world with the map's base chapter type (1 or 21), keyed by chapter sn.
    /// </summary>
    public Dictionary<int, ChapterVO> GetChapters(int worldId, int model)
    {
        Dictionary<int, ChapterVO> chapters = new Dictionary<int, ChapterVO>();
        foreach (Chapter chapter in DataHelper.GetChapters().Values)
        {
            if (chapter.worldId == worldId && chapter.chapterType == model)
            {
                chapters[chapter.sn] = ChapterVO.Initialize(chapter);
            }
        }
        return chapters;
    }
}
