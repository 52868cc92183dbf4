/*
 * Connects the game's account flow to a native SDK, reached through GameUtil.CallSDK under the
 * class name "Braleza". Initialize, Login, Logout and Exit each send a request, and Initialize,
 * Login and Logout first store the caller's callback in a field. Results come back as TPSDKResult
 * objects into DefaultHandler. It parses the first message string as JSON, branches on the result
 * type and its resultCode, and invokes the stored callback. A successful init fills _biChannel and
 * _biGameId, which later login results and SendBIData read, so init has to complete first.
 * SetExtData and SendBIData turn a status string into report fields sent to the SDK or to
 * GameService.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BralezaAccount : IAccountSdk
{
	private const string LOG_TAG = "Braleza HTSDK ";
	/// <summary>
	/// The flag is static, so every instance shares it. DefaultHandler sets it from login results
	/// and clears it on exit and logout, and SetExtData adds role fields only while it is true.
	/// </summary>
	private static bool _isLogin;
	private const string ACTION = "ACTION";
	private const string PHYLUM = "PHYLUM";
	private const string CLASSFIELD = "CLASSFIELD";
	private const string ROLE_ID = "ROLE_ID";
	private const string ROLE_NAME = "ROLE_NAME";
	private const string ROLE_LEVEL = "ROLE_LEVEL";
	private const string ZONE_ID = "ZONE_ID";
	private const string ZONE_NAME = "ZONE_NAME";
	private const string BALANCE = "BALANCE";
	private const string VIP = "VIP";
	private const string PARTYNAME = "PARTY_NAME";
	private const string APP_VERSION = "app_version";
	private const string APP_RES_VERSION = "app_res_version";
	/// <summary>
	/// These are the result codes DefaultHandler compares against resultCode: 2 for init success, 3
	/// and 4 for login failure and success, and 8 for the exit branch that logs onChannelExit.
	/// </summary>
	public const int TYPE_INIT_SUCCESS = 2;
	private const int TYPE_LOGIN_FAIL = 3;
	private const int TYPE_LOGIN_SUCCESS = 4;
	private const int TYPE_EXIT_CHANNEL = 8;
	/// <summary>
	/// Both are set only from a successful init result, so until then they hold null, and a login
	/// or SendBIData before that passes null on.
	/// </summary>
	private string _biChannel;
	private string _biGameId;
	/// <summary>
	/// Each callback is kept from the latest request of its kind and invoked later from
	/// DefaultHandler, so a second request before the result arrives replaces the first callback.
	/// </summary>
	private Action<SDKResult> _loginCallback;
	private Action<SDKResult> _logoutCallback;
	private Action _initializeCallback;

    public void Initialize(Action callback)
    {
        // The callback is stored before the request because DefaultHandler invokes this field when
        // the "init" result comes in. The dictionary passes doInit a receiver name and the
        // callback method names.
        this._initializeCallback = callback;
        string className = "Braleza";
        string methodName = "doInit";
        Dictionary<string, string> initData = new Dictionary<string, string>();
        initData.Add("name", "APIGame");
        initData.Add("initCallback", "BralezaInitCallback");
        initData.Add("loginCallback", "BralezaLoginCallback");
        initData.Add("payCallback", "BralezaPayCallback");
        initData.Add("getProductListCallback", "BralezaGetProductListCallback");
        GameUtil.CallSDK(className, methodName, initData);
    }

    /// <summary>
    /// The body is empty, so nothing is sent and the callback given here is not invoked.
    /// </summary>
    public void Register(string userName, string password, Action<SDKResult> callback)
    {
    }

    public void Login(Action<SDKResult> callback)
    {
        Log.Debug(LOG_TAG, "login be call ====>");
        this._loginCallback = callback;
		// doLogin is sent with no data, and its outcome reaches the caller only through the
		// "login" case of DefaultHandler.
		GameUtil.CallSDK("Braleza", "doLogin", null);
    }

    public void Logout(Action<SDKResult> callback)
    {
        Log.Debug(LOG_TAG, "Logout be call ===>");
        this._logoutCallback = callback;
        string className = "Braleza";
        string methodName = "doLogout";
        Dictionary<string, string> logoutData = new Dictionary<string, string>();
        // UNIC_LOGOUT is the static field at the end of the class, whose value is the same text as
        // its name.
        logoutData.Add("name", UNIC_LOGOUT);
        GameUtil.CallSDK(className, methodName, logoutData);
    }

    public void DefaultHandler(TPSDKResult tpsdkResult)
    {
        Log.Debug(LOG_TAG, " DefaultHandler call=====>");
        // Only the first message entry is read, so message must hold at least one string. That
        // string must be a JSON object with an integer resultCode, which the init, login and exit
        // branches compare.
        string result = tpsdkResult.message[0];
		Log.Debug(LOG_TAG, "result = ", result);
        JSONNode jsonResult = JSON.Parse(result);
        int resultCode = jsonResult["resultCode"].AsInt;
		// The cases match the type strings TPSDKResult declares as INIT, LOGIN, EXIT and LOGOUT;
		// any other type is only logged.
		switch (tpsdkResult.type)
		{
		case "init":
            if(resultCode == TYPE_INIT_SUCCESS)
            {
				Log.Debug(LOG_TAG, this._initializeCallback);
				Log.Debug(LOG_TAG, "fastaccess_Unity init success");
				
				// The init data field is JSON stored as a string, so it is parsed a second time
				// before biChannel and biGameId can be read.
				JSONNode initData = JSON.Parse(jsonResult["data"].Value);
				Log.Debug(LOG_TAG, " data =", initData);
				this._biChannel = initData["biChannel"].Value;
				Log.Debug(LOG_TAG, " _biChannel =", this._biChannel);
				this._biGameId = initData["biGameId"].Value;
				Log.Debug(LOG_TAG, " _biGameId =", this._biGameId);
                // Called once biChannel and biGameId are stored, so code inside it reads them.
                this._initializeCallback.Invoke();
			}
			else
			{
				Log.Debug(LOG_TAG, "fastaccess_Unity init fail");
			}
			break;
		case "login":
			// The flag is cleared first, so any login result other than 4 leaves the player marked
			// as logged out.
			BralezaAccount._isLogin = false;
            if (resultCode == TYPE_LOGIN_SUCCESS)
            {
				BralezaAccount._isLogin = true;
				// Here data is read directly as an object, unlike the init case where it is a
				// string to parse again.
				JSONClass jsonLogin = jsonResult["data"].AsObject;
				string uid = jsonLogin["uid"].Value;
				Log.Debug(LOG_TAG, "uid=", uid);
				string accessToken = jsonLogin["accessToken"].Value;
				// Only a mask is logged in place of the access token.
				Log.Debug(LOG_TAG, "token=", "***");
				string channelId = jsonLogin["channelId"].Value;
				Log.Debug(LOG_TAG, " channelid=", channelId);
				string channel = jsonLogin["channel"].Value;
				string productId = jsonLogin["productId"].Value;
				string channelUid = jsonLogin["channelUid"].Value;
				LoginResult loginResult = new LoginResult
				{
					token = accessToken,
					userId = uid,
					userName = string.Empty
				};
				loginResult.AddMasterValue("uid", uid);
				// The channelId master value takes the data's channel field; the data's own
				// channelId is only logged above.
				loginResult.AddMasterValue("channelId", channel);
				loginResult.AddMasterValue("channelUid", channelUid);
				loginResult.AddMasterValue("productId", productId);
				loginResult.AddMasterValue("stoken", accessToken);
				// The game values add the device id and the _biChannel stored at init, so
				// uaChannel is null if init never succeeded.
				loginResult.AddGameValue("deviceId", GameUtil.GetBralezaUDID());
				loginResult.AddGameValue("uaChannel", this._biChannel);
				// Success reports a null error with the LoginResult, while the failure paths below
				// pass an SDKError and a null result.
				this._loginCallback.Invoke(new SDKResult(null, loginResult));
			}
			else
			{
				// resultCode 3 reports a failed login; any other code (a cancel) is reported too.
				if (resultCode == TYPE_LOGIN_FAIL)
				{
					JSONClass jsonLoginFail = jsonResult["data"].AsObject;
					Debug.Log("Braleza HTSDK  customParams:" + jsonLoginFail["customParams"].Value);
					// The SDKError carries the SDK's resultCode with a fixed message, so the
					// caller can tell code 3 from other codes only by the code.
					SDKError sdkError = new SDKError(resultCode, "登陆失败");
					this._loginCallback.Invoke(new SDKResult(sdkError, null));
				}
                else
                {
					JSONClass jsonLoginFail2 = jsonResult["data"].AsObject;
					Debug.Log("Braleza HTSDK  customParams:" + jsonLoginFail2["customParams"].Value);
					this._loginCallback.Invoke(new SDKResult(new SDKError(resultCode, "登陆失败"), null));
				}
			}
			break;
		case "exit":
                Log.Debug(LOG_TAG, "exit game call back <==============");
                // Either exit code releases SDK resources and then quits through Game.Exit; the
                // two branches differ only in the text they log.
                BralezaAccount._isLogin = false;
                if (resultCode == TYPE_EXIT_CHANNEL)
				{
					Debug.Log("Braleza HTSDK onChannelExit");
					this.ReleaseResource();
					Game.Exit();
				}
				else
				{
					Debug.Log("Braleza HTSDK onGameExit");
					this.ReleaseResource();
					Game.Exit();
				}
				break;
		case "logout":
			Log.Debug(LOG_TAG, " logout callback be call .......");
                BralezaAccount._isLogin = false;
                // Logout reports success with a null error and a null result without checking
                // resultCode.
                this._logoutCallback.Invoke(new SDKResult(null, null));
			break;
		default:
			Log.Debug("nothing to do");
			break;
		}
    }

    /// <summary>
    /// Builds a setExtData report from a status string: role and zone fields are added first when
    /// logged in, then ACTION, PHYLUM and CLASSFIELD for that status, and then the report is sent.
    /// A null or unknown status sends nothing. For example, "task_start" while logged in sends the
    /// role fields plus ACTION "task_start", PHYLUM "50" and an empty CLASSFIELD.
    /// </summary>
    public void SetExtData(string status)
    {
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		if (BralezaAccount._isLogin)
		{
			Actor actor = GameData.actor;
			// The server comes from the last player entry in the user init data, so game data must
			// be loaded before this runs while logged in.
			MSServer server = GameData.msGameUserInitData.GetLastPlayer().server;
			dictionary.Add("ROLE_ID", actor.id.ToString());
			dictionary.Add("ROLE_NAME", actor.name);
			dictionary.Add("ROLE_LEVEL", "0");
			dictionary.Add("ZONE_ID", server.id.ToString());
			dictionary.Add("ZONE_NAME", server.name);
			// BALANCE is the actor's crystal amount as text. ROLE_LEVEL, VIP, PARTY_NAME and
			// level_up are fixed values, and both version keys take the channel version.
			dictionary.Add("BALANCE", actor.GetMoney(GameConstant.CURRENCY_TYPE_CRYSTAL).ToString());
			dictionary.Add("VIP", "1");
			dictionary.Add("PARTY_NAME", "无帮派");
			dictionary.Add("app_version", GameConfig.Channel.version);
			dictionary.Add("app_res_version", GameConfig.Channel.version);
			dictionary.Add("level_up", "2");
		}
		if (status != null)
		{
			switch (status)
			{
			// For the numeric statuses, "3" writes ACTION as a literal while "1" and "2" copy
			// status, and only "1" gets a PHYLUM of 30.
			case "3":
				dictionary.Add("ACTION", "3");
				dictionary.Add("PHYLUM", string.Empty);
				dictionary.Add("CLASSFIELD", string.Empty);
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			case "1":
				dictionary.Add("ACTION", status);
				dictionary.Add("PHYLUM", "30");
				dictionary.Add("CLASSFIELD", string.Empty);
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			case "2":
				dictionary.Add("ACTION", status);
				dictionary.Add("PHYLUM", string.Empty);
				dictionary.Add("CLASSFIELD", string.Empty);
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			// The hot-update statuses rename ACTION. The start becomes "hotupdate" with PHYLUM 4,
			// and each end becomes "hotupdate_result" with PHYLUM 5 and the outcome in CLASSFIELD.
			case "hotupdate_start":
				dictionary.Add("ACTION", "hotupdate");
				dictionary.Add("PHYLUM", "4");
				dictionary.Add("CLASSFIELD", "start");
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			case "hotupdate_end_ok":
				dictionary.Add("ACTION", "hotupdate_result");
				dictionary.Add("PHYLUM", "5");
				dictionary.Add("CLASSFIELD", "ok");
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			case "hotupdate_end_fail":
				dictionary.Add("ACTION", "hotupdate_result");
				dictionary.Add("PHYLUM", "5");
				dictionary.Add("CLASSFIELD", "fail");
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			case "hotupdate_end_pass":
				dictionary.Add("ACTION", "hotupdate_result");
				dictionary.Add("PHYLUM", "5");
				dictionary.Add("CLASSFIELD", "pass");
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			// From here on, ACTION copies status. Task and guide steps use PHYLUM 50 to 58, the
			// same codes SendBIData sends for them.
			case "task_start":
				dictionary.Add("ACTION", status);
				dictionary.Add("PHYLUM", "50");
				dictionary.Add("CLASSFIELD", string.Empty);
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			case "task_end":
				dictionary.Add("ACTION", status);
				dictionary.Add("PHYLUM", "51");
				dictionary.Add("CLASSFIELD", string.Empty);
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			case "guide_dialog_1":
				dictionary.Add("ACTION", status);
				dictionary.Add("PHYLUM", "52");
				dictionary.Add("CLASSFIELD", string.Empty);
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			case "guide_combat_start_1":
				dictionary.Add("ACTION", status);
				dictionary.Add("PHYLUM", "53");
				dictionary.Add("CLASSFIELD", string.Empty);
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			case "guide_combat_end_1":
				dictionary.Add("ACTION", status);
				dictionary.Add("PHYLUM", "54");
				dictionary.Add("CLASSFIELD", string.Empty);
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			case "guide_dialog_2":
				dictionary.Add("ACTION", status);
				dictionary.Add("PHYLUM", "55");
				dictionary.Add("CLASSFIELD", string.Empty);
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			case "guide_combat_start_2":
				dictionary.Add("ACTION", status);
				dictionary.Add("PHYLUM", "56");
				dictionary.Add("CLASSFIELD", string.Empty);
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			case "guide_combat_end_2":
				dictionary.Add("ACTION", status);
				dictionary.Add("PHYLUM", "57");
				dictionary.Add("CLASSFIELD", string.Empty);
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			case "guide_course_end":
				dictionary.Add("ACTION", status);
				dictionary.Add("PHYLUM", "58");
				dictionary.Add("CLASSFIELD", string.Empty);
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			// The shop button uses PHYLUM 80, and the purchase steps use 70 to 72.
			case "tap_shop_button":
				dictionary.Add("ACTION", status);
				dictionary.Add("PHYLUM", "80");
				dictionary.Add("CLASSFIELD", string.Empty);
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			case "purchase_canceled":
				dictionary.Add("ACTION", status);
				dictionary.Add("PHYLUM", "70");
				dictionary.Add("CLASSFIELD", string.Empty);
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			case "add_payment_info":
				dictionary.Add("ACTION", status);
				dictionary.Add("PHYLUM", "71");
				dictionary.Add("CLASSFIELD", string.Empty);
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			case "purchased":
				dictionary.Add("ACTION", status);
				dictionary.Add("PHYLUM", "72");
				dictionary.Add("CLASSFIELD", string.Empty);
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			// The levels_achieved statuses send empty PHYLUM and CLASSFIELD values.
			case "levels_achieved_c1s5":
				dictionary.Add("ACTION", status);
				dictionary.Add("PHYLUM", string.Empty);
				dictionary.Add("CLASSFIELD", string.Empty);
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			case "levels_achieved_c2s5":
				dictionary.Add("ACTION", status);
				dictionary.Add("PHYLUM", string.Empty);
				dictionary.Add("CLASSFIELD", string.Empty);
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			case "levels_achieved_c3s5":
				dictionary.Add("ACTION", status);
				dictionary.Add("PHYLUM", string.Empty);
				dictionary.Add("CLASSFIELD", string.Empty);
				GameUtil.CallSDK("Braleza", "setExtData", dictionary);
				break;
			}
		}
    }

    /// <summary>
    /// Forwards task and guide steps to GameService with the same numeric code SetExtData uses and
    /// the _biChannel from init; for example, "guide_dialog_2" sends "55". Null and all other
    /// statuses, including shop, purchase and hot-update ones, send nothing.
    /// </summary>
    public void SendBIData(string status)
    {
		if (status != null)
		{
			switch (status)
			{
			case "task_start":
				GameService.SendBIData(status, "50", this._biChannel);
				break;
			case "task_end":
				GameService.SendBIData(status, "51", this._biChannel);
				break;
			case "guide_dialog_1":
				GameService.SendBIData(status, "52", this._biChannel);
				break;
			case "guide_combat_start_1":
				GameService.SendBIData(status, "53", this._biChannel);
				break;
			case "guide_combat_end_1":
				GameService.SendBIData(status, "54", this._biChannel);
				break;
			case "guide_dialog_2":
				GameService.SendBIData(status, "55", this._biChannel);
				break;
			case "guide_combat_start_2":
				GameService.SendBIData(status, "56", this._biChannel);
				break;
			case "guide_combat_end_2":
				GameService.SendBIData(status, "57", this._biChannel);
				break;
			case "guide_course_end":
				GameService.SendBIData(status, "58", this._biChannel);
				break;
			}
		}
    }

    /// <summary>
    /// Sends doExit naming BralezaExitCallback for its result. The actual quit happens in the
    /// "exit" case of DefaultHandler, which releases resources and calls Game.Exit.
    /// </summary>
    public void Exit()
    {
        Log.Debug(LOG_TAG, "Exit be call ====>");
        string className = "Braleza";
        string methodName = "doExit";
        Dictionary<string, string> exitInitData = new Dictionary<string, string>();
        exitInitData.Add("name", "APIGame");
        exitInitData.Add("exitCallbackMethod", "BralezaExitCallback");
        GameUtil.CallSDK(className, methodName, exitInitData);
    }

	/// <summary>
	/// Sends releaseResource with no data. It is called only from the exit case, just before
	/// Game.Exit.
	/// </summary>
	private void ReleaseResource()
	{
		Log.Debug(LOG_TAG, "ReleaseResource be call ====>");
		GameUtil.CallSDK("Braleza", "releaseResource", null);
	}
    private static string UNIC_LOGOUT = "UNIC_LOGOUT";
}
