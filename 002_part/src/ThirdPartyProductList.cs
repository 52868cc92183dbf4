/*
 * Products of one payment method keyed by item id; noData marks a list that was sent without
 * products.
 */
using System.Collections.Generic;

public class ThirdPartyProductList
{
	public Dictionary<string, ThirdProduct> productList;

	public ThirdPartyProductList (string method)
	{
		this.method = method;
	}

	public string method { get; set; }

	public bool noData { get; set; }
}
