/// <summary>
/// Hero level-up table row: the article of a hero colour that gives experience (one per point).
/// </summary>
public class HeroLevelUp : IModel
{
    public int color { get; set; }
    public int consumeArticle { get; set; }

    public HeroLevelUp()
    {
    }

    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "color": color = (int)val; break;
            case "consumeArticle": consumeArticle = (int)val; break;
        }
    }
}
