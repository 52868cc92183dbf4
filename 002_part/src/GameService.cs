/*
 * Static client for the game's HTTP backends: the user, main-session, payment and order servers,
 * the game server, and the tracking, battle-log and announcement endpoints. Each request method
 * builds a dictionary of string fields, sends it through Game.HttpManager, logs the raw body, and
 * hands the caller a ServiceResponse built by CreateResponse or CreateResponseResult. Game-server
 * commands start from CreatePostData, which adds the command, actor id, session token, channel,
 * version and device id. Startup order matters: MasterInitialCall replaces the game-server address
 * from the main server's reply, then GameInitialCall posts to that address and stores the initial
 * data and token that CreatePostData reads on every later call. The mutable GAME_SERVER_HOST and
 * GAME_SERVER_URL pair is the only state this class holds; everything else is read from or written
 * to GameData.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using FullSerializer;

public static class GameService
{
    /// <summary>
    /// Built once from the channel settings when the class is first initialized; these readonly
    /// addresses never change afterwards, unlike the game-server pair below.
    /// </summary>
    public static readonly string USER_SERVER_URL = GameConfig.Channel.userServer + "/siteuser/user";
    public static readonly string MAIN_SERVER_URL = GameConfig.Channel.mainServer + "/asession/main";
    private static readonly string PAYMENT_SERVER_URL = GameConfig.Channel.mainServer + "/payment/payment";
    /// <summary>
    /// Order creation posts here without a cmd field, so the path alone selects the operation.
    /// </summary>
    private static readonly string ORDER_SERVER_URL = GameConfig.Channel.mainServer + "/addorder";
    private static readonly string TEST_PAY_SERVER_URL = GameConfig.Channel.mainServer + "/paynotify/testMobile";

    /// <summary>
    /// Starts on the channel's test server and is overwritten by MasterInitialCall once the main
    /// server names the player's game server. Static initializers run in textual order, so
    /// GAME_SERVER_URL below is built from this initial value and must be rebuilt whenever the host
    /// changes.
    /// </summary>
    private static string GAME_SERVER_HOST = GameConfig.Channel.testServer + "/euclid";
    private static string GAME_SERVER_URL = GAME_SERVER_HOST + "/session/jsoncontr";

    /// <summary>
    /// Tracking and battle-log requests are fire-and-forget: their replies are only logged.
    /// </summary>
    private static string BI_SERVER_URL = GameConfig.Channel.trackingServer + "/tracking/";
    private static string BATTLE_LOG_URL = GameConfig.Channel.battleLogServer + "/stringupload/";

    /// <summary>
    /// Base address for CheckAnnounce, which appends its own query string.
    /// </summary>
    public static string ANNOUNCE_SERVER_URL = GameConfig.Channel.announceServer + "/announce";

    /// <summary>测试获得英雄 admin </summary>
    public static void AddHero(int heroId, int star)
    {
        // Placeholders {0} to {2} take the actor, hero and star values, and the channel's admin
        // key fills {3}, which the template places first. Values are formatted into the query
        // without escaping, and the request goes to whatever GAME_SERVER_HOST holds at the time of
        // the call.
        string url = string.Format(GAME_SERVER_HOST + "/admin.jsp?kkk={3}&cmd=addHero&actorId={0}&heroId={1}&star={2}", GameData.actor.id, heroId, star, GameConfig.Channel.adminKey);
        // The reply is only logged; the caller gets no callback and no result.
        Game.HttpManager.GET(url, result => 
        {
            Log.Debug("GET:", result.ok, result.dataAsText);
        }, 15);
    }

    /// <summary>测试获得道具 admin </summary>
    public static void AddArticle(int articleId, int amount)
    {
        // Same admin request shape as AddHero, with articleId and amount in place of heroId and
        // star.
        string url = string.Format(GAME_SERVER_HOST + "/admin.jsp?kkk={3}&cmd=addArticle&actorId={0}&articleId={1}&amount={2}", GameData.actor.id, articleId, amount, GameConfig.Channel.adminKey);
        Game.HttpManager.GET(url, result => 
        {
            Log.Debug("GET:", result.ok, result.dataAsText);
        }, 15);
    }

    /// <summary>
    /// Turns the message payload of a game-server reply into a Result&lt;T&gt;. A missing payload
    /// or JSON null yields null. Otherwise the payload is read as a JSON object, and each of the
    /// optional keys result, changes and messages is copied only when present, so an absent key
    /// leaves that field at its default. The result node goes through the supplied transform,
    /// changes always decodes as ActorChanges, and messages is handed to SetMessages.
    /// </summary>
    private static Result<T> CreateResult<T>(fsData data, Func<fsData, T> transform)
    {
        if (data == null || data.IsNull)
            return null;

        Result<T> result = new Result<T>();
        fsData node;
        Dictionary<string, fsData> dict = data.AsDictionary;
        if (dict.TryGetValue("result", out node))
            result.result = transform(node);
        if (dict.TryGetValue("changes", out node))
            result.changes = (JSON.Decode<ActorChanges>(node));
        if (dict.TryGetValue("messages", out node))
            result.SetMessages(node);
        return result;
    }

    /// <summary>
    /// Default form used by CreateResponseResult, where the result node decodes with
    /// JSON.Decode&lt;T&gt;. When it is passed as a method group to a Func&lt;fsData,
    /// Result&lt;T&gt;&gt;, only this one-argument overload fits, so the compiler picks it.
    /// </summary>
    private static Result<T> CreateResult<T>(fsData data)
    {
        if (data == null || data.IsNull)
            return null;
        return CreateResult(data, JSON.Decode<T>);
    }

    /// <summary>
    /// Parses a raw reply body into a ServiceResponse by reading three optional top-level keys. ok
    /// is read as a bool, error as a ServiceError, and message through the transform, or through
    /// JSON.Decode&lt;T&gt; when transform is null. For example, the body
    /// {"ok":true,"message":{...}} sets ok to true and decodes message while leaving error
    /// untouched. Keys that are absent keep whatever the new ServiceResponse starts with.
    /// </summary>
    public static ServiceResponse CreateResponse<T>(string data, Func<fsData, T> transform)
    {
        ServiceResponse response = new ServiceResponse();
        // fsJsonParser.Parse throws when the text is not valid JSON, and the body is then read as
        // a top-level object.
        fsData jsonData = fsJsonParser.Parse(data);
        Dictionary<string, fsData> dict = jsonData.AsDictionary;

        fsData node;
        if (dict.TryGetValue("ok", out node))
        {
            response.ok = node.AsBool;
        }

        node = null;
        if (dict.TryGetValue("error", out node))
        {
            response.error = JSON.Decode<ServiceError>(node);
        }

        node = null;
        if (dict.TryGetValue("message", out node))
        {
            response.message = transform == null ? JSON.Decode<T>(node) : transform(node);
        }

        return response;
    }

    /// <summary>
    /// Entry point for HTTP results. Only a transport-level success parses the body, and only then
    /// can the server's own ok flag and error appear. On failure no body is read and ok keeps its
    /// default. A status code of 0 becomes -1, so the error code is never zero: a request with no
    /// HTTP status gives ServiceError(-1, errorMessage), while a 500 keeps 500.
    /// </summary>
    public static ServiceResponse CreateResponse<T>(ResponseResult result, Func<fsData, T> transform = null)
    {
        if (result.ok)
        {
            return CreateResponse(result.dataAsText, transform);
        }
        else
        {
            ServiceResponse response = new ServiceResponse();
            var code = result.statusCode != 0 ? result.statusCode : -1;
            response.error = new ServiceError(code, result.errorMessage);
            return response;
        }
    }

    /// <summary>
    /// Used by every game-server command whose message is wrapped as result, changes and messages.
    /// The response's message becomes a Result&lt;T&gt;, so handlers cast it to Result&lt;T&gt; and
    /// read .result, as GameInitialCall does with InitialBean.
    /// </summary>
    public static ServiceResponse CreateResponseResult<T>(ResponseResult result)
    {
        return CreateResponse<Result<T>>(result, CreateResult<T>);
    }

    /// <summary>
    /// Common fields for every game-server command. Actor id and token come from
    /// GameData.initialBean and GameData.token, which this class sets in GameInitialCall, so these
    /// commands belong after a successful GameInitialCall. Callers then add their own fields with
    /// the indexer, which would overwrite one of these if a key repeated.
    /// </summary>
    private static Dictionary<string, string> CreatePostData(string cmd)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("cmd", cmd);
        args.Add("actorId", GameData.initialBean.actor.id.ToString());
        args.Add("token", GameData.token);
        args.Add("ch", GameConfig.Channel.name);
        args.Add("cv", GameConfig.Channel.version);
        args.Add("mac", GameUtil.GetUDID());
        return args;
    }

    #region  账号管理

    /// <summary>
    /// Looks up resource packages on the resource server with a GET. Parameters go into the query
    /// unescaped, and t is the current millisecond time, so repeated calls produce distinct URLs.
    /// The reply decodes directly as List&lt;ResourcePackage&gt;, without the Result wrapper.
    /// </summary>
    public static void GetPackage(string app, string platform, string lang, string channel, ServiceResponseHandler handler)
    {
        var t = TimeUtil.Milliseconds;
        var url = string.Format("app={0}&platform={1}&lang={2}&channel={3}&version={4}&deviceId={5}&t={6}", app, platform, lang, channel, GameConfig.Channel.version, GameUtil.GetUDID(), t);
        Log.Debug("GetPackage Params:", url);
        Game.HttpManager.GET(string.Format(GameConfig.Channel.resourceServer + "/resourceLoad/load?" + url), result =>
        {
            Log.Debug("GetPackage result:", result.dataAsText);
            handler(CreateResponse<List<ResourcePackage>>(result));
        });
    }

    /// <summary>
    /// Register, Login and LoginWithGuest post the same four fields to the user server and differ
    /// only in cmd. Each decodes the message straight to a SiteUser rather than through Result.
    /// </summary>
    public static void Register(string user, string password, ServiceResponseHandler handler)
    {
        var args = new Dictionary<string, string>();
        args["cmd"] = "register";
        args["username"] = user;
        args["password"] = password;
        args["mac"] = GameUtil.GetUDID();
        Game.HttpManager.POST(USER_SERVER_URL, args, result =>
        {
            Log.Debug("Register result:", result.dataAsText);
            handler(CreateResponse<SiteUser>(result));
        });
    }

    public static void Login(string user, string password, ServiceResponseHandler handler)
    {
        var args = new Dictionary<string, string>();
        args["cmd"] = "login";
        args["username"] = user;
        args["password"] = password;
        args["mac"] = GameUtil.GetUDID();
        Game.HttpManager.POST(USER_SERVER_URL, args, result =>
        {
            Log.Debug("Login result:", result.dataAsText);
            handler(CreateResponse<SiteUser>(result));
        });
    }

    #endregion

    #region 游戏公共接口

    /// <summary>
    /// First startup call, made against the main server. stoken and uid are sent only when
    /// non-empty, the device id fills both uname and mac, and the device model fills dt. The
    /// callback always receives the raw ResponseResult, so callers parse it themselves; this method
    /// parses it only to pick up the game-server address.
    /// </summary>
    public static void MasterInitialCall(string userid, string stoken, int src, Dictionary<string, string> additionArgs, Action<ResponseResult> callback)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args["cmd"] = "initData";
        if (!string.IsNullOrEmpty(stoken)) args["stoken"] = stoken;
        if (!string.IsNullOrEmpty(userid)) args["uid"] = userid;

        var uname = GameUtil.GetUDID();
        args["uname"] = uname;
        // pwd is the MD5 of the device id from its sixth character onward; for example, an id of
        // ABCDE12345 hashes 12345. Substring throws if the id is shorter than five characters.
        args["pwd"] = Utils.MD5(uname.Substring(5), false);
        args["src"] = src.ToString();
        args["mac"] = GameUtil.GetUDID();
        args["dt"] = GameUtil.GetDeviceModel();
        args["g"] = 9.ToString();
        args["channel"] = GameConfig.Channel.name;
        args["version"] = GameConfig.Channel.version;

        // Caller-supplied fields are merged in after all the defaults above are set.
        if (additionArgs != null) Utils.ConcatDictionary(args, additionArgs);

        // The logged copy drops stoken and pwd, so neither value is written to the debug log,
        // while the posted args still carry both.
        var logArgs = new Dictionary<string, string>(args);
        logArgs.Remove("stoken");
        logArgs.Remove("pwd");
        Log.Debug("MasterInitialCall Params:", JSON.Encode(logArgs));
        Game.HttpManager.POST(MAIN_SERVER_URL, args, result =>
        {
            Log.Debug("MasterInitialCall result:", result.dataAsText);
            var response = CreateResponse<MSGameUserInitData>(result);
            // Success here is decided by GameUtil.CheckResponse with false as its second argument,
            // whereas GameInitialCall only checks response.ok.
            if (GameUtil.CheckResponse(response, false))
            {
                //设置游戏服务器地址
                MSGameUserInitData uidata = response.message as MSGameUserInitData;
                // Takes the first player's server, so the reply must list at least one player. The
                // URL is rebuilt from the new host, so GameInitialCall and every CreatePostData
                // command then go to that server.
                GAME_SERVER_HOST = uidata.players[0].server.url;
                GAME_SERVER_URL = GAME_SERVER_HOST + "/session/jsoncontr";
            }

            // Runs on success and failure alike, after the address update, so the caller sees the
            // new game server when its callback starts.
            callback(result);
        });
    }

    #endregion

    #region T

    /// <summary>
    /// Second startup call, posted to GAME_SERVER_URL. Until MasterInitialCall's callback has run,
    /// that address still points at the initial test server, so this call must wait for it. The
    /// lang, udid, cv and ch fields are set here directly rather than through CreatePostData,
    /// because the token does not exist yet.
    /// </summary>
    public static void GameInitialCall(string actorId, string msId, string udid, Dictionary<string, string> additionArgs, Action<ResponseResult> callback)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args["cmd"] = "initialCall";
        args["actorId"] = actorId;
        args["msid"] = msId;
        args["lang"] = Game.LanguageManager.language;
        args["udid"] = udid;
        args["cv"] = GameConfig.Channel.version;
        args["ch"] = GameConfig.Channel.name;
        if (additionArgs != null) Utils.ConcatDictionary(args, additionArgs);
        Log.Debug("GameInitialCall Params:", JSON.Encode(args));
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("GameInitialCall result:", result.dataAsText);
            var response = CreateResponseResult<InitialBean>(result);
            if (response.ok)
            {
                InitialBean ib = (response.message as Result<InitialBean>).result;
                // The initial data and session id are stored before LocalTeams.Initialize runs and
                // before the callback fires, so both already see the new session that
                // CreatePostData reads.
                GameData.initialBean = ib;
                GameData.token = ib.sessionId;
                //在这里做一些本地初始化工作
                LocalTeams.Initialize();
            }
            // The raw result is passed on whether or not the call succeeded, as in
            // MasterInitialCall.
            callback(result);
        });
    }

    #endregion

    #region 角色操作

    /// <summary> 游客登录 </summary>
    public static void LoginWithGuest(string user, string password, ServiceResponseHandler handler)
    {
        // Guest login uses the same fields and user server as Login; only cmd differs.
        var args = new Dictionary<string, string>();
        args["cmd"] = "guest";
        args["username"] = user;
        args["password"] = password;
        args["mac"] = GameUtil.GetUDID();
        Game.HttpManager.POST(USER_SERVER_URL, args, result =>
        {
            Log.Debug("LoginWithGuest result:", result.dataAsText);
            handler(CreateResponse<SiteUser>(result));
        });
    }

    /// <summary> 改变角色状态  1. 1初始化 2.2服务器主界面对话后  3. 3开场剧情 4. 4教程对战 5. 5征服任务开启 </summary>
	/// <param name="status">status</param>
	/// <param name="handler">callback</param>
    public static void ChangeActorStatus(string status, ServiceResponseHandler handler)
    {
        // status is sent as the caller's string. A body of {"ok":true,"message":{"result":true}}
        // yields a Result<bool> whose result is true.
        var args = CreatePostData("changeActorStatus");
        args["status"] = status;
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("ChangeActorStatus result:", result.dataAsText);
            handler(CreateResponseResult<bool>(result));
        });
    }
    #endregion

    #region 充值业务

    public static void TopupOptions(string gateway, long userId, ServiceResponseHandler handler)
    {
        // Payment calls do not use CreatePostData, so they carry no session token or actor id; the
        // user id and device id identify the caller. The reply decodes directly as
        // TopupOptionBoard.
        Dictionary<string, string> args = new Dictionary<string, string>();
        args["cmd"] = "topupOptionsEx";
        args["game"] = 9.ToString();
        args["gateway"] = gateway;
        args["uid"] = userId.ToString();
        args["mac"] = GameUtil.GetUDID();

        Log.Debug("TopupOptions Params:", JSON.Encode(args));
        Game.HttpManager.POST(PAYMENT_SERVER_URL, args, result =>
        {
            Log.Debug("TopupOptions result:", result.dataAsText);
            handler(CreateResponse<TopupOptionBoard>(result));
        });
    }


    public static void AddOrder(long userId, long playerId, string serviceId, int serverId, string msId, ServiceResponseHandler handler)
    {
        // No cmd field is sent, because the order endpoint is selected by its URL. The reply
        // decodes directly as a TopupOrder.
        Dictionary<string, string> args = new Dictionary<string, string>();
        args["gameId"] = 9.ToString();
        args["userId"] = userId.ToString();
        args["playerId"] = playerId.ToString();
        args["serviceId"] = serviceId;
        args["serverId"] = serverId.ToString();
        args["msid"] = msId;
        args["channel"] = GameConfig.Channel.name;
        args["mac"] = GameUtil.GetUDID();

        Log.Debug("AddOrder Params:", JSON.Encode(args));
        Game.HttpManager.POST(ORDER_SERVER_URL, args, result =>
        {
            Log.Debug("AddOrder result:", result.dataAsText);
            handler(CreateResponse<TopupOrder>(result));
        });
    }

    public static void RecallByTest(long orderId, string transId, ServiceResponseHandler handler)
    {
        // Only the order and transaction ids are posted to the test pay-notify endpoint, and the
        // message decodes as a plain string.
        Dictionary<string, string> args = new Dictionary<string, string>();
        args["orderId"] = orderId.ToString();
        args["transId"] = transId;

        Game.HttpManager.POST(TEST_PAY_SERVER_URL, args, result =>
        {
            Log.Debug("RecallByTest result:", result.dataAsText);
            handler(CreateResponse<string>(result));
        });
    }

    #endregion

    #region 查看余额

    /// <summary> 查看余额 /param name="currency">货币种类0.金币,1.银币.2.元宝</param>
    public static void ActorMoney(int currency, ServiceResponseHandler handler)
    {
        // currency goes as its decimal string; the reply's result decodes as IdValue<long>.
        var args = CreatePostData("actorMoney");
        args["currency"] = currency.ToString();
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("ActorMoney result:", result.dataAsText);
            handler(CreateResponseResult<IdValue<long>>(result));
        });
    }

    /// <summary> 英雄升级 /param name="ahId">英雄ID</param>
	/// <param name="handler">callback</param>
    public static void LevelupHero(long ahId, int level, ServiceResponseHandler handler)
    {
        // The hero commands below identify the hero by ahid and, except DismissHero, return the
        // updated ActorHero in Result.result.
        var args = CreatePostData("levelupHero");
        args["ahid"] = ahId.ToString();
        args["level"] = level.ToString();
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("LevelupHero result:", result.dataAsText);
            handler(CreateResponseResult<ActorHero>(result));
        });
    }

    /// <summary> 英雄合成突破 /param name="ahId">需要突破的英雄ID</param>
	/// <param name="handler">callback</param>
    public static void AdvanceHero(long ahId, ServiceResponseHandler handler)
    {
        var args = CreatePostData("advanceHero");
        args["ahid"] = ahId.ToString();
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("AdvanceHero result:", result.dataAsText);
            handler(CreateResponseResult<ActorHero>(result));
        });
    }



    /// <summary> 英雄遗忘 /param name="actorHeroId">英雄ID</param>
	/// <param name="consumeHeroId">遗忘者ID</param>
    /// <param name="handler">callback</param>
    public static void MergeHero(long actorHeroId, long consumeHeroId, ServiceResponseHandler handler)
    {
        var args = CreatePostData("mergeHero");
        args["ahid"] = actorHeroId.ToString();
        // chid carries the second hero id given to the merge, alongside the hero under ahid.
        args["chid"] = consumeHeroId.ToString();
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("MergeHero result:", result.dataAsText);
            handler(CreateResponseResult<ActorHero>(result));
        });
    }

    /// <summary> 进化英雄 /param name="ahId">原英雄会话ID</param>
    /// <param name="targetHeroId">目标英雄结构编号</param>
    /// <param name="handler">callback</param>
    public static void EvolveHero(long ahId, long targetHeroId, ServiceResponseHandler handler)
    {
        var args = CreatePostData("evolveHero");
        // thid carries the target hero id, sent alongside the hero under ahid.
        args["thid"] = targetHeroId.ToString();
        args["ahid"] = ahId.ToString();
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("EvolveHero result:", result.dataAsText);
            handler(CreateResponseResult<ActorHero>(result));
        });
    }

    /// <summary> 解雇英雄 /param name="ahId">解雇英雄会话ID</param>
    /// <param name="handler">callback</param>
    public static void DismissHero(long ahId, ServiceResponseHandler handler)
    {
        var args = CreatePostData("dismissHero");
        args["ahid"] = ahId.ToString();
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("DismissHero result:", result.dataAsText);
            // Unlike the other hero commands, the result is a list of ActorArticle rather than the
            // hero.
            handler(CreateResponseResult<List<ActorArticle>>(result));
        });
    }

    /// <summary> 技能升级 /param name="ahId">英雄会话ID</param>
	/// <param name="skillId">技能编号</param>
	/// <param name="equip">是否同时装备</param>
	/// <param name="handler">callback</param>
    public static void LearnSkill(long ahId, int skillId, bool equip, ServiceResponseHandler handler)
    {
        var args = CreatePostData("learnSkill");
        args["ahid"] = ahId.ToString();
        args["skillId"] = skillId.ToString();
        // bool.ToString() produces True or False with a capital first letter, and that exact text
        // is what gets posted.
        args["equip"] = equip.ToString();
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("LearnSkill result:", result.dataAsText);
            handler(CreateResponseResult<ActorHero>(result));
        });
    }

    /// <summary> 装备技能 /param name="ahId">英雄会话ID</param>
	/// <param name="skills">技能列表</param>
	/// <param name="handler">callback</param>
    public static void EquipSkill(long ahId, IEnumerable<int> skills, ServiceResponseHandler handler)
    {
        var args = CreatePostData("equipSkill");
        args["ahid"] = ahId.ToString();
        // All skill ids travel in one field holding their JSON.Encode text, as they also do in
        // InheritSkill.
        args["skills"] = JSON.Encode(skills);
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("EquipSkill result:", result.dataAsText);
            handler(CreateResponseResult<ActorHero>(result));
        });
    }

    /// <summary> 技能遗忘 /param name="ahId">英雄ID</param>
	/// <param name="consumeHeroId">遗忘者ID</param>
	/// <param name="skills">技能列表</param>
	/// <param name="handler">callback</param>
    public static void InheritSkill(long ahId, long consumeHeroId, IEnumerable<int> skills, ServiceResponseHandler handler)
    {
        var args = CreatePostData("inheritSkill");
        args["ahid"] = ahId.ToString();
        args["chid"] = consumeHeroId.ToString();
        // Combines MergeHero's consumed-hero field with EquipSkill's encoded skill list.
        args["skills"] = JSON.Encode(skills);
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("InheritSkill result:", result.dataAsText);
            handler(CreateResponseResult<ActorHero>(result));
        });
    }

    /// <summary> 更新队伍名称 /param name="teamSn">队号</param>
	/// <param name="name">名称</param>
	/// <param name="handler">callback</param>
    public static void UpdateHeroTeamName(int teamSn, string name, ServiceResponseHandler handler)
    {
        var args = CreatePostData("updateHeroTeamName");
        args["teamSn"] = teamSn.ToString();
        // The name is posted as given; the reply's result is only a bool.
        args["name"] = name;
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("UpdateHeroTeamName result:", result.dataAsText);
            handler(CreateResponseResult<bool>(result));
        });
    }

    /// <summary> 更新队伍成员 /param name="teams>队伍列表</param>
	/// <param name="handler">callback</param>
    public static void UpdateHeroTeam(IEnumerable<ActorHeroTeam> teams, ServiceResponseHandler handler)
    {
        var args = CreatePostData("updateHeroTeam");
        // The teams are copied into a List before encoding, so any enumerable, including a lazy
        // query, is enumerated once and encoded as one list. The reply decodes as
        // IntJsonMap<ActorHeroTeam>.
        args["teams"] = JSON.Encode(new List<ActorHeroTeam>(teams));
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("UpdateHeroTeam result:", result.dataAsText);
            handler(CreateResponseResult<IntJsonMap<ActorHeroTeam>>(result));
        });
    }
    #endregion

    #region 信箱

    /// <summary> 邮箱 /param handler="callback"</param>
	public static void MailBox(ServiceResponseHandler handler)
    {
        var args = CreatePostData("mailBox");
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("MailBox result:", result.dataAsText);
            // Fetches the whole mailbox as a List<ActorMail> with no extra fields.
            handler(CreateResponseResult<List<ActorMail>>(result));
        });
    }

    /// <summary> 阅读邮件 /param name="mailId">邮件ID</param>
	/// <param name="handler">callback</param>
    public static void OpenMail(long mailId, ServiceResponseHandler handler)
    {
        var args = CreatePostData("openMail");
        // The mail id goes through JSON.Encode rather than ToString, as in DeleteMail and
        // PickAttachment.
        args["mid"] = JSON.Encode(mailId);
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("OpenMail result:", result.dataAsText);
            handler(CreateResponseResult<ActorMail>(result));
        });
    }

    /// <summary> 删除邮件 /param name="mailId">邮件ID</param>
	/// <param name="handler">callback</param>
    public static void DeleteMail(long mailId, ServiceResponseHandler handler)
    {
        var args = CreatePostData("deleteMail");
        args["mid"] = JSON.Encode(mailId);
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("DeleteMail result:", result.dataAsText);
            // Deleting also returns an ActorMail in the result, like opening it.
            handler(CreateResponseResult<ActorMail>(result));
        });
    }

    /// <summary> 领取邮件附件 v1.5 /param name="mailId">邮件ID</param>
	/// <param name="handler">callback</param>
    public static void PickAttachment(long mailId, ServiceResponseHandler handler)
    {
        var args = CreatePostData("pickAttachment");
        args["mid"] = JSON.Encode(mailId);
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("PickAttachment result:", result.dataAsText);
            handler(CreateResponseResult<ActorMail>(result));
        });
    }

    /// <summary> 领取全部附件  /param handler="callback"</param>
	public static void PickAllAttachments(ServiceResponseHandler handler)
    {
        var args = CreatePostData("pickAllAttachments");
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("PickAllAttachments result:", result.dataAsText);
            // Claims every attachment in one call and returns the mails as a List<ActorMail>,
            // matching MailBox's result type.
            handler(CreateResponseResult<List<ActorMail>>(result));
        });
    }
    #endregion

    #region 管理体力

    /// <summary> 购买体力 /param name="null">参数列表</param>
    /// <param name="handler">callback</param>
    public static void BuyStamina(ServiceResponseHandler handler)
    {
        // Both stamina commands send only the common fields and read an int result.
        var args = CreatePostData("buyStamina");
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("BuyStamina result:", result.dataAsText);
            handler(CreateResponseResult<int>(result));
        });
    }

    /// <summary> 兑换体力 /param name="null">参数列表</param>
    /// <param name="handler">callback</param>
    public static void ExchangeStamina(ServiceResponseHandler handler)
    {
        var args = CreatePostData("exchangeStamina");
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("ExchangeStamina result:", result.dataAsText);
            handler(CreateResponseResult<int>(result));
        });
    }
    #endregion

    #region 战斗

    /// <summary> 战前记录 /param name="chapterId">任务章节编号</param>
	/// <param name="siteSn">地点SN</param>
	/// <param name="form">玩家阵型</param>
	/// <param name="enemyForm">敌方阵型</param>
	/// <param name="handler">callback</param> 
    public static void StartSiteCombat(int chapterId, int siteSn, CombatForm form, CombatEnemyForm enemyForm, ServiceResponseHandler handler)
    {
        var args = CreatePostData("startSiteCombat");
        // Chapter and site go as cid and ssn, and each formation is serialized with JSON.Encode
        // into a single field.
        args["cid"] = chapterId.ToString();
        args["ssn"] = siteSn.ToString();
        args["form"] = JSON.Encode(form);
        args["enemyForm"] = JSON.Encode(enemyForm);
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("StartSiteCombat result:", result.dataAsText);
            handler(CreateResponseResult<CombatStartResult>(result));
        });
    }

    /// <summary> 战后记录 /param name="combatId">战斗ID</param>
	public static void FinishSiteCombat(long combatId, string report, int cost1, int cost2, ServiceResponseHandler handler)
    {
        var args = CreatePostData("finishSiteCombat");
        args["combatId"] = combatId.ToString();
        // The report string is posted unmodified, and the two cost values are sent as decimal
        // strings.
        args["report"] = report;
        args["cost1"] = cost1.ToString();
        args["cost2"] = cost2.ToString();
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("FinishSiteCombat result:", result.dataAsText);
            handler(CreateResponseResult<SiteCombatResult>(result));
        });
    }
    #endregion

    #region 兵营

    public static void ExpandBarrack(ServiceResponseHandler handler)
    {
        // Sends only the common fields and reads an int result.
        var args = CreatePostData("expandBarrack");
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("ExpandBarrack result:", result.dataAsText);
            handler(CreateResponseResult<int>(result));
        });
    }
    #endregion

    #region 任务

    public static void ActorTasks(ServiceResponseHandler handler)
    {
        // The task list and PickTaskAwards both return an ActorTaskDashboard, so either reply can
        // replace the caller's dashboard.
        var args = CreatePostData("actorTasks");
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("ActorTasks result:", result.dataAsText);
            handler(CreateResponseResult<ActorTaskDashboard>(result));
        });
    }

    public static void ActorTask(int taskId, ServiceResponseHandler handler)
    {
        var args = CreatePostData("actorTask");
        args["taskId"] = taskId.ToString();
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("ActorTask result:", result.dataAsText);
            handler(CreateResponseResult<ActorTask>(result));
        });
    }

    public static void PickTaskAward(int taskId, ServiceResponseHandler handler)
    {
        // A single-task claim returns ActorChanges, while the claim-all command below returns the
        // whole dashboard.
        var args = CreatePostData("pickTaskAward");
        args["taskId"] = taskId.ToString();
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("PickTaskAward result:", result.dataAsText);
            handler(CreateResponseResult<ActorChanges>(result));
        });
    }

    public static void PickTaskAwards(ServiceResponseHandler handler)
    {
        var args = CreatePostData("pickTaskAwards");
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("PickTaskAwards result:", result.dataAsText);
            handler(CreateResponseResult<ActorTaskDashboard>(result));
        });
    }

    public static void TaskStatus(int taskId, ServiceResponseHandler handler)
    {
        // Reads an int result for the given task.
        var args = CreatePostData("taskStatus");
        args["taskId"] = taskId.ToString();
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("TaskStatus result:", result.dataAsText);
            handler(CreateResponseResult<int>(result));
        });
    }
    #endregion

    #region 召唤

    public static void SummonDashboard(ServiceResponseHandler handler)
    {
        // The dashboard decodes as IntJsonMap<ActorSummonRecord>; the commands below each take a
        // focusId.
        var args = CreatePostData("summonDashboard");
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("summonDashboard result:", result.dataAsText);
            handler(CreateResponseResult<IntJsonMap<ActorSummonRecord>>(result));
        });
    }

    public static void StartSummon(int focusId, ServiceResponseHandler handler)
    {
        var args = CreatePostData("startSummon");
        args["focusId"] = focusId.ToString();
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("startSummon result:", result.dataAsText);
            handler(CreateResponseResult<ActorSummonRecord>(result));
        });
    }

    public static void EndSummon(int focusId, ServiceResponseHandler handler)
    {
        var args = CreatePostData("endSummon");
        args["focusId"] = focusId.ToString();
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("endSummon result:", result.dataAsText);
            handler(CreateResponseResult<bool>(result));
        });
    }

    public static void RedeemSummon(int focusId, int count, ServiceResponseHandler handler)
    {
        var args = CreatePostData("redeemSummon");
        // count is posted with the focusId, and the result decodes as ActorMoney.
        args["focusId"] = focusId.ToString();
        args["count"] = count.ToString();
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("redeemSummon result:", result.dataAsText);
            handler(CreateResponseResult<ActorMoney>(result));
        });
    }

    public static void SummonHero(int focusId, int slot, ServiceResponseHandler handler)
    {
        var args = CreatePostData("summonHero");
        // slot is posted with the focusId, and the result decodes as ActorSummonHeroResult.
        args["focusId"] = focusId.ToString();
        args["slot"] = slot.ToString();
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("summonHero result:", result.dataAsText);
            handler(CreateResponseResult<ActorSummonHeroResult>(result));
        });
    }

    public static void SummonRates(int focusId, ServiceResponseHandler handler)
    {
        var args = CreatePostData("summonRates");
        args["focusId"] = focusId.ToString();
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("summonRates result:", result.dataAsText);
            // Returns the rates for one focusId as a List<SummonRate>.
            handler(CreateResponseResult<List<SummonRate>>(result));
        });
    }
    #endregion

    #region 商店

    public static void ShopDashboard(ServiceResponseHandler handler)
    {
        // Sends only the common fields and reads an ActorShopDashboard.
        var args = CreatePostData("shopDashboard");
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("ShopDashboard result:", result.dataAsText);
            handler(CreateResponseResult<ActorShopDashboard>(result));
        });
    }
    #endregion

    #region 竞技场

    public static void ArenaDuelDashboard(ServiceResponseHandler handler)
    {
        // The dashboard, start-match and abort-match commands all decode the same
        // ActorArenaDashboard result.
        var args = CreatePostData("arenaDuelDashboard");
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("ArenaDuelDashboard result:", result.dataAsText);
            handler(CreateResponseResult<ActorArenaDashboard>(result));
        });
    }

    public static void StartDuelMatch(int teamSn, ServiceResponseHandler handler)
    {
        var args = CreatePostData("startDuelMatch");
        args["teamSn"] = teamSn.ToString();
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("startDuelMatch result:", result.dataAsText);
            handler(CreateResponseResult<ActorArenaDashboard>(result));
        });
    }

    public static void AbortDuelMatch(ServiceResponseHandler handler)
    {
        var args = CreatePostData("abortDuelMatch");
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("abortDuelMatch result:", result.dataAsText);
            handler(CreateResponseResult<ActorArenaDashboard>(result));
        });
    }

    public static void ArenaDuel(int opponentId, CombatForm atkForm, CombatForm defForm, string report, ServiceResponseHandler handler)
    {
        var args = CreatePostData("arenaDuel");
        args["opponentId"] = opponentId.ToString();
        // Both formations are JSON-encoded, and the report is posted as given.
        args["atkForm"] = JSON.Encode(atkForm);
        args["defForm"] = JSON.Encode(defForm);
        args["report"] = report;
        // The logged copy omits the session token, while the posted args keep it.
        var logArgs = new Dictionary<string, string>(args);
        logArgs.Remove("token");
        Log.Debug("ArenaDuel args :", JSON.Encode(logArgs));
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("arenaDuel result:", result.dataAsText);
            handler(CreateResponseResult<ArenaDuelCombatResult>(result));
        });
    }

    public static void BuyDuelChance(string type, ServiceResponseHandler handler)
    {
        var args = CreatePostData("buyDuelChance");
        // type is posted as given, and the result decodes as TimeValue.
        args["type"] = type;
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("buyDuelChance result:", result.dataAsText);
            handler(CreateResponseResult<TimeValue>(result));
        });
    }
    #endregion

    #region 活动

    public static void GetActivity(ServiceResponseHandler handler)
    {
        // The server command is myEvents, and the result is a List<ActorEvent>.
        var args = CreatePostData("myEvents");
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("Activity result:", result.dataAsText);
            handler(CreateResponseResult<List<ActorEvent>>(result));
        });
    }
    #endregion

    #region BI

    public static void SendBIData(string kingdom, string phylum, string bichannel)
    {
        // Sends one guide counter to the tracking server as a GET. GameData.msGameUserInitData
        // must have a last player, and GameData.actor must be set, because the server id, last
        // login IP, user id and role id are read from them. Unlike MasterInitialCall, this takes
        // GetLastPlayer rather than the first player.
        MSServer sr = GameData.msGameUserInitData.GetLastPlayer().server;
        Dictionary<string, string> args = new Dictionary<string, string>();

        args["snid"] = "BI_SNID_PLACEHOLDER";
        args["gameid"] = "BI_GAMEID_PLACEHOLDER";
        args["metric"] = "Counter"; //计数指标，现阶段只有Counter一种
        args["clientid"] = sr.id.ToString();//游戏区服标识
        args["ip"] = GameData.msGameUserInitData.gameUser.lastLoginIp;
        args["ds"] = TimeUtil.Format(TimeUtil.ServerDate, "yyyy-MM-dd"); //数据发生时间，格式为2015-1-1
        // The event details go into a second dictionary that is JSON-encoded into the single
        // jsonString field of the query.
        Dictionary<string, string> jsonDic = new Dictionary<string, string>();

        jsonDic["userId"] = GameData.actor.user.userId.ToString();
        jsonDic["udid"] = GameUtil.GetBralezaUDID();
        jsonDic["roleId"] = GameData.actor.id.ToString();
        jsonDic["userLevel"] = "1";
        jsonDic["counter"] = "guide";
        jsonDic["value"] = "";
        jsonDic["kingdom"] = kingdom;
        jsonDic["phylum"] = phylum;
        jsonDic["classfield"] = "";
        jsonDic["family"] = "";
        jsonDic["genus"] = "1";
        jsonDic["counterDate"] = TimeUtil.Format(TimeUtil.ServerDate, "yyyy-MM-dd"); //数据发生时间，格式为2015-1-1 
        jsonDic["counterTime"] = TimeUtil.Format(TimeUtil.ServerDate, "HH:mm:ss");
        // extra packs download channel and levels into one comma-separated string; for example,
        // bichannel store gives download_from:store,user_level:1,user_viplevel:0.
        jsonDic["extra"] = "download_from:" + bichannel + ",user_level:1,user_viplevel:0";

        args["jsonString"] = JSON.Encode(jsonDic);
        Log.Debug("SendBIData args :", JSON.Encode(args));

        string newArgs = "";

        // Builds key=value& pairs, escaping each value with Uri.EscapeDataString and leaving keys
        // as they are. For example, {a: "x y", b: "1"} becomes a=x%20y&b=1& before the trim.
        foreach (KeyValuePair<string, string> pair in args)
        {
            newArgs += pair.Key + "=" + Uri.EscapeDataString(pair.Value) + "&";
        }
        // Strips the trailing ampersand; args always holds entries here, so the string is never
        // empty when trimmed.
        newArgs = newArgs.Substring(0, newArgs.Length - 1);
        Log.Debug("SendBIData URL args :", newArgs);
        Log.Debug(BI_SERVER_URL + "?" + newArgs);
        Game.HttpManager.GET(BI_SERVER_URL + "?" + newArgs, result =>
        {
            Log.Debug("SendBIData result:", result.dataAsText);
        });
    }

    public static void SendBattleLog(string log)
    {
        var args = new Dictionary<string, string>();
        args["gameId"] = 9.ToString();
        // The player id is prefixed with combat_error_, e.g. actor 42 gives combat_error_42. The
        // raw log text is posted as data, and the reply is only logged.
        args["playerId"] = "combat_error_" + GameData.actor.id.ToString();
        args["data"] = log;
        Log.Debug("send battleLog ======> ", JSON.Encode(args));
        Game.HttpManager.POST(BATTLE_LOG_URL, args, result =>
        {
            Log.Debug("SendBattleLog result:", result.dataAsText);
        });
    }
    #endregion

    #region 公告
    public static void CheckAnnounce(ResponseHandler callback)
    {
        var t = TimeUtil.Milliseconds;
        string channel = GameConfig.Channel.name;
        // Unlike the service calls, the raw ResponseResult is passed to the callback, failures
        // included. The query values are not escaped, and t keeps each URL distinct.
        Game.HttpManager.GET(string.Format("{0}?channel={1}&language={2}&t={3}", ANNOUNCE_SERVER_URL, channel, Game.LanguageManager.language, t), result => {
            Log.Debug("CheckAnnounce result:", result.errorMessage, result.dataAsText);
            callback(result);
        });
    }
    #endregion

    #region 其他
    /// <summary>  领取激活码奖励 /param name="code">激活码</param>
	/// <param name="handler">callback</param>
    public static void ClaimCheckCode(string code, ServiceResponseHandler handler)
    {
        var args = CreatePostData("claimCheckCode");
        // The code is sent exactly as entered, and the reward comes back as ActorChanges inside
        // the result.
        args["code"] = code;
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("ClaimCheckCode result:", result.dataAsText);
            handler(CreateResponseResult<ActorChanges>(result));
        });
    }

    /// <summary> 领取每日签到的奖励 v1.2 /param name="day">第几天</param>
    /// <param name="handler">callback</param>
    public static void CheckIn(int day, ServiceResponseHandler handler)
    {
        var args = CreatePostData("checkIn");
        // day goes as a decimal string, and the result decodes as ActorTimeAttribute.
        args["day"] = day.ToString();
        Game.HttpManager.POST(GAME_SERVER_URL, args, result =>
        {
            Log.Debug("CheckIn result:", result.dataAsText);
            handler(CreateResponseResult<ActorTimeAttribute>(result));
        });
    }
    #endregion
}
