using System;

/// <summary>
/// A channel's account SDK (UnicAccount: test channel; BralezaAccount: native SDK). Native
/// answers come in through DefaultHandler.
/// </summary>
public interface IAccountSdk
{
    void Initialize(Action callback);
    void Register(string userName, string password, Action<SDKResult> callback);

    /// <summary>
    /// The result carries a LoginResult when the login succeeded.
    /// </summary>
    void Login(Action<SDKResult> callback);
    void Logout(Action<SDKResult> callback);
    void Exit();
    void DefaultHandler(TPSDKResult result);

    /// <summary>
    /// Reports a role or analytics event ("1", "3", "hotupdate_start", "purchased", ...).
    /// </summary>
    void SetExtData(string status);
    void SendBIData(string status);
}
