/*
 * Holds one task table row, filled one key at a time through SetValueForKey as the table data is
 * read. The rewards are not stored on the row; they are looked up from rewardId each time they are
 * read.
 */
using System.Collections.Generic;

/// <summary>
/// Task table row: type (GameConstant.TASK_TYPE_*), the path of its "go" button
/// ("openSite;&lt;siteId&gt;", "openTrainingtower;&lt;chapterId&gt;"), the progress goal and its text
/// template ("$&lt;1&gt;/3"), and its rewards.
/// </summary>
public class Task : IModel
{
    public int id { get; set; }
    public string name { get; set; }
    public string title { get; set; }
    public string description { get; set; }
    public int type { get; set; }
    public string path { get; set; }
    public int progressRequirement { get; set; }
    public string progressTemplate { get; set; }
    public int rewardId { get; set; }

    public Task()
    {
    }

    public List<Reward> rewards
    {
        // Runs the lookup on every read, so the result always follows the current rewardId.
        get { return DataHelper.GetRewards(rewardId); }
    }

    public void SetValueForKey(string key, object val)
    {
        // Keys are matched exactly, case included. Unknown keys are ignored and leave every field
        // as it was. The (int) casts need the value boxed as an int; any other type throws
        // InvalidCastException.
        switch (key)
        {
            case "id": id = (int)val; break;
            case "name": name = val.ToString(); break;
            case "title": title = val.ToString(); break;
            case "description": description = val.ToString(); break;
            case "type": type = (int)val; break;
            case "path": path = val.ToString(); break;
            case "progressRequirement": progressRequirement = (int)val; break;
            case "progressTemplate": progressTemplate = val.ToString(); break;
            case "rewardId": rewardId = (int)val; break;
        }
    }
}
