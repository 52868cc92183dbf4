/*
 * Sends product-list and purchase requests to the native Braleza plugin through GameUtil.CallSDK.
 * It finishes them when the plugin later calls DefaultHandler with a JSON message. Each request
 * stores its callback in a field, and DefaultHandler picks the callback from the message's
 * resultCode: 6 and 7 end a purchase, while 15 and 16 end a product-list request. One field holds
 * each kind of callback, so a second request of the same kind made before the first one answers
 * replaces the first callback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Bridges the game to the Braleza native plugin; requests go out through GameUtil.CallSDK and
/// results come back later through DefaultHandler as JSON with a resultCode.
/// </summary>
public class BralezaPayment : IPaymentSdk
{
    private const string LOG_TAG = "Braleza HTSDK ";

    /// <summary>
    /// DefaultHandler matches result codes against these same numbers written as literals, so these
    /// constants do not drive dispatch.
    /// </summary>
    private const int TYPE_PAY_FAIL = 6;

    private const int Type_Pay_Success = 7;

    private const int TYPE_GETPRODUCTLIST_SUCCESS = 15;
    private const int TYPE_GETPRODUCTLIST_FAIL = 16;
    private const int TYPE_EXIT_CHANNEL = 8;

    private Action<SDKResult> _payCallback;
    private Action<SDKResult> _getProductListCallback;

    /// <summary>
    /// Method label kept from the latest ProductList call and stamped on the list that is built
    /// when code 15 arrives.
    /// </summary>
    private string _method;


    public void ProductList(string method, IEnumerable<string> productIds, Action<SDKResult> callback)
    {
        _method = method;
        _getProductListCallback = callback;
        var param = new Dictionary<string, string>();
        Log.Debug(new object[]{LOG_TAG, "ProductList  ids =====>  ", JSON.Encode(productIds)});
        // The ids go to the plugin as one JSON-encoded array string under the key ids.
        param["ids"] = JSON.Encode(productIds);
        GameUtil.CallSDK("Braleza", "doProductInfo", param);
    }

    public void Purchase(long orderId, string productId, string productName, string currency, float cost, Dictionary<string, string> additionalArgs, Action<SDKResult> callback)
    {
        Log.Debug(new object[]{LOG_TAG, "Purchase be call ====>"});
        _payCallback = callback;
        // Invariant culture keeps the decimal point fixed, so a cost of 4.99 is sent as 4.99
        // rather than 4,99 on a device with a comma-decimal locale.
        var amount = cost.ToString(CultureInfo.InvariantCulture);
        var param = new Dictionary<string, string>();
        param["itemId"] = productId;
        param["amount"] = amount;
        param["itemName"] = productName;
        param["currency"] = currency;
        param["count"] = "1";
        // Order id, payment gateway, amount and user id are packed into a nested JSON string,
        // which the plugin receives as the single callbackInfo value.
        param["callbackInfo"] = JSON.Encode(new Dictionary<string, string>
        {
            {"oid", orderId.ToString()},
            {"g", GameConfig.Channel.paymentGateway},
            {"amount", amount},
            {"uid", GameData.msGameUserInitData.gameUser.userId}
        });

        GameUtil.CallSDK("Braleza", "doPay", param);
    }

    public void Consume(string productId, Action<SDKResult> callback)
    {
        Log.Debug(new object[]{"UnicPayment.Consume"});
    }

    public void DefaultHandler(TPSDKResult tpSdkResult)
    {
        Log.Debug(new object[]{LOG_TAG, " DefaultHandler call=====>"});
        // Only the first message string is parsed, and a resultCode other than 6, 7, 15 or 16
        // falls through the switch without running any callback.
        var message = tpSdkResult.message[0];
        Log.Debug(new object[]{LOG_TAG, "result = ", message});
        var json = LitJson.JSON.Parse(message);
        var resultCode = json["resultCode"].AsInt;
        switch (resultCode)
        {
            case 7:
                Log.Debug(new object[]{LOG_TAG, "pay success"});
                _payCallback.Invoke(new SDKResult(null, null));
                // The account SDK is told about the purchase only after the game's pay callback
                // has run.
                Game.sdk.accountSdk.SetExtData("purchased");
                break;
            case 6:
                Log.Debug(new object[]{"Braleza HTSDK pay fail"});
                _payCallback.Invoke(new SDKResult(new SDKError(1, "pay fail")));
                break;
            case 15:
                Log.Debug(new object[]{"Braleza HTSDK get product list success"});
                var productsInfo = json["productListInfo"].Childs.ToList();
                var productList = new Dictionary<string, ThirdProduct>();
                productsInfo.ForEach(delegate(LitJson.JSONNode product)
                {
                    LitJson.JSONNode itemId = product["itemId"];
                    var price = product["price"].AsFloat;
                    LitJson.JSONNode priceLocal = product["priceLocal"];
                    LitJson.JSONNode priceTag = product["priceTag"];
                    Log.Debug(new object[]{"itemId = ", itemId, " price = ", price, " priceTag = ", priceTag});
                    var thirdProduct = ThirdProduct.Initialize((string)itemId, price, (string)priceLocal, (string)priceTag);
                    // Entries are keyed by itemId, so when an itemId repeats, the last entry's
                    // prices are kept.
                    productList[(string)itemId] = thirdProduct;
                });
                var list = new ThirdPartyProductList(_method)
                {
                    productList = productList
                };
                var sdkResult = new SDKResult(null, null);
                sdkResult.result = list;
                _getProductListCallback.Invoke(sdkResult);
                break;
            case 16:
                Log.Debug(new object[]{"Braleza HTSDK get product list fail"});
                _getProductListCallback.Invoke(new SDKResult(new SDKError(1, "get product list fail")));
                break;
        }
    }
}
