/// <summary>
/// A count with a time: Actor.checkInRecord (days checked in, next allowed check-in in server ms)
/// and Actor.duelChance (duels left, next recovery in server ms; buyDuelChance answers one).
/// </summary>
public class TimeValue
{
    public int value { get; set; }
    public long time { get; set; }

    public TimeValue()
    {
    }
}
