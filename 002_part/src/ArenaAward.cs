/*
 * Holds one row of the arena award table, filled field by field through SetValueForKey by the CSV
 * loader, with its rewards resolved on demand through DataHelper.
 */
using System.Collections.Generic;

/// <summary>
/// Arena award table row: a tier of one award type ("award_type_attack_score",
/// "award_type_defence_score", "award_type_rank_score") with its score, rank or percent bounds
/// (0 = open) and its rewards.
/// </summary>
public class ArenaAward : IModel
{
    public int id { get; set; }
    public string awardType { get; set; }
    public int tier { get; set; }
    public int minScore { get; set; }
    public int maxScore { get; set; }
    public int minRank { get; set; }
    public int maxRank { get; set; }
    public int minPercent { get; set; }
    public int maxPercent { get; set; }
    public int rewardId { get; set; }

    public ArenaAward()
    {
    }

    /// <summary>
    /// Looked up again on every read; an unknown rewardId gives an empty list, never null.
    /// </summary>
    public List<Reward> rewards
    {
        get { return DataHelper.GetRewards(rewardId); }
    }

    public void SetValueForKey(string key, object val)
    {
        // Keys not listed are ignored. The int cases unbox val, so it must be a boxed int, as
        // DataHelper.Load parses these columns as Int32; awardType accepts any value through
        // ToString.
        switch (key)
        {
            case "id": id = (int)val; break;
            case "awardType": awardType = val.ToString(); break;
            case "tier": tier = (int)val; break;
            case "minScore": minScore = (int)val; break;
            case "maxScore": maxScore = (int)val; break;
            case "minRank": minRank = (int)val; break;
            case "maxRank": maxRank = (int)val; break;
            case "minPercent": minPercent = (int)val; break;
            case "maxPercent": maxPercent = (int)val; break;
            case "rewardId": rewardId = (int)val; break;
        }
    }
}
