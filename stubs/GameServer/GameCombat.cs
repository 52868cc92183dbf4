// Stand-in of the game's servers: site combat (start/finish), arena duels and summoning.
// Combat init data is built from the asked site and the sent team (shape of the tutorial samples in
// Guide.cs); the outcome of a fight is read from the report's "status" (1 = victory).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
    public partial class GameServer
    {
        public const int TEAM_ATTACK = 101;
        public const int TEAM_DEFENSE = 102;

        private class FormUnit
        {
            public long actorHeroId;
        }

        private class CombatFormDto
        {
            public List<FormUnit> form = new List<FormUnit>();
        }

        // ------------------------------------------------------------ combat roles

        private JObject SkillJson(int skillId)
        {
            SkillDef skill = _seed.catalog.skills[skillId];
            return new JObject
            {
                ["id"] = skillId, ["type"] = skill.type, ["hp"] = skill.hp, ["atk"] = skill.atk, ["power"] = skill.power,
                ["spd"] = skill.spd, ["def"] = skill.def, ["res"] = skill.res, ["cd"] = skill.cd, ["range"] = skill.range,
                ["sp"] = skill.sp, ["script"] = skill.script, ["skillParams"] = skill.skillParams
            };
        }

        /// <summary>
        /// One unit of a combat team (CombatInitRole). Attributes as the client counts them
        /// (FigureAttribute): a hero's base + grow * (level - 1) / 10 + (star - 1) (twice for hp) + grade,
        /// an enemy's values of its star; both plus the bonuses of their skills.
        /// </summary>
        private JObject RoleJson(FigureDef figure, Stats stats, string id, long instanceId, int prototypeId, int roleType, int level, int star, int grade, List<int> skills, int x, int y, int teamIndex)
        {
            int levels = roleType == 2 ? level - 1 : 0;
            int stars = roleType == 2 ? star - 1 : 0;
            int plus = roleType == 2 ? grade : 0;
            List<SkillDef> defs = skills.Select(k => _seed.catalog.skills[k]).ToList();
            int hp = stats.hp + stats.hpGrow * levels / 10 + 2 * stars + plus + defs.Sum(k => k.hp);
            return new JObject
            {
                ["id"] = id, ["instanceId"] = instanceId, ["prototypeId"] = prototypeId, ["prototypeType"] = figure.roleType,
                ["roleType"] = roleType, ["level"] = level, ["exp"] = 0, ["star"] = star, ["grade"] = grade, ["sp"] = 0,
                ["maxHp"] = hp, ["hp"] = hp,
                ["dmg"] = stats.atk + stats.atkGrow * levels / 10 + stars + plus + defs.Sum(k => k.atk),
                ["speed"] = stats.spd + stats.spdGrow * levels / 10 + stars + plus + defs.Sum(k => k.spd),
                ["defPhy"] = stats.def + stats.defGrow * levels / 10 + stars + plus + defs.Sum(k => k.def),
                ["defMag"] = stats.res + stats.resGrow * levels / 10 + stars + plus + defs.Sum(k => k.res),
                ["hpGrow"] = stats.hpGrow, ["atkGrow"] = stats.atkGrow, ["spdGrow"] = stats.spdGrow, ["defGrow"] = stats.defGrow, ["resGrow"] = stats.resGrow,
                ["move"] = figure.move, ["attackType"] = figure.attackType, ["attackRange"] = figure.attackRange, ["armType"] = figure.arm,
                ["color"] = figure.color, ["weaponType"] = figure.weapon, ["character"] = 0, ["evolution"] = 1, ["cd"] = 0,
                ["round"] = 0, ["sn"] = 0, ["summon"] = 0, ["backToBack"] = false, ["teamIndex"] = teamIndex, ["x"] = x, ["y"] = y,
                ["skills"] = new JArray(skills.Select(SkillJson))
            };
        }

        private JObject HeroRole(ActorHero hero, int x, int y, int teamIndex)
        {
            HeroDef def = FindHeroDef(hero.heroId);
            List<int> equipped = hero.skills.Values.Where(s => s.status == 3).Select(s => s.skillId).ToList();
            JObject role = RoleJson(def, def.stats, hero.actorId + "_" + hero.id, hero.id, hero.heroId, 2, hero.level, hero.star, hero.grade, equipped, x, y, teamIndex);
            role["exp"] = hero.exp;
            role["sp"] = hero.sp;
            role["character"] = hero.characterId;
            role["evolution"] = def.evolution;
            return role;
        }

        private JObject EnemyRole(int enemyId, int instanceId, int level, int star, int grade, List<int> skills, int x, int y, int teamIndex)
        {
            EnemyDef def;
            Stats stats;
            if (!_seed.catalog.enemies.TryGetValue(enemyId, out def) || !def.stars.TryGetValue(star, out stats))
            {
                throw new ServerException(ErrorCode.NOT_FOUND, "unknown enemy " + enemyId + " of star " + star);
            }
            return RoleJson(def, stats, instanceId.ToString(), instanceId, enemyId, 1, level, star, grade, skills, x, y, teamIndex);
        }

        /// <summary>Defenders sent by the client (training tower, CombatEnemyForm): units {combatEnemy {id, instanceId, level, star, skills, exclusiveSkills}, x, y}.</summary>
        private List<JObject> EnemyFormRoles(string enemyForm)
        {
            List<JObject> roles = new List<JObject>();
            JToken form = string.IsNullOrEmpty(enemyForm) || enemyForm == "null" ? null : ParseJson<JToken>(enemyForm, "enemyForm");
            JArray units = form as JArray ?? (form is JObject ? ((JObject)form).Properties().Select(p => p.Value).OfType<JArray>().FirstOrDefault() : null);
            if (units == null)
            {
                return roles;
            }
            foreach (JToken unit in units)
            {
                JToken enemy = unit["combatEnemy"] ?? unit;
                IEnumerable<JToken> skills = (enemy["skills"] as JArray ?? new JArray()).Concat(enemy["exclusiveSkills"] as JArray ?? new JArray());
                List<int> ids = skills.Select(k => k.Type == JTokenType.Object ? (int)k["id"] : (int)k).Where(id => _seed.catalog.skills.ContainsKey(id)).Distinct().ToList();
                roles.Add(EnemyRole((int)enemy["id"], (int?)enemy["instanceId"] ?? roles.Count + 1, (int?)enemy["level"] ?? 1, (int?)enemy["star"] ?? 1,
                    0, ids, (int?)unit["x"] ?? 0, (int?)unit["y"] ?? 0, roles.Count));
            }
            return roles;
        }

        /// <summary>The site of that chapter and sn with its id (Value null when there is none).</summary>
        private KeyValuePair<int, SiteDef> SiteAt(int chapterId, int sn)
        {
            return _seed.catalog.sites.FirstOrDefault(p => p.Value.chapterId == chapterId && p.Value.sn == sn);
        }

        // ------------------------------------------------------------ site combat

        /// <summary>
        /// Takes the site's stamina and answers the combat's init data: the site's map, the sent team
        /// (the i-th hero on the map's i-th attacker point) and the site's defenders (or the sent ones).
        /// A training tower floor's sites are its variants (the client draws one): any of them may be
        /// fought once the floor is open, and a won one clears the floor.
        /// </summary>
        private object StartSiteCombat(ActorState state, Changes changes, int chapterId, int siteSn, string formJson, string enemyFormJson)
        {
            KeyValuePair<int, SiteDef> entry = SiteAt(chapterId, siteSn);
            if (entry.Value == null)
            {
                throw new ServerException(ErrorCode.NOT_FOUND, "unknown site " + chapterId + "/" + siteSn);
            }
            int siteId = entry.Key;
            SiteDef site = entry.Value;
            ActorChapter chapter;
            ActorSite actorSite;
            bool tower = _seed.catalog.chapters[chapterId].chapterType == CHAPTER_TYPE_TRAINING;
            if (!state.actor.chapters.TryGetValue(chapterId, out chapter) || chapter.status < 0 || !tower && (!chapter.sites.TryGetValue(siteSn, out actorSite) || actorSite.status < 0))
            {
                throw new ServerException(ErrorCode.NOT_ALLOWED, "site " + siteId + " is not open");
            }
            CombatFormDto form = ParseJson<CombatFormDto>(formJson, "form");
            if (form == null || form.form == null || form.form.Count == 0)
            {
                throw new ServerException(ErrorCode.NOT_ALLOWED, "the team is empty");
            }
            List<JObject> attackers = form.form.Select((unit, i) =>
                HeroRole(FindHero(state, unit.actorHeroId), site.attackerBase[i].x, site.attackerBase[i].y, i)).ToList();
            List<JObject> defenders = EnemyFormRoles(enemyFormJson);
            if (defenders.Count == 0)
            {
                defenders = site.defenders.Select((d, i) => EnemyRole(d.enemyId, d.instanceId, d.level, d.star, d.grade, d.skills, d.x, d.y, i)).ToList();
            }
            changes.SpendStamina(site.consumeStamina);

            long combatId = _nextCombatId++;
            CombatRecord record = new CombatRecord { actorId = state.actor.id, siteId = siteId };
            record.heroes.AddRange(form.form.Select(u => u.actorHeroId));
            _combats[combatId] = record;
            Random random = new Random((int)combatId);
            return new JObject
            {
                ["combatId"] = combatId,
                ["initData"] = new JObject
                {
                    ["initMap"] = new JObject
                    {
                        ["id"] = site.map.id, ["siteId"] = siteId, ["name"] = site.map.name, ["width"] = site.map.width,
                        ["height"] = site.map.height, ["data"] = site.map.data, ["block"] = site.map.block
                    },
                    ["initTeamAttack"] = new JObject
                    {
                        ["id"] = TEAM_ATTACK, ["displayName"] = state.actor.name, ["useAIDecider"] = false, ["maxMember"] = 0,
                        ["members"] = new JArray(attackers)
                    },
                    ["initTeamDefense"] = new JObject
                    {
                        ["id"] = TEAM_DEFENSE, ["displayName"] = site.name, ["useAIDecider"] = true, ["maxMember"] = 0,
                        ["members"] = new JArray(defenders)
                    },
                    ["mode"] = 0,
                    ["model"] = site.model,
                    ["roundLimit"] = site.roundLimit,
                    ["randomNumberList"] = new JArray(Enumerable.Range(0, 100).Select(i => random.Next(10000)))
                },
                ["stamina"] = JToken.FromObject(state.actor.stamina)
            };
        }

        /// <summary>The fight's outcome as the combat engine put it in the report: "status" 1 is a victory.</summary>
        private static int ReportStatus(string report)
        {
            try
            {
                JObject json = JObject.Parse(report);
                return (int?)json["status"] ?? 0;
            }
            catch (JsonException)
            {
                return 0;
            }
        }

        /// <summary>
        /// Takes the revive costs spent in the fight; on a victory marks the site passed, opens the
        /// next site (or, after the last one, passes the chapter and opens the chapter of the same type
        /// and world with the next sn), grants the site's rewards, gives the fighters sp and moves tasks on.
        /// </summary>
        private object FinishSiteCombat(ActorState state, Changes changes, long combatId, string report, int cost1, int cost2)
        {
            CombatRecord record;
            if (!_combats.TryGetValue(combatId, out record) || record.actorId != state.actor.id)
            {
                throw new ServerException(ErrorCode.NOT_FOUND, "unknown combat " + combatId);
            }
            if (record.finished)
            {
                throw new ServerException(ErrorCode.ALREADY_DONE, "combat already finished");
            }
            record.finished = true;
            Catalog catalog = _seed.catalog;
            ActorArticle revive;
            int articles = state.actor.articles.TryGetValue(rules.reviveArticle, out revive) ? Math.Min(revive.amount, cost1) : 0;
            if (articles > 0)
            {
                changes.AddArticle(rules.reviveArticle, -articles);
            }
            Money money;
            long crystals = state.actor.money.TryGetValue(rules.reviveCurrency, out money) ? Math.Min(money.amount, cost2) : 0;
            if (crystals > 0)
            {
                changes.AddMoney(rules.reviveCurrency, -crystals);
            }

            int status = ReportStatus(report);
            SiteDef site = catalog.sites[record.siteId];
            List<Acquisition> rewards = new List<Acquisition>();
            if (status == 1)
            {
                ActorChapter chapter = state.actor.chapters[site.chapterId];
                // A site's rewards are paid the first time it is passed.
                bool firstPass = chapter.sites[site.sn].status != 1;
                chapter.sites[site.sn].status = 1;
                changes.TouchChapter(chapter);
                ChapterDef def = catalog.chapters[site.chapterId];
                KeyValuePair<int, SiteDef> next = SiteAt(site.chapterId, site.sn + 1);
                if (next.Value != null && def.chapterType != CHAPTER_TYPE_TRAINING)
                {
                    ActorSite nextSite;
                    if (!chapter.sites.TryGetValue(next.Value.sn, out nextSite))
                    {
                        nextSite = new ActorSite { siteId = next.Key, status = -1 };
                        chapter.sites[next.Value.sn] = nextSite;
                    }
                    nextSite.status = Math.Max(nextSite.status, 0);
                }
                else
                {
                    chapter.status = 1;
                    KeyValuePair<int, ChapterDef> nextChapter = catalog.chapters.FirstOrDefault(p => p.Value.chapterType == def.chapterType && p.Value.worldId == def.worldId && p.Value.sn == def.sn + 1);
                    if (nextChapter.Value != null)
                    {
                        changes.TouchChapter(OpenChapter(state, nextChapter.Key));
                    }
                }
                if (firstPass)
                {
                    rewards = changes.GrantCopies(site.rewards);
                }
                foreach (long heroId in record.heroes)
                {
                    ActorHero hero;
                    if (state.actor.heroes.TryGetValue(heroId, out hero))
                    {
                        hero.sp += rules.victorySp;
                        changes.TouchHero(hero);
                    }
                }
                ProgressSiteTasks(state, changes, record.siteId);
            }
            return new JObject
            {
                ["status"] = status,
                ["siteId"] = record.siteId,
                ["rewards"] = JToken.FromObject(rewards, Serializer),
                ["bonus"] = new JArray()
            };
        }

        /// <summary>Opens a chapter: the chapter and its first site become open, the other sites stay closed.</summary>
        private ActorChapter OpenChapter(ActorState state, int chapterId)
        {
            ActorChapter chapter;
            if (!state.actor.chapters.TryGetValue(chapterId, out chapter))
            {
                chapter = new ActorChapter { chapterId = chapterId, status = -1 };
                foreach (KeyValuePair<int, SiteDef> site in _seed.catalog.sites.Where(p => p.Value.chapterId == chapterId))
                {
                    chapter.sites[site.Value.sn] = new ActorSite { siteId = site.Key, status = -1 };
                }
                state.actor.chapters[chapterId] = chapter;
            }
            if (chapter.status < 0)
            {
                chapter.status = 0;
                ActorSite first;
                if (chapter.sites.TryGetValue(1, out first) && first.status < 0)
                {
                    first.status = 0;
                }
            }
            return chapter;
        }

        // ------------------------------------------------------------ arena

        private object ArenaDashboard(ActorState state)
        {
            ArenaRecord record = state.arena;
            long now = Clock.Now;
            while (record.endTime <= now)
            {
                record.endTime += rules.arenaSeasonLength;
            }
            record.chance = state.actor.duelChance.value;
            return new JObject { ["record"] = JToken.FromObject(record, Serializer) };
        }

        /// <summary>Takes one duel chance and offers three opponents (lowest, middle and highest score) to fight with the team.</summary>
        private object StartDuelMatch(ActorState state, Changes changes, int teamSn)
        {
            ArenaRecord record = state.arena;
            if (record.matchInfo != null)
            {
                return ArenaDashboard(state);
            }
            ActorHeroTeam team;
            if (!state.actor.teams.TryGetValue(teamSn, out team) || team.members.Count == 0)
            {
                throw new ServerException(ErrorCode.NOT_ALLOWED, "the team is empty");
            }
            TimeValue chance = state.actor.duelChance;
            if (chance.value <= 0)
            {
                throw new ServerException(ErrorCode.NO_DUEL_CHANCE, "no duel left");
            }
            if (chance.value >= rules.maxDuelChance)
            {
                chance.time = Clock.Now + rules.duelChanceRecoverRate;
            }
            chance.value -= 1;
            changes.TouchDuelChance();
            List<ArenaActor> pool = _seed.arenaOpponents.OrderBy(o => o.score).ToList();
            record.matchInfo = pool.Count <= 3 ? pool : new List<ArenaActor> { pool[0], pool[pool.Count / 2], pool[pool.Count - 1] };
            record.status = Math.Max(record.status, 1);
            record.teamSn = teamSn;
            return ArenaDashboard(state);
        }

        /// <summary>Gives the open match up: the opponents go and the win streak ends.</summary>
        private object AbortDuelMatch(ActorState state)
        {
            ArenaRecord record = state.arena;
            if (record.matchInfo == null)
            {
                throw new ServerException(ErrorCode.NOT_ALLOWED, "no open match");
            }
            record.matchInfo = null;
            record.winCount = 0;
            record.currentAttackScore = 0;
            return ArenaDashboard(state);
        }

        /// <summary>
        /// A won duel scores the opponent team's power less 10% per hero of the match team beyond the
        /// first (the low end of the range the client shows) and grants the win rewards; seven wins end
        /// the run. A lost duel ends the run without score.
        /// </summary>
        private object ArenaDuel(ActorState state, Changes changes, int opponentId, string report)
        {
            ArenaRecord record = state.arena;
            if (record.matchInfo == null)
            {
                throw new ServerException(ErrorCode.NOT_ALLOWED, "no open match");
            }
            ArenaActor opponent = record.matchInfo.Find(o => o.actor.id == opponentId);
            if (opponent == null)
            {
                throw new ServerException(ErrorCode.NOT_FOUND, "unknown opponent " + opponentId);
            }
            int status = ReportStatus(report);
            int scoreChange = 0;
            List<Acquisition> rewards = new List<Acquisition>();
            if (status == 1)
            {
                ActorHeroTeam team;
                int heroes = state.actor.teams.TryGetValue(record.teamSn, out team) ? team.members.Count : 1;
                scoreChange = opponent.team.power * (100 - (heroes - 1) * 10) / 100;
                record.attackScore += scoreChange;
                record.currentAttackScore += scoreChange;
                record.winCount += 1;
                if (record.winCount >= 7)
                {
                    record.winCount = 0;
                    record.currentAttackScore = 0;
                }
                rewards = changes.GrantCopies(rules.arenaWinRewards);
            }
            else
            {
                record.winCount = 0;
                record.currentAttackScore = 0;
            }
            record.tier = Math.Min(10, 1 + record.attackScore / 100);
            record.rank = 1 + _seed.arenaOpponents.Count(o => o.score > record.attackScore);
            record.matchInfo = null;
            return new JObject
            {
                ["dashboard"] = ArenaDashboard(state) as JObject,
                ["status"] = status,
                ["opponentId"] = opponentId,
                ["scoreChange"] = scoreChange,
                ["rewards"] = JToken.FromObject(rewards, Serializer)
            };
        }

        /// <summary>Pays the arena article ("article") or crystals ("money") and fills the duel chances up.</summary>
        private object BuyDuelChance(ActorState state, Changes changes, string type)
        {
            Acquisition cost = type == "article" ? _seed.catalog.exchangeArenaCost : type == "money" ? _seed.catalog.buyArenaCost : null;
            if (cost == null)
            {
                throw new ServerException(ErrorCode.BAD_REQUEST, "unknown type " + type);
            }
            TimeValue chance = state.actor.duelChance;
            if (chance.value >= rules.maxDuelChance)
            {
                throw new ServerException(ErrorCode.LIMIT_REACHED, "duel chances are full");
            }
            changes.Pay(cost);
            chance.value = rules.maxDuelChance;
            changes.TouchDuelChance();
            return chance;
        }

        // ------------------------------------------------------------ summon

        private FocusDef FindFocus(int focusId)
        {
            FocusDef focus;
            if (!_seed.catalog.summonFocuses.TryGetValue(focusId, out focus))
            {
                throw new ServerException(ErrorCode.NOT_FOUND, "unknown summon focus " + focusId);
            }
            return focus;
        }

        private ActorSummonRecord SummonRecord(ActorState state, int focusId)
        {
            FindFocus(focusId);
            ActorSummonRecord record;
            if (!state.summonRecords.TryGetValue(focusId, out record))
            {
                record = new ActorSummonRecord { summonFocusId = focusId };
                state.summonRecords[focusId] = record;
            }
            return record;
        }

        /// <summary>The records of every focus still running.</summary>
        private object SummonDashboard(ActorState state)
        {
            long now = Clock.Now;
            SortedDictionary<int, ActorSummonRecord> records = new SortedDictionary<int, ActorSummonRecord>();
            foreach (KeyValuePair<int, FocusDef> focus in _seed.catalog.summonFocuses.Where(p => p.Value.endTime == 0 || p.Value.endTime > now))
            {
                records[focus.Key] = SummonRecord(state, focus.Key);
            }
            return records;
        }

        /// <summary>Draws a star by the rates, then a hero: on a focus rate one of the focus's heroes by weight, else any hero.</summary>
        private SummonDraw Draw(FocusDef focus)
        {
            List<SummonRate> rates = rules.summonRates;
            int roll = _random.Next(10000);
            SummonRate rate = rates.Last();
            foreach (SummonRate candidate in rates)
            {
                if (roll < candidate.rate)
                {
                    rate = candidate;
                    break;
                }
                roll -= candidate.rate;
            }
            Dictionary<int, int> pool = rate.focus ? focus.hero : _seed.catalog.heroes.Keys.ToDictionary(id => id, id => 1);
            int weight = _random.Next(pool.Values.Sum());
            SummonDraw draw = new SummonDraw { star = rate.star };
            foreach (KeyValuePair<int, int> hero in pool)
            {
                draw.heroId = hero.Key;
                if (weight < hero.Value)
                {
                    break;
                }
                weight -= hero.Value;
            }
            return draw;
        }

        /// <summary>
        /// Opens a summon round of five orbs (their colours in slots) and pays its first pick with the
        /// first summon cost, or nothing when freeSummon; a round already open is answered as it is.
        /// </summary>
        private object StartSummon(ActorState state, Changes changes, int focusId)
        {
            FocusDef focus = FindFocus(focusId);
            ActorSummonRecord record = SummonRecord(state, focusId);
            if (record.slots.Count > 0)
            {
                return record;
            }
            if (state.actor.heroes.Count >= state.actor.barrackSize)
            {
                throw new ServerException(ErrorCode.BARRACK_FULL, "the barrack is full");
            }
            if (record.freeSummon)
            {
                record.freeSummon = false;
            }
            else
            {
                changes.Pay(_seed.catalog.summonCost[0]);
            }
            record.paid = 1;
            record.picked = new List<int>();
            record.draws = Enumerable.Range(0, 5).Select(i => Draw(focus)).ToList();
            record.slots = record.draws.Select(d => _seed.catalog.heroes[d.heroId].color).ToList();
            return record;
        }

        /// <summary>Pays for count more picks of the open round (the n-th pick costs summonCost[n-1], the last repeating); answers the money left.</summary>
        private object RedeemSummon(ActorState state, Changes changes, int focusId, int count)
        {
            ActorSummonRecord record = SummonRecord(state, focusId);
            if (record.slots.Count == 0)
            {
                throw new ServerException(ErrorCode.NOT_ALLOWED, "no summon open");
            }
            if (count < 1 || record.paid + count > record.slots.Count)
            {
                throw new ServerException(ErrorCode.LIMIT_REACHED, "no more picks in this round");
            }
            List<Acquisition> costs = _seed.catalog.summonCost;
            changes.Pay(Enumerable.Range(record.paid, count).Select(n => costs[Math.Min(n, costs.Count - 1)]).ToList());
            record.paid += count;
            int currency = costs[0].targetId;
            return new JObject { ["actorId"] = state.actor.id, ["currencyId"] = currency, ["amount"] = state.actor.money[currency].amount };
        }

        /// <summary>Opens a paid-for orb of the open round: its hero joins the actor.</summary>
        private object SummonHero(ActorState state, Changes changes, int focusId, int slot)
        {
            ActorSummonRecord record = SummonRecord(state, focusId);
            if (record.slots.Count == 0)
            {
                throw new ServerException(ErrorCode.NOT_ALLOWED, "no summon open");
            }
            if (slot < 1 || slot > record.slots.Count)
            {
                throw new ServerException(ErrorCode.NOT_FOUND, "unknown slot " + slot);
            }
            if (record.picked.Contains(slot))
            {
                throw new ServerException(ErrorCode.ALREADY_DONE, "slot already summoned");
            }
            if (record.picked.Count >= record.paid)
            {
                throw new ServerException(ErrorCode.NOT_ALLOWED, "pay for the pick first (redeemSummon)");
            }
            if (state.actor.heroes.Count >= state.actor.barrackSize)
            {
                throw new ServerException(ErrorCode.BARRACK_FULL, "the barrack is full");
            }
            SummonDraw draw = record.draws[slot - 1];
            Acquisition gain = new Acquisition { targetType = 3, targetId = draw.heroId, amount = draw.star };
            changes.Grant(gain);
            record.picked.Add(slot);
            return new JObject
            {
                ["slot"] = slot,
                ["actorHero"] = JToken.FromObject(gain.actorHero, Serializer),
                ["record"] = JToken.FromObject(record, Serializer)
            };
        }

        /// <summary>Closes the open round (orbs not summoned are lost); false when none was open.</summary>
        private object EndSummon(ActorState state, int focusId)
        {
            ActorSummonRecord record = SummonRecord(state, focusId);
            if (record.slots.Count == 0)
            {
                return false;
            }
            record.slots = new List<int>();
            record.picked = new List<int>();
            record.draws = new List<SummonDraw>();
            record.paid = 0;
            return true;
        }
    }
}
