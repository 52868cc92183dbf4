/*
 * Holds one product list per payment method, and Add replaces any list already stored for that
 * method. Filter returns, in the order asked, only the methods whose list has at least one
 * product.
 */
using System.Collections.Generic;
using System.Linq;

public class MethodsProductList
{
	public MethodsProductList ()
	{
		data = new Dictionary<string, ThirdPartyProductList> ();
	}

	public Dictionary<string, ThirdPartyProductList> data { get; set; }

	public void Add (string payment, ThirdPartyProductList list)
	{
		data[payment] = list;
	}

	public List<ThirdPartyProductList> Filter (string[] payments)
	{
		return payments.Select (delegate(string payment) {
			return data.SafeGet (payment);
		}).Where (delegate(ThirdPartyProductList value) {
			return value != null && value.productList.Count > 0;
		}).ToList ();
	}
}
