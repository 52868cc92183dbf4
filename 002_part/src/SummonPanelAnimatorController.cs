/*
 * Drives the summon panel's Animator with an Idle flag and a SummonHero trigger. Starting a summon
 * clears both, so a trigger left over from an earlier summon does not fire.
 */
using UnityEngine;

public class SummonPanelAnimatorController: CustomComponent
{

    private Animator animator;

    protected override void InitComponent()
    {
        base.InitComponent();
        animator = GetComponent<Animator>();
        // Init applies the same reset as PlayStartSummonAnimation, so the panel starts out of idle
        // with no trigger pending.
        animator.SetBool("Idle", false);
        animator.ResetTrigger("SummonHero");
    }

    public void PlayStartSummonAnimation()
    {
        animator.SetBool("Idle", false);
        animator.ResetTrigger("SummonHero");
    }

    public void PlayIdleAnimation()
    {
        animator.SetBool("Idle", true);
    }

    public void PlaySummonHeroAnimation()
    {
        animator.SetTrigger("SummonHero");
    }
}
