// Stand-in of the game's servers: the state they keep (accounts, each actor's state, orders) and the
// server-side tables (the catalog), all loaded from the seed JSON file beside the program.
// JSON member names are the ones the client decodes (field names of its data classes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
    /// <summary>A refusal the client decodes as {"ok":false,"error":{errorCode, errorMessage}}.</summary>
    public class ServerException : Exception
    {
        public int code;

        public ServerException(int code, string message) : base(message)
        {
            this.code = code;
        }
    }

    /// <summary>Error codes of the stand-in (the client looks their text up in its error table, error_message.csv).</summary>
    public static class ErrorCode
    {
        public const int BAD_REQUEST = 1001;        // missing/ill-formed argument or unknown command
        public const int LOGIN_FAILED = 1002;       // wrong user name or password
        public const int USER_EXISTS = 1003;        // register with a taken user name
        public const int ADMIN_REFUSED = 1004;      // admin.jsp: no admin commands here
        public const int ACCOUNT_NOT_FOUND = 1008;  // initData with a wrong device password (client logs out)
        public const int NOT_ENOUGH_STAMINA = 2001;
        public const int NOT_ENOUGH_MONEY = 2002;
        public const int NOT_ENOUGH_ARTICLE = 2003;
        public const int BARRACK_FULL = 2004;
        public const int NOT_FOUND = 2005;          // unknown id (hero, mail, task, site, focus, slot, combat, opponent, ...)
        public const int ALREADY_DONE = 2006;       // already claimed / summoned / checked in / finished
        public const int LIMIT_REACHED = 2007;      // max level, star, grade; stamina or duel chances full; no pick left
        public const int CODE_INVALID = 2008;       // unknown redeem code
        public const int CODE_USED = 2009;          // redeem code already used by this actor
        public const int NO_DUEL_CHANCE = 2010;
        public const int NOT_ALLOWED = 2011;        // the state does not allow it (locked site, star too low, no open summon or match, ...)
        public const int NOT_ENOUGH_SP = 2012;      // learnSkill with fewer skill points than the skill costs
        public const int ORDER_NOT_FOUND = 3001;
        public const int ORDER_UNPAID = 3002;       // the test pay-notify endpoint refuses: nothing is paid
        public const int SESSION_TIMEOUT = 9009;    // bad or stale token (client logs out)
        public const int REINIT_MASTER = 9988;      // initialCall with a master session that is not the account's (client logs out)
    }

    public static class Clock
    {
        public static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); } }

        public static long NextMidnight(long now)
        {
            DateTimeOffset t = DateTimeOffset.FromUnixTimeMilliseconds(now);
            DateTimeOffset midnight = new DateTimeOffset(t.UtcDateTime.Date.AddDays(1), TimeSpan.Zero);
            return midnight.ToUnixTimeMilliseconds();
        }
    }

    // ---------------------------------------------------------------- seed and accounts

    public class Seed
    {
        public ServerInfo server;
        public List<Account> accounts = new List<Account>();
        public List<ActorState> actors = new List<ActorState>();
        /// <summary>Template of the actor made for an account the seed does not know (tutorial not done).</summary>
        public ActorState newActor;
        public Rules rules;
        [JsonIgnore] public Catalog catalog;
        public List<RedeemCode> codes = new List<RedeemCode>();
        /// <summary>Payment method -> top-up options (TopupOptionBoard.options).</summary>
        public Dictionary<string, List<TopupOption>> topupOptions = new Dictionary<string, List<TopupOption>>();
        public List<ShopPromotion> promotions = new List<ShopPromotion>();
        public Announce announce;
        public List<JObject> resourcePackages = new List<JObject>();
        public List<ArenaActor> arenaOpponents = new List<ArenaActor>();

        /// <summary>The seed at path, with the catalog read from the CSV tables in tablesDir.</summary>
        public static Seed Load(string path, string tablesDir)
        {
            Seed seed = JsonConvert.DeserializeObject<Seed>(File.ReadAllText(path));
            seed.catalog = Tables.Load(tablesDir, seed.rules);
            return seed;
        }
    }

    /// <summary>The game server listed by initData (its url is this server's game address).</summary>
    public class ServerInfo
    {
        public int id;
        public string name;
    }

    /// <summary>A user: found by device id (initData uname = "channel_deviceId"), by user name or by uid.</summary>
    public class Account
    {
        public long userId;
        public string username;
        public string password;
        public string deviceId;
        public bool guest;
        public int actorId;
        [JsonIgnore] public string sessionId;   // master session (gameUser.sessionId, msid)
        [JsonIgnore] public string token;       // game session (InitialBean.sessionId, token)

        public bool MatchesDevice(string uname)
        {
            return !string.IsNullOrEmpty(deviceId) && (uname == deviceId || uname.EndsWith("_" + deviceId));
        }
    }

    public class RedeemCode
    {
        public string code;
        public List<Acquisition> acquisitions = new List<Acquisition>();
    }

    public class Announce
    {
        public string channel;
        public string title;
        public string content;
        public bool locked;
    }

    // ---------------------------------------------------------------- one actor's state

    /// <summary>Everything the servers keep for one actor; actor is what initialCall sends.</summary>
    public class ActorState
    {
        public Actor actor;
        public List<ActorMail> mails = new List<ActorMail>();
        /// <summary>Task type -> task id -> task.</summary>
        public SortedDictionary<int, SortedDictionary<int, ActorTask>> tasks = new SortedDictionary<int, SortedDictionary<int, ActorTask>>();
        public SortedDictionary<int, ActorSummonRecord> summonRecords = new SortedDictionary<int, ActorSummonRecord>();
        public ArenaRecord arena = new ArenaRecord();
        public List<ActorEvent> events = new List<ActorEvent>();
        public List<string> usedCodes = new List<string>();
        /// <summary>Changes not yet told to the client (paid orders); sent once in actorMoney's messages.changes.</summary>
        [JsonIgnore] public List<ActorChanges> pendingChanges = new List<ActorChanges>();

        public ActorState Copy()
        {
            return JsonConvert.DeserializeObject<ActorState>(JsonConvert.SerializeObject(this));
        }
    }

    public class Actor
    {
        public int id;
        public string name;
        public string status;
        public ActorTimeAttribute stamina;
        public SortedDictionary<int, Money> money;
        public GameUser user;
        public SortedDictionary<long, ActorHero> heroes;
        public int? barrackSize;
        public TimeValue checkInRecord;
        public JToken dailyValue;
        public SortedDictionary<int, ActorArticle> articles;
        public SortedDictionary<int, ActorChapter> chapters;
        public SortedDictionary<int, ActorHeroTeam> teams;
        /// <summary>Arena duels left (value) and when the next one comes back (time).</summary>
        public TimeValue duelChance;
    }

    public class GameUser
    {
        public long id;
        public string userId;
    }

    public class ActorTimeAttribute
    {
        public int actorId;
        public string code;
        public int value;
        public long time;
        public long absoluteTime;
    }

    public class TimeValue
    {
        public int value;
        public long time;
    }

    public class Money
    {
        public int currencyId;
        public long amount;
    }

    public class ActorArticle
    {
        public int articleId;
        public int amount;
    }

    public class ActorHeroSkill
    {
        public int skillId;
        public int status;
        public int skillCategoryId;
        public int skillLevel;
    }

    public class ActorHero
    {
        public long id;
        public int actorId;
        public int heroId;
        public int characterId;
        public int exp;
        public int level;
        public int star;
        public int grade;
        public int sp;
        public SortedDictionary<int, ActorHeroSkill> skills = new SortedDictionary<int, ActorHeroSkill>();
    }

    public class ActorHeroTeamMember
    {
        public long actorHeroId;
        public int heroId;
    }

    public class ActorHeroTeam
    {
        public int sn;
        public string name;
        public int power;
        /// <summary>Slot (1-based) -> member.</summary>
        public SortedDictionary<int, ActorHeroTeamMember> members = new SortedDictionary<int, ActorHeroTeamMember>();
    }

    public class ActorSite
    {
        public int siteId;
        public int status;
    }

    public class ActorChapter
    {
        public int chapterId;
        /// <summary>-1 locked, 0 open (ChapterStatus.New), 1 passed (ChapterStatus.Live).</summary>
        public int status;
        /// <summary>When a weekly chapter closes (0: never).</summary>
        public long endTime;
        /// <summary>Site sn -> site.</summary>
        public SortedDictionary<int, ActorSite> sites = new SortedDictionary<int, ActorSite>();
    }

    /// <summary>A gain (or a cost in the catalog): targetType 1 article, 2 actor attribute, 3 hero, 4 currency.</summary>
    public class Acquisition
    {
        public int targetType;
        public int targetId;
        /// <summary>Count; for a hero, its star.</summary>
        public long amount;
        /// <summary>The hero made by a hero acquisition (set by the server when granted).</summary>
        public ActorHero actorHero;

        public Acquisition Copy()
        {
            return new Acquisition { targetType = targetType, targetId = targetId, amount = amount };
        }
    }

    public class ActorChanges
    {
        public List<Acquisition> acquisitions = new List<Acquisition>();
        public List<ActorChapter> chapters;
        // The final values of what the command changed (so the client can set them as they are now).
        public List<ActorArticle> articles;
        public List<Money> money;
        public ActorTimeAttribute stamina;
        public List<ActorHero> heroes;
        public List<long> removedHeroes;
        public TimeValue checkInRecord;
        public TimeValue duelChance;
        public List<ActorTask> tasks;
        public List<ActorMail> mails;
    }

    public class Mail
    {
        public long id;
        public string subject;
        public string content;
        public long sendTime;
        public List<Acquisition> attachments = new List<Acquisition>();
    }

    public class ActorMail
    {
        public long id;
        /// <summary>0 unread, 1 read, 2 deleted.</summary>
        public int status;
        /// <summary>0 none, 1 can be claimed, 2 claimed.</summary>
        public int attachmentStatus;
        public Mail mail;
    }

    public class ActorTask
    {
        public int taskId;
        public int type;
        /// <summary>1 in progress, 2 claimable, 3 claimed.</summary>
        public int status;
        public string progress;
        public long acceptTime;
        public long endTime;
    }

    public class TaskChange
    {
        public int taskId;
        public int currentStatus;
        public string currentProgress;
        public string lastProgress;
    }

    public class EventInfo
    {
        public int id;
        public int sn;
        public string title;
        public string imageUrl;
        public string path;
    }

    public class ActorEvent
    {
        public int id;
        public EventInfo @event;
    }

    /// <summary>What an orb of the open round holds (known to the server only).</summary>
    public class SummonDraw
    {
        public int heroId;
        public int star;
    }

    public class ActorSummonRecord
    {
        public int summonFocusId;
        /// <summary>The next summon of this focus is free (its first one).</summary>
        public bool freeSummon = true;
        /// <summary>Colours of the orbs of the open round, in slot order (empty: no round open).</summary>
        public List<int> slots = new List<int>();
        /// <summary>Slots (1-based) already summoned in the open round.</summary>
        public List<int> picked = new List<int>();
        /// <summary>Picks paid for in the open round.</summary>
        [JsonIgnore] public int paid;
        [JsonIgnore] public List<SummonDraw> draws = new List<SummonDraw>();
    }

    public class ArenaRecord
    {
        /// <summary>GameConstant.ACTOR_ARENA_STATUS_*: 0 not in, 1 joined, 2 settling, 3 settled, 4 awarded.</summary>
        public int status;
        public int tier = 1;
        public int attackScore;
        public int currentAttackScore;
        public int defenceScore;
        public int rank;
        public int winCount;
        public long endTime;
        public int teamSn;
        public List<int> seasonHeroes = new List<int>();
        /// <summary>Duels left (the actor's duelChance.value when answered).</summary>
        public int chance;
        /// <summary>The three opponents of the open match, or null.</summary>
        public List<ArenaActor> matchInfo;
    }

    public class ArenaActor
    {
        public Actor actor;
        public int arenaTier;
        public int score;
        public ActorHeroTeam team;
        public List<ActorHero> heroes = new List<ActorHero>();
    }

    // ---------------------------------------------------------------- payment

    public class TopupOption
    {
        public int id;
        public int gameId;
        public string gameCode;
        public string paymentGateway;
        public string paymentMethod;
        public string currency;
        public float amount;
        public int money;
        public int moneyToken;
        public Dictionary<string, string> gateway;
        public string productId;
        public int gameOptionId;
        public string displayText;
        public int type;
    }

    public class TopupOrder
    {
        public long id;
        public int type;
        public long userId;
        public int gameId;
        public int serverId;
        public long playerId;
        public float amount;
        public string currency;
        public int gameMoney;
        public int optionId;
        public long orderTime;
        public long transactionTime;
        /// <summary>0 unpaid, 1 paid.</summary>
        public int orderStatus;
        public string paymentGateway;
        public string paymentMethod;
        public string transactionId;
        public int transactionStatus;
    }

    public class ShopPromotion
    {
        public int id;
        public string name;
        public int sn;
        public string description;
        public Dictionary<string, Acquisition> awards = new Dictionary<string, Acquisition>();
        public long endTime;
        public PromotionResource resource;
    }

    /// <summary>A promotion's icon and picture (a path on the resource server).</summary>
    public class PromotionResource
    {
        public string icon1;
        public string image;
    }

    // ---------------------------------------------------------------- server-side tables

    /// <summary>Rules of the servers that no client table holds (seed "rules").</summary>
    public class Rules
    {
        public int maxStar;
        public int maxGrade;
        public int maxDuelChance;
        public long duelChanceRecoverRate;
        public long arenaSeasonLength;
        public List<Acquisition> arenaWinRewards = new List<Acquisition>();
        public Acquisition barrackExpandCost;
        public int barrackExpandSize;
        public int reviveArticle;                   // cost1 of finishSiteCombat
        public int reviveCurrency;                  // cost2 of finishSiteCombat
        public int victorySp;                       // sp each fighter gets from a won site combat
        /// <summary>Star -> articles given back when a hero of that star is dismissed.</summary>
        public Dictionary<int, List<Acquisition>> dismissReward = new Dictionary<int, List<Acquisition>>();
        /// <summary>Rates of every focus: a "focus" rate draws from the focus's heroes, the others from all heroes.</summary>
        public List<SummonRate> summonRates = new List<SummonRate>();
    }

    /// <summary>The tables (read from the CSV files by Tables.Load) and the rules.</summary>
    public class Catalog
    {
        public Rules rules;
        public int maxStamina;
        public long staminaRecoverRate;
        public Acquisition staminaCost;             // buyStamina (currency)
        public Acquisition exchangeStaminaCost;     // exchangeStamina (article)
        public Acquisition buyArenaCost;            // buyDuelChance "money"
        public Acquisition exchangeArenaCost;       // buyDuelChance "article"
        /// <summary>Cost of the 1st, 2nd, ... pick of a summon round (the last one repeats).</summary>
        public List<Acquisition> summonCost = new List<Acquisition>();
        /// <summary>Level -> cumulative exp needed to reach it.</summary>
        public SortedDictionary<int, int> levelExp = new SortedDictionary<int, int>();
        /// <summary>Hero color -> article spent first on level up; the rest is paid with the common jewel (45).</summary>
        public Dictionary<int, int> levelUpArticle = new Dictionary<int, int>();
        /// <summary>Current star -> articles spent to add one star.</summary>
        public Dictionary<int, List<Acquisition>> advanceCost = new Dictionary<int, List<Acquisition>>();
        public Dictionary<int, HeroDef> heroes = new Dictionary<int, HeroDef>();
        public Dictionary<int, EnemyDef> enemies = new Dictionary<int, EnemyDef>();
        public Dictionary<int, SkillDef> skills = new Dictionary<int, SkillDef>();
        public Dictionary<int, ChapterDef> chapters = new Dictionary<int, ChapterDef>();
        public Dictionary<int, SiteDef> sites = new Dictionary<int, SiteDef>();
        public Dictionary<int, TaskDef> tasks = new Dictionary<int, TaskDef>();
        public Dictionary<int, FocusDef> summonFocuses = new Dictionary<int, FocusDef>();
        /// <summary>Reward of check-in day 1, 2, ... (cycled).</summary>
        public List<Acquisition> checkInRewards = new List<Acquisition>();
        /// <summary>Game option id (shop iap, promotion) -> crystals an order of it gives.</summary>
        public Dictionary<int, int> iapAmounts = new Dictionary<int, int>();
    }

    public class Stats
    {
        public int hp, atk, spd, def, res;
        public int hpGrow, atkGrow, spdGrow, defGrow, resGrow;

        public static Stats Read(Dictionary<string, string> row)
        {
            return new Stats
            {
                hp = Table.Int(row, "hp"), atk = Table.Int(row, "atk"), spd = Table.Int(row, "spd"), def = Table.Int(row, "def"), res = Table.Int(row, "res"),
                hpGrow = Table.Int(row, "hpGrow"), atkGrow = Table.Int(row, "atkGrow"), spdGrow = Table.Int(row, "spdGrow"),
                defGrow = Table.Int(row, "defGrow"), resGrow = Table.Int(row, "resGrow")
            };
        }
    }

    public class FigureDef
    {
        public string name;
        public int roleType;
        public int weapon;
        public int arm;
        public int color;
        public int attackType;
        public int attackRange;
        public int move;
    }

    public class HeroSkillDef
    {
        public int skillId;
        public int categoryId;
        public int skillLevel;
        public int requiredStar;
    }

    public class HeroDef : FigureDef
    {
        public int evolution;
        public Stats stats;
        public List<HeroSkillDef> skills = new List<HeroSkillDef>();
    }

    public class EnemyDef : FigureDef
    {
        /// <summary>Star -> attributes.</summary>
        public Dictionary<int, Stats> stars = new Dictionary<int, Stats>();
    }

    public class SkillDef
    {
        public int categoryId;
        public int level;
        public int type;
        public int hp, atk, power, spd, def, res, cd, range, sp;
        public List<int> preSkill = new List<int>();
        public string script;
        public string skillParams;
    }

    public class ChapterDef
    {
        public string name;
        public int chapterType;
        public int sn;
        public int worldId;
    }

    public class Point
    {
        public int x;
        public int y;
    }

    public class DefenderDef
    {
        public int enemyId;
        public int instanceId;
        public int level;
        public int star;
        public int grade;
        public List<int> skills = new List<int>();
        public int x;
        public int y;
    }

    public class MapDef
    {
        public int id;
        public string name;
        public int width;
        public int height;
        public string data;
        public string block;
    }

    public class SiteDef
    {
        public string name;
        public int chapterId;
        public int sn;
        public int siteType;
        public int consumeStamina;
        public int roundLimit;
        public string model;
        public MapDef map;
        public List<Point> attackerBase = new List<Point>();
        public int defenderTeamId;
        public List<DefenderDef> defenders = new List<DefenderDef>();
        public List<Acquisition> rewards = new List<Acquisition>();
    }

    public class TaskDef
    {
        public int type;
        public string path;
        public int progressRequirement;
        public List<Acquisition> rewards = new List<Acquisition>();
    }

    public class SummonRate
    {
        public bool focus;
        public int star;
        /// <summary>Per 10000.</summary>
        public int rate;
    }

    public class FocusDef
    {
        /// <summary>The focus's heroes -> weight.</summary>
        public Dictionary<int, int> hero = new Dictionary<int, int>();
        public long endTime;
    }
}
