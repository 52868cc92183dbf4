/// <summary>
/// Reward table row: one item of a reward group (tasks, sites, arena tiers) or of a check-in day.
/// targetType is GameConstant.ACQUISITION_TARGET_TYPE_* as in Acquisition.
/// </summary>
public class Reward : IModel
{
    public int rewardId { get; set; }
    public int targetType { get; set; }
    public int targetId { get; set; }
    public long amount { get; set; }

    public Reward()
    {
    }

    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "rewardId": rewardId = (int)val; break;
            case "targetType": targetType = (int)val; break;
            case "targetId": targetId = (int)val; break;
            case "amount": amount = (int)val; break;
        }
    }
}
