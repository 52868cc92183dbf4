using System.Collections.Generic;

/// <summary>
/// A promotion pack on sale (ActorShopDashboard.promotions); its id is the game option id of the
/// payment server. resource may be sent whole, otherwise it comes from resourceCode.
/// </summary>
public class ShopPromotion
{
    public int id { get; set; }
    public string name { get; set; }
    public int sn { get; set; }
    public string description { get; set; }
    public Dictionary<string, Acquisition> awards { get; set; }
    public long endTime { get; set; }
    public string resourceCode { get; set; }
    public Resource resource { get; set; }

    public ShopPromotion()
    {
    }
}
