/*
 * Test-channel SDK for the Unic source: product lists come back empty, and purchases are confirmed
 * through a server test call. Logout clears the username and password saved in PlayerPrefs. The
 * static Login and Register call the game server directly and return either a SiteUser or the
 * server's error message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Unic : HTSDK
{
	private LoginResult _loginResult;

	private const string username_key = "unic_username";

	private const string password_key = "unic_password";

	public Unic ()
	{
	}

	public override void Init ()
	{
	}

	/// <summary>
	/// A read returns an empty string when no key is stored, and setting null or empty deletes the
	/// key instead of storing a blank value.
	/// </summary>
	private string username {
		get {
			if (PlayerPrefs.HasKey (username_key)) {
				return PlayerPrefs.GetString (username_key);
			}
			return string.Empty;
		}
		set {
			if (string.IsNullOrEmpty (value)) {
				if (PlayerPrefs.HasKey (username_key)) {
					PlayerPrefs.DeleteKey (username_key);
					PlayerPrefs.Save ();
				}
			} else {
				PlayerPrefs.SetString (username_key, value);
				PlayerPrefs.Save ();
			}
		}
	}

	/// <summary>
	/// Same storage rules as username, under its own key.
	/// </summary>
	private string password {
		get {
			if (PlayerPrefs.HasKey (password_key)) {
				return PlayerPrefs.GetString (password_key);
			}
			return string.Empty;
		}
		set {
			if (string.IsNullOrEmpty (value)) {
				if (PlayerPrefs.HasKey (password_key)) {
					PlayerPrefs.DeleteKey (password_key);
					PlayerPrefs.Save ();
				}
			} else {
				PlayerPrefs.SetString (password_key, value);
				PlayerPrefs.Save ();
			}
		}
	}

	public override void Login (Action<SDKResult> callback)
	{
	}

	public override void ProductList (List<string> ids, Action<SDKResult> callback)
	{
		// The answer comes synchronously, flagged noData and labelled testMobile, whatever ids are
		// asked for.
		var data = new ThirdPartyProductList ("testMobile");
		data.noData = true;
		callback.Invoke (new SDKResult (null, data));
	}

	public override void Purchase (long orderId, string productId, string productName, Action<SDKResult> callback)
	{
		// The server time in milliseconds is sent with the order id, and the callback runs only
		// when the response passes CheckResponse, so a failure never reaches it.
		var timestamp = TimeUtil.ServerMilliseconds.ToString ();
		GameService.RecallByTest (orderId, timestamp, delegate(ServiceResponse response) {
			if (GameUtil.CheckResponse (response, true)) {
				callback.Invoke (new SDKResult (null, null));
			}
		});
	}

	public override void DefaultHandler (TPSDKResult result)
	{
		Log.Debug ("DefaultHandler:", result.type);
	}

	public override void Logout (Action<SDKResult> callback)
	{
		// Clearing both values deletes the saved keys, and success is reported straight away.
		username = string.Empty;
		password = string.Empty;
		callback.Invoke (new SDKResult (null, null));
	}

	public static void Login (string userName, string password, Action<CheckResult, SiteUser> handler)
	{
		GameService.Login (userName, password, delegate(ServiceResponse response) {
			if (GameUtil.CheckResponse (response, true)) {
				var siteUser = response.message as SiteUser;
				handler.Invoke (CheckResult.SUCCESS, siteUser);
			} else {
				// On failure the handler gets the server's error message and a null user.
				handler.Invoke (CheckResult.FAIL (response.error.errorMessage), null);
			}
		});
	}

	public static void Register (string userName, string password, Action<CheckResult, SiteUser> handler)
	{
		GameService.Register (userName, password, delegate(ServiceResponse response) {
			if (GameUtil.CheckResponse (response, true)) {
				var siteUser = response.message as SiteUser;
				handler.Invoke (CheckResult.SUCCESS, siteUser);
			} else {
				handler.Invoke (CheckResult.FAIL (response.error.errorMessage), null);
			}
		});
	}
}
