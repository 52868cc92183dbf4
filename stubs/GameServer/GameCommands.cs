// Stand-in of the game's servers: the game server's commands (POST {game}/session/jsoncontr, cmd=...).
// Each answer is computed from the request and the actor's state by the plain rules below and is
// wrapped as {"result":..., "changes":{...}, "messages":{...}} (GameService.CreateResult).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
    public partial class GameServer
    {
        private const int COMMON_JEWEL = 45;            // GameConstant.ARTICLE_COMMON_JEWEL
        private const int CHAPTER_TYPE_TRAINING = 4;    // GameConstant.CHAPTER_TYPE_TRAINING
        private const int STAMINA_ATTRIBUTE = 2;        // GameConstant.ROLE_ATTRIBUTE_TYPE_STAMINA
        private const int TASK_TYPE_DAILY = 1;          // GameConstant.TASK_TYPE_DAILY

        private Rules rules { get { return _seed.catalog.rules; } }

        private class CombatRecord
        {
            public int actorId;
            public int siteId;
            public List<long> heroes = new List<long>();
            public bool finished;
        }

        /// <summary>Collects what a command changed and builds the ActorChanges sent back.</summary>
        private class Changes
        {
            private readonly GameServer _server;
            private readonly ActorState _state;
            public readonly List<Acquisition> acquisitions = new List<Acquisition>();
            public readonly List<ActorChapter> chapters = new List<ActorChapter>();
            public readonly List<TaskChange> tasks = new List<TaskChange>();
            private readonly SortedSet<int> _articles = new SortedSet<int>();
            private readonly SortedSet<int> _money = new SortedSet<int>();
            private readonly SortedSet<long> _heroes = new SortedSet<long>();
            private readonly List<long> _removedHeroes = new List<long>();
            private readonly List<ActorTask> _tasks = new List<ActorTask>();
            private readonly List<ActorMail> _mails = new List<ActorMail>();
            private bool _stamina;
            private bool _checkIn;
            private bool _duelChance;

            public Changes(GameServer server, ActorState state)
            {
                _server = server;
                _state = state;
            }

            private Actor actor { get { return _state.actor; } }

            public void AddArticle(int articleId, int delta)
            {
                ActorArticle article;
                if (!actor.articles.TryGetValue(articleId, out article))
                {
                    article = new ActorArticle { articleId = articleId };
                }
                if (article.amount + delta < 0)
                {
                    throw new ServerException(ErrorCode.NOT_ENOUGH_ARTICLE, "not enough of article " + articleId);
                }
                article.amount += delta;
                actor.articles[articleId] = article;
                _articles.Add(articleId);
            }

            public void AddMoney(int currencyId, long delta)
            {
                Money money;
                if (!actor.money.TryGetValue(currencyId, out money))
                {
                    money = new Money { currencyId = currencyId };
                }
                if (money.amount + delta < 0)
                {
                    throw new ServerException(ErrorCode.NOT_ENOUGH_MONEY, "not enough of currency " + currencyId);
                }
                money.amount += delta;
                actor.money[currencyId] = money;
                _money.Add(currencyId);
            }

            /// <summary>Takes several costs, or none of them when one cannot be paid.</summary>
            public void Pay(List<Acquisition> costs)
            {
                foreach (IGrouping<KeyValuePair<int, int>, Acquisition> target in costs.GroupBy(c => new KeyValuePair<int, int>(c.targetType, c.targetId)))
                {
                    long held = 0;
                    ActorArticle article;
                    Money money;
                    if (target.Key.Key == 1 && actor.articles.TryGetValue(target.Key.Value, out article))
                    {
                        held = article.amount;
                    }
                    else if (target.Key.Key == 4 && actor.money.TryGetValue(target.Key.Value, out money))
                    {
                        held = money.amount;
                    }
                    if (held < target.Sum(c => c.amount))
                    {
                        throw new ServerException(target.Key.Key == 1 ? ErrorCode.NOT_ENOUGH_ARTICLE : ErrorCode.NOT_ENOUGH_MONEY, "not enough of " + target.Key.Value);
                    }
                }
                foreach (Acquisition cost in costs)
                {
                    Pay(cost);
                }
            }

            /// <summary>Takes a catalog cost (article or currency) times count.</summary>
            public void Pay(Acquisition cost, int count = 1)
            {
                if (cost.targetType == 1)
                {
                    AddArticle(cost.targetId, -(int)cost.amount * count);
                }
                else if (cost.targetType == 4)
                {
                    AddMoney(cost.targetId, -cost.amount * count);
                }
                else
                {
                    throw new ServerException(ErrorCode.BAD_REQUEST, "cost of unknown type " + cost.targetType);
                }
            }

            public void SpendStamina(int amount)
            {
                ActorTimeAttribute stamina = actor.stamina;
                if (stamina.value < amount)
                {
                    throw new ServerException(ErrorCode.NOT_ENOUGH_STAMINA, "not enough stamina");
                }
                if (stamina.value >= _server._seed.catalog.maxStamina)
                {
                    stamina.absoluteTime = Clock.Now + _server._seed.catalog.staminaRecoverRate;
                }
                stamina.value -= amount;
                _stamina = true;
            }

            public void AddStamina(int amount)
            {
                actor.stamina.value += amount;
                _stamina = true;
            }

            /// <summary>Puts a gain into the actor and lists it in acquisitions.</summary>
            public void Grant(Acquisition acquisition)
            {
                switch (acquisition.targetType)
                {
                    case 1:
                        AddArticle(acquisition.targetId, (int)acquisition.amount);
                        break;
                    case 2 when acquisition.targetId == STAMINA_ATTRIBUTE:
                        AddStamina((int)acquisition.amount);
                        break;
                    case 3:
                        ActorHero hero = _server.NewHero(_state, acquisition.targetId, (int)acquisition.amount);
                        acquisition.actorHero = hero;
                        TouchHero(hero);
                        break;
                    case 4:
                        AddMoney(acquisition.targetId, acquisition.amount);
                        break;
                    default:
                        throw new ServerException(ErrorCode.BAD_REQUEST, "gain of unknown type " + acquisition.targetType);
                }
                acquisitions.Add(acquisition);
            }

            /// <summary>Grants a copy of each gain (of the catalog, a mail, a code, ...); answers the copies granted.</summary>
            public List<Acquisition> GrantCopies(IEnumerable<Acquisition> gains)
            {
                List<Acquisition> granted = gains.Select(gain => gain.Copy()).ToList();
                foreach (Acquisition gain in granted)
                {
                    Grant(gain);
                }
                return granted;
            }

            public void TouchHero(ActorHero hero)
            {
                _heroes.Add(hero.id);
            }

            public void RemoveHero(long actorHeroId)
            {
                actor.heroes.Remove(actorHeroId);
                _heroes.Remove(actorHeroId);
                _removedHeroes.Add(actorHeroId);
            }

            public void TouchChapter(ActorChapter chapter)
            {
                if (!chapters.Contains(chapter))
                {
                    chapters.Add(chapter);
                }
            }

            public void TouchTask(ActorTask task)
            {
                if (!_tasks.Contains(task))
                {
                    _tasks.Add(task);
                }
            }

            public void TouchMail(ActorMail mail)
            {
                if (!_mails.Contains(mail))
                {
                    _mails.Add(mail);
                }
            }

            public void TouchCheckIn()
            {
                _checkIn = true;
            }

            public void TouchDuelChance()
            {
                _duelChance = true;
            }

            public ActorChanges Build()
            {
                ActorChanges changes = new ActorChanges();
                changes.acquisitions = acquisitions;
                if (chapters.Count > 0)
                {
                    changes.chapters = chapters;
                }
                if (_articles.Count > 0)
                {
                    changes.articles = _articles.Select(id => actor.articles[id]).ToList();
                }
                if (_money.Count > 0)
                {
                    changes.money = _money.Select(id => actor.money[id]).ToList();
                }
                if (_heroes.Count > 0)
                {
                    changes.heroes = _heroes.Select(id => actor.heroes[id]).ToList();
                }
                if (_removedHeroes.Count > 0)
                {
                    changes.removedHeroes = _removedHeroes;
                }
                if (_stamina)
                {
                    changes.stamina = actor.stamina;
                }
                if (_checkIn)
                {
                    changes.checkInRecord = actor.checkInRecord;
                }
                if (_duelChance)
                {
                    changes.duelChance = actor.duelChance;
                }
                if (_tasks.Count > 0)
                {
                    changes.tasks = _tasks;
                }
                if (_mails.Count > 0)
                {
                    changes.mails = _mails;
                }
                return changes;
            }
        }

        // ------------------------------------------------------------ dispatch

        private object GameCommand(Dictionary<string, string> args)
        {
            string cmd = Arg(args, "cmd");
            int actorId = IntArg(args, "actorId");
            Account account = _seed.accounts.FirstOrDefault(a => a.actorId == actorId);
            if (cmd == "initialCall")
            {
                return InitialCall(account, Arg(args, "msid"));
            }
            string token;
            args.TryGetValue("token", out token);
            if (account == null || account.token == null || account.token != token)
            {
                throw new ServerException(ErrorCode.SESSION_TIMEOUT, "session timed out");
            }
            ActorState state = _seed.actors.First(a => a.actor.id == actorId);
            Regenerate(state);
            Changes changes = new Changes(this, state);
            JObject messages = new JObject();
            object result = RunCommand(cmd, args, state, changes, messages);
            if (changes.tasks.Count > 0)
            {
                messages["task"] = JToken.FromObject(changes.tasks);
            }
            JObject wrapper = new JObject();
            wrapper["result"] = result == null ? JValue.CreateNull() : JToken.FromObject(result, Serializer);
            wrapper["changes"] = JToken.FromObject(changes.Build(), Serializer);
            if (messages.Count > 0)
            {
                wrapper["messages"] = messages;
            }
            return wrapper;
        }

        private object RunCommand(string cmd, Dictionary<string, string> args, ActorState state, Changes changes, JObject messages)
        {
            switch (cmd)
            {
                case "changeActorStatus": return ChangeActorStatus(state, Arg(args, "status"));
                case "actorMoney": return ActorMoney(state, IntArg(args, "currency"), messages);
                case "levelupHero": return LevelupHero(state, changes, LongArg(args, "ahid"), IntArg(args, "level"));
                case "advanceHero": return AdvanceHero(state, changes, LongArg(args, "ahid"));
                case "mergeHero": return MergeHero(state, changes, LongArg(args, "ahid"), LongArg(args, "chid"));
                case "evolveHero": return EvolveHero(state, changes, LongArg(args, "ahid"), IntArg(args, "thid"));
                case "dismissHero": return DismissHero(state, changes, LongArg(args, "ahid"));
                case "learnSkill": return LearnSkill(state, changes, LongArg(args, "ahid"), IntArg(args, "skillId"), bool.Parse(Arg(args, "equip")));
                case "equipSkill": return EquipSkill(state, changes, LongArg(args, "ahid"), IntList(Arg(args, "skills")));
                case "inheritSkill": return InheritSkill(state, changes, LongArg(args, "ahid"), LongArg(args, "chid"), IntList(Arg(args, "skills")));
                case "updateHeroTeamName": return UpdateHeroTeamName(state, IntArg(args, "teamSn"), Arg(args, "name"));
                case "updateHeroTeam": return UpdateHeroTeam(state, Arg(args, "teams"));
                case "mailBox": return MailBox(state);
                case "openMail": return OpenMail(state, changes, LongArg(args, "mid"));
                case "deleteMail": return DeleteMail(state, changes, LongArg(args, "mid"));
                case "pickAttachment": return PickAttachment(state, changes, FindMail(state, LongArg(args, "mid")), true);
                case "pickAllAttachments": return PickAllAttachments(state, changes);
                case "buyStamina": return RefillStamina(state, changes, _seed.catalog.staminaCost);
                case "exchangeStamina": return RefillStamina(state, changes, _seed.catalog.exchangeStaminaCost);
                case "startSiteCombat": return StartSiteCombat(state, changes, IntArg(args, "cid"), IntArg(args, "ssn"), Arg(args, "form"), Arg(args, "enemyForm"));
                case "finishSiteCombat": return FinishSiteCombat(state, changes, LongArg(args, "combatId"), Arg(args, "report"), IntArg(args, "cost1"), IntArg(args, "cost2"));
                case "expandBarrack": return ExpandBarrack(state, changes);
                case "actorTasks": return TaskDashboard(state);
                case "actorTask": return FindTask(state, IntArg(args, "taskId"));
                case "pickTaskAward": return PickTaskAward(state, changes, FindTask(state, IntArg(args, "taskId")));
                case "pickTaskAwards": return PickTaskAwards(state, changes);
                case "taskStatus": return FindTask(state, IntArg(args, "taskId")).status;
                case "summonDashboard": return SummonDashboard(state);
                case "startSummon": return StartSummon(state, changes, IntArg(args, "focusId"));
                case "endSummon": return EndSummon(state, IntArg(args, "focusId"));
                case "redeemSummon": return RedeemSummon(state, changes, IntArg(args, "focusId"), IntArg(args, "count"));
                case "summonHero": return SummonHero(state, changes, IntArg(args, "focusId"), IntArg(args, "slot"));
                case "summonRates": FindFocus(IntArg(args, "focusId")); return rules.summonRates;
                case "shopDashboard": return ShopDashboard();
                case "arenaDuelDashboard": return ArenaDashboard(state);
                case "startDuelMatch": return StartDuelMatch(state, changes, IntArg(args, "teamSn"));
                case "abortDuelMatch": return AbortDuelMatch(state);
                case "arenaDuel": return ArenaDuel(state, changes, IntArg(args, "opponentId"), Arg(args, "report"));
                case "buyDuelChance": return BuyDuelChance(state, changes, Arg(args, "type"));
                case "myEvents": return MyEvents(state);
                case "claimCheckCode": return ClaimCheckCode(state, changes, Arg(args, "code"));
                case "checkIn": return CheckIn(state, changes, IntArg(args, "day"));
                default:
                    throw new ServerException(ErrorCode.BAD_REQUEST, "unknown cmd " + cmd);
            }
        }

        private static List<int> IntList(string json)
        {
            return ParseJson<List<int>>(json, "id list") ?? new List<int>();
        }

        private static T ParseJson<T>(string json, string what)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException)
            {
                throw new ServerException(ErrorCode.BAD_REQUEST, "bad " + what);
            }
        }

        /// <summary>Stamina and duel chances come back with time, one point per recover period.</summary>
        private void Regenerate(ActorState state)
        {
            long now = Clock.Now;
            Catalog catalog = _seed.catalog;
            ActorTimeAttribute stamina = state.actor.stamina;
            while (stamina.value < catalog.maxStamina && now >= stamina.absoluteTime)
            {
                stamina.value += 1;
                stamina.absoluteTime += catalog.staminaRecoverRate;
            }
            TimeValue chance = state.actor.duelChance;
            while (chance.value < catalog.rules.maxDuelChance && now >= chance.time)
            {
                chance.value += 1;
                chance.time += catalog.rules.duelChanceRecoverRate;
            }
        }

        // ------------------------------------------------------------ log-in and actor

        private object InitialCall(Account account, string msid)
        {
            if (account == null || account.sessionId == null || account.sessionId != msid)
            {
                throw new ServerException(ErrorCode.REINIT_MASTER, "master session not known");
            }
            account.token = Guid.NewGuid().ToString("N");
            ActorState state = _seed.actors.First(a => a.actor.id == account.actorId);
            Regenerate(state);
            return new JObject
            {
                ["result"] = new JObject
                {
                    ["sessionId"] = account.token,
                    ["systemTime"] = Clock.Now,
                    ["actor"] = JToken.FromObject(state.actor, Serializer)
                }
            };
        }

        private object ChangeActorStatus(ActorState state, string status)
        {
            ParseJson<JObject>(status, "status");
            state.actor.status = status;
            return true;
        }

        private object ActorMoney(ActorState state, int currency, JObject messages)
        {
            Money money;
            state.actor.money.TryGetValue(currency, out money);
            if (state.pendingChanges.Count > 0)
            {
                messages["changes"] = JToken.FromObject(state.pendingChanges, Serializer);
                state.pendingChanges = new List<ActorChanges>();
            }
            return new JObject { ["id"] = currency, ["value"] = money == null ? 0 : money.amount };
        }

        // ------------------------------------------------------------ heroes

        private ActorHero FindHero(ActorState state, long actorHeroId)
        {
            ActorHero hero;
            if (!state.actor.heroes.TryGetValue(actorHeroId, out hero))
            {
                throw new ServerException(ErrorCode.NOT_FOUND, "unknown hero " + actorHeroId);
            }
            return hero;
        }

        private HeroDef FindHeroDef(int heroId)
        {
            HeroDef def;
            if (!_seed.catalog.heroes.TryGetValue(heroId, out def))
            {
                throw new ServerException(ErrorCode.NOT_FOUND, "unknown hero kind " + heroId);
            }
            return def;
        }

        /// <summary>A level 1 hero of that kind and star, with the level 1 skills its star allows learned and equipped.</summary>
        private ActorHero NewHero(ActorState state, int heroId, int star)
        {
            HeroDef def = FindHeroDef(heroId);
            long id = Math.Max(_nextHeroId++, state.actor.heroes.Keys.DefaultIfEmpty(0).Max() + 1);
            ActorHero hero = new ActorHero
            {
                id = id,
                actorId = state.actor.id,
                heroId = heroId,
                characterId = heroId,
                level = 1,
                star = Math.Max(1, star)
            };
            foreach (HeroSkillDef skill in def.skills.Where(s => s.skillLevel == 1 && s.requiredStar <= hero.star))
            {
                hero.skills[skill.skillId] = SkillEntry(skill, 3);
            }
            UnlockSkills(hero);
            state.actor.heroes[id] = hero;
            return hero;
        }

        private static bool InTeam(ActorState state, long actorHeroId)
        {
            return state.actor.teams.Values.Any(t => t.members.Values.Any(m => m.actorHeroId == actorHeroId));
        }

        /// <summary>Raises the hero to the asked level; the exp it lacks is paid with its color's article first, then the common article, one per point.</summary>
        private object LevelupHero(ActorState state, Changes changes, long actorHeroId, int level)
        {
            Catalog catalog = _seed.catalog;
            ActorHero hero = FindHero(state, actorHeroId);
            if (level <= hero.level || !catalog.levelExp.ContainsKey(level))
            {
                throw new ServerException(ErrorCode.LIMIT_REACHED, "level " + level + " cannot be reached");
            }
            int need = Math.Max(0, catalog.levelExp[level] - (catalog.levelExp[hero.level] + hero.exp));
            int colorArticle = catalog.levelUpArticle[FindHeroDef(hero.heroId).color];
            ActorArticle held;
            int fromColor = state.actor.articles.TryGetValue(colorArticle, out held) ? Math.Min(held.amount, need) : 0;
            int fromCommon = need - fromColor;
            ActorArticle common;
            if (fromCommon > 0 && (!state.actor.articles.TryGetValue(COMMON_JEWEL, out common) || common.amount < fromCommon))
            {
                throw new ServerException(ErrorCode.NOT_ENOUGH_ARTICLE, "not enough articles to level up");
            }
            if (fromColor > 0)
            {
                changes.AddArticle(colorArticle, -fromColor);
            }
            if (fromCommon > 0)
            {
                changes.AddArticle(COMMON_JEWEL, -fromCommon);
            }
            hero.level = level;
            hero.exp = 0;
            changes.TouchHero(hero);
            return hero;
        }

        /// <summary>Adds one star (the hero starts again at level 1) and takes that star's articles.</summary>
        private object AdvanceHero(ActorState state, Changes changes, long actorHeroId)
        {
            ActorHero hero = FindHero(state, actorHeroId);
            List<Acquisition> cost;
            if (hero.star >= rules.maxStar || !_seed.catalog.advanceCost.TryGetValue(hero.star, out cost))
            {
                throw new ServerException(ErrorCode.LIMIT_REACHED, "highest star reached");
            }
            changes.Pay(cost);
            hero.star += 1;
            hero.level = 1;
            hero.exp = 0;
            UnlockSkills(hero);
            changes.TouchHero(hero);
            return hero;
        }

        /// <summary>Raises the grade by one and removes the material hero (same kind, another instance).</summary>
        private object MergeHero(ActorState state, Changes changes, long actorHeroId, long materialId)
        {
            ActorHero hero = FindHero(state, actorHeroId);
            ActorHero material = FindHero(state, materialId);
            if (material.id == hero.id || material.heroId != hero.heroId)
            {
                throw new ServerException(ErrorCode.NOT_ALLOWED, "the material must be another hero of the same kind");
            }
            if (InTeam(state, materialId))
            {
                throw new ServerException(ErrorCode.NOT_ALLOWED, "the material is in a team");
            }
            if (hero.grade >= rules.maxGrade)
            {
                throw new ServerException(ErrorCode.LIMIT_REACHED, "highest grade reached");
            }
            hero.grade += 1;
            changes.RemoveHero(materialId);
            changes.TouchHero(hero);
            return hero;
        }

        /// <summary>A hero at the highest star becomes the asked hero of the same weapon and the next evolution.</summary>
        private object EvolveHero(ActorState state, Changes changes, long actorHeroId, int targetHeroId)
        {
            ActorHero hero = FindHero(state, actorHeroId);
            HeroDef current = FindHeroDef(hero.heroId);
            HeroDef target = FindHeroDef(targetHeroId);
            if (hero.star < rules.maxStar || target.weapon != current.weapon || target.evolution != current.evolution + 1)
            {
                throw new ServerException(ErrorCode.NOT_ALLOWED, "cannot evolve into " + targetHeroId);
            }
            hero.heroId = targetHeroId;
            hero.characterId = targetHeroId;
            foreach (ActorHeroTeamMember member in state.actor.teams.Values.SelectMany(t => t.members.Values).Where(m => m.actorHeroId == hero.id))
            {
                member.heroId = targetHeroId;
            }
            UnlockSkills(hero);
            changes.TouchHero(hero);
            return hero;
        }

        /// <summary>Removes the hero and gives back the articles of its star; answers the articles as they are now.</summary>
        private object DismissHero(ActorState state, Changes changes, long actorHeroId)
        {
            ActorHero hero = FindHero(state, actorHeroId);
            if (InTeam(state, actorHeroId))
            {
                throw new ServerException(ErrorCode.NOT_ALLOWED, "the hero is in a team");
            }
            changes.RemoveHero(actorHeroId);
            List<Acquisition> reward;
            List<ActorArticle> articles = new List<ActorArticle>();
            if (rules.dismissReward.TryGetValue(hero.star, out reward))
            {
                foreach (Acquisition article in reward)
                {
                    changes.Grant(article.Copy());
                    articles.Add(state.actor.articles[article.targetId]);
                }
            }
            return articles;
        }

        /// <summary>Learns a skill of the hero's kind: star high enough, earlier skills learned, sp paid; equips it if asked.</summary>
        private object LearnSkill(ActorState state, Changes changes, long actorHeroId, int skillId, bool equip)
        {
            ActorHero hero = FindHero(state, actorHeroId);
            HeroSkillDef skill = FindHeroDef(hero.heroId).skills.FirstOrDefault(s => s.skillId == skillId);
            if (skill == null)
            {
                throw new ServerException(ErrorCode.NOT_FOUND, "hero cannot learn skill " + skillId);
            }
            if (Learned(hero, skillId))
            {
                throw new ServerException(ErrorCode.ALREADY_DONE, "skill already learned");
            }
            SkillDef def = _seed.catalog.skills[skillId];
            if (hero.star < skill.requiredStar || def.preSkill.Any(id => !Learned(hero, id)))
            {
                throw new ServerException(ErrorCode.NOT_ALLOWED, "skill not unlocked");
            }
            if (hero.sp < def.sp)
            {
                throw new ServerException(ErrorCode.NOT_ENOUGH_SP, "not enough sp");
            }
            hero.sp -= def.sp;
            hero.skills[skillId] = SkillEntry(skill, 2);
            if (equip)
            {
                Equip(hero, skillId);
            }
            changes.TouchHero(hero);
            return hero;
        }

        /// <summary>
        /// Every skill of the hero's kind has an entry (status 0 while the hero's star is below the
        /// skill's, else 1) until it is learned (2) or equipped (3).
        /// </summary>
        private void UnlockSkills(ActorHero hero)
        {
            foreach (int id in hero.skills.Where(p => p.Value.status < 2).Select(p => p.Key).ToList())
            {
                hero.skills.Remove(id);
            }
            foreach (HeroSkillDef skill in FindHeroDef(hero.heroId).skills.Where(s => !hero.skills.ContainsKey(s.skillId)))
            {
                hero.skills[skill.skillId] = SkillEntry(skill, hero.star >= skill.requiredStar ? 1 : 0);
            }
        }

        private static ActorHeroSkill SkillEntry(HeroSkillDef skill, int status)
        {
            return new ActorHeroSkill { skillId = skill.skillId, status = status, skillCategoryId = skill.categoryId, skillLevel = skill.skillLevel };
        }

        private static bool Learned(ActorHero hero, int skillId)
        {
            ActorHeroSkill skill;
            return hero.skills.TryGetValue(skillId, out skill) && skill.status >= 2;
        }

        /// <summary>Equips a learned skill; an equipped skill of the same type goes back to learned.</summary>
        private void Equip(ActorHero hero, int skillId)
        {
            int type = _seed.catalog.skills[skillId].type;
            foreach (ActorHeroSkill other in hero.skills.Values)
            {
                if (other.status == 3 && _seed.catalog.skills[other.skillId].type == type)
                {
                    other.status = 2;
                }
            }
            hero.skills[skillId].status = 3;
        }

        /// <summary>The listed learned skills become the equipped ones (one per type); the others go back to learned.</summary>
        private object EquipSkill(ActorState state, Changes changes, long actorHeroId, List<int> skillIds)
        {
            ActorHero hero = FindHero(state, actorHeroId);
            if (skillIds.Any(id => !Learned(hero, id)))
            {
                throw new ServerException(ErrorCode.NOT_ALLOWED, "a listed skill is not learned");
            }
            if (skillIds.Select(id => _seed.catalog.skills[id].type).Distinct().Count() != skillIds.Count)
            {
                throw new ServerException(ErrorCode.NOT_ALLOWED, "one skill per type");
            }
            foreach (ActorHeroSkill skill in hero.skills.Values.Where(s => s.status >= 2))
            {
                skill.status = skillIds.Contains(skill.skillId) ? 3 : 2;
            }
            changes.TouchHero(hero);
            return hero;
        }

        /// <summary>The target learns the listed skills the material has learned; the material is removed.</summary>
        private object InheritSkill(ActorState state, Changes changes, long actorHeroId, long materialId, List<int> skillIds)
        {
            ActorHero hero = FindHero(state, actorHeroId);
            ActorHero material = FindHero(state, materialId);
            if (material.id == hero.id || InTeam(state, materialId))
            {
                throw new ServerException(ErrorCode.NOT_ALLOWED, "bad material hero");
            }
            if (skillIds.Any(id => !Learned(material, id)))
            {
                throw new ServerException(ErrorCode.NOT_ALLOWED, "the material has not learned a listed skill");
            }
            foreach (ActorHeroSkill learned in skillIds.Where(id => !Learned(hero, id)).Select(id => material.skills[id]))
            {
                hero.skills[learned.skillId] = new ActorHeroSkill { skillId = learned.skillId, status = 2, skillCategoryId = learned.skillCategoryId, skillLevel = learned.skillLevel };
            }
            changes.RemoveHero(materialId);
            changes.TouchHero(hero);
            return hero;
        }

        private object ExpandBarrack(ActorState state, Changes changes)
        {
            changes.Pay(rules.barrackExpandCost);
            state.actor.barrackSize += rules.barrackExpandSize;
            return state.actor.barrackSize;
        }

        // ------------------------------------------------------------ teams

        private object UpdateHeroTeamName(ActorState state, int teamSn, string name)
        {
            ActorHeroTeam team;
            if (!state.actor.teams.TryGetValue(teamSn, out team))
            {
                throw new ServerException(ErrorCode.NOT_FOUND, "unknown team " + teamSn);
            }
            team.name = name;
            return true;
        }

        /// <summary>Stores the sent teams (by sn); every member must be one of the actor's heroes.</summary>
        private object UpdateHeroTeam(ActorState state, string json)
        {
            List<ActorHeroTeam> teams = ParseJson<List<ActorHeroTeam>>(json, "teams") ?? new List<ActorHeroTeam>();
            foreach (ActorHeroTeam team in teams)
            {
                foreach (ActorHeroTeamMember member in team.members.Values)
                {
                    member.heroId = FindHero(state, member.actorHeroId).heroId;
                }
            }
            foreach (ActorHeroTeam team in teams)
            {
                ActorHeroTeam old;
                if (team.name == null && state.actor.teams.TryGetValue(team.sn, out old))
                {
                    team.name = old.name;
                }
                state.actor.teams[team.sn] = team;
            }
            return state.actor.teams;
        }

        // ------------------------------------------------------------ mail

        private static ActorMail FindMail(ActorState state, long mailId)
        {
            ActorMail mail = state.mails.FirstOrDefault(m => m.mail.id == mailId && m.status != 2);
            if (mail == null)
            {
                throw new ServerException(ErrorCode.NOT_FOUND, "unknown mail " + mailId);
            }
            return mail;
        }

        private static object MailBox(ActorState state)
        {
            return state.mails.Where(m => m.status != 2).ToList();
        }

        private static object OpenMail(ActorState state, Changes changes, long mailId)
        {
            ActorMail mail = FindMail(state, mailId);
            mail.status = Math.Max(mail.status, 1);
            changes.TouchMail(mail);
            return mail;
        }

        private static object DeleteMail(ActorState state, Changes changes, long mailId)
        {
            ActorMail mail = FindMail(state, mailId);
            mail.status = 2;
            changes.TouchMail(mail);
            return mail;
        }

        /// <summary>Moves the attachments into the actor (listed as acquisitions) and marks the mail read and claimed.</summary>
        private object PickAttachment(ActorState state, Changes changes, ActorMail mail, bool single)
        {
            if (mail.attachmentStatus != 1)
            {
                throw new ServerException(single && mail.attachmentStatus == 2 ? ErrorCode.ALREADY_DONE : ErrorCode.NOT_FOUND, "nothing to claim");
            }
            changes.GrantCopies(mail.mail.attachments);
            mail.attachmentStatus = 2;
            mail.status = Math.Max(mail.status, 1);
            changes.TouchMail(mail);
            return mail;
        }

        private object PickAllAttachments(ActorState state, Changes changes)
        {
            List<ActorMail> mails = state.mails.Where(m => m.status != 2 && m.attachmentStatus == 1).ToList();
            if (mails.Count == 0)
            {
                throw new ServerException(ErrorCode.ALREADY_DONE, "nothing to claim");
            }
            foreach (ActorMail mail in mails)
            {
                PickAttachment(state, changes, mail, false);
            }
            return MailBox(state);
        }

        // ------------------------------------------------------------ stamina

        /// <summary>Pays the cost (crystals or the stamina article) and fills stamina up to the maximum; answers the new stamina.</summary>
        private object RefillStamina(ActorState state, Changes changes, Acquisition cost)
        {
            int max = _seed.catalog.maxStamina;
            if (state.actor.stamina.value >= max)
            {
                throw new ServerException(ErrorCode.LIMIT_REACHED, "stamina is full");
            }
            changes.Pay(cost);
            changes.AddStamina(max - state.actor.stamina.value);
            return state.actor.stamina.value;
        }

        // ------------------------------------------------------------ tasks

        private static ActorTask FindTask(ActorState state, int taskId)
        {
            foreach (SortedDictionary<int, ActorTask> group in state.tasks.Values)
            {
                ActorTask task;
                if (group.TryGetValue(taskId, out task))
                {
                    return task;
                }
            }
            throw new ServerException(ErrorCode.NOT_FOUND, "unknown task " + taskId);
        }

        /// <summary>Every task of the actor; a task whose window has passed starts the window it is in now, in progress from nothing.</summary>
        private static object TaskDashboard(ActorState state)
        {
            long now = Clock.Now;
            foreach (ActorTask task in state.tasks.Values.SelectMany(g => g.Values).Where(t => t.endTime > 0 && t.acceptTime + t.endTime <= now))
            {
                task.acceptTime += (now - task.acceptTime) / task.endTime * task.endTime;
                task.status = 1;
                task.progress = "0";
            }
            return new JObject { ["tasks"] = JToken.FromObject(state.tasks) };
        }

        private object PickTaskAward(ActorState state, Changes changes, ActorTask task)
        {
            if (task.status != 2)
            {
                throw new ServerException(task.status == 3 ? ErrorCode.ALREADY_DONE : ErrorCode.NOT_ALLOWED, "task award cannot be claimed");
            }
            changes.GrantCopies(_seed.catalog.tasks[task.taskId].rewards);
            task.status = 3;
            changes.TouchTask(task);
            return new ActorChanges { acquisitions = changes.acquisitions };
        }

        private object PickTaskAwards(ActorState state, Changes changes)
        {
            List<ActorTask> claimable = state.tasks.Values.SelectMany(g => g.Values).Where(t => t.status == 2).ToList();
            if (claimable.Count == 0)
            {
                throw new ServerException(ErrorCode.ALREADY_DONE, "no task award to claim");
            }
            foreach (ActorTask task in claimable)
            {
                PickTaskAward(state, changes, task);
            }
            return TaskDashboard(state);
        }

        /// <summary>
        /// A won site moves on, by one, every task in progress whose path leads to a site ("openSite;id")
        /// of the same chapter (a main task: "Clear chapter 2") or, for a daily task ("Win 3 story
        /// battles"), of the same chapter type; or, for a training tower site, to a tower floor
        /// ("openTrainingtower;n"). At its requirement a task becomes claimable.
        /// </summary>
        private void ProgressSiteTasks(ActorState state, Changes changes, int siteId)
        {
            Catalog catalog = _seed.catalog;
            int chapterId = catalog.sites[siteId].chapterId;
            int chapterType = catalog.chapters[chapterId].chapterType;
            foreach (ActorTask task in state.tasks.Values.SelectMany(g => g.Values))
            {
                string[] path = catalog.tasks[task.taskId].path.Split(';');
                SiteDef pathSite;
                bool counts = path[0] == "openSite" && catalog.sites.TryGetValue(int.Parse(path[1]), out pathSite)
                        && (catalog.tasks[task.taskId].type == TASK_TYPE_DAILY ? catalog.chapters[pathSite.chapterId].chapterType == chapterType : pathSite.chapterId == chapterId)
                    || path[0] == "openTrainingtower" && chapterType == CHAPTER_TYPE_TRAINING;
                if (task.status != 1 || !counts)
                {
                    continue;
                }
                string last = task.progress;
                int progress = (string.IsNullOrEmpty(last) ? 0 : int.Parse(last)) + 1;
                task.progress = progress.ToString();
                if (progress >= Math.Max(1, catalog.tasks[task.taskId].progressRequirement))
                {
                    task.status = 2;
                }
                changes.tasks.Add(new TaskChange { taskId = task.taskId, currentStatus = task.status, currentProgress = task.progress, lastProgress = last });
                changes.TouchTask(task);
            }
        }

        // ------------------------------------------------------------ events, check-in and codes

        /// <summary>The actor's events, their images with their addresses (Picture).</summary>
        private object MyEvents(ActorState state)
        {
            JArray events = JArray.FromObject(state.events, Serializer);
            foreach (JToken e in events)
            {
                Picture(e["event"], "imageUrl");
            }
            return events;
        }

        /// <summary>A picture given as a path ("/events/...") is served by this stand-in (the resource server), so it gets its address.</summary>
        private void Picture(JToken owner, string field)
        {
            string url = (string)owner[field];
            if (url != null && url.StartsWith("/"))
            {
                owner[field] = BaseUrl + url;
            }
        }

        /// <summary>Claims the next day of the 30-day cycle once per day and grants that day's reward.</summary>
        private object CheckIn(ActorState state, Changes changes, int day)
        {
            TimeValue record = state.actor.checkInRecord;
            long now = Clock.Now;
            if (now < record.time)
            {
                throw new ServerException(ErrorCode.ALREADY_DONE, "already checked in today");
            }
            if (day != record.value % 30 + 1)
            {
                throw new ServerException(ErrorCode.BAD_REQUEST, "day " + day + " is not the next check-in day");
            }
            List<Acquisition> rewards = _seed.catalog.checkInRewards;
            changes.Grant(rewards[(day - 1) % rewards.Count].Copy());
            record.value += 1;
            record.time = Clock.NextMidnight(now);
            changes.TouchCheckIn();
            return new JObject { ["value"] = record.value, ["time"] = record.time, ["absoluteTime"] = record.time };
        }

        private object ClaimCheckCode(ActorState state, Changes changes, string code)
        {
            RedeemCode redeem = _seed.codes.FirstOrDefault(c => string.Equals(c.code, code.Trim(), StringComparison.OrdinalIgnoreCase));
            if (redeem == null)
            {
                throw new ServerException(ErrorCode.CODE_INVALID, "unknown code");
            }
            if (state.usedCodes.Contains(redeem.code))
            {
                throw new ServerException(ErrorCode.CODE_USED, "code already used");
            }
            changes.GrantCopies(redeem.acquisitions);
            state.usedCodes.Add(redeem.code);
            return new ActorChanges { acquisitions = changes.acquisitions };
        }

        // ------------------------------------------------------------ shop

        /// <summary>The running promotions, each with its resource (icon, picture address).</summary>
        private object ShopDashboard()
        {
            long now = Clock.Now;
            JArray promotions = JArray.FromObject(_seed.promotions.Where(p => p.endTime == 0 || p.endTime > now).ToList(), Serializer);
            foreach (JToken promotion in promotions)
            {
                Picture(promotion["resource"], "image");
            }
            return new JObject { ["promotions"] = promotions };
        }
    }
}
