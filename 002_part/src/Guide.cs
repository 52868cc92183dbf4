/*
 * Runs the scripted tutorial battles. On Awake it reads the actor's saved status and, unless
 * guideIndex is -1, starts the first entry of a fixed list of guide combats. Starting a battle
 * means decoding its JSON setup and giving it to the combat manager once combat resources load.
 * Combat code talks to this component through events on a shared GameObject: round and step events
 * open named tip panels, and map press and release checks limit input to the cells a step names.
 * When a battle ends it moves to the next entry, and after the last one it marks the guide
 * finished and uploads the status. GuideCombat and GuideCombatRound hold each battle's JSON and
 * its round tips and steps.
 */
using UnityEngine;
using System.Collections.Generic;
using superFunction;
/// <summary>
/// 新手引导
/// </summary>
public class Guide : MonoBehaviour
{
    /// <summary>
    /// 开始战斗事件
    /// </summary>
    public const string COMBAT_START_EVENT = "combat_start";
    /// <summary>
    /// 检查战斗事件上
    /// </summary>
    public const string CHECK_COMBAT_UP_EVENT = "CheckCombatUpEvent";
    /// <summary>
    /// 检查战斗事下
    /// </summary>
    public const string CHECK_COMBAT_DOWN_EVENT = "CheckCombatDownEvent";
    /// <summary>
    /// 战斗点击事件
    /// </summary>
    public const string COMBAT_CLICK_EVENT = "CombatClickEvent";
    /// <summary>
    /// 战斗回合开始事件
    /// </summary>
    public const string COMBAT_ROUND_EVENT = "CombatRoundEvent";
    /// <summary>
    /// 战斗回合进度事件
    /// </summary>
    public const string COMBAT_ROUND_STEP_EVENT = "CombatRoundStepEvent";
    /// <summary>
    /// 关闭提示界面
    /// </summary>
    public const string COMBAT_CLOSE_TIP_VIEW_EVENT = "CombatCloseTipViewEvent";
    /// <summary>
    /// 打开提示界面
    /// </summary>
    public const string COMBAT_OPEN_TIP_VIEW_EVENT = "CombatOpenTipViewEvent";
    /// <summary>
    /// 战斗结束
    /// </summary>
    public const string COMBAT_END_EVENT = "combat_end";
    /// <summary>
    /// 战斗对话开始
    /// </summary>
    public const string COMBAT_DIALOGUE_START_EVENT = "CombatDialogueStart";
    /// <summary>
    /// 战斗对话完成
    /// </summary>
    public const string COMBAT_DIALOGUE_END_EVENT = "CombatDialogueEnd";

    /// <summary>
    /// Battle setup for the first guide combat, in the form JSON.Decode reads as CombatStartResult.
    /// InitCombat reads only initMap.siteId directly and passes the whole decoded result to the
    /// combat manager.
    /// </summary>
    static string combatJSON01 = "{\"combatId\":9683,\"initData\":{\"initMap\":{\"block\":null,\"data\":\"2;2;2;2;2;2;2;2;2;2;2;2;2;1;1;1;1;2;2;1;1;1;1;2;2;1;1;1;1;2;2;1;1;1;1;2;2;2;2;2;2;2;2;2;2;2;2;2\",\"height\":8,\"id\":900101,\"name\":null,\"siteId\":900101,\"width\":6},\"initTeamAttack\":{\"displayName\":\"Player13327\",\"id\":101,\"maxMember\":0,\"members\":[{\"armType\":1,\"atkGrow\":8,\"attackRange\":1,\"attackType\":1,\"backToBack\":false,\"cd\":0,\"character\":17,\"color\":2,\"defGrow\":7,\"defMag\":4,\"defPhy\":7,\"dmg\":8,\"evolution\":1,\"exp\":0,\"grade\":0,\"hp\":18,\"hpGrow\":7,\"id\":\"301_4627\",\"instanceId\":4627,\"level\":1,\"maxHp\":18,\"move\":2,\"prototypeId\":1301,\"prototypeType\":2,\"resGrow\":4,\"roleType\":2,\"round\":0,\"skills\":[{\"atk\":0,\"cd\":0,\"def\":0,\"hp\":0,\"id\":1030102,\"power\":8,\"range\":1,\"res\":0,\"script\":\"SkillIncapability\",\"skillParams\":null,\"sp\":100,\"spd\":0,\"type\":1}],\"sn\":0,\"sp\":0,\"spdGrow\":5,\"speed\":5,\"star\":3,\"summon\":0,\"teamIndex\":0,\"weaponType\":3,\"x\":1,\"y\":4}],\"useAIDecider\":false},\"initTeamDefense\":{\"displayName\":\"第1关\",\"id\":102,\"maxMember\":0,\"members\":[{\"armType\":1,\"atkGrow\":8,\"attackRange\":1,\"attackType\":1,\"backToBack\":false,\"cd\":0,\"character\":0,\"color\":3,\"defGrow\":9,\"defMag\":3,\"defPhy\":9,\"dmg\":8,\"evolution\":1,\"exp\":0,\"grade\":0,\"hp\":0,\"hpGrow\":8,\"id\":\"11\",\"instanceId\":11,\"level\":1,\"maxHp\":18,\"move\":2,\"prototypeId\":26011,\"prototypeType\":2,\"resGrow\":2,\"roleType\":1,\"round\":0,\"skills\":[{\"atk\":0,\"cd\":0,\"def\":0,\"hp\":0,\"id\":1020101,\"power\":6,\"range\":1,\"res\":0,\"script\":\"SkillIncapability\",\"skillParams\":null,\"sp\":50,\"spd\":0,\"type\":1}],\"sn\":0,\"sp\":0,\"spdGrow\":4,\"speed\":4,\"star\":3,\"summon\":0,\"teamIndex\":0,\"weaponType\":2,\"x\":4,\"y\":4}],\"useAIDecider\":true},\"mode\":0,\"model\":\"AllIn;AllKill;\",\"roundLimit\":4},\"stamina\":{\"absoluteTime\":1535023011000,\"actorId\":13327,\"code\":\"STAMINA\",\"time\":24869,\"value\":77}}";
    /// <summary>
    /// Battle setup for the second guide combat, decoded the same way as the first.
    /// </summary>
    static string combatJSON02 = "{\"combatId\":13277,\"initData\":{\"initMap\":{\"block\":\"[]\",\"data\":\"4;1;1;1;1;4;1;1;1;1;1;1;4;1;1;1;1;4;1;1;1;1;1;1;4;1;1;1;1;4;1;1;1;1;1;1;4;1;1;1;1;4;1;1;1;1;1;1\",\"height\":8,\"id\":100901,\"name\":null,\"siteId\":900201,\"width\":6},\"initTeamAttack\":{\"displayName\":\"Player13327\",\"id\":101,\"maxMember\":0,\"members\":[{\"armType\":1,\"atkGrow\":7,\"attackRange\":2,\"attackType\":1,\"backToBack\":false,\"cd\":0,\"character\":13,\"color\":4,\"defGrow\":7,\"defMag\":3,\"defPhy\":7,\"dmg\":7,\"evolution\":1,\"exp\":0,\"grade\":0,\"hp\":18,\"hpGrow\":7,\"id\":\"301_6489\",\"instanceId\":6489,\"level\":1,\"maxHp\":18,\"move\":2,\"prototypeId\":1901,\"prototypeType\":2,\"resGrow\":2,\"roleType\":2,\"round\":0,\"skills\":[{\"atk\":0,\"cd\":0,\"def\":0,\"hp\":0,\"id\":1050301,\"power\":4,\"range\":2,\"res\":0,\"script\":\"SkillBrave\",\"skillParams\":\"{\\\"attackCount\\\":2}\",\"sp\":200,\"spd\":-5,\"type\":1},{\"atk\":0,\"cd\":0,\"def\":0,\"hp\":0,\"id\":3020601,\"power\":0,\"range\":1,\"res\":0,\"script\":\"SkillShove\",\"skillParams\":null,\"sp\":300,\"spd\":0,\"type\":3}],\"sn\":0,\"sp\":0,\"spdGrow\":5,\"speed\":6,\"star\":4,\"summon\":0,\"teamIndex\":0,\"weaponType\":5,\"x\":1,\"y\":4},{\"armType\":1,\"atkGrow\":6,\"attackRange\":1,\"attackType\":1,\"backToBack\":false,\"cd\":0,\"character\":16,\"color\":3,\"defGrow\":4,\"defMag\":5,\"defPhy\":4,\"dmg\":7,\"evolution\":1,\"exp\":0,\"grade\":0,\"hp\":18,\"hpGrow\":6,\"id\":\"301_8466\",\"instanceId\":8466,\"level\":1,\"maxHp\":18,\"move\":2,\"prototypeId\":1201,\"prototypeType\":2,\"resGrow\":6,\"roleType\":2,\"round\":0,\"skills\":[{\"atk\":0,\"cd\":0,\"def\":0,\"hp\":0,\"id\":1020103,\"power\":11,\"range\":1,\"res\":0,\"script\":\"SkillIncapability\",\"skillParams\":null,\"sp\":200,\"spd\":0,\"type\":1},{\"atk\":0,\"cd\":3,\"def\":0,\"hp\":0,\"id\":2010501,\"power\":0,\"range\":0,\"res\":0,\"script\":\"SkillShadow\",\"skillParams\":\"{\\\"atk\\\":1.5}\",\"sp\":200,\"spd\":0,\"type\":2}],\"sn\":0,\"sp\":0,\"spdGrow\":9,\"speed\":10,\"star\":4,\"summon\":0,\"teamIndex\":1,\"weaponType\":2,\"x\":1,\"y\":3}],\"useAIDecider\":false},\"initTeamDefense\":{\"displayName\":\"第1关\",\"id\":102,\"maxMember\":0,\"members\":[{\"armType\":1,\"atkGrow\":7,\"attackRange\":1,\"attackType\":1,\"backToBack\":false,\"cd\":0,\"character\":0,\"color\":1,\"defGrow\":6,\"defMag\":2,\"defPhy\":5,\"dmg\":3,\"evolution\":1,\"exp\":0,\"grade\":0,\"hp\":0,\"hpGrow\":7,\"id\":\"11\",\"instanceId\":11,\"level\":1,\"maxHp\":17,\"move\":2,\"prototypeId\":10001,\"prototypeType\":1,\"resGrow\":4,\"roleType\":1,\"round\":0,\"skills\":[{\"atk\":0,\"cd\":0,\"def\":0,\"hp\":0,\"id\":1010101,\"power\":6,\"range\":1,\"res\":0,\"script\":\"SkillIncapability\",\"skillParams\":null,\"sp\":50,\"spd\":0,\"type\":1}],\"sn\":0,\"sp\":0,\"spdGrow\":7,\"speed\":5,\"star\":2,\"summon\":0,\"teamIndex\":0,\"weaponType\":1,\"x\":4,\"y\":3},{\"armType\":1,\"atkGrow\":7,\"attackRange\":2,\"attackType\":1,\"backToBack\":false,\"cd\":0,\"character\":0,\"color\":4,\"defGrow\":6,\"defMag\":0,\"defPhy\":4,\"dmg\":3,\"evolution\":1,\"exp\":0,\"grade\":0,\"hp\":0,\"hpGrow\":7,\"id\":\"12\",\"instanceId\":12,\"level\":1,\"maxHp\":16,\"move\":2,\"prototypeId\":10241,\"prototypeType\":1,\"resGrow\":2,\"roleType\":1,\"round\":0,\"skills\":[{\"atk\":0,\"cd\":0,\"def\":0,\"hp\":0,\"id\":1050101,\"power\":4,\"range\":2,\"res\":0,\"script\":\"SkillFlyEffect\",\"skillParams\":\"{\\\"dmg\\\":150}\",\"sp\":50,\"spd\":0,\"type\":1}],\"sn\":0,\"sp\":0,\"spdGrow\":6,\"speed\":5,\"star\":2,\"summon\":0,\"teamIndex\":1,\"weaponType\":5,\"x\":5,\"y\":4}],\"useAIDecider\":true},\"mode\":0,\"model\":\"AllIn;AllKill\",\"roundLimit\":99},\"stamina\":{\"absoluteTime\":1536831222152,\"actorId\":13327,\"code\":\"STAMINA\",\"time\":299966,\"value\":78}}";

    /// <summary>
    /// 状态数据
    /// </summary>
    private ActorStatus _status;

    /// <summary>
    /// 事件载体GameObject
    /// </summary>
    private static GameObject _eventGO;
    /// <summary>
    /// Creates the event GameObject on first access and returns the same object on every later
    /// access.
    /// </summary>
    public static GameObject EventGo { get { return _eventGO == null ? (_eventGO = new GameObject("GuideEventGo")) : _eventGO ; } }

    /// <summary>
    /// Falls back to a fresh ActorStatus when the saved status string is null or decodes to null. A
    /// guideIndex of -1 means the guide is already done, so the component removes itself. Otherwise
    /// it always starts at the first guide combat, whatever index was stored.
    /// </summary>
    void Awake()
    {
        _status = (GameData.actor.status != null ? JSON.Decode<ActorStatus>(GameData.actor.status) : new ActorStatus()) ?? new ActorStatus();
        if (_status.guideIndex == -1)
        {
            Destroy(this);
        }
        else
        {
            // Per-battle state is reset so that no round or step from an earlier battle is used.
            _index = 0;
            _roundList = null;
            _combatRound = null;
            _roundStep = null;
            GuideCombat guidecombat = GetGuideCombat(_index);
            if (guidecombat != null)
            {
                _roundList = guidecombat.combatRounds;
                // Listeners are added before the battle starts so the battle's first events reach
                // this component. DisableCombatClick then rejects every map press and release
                // until a guide step installs its own checks.
                AddEventListeners();
                DisableCombatClick();
                InitCombat(guidecombat.combatJSON);
            }
            else
            {
                Destroy(this);
            }
        }
    }

    int _index;
    List<GuideCombat> _guidecombats;
    /// <summary>
    /// Returns null past the end of the list, which callers treat as no more guide battles. For
    /// example, with two entries, index 2 gives null.
    /// </summary>
    GuideCombat GetGuideCombat(int index)
    {
        return index < _guidecombats.Count ? _guidecombats[index] : null;
    }

    /// <summary>
    /// The guide battle list is built in the constructor. Each dictionary key is the round number
    /// that CombatRound looks up. The first battle shows GuideTipsPanel at round 1 with one step;
    /// the second has step lists at rounds 1 and 2 and no round-level tip.
    /// </summary>
    public Guide()
    {
        _guidecombats = new List<GuideCombat>()
        {
            GuideCombat.Initialize(combatJSON01, new Dictionary<int, GuideCombatRound>()
                                   {
                {
                    1,   GuideCombatRound.Initialize(1,"GuideTipsPanel", new List<RoundStep>(){
                        RoundStep.Initialize("GuideTipAnimationPanel",1,4,4,4)
                    })
                }
            }),
            GuideCombat.Initialize(combatJSON02, new Dictionary<int, GuideCombatRound>()
                                   {
                {
                    1, GuideCombatRound.Initialize(1, new List<RoundStep>(){
                        RoundStep.Initialize("GuideTipAnimationPanel2",1,4,4,3),
                        RoundStep.Initialize("GuideTipAnimationPanel3",1,3,4,3)
                    })
                },
                {
                    2, GuideCombatRound.Initialize(1, new List<RoundStep>(){
                        RoundStep.Initialize("GuideTipAnimationPanel4",3,3,5,3)
                    })
                }
            })
        };
    }

    /// <summary>
    /// Decodes the battle setup and builds the site detail for its siteId. In the callback passed
    /// to LoadCombatResources, it clears all views, shows the site prelude and initializes the
    /// combat manager with the decoded result.
    /// </summary>
    void InitCombat(string combatJSON)
    {
        CombatStartResult result = JSON.Decode<CombatStartResult>(combatJSON);
        int siteId = result.initData.initMap.siteId;
        SiteDetailVO siteDetail = SiteDetailVO.Initialize(siteId);

        Game.ViewManager.LoadCombatResources(() => {
            Game.ViewManager.RemoveAllView();
            Game.ViewManager.ShowView<SitePreludeView>(siteDetail);
            CombatManager.GetInstance().Initialize(result);
        });
    }

    /// <summary>
    /// 添加事件侦听
    /// </summary>
    void AddEventListeners()
    {
        //战斗开始事件
        SuperFunction.Instance.AddEventListener<int>(_eventGO, COMBAT_START_EVENT, StartCombat);
        //战斗回合事件
        SuperFunction.Instance.AddEventListener<BaseView, int>(_eventGO, COMBAT_ROUND_EVENT, CombatRound);
        //战斗回合进度事件
        SuperFunction.Instance.AddEventListener<int>(_eventGO, COMBAT_ROUND_STEP_EVENT, CombatRoundStep);
        //战斗结束事件
        SuperFunction.Instance.AddEventListener<bool>(_eventGO, COMBAT_END_EVENT, EndCombat);
        //关闭提示界面事件
        SuperFunction.Instance.AddEventListener<int>(_eventGO, COMBAT_CLOSE_TIP_VIEW_EVENT, CloseTipView);
        //打开提示界面事件
        SuperFunction.Instance.AddEventListener<int>(_eventGO, COMBAT_OPEN_TIP_VIEW_EVENT, OpenTipView);

        // Dialogue start and end events are also registered. Only the start handler does anything,
        // sending an analytics tag chosen by which guide battle is running.
        SuperFunction.Instance.AddEventListener<int>(_eventGO, COMBAT_DIALOGUE_START_EVENT, GuideDialogueStart);
        SuperFunction.Instance.AddEventListener<int>(_eventGO, COMBAT_DIALOGUE_END_EVENT, GuideDialogueEnd);


    }

    /// <summary>
    /// 移除事件侦听
    /// </summary>
    void RemoveEventListeners()
    {
        // Also removes the map check listeners added by DisableCombatClick or CombatRoundStep, so
        // none of them outlive the current battle.
        SuperFunction.Instance.RemoveEventListener(_eventGO, COMBAT_START_EVENT);
        SuperFunction.Instance.RemoveEventListener(_eventGO, COMBAT_ROUND_EVENT);
        SuperFunction.Instance.RemoveEventListener(_eventGO, COMBAT_ROUND_STEP_EVENT);
        SuperFunction.Instance.RemoveEventListener(_eventGO, COMBAT_END_EVENT);
        SuperFunction.Instance.RemoveEventListener(_eventGO, COMBAT_CLOSE_TIP_VIEW_EVENT);
        SuperFunction.Instance.RemoveEventListener(_eventGO, COMBAT_OPEN_TIP_VIEW_EVENT);
        SuperFunction.Instance.RemoveEventListener(_eventGO, CHECK_COMBAT_UP_EVENT);
        SuperFunction.Instance.RemoveEventListener(_eventGO, CHECK_COMBAT_DOWN_EVENT);
        SuperFunction.Instance.RemoveEventListener(_eventGO, COMBAT_DIALOGUE_START_EVENT);
        SuperFunction.Instance.RemoveEventListener(_eventGO, COMBAT_DIALOGUE_END_EVENT);

    }

    /// <summary>
    /// 响应战斗开始事件
    /// </summary>
    /// <param name="index"></param>
    void StartCombat(int index, int data)
    {
        Log.Debug("StartCombat =============>", index);
        Log.Debug("StartCombat =============>", data);
        // The analytics tag is chosen by this component's current battle index, not by the index
        // argument of the event.
        if (_index == 0)
        {
            // 新手指引第1场战斗开始
            Game.sdk.accountSdk.SendBIData("guide_combat_start_1");
        }
        else if (_index == 1)
        {
            // 新手指引第2场战斗开始
            Game.sdk.accountSdk.SendBIData("guide_combat_start_2");
        }
    }


    /// <summary>
    /// Static, so the handler is created on the first Refresh and reused by every later call.
    /// </summary>
    static ServiceResponseHandler statusResponseHandler;

    void GuideDialogueStart(int index, int sn)
    {
        // Any battle index other than 0 sends the second dialogue tag.
        Game.sdk.accountSdk.SendBIData(_index == 0 ? "guide_dialog_1" : "guide_dialog_2");
    }

    void GuideDialogueEnd(int index, int sn)
    {

    }

    /// <summary>
    /// 响应战斗结束事件
    /// </summary>
    /// <param name="index"></param>
    void EndCombat(int index, ref bool guideEnd)
    {
        // On each battle end it sends the end tag, drops the listeners and advances _index. If no
        // battle follows, the guide is finished: guideEnd is set to true through the ref parameter
        // for the caller, the status is uploaded and the component destroys itself. Otherwise the
        // next battle is set up the same way Awake set up the first.
        if (_index == 0)
        {
            // 新手指引第1场战斗结束
            Game.sdk.accountSdk.SendBIData("guide_combat_end_1");
        }
        else if (_index == 1)
        {
            // 新手指引第2场战斗结束
            Game.sdk.accountSdk.SendBIData("guide_combat_end_2");
        }
        RemoveEventListeners();
        _index++;
        GuideCombat guidecombat = GetGuideCombat(_index);
        if (guidecombat == null)
        {

            RemoveEventListeners();
            Game.sdk.accountSdk.SendBIData("guide_course_end");
            Game.sdk.accountSdk.SetExtData("guide_course_end");
            guideEnd = true;
            Refresh();
            Destroy(this);
        }
        else
        {
            // _combatRound and _roundStep keep their values from the last battle until the next
            // round or step event replaces them.
            _roundList = guidecombat.combatRounds;
            AddEventListeners();
            DisableCombatClick();
            InitCombat(guidecombat.combatJSON);
        }
    }

    /// <summary>
    /// Marks the guide finished by setting guideIndex to -1, the value Awake treats as already
    /// done. It stores the status on the local actor, then sends it to the server as JSON. The
    /// response is only passed to GameUtil.CheckResponse.
    /// </summary>
    public void Refresh()
    {
        _status.guideIndex = -1;

        // 上传到服务器
        GameData.actor.UpdateStatus(_status);
        string json = JSON.Encode(_status);
        if (statusResponseHandler == null)
        {
            statusResponseHandler = new ServiceResponseHandler((response) =>
            {
                GameUtil.CheckResponse(response, true);
            });
        }
        GameService.ChangeActorStatus(json, statusResponseHandler);
    }

    /// <summary>
    /// Maps round numbers to guide rounds for the current battle; it is replaced each time a guide
    /// battle starts.
    /// </summary>
    Dictionary<int, GuideCombatRound> _roundList;
    GuideCombatRound _combatRound;

    /// <summary>
    /// 响应回合开始事件
    /// </summary>
    /// <param name="index"></param>
    /// <param name="round"></param>
    void CombatRound(int index, ref BaseView view, int round)
    {
        // Rounds with no entry clear _combatRound and show nothing; later step events then clear
        // the step too.
        if (!_roundList.TryGetValue(round, out _combatRound))
            return;

        string tipPanel = _combatRound.tipPanel;
        // The tip view is handed back through the ref parameter so the sender of the round event
        // gets it. It becomes null when the round has no tipPanel, as rounds built without one do.
        view = ShowTipView(tipPanel);

    }

    /// <summary>
    /// 根据名字显示提示
    /// </summary>
    /// <param name="tipPanel"></param>
    /// <returns></returns>
    BaseView ShowTipView(string tipPanel)
    {
        // Maps a panel name to its view type and opens it; a null or unknown name opens nothing
        // and returns null. A new tip panel needs a case here and a matching one in
        // CloseTipView(string).
        BaseView view = null;
        if (tipPanel != null)
        {
            switch (tipPanel)
            {
                case "GuideTipsPanel":
                    view = Game.ViewManager.ShowView<GuideTipsView>();
                    break;
                case "GuideTipAnimationPanel":
                    view = Game.ViewManager.ShowView<GuideTipsAnimationView>();
                    break;
                case "GuideTipAnimationPanel2":
                    view = Game.ViewManager.ShowView<GuideTipsAnimationView2>();
                    break;
                case "GuideTipAnimationPanel3":
                    view = Game.ViewManager.ShowView<GuideTipsAnimationView3>();
                    break;
                case "GuideTipAnimationPanel4":
                    view = Game.ViewManager.ShowView<GuideTipsAnimationView4>();
                    break;
                default:
                    break;
            }
        }

        return view;
    }

    /// <summary>
    /// Closes by name, matching the cases in ShowTipView; unknown or null names do nothing.
    /// </summary>
    void CloseTipView(string tipPanel)
    {
        if (tipPanel != null)
        {
            switch (tipPanel)
            {
                case "GuideTipsPanel":
                    Game.ViewManager.CloseView<GuideTipsView>();
                    break;
                case "GuideTipAnimationPanel":
                    Game.ViewManager.CloseView<GuideTipsAnimationView>();
                    break;
                case "GuideTipAnimationPanel2":
                    Game.ViewManager.CloseView<GuideTipsAnimationView2>();
                    break;
                case "GuideTipAnimationPanel3":
                    Game.ViewManager.CloseView<GuideTipsAnimationView3>();
                    break;
                case "GuideTipAnimationPanel4":
                    Game.ViewManager.CloseView<GuideTipsAnimationView4>();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Shows the current step's tip again, and does nothing when no step is active.
    /// </summary>
    void OpenTipView(int index,int roundIndex)
    {
        if (_roundStep == null)
            return;
        ShowTipView(_roundStep.tipPanel);

    }


    RoundStep _roundStep;

    /// <summary>
    /// Step events index into the current round's step list. The previous step's map checks, or the
    /// blanket rejection from DisableCombatClick, are removed first. So when the round or index has
    /// no step (for example index 2 in a two-step list), no press or release checks remain.
    /// Otherwise the step's tip is shown and the new checks limit input to the step's cells.
    /// </summary>
    void CombatRoundStep(int index, int roundIndex)
    {
        SuperFunction.Instance.RemoveEventListener(_eventGO, CHECK_COMBAT_UP_EVENT);
        SuperFunction.Instance.RemoveEventListener(_eventGO, CHECK_COMBAT_DOWN_EVENT);
        _roundStep = null;
        if (_combatRound == null)
            return;
        if (_combatRound.steps == null || roundIndex >= _combatRound.steps.Count)
            return;
        _roundStep = _combatRound.steps[roundIndex];
        ShowTipView(_roundStep.tipPanel);

        // Added only after _roundStep is set, because both checks read its cells.
        SuperFunction.Instance.AddEventListener<bool, int, int>(_eventGO, CHECK_COMBAT_UP_EVENT, CheckMapUp);
        SuperFunction.Instance.AddEventListener<bool, int, int>(_eventGO, CHECK_COMBAT_DOWN_EVENT, CheckMapDown);
    }

    /// <summary>
    /// Closes the current step's tip by its panel name, if a step is active.
    /// </summary>
    void CloseTipView(int index,int roundIndex)
    {
        if (_roundStep == null)
            return;
        CloseTipView(_roundStep.tipPanel);
    }

    void Step()
    {
        SuperFunction.Instance.DispatchEvent<int>(_eventGO, "combat", 1);
    }



    /// <summary>
    /// 检查所有地图点击，不可点击
    /// </summary>
    /// <param name="index"></param>
    /// <param name="allowed"></param>
    void CheckMapClickFail(int index, ref bool allowed, int x, int y)
    {
        allowed = false;
    }

    /// <summary>
    /// Replaces whatever map checks are registered with ones that reject all input, so the player
    /// cannot act on the map until a guide step allows specific cells.
    /// </summary>
    void DisableCombatClick()
    {
        SuperFunction.Instance.RemoveEventListener(_eventGO, CHECK_COMBAT_UP_EVENT);
        SuperFunction.Instance.RemoveEventListener(_eventGO, CHECK_COMBAT_DOWN_EVENT);
        SuperFunction.Instance.AddEventListener<bool, int, int>(_eventGO, CHECK_COMBAT_UP_EVENT, CheckMapClickFail);
        SuperFunction.Instance.AddEventListener<bool, int, int>(_eventGO, CHECK_COMBAT_DOWN_EVENT, CheckMapClickFail);
    }


    /// <summary>
    /// 抬起时的检查过滤，所有符合的才点击
    /// </summary>
    void CheckMapUp(int index, ref bool allowed, int x,int y)
    {
        Log.Debug("---------------------------CheckMapUp------------->>>>>>>>>>>");
        Log.Debug("x ==", x, "  y====", y);
        // Any release outside the step's end cell is vetoed by setting allowed to false; a match
        // leaves allowed as the caller set it.
        if (x == _roundStep.ex && y == _roundStep.ey)
        {
            Log.Debug("---------------------------------------->>>>>>>>>>>");
        }
        else
        {
            allowed = false;
        }
    }

    /// <summary>
    /// 按下时的检查过滤，符合的不点击，过滤
    /// </summary>
    void CheckMapDown(int index, ref bool allowed, int x, int y)
    {
        Log.Debug("---------------------------CheckMapDown------------->>>>>>>>>>>");
        Log.Debug("x ==", x, "  y====", y);
        // Any press outside the step's start cell is vetoed; a match leaves allowed unchanged.
        if (x == _roundStep.sx && y == _roundStep.sy )
        {
            Log.Debug("---------------------------------------->>>>>>>>>>>");
        }
        else
        {
            allowed = false;
        }
    }

    /// <summary>
    /// Removes the guide listeners and destroys the component, ending the guide without marking it
    /// finished in the actor status.
    /// </summary>
    public void GuideOnExit()
    {
        RemoveEventListeners();
        Destroy(this);
    }
}


/// <summary>
/// 新手引导战斗
/// </summary>
public class GuideCombat
{

    public GuideCombat() { }

    public string combatJSON { get; set; }

    public Dictionary<int, GuideCombatRound> combatRounds { get; set; }

    /// <summary>
    /// Pairs one battle's JSON setup with its table of guide rounds.
    /// </summary>
    public static GuideCombat Initialize(string json, Dictionary<int, GuideCombatRound> rounds)
    {
        GuideCombat gc = new GuideCombat();
        gc.combatJSON = json;
        gc.combatRounds = rounds;
        return gc;
    }

}

/// <summary>
/// 新手指引回合
/// </summary>
public class GuideCombatRound
{
    public GuideCombatRound() {

    }
    /// <summary>
    /// 第几回合
    /// </summary>
    public int round { get; set; }
    /// <summary>
    /// 提示界面
    /// </summary>
    public string tipPanel { get; set; }

    /// <summary>
    /// Steps are stored in the order that step events index them. The list may be null, which
    /// CombatRoundStep treats as having no steps.
    /// </summary>
    public List<RoundStep> steps;

    /// <summary>
    /// Leaves tipPanel null, so CombatRound shows no tip when such a round starts.
    /// </summary>
    public static GuideCombatRound Initialize(int round,List<RoundStep> steps) {
        GuideCombatRound gcr = new GuideCombatRound();
        gcr.round = round;
        gcr.steps = steps;
        return gcr;
    }

    /// <summary>
    /// Overload that also sets a round-level tip panel, which CombatRound opens when the round
    /// starts.
    /// </summary>
    public static GuideCombatRound Initialize(int round, string tipPanel, List<RoundStep> steps)
    {
        GuideCombatRound gcr = Initialize(round, steps);
        gcr.tipPanel = tipPanel;
        return gcr;
    }
}
