// Stand-in of the game's servers: the configuration tables the servers share with the client
// (StreamingAssets/data/*.csv, copied to data/ beside the program), read by column name into the
// catalog the game rules use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace ServerStandIn
{
    /// <summary>One CSV file: rows of column name -> cell text.</summary>
    public class Table
    {
        public readonly List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();

        public static Table Read(string dir, string name)
        {
            Table table = new Table();
            List<List<string>> lines = Parse(File.ReadAllText(Path.Combine(dir, name + ".csv")));
            if (lines.Count == 0)
            {
                return table;
            }
            List<string> header = lines[0];
            foreach (List<string> line in lines.Skip(1))
            {
                if (line.All(string.IsNullOrEmpty))
                {
                    continue;
                }
                Dictionary<string, string> row = new Dictionary<string, string>();
                for (int i = 0; i < header.Count; i++)
                {
                    row[header[i].Trim()] = i < line.Count ? line[i] : string.Empty;
                }
                table.rows.Add(row);
            }
            return table;
        }

        /// <summary>Comma-separated cells; a quoted cell may hold commas, line breaks and doubled quotes.</summary>
        private static List<List<string>> Parse(string text)
        {
            List<List<string>> lines = new List<List<string>>();
            List<string> line = new List<string>();
            StringBuilder cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        cell.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    line.Add(cell.ToString());
                    cell.Clear();
                }
                else if (c == '\n')
                {
                    line.Add(cell.ToString().TrimEnd('\r'));
                    cell.Clear();
                    lines.Add(line);
                    line = new List<string>();
                }
                else
                {
                    cell.Append(c);
                }
            }
            if (cell.Length > 0 || line.Count > 0)
            {
                line.Add(cell.ToString().TrimEnd('\r'));
                lines.Add(line);
            }
            return lines;
        }

        public static int Int(Dictionary<string, string> row, string column)
        {
            string text;
            return row.TryGetValue(column, out text) && !string.IsNullOrWhiteSpace(text) ? int.Parse(text, CultureInfo.InvariantCulture) : 0;
        }

        public static long Long(Dictionary<string, string> row, string column)
        {
            string text;
            return row.TryGetValue(column, out text) && !string.IsNullOrWhiteSpace(text) ? long.Parse(text, CultureInfo.InvariantCulture) : 0;
        }

        public static string Text(Dictionary<string, string> row, string column)
        {
            string text;
            return row.TryGetValue(column, out text) ? text : string.Empty;
        }

        /// <summary>"a;b;c" -> [a, b, c] (empty cell: empty list).</summary>
        public static List<int> Ints(string text)
        {
            return string.IsNullOrWhiteSpace(text) ? new List<int>() : text.Split(';').Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToList();
        }

        /// <summary>"id:n;id:n" -> pairs.</summary>
        public static List<KeyValuePair<int, int>> Pairs(string text)
        {
            List<KeyValuePair<int, int>> pairs = new List<KeyValuePair<int, int>>();
            if (string.IsNullOrWhiteSpace(text))
            {
                return pairs;
            }
            foreach (string part in text.Split(';'))
            {
                string[] p = part.Split(':');
                pairs.Add(new KeyValuePair<int, int>(int.Parse(p[0], CultureInfo.InvariantCulture), int.Parse(p[1], CultureInfo.InvariantCulture)));
            }
            return pairs;
        }
    }

    public static class Tables
    {
        /// <summary>Builds the catalog from the CSV tables in dir and the server-only rules of the seed.</summary>
        public static Catalog Load(string dir, Rules rules)
        {
            Catalog catalog = new Catalog();
            catalog.rules = rules;

            Dictionary<string, string> config = Table.Read(dir, "config").rows.ToDictionary(r => Table.Text(r, "key"), r => Table.Text(r, "value"));
            catalog.maxStamina = int.Parse(config["max_stamina"]);
            catalog.staminaRecoverRate = long.Parse(config["stamina_recover_rate"]);
            catalog.staminaCost = Costs(config["stamina_cost"], 4)[0];
            catalog.exchangeStaminaCost = Costs(config["exchange_stamina_cost"], 1)[0];
            catalog.buyArenaCost = Costs(config["buy_arena_cost"], 4)[0];
            catalog.exchangeArenaCost = Costs(config["exchange_arena_cost"], 1)[0];
            catalog.summonCost = Costs(config["summon_cost"], 4);

            foreach (Dictionary<string, string> row in Table.Read(dir, "hero_exp_require").rows)
            {
                catalog.levelExp[Table.Int(row, "level")] = Table.Int(row, "cumulativeExpRequired");
            }
            foreach (Dictionary<string, string> row in Table.Read(dir, "hero_level_up").rows)
            {
                catalog.levelUpArticle[Table.Int(row, "color")] = Table.Int(row, "consumeArticle");
            }
            foreach (Dictionary<string, string> row in Table.Read(dir, "hero_advance").rows)
            {
                catalog.advanceCost[Table.Int(row, "star")] = Costs(Table.Text(row, "consumeArticles"), 1);
            }

            Dictionary<string, string> scripts = Table.Read(dir, "resource").rows.ToDictionary(r => Table.Text(r, "code"), r => Table.Text(r, "script"));
            foreach (Dictionary<string, string> row in Table.Read(dir, "role_skill").rows)
            {
                string script;
                scripts.TryGetValue(Table.Text(row, "resourceCode"), out script);
                catalog.skills[Table.Int(row, "id")] = new SkillDef
                {
                    categoryId = Table.Int(row, "categoryId"), level = Table.Int(row, "level"), type = Table.Int(row, "skillType"),
                    hp = Table.Int(row, "hp"), atk = Table.Int(row, "atk"), power = Table.Int(row, "power"), def = Table.Int(row, "def"),
                    res = Table.Int(row, "res"), spd = Table.Int(row, "spd"), cd = Table.Int(row, "cd"), range = Table.Int(row, "range"),
                    sp = Table.Int(row, "sp"), skillParams = NullIfEmpty(Table.Text(row, "parameters")),
                    preSkill = Table.Ints(Table.Text(row, "preSkill")), script = NullIfEmpty(script)
                };
            }

            List<Dictionary<string, string>> weapons = Table.Read(dir, "role_weapon").rows;
            Dictionary<int, int> moves = Table.Read(dir, "role_arm").rows.ToDictionary(r => Table.Int(r, "id"), r => Table.Int(r, "moveRange"));
            Action<FigureDef, Dictionary<string, string>> figure = (def, row) =>
            {
                def.name = Table.Text(row, "name");
                def.weapon = Table.Int(row, "weapon");
                def.arm = Table.Int(row, "arm");
                def.color = Table.Int(row, "color");
                Dictionary<string, string> weapon = weapons.FirstOrDefault(w => Table.Int(w, "weapon") == def.weapon && Table.Int(w, "color") == def.color);
                def.attackType = weapon == null ? 1 : Table.Int(weapon, "attackType");
                def.attackRange = weapon == null ? 1 : Table.Int(weapon, "attackRange");
                int move;
                def.move = moves.TryGetValue(def.arm, out move) ? move : 2;
            };
            foreach (Dictionary<string, string> row in Table.Read(dir, "hero").rows)
            {
                HeroDef hero = new HeroDef { roleType = 2, evolution = Table.Int(row, "evolution"), stats = Stats.Read(row) };
                figure(hero, row);
                catalog.heroes[Table.Int(row, "id")] = hero;
            }
            foreach (Dictionary<string, string> row in Table.Read(dir, "hero_skill").rows)
            {
                HeroDef hero;
                SkillDef skill;
                if (catalog.heroes.TryGetValue(Table.Int(row, "heroId"), out hero) && catalog.skills.TryGetValue(Table.Int(row, "skillId"), out skill))
                {
                    hero.skills.Add(new HeroSkillDef { skillId = Table.Int(row, "skillId"), categoryId = skill.categoryId, skillLevel = skill.level, requiredStar = Table.Int(row, "requiredStar") });
                }
            }
            foreach (Dictionary<string, string> row in Table.Read(dir, "enemy").rows)
            {
                EnemyDef enemy = new EnemyDef { roleType = Table.Int(row, "roleType") };
                figure(enemy, row);
                catalog.enemies[Table.Int(row, "id")] = enemy;
            }
            foreach (Dictionary<string, string> row in Table.Read(dir, "enemy_star").rows)
            {
                EnemyDef enemy;
                if (catalog.enemies.TryGetValue(Table.Int(row, "enemyId"), out enemy))
                {
                    enemy.stars[Table.Int(row, "star")] = Stats.Read(row);
                }
            }

            Dictionary<int, List<Acquisition>> rewards = new Dictionary<int, List<Acquisition>>();
            foreach (Dictionary<string, string> row in Table.Read(dir, "reward").rows)
            {
                int id = Table.Int(row, "rewardId");
                if (!rewards.ContainsKey(id))
                {
                    rewards[id] = new List<Acquisition>();
                }
                rewards[id].Add(Gain(row));
            }
            Func<int, List<Acquisition>> reward = id => rewards.ContainsKey(id) ? rewards[id] : new List<Acquisition>();

            foreach (Dictionary<string, string> row in Table.Read(dir, "chapter").rows)
            {
                catalog.chapters[Table.Int(row, "id")] = new ChapterDef
                {
                    name = Table.Text(row, "name"), chapterType = Table.Int(row, "chapterType"), sn = Table.Int(row, "sn"), worldId = Table.Int(row, "worldId")
                };
            }
            Dictionary<int, Dictionary<string, string>> maps = Table.Read(dir, "site_map").rows.ToDictionary(r => Table.Int(r, "id"));
            ILookup<int, Dictionary<string, string>> members = Table.Read(dir, "combat_team_member").rows.ToLookup(r => Table.Int(r, "teamId"));
            foreach (Dictionary<string, string> row in Table.Read(dir, "site").rows)
            {
                SiteDef site = new SiteDef
                {
                    name = Table.Text(row, "name"), chapterId = Table.Int(row, "chapterId"), sn = Table.Int(row, "sn"), siteType = Table.Int(row, "siteType"),
                    model = Table.Text(row, "model"), consumeStamina = Table.Int(row, "consumeStamina"), roundLimit = Table.Int(row, "roundLimit"),
                    defenderTeamId = Table.Int(row, "defenderTeamId"), rewards = reward(Table.Int(row, "rewardId"))
                };
                Dictionary<string, string> map;
                if (maps.TryGetValue(Table.Int(row, "siteMapId"), out map))
                {
                    site.map = new MapDef { id = Table.Int(map, "id"), width = Table.Int(map, "width"), height = Table.Int(map, "height"), data = Table.Text(map, "data"), block = "[]" };
                    site.attackerBase = Points(Table.Text(map, "attackerBase"));
                }
                foreach (Dictionary<string, string> member in members[site.defenderTeamId])
                {
                    site.defenders.Add(new DefenderDef
                    {
                        enemyId = Table.Int(member, "enemyId"), instanceId = Table.Int(member, "instanceId"), level = Table.Int(member, "level"),
                        star = Table.Int(member, "star"), grade = Table.Int(member, "grade"), skills = Table.Ints(Table.Text(member, "skills")),
                        x = Table.Int(member, "x"), y = Table.Int(member, "y")
                    });
                }
                catalog.sites[Table.Int(row, "id")] = site;
            }
            foreach (Dictionary<string, string> row in Table.Read(dir, "task").rows)
            {
                catalog.tasks[Table.Int(row, "id")] = new TaskDef
                {
                    type = Table.Int(row, "type"), path = Table.Text(row, "path"), progressRequirement = Table.Int(row, "progressRequirement"),
                    rewards = reward(Table.Int(row, "rewardId"))
                };
            }
            foreach (Dictionary<string, string> row in Table.Read(dir, "summon_focus").rows)
            {
                FocusDef focus = new FocusDef { endTime = Table.Long(row, "endTime") };
                foreach (KeyValuePair<int, int> hero in Table.Pairs(Table.Text(row, "hero")))
                {
                    focus.hero[hero.Key] = hero.Value;
                }
                catalog.summonFocuses[Table.Int(row, "id")] = focus;
            }
            foreach (Dictionary<string, string> row in Table.Read(dir, "check_in").rows.OrderBy(r => Table.Int(r, "day")))
            {
                catalog.checkInRewards.Add(Gain(row));
            }
            foreach (Dictionary<string, string> row in Table.Read(dir, "iap_item").rows)
            {
                catalog.iapAmounts[Table.Int(row, "id")] = Table.Int(row, "amount");
            }
            return catalog;
        }

        /// <summary>"id:amount;id:amount" as costs of one target type (1 article, 4 currency).</summary>
        private static List<Acquisition> Costs(string text, int targetType)
        {
            return Table.Pairs(text).Select(p => new Acquisition { targetType = targetType, targetId = p.Key, amount = p.Value }).ToList();
        }

        /// <summary>"x:y;x:y" (further fields ignored).</summary>
        private static List<Point> Points(string text)
        {
            return Table.Pairs(text).Select(p => new Point { x = p.Key, y = p.Value }).ToList();
        }

        /// <summary>A row's gain: targetType, targetId and amount.</summary>
        private static Acquisition Gain(Dictionary<string, string> row)
        {
            return new Acquisition { targetType = Table.Int(row, "targetType"), targetId = Table.Int(row, "targetId"), amount = Table.Long(row, "amount") };
        }

        private static string NullIfEmpty(string text)
        {
            return string.IsNullOrEmpty(text) ? null : text;
        }
    }
}
