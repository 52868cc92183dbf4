using System.Collections.Generic;

/// <summary>
/// Answer of shopDashboard: the promotions on sale for the actor.
/// </summary>
public class ActorShopDashboard
{
    public List<ShopPromotion> promotions { get; set; }

    public ActorShopDashboard()
    {
    }
}
