/*
 * Drives one summon position's Animator through bool flags. PlayIdle resets every flag except
 * IsRarity to a plain idle state. The other methods each set one or two flags for disappear,
 * touch, select, dark or rarity.
 */
using UnityEngine;

public class SummonPosAnimatorController : CustomComponent
{
    public UnityEngine.Animator animator;

    public GameObject selectEffect;

    public GameObject effect_1;

    protected override void InitComponent()
    {
        base.InitComponent();
        animator = GetComponent<UnityEngine.Animator>();
        effect_1 = uiComponents.objs[0];
        selectEffect = uiComponents.objs[1];
    }

    public void PlayIdle()
    {
        // IsRarity is not cleared here, so once PlayCenterSummonPosRarity sets it, it stays set
        // through idle.
        animator.SetBool("Idle", true);
        animator.SetBool("Disappear", false);
        animator.SetBool("Dark", false);
        animator.SetBool("Start", false);
        animator.SetBool("Touch", false);
        animator.SetBool("Select",false);
    }

    public void PlayDisappear()
    {
        // Disappear clears Idle but leaves Touch, Select and Dark as they were.
        animator.SetBool("Idle", false);
        animator.SetBool("Disappear", true);
    }

    public void PlayTouch()
    {
        animator.SetBool("Touch", true);
    }

    public void PlaySelectStatus()
    {
        // Selecting clears Touch, so a touched position moves into the selected state.
        animator.SetBool("Select", true);
        animator.SetBool("Touch", false);
    }

    public void SetUnSelectStatus()
    {
        animator.SetBool("Select", false);
    }

    public void SetSummonColorDark()
    {
        animator.SetBool("Dark", true);
    }

    public void PlayCenterSummonPosRarity()
    {
        animator.SetBool("IsRarity", true);
    }
}
