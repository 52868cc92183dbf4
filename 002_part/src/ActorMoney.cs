/// <summary>
/// Server answer to redeemSummon: the balance of one currency after the payment.
/// </summary>
public class ActorMoney
{
    public int actorId { get; set; }
    public int currencyId { get; set; }
    public long amount { get; set; }

    public ActorMoney()
    {
    }
}
