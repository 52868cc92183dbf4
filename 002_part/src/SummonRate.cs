/// <summary>
/// Chance of a summon result (answer of summonRates): for a star, featured or not, in 1/10000.
/// </summary>
public class SummonRate
{
    public bool focus { get; set; }
    public int star { get; set; }
    public int rate { get; set; }

    public SummonRate()
    {
    }
}
