/// <summary>
/// Values shared with the combat engine: action type keys of a combat step, team types (the ids
/// of the attacking and defending CombatInitTeam), unit role types and skill types.
/// </summary>
public static class CombatConstant
{
    public const int COMBAT_ACTION_COMBAT_START = 1;
    public const int COMBAT_ACTION_COMBAT_OVER = 2;
    public const int COMBAT_ACTION_NEW_ROUND = 3;
    public const int COMBAT_ACTION_NEW_DEFENSE_ROUND = 4;
    public const int COMBAT_ACTION_ROLE_JOIN = 5;
    public const int COMBAT_ACTION_NEXT_EXECUTOR = 6;
    public const int COMBAT_ACTION_SYNC = 7;
    public const int COMBAT_ACTION_SYNC_CD = 8;
    public const int COMBAT_ACTION_SYNC_EXP = 9;
    public const int COMBAT_ACTION_DEFENSE = 10;
    public const int COMBAT_ACTION_MOVE = 11;
    public const int COMBAT_ACTION_SKILL = 12;
    public const int COMBAT_ACTION_TRAP = 13;
    public const int COMBAT_ACTION_RESURRECTION = 31;
    public const int COMBAT_ACTION_ATTACK_OPEN = 500;
    public const int COMBAT_ACTION_ATTACK_END = 501;

    public const int COMBAT_TEAM_TYPE_ATTACK = 101;
    public const int COMBAT_TEAM_TYPE_DEFENSE = 102;

    public const int COMBAT_ROLE_TYPE_MINI = 1;
    public const int COMBAT_ROLE_TYPE_HERO = 2;

    public const int SKILL_TYPE_WEAPON = 1;
    public const int SKILL_TYPE_ULT = 2;
    public const int SKILL_TYPE_STUNT = 3;
    public const int SKILL_TYPE_PASSIVE = 4;
    public const int SKILL_TYPE_PASSIVE_B = 5;
    public const int SKILL_TYPE_PASSIVE_C = 6;
    public const int SKILL_TYPE_SPECIALITY = 7;
}
