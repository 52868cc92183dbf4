/*
 * Payment SDK for the Unic channel: a product-list request returns at once with an empty noData
 * list, and a purchase is confirmed by a server test call instead of a store.
 */
using System;
using System.Collections.Generic;

public class UnicPayment : IPaymentSdk
{
	public void ProductList (string method, IEnumerable<string> productIds, Action<SDKResult> callback)
	{
		var data = new ThirdPartyProductList ("testMobile");
		data.noData = true;
		callback.Invoke (new SDKResult (null, data));
	}

	public void Purchase (long orderId, string productId, string productName, string currency, float cost, Dictionary<string, string> additionalArgs, Action<SDKResult> callback)
	{
		var timestamp = TimeUtil.ServerMilliseconds.ToString ();
		// The callback runs only after CheckResponse accepts the reply, and on failure it is never
		// called.
		GameService.RecallByTest (orderId, timestamp, delegate(ServiceResponse response) {
			if (GameUtil.CheckResponse (response, true)) {
				callback.Invoke (new SDKResult (null, null));
			}
		});
	}

	public void Consume (string productId, Action<SDKResult> callback)
	{
		Log.Debug ("UnicPayment.Consume");
	}

	public void DefaultHandler (TPSDKResult tpsdkResult)
	{
	}
}
