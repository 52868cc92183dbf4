/*
 * Plays the end-of-battle effect. On entry it stops both turn BGMs and reads the data as an int: 1
 * loads the "stage_clear" effect and any other value loads "game_over". A win closes after 5
 * seconds or on a tap, in either case once its closing animation has played. A loss closes after 5
 * seconds or on a tap, with no extra animation. OnExit stops any pending coroutine, clears the tap
 * handler and destroys the loaded effect so the next opening starts fresh.
 */
using System.Collections.Generic;
using System.Collections;
using SRF;
using UnityEngine;

public class CombatReportView : BaseView
{
    public const string UI_RES_NAME = "CombatReportPanel";
    const int COMBAT_WIN = 1;

    private Coroutine _coroutine;

    public override void OnEnter()
    {
        base.OnEnter();

        Game.SoundManager.StopBGM("bgm_enemy_turn");//需求说所有战斗界面打开时关闭战斗bgm
        Game.SoundManager.StopBGM("bgm_player_turn");

        // The data must be a boxed int; unboxing null or another type throws.
        int reportType = (int)data;

        if(reportType == COMBAT_WIN)
        {
            PrefabUtils.GetGameObjectAsync("stage_clear", effect =>
            {
                UIUtils.SetTransformLayer(effect, "FrontUI", true);
                effect.transform.SetParent(this.transform, false);

                Animator animator = effect.GetComponent<Animator>();

                // Auto-advance after 5 seconds unless a tap comes first.
                _coroutine = Game.Mono.StartCoroutine(Wait(animator, 5f));

                // The handler removes itself so that a second tap cannot restart the sequence; the
                // 5 second wait is replaced by an immediate run of the same close sequence.
                UIEventTrigger.Get(gameObject).onClick = go =>
                {
                    UIEventTrigger.Get(gameObject).onClick = null;
                    Game.Mono.StopCoroutine(_coroutine);
                    _coroutine = Game.Mono.StartCoroutine(Wait(animator, 0));
                };

                Game.SoundManager.PlaySound("audio_fd_battle_win");
            });
        }
        else
        {
            PrefabUtils.GetGameObjectAsync("game_over", effect =>
            {
                UIUtils.SetTransformLayer(effect, "FrontUI", true);
                effect.transform.SetParent(this.transform, false);

                _coroutine = Game.Mono.StartCoroutine(Wait(5f));

                UIEventTrigger.Get(gameObject).onClick = (go) =>
                {
                    UIEventTrigger.Get(gameObject).onClick = null;
                    Game.Mono.StopCoroutine(_coroutine);
                    Close();
                };

                Game.SoundManager.PlaySound("audio_fd_battle_lose");
            });
        }
    }

    /// <summary>
    /// Sets the animator's "continue" flag after the delay, waits until state "stage_clear_close"
    /// is playing, and then waits one length of that state before closing.
    /// </summary>
    private static IEnumerator Wait(Animator animator, float delay = 0)
    {
        yield return new WaitForSeconds(delay);

        yield return new WaitUntil(() => animator.isInitialized);

        animator.SetBool("continue", true);

        yield return new WaitUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName("stage_clear_close"));
        float duration = animator.GetCurrentAnimatorStateInfo(0).length;

        yield return new WaitForSeconds(duration);
        Close();
    }

    private static IEnumerator Wait(float delay = 0)
    {
        yield return new WaitForSeconds(delay);
        Close();
    }

    /// <summary>
    /// Static so the static coroutines can close the view through the view manager.
    /// </summary>
    private static void Close()
    {
        Game.ViewManager.CloseView<CombatReportView>();
    }

    public override void OnExit()
    {
        base.OnExit();

        if(_coroutine != null)
        {
            Game.Mono.StopCoroutine(_coroutine);
        }

        _coroutine = null;
        UIEventTrigger.Get(gameObject).onClick = null;

        // Destroys every child of this view's transform, including the effect parented here.
        transform.DestroyChildren();
    }

    public override void Unload()
    {
        base.Unload();
    }
}
