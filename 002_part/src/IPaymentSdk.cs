using System;
using System.Collections.Generic;

/// <summary>
/// A channel's store (UnicPayment: test store; BralezaPayment: native SDK). Native answers come in
/// through DefaultHandler.
/// </summary>
public interface IPaymentSdk
{
    /// <summary>
    /// The result carries a ThirdPartyProductList.
    /// </summary>
    void ProductList(string method, IEnumerable<string> productIds, Action<SDKResult> callback);
    void Purchase(long orderId, string productId, string productName, string currency, float cost, Dictionary<string, string> additionalArgs, Action<SDKResult> callback);
    void Consume(string productId, Action<SDKResult> callback);
    void DefaultHandler(TPSDKResult result);
}
