using System.Collections.Generic;

/// <summary>
/// Site table row: one stage of a chapter (sn 1..n). siteType is a SiteType constant, model the
/// combat engine's victory model, victoryConditions text keys (formatted with roundLimit),
/// rewardId the first-clear rewards, diff the difficulty shown on weekly stages.
/// </summary>
public class Site : IModel
{
    public int id { get; set; }
    public int chapterId { get; set; }
    public int sn { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public int siteType { get; set; }
    public string model { get; set; }
    public int consumeStamina { get; set; }
    public int defenderTeamId { get; set; }
    public int siteMapId { get; set; }
    public int roundLimit { get; set; }
    public List<string> victoryConditions { get; set; }
    public int rewardId { get; set; }
    public int diff { get; set; }

    public Site()
    {
    }

    public SiteMap siteMap
    {
        get { return DataHelper.GetSiteMap(siteMapId); }
    }

    public List<Reward> rewards
    {
        get { return DataHelper.GetRewards(rewardId); }
    }

    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "id": id = (int)val; break;
            case "chapterId": chapterId = (int)val; break;
            case "sn": sn = (int)val; break;
            case "name": name = val.ToString(); break;
            case "description": description = val.ToString(); break;
            case "siteType": siteType = (int)val; break;
            case "model": model = val.ToString(); break;
            case "consumeStamina": consumeStamina = (int)val; break;
            case "defenderTeamId": defenderTeamId = (int)val; break;
            case "siteMapId": siteMapId = (int)val; break;
            case "roundLimit": roundLimit = (int)val; break;
            case "victoryConditions": victoryConditions = new List<string>(val.ToString().Split(';')); break;
            case "rewardId": rewardId = (int)val; break;
            case "diff": diff = (int)val; break;
        }
    }
}
