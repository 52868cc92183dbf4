using System.Collections.Generic;

/// <summary>
/// Summon focus table row: banner title and image (gold = gold title), the featured heroes with
/// their weights (hero id -> weight), and its time window (server ms).
/// </summary>
public class SummonFocus : IModel
{
    public int id { get; set; }
    public string name { get; set; }
    public string image { get; set; }
    public bool gold { get; set; }
    public Dictionary<int, int> hero { get; set; }
    public long startTime { get; set; }
    public long endTime { get; set; }

    public SummonFocus()
    {
    }

    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "id": id = (int)val; break;
            case "name": name = val.ToString(); break;
            case "image": image = val.ToString(); break;
            case "gold": gold = (int)val != 0; break;
            case "hero":
                hero = new Dictionary<int, int>();
                foreach (ObjectValue<int> item in DataHelper.ToIdValues(val.ToString()))
                {
                    hero[item.obj] = item.value;
                }
                break;
            case "startTime": startTime = (long)val; break;
            case "endTime": endTime = (long)val; break;
        }
    }
}
