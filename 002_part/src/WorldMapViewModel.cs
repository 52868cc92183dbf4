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
    /// The chapters of the world with the map's base chapter type (1 or 21) that the actor has
    /// opened, keyed by chapter sn (ChapterMap shows a button for each; the others stay masked).
    /// </summary>
    public Dictionary<int, ChapterVO> GetChapters(int worldId, int model)
    {
        Dictionary<int, ChapterVO> chapters = new Dictionary<int, ChapterVO>();
        foreach (Chapter chapter in DataHelper.GetChapters().Values)
        {
            if (chapter.worldId == worldId && chapter.chapterType == model)
            {
                ChapterVO vo = ChapterVO.Initialize(chapter);
                if (vo.status != -1)
                {
                    chapters[chapter.sn] = vo;
                }
            }
        }
        return chapters;
    }
}
