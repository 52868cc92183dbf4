using System.Collections.Generic;

/// <summary>
/// One action of a combat step. The engine's JSON carries every action's fields on one object
/// ({"type": key, ...}); a step decodes into these plain objects and CombatStepVO hands out the
/// subclass of each action's type (ToTypedAction). Fields by type:
/// round — NEW_ROUND / NEW_DEFENSE_ROUND; teamId, ranges (every living unit's areas) and executors
/// (ids of that team's units that may still act) — NEXT_EXECUTOR; status — COMBAT_OVER (1 victory,
/// 2 defeat); actorId / targetId / skillId — SKILL and ATTACK_OPEN / ATTACK_END; id — the unit of
/// SYNC, SYNC_CD, SYNC_EXP, DEFENSE and MOVE; hp / point — SYNC (hp &lt;= 0 = dead); cd / maxCd —
/// SYNC_CD; exp / nextExp / isUpLevel — SYNC_EXP; path — MOVE; teamId / roles — ROLE_JOIN;
/// ids — RESURRECTION; data — TRAP (data[0] the striker, data[1] the one struck).
/// </summary>
public class CombatActionVO
{
    public int type { get; set; }
    public int round { get; set; }
    public int teamId { get; set; }
    public int status { get; set; }
    public string actorId { get; set; }
    public string targetId { get; set; }
    public int skillId { get; set; }
    public string id { get; set; }
    public int hp { get; set; }
    public Vector5 point { get; set; }
    public int cd { get; set; }
    public int maxCd { get; set; }
    public int exp { get; set; }
    public int nextExp { get; set; }
    public bool isUpLevel { get; set; }
    public List<Vector5> path { get; set; }
    public List<CombatInitRole> roles { get; set; }
    public List<string> ids { get; set; }
    public List<Range> ranges { get; set; }
    public List<string> executors { get; set; }
    public List<RoleAttackResultVO> data { get; set; }

    public CombatActionVO()
    {
    }

    /// <summary>
    /// The same action as the class of its type (this when the type has no class of its own).
    /// </summary>
    public CombatActionVO ToTypedAction()
    {
        CombatActionVO action;
        switch (type)
        {
            case CombatConstant.COMBAT_ACTION_COMBAT_START: action = new CombatActionCombatStartVO(); break;
            case CombatConstant.COMBAT_ACTION_COMBAT_OVER: action = new CombatActionCombatOverVO(); break;
            case CombatConstant.COMBAT_ACTION_NEW_ROUND:
            case CombatConstant.COMBAT_ACTION_NEW_DEFENSE_ROUND: action = new CombatActionNewRoundVO(); break;
            case CombatConstant.COMBAT_ACTION_ROLE_JOIN: action = new CombatActionRoleJoinVO(); break;
            case CombatConstant.COMBAT_ACTION_NEXT_EXECUTOR: action = new CombatActionNextExecutorVO(); break;
            case CombatConstant.COMBAT_ACTION_SYNC: action = new CombatActionSyncVO(); break;
            case CombatConstant.COMBAT_ACTION_SYNC_CD: action = new CombatActionCDVO(); break;
            case CombatConstant.COMBAT_ACTION_SYNC_EXP: action = new CombatActionSyncExpVo(); break;
            case CombatConstant.COMBAT_ACTION_DEFENSE: action = new CombatActionDefenseVO(); break;
            case CombatConstant.COMBAT_ACTION_MOVE: action = new CombatActionMoveVO(); break;
            case CombatConstant.COMBAT_ACTION_SKILL: action = new CombatActionSkillVO(); break;
            case CombatConstant.COMBAT_ACTION_TRAP: action = new CombatActionAttackResultVO(); break;
            case CombatConstant.COMBAT_ACTION_RESURRECTION: action = new CombatActionRoleReviveVO(); break;
            case CombatConstant.COMBAT_ACTION_ATTACK_OPEN:
            case CombatConstant.COMBAT_ACTION_ATTACK_END: action = new CombatActionAttackSceneVO(); break;
            default: return this;
        }
        if (GetType() == action.GetType())
        {
            return this;
        }
        action.type = type;
        action.round = round;
        action.teamId = teamId;
        action.status = status;
        action.actorId = actorId;
        action.targetId = targetId;
        action.skillId = skillId;
        action.id = id;
        action.hp = hp;
        action.point = point;
        action.cd = cd;
        action.maxCd = maxCd;
        action.exp = exp;
        action.nextExp = nextExp;
        action.isUpLevel = isUpLevel;
        action.path = path;
        action.roles = roles;
        action.ids = ids;
        action.ranges = ranges;
        action.executors = executors;
        action.data = data;
        return action;
    }
}
