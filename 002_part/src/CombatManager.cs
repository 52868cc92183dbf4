/*
 * Runs one battle at a time as a singleton, between an external combat engine reached through
 * CombatBridge and the battle map view behind IMap. Starting a battle waits for the site prelude
 * view to close, may show a dialogue, then sets up site, help hints, log, map and costs before
 * asking the bridge for the first step. Each step is decoded into _stepVo, and Next/DoAction take
 * its actions one at a time and hand each to the map; player operations replace _stepVo through
 * further bridge calls. On combat over, the result is sent to GameService, the player returns to a
 * site-specific view, and Cleanup stops the tracked coroutines and timers. The running CombatLog
 * is saved to PlayerPrefs under a per-actor key, so an unfinished battle can later be replayed or
 * surrendered.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using UnityEngine;

public class CombatManager
{
    /// <summary>
    /// Coroutines started on Game.Mono for this battle are kept here so Cleanup can stop any still
    /// waiting on a view.
    /// </summary>
    protected readonly List<Coroutine> _coroutines = new List<Coroutine>();
    /// <summary>
    /// Timer handles from Utils.SetTimeout (the revive delay) are kept so Cleanup can cancel a
    /// pending resurrection.
    /// </summary>
    protected readonly List<long> _timers = new List<long>();
    /// <summary>
    /// The key of the signed-in actor, built at each use.
    /// </summary>
    private static string PREFS_KEY
    {
        // Because GameData.actor is read on each access, switching actors changes the key, and
        // each actor gets a separate saved report.
        get { return GameData.actor.id + "_unfinished_combat_report"; }
    }

    /// <summary>
    /// Created eagerly, and with a private constructor this is the only instance; all battle state
    /// lives on it, so starting a new battle overwrites the previous one.
    /// </summary>
    private static readonly CombatManager _instance = new CombatManager();

    private IMap _imap;
    private CombatStepVO _stepVo;
    private Site _site;
    private StoryVO _storyVo;
    private CombatLog _log;
    private List<UserOperation> _operations;

    /// <summary>
    /// Revive spend counters: _cost1 counts revives paid with the article and _cost2 those paid
    /// with crystal; both are copied into _log so they survive a saved-and-restored battle and are
    /// sent with FinishSiteCombat.
    /// </summary>
    private int _cost1;
    private int _cost2;
    /// <summary>
    /// Set by BackToChapterView and Logout; Logout checks it so teardown happens at most once per
    /// battle.
    /// </summary>
    private bool _battleEnd;
    private Dictionary<int, SiteHelp> _siteHelps;

    /// <summary>
    /// Holds the target of the most recent GetAttackInfo request, so a late reply for an older
    /// target can be recognised.
    /// </summary>
    private string _targeterId = string.Empty;

    private CombatManager()
    {
    }

    public static CombatManager GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// Normal site entry: after the prelude view closes, the site's type 1 (pre-battle) dialogue is
    /// shown, and only once it finishes does PreStart run. If the SDK reports a logout in the
    /// meantime, the battle never starts.
    /// </summary>
    public void Initialize(CombatStartResult result)
    {
        _battleEnd = false;

        _coroutines.Add(Game.Mono.StartCoroutine(
            WaitSitePreludeViewAnimationEnd(() => {
                this.ShowDialogueView(result.initData.initMap.siteId,
                    1, () => {
                    if (TPSDK.IsLogout) return;
                    this.PreStart(result);
                    
                });
            })
        ));
    }


    /// <summary>
    /// Arena entry: same wait for the prelude view, but no dialogue is shown, and the opponent is
    /// passed on so the log can record it.
    /// </summary>
    public void Initialize(CombatStartResult result, ArenaActor arenaActor)
    {
        _battleEnd = false;
        _coroutines.Add(Game.Mono.StartCoroutine(WaitSitePreludeViewAnimationEnd(
            () => {
            if (TPSDK.IsLogout) return;
            PreStart(result, arenaActor);
            })));
    }

    private Site SetSite(int siteId)
    {
        // Sets _site before anything else reads it; SetSiteHelps and Start both use _site, so
        // SetSite must run first.
        _site = DataHelper.GetSite(siteId);
        _storyVo = StoryVO.Initialize(_site);
        

        return _site;
    }

    /// <summary>
    /// Help hints are loaded only while the site is not yet passed (no actor record, or status
    /// other than Pass); a passed site gets an empty map, so GetHelpKey returns null for every
    /// round.
    /// </summary>
    private void SetSiteHelps(Site site)
    {
        var actorSite = GameData.actor.GetActorSite(site);
        if (actorSite == null || actorSite.status != ActorSite.Pass)
        {
            _siteHelps = DataHelper.GetSiteHelps(_site.id);
        }
        else
        {
            _siteHelps = new Dictionary<int, SiteHelp>();
        }
    }

	private void SetMap(CombatInitData initData)
	{
        // The view is returned as the IMap every action handler draws on, so _imap is null until
        // this runs.
        _imap = Game.ViewManager.ShowView<BattleMapView>(initData, false, true);
	}

    private void SetLog(long combatId, Site site, ArenaActor arenaActor = null)
    {
        _log = CombatLog.Initialize(combatId, site.id, site.siteType, arenaActor);
    }

    private void ResetCosts()
    {
        _cost1 = _cost2 = 0;
    }

    /// <summary>
    /// The order matters: SetSite fills _site for SetSiteHelps and Start, SetLog needs the site,
    /// and SetMap must create _imap before Start can produce actions that use it.
    /// </summary>
    private void PreStart(CombatStartResult result, ArenaActor arenaActor = null)
    {
        var site = SetSite(result.initData.initMap.siteId);
        SetSiteHelps(site);
        SetLog(result.combatId, site, arenaActor);
        SetMap(result.initData);
        ResetCosts();
        Start(result.initData);
    }

    /// <summary>
    /// Virtual so a subclass can replace the wait. If no prelude view is open, view is null and the
    /// WaitUntil never finishes, so the callback never runs.
    /// </summary>
    protected virtual IEnumerator WaitSitePreludeViewAnimationEnd(
        System.Action callback)
    {
        SitePreludeView view = Game.ViewManager.GetView<SitePreludeView>();
        
        yield return new WaitUntil(() => view != null && view.Closed);
        
        Game.ViewManager.CloseView<SitePreludeView>();
        callback();
    }


    /// <summary>
    /// The bridge must create a combat manager before InitCombat; teams, map and random numbers go
    /// in as JSON, and the first step comes back as a JSON string that is decoded and played at
    /// once.
    /// </summary>
    private void Start(CombatInitData data)
    {
        CombatBridge.Instance().NewCombatManager(() => {

			CombatBridge.Instance().InitCombat(
				JSON.Encode(data.initTeamAttack), 
				JSON.Encode(data.initTeamDefense), 
				JSON.Encode(data.initMap), 
				JSON.Encode(data.randomNumberList), 
				data.roundLimit, 
                _site.model,
				(stepvostr) => {
                
                    _stepVo = JSON.Decode<CombatStepVO>(stepvostr);
                    Next(false);
                    // 保存战报
                    SaveCombatReport();
				}
            );
        });
    }

    /// <summary>
    /// Plays the next action of the current step, or asks the bridge for a new step once the
    /// current one is empty. An empty reply from the bridge ends the chain with nothing played;
    /// auto is passed through to the bridge unchanged.
    /// </summary>
    public void Next(bool auto)
    {
        if (_stepVo == null || _stepVo.actions.Count <= 0)
        {
            CombatBridge.Instance().NextStep(auto, (stepvostr) => {
                if (string.IsNullOrEmpty(stepvostr))
                {
                    return;
                }
                _stepVo = JSON.Decode<CombatStepVO>(stepvostr);
                DoAction();
            });
        }
        else
        {
            DoAction();
        }
    }

    /// <summary>
    /// Takes the front action off _stepVo and dispatches on its type to one handler. Callers must
    /// make sure the step still has an action; Next does this check before calling here. An unknown
    /// type is only logged, and no further action is requested.
    /// </summary>
    public void DoAction() {
        CombatActionVO action = _stepVo.ShiftAction();

        if (action.type == CombatConstant.COMBAT_ACTION_COMBAT_START) {
            Log.Debug("-> 战斗开始 - ActionCombatStart");
            ActionCombatStart(action);
        } else if (action.type == CombatConstant.COMBAT_ACTION_COMBAT_OVER) {
            Log.Debug("-> 战斗结束 - ActionCombatOver");
            ActionCombatOver(action);
        } else if (action.type == CombatConstant.COMBAT_ACTION_NEW_ROUND) {
            Log.Debug("-> 进攻方回合开始 - ActionNewRound");
            ActionNewRound(action);
        } else if (action.type == CombatConstant.COMBAT_ACTION_NEW_DEFENSE_ROUND) {
            Log.Debug("-> 防守方回合开始 - ActionNewRound");
            DefenderNewRound(action);
        } else if (action.type == CombatConstant.COMBAT_ACTION_ROLE_JOIN) {
            Log.Debug("-> 加入新角色 - ActionRoleJoin");
            ActionRoleJoin(action);
        } else if (action.type == CombatConstant.COMBAT_ACTION_NEXT_EXECUTOR) {
            Log.Debug("-> 下一动作 - ActionNextExecutor");
            ActionNextExecutor(action);
        } else if (action.type == CombatConstant.COMBAT_ACTION_SYNC) {
            Log.Debug("-> 数据同步 - ActionSync");
            ActionSync(action);
        } else if (action.type == CombatConstant.COMBAT_ACTION_SYNC_CD) {
            Log.Debug("-> 同步CD - ActionSyncCD");
            ActionSyncCD(action);
        } else if (action.type == CombatConstant.COMBAT_ACTION_SYNC_EXP) {
            Log.Debug("-> Exp同步 - ActionSyncExp");
            ActionSyncExp(action);
        } else if (action.type == CombatConstant.COMBAT_ACTION_ATTACK_OPEN) {
            Log.Debug("-> 500 打开战斗场景 - OpenCombatScene");
            OpenCombatScene(action);
        } else if (action.type == CombatConstant.COMBAT_ACTION_ATTACK_END) {
            Log.Debug("-> 501 关闭战斗场景 - CloseCombatScene");
            CloseCombatScene(action);
        } else if (action.type == CombatConstant.COMBAT_ACTION_RESURRECTION) {
            Log.Debug("-> 31 复活死亡角色 - ActionReviveRoles");
            ActionReviveRoles(action);
        } else if (action.type == CombatConstant.COMBAT_ACTION_DEFENSE) {
            Log.Debug("-> 防御");
            ActionDefense(action);
        } else if (action.type == CombatConstant.COMBAT_ACTION_MOVE) {
            Log.Debug(TimeUtil.Milliseconds, "-> 开始移动 - ActionMove");
            ActionMove(action);
        } else if (action.type == CombatConstant.COMBAT_ACTION_SKILL) {
            Log.Debug("-> 使用技能 - ActionSkill");
            // Skill actions are the only ones that reach their handler already cast to the
            // subclass.
            this.ActionSkill((CombatActionSkillVO) action);
        } else if (action.type == CombatConstant.COMBAT_ACTION_TRAP) {
            Log.Debug("-> 攻击预测 ActionTrapVO");
            ActionAttackResult(action);
        } else {
            Log.Debug("未定义 action 类型:" + action.type);
        }
    }

    private void ActionCombatStart(CombatActionVO action)
    {
        _imap.CombatStart((CombatActionCombatStartVO)action);
    }

    /// <summary>
    /// Shows the report view with the final status, then waits for it to be hidden. Guide battles
    /// go to the scripted guide ending; all others send the result to the server.
    /// </summary>
    private void ActionCombatOver(CombatActionVO action)
    {
        CombatReportView view = Game.ViewManager.ShowView<CombatReportView>(
            ((CombatActionCombatOverVO) action).status
        );

        this._coroutines.Add(Game.Mono.StartCoroutine(OnReportViewClosed(view, () => {
            if (GameData.GuideEnable)
            {
                OnGuideCombatOver();
            }
            else
            {
                this.SendCombatOverRequest();
            }
        })));
    }

    /// <summary>
    /// Round 1 shows the site's type 2 (battle start) dialogue first and starts the round only
    /// after it closes. Later rounds start at once. The help key for the round is passed in either
    /// case, and is null when no hint exists.
    /// </summary>
    private void ActionNewRound(CombatActionVO action)
    {
        CombatActionNewRoundVO actionVo = (CombatActionNewRoundVO)action;
        string helpKey = GetHelpKey(actionVo.round);
        if (actionVo.round == 1)
        {
            this.ShowDialogueView(this._site.id, 2, () => {
                this._imap.NewRoundStart(actionVo, helpKey);
            });
        }
        else
        {
            this._imap.NewRoundStart(actionVo, helpKey);
        }
    }

    private void DefenderNewRound(CombatActionVO action)
    {
        CombatActionNewRoundVO actionVo = (CombatActionNewRoundVO) action;
        // Defender rounds never carry a help hint.
        _imap.DefenderRoundStart(actionVo, string.Empty);
    }

    private string GetHelpKey(int round)
    {
        SiteHelp siteHelp;
        // Returns null when the round has no entry, e.g. for any round after a passed site, where
        // _siteHelps is empty.
        return !this._siteHelps.TryGetValue(round, out siteHelp) ? null : siteHelp.helpKey;
    }

    private void ActionRoleJoin(CombatActionVO action)
    {
        this._imap.JoinRole((CombatActionRoleJoinVO) action);
    }

    /// <summary>
    /// Passes the guest flag of the game user along, and saves the report at every change of
    /// executor, so the saved report tracks the battle turn by turn.
    /// </summary>
    private void ActionNextExecutor(CombatActionVO action)
    {
        this._imap.NextExecutor((CombatActionNextExecutorVO) action,
            GameData.msGameUserInitData.gameUser.guest);

        this.SaveCombatReport();
    }

    private void OpenCombatScene(CombatActionVO action)
    {
        this._imap.OpenCombatScene((CombatActionAttackSceneVO) action);
    }

    private void CloseCombatScene(CombatActionVO action)
    {
        this._imap.CloseCombatScene((CombatActionAttackSceneVO) action);
    }

    private void ActionAttackResult(CombatActionVO action)
    {
        this._imap.ShowAttackPrediction((CombatActionAttackResultVO) action);
    }


    private void ActionSync(CombatActionVO action)
    {
        this._imap.SyncRole((CombatActionSyncVO) action);
    }

    private void ActionSyncCD(CombatActionVO action)
    {
        this._imap.SyncCD((CombatActionCDVO) action);
    }

    private void ActionSyncExp(CombatActionVO action)
    {
        this._imap.SyncExp((CombatActionSyncExpVo) action);
    }

    private void ActionDefense(CombatActionVO action)
    {
        this._imap.DoDefense((CombatActionDefenseVO) action);
    }

    private void ActionMove(CombatActionVO action)
    {
        this._imap.Move((CombatActionMoveVO) action);
    }

    private void ActionReviveRoles(CombatActionVO action)
    {
        this._imap.ReviveRole((CombatActionRoleReviveVO) action);
    }

    /// <summary>
    /// When actor and target differ, the pending CD sync and a second skill action are taken from
    /// the current step so the map can play them together with this skill; a self-targeted skill
    /// gets null for both.
    /// </summary>
    private void ActionSkill(CombatActionSkillVO action)
    {
        CombatActionCDVO cdAction = null;
        CombatActionSkillVO actionSkillVo = null;
        if (action.actorId != action.targetId)
        {
            cdAction = (CombatActionCDVO) this._stepVo.GetSyncCDAction();
            actionSkillVo = (CombatActionSkillVO) this._stepVo.GetSecondSkillAction(action);
        }
        this._imap.Attack(action, cdAction, actionSkillVo);
    }

    /// <summary>
    /// This method and the next ones with the Json suffix only replace _stepVo with the bridge
    /// reply and then call back; nothing here plays the new step, so it waits for a later Next.
    /// </summary>
    public void DoSwapSpacesJson(List<RolePositionVO> list, System.Action callback)
    {
        CombatBridge.Instance().DoSwapSpacesJson(list, (stepvostr) => {
            this._stepVo = JSON.Decode<CombatStepVO>(stepvostr);
            callback();
        });
    }

    public void EndRoundJson(System.Action callback)
    {
        CombatBridge.Instance().EndRoundJson((stepvostr) => {
            this._stepVo = JSON.Decode<CombatStepVO>(stepvostr);

            callback();
        });
    }

    public void GetMoveOperationJson(string id, Vector5 tp, System.Action callback)
    {
        CombatBridge.Instance().GetMoveOperationJson(id, tp, (stepvostr) => {
            this._stepVo = JSON.Decode<CombatStepVO>(stepvostr);

            callback();
        });
    }

    /// <summary>
    /// An empty reply becomes a null path, so the callback must handle null.
    /// </summary>
    public void GetMovingPath(string id, Vector5 currenttp, System.Action<List<Vector5>> callback)
    {
        CombatBridge.Instance().GetMovingPath(id, currenttp, (pathstr) => {
            List<Vector5> path = !string.IsNullOrEmpty(pathstr)
                ? JSON.Decode<List<Vector5>>(pathstr)
                : null;
            callback(path);
        });
    }

    public void GetAttackOperationJson(string id, Vector5 tp, Vector5 targettp, System.Action callback)
    {
        CombatBridge.Instance().GetAttackOperationJson(id, tp, targettp, (stepvostr) => {
            this._stepVo = JSON.Decode<CombatStepVO>(stepvostr);
            // The move action is removed from the decoded step before the callback, so playing
            // this step does not include it.
            _stepVo.RemoveMoveAction();            
            callback();
        });
    }

    public void TestAttackJson(string executorId, Vector5 executorTp, Vector5 targetTp, bool isTest, Action<AttackResultVO> callback)
    {
        CombatBridge.Instance().TestAttackJson(executorId, executorTp, targetTp, isTest, (vostr) => {
            AttackResultVO result = JSON.Decode<AttackResultVO>(vostr);
            callback(result);
        });
    }

    /// <summary>
    /// 开始投降流程
    /// </summary>
    public void Surrender()
    {
        // The surrender step is stored but not played here; the map is only told to start its
        // surrender display.
        CombatBridge.Instance().CreateSurrenderOperationJson((stepvostr) => {
            _stepVo = JSON.Decode<CombatStepVO>(stepvostr);
            this._imap.Surrender();
        });
    }

    /// <summary>
    /// 攻击预测
    /// </summary>
    /// <param name="executorId">攻击者</param>
    /// <param name="targeterId">目标</param>
    /// <param name="executorTp">发动者位置</param>
    /// <param name="targetTp">目标位置</param>
    public void GetAttackInfo(string executorId, string targeterId, Vector5 executorTp, Vector5 targetTp, bool isTest, Action<AttackResultVO> callback)
    {
        // Only the latest request is answered. If a request for target A is followed by one for B
        // before A returns, A's reply finds _targeterId equal to B and calls back with null, while
        // B's reply gets its result and clears the field. A reply that matches clears the field,
        // so a repeated reply for the same id also gets null.
        this._targeterId = targeterId;
        CombatBridge.Instance().TestAttackJson2(executorId, executorTp, targetTp, isTest, (vostr) => {
            AttackResultVO result = JSON.Decode<AttackResultVO>(vostr);
            
            if (this._targeterId == targeterId)
            {
                this._targeterId = string.Empty;
                callback(result);
            }
            else
            {
                callback(null);               
            }
        });
    }

    /// <summary>
    /// 显示点击视图
    /// </summary>
    /// <param name="siteId">关卡ID</param>
    /// <param name="type">1 前置对话 2 开始战斗对话 3 战斗胜利对话</param>
    /// <param name="callback"></param>
    private void ShowDialogueView(int siteId, int type, Action callback)
    {
        // When the site has no dialogue of this type, the callback runs at once, in the same call.
        // Types 3 and 4 are also used, in victory and guide endings.
        SiteDialoguesVO data = SiteDialoguesVO.Initialize(siteId, type);
        if (data == null)
        {
            callback();
            return;
        }

        DialogueView view = Game.ViewManager.ShowView<DialogueView>(data);

        // Otherwise the callback runs only after the dialogue view is deactivated; the coroutine
        // is tracked so Cleanup can cancel it.
        this._coroutines.Add(Game.Mono.StartCoroutine(OnDialogueViewClosed(view, callback)));  
    }

    private void SendCombatOverRequest()
    {
        if (_site.siteType == SiteType.Arena) {
            SendArenaCombatOverRequest();
        } else {
            SendSiteCombatOverRequest();
        }
    }

    /// <summary>
    /// Guide ending: type 3 dialogue, then the map closes, then type 4 dialogue, then
    /// BackToChapterView with a plain value as result, which only the Arena, Guide and default
    /// branches accept without a cast.
    /// </summary>
    private void OnGuideCombatOver()
    {
        ShowDialogueView(_site.id, 3, () => {
            Game.ViewManager.CloseView<BattleMapView>();
            ShowDialogueView(_site.id, 4, () => {
                BackToChapterView(1);
            });
        });
    }

    /// <summary>
    /// Gets the final report from the bridge, shows the HUD while FinishSiteCombat runs, and
    /// removes it when the reply arrives. Both revive costs go with the report.
    /// </summary>
    private void SendSiteCombatOverRequest()
    {
        CombatBridge.Instance().GetCombatReport(combatReport => {

            HUDView.Show();

            GameService.FinishSiteCombat(_log.combatId, combatReport, _cost1, _cost2,
                response => {
                    HUDView.Remove();
                    if (GameUtil.CheckResponse(response)) {
                        var result = response.message as Result<SiteCombatResult>;

                        // 同步recharge值
                        if (result.result.dailyValue != null) {
                            GameData.actor.dailyValue = result.result.dailyValue;
                        }

                        //检查战斗的关卡的完成状态
                        CheckSiteStatus(result.changes);
                        var tipList = CheckInNewChapterOpenTips(result.changes);

                        // A victory plays the type 3 dialogue, closes the map, plays type 4, then
                        // leaves; any other status leaves at once. Both paths pass the same
                        // result, acquisitions and chapter tips.
                        if (result.result.status == SiteCombatResult.VICTORY) {
                            ShowDialogueView(this._site.id, 3, () => {
                                Game.ViewManager.CloseView<BattleMapView>();
                                ShowDialogueView(_site.id, 4, () => {
                                    BackToChapterView(
                                        result.result, result.changes.acquisitions, tipList);
                                });
                            });
                        } else {
                            BackToChapterView(
                                result.result, result.changes.acquisitions, tipList);
                        }

                    } else {
                        // On a failed reply the player may retry, which runs this whole method
                        // again, fetching the report afresh from the bridge.
                        this.OnSendReportError(this.SendSiteCombatOverRequest);
                    }
                });
        });
    }

    /// <summary>
    /// 检查第一章解锁情况
    /// </summary>
    /// <param name="changes"></param>
    /// <returns></returns>
    private List<string> CheckInNewChapterOpenTips(ActorChanges changes)
    {
        var tipList = new List<string>();
        if (changes.chapters != null) {
            var chapters = changes.chapters;
            for (int i = 0; i < chapters.Count; i++) {
                if (chapters[i].status == ChapterStatus.New) {
                    var chapter = DataHelper.GetChapter(chapters[i].chapterId);
                    if (chapter.chapterType == GameConstant.CHAPTER_TYPE_BATTLE_HARD &&
                        chapter.sn == 1) {
                        ActorSite nextSite;
                        if (chapters[i].sites.TryGetValue(1, out nextSite) &&
                            nextSite.status == GameConstant.ACTOR_SITE_STATUS_OPEN) {
                            tipList.Add(Game.LOC_TEXT("STORY_TEXT_07"));
                        }
                    }
                    else if (chapter.worldId != 1 &&
                        chapter.chapterType == ChapterType.Adventure &&
                        chapter.sn == 1) {
                        ActorSite nextSite;
                        if (chapters[i].sites.TryGetValue(1, out nextSite) &&
                            nextSite.status == GameConstant.ACTOR_SITE_STATUS_OPEN) {
                            tipList.Add(Game.LOC_TEXT("STORY_TEXT_08"));
                        }
                    }
                }
            }
        }
        return tipList;
    }

    /// <summary>
    /// 是否完成了1-5 或2-5 或3-5
    /// </summary>
    /// <param name="changes"></param>
    private void CheckSiteStatus(ActorChanges changes)
    {
        if (changes.chapters != null) {
            var chapters = changes.chapters;
            for (int i = 0; i < chapters.Count; i++) {
                if (chapters[i].status == ChapterStatus.Live) {
                    var chapter = DataHelper.GetChapter(chapters[i].chapterId);
                    if (chapter.chapterType == ChapterType.NormalStory) {
                        if (chapter.sn == 1) {
                            ActorSite site;
                            if (chapters[i].sites.TryGetValue(5, out site)) {
                                if (site.status == ActorSite.Pass) {
                                    Log.Debug(("完成关卡1-5"));
                                    Game.sdk.accountSdk.SetExtData(
                                        "levels_achieved_c1s5");
                                }
                            }
                        } else if (chapter.sn == 2) {
                            ActorSite site;
                            if (chapters[i].sites.TryGetValue(5, out site)) {
                                if (site.status == ActorSite.Pass) {
                                    Log.Debug(("完成关卡2-5"));
                                    Game.sdk.accountSdk.SetExtData(
                                        "levels_achieved_c2s5");
                                }
                            }
                        } else if (chapter.sn == 3) {
                            ActorSite site;
                            if (chapters[i].sites.TryGetValue(5, out site)) {
                                if (site.status == ActorSite.Pass) {
                                    Log.Debug(("完成关卡3-5"));
                                    Game.sdk.accountSdk.SetExtData(
                                        "levels_achieved_c3s5");
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Arena variant: the attacking form comes from the player's current local teams, and the
    /// defending form from the opponent recorded in the log. On success the local arena dashboard
    /// is rebuilt from the reply before leaving.
    /// </summary>
    private void SendArenaCombatOverRequest()
    {
        CombatBridge.Instance().GetCombatReport((combatReport) => {
            HUDView.Show();

            CombatForm atkForm = LocalTeams.GetLocalTeams().GetCombatActorHeroForm();
            CombatForm defForm = _log.arenaActor.team.GetCombatActorHeroForm();

            GameService.ArenaDuel(_log.arenaActor.actor.id, atkForm, defForm, combatReport,
                response => {
                    HUDView.Remove();
                    if (GameUtil.CheckResponse(response)) {
                        var result = (Result<ArenaDuelCombatResult>) response.message;

                        LocalArena.Initialize(result.result.dashboard.record, false, true);

                        BackToChapterView(result.result, result.changes.acquisitions);
                    } else {
                        this.OnSendReportError(this.SendArenaCombatOverRequest);
                    }
                });
        });
    }

    /// <summary>
    /// The blue button retries the given send; the red one closes the map, unloads battle resources
    /// and logs out through the SDK, so the result is not sent.
    /// </summary>
    private void OnSendReportError(System.Action callback)
    {
        AlertView alert = Game.ViewManager.ShowView<AlertView>();
        alert.SetContent(Game.LOC_TEXT("BATTLE_TEXT_17"))
            .SetBlueLabel(Game.LOC_TEXT("BATTLE_TEXT_18"))
            .SetRedLabel(Game.LOC_TEXT("BATTLE_TEXT_19"))
            .SetRedBtnHandler(() => {
                Game.ViewManager.CloseView<BattleMapView>();
                Game.ViewManager.UnloadBattleResources();
                Game.sdk.Logout();
            })
            .SetBlueBtnHandler(() => {
                callback();
            });
    }

    /// <summary>
    /// 返回关卡地图
    /// </summary>
    private void BackToChapterView(object result, 
        List<Acquisition> acquisition = null,
        List<string> tips = null)
    {
        // The map and battle resources go first, so each branch below opens its next view on a
        // clean screen.
        Game.ViewManager.CloseView<BattleMapView>();
        Game.ViewManager.UnloadBattleResources();

        var siteType = _site.siteType;
        switch (siteType)
        {
            case SiteType.Battle:
            case SiteType.Doom:
            case SiteType.Elite:
            case SiteType.Adventure4:
            case SiteType.Adventure5:
            case SiteType.Adventure6:
                // Story-type sites must receive a SiteCombatResult here; the cast throws for any
                // other object, e.g. the value passed by the guide ending.
                _storyVo.InitializeCombatAcquisition((SiteCombatResult)result);
                _storyVo.SetStoryShowTips(tips);
                Game.ViewManager.OpenStoryView(_storyVo );
                break;
            case SiteType.TrainingTower:
                // Training tower results use only the acquisition list, which may be null, and
                // then the story VO keeps no acquisitions.
                if (acquisition != null) {
                    _storyVo.InitializeCombatAcquisition(acquisition);
                }
                Game.ViewManager.OpenTrainingTowerView(_storyVo);
                break;
            case SiteType.Arena:
                GameData.actor.Notify("BATTLE_END", result);
                break;
            case SiteType.SpecialHero:
            case SiteType.Hero:
                StoryVO vo = _storyVo.InitializeCombatAcquisition((SiteCombatResult)result);
                Game.ViewManager.OpenSpecialHeroView(vo);
                break;
            case SiteType.Guide:
                // The guide event handler may set executeNext through the ref parameter; only then
                // is a story view opened.
                bool executeNext = false;
                superFunction.SuperFunction.Instance
                .DispatchEvent<bool>(Guide.EventGo, "combat_end", ref executeNext);
                if (executeNext)
                {
                    Game.ViewManager.OpenStoryView(StoryVO.Initialize(1, 1, 1));
                }
                break;
            default:
                Log.Debug(("combat over: no view need to be open!"));
                break;
        }
        // Marks the battle ended so a later Logout does nothing, deletes the saved report so it is
        // not offered for resume, and clears battle state.
        _battleEnd = true;
        CleanCombatReport();
        Cleanup();
    }

    /// <summary>
    /// Finishes when the view's GameObject is inactive; a destroyed view would make the WaitUntil
    /// check throw.
    /// </summary>
    private static IEnumerator OnReportViewClosed(Component view, Action callback)
    {
        yield return new WaitUntil(() => !view.gameObject.activeSelf);
        callback();
    }

    

    private static IEnumerator OnDialogueViewClosed(Component view, Action callback)
    {
        yield return new WaitUntil(() => !view.gameObject.activeSelf);
        callback();
    }

    /// <summary>
    /// If the player holds any of the revive article, the rebirth prompt opens; otherwise an alert
    /// names the missing article. The settings view closes in both cases.
    /// </summary>
    public void Revive() {
        ArticleVO article = ArticleVO.TransformArticle(34);
        
        if (article.amount > 0) {
            Game.ViewManager.ShowView<RebirthTipView>(article);
            Game.ViewManager.CloseView<CombatSetView>();
            return;
        }

        Game.ViewManager.CloseView<CombatSetView>();
        AlertView alert = Game.ViewManager.ShowView<AlertView>();
        alert.SetContent(Game.LOC_TEXT("BATTLE_TEXT_20", article.name));
        alert.SetBlueLabel(Game.LOC_TEXT("BTN_01"));
    }

    /// <summary>
    /// The map effects start before payment is known. The article is used first and crystal only
    /// when the article call reports no change; each successful payment bumps its counter and
    /// copies it into the log.
    /// </summary>
    public void PrepareReviveRole()
    {
        _imap.BeforeRevive();

        _imap.ShowReviveUIEffect();

        bool changed = GameData.actor.ReduceArticleAmount(34, -1);
        if (changed) {
            _cost1 = ++_cost1;
            _log.cost1 = _cost1;
        } else {
            changed = GameData.actor.ReduceCurrency(GameConstant.CURRENCY_TYPE_CRYSTAL, -1);
            if (changed) {
                _cost2 = ++_cost2;
                _log.cost2 = _cost2;
            }
        }

        // With neither payment made, no resurrection is requested. Otherwise, after 0.5 seconds,
        // the bridge returns a resurrection step whose new-round action is removed before it
        // plays, so no new round starts.
        if (changed) {
            _timers.Add(Utils.SetTimeout(() => {
                CombatBridge.Instance().DoResurrectionJson(stepvostr => {
                    _stepVo = JSON.Decode<CombatStepVO>(stepvostr);

                    _stepVo.RemoveAction(CombatConstant.COMBAT_ACTION_NEW_ROUND);
                    this.Next(false);
                });
            }, 0.5f));
        }

    }

    /// <summary>
    /// 清理战斗结束后的资源
    /// </summary>
    public void Cleanup()
    {
        // Leaves _storyVo, _siteHelps, the costs and _battleEnd as they are; PreStart and
        // RestartUnFinishedCombat set those again for the next battle.
        _coroutines.ForEach(coroutine => Game.Mono.StopCoroutine(coroutine));
        _coroutines.Clear();
        _timers.ForEach(Utils.ClearTimeout);
        _timers.Clear();
        _log = null;
        _operations = null;
        _imap = null;
        _stepVo = null;
        _site = null;
    }

    private void SaveCombatReport()
    {
        // Guide battles are never saved, so they are never offered for resume.
        if (GameData.GuideEnable)
        {
            return;
        }
        // The save happens in the bridge callback, so _log must still be set when the report
        // arrives.
        CombatBridge.Instance().GetCombatReport((combatReport) => {
            Log.Debug("save combat_report : ", combatReport);
            _log.UpdateReport(combatReport);

            // The whole log, including costs and the arena opponent, is stored so
            // RestartUnFinishedCombat and GiveupUnFinishedCombat can rebuild the battle from it.
            PlayerPrefs.SetString(PREFS_KEY, JSON.Encode(_log)); // 保存
        });
    }

    /// <summary>
    /// With no saved report, answers false at once. Otherwise it replaces the start screen with a
    /// check view and an alert: the blue choice loads combat resources, answers true, clears all
    /// views and replays the saved battle; the red one deletes the save and answers false.
    /// </summary>
    public void CheckUnFinishedCombat(Action<bool> callback) {
        string str = PlayerPrefs.GetString(PREFS_KEY);


        if (string.IsNullOrEmpty(str)) {
             callback(false);
             return;
        }

        Game.ViewManager.ShowView<CheckView>();
        Game.ViewManager.CloseView<TapToStartView>();
        Game.ViewManager.UnloadLoadingView();

        AlertView alert = Game.ViewManager.ShowView<AlertView>();
        alert.SetContent(Game.LOC_TEXT("BATTLE_TEXT_16"));
        alert.SetBlueLabel(Game.LOC_TEXT("BTN_43"));
        alert.SetRedLabel(Game.LOC_TEXT("BTN_38"));
        alert.SetBlueBtnHandler(() => {
            Game.ViewManager.LoadCombatResources(() => {
                callback(true);
                Game.ViewManager.RemoveAllView();
                RestartUnFinishedCombat(str);
            });
        });
           
        alert.SetRedBtnHandler(() => {
            CleanCombatReport();
            callback(false);
            Game.ViewManager.CloseView<CheckView>();
        });
    }

    /// <summary>
    /// Rebuilds a saved battle. count limits how many saved operations are replayed by the engine;
    /// a negative or too-large count means all. With 7 operations and count 3, the first 3 are
    /// replayed and the other 4 stay in _operations for DoOperation to play one by one.
    /// </summary>
    public void RestartUnFinishedCombat(string str, int count = -1) {
        _log = JSON.Decode<CombatLog>(str);
        _cost1 = _log.cost1;
        _cost2 = _log.cost2;

        CombatReport report = _log.combatReport;
        CombatInitData initData = report.initData;
        Site site = SetSite(_log.siteId);

        _operations = report.GetOperations();

        // Taken before RemoveRange, so HideSwapBtn depends on whether the saved report had any
        // operations at all, not on how many are left.
        var operationCount = _operations.Count;
        if (count < 0 || count > operationCount) {
            count = _operations.Count;
        }
        Log.Debug("report.combatInitData ====>" , report.combatInitData);
        Log.Debug("JSON.Encode(skipOperations)====>", JSON.Encode(_operations));

        var skipOperations = _operations.GetRange(0, count);
        _operations.RemoveRange(0, count);

        _battleEnd = false;
        SetSiteHelps(site);
        SetMap(initData);

        if (operationCount > 0) {
            _imap.HideSwapBtn();
        }

        BridgeRestart(report.combatInitData, JSON.Encode(skipOperations), stepvostr => {
            _stepVo = JSON.Decode<CombatStepVO>(stepvostr);

            // The reinit step may hold a next-executor action; if so, the map is told whose team
            // is acting before the first action plays.
            CombatActionNextExecutorVO executorAction = (CombatActionNextExecutorVO)_stepVo.GetAction(CombatConstant.COMBAT_ACTION_NEXT_EXECUTOR);
            if (executorAction != null) {
                this._imap.SetTeamType(executorAction.teamId);
            }
            Next(false);
        });
    }

    /// <summary>
    /// Surrenders a saved battle without showing it: all saved operations are replayed, a surrender
    /// operation is added, and the resulting report is sent to the server with empty reply
    /// handlers. The save is deleted once the report is fetched, before any reply comes back.
    /// </summary>
    public void GiveupUnFinishedCombat(string str) {
        _log = JSON.Decode<CombatLog>(str);
        CombatReport report = JSON.Decode<CombatReport>(_log.reportStr);
        _site = DataHelper.GetSite(_log.siteId);
        _operations = report.GetOperations();

        BridgeRestart(report.combatInitData, JSON.Encode(_operations), (stepvostr) => {
            CombatBridge.Instance().CreateSurrenderOperationJson(step => {
                CombatBridge.Instance().GetCombatReport((combatReport) => {
                    if (_site.siteType == SiteType.Arena)
                    {
                        // Uses the attacking form stored in the log, not the player's current
                        // teams.
                        CombatForm atkForm = _log.atkForm;
                        CombatForm defForm = _log.arenaActor.team.GetCombatActorHeroForm();
                        GameService.ArenaDuel(_log.arenaActor.actor.id, atkForm, defForm, combatReport,
                            response => {});
                    }
                    else
                    {
                        GameService.FinishSiteCombat(_log.combatId, combatReport, _log.cost1, _log.cost2,
                            response => {});
                    }
                    CleanCombatReport();
                });
            });
        });
    }

    /// <summary>
    /// Three bridge calls in sequence: a fresh combat manager, then deduction of the battle from
    /// init data and operations, then the reinit step, which is passed to callback as JSON.
    /// </summary>
    public void BridgeRestart(string initDataStr, string operationsStr, Action<string> callback) {
        CombatBridge.Instance().NewCombatManager(delegate () {
            CombatBridge.Instance().DeduceCombatJson(initDataStr, operationsStr, () => {
                CombatBridge.Instance().GetReinitStepJson(true, callback);
            });
        });
    }

    /// <summary>
    /// Returns true when no queued operations remain. Otherwise it sends the first one to the
    /// engine and returns false; the reply becomes the current step and plays through Next.
    /// </summary>
    public bool DoOperation() {
        if (_operations == null || _operations.Count <= 0) {
            return true;
        }
        

        var operation = _operations[0];
        _operations.RemoveAt(0);
        CombatBridge.Instance().DoExecuteUserOperationJson(operation, stepvoStr => {
            _stepVo = JSON.Decode<CombatStepVO>(stepvoStr);
            Next(false);
        });

        return false;
    }

    /// <summary>
    /// Attaches the error code and message to the current log and sends the whole log; _log must be
    /// set, so this fails after Cleanup.
    /// </summary>
    public void UploadCombatReport(int code, String error) {
        _log.SetErrorMessage(code, error);
        GameService.SendBattleLog(JSON.Encode(_log));
    }

    /// <summary>
    /// Ends a battle cut short by logout; the _battleEnd check makes repeated calls, and calls
    /// after BackToChapterView, do nothing. The saved report is kept, unlike in BackToChapterView.
    /// </summary>
    public void Logout()
    {
        if (_battleEnd)
        {
            return;
        }

        _battleEnd = true;
        Cleanup();
        Game.ViewManager.UnloadBattleResources();
    }

    /// <summary>
    /// Returns the saved log JSON for the current actor, or an empty string when nothing is saved.
    /// </summary>
    public string LoadLocalCombatReport()
    {
        return PlayerPrefs.GetString(PREFS_KEY);
    }

    public void CleanCombatReport()
    {
        PlayerPrefs.DeleteKey(PREFS_KEY);
    }
}
