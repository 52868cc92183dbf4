/// <summary>
/// Kind of a shop product: crystals from the shop_iap table, or a promotion pack.
/// </summary>
public enum IapType
{
    Crystal = 0,
    Promotion = 1
}
