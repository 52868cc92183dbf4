/*
 * Shows a round banner for the player or enemy side. Show activates the group, writes the
 * localized round label plus the number, and turns on that side's effect. A coroutine then waits
 * for the effect's animator to reach state "enemy_phase" and waits that state's length. After that
 * it hides both effects and the group and calls the callback, which must be non-null because it is
 * invoked directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class CombatRoundGroup : CustomComponent
{
    private UIText _playerRoundText;
    private UIText _enemyRoundText;
    private GameObject _playerRoundEffect;
    private GameObject _enemyRoundEffect;

    private Action _callback;

    protected override void InitComponent()
    {
        _playerRoundText = this.uiComponents.texts[0] as UIText;
        _enemyRoundText = this.uiComponents.texts[1] as UIText;

        _playerRoundEffect = this.uiComponents.objs[0];
        _enemyRoundEffect = this.uiComponents.objs[1];
    }

    public void Show(int round, int teamType, Action callback)
    {
        this.gameObject.SetActive(true);

        _callback = callback;

        Animator animator;

        // The attack team type is the player side; any other value uses the enemy text and effect.
        if (teamType == CombatConstant.COMBAT_TEAM_TYPE_ATTACK)
        {
  
            _playerRoundText.text = Game.LOC_TEXT("BATTLE_TEXT_04") + round;
            _playerRoundEffect.gameObject.SetActive(true);
            animator = _playerRoundEffect.GetComponent<Animator>();
        }
        else
        {
            _enemyRoundText.text = Game.LOC_TEXT("BATTLE_TEXT_04") + round;
            _enemyRoundEffect.gameObject.SetActive(true);
            animator = _enemyRoundEffect.GetComponent<Animator>();
        }

        // Runs on Game.Mono, so the coroutine is tied to that object and not to this component.
        Game.Mono.StartCoroutine(Wait(animator));
    }

    IEnumerator Wait(Animator animator)
    {
        yield return new WaitUntil(() => animator.isInitialized);

        yield return new WaitUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName("enemy_phase"));

        float duration = animator.GetCurrentAnimatorStateInfo(0).length;

        //关闭当前界面
        Utils.SetTimeout(() =>
        {
            _playerRoundEffect.gameObject.SetActive(false);
            _enemyRoundEffect.gameObject.SetActive(false);
            this.gameObject.SetActive(false);
            _callback();
        }, duration);
    }
}
