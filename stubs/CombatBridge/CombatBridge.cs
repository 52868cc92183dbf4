// Stand-in for the combat rules engine (CombatBridge): the script engine fed with CSV data that
// the client asks for every combat step. It is not in the files; this plays plain deterministic
// rules from the teams, map, round limit and random numbers it is given, and answers (on the next
// frame, as the engine answers asynchronously) in the JSON that CombatManager decodes: a step
// {"actions": [...]} (CombatStepVO), an AttackResultVO, a List<Vector5> path or a CombatReport.
// Rules: a round is the attack team's turn (each living unit acts once, on the player's
// operations), then the defense team's (each unit acts by itself, one unit per NextStep(true)).
// A unit moves up to its `move` cells (4 directions, not through tile type 2, barriers or foes,
// through allies; it stops on a free cell) and strikes a foe within `attackRange` (Manhattan
// distance); damage is max(1, atk - def) times 95..105% from the random numbers, where atk is
// dmg plus the weapon skill's power and def is defMag against attackType 3, defPhy otherwise.
// A unit at 0 hp is dead. The combat ends when a side is down (status 1 attacker won, 2 lost),
// on surrender (2), or after the defense turn of round roundLimit (2; 0 = no limit).
// A defender strikes the nearest foe (Manhattan) it can reach this turn, from the cell at exactly
// its range, else nearer, with the fewest steps; if it can reach none it walks toward the nearest.
using System.Collections.Generic;
using System.Linq;

public class CombatBridge
{
    private const int ATTACK = CombatConstant.COMBAT_TEAM_TYPE_ATTACK;
    private const int DEFENSE = CombatConstant.COMBAT_TEAM_TYPE_DEFENSE;
    private const int BLOCKED_TILE = 2;

    // Neighbour order of the searches: up, right, down, left.
    private static readonly int[] DX = { 0, 1, 0, -1 };
    private static readonly int[] DY = { -1, 0, 1, 0 };

    private static readonly CombatBridge _instance = new CombatBridge();

    private class Unit
    {
        public CombatInitRole role;
        public int team;
        public int hp;
        public int maxHp;
        public int x;
        public int y;
        public bool acted;

        public bool alive
        {
            get { return hp > 0; }
        }
    }

    private CombatInitData _initData;
    private List<Unit> _units;
    private int _width;
    private int _height;
    private bool[] _blocked;
    private int _randomIndex;
    private int _round;
    private int _team;
    private bool _over;
    private int _status;
    private List<UserOperation> _operations;

    public static CombatBridge Instance()
    {
        return _instance;
    }

    /// <summary>
    /// The engine loads its CSV tables here; the stand-in's rules need none.
    /// </summary>
    public void InitJsCsvData()
    {
    }

    public void NewCombatManager(System.Action callback)
    {
        _initData = null;
        _units = null;
        _operations = null;
        superTween.SuperTween.Instance.NextFrameCall(callback);
    }

    /// <summary>
    /// Starts a combat; the first step: start, the units whose hp the engine set, round 1 and
    /// the attack team's turn.
    /// </summary>
    public void InitCombat(string teamAttackJson, string teamDefenseJson, string mapJson,
        string randomNumbersJson, int roundLimit, string model, System.Action<string> callback)
    {
        CombatInitData data = new CombatInitData();
        data.initTeamAttack = JSON.Decode<CombatInitTeam>(teamAttackJson);
        data.initTeamDefense = JSON.Decode<CombatInitTeam>(teamDefenseJson);
        data.initMap = JSON.Decode<CombatInitMap>(mapJson);
        data.randomNumberList = JSON.Decode<List<int>>(randomNumbersJson);
        data.roundLimit = roundLimit;
        data.model = model;
        Setup(data);

        List<Dictionary<string, object>> actions = new List<Dictionary<string, object>>();
        actions.Add(NewAction(CombatConstant.COMBAT_ACTION_COMBAT_START));
        AddChangedSyncs(actions);
        actions.Add(RoundAction(CombatConstant.COMBAT_ACTION_NEW_ROUND));
        AddNext(actions);
        Answer(callback, Step(actions));
    }

    /// <summary>
    /// With auto in the defense turn the next defender acts; otherwise the step says whose turn
    /// it is. "" once the combat is over.
    /// </summary>
    public void NextStep(bool auto, System.Action<string> callback)
    {
        if (_over)
        {
            Answer(callback, string.Empty);
            return;
        }
        List<Dictionary<string, object>> actions = new List<Dictionary<string, object>>();
        if (auto && _team == DEFENSE)
        {
            DefenderTurn(actions);
        }
        else
        {
            AddNext(actions);
        }
        Answer(callback, Step(actions));
    }

    public void EndRoundJson(System.Action<string> callback)
    {
        Answer(callback, Step(Execute(NewOperation(3, null, null, null))));
    }

    public void DoSwapSpacesJson(List<RolePositionVO> list, System.Action<string> callback)
    {
        UserOperation operation = NewOperation(4, null, null, null);
        operation.positions = list;
        Answer(callback, Step(Execute(operation)));
    }

    public void GetMoveOperationJson(string roleId, Vector5 tp, System.Action<string> callback)
    {
        Answer(callback, Step(Execute(NewOperation(1, roleId, tp, null))));
    }

    public void GetAttackOperationJson(string roleId, Vector5 tp, Vector5 targetTp, System.Action<string> callback)
    {
        Answer(callback, Step(Execute(NewOperation(2, roleId, tp, targetTp))));
    }

    /// <summary>
    /// The cells the unit walks to reach tp this turn (last = tp), "" when it cannot.
    /// </summary>
    public void GetMovingPath(string roleId, Vector5 tp, System.Action<string> callback)
    {
        Unit unit = Find(roleId);
        int[] parent = NewCells(-1);
        List<int> order = Search(unit, parent);
        int end = Index(tp.x, tp.y);
        bool reachable = order.Contains(end) && UnitAt(tp.x, tp.y) == null;
        Answer(callback, reachable ? JSON.Encode(Path(parent, Index(unit.x, unit.y), end)) : string.Empty);
    }

    public void TestAttackJson(string id, Vector5 tp, Vector5 targetTp, bool isTest, System.Action<string> callback)
    {
        Answer(callback, JSON.Encode(Predict(id, tp, targetTp)));
    }

    public void TestAttackJson2(string id, Vector5 tp, Vector5 targetTp, bool isTest, System.Action<string> callback)
    {
        Answer(callback, JSON.Encode(Predict(id, tp, targetTp)));
    }

    public void CreateSurrenderOperationJson(System.Action<string> callback)
    {
        Answer(callback, Step(Execute(NewOperation(5, null, null, null))));
    }

    public void DoResurrectionJson(System.Action<string> callback)
    {
        Answer(callback, Step(Execute(NewOperation(6, null, null, null))));
    }

    /// <summary>
    /// {"combatInitData": JSON text of the CombatInitData, "operations": [...], "status": 0 running,
    /// 1 attacker won, 2 attacker lost}.
    /// </summary>
    public void GetCombatReport(System.Action<string> callback)
    {
        Dictionary<string, object> report = new Dictionary<string, object>();
        report["combatInitData"] = JSON.Encode(_initData);
        report["operations"] = _operations;
        report["status"] = _status;
        Answer(callback, JSON.Encode(report));
    }

    /// <summary>
    /// Rebuilds a combat from its init data and the player's operations, playing the defense
    /// turns between them, up to the player's next turn (or the end).
    /// </summary>
    public void DeduceCombatJson(string initDataJson, string operationsJson, System.Action callback)
    {
        Setup(JSON.Decode<CombatInitData>(initDataJson));
        List<UserOperation> operations = JSON.Decode<List<UserOperation>>(operationsJson) ?? new List<UserOperation>();
        foreach (UserOperation operation in operations)
        {
            PlayDefense();
            if (_over)
            {
                break;
            }
            Execute(operation);
        }
        PlayDefense();
        superTween.SuperTween.Instance.NextFrameCall(callback);
    }

    /// <summary>
    /// The step that brings a map drawn from the init data to the rebuilt state: a sync of every
    /// unit that changed, then the round and whose turn it is (or the end).
    /// </summary>
    public void GetReinitStepJson(bool b, System.Action<string> callback)
    {
        List<Dictionary<string, object>> actions = new List<Dictionary<string, object>>();
        foreach (Unit unit in _units)
        {
            if (unit.hp != unit.role.hp || unit.x != unit.role.x || unit.y != unit.role.y)
            {
                actions.Add(SyncAction(unit));
            }
        }
        if (_over)
        {
            actions.Add(OverAction());
        }
        else
        {
            actions.Add(RoundAction(_team == ATTACK
                ? CombatConstant.COMBAT_ACTION_NEW_ROUND
                : CombatConstant.COMBAT_ACTION_NEW_DEFENSE_ROUND));
            AddNext(actions);
        }
        Answer(callback, Step(actions));
    }

    /// <summary>
    /// Plays a saved operation; the step is the one its live call answered (an attack keeps its
    /// move).
    /// </summary>
    public void DoExecuteUserOperationJson(UserOperation op, System.Action<string> callback)
    {
        Answer(callback, Step(Execute(op)));
    }

    private static void Answer(System.Action<string> callback, string json)
    {
        superTween.SuperTween.Instance.NextFrameCall(() => callback(json));
    }

    private static string Step(List<Dictionary<string, object>> actions)
    {
        Dictionary<string, object> step = new Dictionary<string, object>();
        step["actions"] = actions;
        return JSON.Encode(step);
    }

    #region State

    private void Setup(CombatInitData data)
    {
        _initData = data;
        _operations = new List<UserOperation>();
        _units = new List<Unit>();
        AddUnits(data.initTeamAttack, ATTACK);
        AddUnits(data.initTeamDefense, DEFENSE);
        _width = data.initMap.width;
        _height = data.initMap.height;
        _blocked = new bool[_width * _height];
        string[] tiles = (data.initMap.data ?? string.Empty).Split(';');
        for (int i = 0; i < tiles.Length && i < _blocked.Length; i++)
        {
            _blocked[i] = tiles[i].Trim() == BLOCKED_TILE.ToString();
        }
        foreach (SiteBarrier barrier in data.initMap.blocks)
        {
            _blocked[Index(barrier.x, barrier.y)] = true;
        }
        _randomIndex = 0;
        _round = 1;
        _team = ATTACK;
        _over = false;
        _status = 0;
    }

    /// <summary>
    /// A unit sent with hp 0 starts with its max hp.
    /// </summary>
    private void AddUnits(CombatInitTeam team, int teamType)
    {
        foreach (CombatInitRole role in team.members)
        {
            Unit unit = new Unit();
            unit.role = role;
            unit.team = teamType;
            unit.hp = role.hp > 0 ? role.hp : role.maxHp;
            unit.maxHp = role.maxHp > 0 ? role.maxHp : unit.hp;
            unit.x = role.x;
            unit.y = role.y;
            _units.Add(unit);
        }
    }

    private Unit Find(string id)
    {
        return _units.Find(unit => unit.role.id == id);
    }

    private Unit UnitAt(int x, int y)
    {
        return _units.Find(unit => unit.alive && unit.x == x && unit.y == y);
    }

    private List<Unit> Executors(int team)
    {
        return _units.FindAll(unit => unit.team == team && unit.alive && !unit.acted);
    }

    private bool AnyAlive(int team)
    {
        return _units.Exists(unit => unit.team == team && unit.alive);
    }

    /// <summary>
    /// What comes after an action: the end, the same team's turn, the defense turn or a new round.
    /// </summary>
    private void AddNext(List<Dictionary<string, object>> actions)
    {
        if (_over)
        {
            return;
        }
        if (!AnyAlive(ATTACK) || !AnyAlive(DEFENSE))
        {
            Finish(AnyAlive(ATTACK) ? 1 : 2, actions);
            return;
        }
        if (Executors(_team).Count > 0)
        {
            actions.Add(NextExecutorAction());
            return;
        }
        if (_team == ATTACK)
        {
            _team = DEFENSE;
            _units.ForEach(unit => unit.acted = false);
            actions.Add(RoundAction(CombatConstant.COMBAT_ACTION_NEW_DEFENSE_ROUND));
            actions.Add(NextExecutorAction());
            return;
        }
        if (_initData.roundLimit > 0 && _round >= _initData.roundLimit)
        {
            Finish(2, actions);
            return;
        }
        _round++;
        _team = ATTACK;
        _units.ForEach(unit => unit.acted = false);
        actions.Add(RoundAction(CombatConstant.COMBAT_ACTION_NEW_ROUND));
        actions.Add(NextExecutorAction());
    }

    private void Finish(int status, List<Dictionary<string, object>> actions)
    {
        _over = true;
        _status = status;
        actions.Add(OverAction());
    }

    private void DefenderTurn(List<Dictionary<string, object>> actions)
    {
        List<Unit> executors = Executors(DEFENSE);
        if (executors.Count > 0)
        {
            PlayUnit(executors[0], actions);
        }
        AddNext(actions);
    }

    private void PlayDefense()
    {
        while (!_over && _team == DEFENSE)
        {
            DefenderTurn(new List<Dictionary<string, object>>());
        }
    }

    #endregion

    #region Operations

    private static UserOperation NewOperation(int type, string roleId, Vector5 tp, Vector5 targetTp)
    {
        UserOperation operation = new UserOperation();
        operation.type = type;
        operation.roleId = roleId;
        operation.tp = tp;
        operation.targetTp = targetTp;
        return operation;
    }

    /// <summary>
    /// Records and plays a player operation: 1 move, 2 attack, 3 end round, 4 swap positions,
    /// 5 surrender, 6 revive.
    /// </summary>
    private List<Dictionary<string, object>> Execute(UserOperation operation)
    {
        List<Dictionary<string, object>> actions = new List<Dictionary<string, object>>();
        _operations.Add(operation);
        switch (operation.type)
        {
            case 1:
                MoveUnit(Find(operation.roleId), operation.tp, actions);
                break;
            case 2:
            {
                Unit unit = Find(operation.roleId);
                Unit target = UnitAt(operation.targetTp.x, operation.targetTp.y);
                if (target == null || target.team == unit.team)
                {
                    MoveUnit(unit, operation.tp, actions);
                }
                else
                {
                    Strike(unit, target, Index(operation.tp.x, operation.tp.y), actions);
                }
                break;
            }
            case 3:
                foreach (Unit waiting in Executors(ATTACK))
                {
                    waiting.acted = true;
                    actions.Add(DefenseAction(waiting));
                }
                break;
            case 4:
                foreach (RolePositionVO position in operation.positions)
                {
                    Unit moved = Find(position.id);
                    moved.x = position.x;
                    moved.y = position.y;
                }
                _units.FindAll(each => each.team == ATTACK && each.alive).ForEach(each => actions.Add(SyncAction(each)));
                break;
            case 5:
                if (!_over)
                {
                    Finish(2, actions);
                }
                break;
            case 6:
                Revive(actions);
                break;
        }
        AddNext(actions);
        return actions;
    }

    /// <summary>
    /// Every dead attacker comes back with full hp, where it fell or on the nearest free cell, and
    /// may act again this round.
    /// </summary>
    private void Revive(List<Dictionary<string, object>> actions)
    {
        List<Unit> dead = _units.FindAll(unit => unit.team == ATTACK && !unit.alive);
        if (dead.Count == 0)
        {
            return;
        }
        List<string> ids = new List<string>();
        foreach (Unit unit in dead)
        {
            int cell = Index(unit.x, unit.y);
            if (_blocked[cell] || UnitAt(unit.x, unit.y) != null)
            {
                cell = -1;
                for (int i = 0; i < _blocked.Length; i++)
                {
                    if (!_blocked[i] && UnitAt(X(i), Y(i)) == null
                        && (cell < 0 || Distance(i, Index(unit.x, unit.y)) < Distance(cell, Index(unit.x, unit.y))))
                    {
                        cell = i;
                    }
                }
            }
            unit.x = X(cell);
            unit.y = Y(cell);
            unit.hp = unit.maxHp;
            unit.acted = false;
            ids.Add(unit.role.id);
        }
        Dictionary<string, object> revive = NewAction(CombatConstant.COMBAT_ACTION_RESURRECTION);
        revive["ids"] = ids;
        actions.Add(revive);
        dead.ForEach(unit => actions.Add(SyncAction(unit)));
    }

    /// <summary>
    /// The unit walks to the cell (or waits on its own) and is done for the round.
    /// </summary>
    private void MoveUnit(Unit unit, Vector5 tp, List<Dictionary<string, object>> actions)
    {
        unit.acted = true;
        int end = Index(tp.x, tp.y);
        if (end == Index(unit.x, unit.y))
        {
            actions.Add(DefenseAction(unit));
            return;
        }
        actions.Add(MoveAction(unit, end));
        unit.x = tp.x;
        unit.y = tp.y;
    }

    /// <summary>
    /// Walk to the stand cell, then: prediction, fight scene open, the strike, a sync of both,
    /// fight scene closed.
    /// </summary>
    private void Strike(Unit unit, Unit target, int stand, List<Dictionary<string, object>> actions)
    {
        unit.acted = true;
        if (stand != Index(unit.x, unit.y))
        {
            actions.Add(MoveAction(unit, stand));
            unit.x = X(stand);
            unit.y = Y(stand);
        }
        int damage = Damage(unit, target, NextPercent());
        target.hp = System.Math.Max(0, target.hp - damage);

        Dictionary<string, object> prediction = NewAction(CombatConstant.COMBAT_ACTION_TRAP);
        prediction["data"] = new List<RoleAttackResultVO> { StrikerResult(unit, damage), StruckResult(target, target.hp) };
        actions.Add(prediction);
        actions.Add(SceneAction(CombatConstant.COMBAT_ACTION_ATTACK_OPEN, unit, target));
        Dictionary<string, object> skill = NewAction(CombatConstant.COMBAT_ACTION_SKILL);
        skill["actorId"] = unit.role.id;
        skill["targetId"] = target.role.id;
        skill["skillId"] = WeaponSkillId(unit);
        actions.Add(skill);
        actions.Add(SyncAction(unit));
        actions.Add(SyncAction(target));
        actions.Add(SceneAction(CombatConstant.COMBAT_ACTION_ATTACK_END, unit, target));
    }

    /// <summary>
    /// A defender strikes the nearest foe it can reach this turn, else walks toward the nearest
    /// foe, else waits.
    /// </summary>
    private void PlayUnit(Unit unit, List<Dictionary<string, object>> actions)
    {
        List<int> stands = StandCells(unit);
        int here = Index(unit.x, unit.y);
        // OrderBy is stable: foes at the same distance keep the team order.
        List<Unit> sorted = _units.FindAll(other => other.alive && other.team != unit.team)
            .OrderBy(foe => Distance(Index(foe.x, foe.y), here)).ToList();
        foreach (Unit foe in sorted)
        {
            int stand = StandFor(unit, stands, Index(foe.x, foe.y));
            if (stand >= 0)
            {
                Strike(unit, foe, stand, actions);
                return;
            }
        }
        int best = here;
        if (sorted.Count > 0)
        {
            int[] far = WalkDistances(Index(sorted[0].x, sorted[0].y));
            foreach (int cell in stands)
            {
                if (far[cell] >= 0 && (far[best] < 0 || far[cell] < far[best]))
                {
                    best = cell;
                }
            }
        }
        MoveUnit(unit, new Vector5(X(best), Y(best)), actions);
    }

    /// <summary>
    /// Of the cells the unit may stand on (fewest steps first), the first at exactly its range
    /// from the target, else the first within it; -1 when none.
    /// </summary>
    private int StandFor(Unit unit, List<int> stands, int target)
    {
        int range = unit.role.attackRange;
        foreach (int cell in stands)
        {
            if (Distance(cell, target) == range)
            {
                return cell;
            }
        }
        foreach (int cell in stands)
        {
            if (Distance(cell, target) <= range)
            {
                return cell;
            }
        }
        return -1;
    }

    private AttackResultVO Predict(string id, Vector5 tp, Vector5 targetTp)
    {
        Unit unit = Find(id);
        Unit target = UnitAt(targetTp.x, targetTp.y);
        AttackResultVO result = new AttackResultVO();
        result.skillId = WeaponSkillId(unit);
        if (target == null)
        {
            result.executor = StrikerResult(unit, 0);
            return result;
        }
        int damage = Damage(unit, target, 100);
        result.executor = StrikerResult(unit, damage);
        result.target = StruckResult(target, System.Math.Max(0, target.hp - damage));
        return result;
    }

    private static RoleAttackResultVO StrikerResult(Unit unit, int damage)
    {
        RoleAttackResultVO result = new RoleAttackResultVO();
        result.id = unit.role.id;
        result.hp = unit.hp;
        result.showDmg = damage.ToString();
        result.attackCount = 1;
        return result;
    }

    /// <summary>
    /// The one struck does not strike back: "-" and no strikes.
    /// </summary>
    private static RoleAttackResultVO StruckResult(Unit unit, int hp)
    {
        RoleAttackResultVO result = new RoleAttackResultVO();
        result.id = unit.role.id;
        result.hp = hp;
        result.showDmg = "-";
        result.attackCount = 0;
        return result;
    }

    private static int WeaponSkillId(Unit unit)
    {
        CombatInitSkill weapon = WeaponSkill(unit);
        return weapon == null ? 0 : weapon.id;
    }

    private static CombatInitSkill WeaponSkill(Unit unit)
    {
        return unit.role.skills == null ? null
            : unit.role.skills.Find(skill => skill.type == CombatConstant.SKILL_TYPE_WEAPON);
    }

    private static int Damage(Unit unit, Unit target, int percent)
    {
        CombatInitSkill weapon = WeaponSkill(unit);
        int atk = unit.role.dmg + (weapon == null ? 0 : weapon.power);
        int def = unit.role.attackType == 3 ? target.role.defMag : target.role.defPhy;
        int damage = System.Math.Max(1, atk - def);
        return System.Math.Max(1, (damage * percent + 50) / 100);
    }

    /// <summary>
    /// 95..105 from the next random number (100 without any).
    /// </summary>
    private int NextPercent()
    {
        List<int> numbers = _initData.randomNumberList;
        if (numbers == null || numbers.Count == 0)
        {
            return 100;
        }
        int number = numbers[_randomIndex % numbers.Count];
        _randomIndex++;
        return 95 + System.Math.Abs(number % 11);
    }

    #endregion

    #region Grid

    private int Index(int x, int y)
    {
        return y * _width + x;
    }

    private int X(int index)
    {
        return index % _width;
    }

    private int Y(int index)
    {
        return index / _width;
    }

    private int Distance(int a, int b)
    {
        return System.Math.Abs(X(a) - X(b)) + System.Math.Abs(Y(a) - Y(b));
    }

    /// <summary>
    /// The cell next to this one in direction d (DX/DY order); -1 off the map.
    /// </summary>
    private int Neighbour(int cell, int d)
    {
        int x = X(cell) + DX[d];
        int y = Y(cell) + DY[d];
        return x < 0 || y < 0 || x >= _width || y >= _height ? -1 : Index(x, y);
    }

    private int[] NewCells(int value)
    {
        int[] cells = new int[_width * _height];
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i] = value;
        }
        return cells;
    }

    /// <summary>
    /// The cells the unit can walk to this turn, nearest first (parent filled for the paths): up
    /// to its move, not through blocked cells or foes; allies are walked through.
    /// </summary>
    private List<int> Search(Unit unit, int[] parent)
    {
        List<int> order = new List<int>();
        int[] steps = NewCells(-1);
        int start = Index(unit.x, unit.y);
        steps[start] = 0;
        Queue<int> queue = new Queue<int>();
        queue.Enqueue(start);
        while (queue.Count > 0)
        {
            int cell = queue.Dequeue();
            if (steps[cell] >= unit.role.move)
            {
                continue;
            }
            for (int d = 0; d < 4; d++)
            {
                int next = Neighbour(cell, d);
                if (next < 0)
                {
                    continue;
                }
                Unit other = UnitAt(X(next), Y(next));
                if (steps[next] >= 0 || _blocked[next] || (other != null && other.team != unit.team))
                {
                    continue;
                }
                steps[next] = steps[cell] + 1;
                parent[next] = cell;
                queue.Enqueue(next);
                order.Add(next);
            }
        }
        return order;
    }

    /// <summary>
    /// Where the unit may end its move: its own cell, then the free cells it can walk to.
    /// </summary>
    private List<int> StandCells(Unit unit)
    {
        List<int> stands = Search(unit, NewCells(-1)).FindAll(cell => UnitAt(X(cell), Y(cell)) == null);
        stands.Insert(0, Index(unit.x, unit.y));
        return stands;
    }

    /// <summary>
    /// Steps from a cell to every cell over unblocked ground, units ignored (-1 unreachable).
    /// </summary>
    private int[] WalkDistances(int from)
    {
        int[] steps = NewCells(-1);
        steps[from] = 0;
        Queue<int> queue = new Queue<int>();
        queue.Enqueue(from);
        while (queue.Count > 0)
        {
            int cell = queue.Dequeue();
            for (int d = 0; d < 4; d++)
            {
                int next = Neighbour(cell, d);
                if (next >= 0 && steps[next] < 0 && !_blocked[next])
                {
                    steps[next] = steps[cell] + 1;
                    queue.Enqueue(next);
                }
            }
        }
        return steps;
    }

    /// <summary>
    /// The cells after the start up to the end.
    /// </summary>
    private List<Vector5> Path(int[] parent, int start, int end)
    {
        List<Vector5> path = new List<Vector5>();
        for (int cell = end; cell != start && cell >= 0; cell = parent[cell])
        {
            path.Insert(0, new Vector5(X(cell), Y(cell)));
        }
        return path;
    }

    /// <summary>
    /// The unit's areas: reachable = free cells it can walk to; attackArea and dangerArea = the
    /// other cells it can strike after walking (the map shows attackArea for the player's units,
    /// dangerArea for the others); no second move, no stunt area.
    /// </summary>
    private Range RangeOf(Unit unit)
    {
        List<int> stands = StandCells(unit);
        List<Vector5> area = new List<Vector5>();
        for (int cell = 0; cell < _width * _height; cell++)
        {
            if (!stands.Contains(cell) && stands.Exists(stand => Distance(stand, cell) <= unit.role.attackRange))
            {
                area.Add(new Vector5(X(cell), Y(cell)));
            }
        }
        Range range = new Range();
        range.id = unit.role.id;
        range.teamType = unit.team;
        range.reachable = stands.GetRange(1, stands.Count - 1).ConvertAll(cell => new Vector5(X(cell), Y(cell)));
        range.reachableEx = new List<Vector5>();
        range.attackArea = area;
        range.dangerArea = area;
        range.stuntArea = new List<Vector5>();
        return range;
    }

    #endregion

    #region Actions

    private static Dictionary<string, object> NewAction(int type)
    {
        Dictionary<string, object> action = new Dictionary<string, object>();
        action["type"] = type;
        return action;
    }

    private Dictionary<string, object> RoundAction(int type)
    {
        Dictionary<string, object> action = NewAction(type);
        action["round"] = _round;
        return action;
    }

    private Dictionary<string, object> OverAction()
    {
        Dictionary<string, object> action = NewAction(CombatConstant.COMBAT_ACTION_COMBAT_OVER);
        action["status"] = _status;
        return action;
    }

    private Dictionary<string, object> NextExecutorAction()
    {
        Dictionary<string, object> action = NewAction(CombatConstant.COMBAT_ACTION_NEXT_EXECUTOR);
        action["teamId"] = _team;
        action["executors"] = Executors(_team).ConvertAll(unit => unit.role.id);
        action["ranges"] = _units.FindAll(unit => unit.alive).ConvertAll(RangeOf);
        return action;
    }

    /// <summary>
    /// The unit waits where it stands.
    /// </summary>
    private static Dictionary<string, object> DefenseAction(Unit unit)
    {
        Dictionary<string, object> action = NewAction(CombatConstant.COMBAT_ACTION_DEFENSE);
        action["id"] = unit.role.id;
        return action;
    }

    private Dictionary<string, object> SyncAction(Unit unit)
    {
        Dictionary<string, object> action = NewAction(CombatConstant.COMBAT_ACTION_SYNC);
        action["id"] = unit.role.id;
        action["hp"] = unit.hp;
        action["point"] = new Vector5(unit.x, unit.y);
        return action;
    }

    /// <summary>
    /// The move along the unit's path to the cell (just the cell when it has no path there).
    /// </summary>
    private Dictionary<string, object> MoveAction(Unit unit, int end)
    {
        int[] parent = NewCells(-1);
        List<Vector5> path = Search(unit, parent).Contains(end)
            ? Path(parent, Index(unit.x, unit.y), end)
            : new List<Vector5> { new Vector5(X(end), Y(end)) };
        Dictionary<string, object> action = NewAction(CombatConstant.COMBAT_ACTION_MOVE);
        action["id"] = unit.role.id;
        action["path"] = path;
        return action;
    }

    private static Dictionary<string, object> SceneAction(int type, Unit unit, Unit target)
    {
        Dictionary<string, object> action = NewAction(type);
        action["actorId"] = unit.role.id;
        action["targetId"] = target.role.id;
        return action;
    }

    /// <summary>
    /// A sync of every unit whose hp the engine set at the start (sent with hp 0).
    /// </summary>
    private void AddChangedSyncs(List<Dictionary<string, object>> actions)
    {
        _units.FindAll(unit => unit.hp != unit.role.hp).ForEach(unit => actions.Add(SyncAction(unit)));
    }

    #endregion
}
