/*
 * Defines the data a combat starts from (maps, roles, skills, tags and teams) and converts game
 * data into it. The CombatInitTeam factory methods build one CombatInitRole per hero or team
 * member. Each role copies figure, weapon and arm values, maps every skill to a CombatInitSkill,
 * and copies attributes from a FigureAttribute. Hero roles look up the current actor through
 * GameData. Positions come from formation units or, by list index, from the site map's attacker or
 * defender base points, while a site's defender team can be taken whole from its map.
 */
using LitJson;
using System.Collections.Generic;

public class CombatInitMap
{
	public int id { get; set; }
	public int siteId { get; set; }
	public string name { get; set; }
	public int width { get; set; }
	public int height { get; set; }
	public string block { get; set; }
	public string data { get; set; }
	/// <summary>
	/// Copies id, size and data from the site map and stores the given siteId. Name and block stay
	/// null, so blocks on the result returns an empty list.
	/// </summary>
	public static CombatInitMap TransformFromSiteMap(int siteId, SiteMap siteMap)
	{
		CombatInitMap combatInitMap = new CombatInitMap();
		combatInitMap.id = siteMap.id;
		combatInitMap.siteId = siteId;
		combatInitMap.width = siteMap.width;
		combatInitMap.height = siteMap.height;
		combatInitMap.data = siteMap.data;
		return combatInitMap;
	}
	/// <summary>
	/// Decodes block on every read and returns a new list each time; a null or empty block gives an
	/// empty list without decoding.
	/// </summary>
	public List<SiteBarrier> blocks
	{
		get
		{
			return string.IsNullOrEmpty(this.block) ? new List<SiteBarrier>() : JSON.Decode<List<SiteBarrier>>(this.block);
		}
	}
}
public class CombatInitRole
{
	public string id;
	public int instanceId;
	public int prototypeId;
	public int roleType;
	public int prototypeType;
	public int level;
	public int exp;
	public int maxHp;
	public int hp;
	public int dmg;
	public int defPhy;
	public int defMag;
	public int speed;
	public int sp;
	public int move;
	public int star;
	public int grade;
	public int hpGrow;
	public int atkGrow;
	public int spdGrow;
	public int defGrow;
	public int resGrow;
	public int character;
	public int x;
	public int y;
	public List<CombatInitSkill> skills;
	public bool backToBack;
	public int teamIndex;
	public int attackType;
	public int armType;
	public int color;
	public int weaponType;
	public int attackRange;
	/// <summary>
	/// Sets the values taken from the figure, its weapon and its arm. grade is reset to 0 here, so
	/// callers set grade after this call.
	/// </summary>
	private void InitWithFigure(Figure figure, IEnumerable<RoleSkill> figureSkills)
	{
		this.prototypeId = figure.id;
		this.weaponType = figure.weapon;
		this.attackType = figure.roleWeapon.attackType;
		this.attackRange = figure.roleWeapon.attackRange;
		this.armType = figure.arm;
		this.move = figure.roleArm.moveRange;
		this.color = figure.color;
		this.grade = 0;
		// Each equipped skill becomes its own CombatInitSkill, in the order the enumerable yields
		// them.
		this.skills = Utils.Map<RoleSkill, CombatInitSkill>(figureSkills, delegate(RoleSkill fs)
		{
			return new CombatInitSkill().TransformFromSkill(fs);
		});
	}
	/// <summary>
	/// atk maps to dmg, spd to speed, def to defPhy and res to defMag. maxHp is not set here, so
	/// callers copy it from hp afterwards.
	/// </summary>
	private void SetFigureAttribute(IFigureAttribute figureAttribute)
	{
		this.hp = figureAttribute.hp;
		this.dmg = figureAttribute.atk;
		this.speed = figureAttribute.spd;
		this.defPhy = figureAttribute.def;
		this.defMag = figureAttribute.res;
		this.hpGrow = figureAttribute.hpGrow;
		this.atkGrow = figureAttribute.atkGrow;
		this.spdGrow = figureAttribute.spdGrow;
		this.defGrow = figureAttribute.defGrow;
		this.resGrow = figureAttribute.resGrow;
	}
	/// <summary>
	/// Builds a hero role at position 0,0 for the caller to place. combatType and teamType only
	/// change the id format below.
	/// </summary>
	public static CombatInitRole TransformFromActorHero(ActorHero ah, int combatType = 0, int teamType = 0)
	{
		CombatInitRole combatInitRole = new CombatInitRole();
		IEnumerable<RoleSkill> equippedSkills = ah.GetEquippedSkills();
		combatInitRole.InitWithFigure(ah.GetHero(), equippedSkills);
		// In an arena combat, when the hero is on the defending team, the id gets the team type
		// added, for example "12_34_102" instead of "12_34". This keeps a hero from matching its own
		// copy when the same actor is on both sides.
		if (SiteType.Arena == combatType && teamType == CombatConstant.COMBAT_TEAM_TYPE_DEFENSE)
		{
			combatInitRole.id = string.Format("{0}_{1}_{2}", ah.actorId, ah.id, teamType);
		}
		else
		{
			combatInitRole.id = string.Format("{0}_{1}", ah.actorId, ah.id);
		}
		combatInitRole.roleType = CombatConstant.COMBAT_ROLE_TYPE_HERO;
		combatInitRole.star = ah.star;
		combatInitRole.level = ah.level;
		combatInitRole.exp = ah.exp;
		combatInitRole.grade = ah.grade;
		// Attributes come from a FigureAttribute built from the hero, and maxHp is then copied
		// from hp so both start equal.
		FigureAttribute figureAttribute = new FigureAttribute().TransformFromActorHero(ah);
		combatInitRole.SetFigureAttribute(figureAttribute);
		combatInitRole.character = ah.characterId;
		combatInitRole.maxHp = combatInitRole.hp;
		combatInitRole.sp = ah.sp;
		combatInitRole.x = 0;
		combatInitRole.y = 0;
		return combatInitRole;
	}
	/// <summary>
	/// Fills this instance from an enemy team member and returns it. The id is the member's
	/// instanceId, exp is 0, and attributes come from the enemy's star entry together with the
	/// member's skills.
	/// </summary>
	public virtual CombatInitRole TransformFromCombatTeamMember(CombatTeamMember teamMember)
	{
		this.InitWithFigure(teamMember.enemy, teamMember.skills);
		this.id = teamMember.instanceId.ToString();
		this.roleType = CombatConstant.COMBAT_ROLE_TYPE_MINI;
		this.star = teamMember.star;
		this.level = teamMember.level;
		this.grade = teamMember.grade;
		this.exp = 0;
		EnemyStar enemyStar = DataHelper.GetEnemyStar(teamMember.enemyId, teamMember.star);
		FigureAttribute figureAttribute = new FigureAttribute().TransformFromFigure(enemyStar, teamMember.skills);
		this.SetFigureAttribute(figureAttribute);
		this.maxHp = this.hp;
		this.x = teamMember.x;
		this.y = teamMember.y;
		return this;
	}
	/// <summary>
	/// The position is rebuilt from x and y on each read, so changing it means setting x and y.
	/// </summary>
	public Vector5 position
	{
		get
		{
			return new Vector5(this.x, this.y);
		}
	}
}
public class CombatInitSkill
{
	public int id { get; set; }
	public int type { get; set; }
	public int hp { get; set; }
	public int atk { get; set; }
	public int power { get; set; }
	public int spd { get; set; }
	public int def { get; set; }
	public int res { get; set; }
	public int cd { get; set; }
	public int range { get; set; }
	public int sp { get; set; }
	public string script { get; set; }
	public string skillParams { get; set; }
	/// <summary>
	/// Copies the skill's numbers, its resource script and its parameters onto this instance and
	/// returns it, so it can follow new in one expression. Every skill must have a resource, since
	/// resource is read without a null check.
	/// </summary>
	public virtual CombatInitSkill TransformFromSkill(RoleSkill skill)
	{
		this.id = skill.id;
		this.type = skill.skillType;
		this.hp = skill.hp;
		this.atk = skill.atk;
		this.power = skill.power;
		this.def = skill.def;
		this.res = skill.res;
		this.spd = skill.spd;
		this.cd = skill.cd;
		this.range = skill.range;
		this.sp = skill.sp;
		this.script = skill.resource.script;
		this.skillParams = skill.parameters;
		return this;
	}
}
public class CombatInitTag
{
	public int id { get; set; }
	public string script { get; set; }
	public virtual CombatInitTag TransformFromTag(Tag tag)
	{
		this.id = tag.id;
		// A tag without a resource gets an empty script.
		this.script = ((tag.resource == null) ? string.Empty : tag.resource.script);
		return this;
	}
}
public class CombatInitTeam
{
	public int id { get; set; }
	public string displayName { get; set; }
	public bool useAIDecider { get; set; }
	public List<CombatInitRole> members { get; set; }
	public int maxMember { get; set; }
	/// <summary>
	/// Builds the attacking team from formation units. Each hero comes from the current actor, x
	/// and y come from the unit, and teamIndex is the unit's index in the list.
	/// </summary>
	public static CombatInitTeam CreateAttackTeam(List<CombatFormUnit> units, bool useAIDecider = false)
	{
		CombatInitTeam combatInitTeam = new CombatInitTeam();
		combatInitTeam.id = CombatConstant.COMBAT_TEAM_TYPE_ATTACK;
		combatInitTeam.useAIDecider = useAIDecider;
		combatInitTeam.displayName = "ATTACKER";
		combatInitTeam.members = Utils.Map<CombatFormUnit, CombatInitRole>(units, delegate(CombatFormUnit unit, int i)
		{
			ActorHero actorHero = GameData.actor.GetActorHero(unit.actorHeroId);
			CombatInitRole combatInitRole = CombatInitRole.TransformFromActorHero(actorHero, 0, 0);
			combatInitRole.x = unit.x;
			combatInitRole.y = unit.y;
			combatInitRole.teamIndex = i;
			return combatInitRole;
		});
		return combatInitTeam;
	}
	/// <summary>
	/// Works like the overload above, but positions come from the site map's attackerBase points by
	/// index, so there must be at least as many points as units; for example, the third unit takes
	/// points[2].
	/// </summary>
	public static CombatInitTeam CreateAttackTeam(int siteId, List<ActorHeroTeamMember> units, bool useAIDecider = false)
	{
		CombatInitTeam combatInitTeam = new CombatInitTeam();
		combatInitTeam.id = CombatConstant.COMBAT_TEAM_TYPE_ATTACK;
		combatInitTeam.useAIDecider = useAIDecider;
		combatInitTeam.displayName = "ATTACKER";
		Site site = DataHelper.GetSite(siteId);
		List<Vector7> points = site.siteMap.attackerBase;
		combatInitTeam.members = Utils.Map<ActorHeroTeamMember, CombatInitRole>(units, delegate(ActorHeroTeamMember unit, int i)
		{
			ActorHero actorHero = GameData.actor.GetActorHero(unit.actorHeroId);
			CombatInitRole combatInitRole = CombatInitRole.TransformFromActorHero(actorHero, 0, 0);
			Vector7 point = points[i];
			combatInitRole.x = point.x;
			combatInitRole.y = point.y;
			combatInitRole.teamIndex = i;
			return combatInitRole;
		});
		return combatInitTeam;
	}
	/// <summary>
	/// The defender team is AI-driven, since useAIDecider is set to true here. Each role gets the
	/// site's type, so arena defenders get the three-part id.
	/// </summary>
	public static CombatInitTeam CreateDefenderTeam(int siteId, List<ArenaActorHero> units, bool useAIDecider = false)
	{
		CombatInitTeam combatInitTeam = new CombatInitTeam();
		Site site = DataHelper.GetSite(siteId);
		combatInitTeam.id = CombatConstant.COMBAT_TEAM_TYPE_DEFENSE;
		combatInitTeam.useAIDecider = true;
		combatInitTeam.displayName = "DEFENDER";
		List<Vector7> points = site.siteMap.defenderBase;
		combatInitTeam.members = Utils.Map<ArenaActorHero, CombatInitRole>(units, delegate(ArenaActorHero unit, int i)
		{
			CombatInitRole combatInitRole = CombatInitRole.TransformFromActorHero(unit, site.siteType, CombatConstant.COMBAT_TEAM_TYPE_DEFENSE);
			Vector7 point = points[i];
			combatInitRole.x = point.x;
			combatInitRole.y = point.y;
			combatInitRole.teamIndex = i;
			return combatInitRole;
		});
		return combatInitTeam;
	}
	/// <summary>
	/// The team id is the site's defenderTeamId, and the members come ready-made from the site
	/// map's team members for that id.
	/// </summary>
	public static CombatInitTeam CreateDefenderTeamFromSite(Site site)
	{
		CombatInitTeam combatInitTeam = new CombatInitTeam();
		combatInitTeam.id = site.defenderTeamId;
		combatInitTeam.displayName = "DEFENDER";
		combatInitTeam.useAIDecider = true;
		combatInitTeam.members = site.siteMap.GetCombatTeamMembers(site.defenderTeamId);
		return combatInitTeam;
	}
}
