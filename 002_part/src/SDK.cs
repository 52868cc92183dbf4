/*
 * Defines the result types passed between the game and its payment and account SDKs, and TPSDK,
 * which wraps one account SDK and one payment SDK. Login runs in stages: the account SDK logs in,
 * UserLoginOver starts the master-server init, and on success the user data is stored and the
 * game-server init starts. Only after that is the callback saved by Login told the outcome. A
 * network failure in either init shows a retry alert instead of ending the login, while some
 * server error codes turn into a logout.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SDKError
{
    public SDKError(int code = 0, string message = null)
    {
        this.code = code;
        this.message = message;
    }

    public int code { get; set; }

    public string message { get; set; }

    public override string ToString()
    {
        return string.Format("{0}: {1}", code, message);
    }
}

public class SDKResult
{
    public SDKResult(SDKError error = null, object result = null)
    {
        this.error = error;
        this.result = result;
    }

    public SDKError error { get; set; }

    public object result { get; set; }

    /// <summary>
    /// A result counts as successful only when it carries no error; its payload may still be null,
    /// as in pay-success results.
    /// </summary>
    public bool IsOK
    {
        get { return error == null; }
    }
}
public class LoginResult
{
    /// <summary>
    /// Both parameter dictionaries stay null until the first matching Add call, so masterParams and
    /// gameParams can return null.
    /// </summary>
    private Dictionary<string, string> _masterParams;

    private Dictionary<string, string> _gameParams;

    public string userName { get; set; }

    public string token { get; set; }

    public string userId { get; set; }

    public Dictionary<string, string> masterParams
    {
        get { return _masterParams; }
    }

    public Dictionary<string, string> gameParams
    {
        get { return _gameParams; }
    }

    public void AddMasterValue(string key, string val)
    {
        if (_masterParams == null)
        {
            _masterParams = new Dictionary<string, string>();
        }
        _masterParams[key] = val;
    }

    public void AddGameValue(string key, string val)
    {
        if (_gameParams == null)
        {
            _gameParams = new Dictionary<string, string>();
        }
        _gameParams[key] = val;
    }
}

public class TPSDK
{
	/// <summary>
	/// Set when a logout starts and cleared after a successful game-server init.
	/// </summary>
	public static bool IsSdkLogout
	{
		get;
		private set;
	}

	/// <summary>
	/// Holds whether the last account-SDK logout reported success, and is cleared together with
	/// IsSdkLogout after a successful game-server init.
	/// </summary>
	public static bool IsLogout
	{
		get;
		private set;
	}

	public TPSDK (IAccountSdk accountSdk, IPaymentSdk paymentSdk)
	{
		Create (accountSdk, paymentSdk);
	}

	/// <summary>
	/// Static, so only the callback from the most recent Login is kept, and every later login stage
	/// reports to it.
	/// </summary>
	private static Action<bool> GameInitCallOver;

	public IAccountSdk accountSdk { get; private set; }

	public IPaymentSdk paymentSdk { get; private set; }

	public void Create (IAccountSdk accountSdk, IPaymentSdk paymentSdk)
	{
		this.accountSdk = accountSdk;
		this.paymentSdk = paymentSdk;
	}

	public void Initialize (Action callback)
	{
		accountSdk.Initialize (callback);
	}

	public void Login (Action<bool> callback)
	{
		GameInitCallOver = callback;
		accountSdk.Login (UserLoginOver);
	}

	public void Logout (Action<SDKResult> callback = null)
	{
		IsSdkLogout = true;
		accountSdk.Logout (LogoutOver);
	}

	public void ProductList (string method, IEnumerable<string> productIds, Action<SDKResult> callback)
	{
		paymentSdk.ProductList (method, productIds, callback);
	}

	public void Purchase (long orderId, string productId, string productName, string currency, float cost, Dictionary<string, string> additionalArgs, Action<SDKResult> callback)
	{
		paymentSdk.Purchase (orderId, productId, productName, currency, cost, additionalArgs, callback);
	}

	public void Consume (string productId, Action<SDKResult> callback)
	{
		paymentSdk.Consume (productId, callback);
	}


	public void UserLoginOver (SDKResult sdkResult)
	{
		if (sdkResult.IsOK) {
			Log.Debug ("user login success !");
			var loginResult = sdkResult.result as LoginResult;
			// The payload is cast to LoginResult, and its user id and token become the user id and
			// session id for the master-server call.
			MasterInitialCall (loginResult.userId, loginResult.token, loginResult.masterParams, loginResult.gameParams);
		} else {
			GameInitCallOver (false);
		}
	}

	private void MasterInitialCall (string userid, string sessionId, Dictionary<string, string> masterParams, Dictionary<string, string> gameParams)
	{
		HUDView.Show (null);
		GameService.MasterInitialCall (userid, sessionId, (int)GameConfig.Channel.source, masterParams, delegate(ResponseResult result) {
			HUDView.Remove ();
			if (!result.ok) {

				// A failed request leaves the login pending, and the blue button repeats the same
				// call with the same arguments.
				var view = Game.ViewManager.ShowView <AlertView>(null, false, true);
				view.SetContent (Game.LOC_TEXT ("CONNECTION_ERROR_01")).SetBlueLabel (Game.LOC_TEXT ("BTN_08")).SetRedLabel (Game.LOC_TEXT ("BTN_02")).SetBlueBtnHandler (delegate {
					this.MasterInitialCall (userid, sessionId, masterParams, gameParams);
				});
				return;
			}
			var response = GameService.CreateResponse<MSGameUserInitData> (result, (Func<FullSerializer.fsData, MSGameUserInitData>)null);
			if (!response.ok) {
				// Error 1008 logs out instead of reporting failure, so GameInitCallOver is not
				// called on this path.
				if (response.error.errorCode == 1008) {
					Logout (null);
					return;
				}
				TPSDK.ResponseError ("MasterLogin error!", response.error);
				GameInitCallOver (false);
				return;
			}
			var msGameUserInitData = response.message as MSGameUserInitData;
			// Must be stored before the game init step, because the Braleza purchase reads the
			// user id from it.
			GameData.msGameUserInitData = msGameUserInitData;
			// The last player id and session id from the master response, plus the gameParams from
			// the account login, feed the game-server init.
			GameInitialCall (msGameUserInitData.lastPlayerId.ToString (), msGameUserInitData.gameUser.sessionId, msGameUserInitData.newPlayer, gameParams);
		});
	}

	private void GameInitialCall (string actorId, string sessionId, bool newPlayer, Dictionary<string, string> additionArgs = null)
	{
		HUDView.Show (null);
		GameService.GameInitialCall (actorId, sessionId, GameUtil.GetUDID (), additionArgs, delegate(ResponseResult result) {
			HUDView.Remove ();
			if (!result.ok) {
				AlertView view = Game.ViewManager.ShowView <AlertView>(null, false, true);
				view.SetContent (Game.LOC_TEXT ("CONNECTION_ERROR_01")).SetBlueLabel (Game.LOC_TEXT ("BTN_08")).SetRedLabel (Game.LOC_TEXT ("BTN_02")).SetBlueBtnHandler (delegate {
					this.GameInitialCall (actorId, sessionId, newPlayer, additionArgs);
				});
				return;
			}
			var serviceResponse = GameService.CreateResponseResult<InitialBean> (result);
			if (!serviceResponse.ok) {
				HUDView.Remove ();
				// Error 9014 and the re-init code log out, and any other error is logged and
				// reported as a failed login.
				switch (serviceResponse.error.errorCode) {
				case 9014:
				case GameConstant.ERROR_CODE_REINIT_MASTER:
					Logout ();
					return;
				default:
					TPSDK.ResponseError ("GameLogin error!", serviceResponse.error);
					GameInitCallOver (false);
					return;
				}
			}
			Log.Debug ("game init call success !");
			// Both logout flags are reset before the login callback runs, so code in that callback
			// sees the user as logged in.
			IsSdkLogout = false;
			IsLogout = false;
			GameInitCallOver (true);
			if (newPlayer) {
				// New players are reported to the account SDK after the login callback has run.
				Game.sdk.accountSdk.SetExtData ("3");
			}
		});
	}

	public void LogoutOver (SDKResult result)
	{
		IsLogout = result.IsOK;
		// Stops requests, coroutines, ticks, timers and tweens before tearing down combat and views, so
		// no callback runs against a scene that is already gone.
		if (result.IsOK) {
			Game.HttpManager.AbortAllRequests ();
			Game.Mono.StopAllCoroutines ();
			TickUtil.StopAll ();
			Game.TimerManager.ClearAllTimeout ();
			Game.TimerManager.ClearAllInterval ();
			QueueAction.Instance.Clear ();
			DOTween.KillAll (false);
			CombatManager.GetInstance ().Logout ();
			Game.ViewManager.Logout ();
			Guide component = Guide.EventGo.GetComponent<Guide> ();
			if (component != null) {
				component.GuideOnExit ();
			}
		} else {
			// A failed logout is retried at once by asking the account SDK again with this same
			// handler, with no limit on attempts.
			accountSdk.Logout (LogoutOver);
		}
	}

	public void Exit ()
	{
		accountSdk.Exit ();
	}

	private static void ResponseError (string title, ServiceError err)
	{
		// Errors go to the Unity error log as the title and the error text joined by a vertical
		// bar.
		string errorText = err.ToSafeString ();
		UnityEngine.Debug.LogError (string.Format ("{0}|{1}", title, errorText));
	}

}
