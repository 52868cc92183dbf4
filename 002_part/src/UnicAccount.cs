/*
 * Account SDK for the Unic channel that finishes each call at once: initialize and logout succeed
 * immediately, and exit closes the game.
 */
using System;

public class UnicAccount : IAccountSdk
{
	public void Initialize (Action callback)
	{
		callback.Invoke ();
	}

	public void Register (string userName, string password, Action<SDKResult> callback)
	{
	}

	public void Login (Action<SDKResult> callback)
	{
		// Login succeeds with an empty user id, token and name, so TPSDK goes on to the
		// master-server init with empty credentials.
		var loginResult = new LoginResult {
			token = string.Empty,
			userId = string.Empty,
			userName = string.Empty
		};
		callback.Invoke (new SDKResult (null, loginResult));
		return;
	}

	public void Logout (Action<SDKResult> callback)
	{
		callback.Invoke (new SDKResult (null, null));
	}

	public void Exit ()
	{
		Game.Exit ();
	}

	public void DefaultHandler (TPSDKResult tpsdkResult)
	{
	}

	public void SetExtData (string status)
	{
	}

	public void SetNewPlayer (bool isNewPlayer)
	{
	}

	public void SendBIData (string status)
	{
	}
}
