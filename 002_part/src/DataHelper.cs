/*
 * Loads every configuration table from CSV files under StreamingAssets into static dictionaries
 * and lists, and serves them to the row classes and views through lookups by id. Load reads the
 * tables in dependency order, parsing the named columns as numbers. It then links rows together:
 * skills into their categories, hero skill levels into their heroes, and sites, members, helps,
 * rewards and tips into groups. The row classes' computed properties call back into these getters,
 * so Load must have run before any of them is read; until then the Find-based getters return null
 * or an empty collection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The configuration tables, read once from StreamingAssets/data/&lt;table&gt;.csv (Load) and looked up
/// by id. Getters return null (or an empty collection) for an unknown id.
/// </summary>
public static class DataHelper
{
    /// <summary>
    /// Set only at the end of Load, so a Load that throws part way leaves it false and the next
    /// call reads everything again.
    /// </summary>
    private static bool _loaded;

    private static Dictionary<string, Resource> _resources;
    private static Dictionary<int, Currency> _currencies;
    private static Dictionary<int, Article> _articles;
    private static Dictionary<int, RoleWeapon> _roleWeapons;
    private static Dictionary<int, RoleArm> _roleArms;
    private static Dictionary<int, RoleEvolution> _roleEvolutions;
    private static Dictionary<int, RoleAttribute> _roleAttributes;
    private static Dictionary<int, Tag> _tags;
    private static Dictionary<int, RoleSkillCategory> _roleSkillCategories;
    private static Dictionary<int, RoleSkill> _roleSkills;
    private static Dictionary<int, Hero> _heroes;
    private static Dictionary<int, HeroExpRequire> _heroExpRequires;
    private static Dictionary<int, HeroLevelUp> _heroLevelUps;
    private static Dictionary<int, HeroAdvance> _heroAdvances;
    private static Dictionary<int, Enemy> _enemies;
    private static Dictionary<int, EnemyStar> _enemyStars;
    private static Dictionary<int, Chapter> _chapters;
    private static Dictionary<int, Site> _sites;
    /// <summary>
    /// Sites grouped by chapterId, then keyed by their sn within the chapter.
    /// </summary>
    private static Dictionary<int, Dictionary<int, Site>> _chapterSites;
    private static Dictionary<int, SiteMap> _siteMaps;
    private static Dictionary<int, List<CombatTeamMember>> _combatTeamMembers;
    /// <summary>
    /// Helps grouped by siteId, then keyed by combat round; a second row for the same site and
    /// round replaces the first.
    /// </summary>
    private static Dictionary<int, Dictionary<int, SiteHelp>> _siteHelps;
    private static List<SiteDialogue> _siteDialogues;
    private static Dictionary<int, Task> _tasks;
    private static Dictionary<int, List<Reward>> _rewards;
    /// <summary>
    /// Kept apart from _rewards and sorted by day, which the check_in read stores in rewardId.
    /// </summary>
    private static List<Reward> _checkInRewards;
    private static List<ArenaAward> _arenaAwards;
    private static List<ChainChallenge> _chainChallenges;
    private static Dictionary<string, List<HelpTip>> _helpTips;
    private static Dictionary<int, string> _errorMessages;
    private static List<ShopIap> _shopIaps;
    private static Dictionary<int, IapItem> _iapItems;
    private static Dictionary<int, SummonFocus> _summonFocuses;
    private static Dictionary<string, string> _configs;

    /// <summary>
    /// Reads every table; a second call does nothing unless force is true.
    /// </summary>
    public static void Load(bool force)
    {
        // With force, every table is read again and each collection is replaced by a new one, so
        // collections a caller fetched earlier keep the old data.
        if (_loaded && !force)
        {
            return;
        }
        // No column of resource is parsed as Int32.
        _resources = ToMap(Read<Resource>("resource"), r => r.code);
        _currencies = ToMap(Read<Currency>("currency", "id"), c => c.id);
        _articles = ToMap(Read<Article>("article", "id", "type"), a => a.id);
        // Weapon and colour are packed into one key: weapon 3, colour 2 gives 302. Keys stay
        // distinct only while colour is between 0 and 99.
        _roleWeapons = ToMap(Read<RoleWeapon>("role_weapon", "weapon", "color", "attackType", "attackRange"), w => w.weapon * 100 + w.color);
        _roleArms = ToMap(Read<RoleArm>("role_arm", "id", "moveRange"), a => a.id);
        _roleEvolutions = ToMap(Read<RoleEvolution>("role_evolution", "id"), e => e.id);
        _roleAttributes = ToMap(Read<RoleAttribute>("role_attribute", "id"), a => a.id);
        _tags = ToMap(Read<Tag>("tag", "id"), t => t.id);

        _roleSkillCategories = ToMap(Read<RoleSkillCategory>("role_skill_category", "id", "skillType"), c => c.id);
        _roleSkills = ToMap(Read<RoleSkill>("role_skill", "id", "categoryId", "level", "skillType", "hp", "atk", "power", "def", "res",
            "spd", "cd", "range", "sp"), s => s.id);
        // Runs after both tables are read: each skill is stored in its category's skills under its
        // level. Every categoryId must have a category row, or the dictionary indexer throws
        // KeyNotFoundException and Load stops.
        foreach (RoleSkill skill in _roleSkills.Values)
        {
            _roleSkillCategories[skill.categoryId].skills[skill.level] = skill;
        }

        _heroes = ToMap(Read<Hero>("hero", "id", "weapon", "arm", "color", "evolution", "hp", "atk", "spd", "def", "res",
            "hpGrow", "atkGrow", "spdGrow", "defGrow", "resGrow"), h => h.id);
        // Each hero_skill row links a hero to a skill. Rows are grouped into one HeroSkill per
        // skill category of that hero, created on first use, and keyed within it by skillId. Needs
        // _roleSkills and _heroes already loaded, and every skillId and heroId in the file must
        // exist in them.
        foreach (HeroSkillLevel level in Read<HeroSkillLevel>("hero_skill", "heroId", "skillId", "requiredStar"))
        {
            RoleSkill skill = _roleSkills[level.skillId];
            // Taken from the skill row, so each level entry carries its skill's level.
            level.skillLevel = skill.level;
            Dictionary<int, HeroSkill> heroSkills = _heroes[level.heroId].heroSkills;
            HeroSkill heroSkill;
            if (!heroSkills.TryGetValue(skill.categoryId, out heroSkill))
            {
                heroSkill = new HeroSkill();
                heroSkill.categoryId = skill.categoryId;
                heroSkills[skill.categoryId] = heroSkill;
            }
            heroSkill.skills[level.skillId] = level;
        }
        _heroExpRequires = ToMap(Read<HeroExpRequire>("hero_exp_require", "level", "cumulativeExpRequired"), e => e.level);
        _heroLevelUps = ToMap(Read<HeroLevelUp>("hero_level_up", "color", "consumeArticle"), l => l.color);
        _heroAdvances = ToMap(Read<HeroAdvance>("hero_advance", "star"), a => a.star);

        _enemies = ToMap(Read<Enemy>("enemy", "id", "roleType", "weapon", "arm", "color"), e => e.id);
        // Packed as enemyId * 100 + star, the same key GetEnemyStar builds: enemy 12 at star 3
        // gives 1203, so star must stay between 0 and 99.
        _enemyStars = ToMap(Read<EnemyStar>("enemy_star", "enemyId", "star", "hp", "atk", "spd", "def", "res",
            "hpGrow", "atkGrow", "spdGrow", "defGrow", "resGrow", "skillAmount"), s => s.enemyId * 100 + s.star);

        _chapters = ToMap(Read<Chapter>("chapter", "id", "chapterType", "sn", "worldId"), c => c.id);
        _sites = ToMap(Read<Site>("site", "id", "chapterId", "sn", "siteType", "consumeStamina", "defenderTeamId", "siteMapId",
            "roundLimit", "rewardId", "diff"), s => s.id);
        // Built from _sites after it is read; a second site with the same chapterId and sn
        // replaces the first.
        _chapterSites = new Dictionary<int, Dictionary<int, Site>>();
        foreach (Site site in _sites.Values)
        {
            GetOrAdd(_chapterSites, site.chapterId)[site.sn] = site;
        }
        _siteMaps = ToMap(Read<SiteMap>("site_map", "id", "width", "height"), m => m.id);
        _combatTeamMembers = new Dictionary<int, List<CombatTeamMember>>();
        // Members keep the order in which the loader reports them inside each team.
        foreach (CombatTeamMember member in Read<CombatTeamMember>("combat_team_member", "teamId", "enemyId", "instanceId", "level",
            "star", "grade", "x", "y"))
        {
            GetOrAdd(_combatTeamMembers, member.teamId).Add(member);
        }
        _siteHelps = new Dictionary<int, Dictionary<int, SiteHelp>>();
        foreach (SiteHelp help in Read<SiteHelp>("site_help", "siteId", "round"))
        {
            GetOrAdd(_siteHelps, help.siteId)[help.round] = help;
        }
        // Kept as one list and filtered per request by GetSiteDialogues. List.Sort is not stable,
        // so lines sharing an sn may come out in any order.
        _siteDialogues = Read<SiteDialogue>("site_dialogue", "siteId", "type", "sn");
        _siteDialogues.Sort((a, b) => a.sn.CompareTo(b.sn));

        _tasks = ToMap(Read<Task>("task", "id", "type", "progressRequirement", "rewardId"), t => t.id);
        _rewards = new Dictionary<int, List<Reward>>();
        // Reward rows sharing a rewardId form one group: three rows with rewardId 7 make
        // GetRewards(7) return those three.
        foreach (Reward reward in Read<Reward>("reward", "rewardId", "targetType", "targetId", "amount"))
        {
            GetOrAdd(_rewards, reward.rewardId).Add(reward);
        }
        // A check-in row is a reward whose group id is its day.
        Dictionary<string, CsvColumn> checkInColumns = Columns("targetType", "targetId", "amount");
        // The day column is parsed as Int32 into rewardId; these rows go only to _checkInRewards,
        // so GetRewards never returns them.
        checkInColumns["day"] = new CsvColumn("rewardId", CsvColumn.ToInt32);
        _checkInRewards = Read<Reward>("check_in", checkInColumns);
        // Sorting by day puts day 1 first, the order GetCheckInRewards relies on.
        _checkInRewards.Sort((a, b) => a.rewardId.CompareTo(b.rewardId));
        _arenaAwards = Read<ArenaAward>("arena_award", "id", "tier", "minScore", "maxScore", "minRank", "maxRank",
            "minPercent", "maxPercent", "rewardId");
        _chainChallenges = Read<ChainChallenge>("chain_challenge", "id", "model");

        _helpTips = new Dictionary<string, List<HelpTip>>();
        // Rows are grouped by their type text first, and each group is sorted by sn only once all
        // rows are in.
        foreach (HelpTip tip in Read<HelpTip>("help_tip", "sn"))
        {
            GetOrAdd(_helpTips, tip.type).Add(tip);
        }
        foreach (List<HelpTip> tips in _helpTips.Values)
        {
            tips.Sort((a, b) => a.sn.CompareTo(b.sn));
        }
        _errorMessages = new Dictionary<int, string>();
        // Read as raw string rows with no typed columns. The code must be a decimal integer or
        // int.Parse throws and Load stops, and a repeated code keeps the last message.
        foreach (Dictionary<string, string> row in Read<Dictionary<string, string>>("error_message", Columns()))
        {
            _errorMessages[int.Parse(row["code"])] = row["message"];
        }
        _configs = new Dictionary<string, string>();
        // Same raw row form; the last row for a key wins.
        foreach (Dictionary<string, string> row in Read<Dictionary<string, string>>("config", Columns()))
        {
            _configs[row["key"]] = row["value"];
        }

        // Amount, bonus and the two times are parsed as 64-bit values through ToInt64, while id,
        // sn and iapType stay Int32.
        Dictionary<string, CsvColumn> iapColumns = Columns("id", "sn", "iapType");
        foreach (string column in new string[] { "amount", "bonus", "startTime", "endTime" })
        {
            iapColumns[column] = new CsvColumn(ToInt64);
        }
        _shopIaps = Read<ShopIap>("shop_iap", iapColumns);
        _iapItems = ToMap(Read<IapItem>("iap_item", "id", "amount"), i => i.id);
        Dictionary<string, CsvColumn> focusColumns = Columns("id", "gold");
        // Start and end times are parsed as 64-bit values, like the shop ones.
        focusColumns["startTime"] = new CsvColumn(ToInt64);
        focusColumns["endTime"] = new CsvColumn(ToInt64);
        _summonFocuses = ToMap(Read<SummonFocus>("summon_focus", focusColumns), f => f.id);

        // Reached only when every table was read without throwing.
        _loaded = true;
    }

    /// <summary>
    /// The text styles (text_style), which every UIText needs, so the start reads them before the
    /// other tables. No font files ship with this build, so every style uses the factory's system
    /// font.
    /// </summary>
    public static void LoadTextStyles()
    {
        TextStyleFactory factory = TextStyleFactory.GetInstance();
        factory.SetFonts(new Dictionary<int, Font>());
        factory.SetStyles(ToMap(Read<TextStyle>("text_style", "fontId", "fontSize"), s => s.code));
        UIText.textStyleFactory = factory;
    }

    public static Resource GetResource(string resourceCode)
    {
        // A null code becomes the empty string first, because Dictionary throws on a null key.
        return Find(_resources, resourceCode ?? string.Empty);
    }

    public static Currency GetCurrency(int currencyId)
    {
        return Find(_currencies, currencyId);
    }

    public static Article GetArticle(int articleId)
    {
        return Find(_articles, articleId);
    }

    public static RoleWeapon GetRoleWeapon(int weapon, int color)
    {
        // Builds the same packed key as Load: GetRoleWeapon(3, 2) looks up 302.
        return Find(_roleWeapons, weapon * 100 + color);
    }

    public static RoleArm GetRoleArm(int arm)
    {
        return Find(_roleArms, arm);
    }

    public static RoleEvolution GetRoleEvolution(int evolution)
    {
        return Find(_roleEvolutions, evolution);
    }

    public static RoleAttribute GetRoleAttribute(int attributeId)
    {
        return Find(_roleAttributes, attributeId);
    }

    public static Tag GetTag(int tagId)
    {
        return Find(_tags, tagId);
    }

    public static RoleSkill GetRoleSkill(int skillId)
    {
        return Find(_roleSkills, skillId);
    }

    /// <summary>
    /// The skills of the given ids, in order (an empty list for null).
    /// </summary>
    public static List<RoleSkill> GetRoleSkills(int[] skillIds)
    {
        List<RoleSkill> skills = new List<RoleSkill>();
        if (skillIds != null)
        {
            foreach (int id in skillIds)
            {
                // An unknown id adds a null entry rather than being skipped, so the list always
                // has one entry per id.
                skills.Add(GetRoleSkill(id));
            }
        }
        return skills;
    }

    public static RoleSkillCategory GetRoleSkillCategory(int categoryId)
    {
        return Find(_roleSkillCategories, categoryId);
    }

    public static Dictionary<int, RoleSkillCategory> GetRoleSkillCategories()
    {
        // Returns the stored dictionary itself, so a caller's change to it changes the table until
        // the next Load.
        return _roleSkillCategories;
    }

    public static Hero GetHero(int heroId)
    {
        return Find(_heroes, heroId);
    }

    public static HeroExpRequire GetHeroExpRequire(int level)
    {
        return Find(_heroExpRequires, level);
    }

    public static HeroLevelUp GetHeroLevelUp(int color)
    {
        return Find(_heroLevelUps, color);
    }

    public static HeroAdvance GetHeroAdvance(int star)
    {
        return Find(_heroAdvances, star);
    }

    public static Enemy GetEnemy(int enemyId)
    {
        return Find(_enemies, enemyId);
    }

    /// <summary>
    /// Every enemy keyed by id (the training tower draws its enemies from them).
    /// </summary>
    public static Dictionary<int, Enemy> GetEnemies()
    {
        return _enemies;
    }

    /// <summary>
    /// Null when the enemy has no row for that star.
    /// </summary>
    public static EnemyStar GetEnemyStar(int enemyId, int star)
    {
        return Find(_enemyStars, enemyId * 100 + star);
    }

    public static Chapter GetChapter(int chapterId)
    {
        return Find(_chapters, chapterId);
    }

    /// <summary>
    /// Every chapter keyed by id (the chapter lists filter them by type and world).
    /// </summary>
    public static Dictionary<int, Chapter> GetChapters()
    {
        return _chapters;
    }

    public static Site GetSite(int siteId)
    {
        return Find(_sites, siteId);
    }

    /// <summary>
    /// The sites of a chapter keyed by site sn (1..n).
    /// </summary>
    public static Dictionary<int, Site> GetChapterSites(int chapterId)
    {
        // An unknown chapter gives a new empty dictionary on each call, so filling it does not
        // alter the table.
        return Find(_chapterSites, chapterId) ?? new Dictionary<int, Site>();
    }

    public static SiteMap GetSiteMap(int siteMapId)
    {
        return Find(_siteMaps, siteMapId);
    }

    public static List<CombatTeamMember> GetCombatTeamMembers(int teamId)
    {
        return Find(_combatTeamMembers, teamId) ?? new List<CombatTeamMember>();
    }

    /// <summary>
    /// The help keys of a site keyed by combat round.
    /// </summary>
    public static Dictionary<int, SiteHelp> GetSiteHelps(int siteId)
    {
        return Find(_siteHelps, siteId) ?? new Dictionary<int, SiteHelp>();
    }

    /// <summary>
    /// The dialogue lines of a site for one dialogue type, in sn order.
    /// </summary>
    public static List<SiteDialogue> GetSiteDialogues(int siteId, int type)
    {
        // FindAll keeps list order, so the result follows the sn sort from Load; no match gives an
        // empty list.
        return _siteDialogues.FindAll(d => d.siteId == siteId && d.type == type);
    }

    public static Task GetTask(int taskId)
    {
        return Find(_tasks, taskId);
    }

    public static List<Reward> GetRewards(int rewardId)
    {
        // When found, the stored list itself is returned, so a caller's change to it stays in the
        // table; an unknown id gives a new empty list.
        return Find(_rewards, rewardId) ?? new List<Reward>();
    }

    /// <summary>
    /// The 30 check-in rewards, day 1 first (Reward.rewardId holds the day).
    /// </summary>
    public static List<Reward> GetCheckInRewards()
    {
        return _checkInRewards;
    }

    public static List<ArenaAward> GetArenaAwards()
    {
        return _arenaAwards;
    }

    public static List<ChainChallenge> GetChainChallenges()
    {
        return _chainChallenges;
    }

    /// <summary>
    /// The pages of a help type in sn order.
    /// </summary>
    public static List<HelpTip> GetHelpTipByType(string helpType)
    {
        return Find(_helpTips, helpType) ?? new List<HelpTip>();
    }

    /// <summary>
    /// The text of a server error code, or null when the code is unknown.
    /// </summary>
    public static string GetErrorMessage(int errorCode)
    {
        return Find(_errorMessages, errorCode);
    }

    public static List<ShopIap> GetShopIaps()
    {
        return _shopIaps;
    }

    public static IapItem GetIapItem(int gameOptionId)
    {
        return Find(_iapItems, gameOptionId);
    }

    public static SummonFocus GetSummonFocus(int focusId)
    {
        return Find(_summonFocuses, focusId);
    }

    public static Dictionary<int, SummonFocus> GetSummonFocuses()
    {
        return _summonFocuses;
    }

    /// <summary>
    /// A value of the settings table (read through ConfigValue).
    /// </summary>
    public static string GetConfig(string key)
    {
        return Find(_configs, key);
    }

    /// <summary>
    /// "1;2;3" -> {1, 2, 3}; an empty cell gives an empty array.
    /// </summary>
    public static int[] ToIntArray(string value, char separator = ';')
    {
        // Null and empty both give an empty array. Each piece must parse as an int: "1;;2" or a
        // trailing separator yields an empty piece and int.Parse throws FormatException.
        if (string.IsNullOrEmpty(value))
        {
            return new int[0];
        }
        return Array.ConvertAll(value.Split(separator), int.Parse);
    }

    /// <summary>
    /// "51:10;52:1" -> [(51, 10), (52, 1)].
    /// </summary>
    public static List<ObjectValue<int>> ToIdValues(string value)
    {
        // Returns a new list even for empty input.
        List<ObjectValue<int>> idValues = new List<ObjectValue<int>>();
        if (string.IsNullOrEmpty(value))
        {
            return idValues;
        }
        foreach (string item in value.Split(';'))
        {
            // Each item is split on ':' and its first two numbers kept: "1:2:3" gives (1, 2),
            // while an item without ':' has no second number and reading pair[1] throws.
            int[] pair = ToIntArray(item, ':');
            idValues.Add(new ObjectValue<int>(pair[0], pair[1]));
        }
        return idValues;
    }

    /// <summary>
    /// Used for the long columns: empty or non-numeric text becomes 0 instead of failing, and the
    /// value is returned boxed as a long.
    /// </summary>
    private static object ToInt64(string value)
    {
        long result;
        return long.TryParse(value, out result) ? result : 0L;
    }

    /// <summary>
    /// Every name given is parsed as Int32; Load then adds or replaces entries for the long and
    /// renamed columns.
    /// </summary>
    private static Dictionary<string, CsvColumn> Columns(params string[] intColumns)
    {
        Dictionary<string, CsvColumn> columns = new Dictionary<string, CsvColumn>();
        foreach (string column in intColumns)
        {
            columns[column] = new CsvColumn(CsvColumn.ToInt32);
        }
        return columns;
    }

    private static List<T> Read<T>(string table, params string[] intColumns) where T : class
    {
        return Read<T>(table, Columns(intColumns));
    }

    private static List<T> Read<T>(string table, Dictionary<string, CsvColumn> columns) where T : class
    {
        List<T> rows = new List<T>();
        // One CSV per table under StreamingAssets/data; rows are added in the order CsvBaseLoader
        // reports them through the callback.
        string path = Application.streamingAssetsPath + "/data/" + table + ".csv";
        new CsvBaseLoader().ReadCsv<T>(path, columns, item => rows.Add(item));
        return rows;
    }

    /// <summary>
    /// Later rows overwrite earlier ones with the same key, so of two rows with id 5 only the last
    /// remains.
    /// </summary>
    private static Dictionary<K, T> ToMap<K, T>(List<T> list, Func<T, K> key)
    {
        Dictionary<K, T> map = new Dictionary<K, T>();
        foreach (T item in list)
        {
            map[key(item)] = item;
        }
        return map;
    }

    /// <summary>
    /// Creates and stores an empty value the first time a key is seen, so grouping loops can add to
    /// the result at once.
    /// </summary>
    private static V GetOrAdd<K, V>(Dictionary<K, V> map, K key) where V : new()
    {
        V value;
        if (!map.TryGetValue(key, out value))
        {
            value = new V();
            map[key] = value;
        }
        return value;
    }

    /// <summary>
    /// A null map, as before Load, or a missing key gives default(V), which is null for the row
    /// types and strings.
    /// </summary>
    private static V Find<K, V>(Dictionary<K, V> map, K key)
    {
        V value;
        return map != null && map.TryGetValue(key, out value) ? value : default(V);
    }
}
