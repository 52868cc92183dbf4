/// <summary>
/// Chapter table row. chapterType is the ChapterType / GameConstant.CHAPTER_TYPE_* value
/// (1/2/3 and 21/22/23 story difficulties, 4 training tower floor, 5 arena, 8 and 10 weekly,
/// 9 chain-challenge stage); sn orders chapters of one type in one world.
/// </summary>
public class Chapter : IModel
{
    public int id { get; set; }
    public string name { get; set; }
    public string title { get; set; }
    public string description { get; set; }
    public int chapterType { get; set; }
    public int sn { get; set; }
    public int worldId { get; set; }
    public string imageName { get; set; }
    public string seriesName { get; set; }

    public Chapter()
    {
    }

    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "id": id = (int)val; break;
            case "name": name = val.ToString(); break;
            case "title": title = val.ToString(); break;
            case "description": description = val.ToString(); break;
            case "chapterType": chapterType = (int)val; break;
            case "sn": sn = (int)val; break;
            case "worldId": worldId = (int)val; break;
            case "imageName": imageName = val.ToString(); break;
            case "seriesName": seriesName = val.ToString(); break;
        }
    }
}
