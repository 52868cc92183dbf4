/*
 * Static helpers for the game client: device identifiers, server response checking, timers for
 * stamina regeneration and crystal balance polling, the in-app purchase flow, navigation from
 * "action;argument" path strings, and chained dialogs for awards, tasks and tips. A purchase runs
 * AddPurchaseOrder, then the SDK purchase, then SynActorCrystal polling. The dialog helpers chain
 * views through completion callbacks, so each view opens only after the previous one is closed,
 * and the caller's callback runs last. Most methods read GameData.actor and expect it to be set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameUtil
{
    private const string CG_UDID = "CG_UDID";

    private static long _countdownTimerId = 0;

    public static string GetUDID()
    {
        var udid = (string)null;

        udid = SystemInfo.deviceUniqueIdentifier;

        // The device identifier is prefixed with the channel name: channel "abc" and device id
        // "123" give "abc_123".
        return GameConfig.Channel.name + "_" + udid;
    }

    /// <summary>
    /// Returns response.ok. On failure with an error, it can show an alert with the localized
    /// message, falling back to the error's ToString. A session-timeout error makes the alert's
    /// button log out through the SDK. On success, a message that implements IResult has Apply
    /// called before the method returns, so callers already see the applied state.
    /// </summary>
    public static bool CheckResponse(ServiceResponse response, bool showErrorMessage = true)
    {
        if (!response.ok)
        {
            if (response.error != null)
            {
                if (showErrorMessage)
                {
                    string message = DataHelper.GetErrorMessage(response.error.errorCode);
                    if (string.IsNullOrEmpty(message))
                    {
                        message = response.error.ToString();
                    }

                    AlertView msgBox = Game.ViewManager.ShowView<AlertView>(null, false, true);
                    msgBox.SetContent(message).SetBlueLabel(Game.LOC_TEXT("BTN_01"));
                    if (response.error.errorCode == GameConstant.ERROR_CODE_SESSION_TIMEOUT)
                    {
                        msgBox.SetBlueBtnHandler(() =>
                        {
                            Game.sdk.Logout(null);
                        });
                    }
                }

                Log.Warn("Response fail:", response.error.errorCode, response.error.errorMessage);
            }
            else
            {
                Log.Warn("Response fail: Response error is null.");
            }
        }

        if (response.ok && response.message is IResult)
        {
            (response.message as IResult).Apply();
        }

        return response.ok;
    }

    public static string GetDeviceModel()
    {
        return string.Format("{0}({1})", SystemInfo.deviceModel, SystemInfo.deviceType);
    }

    public static void StartCountdown()
    {
        // The previous interval is cleared first, so repeated calls leave only one running timer.
        Utils.ClearInterval(_countdownTimerId);
        _countdownTimerId = Utils.SetInterval(() =>
        {
            if (GameData.actor == null)
            {
                return;
            }
            // The next regeneration time advances from the previous absoluteTime, not from the
            // current time, so after a long pause the actor gains one point per tick until caught
            // up or full. For example, with absoluteTime 1000, rate 300 and server time near 2000,
            // the ticks add points at 1000, 1300, 1600 and 1900, then wait for 2200.
            if (GameData.actor.stamina.value < ConfigValue.GetMaxStamina() && TimeUtil.ServerMilliseconds >= GameData.actor.stamina.absoluteTime)
            {
                GameData.actor.stamina.value += 1;
                GameData.actor.stamina.absoluteTime = GameData.actor.stamina.absoluteTime + ConfigValue.GetStaminaRecoverRate();
                GameData.actor.Notify("STAMINA_CHANGED", null);
            }
        }, 1f);
    }

    /// <summary>
    /// The path has the form "kind;id". For example, "openSite;12" opens site 12 if the actor has
    /// it open and shows an alert otherwise. An unknown kind does nothing. A missing or non-numeric
    /// id makes arr[1] or int.Parse throw.
    /// </summary>
    public static void GotoPath(string path)
    {
        string[] arr = path.Split(';');
        switch (arr[0])
        {
            case "openSite":
                int siteId = int.Parse(arr[1]);
                ActorSite actorSite = GameData.actor.GetActorSite(siteId);
                // A site needs a status of at least ACTOR_SITE_STATUS_OPEN, while the chapter case
                // below needs a status strictly greater than ACTOR_CHAPTER_STATUS_NOT_OPEN.
                if (actorSite != null && actorSite.status >= GameConstant.ACTOR_SITE_STATUS_OPEN)
                {
                    StoryVO site = StoryVO.Initialize(DataHelper.GetSite(siteId), true);
                    Game.ViewManager.CloseView<TaskView>();
                    Game.ViewManager.OpenStoryView(site);
                }
                else
                {
                    string message = Game.LOC_TEXT("SITE_TEXT_09");
                    AlertView msgBox = Game.ViewManager.ShowView<AlertView>(null, false, true);
                    msgBox.SetContent(message).SetBlueLabel(Game.LOC_TEXT("BTN_01"));
                }
                break;
            case "openTrainingtower":
                int chapterId = int.Parse(arr[1]);
                ActorChapter actorChapter = GameData.actor.GetActorChapter(GameConstant.CHAPTER_TYPE_TRAINING, chapterId);
                if (actorChapter != null && actorChapter.status > GameConstant.ACTOR_CHAPTER_STATUS_NOT_OPEN)
                {
                    StoryVO chapter = StoryVO.Initialize(0, GameConstant.CHAPTER_TYPE_TRAINING, chapterId, true);
                    Game.ViewManager.CloseView<TaskView>();
                    Game.ViewManager.OpenTrainingTowerView(chapter);
                }
                else
                {
                    string message = Game.LOC_TEXT("SITE_TEXT_09");
                    AlertView msgBox = Game.ViewManager.ShowView<AlertView>(null, false, true);
                    msgBox.SetContent(message).SetBlueLabel(Game.LOC_TEXT("BTN_01"));
                }
                break;
        }
    }

    #region SDK

    /// <summary>
    /// call sdk
    /// </summary>
    public static void CallSDK(string sdkName, string methodName, Dictionary<string, string> data = null)
    {
        Log.Debug("unity game.activity1 ======> ", "###################################");
        // The native side receives one JSON object with name, method and params. Params is itself
        // a JSON-encoded string of data, or empty when data is null.
        var args = new Dictionary<string, string>();
        args.Add("name", sdkName);
        args.Add("method", methodName);
        args.Add("params", data == null ? string.Empty : JSON.Encode(data));
        Log.Debug("unity game.activity2 ======> ", "###################################");
        Log.Debug("Unity CallSDK args : ", JSON.Encode(args));

		var go = GameObject.Find ("APIGame");
		Log.Debug ("unity go =====>", go);
        Log.Debug("Game activity=====> ", Game.activity);
        Game.activity.Call("onCallSDK", JSON.Encode(args));

		Log.Debug ("unity game.activity3 ======> ", "###################################");
    }
    #endregion

    /// <summary>
    /// Creates a server order for the product, using IDs from the actor, the last-played server and
    /// the stored session. The HUD shows while the request runs and is removed when it returns.
    /// callback receives the order only when CheckResponse succeeds, so on failure the flow stops
    /// after the error alert.
    /// </summary>
    private static void AddPurchaseOrder(Product product, Action<TopupOrder> callback)
    {
        long userId = GameData.actor.user.id;
        int actorId = GameData.actor.id;
        int serverId = GameData.currentServer.id;
        string sessionId = GameData.msGameUserInitData.gameUser.sessionId;
        HUDView.Show();

        GameService.AddOrder(userId, actorId, product.topupOptionId.ToString(), serverId, sessionId, (response) => {
            HUDView.Remove();
            if (CheckResponse(response))
            {
                TopupOrder topupOrder = response.message as TopupOrder;
                callback(topupOrder);
            }
        });
    }

    public static Dictionary<int, bool> InPurchasingIap = new Dictionary<int, bool>();
    public static void BuyCrystal(Product product, Action<bool> callback)
    {
        // The product fields are copied into locals before the asynchronous order call. The SDK
        // purchase starts only once the server order exists, and it uses that order's id.
        string productId = product.productId;
        string productName = product.name;
        float price = product.price;
        string currency = product.currency;
        AddPurchaseOrder(product, delegate (TopupOrder topupOrder)
        {
            Game.sdk.Purchase(topupOrder.id, productId, productName, currency, price, null, new Action<SDKResult>((sdkResult) =>
            {
                if (sdkResult.IsOK)
                {
                    SynActorCrystal();
                }
                // callback receives the SDK result whether it succeeded or not, but it is not
                // reached at all when the server order fails.
                callback(sdkResult.IsOK);
            }));
        });
    }

    private static long _syncTimerId = 0;
    private static int _syncAmount = 0;
    private static bool _continueSync = false;
    /// <summary>
    /// Polls the server every three seconds for money entry 21 until a change is seen or ten polls
    /// have run. Calling it again clears the running timer and resets all counters before
    /// restarting.
    /// </summary>
    public static void SynActorCrystal()
    {
        Utils.ClearInterval(_syncTimerId);
        _syncTimerId = 0;
        _syncAmount = 0;
        _continueSync = false;
        _syncTimerId = Utils.SetInterval(() =>
        {
            _syncAmount++;
            Log.Debug("Sync money:", _syncAmount);
            // amount is read from the local actor on each tick and compared with the server value.
            // A higher server value ends the polling and raises MONEY_CHANGED.
            long amount = GameData.actor.GetMoney(21);
            GameService.ActorMoney(21, (response) => {
                if (GameUtil.CheckResponse(response))
                {
                    Result<IdValue<long>> result = response.message as Result<IdValue<long>>;
                    IdValue<long> data = result.result;
                    if (data.value > amount)
                    {
                        _continueSync = true;
                        amount = data.value;
                        GameData.actor.Notify("MONEY_CHANGED", null);
                    }
                    // Any messages in the result also end the polling. A "changes" entry has its
                    // first ActorChanges sent with ACTOR_BUY_CRYSTAL_SUCCESS.
                    if (result.messages != null)
                    {
                        _continueSync = true;
                        object obj = null;
                        if (result.messages.TryGetValue("changes", out obj))
                        {
                            List<ActorChanges> list = obj as List<ActorChanges>;
                            GameData.actor.Notify("ACTOR_BUY_CRYSTAL_SUCCESS", list[0]);
                        }
                    }
                }
                // The stop check runs in the response callback, so when responses are slow, more
                // requests can be sent before the timer is cleared. _continueSync stays set until
                // the next SynActorCrystal call resets it.
                if (_syncAmount >= 10 || _continueSync)
                {
                    Utils.ClearInterval(_syncTimerId);
                    _syncTimerId = 0;
                    _syncAmount = 0;
                }
            });
        }, 3f);
    }

    /// <summary>
    /// Reports true after opening the check and summon-tips views when an unfinished local summon
    /// exists, and false otherwise.
    /// </summary>
    public static void CheckInLocalSummon(Action<bool> callback)
    {
        LocalSummon localSummon = LocalSummon.GetLocalSummon();
        if (localSummon != null && !localSummon.isEndSummon)
        {
            Game.ViewManager.ShowView<CheckView>(null, false, true);
            Game.ViewManager.ShowView<SummonTipsView>(localSummon.localActorSummonRecord.summonFocusId, false, true);
            callback(true);
        }
        else
        {
            callback(false);
        }
    }


    private static string _bralezaUdid;
    public static string GetBralezaUDID()
    {
        // The IMEI is cached after the first non-empty result; an empty result is queried again on
        // the next call.
        if (!string.IsNullOrEmpty(_bralezaUdid))
        {
            return _bralezaUdid;
        }
        _bralezaUdid = PlatformUtils.GetIMEI();
        Log.Debug("_bralezaUdid:", _bralezaUdid);
        return _bralezaUdid;
    }

    /// <summary>
    /// Only "openUrl;address" is handled. A null or empty path returns at once.
    /// </summary>
    public static void GoToPath(string path, object param = null)
    {
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        string[] arr = path.Split(';');
        switch (arr[0])
        {
            case "openUrl":
                Application.OpenURL(arr[1]);
                break;
        }
    }

	public static void ShowCombatAwards(List<AwardVO> vos, Action callback = null)
    {
        // With no awards the callback runs immediately; otherwise it is handed to AwardView
        // together with the list.
        if (Utils.IsEmpty(vos))
        {
            if (callback != null)
            {
                callback();
            }
        }
        else
        {
            Game.ViewManager.ShowView<AwardView>(new Tuple<List<AwardVO>, Action>(vos, callback), false, true);
        }
    }

	/// <summary>
	/// Shows completed task changes first, then accepted ones, each in its own view. Task changes
	/// are cleaned after the accepted step, whether or not a view was shown, and then callback
	/// runs. When the changes list is null, only callback runs.
	/// </summary>
	public static void ShowTaskTips(Action callback = null)
    {
        List<TaskChangeVO> taskList = GameData.actor.tasksChange;
        if (taskList == null)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }
        Action showUnCompletedView = () =>
        {
            List<TaskChangeVO> acceptedTasks = taskList.FindAll((item) => item.currentStatus == GameConstant.TASK_STATUS_ACCEPT);
            if (Utils.IsEmpty(acceptedTasks))
            {
                if (callback != null)
                {
                    callback();
                }
                GameData.actor.CleanTaskChanges();
            }
            else
            {
                Game.ViewManager.ShowView<TaskProgressView>(new Tuple<List<TaskChangeVO>, Action>(acceptedTasks, () =>
                {
                    GameData.actor.CleanTaskChanges();
                    if (callback != null)
                    {
                        callback();
                    }
                }), false, true);
            }
        };


        Action showCompletedView = () =>
        {
            List<TaskChangeVO> completedTasks = taskList.FindAll((item) => item.currentStatus == GameConstant.TASK_STATUS_COMPLETED);
            if (Utils.IsEmpty(completedTasks))
            {
                showUnCompletedView();
            }
            else
            {
                Game.ViewManager.ShowView<TaskCompleteView>(new Tuple<List<TaskChangeVO>, Action>(completedTasks, () =>
                {
                    showUnCompletedView();
                }), false, true);
            }
        };
        showCompletedView();
    }

	/// <summary>
	/// Shows one alert per tip, in order. Pressing the button removes the first entry and shows the
	/// next, so the caller's list is emptied as the tips are read. callback runs once the list is
	/// empty, and at once if it starts empty.
	/// </summary>
	public static void ShowTips(List<string> tipList, Action callback = null)
    {
        Action showTip = null;
        showTip = () =>
        {
            if (Utils.IsEmpty(tipList))
            {
                if (callback != null)
                {
                    callback();
                }
            }
            else
            {
                AlertView msgBox = Game.ViewManager.ShowView<AlertView>(null, false, true);
                msgBox.SetContent(tipList[0]).SetBlueLabel(Game.LOC_TEXT("BTN_01")).SetBlueBtnHandler(() =>
                {
                    tipList.RemoveAt(0);
                    showTip();
                });
            }
        };
        showTip();
    }

    /// <summary>
    /// Rewards come before bonus in the result. Null lists are skipped, and an empty list is
    /// returned when neither adds anything.
    /// </summary>
    public static List<AwardVO> InitializeCombatAcquisition(List<Acquisition> rewards, List<Acquisition> bonus = null)
    {
        List<Acquisition> acquisitions = new List<Acquisition>();
        if (rewards != null)
        {
            acquisitions.AddRange(rewards);
        }
        if (bonus != null)
        {
            acquisitions.AddRange(bonus);
        }

        List<AwardVO> vos = new List<AwardVO>();
        if (acquisitions.Count <= 0)
        {
            return vos;
        }
        acquisitions.ForEach((acquisition) =>
        {
            vos.Add(AwardVO.Initialize(acquisition));
        });
        return vos;
    }

	/// <summary>
	/// On success, actor.tasks is replaced with the server's list. callback runs whether or not the
	/// request succeeded.
	/// </summary>
	public static void LoadActorTasks(Action callback = null)
	{
		GameService.ActorTasks((response) => {
			if (CheckResponse(response))
			{
				var result = (Result<ActorTaskDashboard>) response.message;
				GameData.actor.tasks = result.result.tasks;
			}
			if (callback != null)
            {
				callback();
            }
		});
	}

    public static void UnloadUnusedAssets() 
	{
		// Unloading is deferred to the next frame and followed by a garbage collection.
		superTween.SuperTween.Instance.NextFrameCall(() =>
        {
            Resources.UnloadUnusedAssets();
            GC.Collect();
		}); 
	}

	public static void CleanHeroHeadWeaponSprites(GameObject go)
	{
		// Passing true includes inactive children, so their items are cleaned as well.
		HeroHeadItem[] items = go.GetComponentsInChildren<HeroHeadItem>(true);
		foreach(HeroHeadItem item in items){
			item.Clean();
		}
	}
}
