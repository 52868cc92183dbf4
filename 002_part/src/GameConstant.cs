/// <summary>
/// Shared game codes. Most values have to equal server codes, asset names or analytics action
/// names, so changing a value changes what it matches. The class mixes const, static readonly,
/// static and instance members.
/// </summary>
public class GameConstant{

	/// <summary>
	/// Layer and canvas names are matched by string, so they must match the names set in the Unity
	/// project and scenes.
	/// </summary>
	public const string LAYER_BACK_UI = "BackUI";
	public const string LAYER_FRONT_UI = "FrontUI";
	
	public const string BACK_UI_CANVAS ="BackUICanvas";
	public const string FRONT_UI_CANVAS="FrontUICanvas";
	/// <summary>
	/// The event name equals its constant name.
	/// </summary>
	public const string EVENT_MOUSE_DOWN = "EVENT_MOUSE_DOWN";
	/// <summary>
	/// Generic bundle names, separate from the per-feature bundles below.
	/// </summary>
	public const string AB_PANEL = "panel";
	public const string AB_TEXTURE = "texture";
	
	/// <summary>
	/// Bundle name groups; each entry must match a built asset bundle name exactly. The feature
	/// arrays below repeat the single-name constants further down, so a renamed bundle has to be
	/// changed in both places.
	/// </summary>
	public static readonly string[] PRELOAD_ASSETBUNDLES = new string[]{"audio", "uitexture", "icon"};
	public static readonly string[] BASE_ASSETBUNDLES = new string[]{"etest", "font", "resources", "base", "effect_ui", "base_prefab"};
	public static readonly string[] LOADING_ASSETBUNDLES = new string[]{"loadingui", "loadingpanel"};
	
	/// <summary>
	/// Each feature array holds the texture bundle and the panel or prefab bundle for that feature,
	/// matching the *_TEXTURE and *_PREFAB constants below.
	/// </summary>
	public static readonly string[] BATTLE_ASSETBUNDLES = new string[]{"effect_combat", "combatui", "combat_panel"};
	public static readonly string[] SUMMON_ASSETBUNDLES = new string[]{"summon_texture", "summon_panel"};
	public static readonly string[] SHOP_ASSETBUNDLES = new string[]{"shop", "shop_panel"};
	public static readonly string[] WORLDMAP_ASSETBUNDLES = new string[]{"worldmap", "worldmap_panel"};
	public static readonly string[] MAINHERO_ASSETBUNDLES = new string[]{"main_hero_texture", "main_hero_panel"};
    public static readonly string[] CITY_ASSETBUNDLES = new string[] { "city_texture", "city_prefab" };
    public static readonly string[] ARENA_ASSETBUNDLES = new string[] { "arena_texture", "arena_prefab" };
    public static readonly string[] STORY_ASSETBUNDLES = new string[] { "story_texture", "story_panel" };
    public static readonly string[] HERODETAIL_ASSETBUNDLES = new string[] { "herodetail_texture", "herodetail_panel" };


    /// <summary>
    /// Single bundle names also listed in the feature arrays above; COMBAT_TEXTURE uses the value
    /// "combatui", not "combat_texture".
    /// </summary>
    public const string COMBAT_PANEL = "combat_panel";
	public const string EFFECT_COMBAT = "effect_combat";
	public const string COMBAT_TEXTURE = "combatui";
	public const string SUMMON_PREFAB = "summon_panel";
	public const string SUMMON_TEXTURE = "summon_texture";
	public const string LOADING_PREFAB = "loadingpanel";
	public const string LOADING_TEXTURE = "loadingui";
	public const string SHOP_TEXTURE = "shop";
	public const string SHOP_PREFAB = "shop_panel";
	public const string WORLDMAP_TEXTURE = "worldmap";
	public const string WORLDMAP_PREFAB = "worldmap_panel";
	public const string MAIN_HERO_TEXTURE = "main_hero_texture";
	public const string MAIN_HERO_PREFAB = "main_hero_panel";
    public const string CITY_TEXTURE = "city_texture";
    public const string CITY_PREFAB = "city_prefab";
    public const string ARENA_TEXTURE = "arena_texture";
    public const string ARENA_PREFAB = "arena_prefab";
    public const string STORY_TEXTURE = "story_texture";
    public const string STORY_PREFAB = "story_panel";
    public const string HERODETAIL_TEXTURE = "herodetail_texture";
    public const string HERODETAIL_PREFAB = "herodetail_panel";
    /// <summary>
    /// 最大等级
    /// </summary>
    public const int MAX_GRADE = 10;
	/// <summary>
	/// 角色体力属性
	/// </summary>
	public const string ACTOR_TIME_ATTRIBUTE_CODE_STAMINA = "STAMINA";
	/// <summary>
	/// 系统维护
	/// </summary>
	public const int ERROR_CODE_MAINTAINING = 1028;
	/// <summary>
	/// 会话超时
	/// </summary>
	public const int ERROR_CODE_SESSION_TIMEOUT = 9009;
	/// <summary>
	/// 会话封禁
	/// </summary>
	public const int ERROR_CODE_SESSION_BANNED = 9013;
	/// <summary>
	/// 重新初始化主数据
	/// </summary>
	public const int ERROR_CODE_REINIT_MASTER = 9988;
	
	/// <summary>
	/// 物品
	/// </summary>
	public const int ACQUISITION_TARGET_TYPE_ARTICLE = 1;
	/// <summary>
	/// 角色属性
	/// </summary>
	public const int ACQUISITION_TARGET_TYPE_ACTOR_ATTRIBUTE = 2;
	/// <summary>
	/// 英雄
	/// </summary>
	public const int ACQUISITION_TARGET_TYPE_HERO = 3;
	/// <summary>
	/// 货币
	/// </summary>
	public const int ACQUISITION_TARGET_TYPE_CURRENCY = 4;
	/// <summary>
	/// 主题-新任务
	/// </summary>
	public const string MESSAGE_TOPIC_TASK="task";
	/// <summary>
	/// 主题-属性变化
	/// </summary>
	public const string MESSAGE_TOPIC_CHANGES="changes";
	/// <summary>
	/// 金币资源
	/// </summary>
	public const int CURRENCY_TYPE_GOLD=91;
	/// <summary>
	/// 水晶资源
	/// </summary>
	public const int CURRENCY_TYPE_CRYSTAL= 21;
	/// <summary>
	/// 物品-羽毛
	/// </summary>
	public const int ARTICLE_FEATHER=31;
	/// <summary>
	/// 物品-体力物品
	/// </summary>
	public const int ARTICLE_STAMINA=32;
	/// <summary>
	/// 物品-点券
	/// </summary>
	public const int ARTICLE_ARENA=33;
	/// <summary>
	/// 物品-通用宝石
	/// </summary>
	public const int ARTICLE_COMMON_JEWEL=45;
	
	/// <summary>
	/// 物品-通用消耗品
	/// </summary>
	public const int ARTICLE_TYPE_COMMON=1;
	/// <summary>
	/// 物品-体力消耗品
	/// </summary>
	public const int ARTICLE_TYPE_STAMINA=2;
	/// <summary>
	/// 物品-加点数消耗品
	/// </summary>
	public const int ARTICLE_TYPE_ARENA=3;
	/// <summary>
	/// 物品-复活
	/// </summary>
	public const int ARTICLE_TYPE_REVIVE=4;
	
	/// <summary>
	/// 最易挑战
	/// </summary>
	public const int CHAIN_CHALLENGE_EASY=1;
	/// <summary>
	/// 较难挑战
	/// </summary>
	public const int CHAIN_CHALLENGE_HARD=2;
	/// <summary>
	/// 最难挑战
	/// </summary>
	public const int CHAIN_CHALLENGE_LUNATIC=3;
	/// <summary>
	/// 第一战役-易
	/// </summary>
	public const int CHAPTER_TYPE_BATTLE_EASY=1;
	/// <summary>
	/// Second code set for the same difficulty, 20 higher than the first: 1, 2, 3 pair with 21, 22,
	/// 23.
	/// </summary>
	public const int CHAPTER_TYPE_BATTLE_EASY2=21;
	/// <summary>
	/// 第一战役-难
	/// </summary>
	public const int CHAPTER_TYPE_BATTLE_HARD=2;
	public const int CHAPTER_TYPE_BATTLE_HARD2=22;
	/// <summary>
	/// 第一战役-疯狂
	/// </summary>
	public const int CHAPTER_TYPE_BATTLE_LUNATIC=3;
	public const int CHAPTER_TYPE_BATTLE_LUNATIC2=23;
	/// <summary>
	/// 训练
	/// </summary>
	public const int CHAPTER_TYPE_TRAINING=4;
	/// <summary>
	/// 决斗模式
	/// </summary>
	public const int CHAPTER_TYPE_ARENA_DUEL=5;
	/// <summary>
	/// 多人模式
	/// </summary>
	public const int CHAPTER_TYPE_ARENA_MULTI=6;
	/// <summary>
	/// 无尽战役
	/// </summary>
	public const int CHAPTER_TYPE_ENDLESS=7;
	/// <summary>
	/// 关卡-传闻
	/// </summary>
	public const int CHAPTER_TYPE_HERO=8;
	/// <summary>
	/// 关卡-colosseum
	/// </summary>
	public const int CHAPTER_TYPE_SPECIAL=9;
	/// <summary>
	/// 关卡-英雄证明试炼
	/// </summary>
	public const int CHAPTER_TYPE_HERO_TEST=10;
	/// <summary>
	/// 连续战斗-未开启
	/// </summary>
	public const int ACTOR_CHAIN_CHALLENGE_STATUS_NOT_OPEN=-1;
	/// <summary>
	/// 连续战斗-开启
	/// </summary>
	public const int ACTOR_CHAIN_CHALLENGE_STATUS_OPEN=0;
	/// <summary>
	/// 连续战斗-通过
	/// </summary>
	public const int ACTOR_CHAIN_CHALLENGE_STATUS_PASS=1;
	
	/// <summary>
	/// 关中战斗, 关中战斗场地-未开启
	/// </summary>
	public const int ACTOR_CHAPTER_STATUS_NOT_OPEN=-1;
	/// <summary>
	/// 关中战斗, 关中战斗场地-开启
	/// </summary>
	public const int ACTOR_CHAPTER_STATUS_OPEN=0;
	/// <summary>
	/// 关中战斗, 关中战斗场地-通过
	/// </summary>
	public const int ACTOR_CHAPTER_STATUS_PASS=1;
	
	/// <summary>
	/// 场地-未激活
	/// </summary>
	public const int ACTOR_SITE_STATUS_NOT_OPEN=-1;
	/// <summary>
	/// 场地-已激活
	/// </summary>
	public const int ACTOR_SITE_STATUS_OPEN=0;
	/// <summary>
	/// 场地-已通过
	/// </summary>
	public const int ACTOR_SITE_STATUS_PASS=1;
	
	/// <summary>
	/// 战斗角色类型-敌人
	/// </summary>
	public const int COMBAT_ROLE_TYPE_ENEMY=1;
	/// <summary>
	/// 战斗角色类型-英雄
	/// </summary>
	public const int COMBAT_ROLE_TYPE_HERO=2;
	/// <summary>
	/// 战斗角色类型-障碍物
	/// </summary>
	public const int COMBAT_ROLE_TYPE_BLOCK=3;
	/// <summary>
	/// 签到状态-未开始
	/// </summary>
	public const int CHECKIN_STATUS_CANNOTCHECKED = -1;
	/// <summary>
	/// 签到状态-已签到
	/// </summary>
	public const int CHECKIN_STATUS_CHECKING = 0;
	/// <summary>
	/// 签到状态-可签到
	/// </summary>
	public const int CHECKIN_STATUS_CHECKED = 1;
	
	/// <summary>
	/// 角色小尺寸
	/// </summary>
	public const float ROLE_SMALL_SCALE = 0.3f;
	/// <summary>
	/// 角色大尺寸
	/// </summary>
	public const float ROLE_BIG_SCALE = 0.45f;
	/// <summary>
	/// 行数
	/// </summary>
	public const byte ROWS = 8;
	/// <summary>
	/// 列数
	/// </summary>
	public const byte COLS = 6;
	/// <summary>
	/// 方块宽度
	/// </summary>
	public const byte TILE_WIDTH = 180;
	/// <summary>
	/// 方块高度
	/// </summary>
	public const byte TILE_HEIGHT = 180;
	/// <summary>
	/// 角色移动消耗时间
	/// </summary>
	public const float ROLE_MOVE_DURATION = 0.2f;
	/// <summary>
	/// Sentinel for no state, one below ROLE_STATE_GREY so that the valid states run 0 to 6.
	/// </summary>
	public const int ROLE_STATE_NULL=-1;
	/// <summary>
	/// 角色状态-灰色
	/// </summary>
	public const int ROLE_STATE_GREY=0;
	/// <summary>
	/// 角色状态-可用
	/// </summary>
	public const int ROLE_STATE_ENABLE=1;
	/// <summary>
	/// 角色状态-帮助
	/// </summary>
	public const int ROLE_STATE_HELP=2;
	/// <summary>
	/// 角色状态-攻击
	/// </summary>
	public const int ROLE_STATE_ATTACK=3;
	/// <summary>
	/// 角色状态-交换
	/// </summary>
	public const int ROLE_STATE_SWAP=4;
	/// <summary>
	/// 角色状态-选中
	/// </summary>
	public const int ROLE_STATE_SELECTED=5;
	/// <summary>
	/// 角色状态-大招
	/// </summary>
	public const int ROLE_STATE_SPECIAL=6;
	/// <summary>
	/// 方块类型--无
	/// </summary>
	public const int TILE_TYPE_NULL=0;
	/// <summary>
	/// 方块类型--可移动
	/// </summary>
	public const int TILE_TYPE_REACHABLE=4;
	/// <summary>
	/// 方块类型--可攻击
	/// </summary>
	public const int TILE_TYPE_HITTABLE=5;
	/// <summary>
	/// 方块类型--可辅助
	/// </summary>
	public const int TILE_TYPE_SUPPORTABLE=6;
	/// <summary>
	/// 方块类型--攻击目标
	/// </summary>
	public const int TILE_TYPE_HITTARGET=7;
	/// <summary>
	/// 方块类型--辅助目标
	/// </summary>
	public const int TILE_TYPE_SUPPORTTARGET=8;
	/// <summary>
	/// 方块类型--操作角色
	/// </summary>
	public const int TILE_TYPE_OWNER=9;
	/// <summary>
	/// 方块类型--前方角色
	/// </summary>
	public const int TILE_TYPE_HADROLE_1=10;
	/// <summary>
	/// 方块类型--后方角色
	/// </summary>
	public const int TILE_TYPE_HADROLE_2=11;
	/// <summary>
	/// 方块类型--可移动2
	/// </summary>
	public const int TILE_TYPE_REACHABLEEX=12;
	/// <summary>
	/// 动画-起始
	/// </summary>
	public const int PRO_STATE_BEGIN = 1;
	/// <summary>
	/// 动画-循环
	/// </summary>
	public const int PRO_STATE_LOOP = 2;
	/// <summary>
	/// 动画-走动
	/// </summary>
	public const int PRO_STATE_WALK = 3;
	/// <summary>
	/// 动画-攻击第1个准备
	/// </summary>
	public const int PRO_STATE_HIT_READY = 4;
	/// <summary>
	/// 动画-攻击第1个
	/// </summary>
	public const int PRO_STATE_HIT = 5;
	/// <summary>
	/// 动画-攻击第1个结束
	/// </summary>
	public const int PRO_STATE_HIT_END = 6;
	/// <summary>
	/// 动画-状态-攻击第二个动作1
	/// </summary>
	public const int PRO_STATE_ATTACKING_1 = 7;
	/// <summary>
	/// 动画-状态-攻击第二个动作2
	/// </summary>
	public const int PRO_STATE_ATTACKING_2 = 8;
	/// <summary>
	/// 完成击中动作
	/// </summary>
	public const int PRO_STATE_HIT_COMPLETED = 9;
	/// <summary>
	/// 完成受伤动作
	/// </summary>
	public const int PRO_STATE_HURT_COMPLETED = 10;
	/// <summary>
	/// 完成死亡动作
	/// </summary>
	public const int PRO_STATE_DIE_COMPLETED = 11;
	/// <summary>
	/// 移动类型-虚空
	/// </summary>
	public const int MOVE_TYPE_JUMP = 3;
	/// <summary>
	/// 移动类型-上移
	/// </summary>
	public const int MOVE_TYPE_PARALLEL = 4;
	/// <summary>
	/// 动画-站立
	/// </summary>
	public const string ANIMATION_STAND = "stand";
	/// <summary>
	/// 动画-站立-循环
	/// </summary>
	public const string ANIMATION_STAND_LOOP = "stand_loop";
	/// <summary>
	/// 动画-普通攻击
	/// </summary>
	public const string ANIMATION_ATTACK = "attack";
	/// <summary>
	/// 动画-普通攻击-结束
	/// </summary>
	public const string ANIMATION_ATTACK_END = "attack_end";
	/// <summary>
	/// 动画-技能
	/// </summary>
	public const string ANIMATION_SKILL = "skill";
	/// <summary>
	/// 动画-技能-循环
	/// </summary>
	public const string ANIMATION_SKILL_LOOP = "skill_loop";
	/// <summary>
	/// 动画-技能-移动
	/// </summary>
	public const string ANIMATION_SKILL_WALK = "skill_walk";
	/// <summary>
	/// 动画-技能-结束
	/// </summary>
	public const string ANIMATION_SKILL_END = "skill_end";
	/// <summary>
	/// 动画-受伤
	/// </summary>
	public const string ANIMATION_HURT = "hurt";
	/// <summary>
	/// 动画-技能1
	/// </summary>
	public const string ANIMATION_PREPARE = "skill_1";
	/// <summary>
	/// 动画-技能1循环
	/// </summary>
	public const string ANIMATION_PREPARE_LOOP = "skill_1_loop";
	/// <summary>
	/// 动画-普通攻击-攻击者
	/// </summary>
	public const string ANIMATION_ATTACK_WALK = "attack_walk";
	/// <summary>
	/// 动画-普通攻击第一次攻击-攻击者准备
	/// </summary>
	public const string ANIMATION_ATTACK_1_READY = "attack_1_ready";
	/// <summary>
	/// 动画-普通攻击第二次攻击-攻击者准备
	/// </summary>
	public const string ANIMATION_ATTACK_2_READY = "attack_2_ready";
	/// <summary>
	/// 动画-普通攻击第一次攻击-攻击者执行
	/// </summary>
	public const string ANIMATION_ATTACK_1 = "attack_1";
	/// <summary>
	/// 动画-普通攻击第二次攻击-攻击者执行
	/// </summary>
	public const string ANIMATION_ATTACK_2 = "attack_2";
	/// <summary>
	/// 战斗事件类型-第一次攻击准备完成
	/// </summary>
	public const int COMBAT_EVENT_ATTACK_1_READY_COMPLETED = 15;
	/// <summary>
	/// 战斗事件类型-第二次攻击准备完成
	/// </summary>
	public const int COMBAT_EVENT_ATTACK_2_READY_COMPLETED = 16;
	/// <summary>
	/// 战斗事件类型-第一次攻击完成
	/// </summary>
	public const int COMBAT_EVENT_ATTACK_1_COMPLETED = 17;
	/// <summary>
	/// 战斗事件类型-第二次攻击完成
	/// </summary>
	public const int COMBAT_EVENT_ATTACK_2_COMPLETED = 18;
	/// <summary>
	/// 战斗事件类型-技能动作1执行完成
	/// </summary>
	public const int COMBAT_EVENT_TYPE_SKILL_1_COMPLETED=19;
	/// <summary>
	/// 动画-攻击结束帧
	/// </summary>
	public const string COMBAT_EVENT_ATTACK_POINT="attack_point";
	/// <summary>
	/// 战斗事件
	/// </summary>
	public const string COMBAT_EVENT="COMBAT_EVENT";
	/// <summary>
	/// 战斗事件类型-完成普通攻击
	/// </summary>
	public const int COMBAT_EVENT_TYPE_ATTACK_COMPLETED=1;
	
	/// <summary>
	/// 战斗事件类型-完成普通攻击准备
	/// </summary>
	public const int COMBAT_EVENT_TYPE_ATTACK_WALK_COMPLETED=2;
	/// <summary>
	/// 战斗事件类型-普通攻击执行
	/// </summary>
	public const int COMBAT_EVENT_TYPE_ATTACKING=3;
	/// <summary>
	/// 战斗事件类型-完成普通攻击结束
	/// </summary>
	public const int COMBAT_EVENT_TYPE_ATTACK_END_COMPLETED=4;
	/// <summary>
	/// 战斗事件类型-完成技能
	/// </summary>
	public const int COMBAT_EVENT_TYPE_SKILL_COMPLETED=5;
	/// <summary>
	/// 战斗事件类型-完成技能-循环
	/// </summary>
	public const int COMBAT_EVENT_TYPE_SKILL_LOOP_COMPLETED=6;
	/// <summary>
	/// 战斗事件类型-完成技能-攻击准备
	/// </summary>
	public const int COMBAT_EVENT_TYPE_SKILL_WALK_COMPLETED=7;
	/// <summary>
	/// 战斗事件类型-完成技能结束
	/// </summary>
	public const int COMBAT_EVENT_TYPE_SKILL_END_COMPLETED=8;
	/// <summary>
	/// 战斗事件类型-开始受伤
	/// </summary>
	public const int COMBAT_EVENT_TYPE_HURT_START=9;
	/// <summary>
	/// 战斗事件类型-受伤执行
	/// </summary>
	public const int COMBAT_EVENT_TYPE_HURTING=10;
	/// <summary>
	/// 战斗事件类型-完成受伤
	/// </summary>
	public const int COMBAT_EVENT_TYPE_HURT_COMPLETED=11;
	/// <summary>
	/// 战斗事件类型-开始死亡
	/// </summary>
	public const int COMBAT_EVENT_TYPE_DIE_START=12;
	/// <summary>
	/// 战斗事件类型-死亡执行
	/// </summary>
	public const int COMBAT_EVENT_TYPE_DYING=13;
	/// <summary>
	/// 战斗事件-完成死亡
	/// </summary>
	public const int COMBAT_EVENT_TYPE_DIE_COMPLETED=14;
	
	/// <summary>
	/// 动作buff-无
	/// </summary>
	public const int ATK_BUFF_STATE_LOSE=-1;
	/// <summary>
	/// 动作buff-初始态
	/// </summary>
	public const int ATK_BUFF_STATE_NONE=0;
	/// <summary>
	/// 动作buff-增益态
	/// </summary>
	public const int ATK_BUFF_STATE_ADD=1;
	/// <summary>
	/// 速度buff-无
	/// </summary>
	public const int SPEED_BUFF_STATE_LOSE=-1;
	/// <summary>
	/// 速度buff-初始态
	/// </summary>
	public const int SPEED_BUFF_STATE_NONE=0;
	/// <summary>
	/// 速度buff-增益态
	/// </summary>
	public const int SPEED_BUFF_STATE_ADD=1;
	/// <summary>
	/// 移动buff-无
	/// </summary>
	public const int MOVE_BUFF_STATE_LOSE=-1;
	/// <summary>
	/// 移动buff-初始态
	/// </summary>
	public const int MOVE_BUFF_STATE_NONE=0;
	/// <summary>
	/// 移动buff-增益态
	/// </summary>
	public const int MOVE_BUFF_STATE_ADD=1;
	/// <summary>
	/// 英雄星级-三星
	/// </summary>
	public const int HERO_STAR_LEVEL_THREE=3;
	/// <summary>
	/// 英雄星级-四星
	/// </summary>
	public const int HERO_STAR_LEVEL_FOUR=4;
	/// <summary>
	/// 英雄星级-五星
	/// </summary>
	public const int HERO_STAR_LEVEL_FIVE=5;
	/// <summary>
	/// 角色属性-体力
	/// </summary>
	public const int ROLE_ATTRIBUTE_TYPE_STAMINA=2;
	/// <summary>
	/// 角色属性-生命
	/// </summary>
	public const int ROLE_ATTRIBUTE_TYPE_HP=11;
	/// <summary>
	/// 角色属性-攻击
	/// </summary>
	public const int ROLE_ATTRIBUTE_TYPE_ATK=12;
	/// <summary>
	/// 角色属性-速度
	/// </summary>
	public const int ROLE_ATTRIBUTE_TYPE_SPD=13;
	/// <summary>
	/// 角色属性-概率
	/// </summary>
	public const int ROLE_ATTRIBUTE_TYPE_PHY=14;
	/// <summary>
	/// 角色属性-精神
	/// </summary>
	public const int ROLE_ATTRIBUTE_TYPE_MAG=15;
	/// <summary>
	/// 角色属性-技能点数
	/// </summary>
	public const int ROLE_ATTRIBUTE_TYPE_SKILL_POINT=16;
	/// <summary>
	/// 角色属性-经验
	/// </summary>
	public const int ROLE_ATTRIBUTE_TYPE_EXP=17;
	/// <summary>
	/// 角色属性-等级
	/// </summary>
	public const int ROLE_ATTRIBUTE_TYPE_LEVEL=18;
	
	/// <summary>
	/// 英雄属性-攻击物理类型
	/// </summary>
	public const int HERO_ATTRIBUTE_TYPE_ATK_PHY=1;
	/// <summary>
	/// 英雄属性-攻击魔法类型
	/// </summary>
	public const int HERO_ATTRIBUTE_TYPE_ATK_MAG=7;
	/// <summary>
	/// 英雄属性-步兵移动类型
	/// </summary>
	public const int HERO_ATTRIBUTE_TYPE_INFANTRY=8;
	/// <summary>
	/// 英雄属性-骑兵移动类型
	/// </summary>
	public const int HERO_ATTRIBUTE_TYPE_CAVALRY=9;
	/// <summary>
	/// 英雄属性-飞行移动类型
	/// </summary>
	public const int HERO_ATTRIBUTE_TYPE_FLY=10;
	/// <summary>
	/// 英雄属性-重装移动类型
	/// </summary>
	public const int HERO_ATTRIBUTE_TYPE_ARMOR=11;
	/// <summary>
	/// 英雄技能-未解锁
	/// </summary>
	public const int ACTOR_HERO_SKILL_STATUS_LOCKED=0;
	/// <summary>
	/// 英雄技能-已解锁，不允许装备
	/// </summary>
	public const int ACTOR_HERO_SKILL_STATUS_UNLOCKED=1;
	/// <summary>
	/// 英雄技能-已学习
	/// </summary>
	public const int ACTOR_HERO_SKILL_STATUS_LEARNED=2;
	/// <summary>
	/// 英雄技能-已装备
	/// </summary>
	public const int ACTOR_HERO_SKILL_STATUS_EQUIPPED=3;
	
	/// <summary>
	/// 场地限制-步兵
	/// </summary>
	public const int SITE_MAP_ARMS_TYPE_INFANTRY=1;
	/// <summary>
	/// 场地限制-骑兵
	/// </summary>
	public const int SITE_MAP_ARMS_TYPE_CAVALRY=2;
	/// <summary>
	/// 场地限制-飞行
	/// </summary>
	public const int SITE_MAP_ARMS_TYPE_FLY=3;
	/// <summary>
	/// 场地限制-重装
	/// </summary>
	public const int SITE_MAP_ARMS_TYPE_ARMOR=4;
	
	/// <summary>
	/// 攻击类型1
	/// </summary>
	public const int ATTACK_TYPE_1=1;
	/// <summary>
	/// 攻击类型2
	/// </summary>
	public const int ATTACK_TYPE_2=2;
	/// <summary>
	/// 攻击类型3
	/// </summary>
	public const int ATTACK_TYPE_3=3;
	/// <summary>
	/// 攻击类型4
	/// </summary>
	public const int ATTACK_TYPE_4=4;
	
	/// <summary>
	/// 对话类型1
	/// </summary>
	public const int DIALOGUE_TYPE_1=1;
	/// <summary>
	/// 对话类型2
	/// </summary>
	public const int DIALOGUE_TYPE_2=2;
	/// <summary>
	/// 对话类型3
	/// </summary>
	public const int DIALOGUE_TYPE_3=3;
	/// <summary>
	/// 对话类型4
	/// </summary>
	public const int DIALOGUE_TYPE_4=4;
	
	/// <summary>
	/// 英雄属性-无色
	/// </summary>
	public const int HERO_ATTRIBUTE_COLOR_COMMON=0;
	/// <summary>
	/// 英雄属性-红色
	/// </summary>
	public const int HERO_ATTRIBUTE_COLOR_RED=1;
	/// <summary>
	/// 英雄属性-绿色
	/// </summary>
	public const int HERO_ATTRIBUTE_COLOR_GREEN=2;
	/// <summary>
	/// 英雄属性-蓝色
	/// </summary>
	public const int HERO_ATTRIBUTE_COLOR_BLUE=3;
	/// <summary>
	/// 英雄属性-无色
	/// </summary>
	public const int HERO_ATTRIBUTE_COLOR_COLORLESS=4;
	/// <summary>
	/// 英雄最高级
	/// </summary>
	public const int HERO_MAX_LEVEL=40;
	/// <summary>
	/// 英雄最高星级
	/// </summary>
	public const int HERO_MAX_STAR=5;
    /// <summary>
    /// 音效-背景
    /// </summary>
    public const string BGM_MAIN = "bgm_main";
    /// <summary>
    /// Background music asset names, looked up exactly as written. The prefixes are not uniform:
    /// BGM_SUMMON uses "audio_summon_bgm".
    /// </summary>
    public const string BGM_ENEMYTURN = "bgm_enemy_turn";
    public const string BGM_PLAYERTURN = "bgm_player_turn";
    public const string BGM_PLAYERCOMBAT ="bgm_playercombat";
    public const string BGM_SUMMON = "audio_summon_bgm";
    public const string BGM_LOGIN = "bgm_log_in";

    /// <summary>
    /// 音效-音效-UI- 按钮点击
    /// </summary>
    public const string SOUND_UI_CLICK = "ui_click";
    /// <summary>
    /// Button sound asset names with the "audio_fd_" prefix; ui_click above does not use that
    /// prefix.
    /// </summary>
    public const string SOUND_UI_BUTTON_BATTLE_START = "audio_fd_button_battlestart";
    /// <summary>
    /// 音效-音效-UI- 按钮点击-取消
    /// </summary>
    public const string SOUND_UI_BUTTON_CANCEL = "audio_fd_button_cancel";
    public const string SOUND_UI_BUTTON_CONFIRM = "audio_fd_button_confirm";
    /// <summary>
    /// 音效-UI-按钮-触摸
    /// </summary>
    public const string SOUND_UI_BUTTON_TOUCH = "audio_fd_button_touch";
    /// <summary>
    /// Level-up screen sounds; the asset names are case- and spelling-exact.
    /// </summary>
    public const string SOUND_UI_LEVEL_EXP = "audio_fd_level_exp";
    public const string SOUND_UI_LEVEL_UP = "audio_fd_level_up";
    public const string SOUND_UI_LEVEL_POINT = "audio_fd_level_point";
    public const string SOUND_UI_LEVEL_POINT_NONE = "audio_fd_level_point_none";
    public const string SOUND_UI_SUMMON_CLICK = "audio_fd_summon_click";
    /// <summary>
    /// RARITY maps to the four-star loop and COMMON to the three-star loop, while the *_STAR
    /// constants below are the end sounds for five, four and three stars.
    /// </summary>
    public const string SOUND_UI_SUMMON_RARITY = "audio_fd_summon_four_star_loop";
    public const string SOUND_UI_SUMMON_COMMON = "audio_fd_summon_three_star_loop";
    public const string SOUND_UI_SUMMON_START = "audio_fd_summon_start";
    /// <summary>
    /// The summon end sounds use "audio_summon_" and not "audio_fd_".
    /// </summary>
    public const string SOUND_UI_SUMMON_FIVE_STAR = "audio_summon_five_star_end";
    public const string SOUND_UI_SUMMON_FOUR_STAR = "audio_summon_four_star_end";
    public const string SOUND_UI_SUMMON_THREE_STAR = "audio_summon_three_star_end";
    /// <summary>
    /// Battle sound asset names; the constant names and the values are matched separately, so
    /// correct spelling in a constant name does not affect the asset it loads.
    /// </summary>
    public const string SOUND_BATTLE_PLAYER_CANCEL = "audio_fd_player_cancel";
    public const string SOUND_BATTLE_COMBAT_WIN = "audio_fd_battle_win";
    public const string SOUND_BATTLE_COMBAT_LOSE = "audio_fd_battle_lose";
    public const string SOUND_BATTLE_START = "audio_fd_battle_start";
    public const string SOUND_BATTLE_DIE="audio_fd_battle_die";
    public const string SOUND_BATTLE_HURT="audio_fd_battle_hurt";
    public const string SOUND_BATTLE_MOVE="audio_fd_battle_move";
    public const string SOUND_BATTLE_PARRY="audio_fd_battle_parry";
    /// <summary>
    /// Sounds for the numbered battle variant "1"; the value for READY is spelled as it stands and
    /// must match the asset name exactly.
    /// </summary>
    public const string SOUND_BATTLE_1_ENEMY_TURN = "audio_fd_battle_1_enemyturn";
    public const string SOUND_BATTLE_1_PLAYER_TURN = "audio_fd_battle_1_playerturn";
    public const string SOUND_BATTLE_1_MOVE = "audio_fd_battle_1_move";
    public const string SOUND_BATTLE_1_READY = "audio_fd_battle_1_reday";


    /// <summary>
    /// 任务类型-日常任务
    /// </summary>
    public const int TASK_TYPE_DAILY=1;
	/// <summary>
	/// 任务类型-主线任务
	/// </summary>
	public const int TASK_TYPE_MAIN=2;
	
	/// <summary>
	/// 任务状态-未待授受
	/// </summary>
	public const int TASK_STATUS_NONE=0;
	/// <summary>
	/// 任务状态-已授受
	/// </summary>
	public const int TASK_STATUS_ACCEPT=1;
	/// <summary>
	/// 任务状态-可领取
	/// </summary>
	public const int TASK_STATUS_COMPLETED=2;
	/// <summary>
	/// 任务状态-已领取
	/// </summary>
	public const int TASK_STATUS_AWARDED=3;
	/// <summary>
	/// 任务状态-已过期
	/// </summary>
	public const int TASK_STATUS_EXPIRED=4;

    /// <summary>
    /// Unlike every other member here, this is an instance field, so it exists only on a
    /// GameConstant object and reads GameData.actor.id when that object is constructed; the key
    /// keeps the actor id from that moment even if the actor changes later.
    /// </summary>
    public string PREFS_KEY = GameData.actor.id + "_unfinished_combat_report";
    /// <summary>
    /// 缓存数据-战斗连招动画
    /// </summary>
    public const string PREFS_KEY_COMBAT_ANIMATION = "prefs_key_combat_animation";
    /// <summary>
    /// 缓存数据-召唤数据
    /// </summary>
    public const string PREFS_KEY_LOCAL_SUMMON_DATA = "prefs_key_local_summon_data";
	/// <summary>
	/// 缓存数据-竞技场匹配
	/// </summary>
	public const string PREFS_KEY_LOCAL_ARENA_DATA = "prefs_key_local_arena_data";
	/// <summary>
	/// 附件状态-无
	/// </summary>
	public const int MAIL_ATTACHMENT_NON=0;
	/// <summary>
	/// 附件状态-可领取
	/// </summary>
	public const int MAIL_ATTACHMENT_AVAILABLE = 1;
	/// <summary>
	/// 附件状态-已领取
	/// </summary>
	public const int MAIL_ATTACHMENT_PICKED = 2;
	/// <summary>
	/// 邮件状态-未读
	/// </summary>
	public const int MAIL_STATUS_UNREAD = 0;
	/// <summary>
	/// 邮件状态-已读
	/// </summary>
	public const int MAIL_STATUS_READ = 1;
	/// <summary>
	/// 邮件状态-已删除
	/// </summary>
	public const int MAIL_STATUS_DELETED = 2;
	/// <summary>
	/// 竞技场状态
	/// </summary>
	public static int ACTOR_ARENA_STATUS_NOT_IN = 0;
	/// <summary>
	/// These arena states are static int fields, not const, so they can be reassigned at runtime
	/// and cannot be used as case labels in a switch; keep the values 0 to 4 in step with the
	/// server's arena status codes.
	/// </summary>
	public static int ACTOR_ARENA_STATUS_JOINED = 1;
	public static int ACTOR_ARENA_STATUS_SETTLING = 2;
	public static int ACTOR_ARENA_STATUS_SETTLED = 3;
	public static int ACTOR_ARENA_STATUS_AWARDED = 4;

    /// <summary>
    /// Static strings, not const, so they are read at runtime rather than inlined into callers;
    /// each value equals its field name.
    /// </summary>
    public static string HELP_SUMMON = "HELP_SUMMON";
    public static string HELP_LEVELUP = "HELP_LEVELUP";
    public static string HELP_RARITYUP = "HELP_RARITYUP";
    public static string HELP_MERGEUP = "HELP_MERGEUP";
    public static string HELP_ARENA = "HELP_ARENA";
	/// <summary>
	/// 动作-登录
	/// </summary>
	public const string ACTION_ENTER_SERVER="1";
	/// <summary>
	/// 动作- 升级
	/// </summary>
	public const string ACTION_LEVEL_UP="2";
	/// <summary>
	/// 动作- 新创角色
	/// </summary>
	public const string ACTION_CREATE_ROLE="3";
	/// <summary>
	/// 动作-热更新
	/// </summary>
	public const string ACTION_HOTUPDATE="hotupdate";
	/// <summary>
	/// 动作-热更新开始
	/// </summary>
	public const string ACTION_HOTUPDATE_START="hotupdate_start";
	/// <summary>
	/// 动作-热更新结果
	/// </summary>
	public const string ACTION_HOTUPDATE_RESULT="hotupdate_result";
	/// <summary>
	/// 动作-热更新结束
	/// </summary>
	public const string ACTION_HOTUPDATE_END_OK="hotupdate_end_ok";
	/// <summary>
	/// 动作-热更新结束
	/// </summary>
	public const string ACTION_HOTUPDATE_END_FAIL="hotupdate_end_fail";
	/// <summary>
	/// 动作-热更新结束
	/// </summary>
	public const string ACTION_HOTUPDATE_END_PASS="hotupdate_end_pass";
	/// <summary>
	/// 动作-解压
	/// </summary>
	public const string ACTION_UNCOMPRESS="uncompress";
	/// <summary>
	/// 动作-解压
	/// </summary>
	public const string ACTION_UNCOMPRESS_START="uncompress_start";
	/// <summary>
	/// 动作-解压
	/// </summary>
	public const string ACTION_UNCOMPRESS_END="uncompress_end";
	
	/// <summary>
	/// 动作-领取新手任务
	/// </summary>
	public const string ACTION_TASK_START="task_start";
	/// <summary>
	/// 动作-完成新手任务
	/// </summary>
	public const string ACTION_TASK_END="task_end";
	
	/// <summary>
	/// 动作- 1号新手战斗引导前几句话
	/// </summary>
	public const string ACTION_GUIDE_DIALOG_1="guide_dialog_1";
	/// <summary>
	/// 动作-1号新手战斗引导开始
	/// </summary>
	public const string ACTION_GUIDE_COMBAT_START_1="guide_combat_start_1";
	/// <summary>
	/// 动作-1号新手战斗引导结束
	/// </summary>
	public const string ACTION_GUIDE_COMBAT_END_1="guide_combat_end_1";
	/// <summary>
	/// 动作- 2号新手战斗引导前几句话
	/// </summary>
	public const string ACTION_GUIDE_DIALOG_2="guide_dialog_2";
	/// <summary>
	/// 动作-2号新手战斗引导开始
	/// </summary>
	public const string ACTION_GUIDE_COMBAT_START_2="guide_combat_start_2";
	/// <summary>
	/// 动作-2号新手战斗引导结束
	/// </summary>
	public const string ACTION_GUIDE_COMBAT_END_2="guide_combat_end_2";
	/// <summary>
	/// 动作-新手引导课程结束
	/// </summary>
	public const string ACTION_GUIDE_COURSE_END = "guide_course_end";
	/// <summary>
	/// 动作-支付取消
	/// </summary>
	public const string ACTION_PURCHASE_CANCELED="purchase_canceled";
	/// <summary>
	/// 动作-支付信息添加
	/// </summary>
	public const string ACTION_ADD_PAYMENT_INFO="add_payment_info";
	/// <summary>
	/// 动作-点击shop按钮
	/// </summary>
	public const string ACTION_TAP_SHOP_BUTTON="tap_shop_button";
	/// <summary>
	/// 动作-购买
	/// </summary>
	public const string ACTION_PURCHASED="purchased";
    /// <summary>
    /// Analytics action names sent as plain strings, following the same pattern as the ACTION_*
    /// constants above; a changed value is recorded as a different action.
    /// </summary>
    public const string LEVELS_ACHIEVED_C1S5 = "levels_achieved_c1s5";
    public const string LEVELS_ACHIEVED_C2S5 = "levels_achieved_c2s5";
    public const string LEVELS_ACHIEVED_C3S5 = "levels_achieved_c3s5";

}
