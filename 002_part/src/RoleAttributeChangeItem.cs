/*
 * Shows an attribute's current value next to its value after a change, and animates the
 * comparison. UpdateValue sets the current value. ShowAfterValue sets the after value, decides
 * valueChanged and shows or hides the highlight background. PlayAttributeAnimation then sets the
 * Animator's ValueChanged and PlayAnimation flags and plays the matching sound, and InitAnimator
 * clears both flags. The integer ShowAfterValue compares against the value stored by the integer
 * UpdateValue, so that call must come first.
 */
using UnityEngine;

public class RoleAttributeChangeItem : CustomComponent
{
    public UIText valueText;

    public UIText afterValueText;

    public UnityEngine.UI.Image bgImage;

    public int value;

    public int afterValue;

    public bool valueChanged = false;

    public UnityEngine.Animator animator;

    private float time = 0.55f;

    protected override void InitComponent()
    {
        base.InitComponent();
        valueText = uiComponents.texts[0] as UIText;
        afterValueText = uiComponents.texts[1] as UIText;
        bgImage = uiComponents.images[0];
        animator = GetComponent<Animator>();
    }

    public void UpdateValue(int value)
    {
        this.value = value;
        valueText.text = value.ToString();
    }

    /// <summary>
    /// This overload changes only the label, not the value field, so a later integer ShowAfterValue
    /// still compares against the last integer passed to UpdateValue.
    /// </summary>
    public void UpdateValue(string valueText)
    {
        this.valueText.text = valueText;
    }

    public void InitAnimator()
    {
        animator.SetBool("ValueChanged", false);
        animator.SetBool("PlayAnimation", false);
    }

    /// <summary>
    /// valueChanged is whatever the last ShowAfterValue call left. If neither overload has run, it
    /// defaults to false and the unchanged animation and sound play.
    /// </summary>
    public void PlayAttributeAnimation()
    {
        if (valueChanged)
        {
            PlayAttrChangeAnimation();
            Game.SoundManager.PlaySound("audio_fd_level_point");
        }
        else
        {
            PlayAttrUnChangeAnimation();
            Game.SoundManager.PlaySound("audio_fd_level_point_none");
        }
    }

    private void PlayAttrChangeAnimation()
    {
        animator.SetBool("ValueChanged", true);
        animator.SetBool("PlayAnimation", true);
    }

    private void PlayAttrUnChangeAnimation()
    {
        animator.SetBool("ValueChanged", false);
        animator.SetBool("PlayAnimation", true);
    }

    public void ShowAfterValue(int afterValue)
    {
        this.afterValue = afterValue;
        // For example, value 10 and afterValue 12 mark the attribute as changed and show the
        // background, while 10 and 10 hide it.
        if (this.afterValue != value)
        {
            valueChanged = true;
            bgImage.gameObject.SetActive(true);
        }
        else
        {
            valueChanged = false;
            bgImage.gameObject.SetActive(false);
        }
        afterValueText.text = afterValue.ToString();
    }

    public void ShowAfterValue(string valueText, bool isChanged = false)
    {
        // No comparison is made here; the caller decides whether the text counts as a change, and
        // the default is unchanged.
        valueChanged = isChanged;
        if (isChanged)
            bgImage.gameObject.SetActive(true);
        else
            bgImage.gameObject.SetActive(false);
        afterValueText.text = valueText;
    }
}
