using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Receives the native SDK's answers. It sits on the GameObject named "APIGame"; the native side
/// calls its methods by name (the names BralezaAccount hands over) with one JSON string, which
/// goes on as a TPSDKResult to the account or payment SDK.
/// </summary>
public class APIGame : MonoBehaviour
{
    public const string GAME_OBJECT_NAME = "APIGame";

    public void BralezaInitCallback(string json)
    {
        ToAccount(TPSDKResult.INIT, json);
    }

    public void BralezaLoginCallback(string json)
    {
        ToAccount(TPSDKResult.LOGIN, json);
    }

    public void BralezaLogoutCallback(string json)
    {
        ToAccount(TPSDKResult.LOGOUT, json);
    }

    public void BralezaExitCallback(string json)
    {
        ToAccount(TPSDKResult.EXIT, json);
    }

    public void BralezaPayCallback(string json)
    {
        ToPayment(TPSDKResult.PAYMENT, json);
    }

    public void BralezaGetProductListCallback(string json)
    {
        ToPayment(TPSDKResult.GETTHIRDPARTYPRODUCTLIST, json);
    }

    private static void ToAccount(string type, string json)
    {
        Game.sdk.accountSdk.DefaultHandler(Wrap(type, json));
    }

    private static void ToPayment(string type, string json)
    {
        Game.sdk.paymentSdk.DefaultHandler(Wrap(type, json));
    }

    private static TPSDKResult Wrap(string type, string json)
    {
        TPSDKResult result = new TPSDKResult();
        result.type = type;
        result.message = new List<string> { json };
        return result;
    }
}
