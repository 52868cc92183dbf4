using System.Collections.Generic;

/// <summary>
/// A combat step from the engine: {"actions": [action, ...]} played in order. Actions are handed
/// out as the class of their type.
/// </summary>
public class CombatStepVO
{
    public List<CombatActionVO> actions { get; set; }

    public CombatStepVO()
    {
    }

    /// <summary>
    /// Removes and returns the next action.
    /// </summary>
    public CombatActionVO ShiftAction()
    {
        CombatActionVO action = actions[0];
        actions.RemoveAt(0);
        return action.ToTypedAction();
    }

    /// <summary>
    /// The first action of a type, left in the step; null when there is none.
    /// </summary>
    public CombatActionVO GetAction(int type)
    {
        CombatActionVO action = actions.Find(a => a.type == type);
        return action == null ? null : action.ToTypedAction();
    }

    /// <summary>
    /// Takes the cooldown action that goes with a skill out of the step (the map plays them
    /// together); null when there is none.
    /// </summary>
    public CombatActionVO GetSyncCDAction()
    {
        return Take(actions.Find(a => a.type == CombatConstant.COMBAT_ACTION_SYNC_CD));
    }

    /// <summary>
    /// Takes the target's counter-attack (a skill action of the target against the attacker) out
    /// of the step; null when there is none.
    /// </summary>
    public CombatActionVO GetSecondSkillAction(CombatActionSkillVO action)
    {
        return Take(actions.Find(a => a.type == CombatConstant.COMBAT_ACTION_SKILL
            && a.actorId == action.targetId && a.targetId == action.actorId));
    }

    public void RemoveMoveAction()
    {
        RemoveAction(CombatConstant.COMBAT_ACTION_MOVE);
    }

    public void RemoveAction(int type)
    {
        actions.RemoveAll(a => a.type == type);
    }

    private CombatActionVO Take(CombatActionVO action)
    {
        if (action == null)
        {
            return null;
        }
        actions.Remove(action);
        return action.ToTypedAction();
    }
}
