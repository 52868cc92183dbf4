/// <summary>
/// Hero experience table row: total experience needed to reach a level from level 1.
/// </summary>
public class HeroExpRequire : IModel
{
    public int level { get; set; }
    public int cumulativeExpRequired { get; set; }

    public HeroExpRequire()
    {
    }

    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "level": level = (int)val; break;
            case "cumulativeExpRequired": cumulativeExpRequired = (int)val; break;
        }
    }
}
