/*
 * Full-view variant of the round banner. It takes a round number, a team type and a callback from
 * the data tuple, plays that side's sound and turn BGM, and shows its effect. Once the animator
 * reaches "ui_turn", it waits that state's length, closes the view and calls the callback. Stop
 * cancels both the coroutine and the pending timeout. OnExitComplete hides both effects so that
 * the next opening shows only the chosen side.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CombatRoundView : BaseView
{
    public const string UI_RES_NAME = "RoundPanel";

    private UIText _playerRoundText;
    private UIText _enemyRoundText;
    private GameObject _playerRoundEffect;
    private GameObject _enemyRoundEffect;

    private Action _callback;

    /// <summary>
    /// Id returned by Utils.SetTimeout, kept so that Stop can cancel the delayed close.
    /// </summary>
    private long _timeoutId;
    private Coroutine _coroutine;

    public override void Init()
    {
        base.Init();
        InitComponent();
    }

    private void InitComponent()
    {
        _playerRoundEffect = this.uiComponents.objs[0];
        _enemyRoundEffect = this.uiComponents.objs[1];
        _playerRoundText = this.uiComponents.texts[0] as UIText;
        _enemyRoundText = this.uiComponents.texts[1] as UIText;
    }

    public override void OnEnter()
    {
        base.OnEnter();

        Tuple<int, int, Action> roundData = this.data as Tuple<int, int, Action>;
        // The data must be this three-value tuple; any other type makes the cast null and the
        // member access throws.
        Show(roundData.First, roundData.Second, roundData.Third);
    }

    private void Show(int round, int teamType, Action callback)
    {
        this.gameObject.SetActive(true);

        _callback = callback;

        Animator animator;

        if (teamType == CombatConstant.COMBAT_TEAM_TYPE_ATTACK)
        {
            _playerRoundText.text = round.ToString();
            _playerRoundEffect.gameObject.SetActive(true);
            animator = _playerRoundEffect.GetComponent<Animator>();

            Game.SoundManager.PlaySound("audio_fd_battle_1_playerturn");
            // CombatReportView stops these two BGMs by name when the battle ends.
            Game.SoundManager.PlayBGM("bgm_player_turn");
        }
        else
        {
            _enemyRoundText.text = round.ToString();
            _enemyRoundEffect.gameObject.SetActive(true);
            animator = _enemyRoundEffect.GetComponent<Animator>();

            Game.SoundManager.PlaySound("audio_fd_battle_1_enemyturn");
            Game.SoundManager.PlayBGM("bgm_enemy_turn");
        }

        _coroutine = Game.Mono.StartCoroutine(Wait(animator));
    }

    IEnumerator Wait(Animator animator)
    {
        yield return new WaitUntil(() => animator.isInitialized);

        yield return new WaitUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName("ui_turn"));

        float duration = animator.GetCurrentAnimatorStateInfo(0).length;

        //关闭当前界面
        _timeoutId = Utils.SetTimeout(() =>
        {
            Game.ViewManager.CloseView<CombatRoundView>();
            _callback();
        }, duration);
    }

    public override void OnExitComplete()
    {
        base.OnExitComplete();

        _playerRoundEffect.gameObject.SetActive(false);
        _enemyRoundEffect.gameObject.SetActive(false);
    }

    public override void Stop()
    {
        base.Stop();
        Game.Mono.StopCoroutine(_coroutine);
        Utils.ClearTimeout(_timeoutId);
    }
}
