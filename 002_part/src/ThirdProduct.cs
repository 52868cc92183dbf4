/// <summary>
/// One store product with its id, numeric price and the store's local price strings, all filled in
/// one step by the static Initialize.
/// </summary>
public class ThirdProduct
{
	public string itemId { get; set; }

	public float price { get; set; }

	public string priceLocal { get; set; }

	public string priceTag { get; set; }

	public static ThirdProduct Initialize (string itemId, float price, string priceLocal, string priceTag)
	{
		return new ThirdProduct {
			itemId = itemId,
			price = price,
			priceLocal = priceLocal,
			priceTag = priceTag
		};
	}
}
