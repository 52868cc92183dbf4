/// <summary>
/// An amount of one currency: an actor balance (Actor.money) or a price (ConfigValue).
/// </summary>
public class Money
{
    public int currencyId { get; set; }
    public long amount { get; set; }

    public Money()
    {
    }

    public Money(int currencyId, long amount)
    {
        this.currencyId = currencyId;
        this.amount = amount;
    }

    public Currency currency
    {
        get { return DataHelper.GetCurrency(currencyId); }
    }
}
