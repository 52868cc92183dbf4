/*
 * Base class for a login and store SDK wrapper. Init, Login, ProductList and Logout must be
 * implemented, while purchase, subscription, inventory, video recording and result handling have
 * empty virtual bodies, so a subclass overrides only what it supports.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class HTSDK
{
    public abstract void Init();
    public abstract void Login(Action<SDKResult> callback);
    public abstract void ProductList(List<string> ids, Action<SDKResult> callback);
    public abstract void Logout(Action<SDKResult> callback);
    public Action<bool, int, List<string>> eventHandler{get;set;}
    public virtual void LoginHandler(TPSDKResult result)
    {
        
    }
    public virtual void Purchase(long orderId, string productId, string productName, Action<SDKResult> callback)
    {
    }
    public virtual void PusechaseSubscription(long orderId, string productId, string productName, Action<SDKResult> callback)
    {
    }

    public virtual void QueryInventory(Action<SDKResult> callback)
    {
    }

    public virtual void DefaultHandler(TPSDKResult result)
    {
    }

    //sdk parameters
    public const int ACTION_LOGIN = 1;
    public const int ACTION_PRODUCT_LIST = 2;
    public const int ACTION_PAYMENT = 3;

    public virtual void RecordingVideo(Action<SDKResult> callback)
    {
    }

    public virtual string GetDeviceTokenPlatform()
    {
        return string.Empty;
    }

    public virtual bool GetIsTestAccount()
    {
        return false;
    }
}
