/*
 * Drives the tap-to-start screen: on entry it plays the login music, hides the announcement button
 * and asks the server for an announcement, which is shown only when its channel list holds the
 * current channel. A tap on the view or the start button runs the SDK login first and, once that
 * succeeds, the post-login setup; a tap after a successful login goes straight to the setup. The
 * setup then checks in a fixed callback chain whether the guide is on, a summon is in progress, an
 * arena is open or a saved combat is unfinished, and opens the main city only when none applies.
 */
using System.Xml.Schema;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;
using System.Linq;

public class TapToStartView : BaseView
{
    public const string UI_RES_NAME = "TapToStartPanel";

    private UIButton _startButton;
    private UIButton _announceBtn;
    /// <summary>
    /// Set only from the SDK login result and reset to false on every OnEnter, so re-entering the
    /// view forces a fresh login on the next tap.
    /// </summary>
    private bool _loginCompleted = false;

    public TapToStartView() : base()
    {
    }

    public override void Init()
    {
        base.Init();
        dispose = true;
        InitComponents();
    }

    private void InitComponents()
    {
        // The button indexes must match the panel's button order: index 0 is the start button,
        // index 1 the announcement button.
        _startButton = this.uiComponents.buttons[0] as UIButton;
        _announceBtn = this.uiComponents.buttons[1] as UIButton;
    }

    public override void OnEnter()
    {
        base.OnEnter();

        Game.SoundManager.PlayBGM("bgm_log_in", true, 0f);

        Log.Debug("TapToStart view on enter .....");

        // The button stays hidden until CheckAnnounce finds an announcement for this channel; the
        // empty callback means nothing follows when none is shown.
        _announceBtn.gameObject.SetActive(false);
        CheckAnnounce(() =>
        {
        });

        _loginCompleted = false;
    }

    public override void AddListener()
    {
        base.AddListener();

        // Registering the handler on the view as well as on the start button lets a tap anywhere
        // on the panel start the game.
        UIEventTrigger.Get(this).onClick = OnClickStartGame;
        UIEventTrigger.Get(_startButton).onClick = OnClickStartGame;
        UIEventTrigger.Get(_announceBtn).onClick = OnAnnounceBtnClick;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();

        // Clearing the handlers here stops taps from reaching this view once its listeners are
        // removed.
        UIEventTrigger.Get(this).onClick = null;
        UIEventTrigger.Get(_startButton).onClick = null;
        UIEventTrigger.Get(_announceBtn).onClick = null;
    }


    private void OnClickStartGame(GameObject go)
    {
        if (_loginCompleted)
        {
            LoginOver();
        }
        else
        {
            BeginLogin();
        }
    }

    private void BeginLogin()
    {
        HUDView.Show();
        // The HUD is removed whatever the result; on failure the flag stays false, so the next tap
        // retries the login instead of running LoginOver.
        Game.sdk.Login((bool isLoginSuccessful) =>
        {
            HUDView.Remove();
            _loginCompleted = isLoginSuccessful;

            if (_loginCompleted)
            {
                LoginOver();
            }
        });
    }

    private void LoginOver()
    {
        // 上线流程：缓存倒计时请求
        GameUtil.StartCountdown();

        // 初始化伤害计算模块的csv文件
        CombatBridge.Instance().InitJsCsvData();
        // 透传服务器编号
        Game.sdk.accountSdk.SetExtData("1");
        // 获取话费充值商品
        Payment.LoadProducts((Dictionary<int, List<Product>> p) =>
        {
        });
        // 获取角色任务数据
        GameUtil.LoadActorTasks();
        // The payment product callback above is empty, so the status checks start without waiting
        // for any of the requests issued before them.
        CheckPlayerStatus();
    }

    private void CheckPlayerStatus()
    {
        // With the guide on, the Guide component takes over on Guide.EventGo and the summon, arena
        // and combat checks are all skipped.
        if (GameData.GuideEnable)
        {
            // 新手引导开启
            var go = Guide.EventGo;
            go.AddComponent<Guide>();
            CloseTapToStartView();
        }
        else
        {
            // 检查是否处在连续召唤过程中
            GameUtil.CheckInLocalSummon((isOpenSummon) =>
            {
                Log.Debug("GameUtil.CheckInLocalSummon callback ....", TimeUtil.Milliseconds);

                // Each check runs only when the one before reports false; when the arena check
                // reports true, this method does nothing further.
                if (!isOpenSummon)
                {
                    LocalArena.CheckArena(isOpenArena =>
                    {
                        Log.Debug("LocalArena.CheckArena callback ....", TimeUtil.Milliseconds);

                        if (!isOpenArena)
                        {
                            CheckUnFinishedCombat((isStartSiteCombat) =>
                            {
                                Log.Debug("CheckUnFinishedCombat callcack ....", TimeUtil.Milliseconds);

                                if (!isStartSiteCombat)
                                {
                                    // Reached only when summon, arena and unfinished-combat checks
                                    // all report false.
                                    EnterMainCityView();
                                }
                            });
                        }

                    });
                }
                else
                {
                    CloseTapToStartView();
                }
            });
        }
    }

    /// <summary>
    /// Reports through the callback whether a saved combat will be resumed. With no saved report it
    /// answers false at once; otherwise it swaps this view for a check view and asks the player.
    /// The blue button answers true, which keeps CheckPlayerStatus from opening the main city, then
    /// loads combat resources and restarts the saved combat. The red button deletes the report,
    /// answers false so the main city opens, and closes the check view.
    /// </summary>
    private void CheckUnFinishedCombat(Action<bool> callback)
    {
        // 检查未结束的战斗
        string combatReport = CombatManager.GetInstance().LoadLocalCombatReport();

        if (string.IsNullOrEmpty(combatReport))
        {
            callback(false);
        }
        else
        {
            Game.ViewManager.ShowView<CheckView>();
            Game.ViewManager.CloseView<TapToStartView>();
            Game.ViewManager.UnloadLoadingView();

            AlertView alertView = Game.ViewManager.ShowView<AlertView>();
            alertView.SetContent(Game.LOC_TEXT("BATTLE_TEXT_16"))
                    .SetBlueLabel(Game.LOC_TEXT("BTN_43"))
                    .SetRedLabel(Game.LOC_TEXT("BTN_38"))
                    .SetBlueBtnHandler(() =>
                    {
                        // 在加载资源前先初始化战斗相关的逻辑
                        callback(true);

                        Game.ViewManager.LoadCombatResources(() =>
                        {
                            // 恢复战斗
                            Game.ViewManager.RemoveAllView();
                            // combatReport is the report loaded at the start of this method,
                            // captured by the closure.
                            CombatManager.GetInstance().RestartUnFinishedCombat(combatReport);
                        });
                    })
                    .SetRedBtnHandler(() =>
                    {
                        // 放弃战斗
                        CombatManager.GetInstance().CleanCombatReport();
                        callback(false);
                        Game.ViewManager.CloseView<CheckView>();
                    });
        }
    }

    private void EnterMainCityView()
    {
        Game.ViewManager.OpenMainCityView();
    }

    private void CloseTapToStartView()
    {
        Game.ViewManager.CloseView<TapToStartView>();
        Game.ViewManager.UnloadLoadingView();
    }

    private void OnAnnounceBtnClick(GameObject go)
    {
        CheckAnnounce(() =>
        {
        });
    }

    /// <summary>
    /// The callback runs only when no announcement is shown: a failed response, a decode exception,
    /// a null result, an empty channel or a channel that does not list the current one. When the
    /// announcement is shown the callback is never called. The HUD is removed before any of these
    /// checks.
    /// </summary>
    private void CheckAnnounce(Action callback)
    {
        HUDView.Show();
        GameService.CheckAnnounce(new ResponseHandler((ResponseResult response) =>
        {
            HUDView.Remove();

            Announce announce = null;

            try
            {
                // A failed response gives null without decoding; a decode exception is logged, not
                // rethrown, and also leaves announce null.
                announce = !response.ok ? null : JSON.Decode<Announce>(response.dataAsText);
            }
            catch (Exception e)
            {
                Log.Error("CheckAnnounce exception:", e);
            }

            if (announce == null || string.IsNullOrEmpty(announce.channel))
            {
                callback();
                return;
            }

            string[] channels = FieldTransform.StringArrayTransform(announce.channel, ';');
            // Contains compares whole entries, so with entries "a" and "b" a channel named "b"
            // matches but a channel named "bb" does not.
            if (!channels.Contains(GameConfig.Channel.name))
            {
                callback();
                return;
            }

            Game.ViewManager.ShowView<AnnounceView>(announce);
            // The button is revealed only after a matching announcement, so the player can open it
            // again later.
            _announceBtn.gameObject.SetActive(true);
        }));
    }

}
