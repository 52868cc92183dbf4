using System.Collections.Generic;

/// <summary>
/// Hero advance table row: the articles (id and amount) spent to go from this star to the next.
/// </summary>
public class HeroAdvance : IModel
{
    public int star { get; set; }
    public List<ObjectValue<int>> consumeArticles { get; set; }

    public HeroAdvance()
    {
    }

    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "star": star = (int)val; break;
            case "consumeArticles": consumeArticles = DataHelper.ToIdValues(val.ToString()); break;
        }
    }
}
