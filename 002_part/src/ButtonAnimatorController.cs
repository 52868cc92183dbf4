/*
 * Drives the same GameObject's Animator through the bools Open and Close; opening sets Open and
 * clears Close, while closing only sets Close.
 */
using UnityEngine;

public class ButtonAnimatorController : CustomComponent
{
    public Animator animator;
    
    protected override void InitComponent()
    {
        base.InitComponent();
        animator = GetComponent<Animator>();
    }

    public void PlayOpenAnimation()
    {
        animator.SetBool("Open", true);
        animator.SetBool("Close", false);
    }

    public void PlayCloseAnimation()
    {

        animator.SetBool("Close", true);

    }

}
