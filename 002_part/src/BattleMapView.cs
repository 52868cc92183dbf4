using System;
using System.Collections;
using System.Collections.Generic;
using superFunction;
using UnityEngine;

/// <summary>
/// The battle screen that CombatManager drives through IMap (one call per combat action; each
/// call ends with CombatManager.Next once its animation is over). data is the CombatInitData.
/// It draws the grid (TileMap, PositionMap, DangerRange), the roles (RoleAnimation +
/// SpriteComponent per role), hit numbers (HPFont) and the close-up fight scene, with the HUD in
/// BtlFaceView and the site background in BattlegroundView.
/// On the player's turn the player taps grid cells: a first tap picks one of the heroes that may
/// still act (its range is shown), a second tap moves it to a reachable cell, makes it wait (its
/// own cell) or picks an enemy/ally in reach (prediction shown, the hero stands where it would
/// strike from); a tap on the same target confirms. Operations go to the combat engine through
/// CombatManager. During the tutorial every pick is checked with Guide's CheckCombatDownEvent and
/// every move/target tap with CheckCombatUpEvent (Guide.EventGo); the map also raises
/// combat_start, CombatRoundEvent, CombatRoundStepEvent and the tip open/close events there.
/// Before the first operation of a combat the heroes may swap places on the attacker base.
/// uiComponents: objs[0] map root, objs[1] DangerRange, objs[2] PositionMap, objs[3] role layer,
/// objs[4] TileMap (cells from the "Tile" prefab, named Tile_x_y, take the taps), objs[5] hit number
/// template (HPFont), objs[6] fight scene (hidden), objs[7] fight scene left place (attacker side),
/// objs[8] fight scene right place, objs[9] skill portrait (SkillRoleImageEffectGroup).
/// </summary>
public class BattleMapView : BaseView, IMap
{
    public const string UI_RES_NAME = "BattleMapPanel";

    private const float STEP_TIME = 0.15f;
    private const float HIT_TIME = 0.4f;
    private const float ACTION_TIME = 0.8f;

    private DangerRange _dangerRange;
    private PositionMap _positionMap;
    private Transform _roleLayer;
    private TileMap _tileMap;
    private HPFont _hpFontTemplate;
    private GameObject _fightScene;
    private Transform _fightLeft;
    private Transform _fightRight;
    private SkillRoleImageEffectGroup _skillImageEffect;

    private BtlFaceView _face;
    private CombatInitData _initData;
    private Site _site;
    private List<Vector5> _attackerBase;

    private readonly Dictionary<GameObject, Vector5> _cells = new Dictionary<GameObject, Vector5>();
    private readonly Dictionary<string, RoleVO> _roleVos = new Dictionary<string, RoleVO>();
    private readonly Dictionary<string, CombatInitRole> _initRoles = new Dictionary<string, CombatInitRole>();
    private readonly Dictionary<string, RoleAnimation> _roles = new Dictionary<string, RoleAnimation>();
    /// <summary>
    /// Living roles only: TileMap and DangerRange see the dead no more.
    /// </summary>
    private readonly Dictionary<string, SpriteComponent> _sprites = new Dictionary<string, SpriteComponent>();
    private readonly HashSet<RoleAnimation> _loaded = new HashSet<RoleAnimation>();
    private readonly List<Effect> _effects = new List<Effect>();

    private int _round;
    private int _teamType;
    private int _step;
    private List<Range> _ranges = new List<Range>();
    private List<string> _executors = new List<string>();
    private bool _inputEnabled;
    private bool _operated;

    private RoleVO _selected;
    private RoleVO _target;
    private Vector5 _standPoint;

    private bool _swapping;
    private bool _swapped;
    private Vector5 _swapPoint;

    private CombatActionAttackResultVO _prediction;
    private readonly Dictionary<string, RoleAnimation> _sceneRoles = new Dictionary<string, RoleAnimation>();

    public int siteId
    {
        get { return _site.id; }
    }

    public int round
    {
        get { return _round; }
    }

    /// <summary>
    /// True while the map waits for the player's operation; the HUD buttons work only then.
    /// </summary>
    public bool inputEnabled
    {
        get { return _inputEnabled && !_swapping; }
    }

    public override void Init()
    {
        base.Init();
        dispose = true;
        _dangerRange = uiComponents.objs[1].AddComponent<DangerRange>();
        _dangerRange.Initialize();
        _positionMap = uiComponents.objs[2].AddComponent<PositionMap>();
        _positionMap.Initialize();
        _roleLayer = uiComponents.objs[3].transform;
        _tileMap = uiComponents.objs[4].AddComponent<TileMap>();
        _tileMap.Initialize();
        _hpFontTemplate = uiComponents.objs[5].AddComponent<HPFont>();
        _hpFontTemplate.Initialize();
        _hpFontTemplate.gameObject.SetActive(false);
        _fightScene = uiComponents.objs[6];
        _fightScene.SetActive(false);
        _fightLeft = uiComponents.objs[7].transform;
        _fightRight = uiComponents.objs[8].transform;
        _skillImageEffect = uiComponents.objs[9].AddComponent<SkillRoleImageEffectGroup>();
        _skillImageEffect.Initialize();
        _skillImageEffect.gameObject.SetActive(false);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        _initData = (CombatInitData)data;
        _site = DataHelper.GetSite(_initData.initMap.siteId);
        _round = 0;
        _step = 0;
        _operated = false;
        _inputEnabled = false;
        _swapping = false;

        // The background goes behind the map, the HUD above it.
        BattlegroundView background = Game.ViewManager.ShowView<BattlegroundView>(_initData.initMap);
        Parent.SetChildIndex(background, Parent.GetChildIndex(this));
        _face = Game.ViewManager.ShowView<BtlFaceView>(this);

        _tileMap.CreateTiles(_initData.initMap.width, _initData.initMap.height);
        for (int i = 0; i < _tileMap.transform.childCount; i++)
        {
            GameObject cell = _tileMap.transform.GetChild(i).gameObject;
            Vector5 point = new Vector5(i % _initData.initMap.width, i / _initData.initMap.width);
            cell.name = "Tile_" + point.key;
            _cells[cell] = point;
            UIEventTrigger.Get(cell).onClick = OnClickCell;
        }
        _attackerBase = _site.siteMap.attackerBase.ConvertAll(p => new Vector5(p.x, p.y));
        _tileMap.SetAttackerBase(_attackerBase);

        _initData.initTeamAttack.members.ForEach(role => AddRole(role, CombatConstant.COMBAT_TEAM_TYPE_ATTACK));
        _initData.initTeamDefense.members.ForEach(role => AddRole(role, CombatConstant.COMBAT_TEAM_TYPE_DEFENSE));
        _positionMap.Initialize(_attackerBase, _roleVos);
    }

    public override void OnExit()
    {
        base.OnExit();
        StopAllCoroutines();
        Game.ViewManager.CloseView<BtlFaceView>();
        Game.ViewManager.CloseView<BattlegroundView>();
        CloseFightScene();
        _effects.ForEach(effect => effect.Clean());
        _effects.Clear();
        foreach (RoleAnimation role in _roles.Values)
        {
            Destroy(role.gameObject);
        }
        _roles.Clear();
        _roleVos.Clear();
        _initRoles.Clear();
        _sprites.Clear();
        _loaded.Clear();
        _cells.Clear();
        _selected = null;
        _target = null;
        _prediction = null;
        _tileMap.Clean();
        _dangerRange.Clean();
        _positionMap.Clean();
    }

    #region Roles

    private void AddRole(CombatInitRole initRole, int teamType)
    {
        if (_roleVos.ContainsKey(initRole.id))
        {
            return;
        }
        RoleVO vo = RoleVO.Initialize(initRole, teamType);
        _roleVos[vo.id] = vo;
        _initRoles[vo.id] = initRole;

        RoleAnimation animation = CreateRoleAnimation(vo, _roleLayer, GameConstant.ROLE_SMALL_SCALE);
        Place(animation, vo.point);
        _roles[vo.id] = animation;

        SpriteComponent sprite = animation.gameObject.AddComponent<SpriteComponent>();
        sprite.id = vo.id;
        sprite.IsAttacker = vo.IsAttacker;
        sprite.teamType = teamType;
        sprite.tilePoint = vo.point;
        _sprites[vo.id] = sprite;
    }

    /// <summary>
    /// A figure of the role under the parent (grid or fight scene); it counts as loaded, and can
    /// play, once its Spine animation has been built. Defenders face the attackers.
    /// </summary>
    private RoleAnimation CreateRoleAnimation(RoleVO vo, Transform parent, float scale)
    {
        GameObject go = new GameObject(vo.id);
        go.transform.SetParent(parent, false);
        RoleAnimation animation = go.AddComponent<RoleAnimation>();
        animation.SetScale(scale);
        animation.CreateAnimation(GetAnimationName(vo.id), !vo.IsAttacker, () =>
        {
            _loaded.Add(animation);
            animation.Flip(!vo.IsAttacker);
        });
        return animation;
    }

    /// <summary>
    /// The Spine animation of a role: its hero's (role type 2) or enemy's resource.
    /// </summary>
    private string GetAnimationName(string roleId)
    {
        CombatInitRole role = _initRoles[roleId];
        Figure figure = role.roleType == CombatConstant.COMBAT_ROLE_TYPE_HERO
            ? (Figure)DataHelper.GetHero(role.prototypeId)
            : DataHelper.GetEnemy(role.prototypeId);
        return figure.resource.animation;
    }

    private RoleVO RoleAt(Vector5 point)
    {
        foreach (SpriteComponent sprite in _sprites.Values)
        {
            if (sprite.tilePoint.EqualWith(point))
            {
                return _roleVos[sprite.id];
            }
        }
        return null;
    }

    /// <summary>
    /// The animation that shows the role right now: its fight-scene copy while the scene is open.
    /// </summary>
    private RoleAnimation GetAnimation(string roleId)
    {
        RoleAnimation animation;
        if (_sceneRoles.TryGetValue(roleId, out animation))
        {
            return animation;
        }
        return _roles[roleId];
    }

    private void Play(string roleId, string animationName)
    {
        RoleAnimation animation = GetAnimation(roleId);
        if (_loaded.Contains(animation))
        {
            animation.Set(animationName);
        }
    }

    private void SetRolePoint(RoleVO vo, Vector5 point)
    {
        vo.point = point;
        Place(_roles[vo.id], point);
        SpriteComponent sprite;
        if (_sprites.TryGetValue(vo.id, out sprite))
        {
            sprite.tilePoint = point;
            _positionMap.MoveTile(vo.id, point);
        }
    }

    /// <summary>
    /// One marker per role and swap spot, laid out again from the roles' cells.
    /// </summary>
    private void RebuildPositionMap()
    {
        _positionMap.Clean();
        _positionMap.Initialize(_attackerBase, _roleVos);
    }

    /// <summary>
    /// Puts the role's figure on a cell; the figure is named after that cell (Role_x_y), so a
    /// screen listing tells where each role stands.
    /// </summary>
    private static void Place(RoleAnimation animation, Vector5 point)
    {
        animation.SetPosition(CombatUtils.TilePointToLocalPoint(point.x, point.y));
        animation.gameObject.name = "Role_" + point.key;
    }

    private void RefreshGrey()
    {
        foreach (KeyValuePair<string, RoleAnimation> role in _roles)
        {
            if (!_loaded.Contains(role.Value))
            {
                continue;
            }
            bool done = _roleVos[role.Key].teamType == _teamType && !_executors.Contains(role.Key);
            if (done)
            {
                role.Value.Gray();
            }
            else
            {
                role.Value.UnGray();
            }
        }
    }

    private void ShowHpChange(RoleVO vo, int change)
    {
        HPFont font = Instantiate(_hpFontTemplate, _roleLayer, false);
        font.Initialize();
        font.gameObject.SetActive(true);
        font.UpdateValue(change, GetAttackUp(vo.id));
        Vector2 position = CombatUtils.TilePointToLocalPoint(vo.point.x, vo.point.y);
        font.SetPosition(new Vector3(position.x, position.y + font.offsetY, 0f));
        StartCoroutine(DestroyLater(font.gameObject, 1f));
    }

    /// <summary>
    /// The role's part in the last prediction; null without one.
    /// </summary>
    private RoleAttackResultVO GetPrediction(string roleId)
    {
        return _prediction == null ? null : _prediction.data.Find(item => item.id == roleId);
    }

    /// <summary>
    /// The damage style of the role's last prediction (up, normal, down); 0 without one.
    /// </summary>
    private int GetAttackUp(string roleId)
    {
        RoleAttackResultVO prediction = GetPrediction(roleId);
        return prediction == null ? 0 : prediction.attackUp;
    }

    private IEnumerator DestroyLater(GameObject go, float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(go);
    }

    #endregion

    #region IMap

    public void CombatStart(CombatActionCombatStartVO action)
    {
        SuperFunction.Instance.DispatchEvent<int>(Guide.EventGo, Guide.COMBAT_START_EVENT, _site.id);
        Game.SoundManager.PlaySound(GameConstant.SOUND_BATTLE_START);
        Next(false);
    }

    public void NewRoundStart(CombatActionNewRoundVO action, string helpKey)
    {
        _round = action.round;
        _step = 0;
        _face.SetRound(_round, _initData.roundLimit);
        ShowRoundBanner(CombatConstant.COMBAT_TEAM_TYPE_ATTACK, () =>
        {
            // The tutorial may answer with a tip view; the round goes on once it has closed.
            BaseView tipView = null;
            SuperFunction.Instance.DispatchEvent<BaseView, int>(Guide.EventGo, Guide.COMBAT_ROUND_EVENT, ref tipView, _round);
            StartCoroutine(WaitClosed(tipView, () => ShowHelp(helpKey, () => Next(false))));
        });
    }

    public void DefenderRoundStart(CombatActionNewRoundVO action, string helpKey)
    {
        ShowRoundBanner(CombatConstant.COMBAT_TEAM_TYPE_DEFENSE, () => ShowHelp(helpKey, () => Next(false)));
    }

    public void JoinRole(CombatActionRoleJoinVO action)
    {
        action.roles.ForEach(role => AddRole(role, action.teamId));
        // PositionMap keeps one marker per role, so it is built again with the newcomers.
        RebuildPositionMap();
        Next(false);
    }

    public void NextExecutor(CombatActionNextExecutorVO action, bool guest)
    {
        _teamType = action.teamId;
        _ranges = action.ranges;
        _executors = action.executors;
        _dangerRange.RefreshRange(_ranges);
        ShowOperationalTiles();
        RefreshGrey();
        if (_teamType != CombatConstant.COMBAT_TEAM_TYPE_ATTACK)
        {
            // The defenders are played by the combat engine.
            Next(true);
            return;
        }
        // A resumed battle replays its saved operations before the player takes over.
        if (!CombatManager.GetInstance().DoOperation())
        {
            return;
        }
        _inputEnabled = true;
        _face.SetPlayerTurn(true);
        SuperFunction.Instance.DispatchEvent<int>(Guide.EventGo, Guide.COMBAT_ROUND_STEP_EVENT, _step);
        _step++;
    }

    public void OpenCombatScene(CombatActionAttackSceneVO action)
    {
        // The battle animation setting (prefs_key_combat_animation) can turn the close-up off.
        if (_prediction == null || PlayerPrefs.GetInt(GameConstant.PREFS_KEY_COMBAT_ANIMATION, 1) == 0)
        {
            Next(false);
            return;
        }
        _fightScene.SetActive(true);
        foreach (RoleAttackResultVO result in _prediction.data)
        {
            RoleVO vo = _roleVos[result.id];
            _sceneRoles[vo.id] = CreateRoleAnimation(vo, vo.IsAttacker ? _fightLeft : _fightRight,
                GameConstant.ROLE_BIG_SCALE);
        }
        StartCoroutine(Wait(HIT_TIME, () => Next(false)));
    }

    public void CloseCombatScene(CombatActionAttackSceneVO action)
    {
        CloseFightScene();
        _face.HideDPSInfo();
        _prediction = null;
        Next(false);
    }

    public void ShowAttackPrediction(CombatActionAttackResultVO action)
    {
        _prediction = action;
        RoleVO a = _roleVos[action.data[0].id];
        RoleVO b = _roleVos[action.data[1].id];
        _face.ShowDPSInfo(a, b, action);
        Next(false);
    }

    public void SyncRole(CombatActionSyncVO action)
    {
        RoleVO vo = _roleVos[action.id];
        int change = action.hp - vo.hp.value;
        if (change != 0)
        {
            // The HUD bars animate from the old value; the role then takes the engine's value.
            _face.UpdateHP(vo.id, change);
            ShowHpChange(vo, change);
        }
        vo.hp.value = action.hp;
        if (!action.point.EqualWith(vo.point))
        {
            SetRolePoint(vo, action.point);
        }
        if (action.hp <= 0 && _sprites.ContainsKey(vo.id))
        {
            KillRole(vo);
            return;
        }
        StartCoroutine(Wait(HIT_TIME, () => Next(false)));
    }

    public void SyncCD(CombatActionCDVO action)
    {
        _roleVos[action.id].cd = action.cd;
        Next(false);
    }

    public void SyncExp(CombatActionSyncExpVo action)
    {
        RoleVO vo = _roleVos[action.id];
        ExpUpView view = Game.ViewManager.ShowView<ExpUpView>(new Tuple<CombatActionSyncExpVo, RoleVO>(action, vo));
        StartCoroutine(WaitClosed(view, () =>
        {
            if (action.isUpLevel)
            {
                vo.level++;
            }
            vo.exp = action.exp;
            vo.nextExp = action.nextExp;
            Next(false);
        }));
    }

    public void DoDefense(CombatActionDefenseVO action)
    {
        Play(action.id, GameConstant.ANIMATION_STAND);
        Next(false);
    }

    public void Move(CombatActionMoveVO action)
    {
        StartCoroutine(MoveAlong(_roleVos[action.id], action.path, () => Next(false)));
    }

    public void ReviveRole(CombatActionRoleReviveVO action)
    {
        foreach (string id in action.ids)
        {
            RoleVO vo = _roleVos[id];
            RoleAnimation animation = _roles[id];
            animation.gameObject.SetActive(true);
            _sprites[id] = animation.GetComponent<SpriteComponent>();
            if (_loaded.Contains(animation))
            {
                animation.UnGray();
                animation.FadeAnimation(1f, 0.3f);
            }
        }
        RebuildPositionMap();
        StartCoroutine(Wait(HIT_TIME, () => Next(false)));
    }

    public void Attack(CombatActionSkillVO action, CombatActionCDVO cd, CombatActionSkillVO secondSkill)
    {
        StartCoroutine(PlayAttack(action, cd, secondSkill));
    }

    public void Surrender()
    {
        StopInput();
        Next(false);
    }

    public void BeforeRevive()
    {
        StopInput();
    }

    public void ShowReviveUIEffect()
    {
        _effects.Add(Effect.Initialize().CreateEffect("effect_revive", transform, GameConstant.LAYER_FRONT_UI,
            Vector3.zero, Vector3.one));
    }

    public void HideSwapBtn()
    {
        _operated = true;
        _face.HideSwapButton();
    }

    public void SetTeamType(int teamType)
    {
        _teamType = teamType;
    }

    #endregion

    #region Animations

    private void Next(bool auto)
    {
        CombatManager.GetInstance().Next(auto);
    }

    private void ShowRoundBanner(int teamType, Action callback)
    {
        Game.ViewManager.ShowView<CombatRoundView>(new Tuple<int, int, Action>(_round, teamType, callback));
    }

    private void ShowHelp(string helpKey, Action callback)
    {
        if (string.IsNullOrEmpty(helpKey))
        {
            callback();
            return;
        }
        Game.ViewManager.ShowView<HelpTipsView>(new Tuple<string, Action>(helpKey, callback));
    }

    private static IEnumerator WaitClosed(BaseView view, Action callback)
    {
        yield return new WaitUntil(() => view == null || !view.gameObject.activeSelf);
        callback();
    }

    private static IEnumerator Wait(float seconds, Action callback)
    {
        yield return new WaitForSeconds(seconds);
        callback();
    }

    private IEnumerator MoveAlong(RoleVO vo, List<Vector5> path, Action callback)
    {
        Game.SoundManager.PlaySound(GameConstant.SOUND_BATTLE_MOVE);
        Play(vo.id, GameConstant.ANIMATION_ATTACK_WALK);
        foreach (Vector5 point in path)
        {
            Place(_roles[vo.id], point);
            yield return new WaitForSeconds(STEP_TIME);
        }
        SetRolePoint(vo, path[path.Count - 1]);
        Play(vo.id, GameConstant.ANIMATION_STAND);
        callback();
    }

    private IEnumerator PlayAttack(CombatActionSkillVO action, CombatActionCDVO cd, CombatActionSkillVO secondSkill)
    {
        yield return StartCoroutine(PlaySkill(action));
        if (secondSkill != null)
        {
            yield return StartCoroutine(PlaySkill(secondSkill));
        }
        if (cd != null)
        {
            _roleVos[cd.id].cd = cd.cd;
        }
        Next(false);
    }

    /// <summary>
    /// One strike: the striker's animation, then the target's hurt. A strike with ultimate damage
    /// in the prediction first shows the striker's portrait. The hit numbers come with the sync
    /// actions that follow.
    /// </summary>
    private IEnumerator PlaySkill(CombatActionSkillVO skill)
    {
        RoleVO actor = _roleVos[skill.actorId];
        if (skill.actorId == skill.targetId)
        {
            Play(actor.id, GameConstant.ANIMATION_SKILL);
            yield return new WaitForSeconds(ACTION_TIME);
            yield break;
        }
        RoleAttackResultVO prediction = GetPrediction(actor.id);
        if (prediction != null && prediction.ultDmg > 0)
        {
            _skillImageEffect.show(actor.tachie, actor.IsAttacker ? 1 : -1);
        }
        Play(actor.id, GameConstant.ANIMATION_ATTACK);
        yield return new WaitForSeconds(HIT_TIME);
        Play(skill.targetId, GameConstant.ANIMATION_HURT);
        Game.SoundManager.PlaySound(GameConstant.SOUND_BATTLE_HURT);
        yield return new WaitForSeconds(ACTION_TIME - HIT_TIME);
        Play(actor.id, GameConstant.ANIMATION_STAND);
    }

    private void KillRole(RoleVO vo)
    {
        _sprites.Remove(vo.id);
        _positionMap.HideTile(vo.id);
        Game.SoundManager.PlaySound(GameConstant.SOUND_BATTLE_DIE);
        RoleAnimation animation = _roles[vo.id];
        if (_loaded.Contains(animation))
        {
            animation.PlayDieAnimation(0f, HIT_TIME);
        }
        StartCoroutine(Wait(HIT_TIME, () =>
        {
            animation.gameObject.SetActive(false);
            Next(false);
        }));
    }

    private void CloseFightScene()
    {
        foreach (RoleAnimation animation in _sceneRoles.Values)
        {
            _loaded.Remove(animation);
            Destroy(animation.gameObject);
        }
        _sceneRoles.Clear();
        _fightScene.SetActive(false);
    }

    #endregion

    #region Player input

    private void ShowOperationalTiles()
    {
        _positionMap.HideTiles();
        foreach (string id in _executors)
        {
            _positionMap.ShowOperationalTipTile(id, _roleVos[id].cd);
        }
    }

    private void StopInput()
    {
        _inputEnabled = false;
        _face.SetPlayerTurn(false);
        ClearSelection();
        if (_swapping)
        {
            EndSwap();
        }
    }

    /// <summary>
    /// Asks the tutorial whether this tap may go through (it vetoes every cell but its step's).
    /// </summary>
    private static bool CheckGuide(string eventName, Vector5 point)
    {
        bool pass = true;
        SuperFunction.Instance.DispatchEvent<bool, int, int>(Guide.EventGo, eventName, ref pass, point.x, point.y);
        return pass;
    }

    private void OnClickCell(GameObject go)
    {
        if (!_inputEnabled)
        {
            return;
        }
        Vector5 point = _cells[go];
        if (_swapping)
        {
            OnClickSwapCell(point);
            return;
        }
        if (_selected == null)
        {
            if (CheckGuide(Guide.CHECK_COMBAT_DOWN_EVENT, point))
            {
                PickRole(RoleAt(point));
            }
            return;
        }
        if (!CheckGuide(Guide.CHECK_COMBAT_UP_EVENT, point))
        {
            return;
        }
        RoleVO role = RoleAt(point);
        switch (_tileMap.GetTileType(_sprites[_selected.id], point))
        {
            case GameConstant.TILE_TYPE_OWNER:
                if (_target != null)
                {
                    CancelTarget();
                }
                else
                {
                    SendMove(_selected.point);
                }
                break;
            case GameConstant.TILE_TYPE_REACHABLE:
            case GameConstant.TILE_TYPE_REACHABLEEX:
                SendMove(point);
                break;
            case GameConstant.TILE_TYPE_HITTARGET:
            case GameConstant.TILE_TYPE_SUPPORTTARGET:
                PickTarget(role);
                break;
            default:
                // Another cell drops the pick (the tutorial shows its step tip again) and may pick
                // the role standing there.
                ClearSelection();
                SuperFunction.Instance.DispatchEvent<int>(Guide.EventGo, Guide.COMBAT_OPEN_TIP_VIEW_EVENT, _step - 1);
                PickRole(role);
                break;
        }
    }

    /// <summary>
    /// Shows the tapped role's info; one of the player's heroes that may still act becomes the
    /// selection, an enemy toggles its reach in the danger outline.
    /// </summary>
    private void PickRole(RoleVO role)
    {
        if (role == null)
        {
            return;
        }
        _face.ShowRoleInfo(role);
        if (role.teamType != _teamType || !_executors.Contains(role.id))
        {
            if (!role.IsAttacker)
            {
                _dangerRange.UpdateUnitRange(_sprites[role.id]);
            }
            return;
        }
        Range range = _ranges.Find(item => item.id == role.id);
        if (range == null)
        {
            return;
        }
        _selected = role;
        SpriteComponent sprite = _sprites[role.id];
        _tileMap.UpdateRange(sprite, range, _sprites);
        _tileMap.ShowRange(sprite);
        _positionMap.ShowSelectedTipTile(role.id);
        SuperFunction.Instance.DispatchEvent<int>(Guide.EventGo, Guide.COMBAT_CLOSE_TIP_VIEW_EVENT, _step - 1);
    }

    private void ClearSelection()
    {
        if (_selected == null)
        {
            return;
        }
        CancelTarget();
        _selected = null;
        _tileMap.HideTiles();
        ShowOperationalTiles();
    }

    /// <summary>
    /// First tap on a target: the hero stands on the cell it would strike from and the
    /// prediction is shown; the second tap on the same target sends the attack.
    /// </summary>
    private void PickTarget(RoleVO target)
    {
        if (target == _target)
        {
            SendAttack();
            return;
        }
        Vector5 stand = FindStandPoint(target);
        if (stand == null)
        {
            return;
        }
        CancelTarget();
        _target = target;
        _standPoint = stand;
        Place(_roles[_selected.id], stand);
        if (target.teamType == _selected.teamType)
        {
            _positionMap.ShowSupportTipTile(target.id, target.point);
        }
        else
        {
            _positionMap.ShowAttackTipTile(target.id, target.point);
        }
        RoleVO executor = _selected;
        CombatManager.GetInstance().GetAttackInfo(executor.id, target.id, stand, target.point, true, result =>
        {
            // A late answer for an older target comes back as null.
            if (result != null && _target == target)
            {
                _face.ShowPreDPSInfo(executor, target, result);
            }
        });
    }

    private void CancelTarget()
    {
        if (_target == null)
        {
            return;
        }
        Game.SoundManager.PlaySound(GameConstant.SOUND_BATTLE_PLAYER_CANCEL);
        _positionMap.HideTile(_target.id);
        Place(_roles[_selected.id], _selected.point);
        _target = null;
        _standPoint = null;
        _face.HideDPSInfo();
    }

    /// <summary>
    /// Where the hero strikes the target from: where it stands if the target is in its weapon's
    /// reach, else the nearest cell it can reach at that distance (or closer).
    /// </summary>
    private Vector5 FindStandPoint(RoleVO target)
    {
        List<Vector5> cells = new List<Vector5>(_ranges.Find(item => item.id == _selected.id).reachable);
        cells.Insert(0, _selected.point);
        int attackRange = _initRoles[_selected.id].attackRange;
        Vector5 best = null;
        foreach (bool exact in new[] { true, false })
        {
            foreach (Vector5 cell in cells)
            {
                RoleVO standing = RoleAt(cell);
                int reach = Distance(cell, target.point);
                bool fits = exact ? reach == attackRange : reach <= attackRange;
                if (fits && (standing == null || standing == _selected)
                    && (best == null || Distance(cell, _selected.point) < Distance(best, _selected.point)))
                {
                    best = cell;
                }
            }
            if (best != null)
            {
                break;
            }
        }
        return best;
    }

    private static int Distance(Vector5 a, Vector5 b)
    {
        return Math.Abs(a.x - b.x) + Math.Abs(a.y - b.y);
    }

    private void SendMove(Vector5 point)
    {
        RoleVO executor = _selected;
        BeginOperation();
        CombatManager.GetInstance().GetMoveOperationJson(executor.id, point, () => Next(false));
    }

    private void SendAttack()
    {
        RoleVO executor = _selected;
        RoleVO target = _target;
        Vector5 stand = _standPoint;
        BeginOperation();
        CombatManager.GetInstance().GetAttackOperationJson(executor.id, stand, target.point, () =>
        {
            // The engine's step comes without the move: the hero already stands there.
            SetRolePoint(executor, stand);
            Next(false);
        });
    }

    private void BeginOperation()
    {
        _target = null;
        StopInput();
        if (!_operated)
        {
            HideSwapBtn();
        }
    }

    #endregion

    #region Swap

    /// <summary>
    /// HUD swap button: the first press shows the attacker base, the second sends the new places
    /// (if any changed) to the combat engine.
    /// </summary>
    public void ToggleSwap()
    {
        if (!_inputEnabled || _operated)
        {
            return;
        }
        if (!_swapping)
        {
            ClearSelection();
            _swapping = true;
            _swapped = false;
            _swapPoint = null;
            _positionMap.ShowSwapTiles();
            _tileMap.ShowSwapRange();
            return;
        }
        EndSwap();
        if (_swapped)
        {
            List<RolePositionVO> positions = new List<RolePositionVO>();
            foreach (RoleVO vo in _roleVos.Values)
            {
                if (vo.IsAttacker)
                {
                    positions.Add(new RolePositionVO { id = vo.id, x = vo.point.x, y = vo.point.y });
                }
            }
            StopInput();
            CombatManager.GetInstance().DoSwapSpacesJson(positions, () => Next(false));
        }
    }

    private void EndSwap()
    {
        _swapping = false;
        _positionMap.HideSwapTiles();
        _tileMap.CancelSwapRange();
    }

    private void OnClickSwapCell(Vector5 point)
    {
        if (_tileMap.FindSwapTile(point) < 0)
        {
            return;
        }
        if (_swapPoint == null)
        {
            _swapPoint = point;
            _positionMap.BeginSwap();
            _positionMap.ShowSelectedSwap(point.key);
            return;
        }
        RoleVO first = RoleAt(_swapPoint);
        RoleVO second = RoleAt(point);
        if (first != null)
        {
            SetRolePoint(first, point);
        }
        if (second != null)
        {
            SetRolePoint(second, _swapPoint);
        }
        _swapped = _swapped || first != null || second != null;
        _swapPoint = null;
        // The swap markers follow the heroes, so the markers are laid out again.
        RebuildPositionMap();
        _positionMap.ShowSwapTiles();
    }

    #endregion

    #region HUD

    public void ToggleDangerRange()
    {
        _dangerRange.UpdateMapRange();
    }

    /// <summary>
    /// HUD end-turn button: after a confirmation the remaining heroes wait.
    /// </summary>
    public void EndRound()
    {
        if (!inputEnabled)
        {
            return;
        }
        Game.ViewManager.ShowView<AlertView>()
            .SetContent(Game.LOC_TEXT("BATTLE_TEXT_13"))
            .SetRedLabel(Game.LOC_TEXT("BTN_04"))
            .SetBlueLabel(Game.LOC_TEXT("BTN_03"))
            .SetBlueBtnHandler(() =>
            {
                if (!inputEnabled)
                {
                    return;
                }
                BeginOperation();
                CombatManager.GetInstance().EndRoundJson(() => Next(false));
            });
    }

    #endregion
}
