/*
 * Drives one chapter button on a world map. Initialize copies the chapter's ids from a ChapterVO,
 * fills the name and number texts, and registers a click that opens the story view for that world,
 * type and sn. PlayOpenedAnimation shows the button with its child Animator enabled. A coroutine
 * then switches the Animator off once the "Button" state has played through once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ChapterButton : CustomComponent
{
    private Text _title;
    private Text _snText;
    private int _sn;
    /// <summary>
    /// chapterId
    /// </summary>
    private int _id;

    private int _worldId;
    /// <summary>
    /// 1:普通副本 2:英雄副本
    /// </summary>
    private int _type;

    protected override void InitComponent()
    {
        base.InitComponent();
        _title = uiComponents.texts[0];
        _snText = uiComponents.texts[1];
    }

    public void Initialize(ChapterVO vo)
    {
        _id = vo.chapterId;
        _sn = vo.sn;
        _type = vo.chapterType;
        _worldId = vo.worldId;

        _title.text = vo.chapterName;
        _snText.text = vo.sn.ToString();

        // Assigning onClick replaces any earlier handler, so calling Initialize again doesn't
        // stack clicks.
        UIEventTrigger.Get(this).onClick = OnChapterBtnClicked;
    }

    private void OnChapterBtnClicked(GameObject go = null)
    {
        StoryVO storyVO = StoryVO.Initialize(_worldId, _type, _sn);
        Game.ViewManager.OpenStoryView(storyVO);
    }

    public void PlayOpenedAnimation()
    {
        Animator animator = GetComponentInChildren<Animator>(true);
        // The coroutine runs on Game.Mono because this object can still be inactive at this point
        // (ChapterMap hides every button first), and Unity can't start a coroutine on an inactive
        // object.
        Game.Mono.StartCoroutine(Wait(animator));
        animator.enabled = true;
        gameObject.SetActive(true);
    }

    private static IEnumerator Wait(Animator animator)
    {
        yield return new WaitUntil(() =>
        {
            return animator.isInitialized;
        });
        yield return new WaitUntil(() =>
        {
            return animator.GetCurrentAnimatorStateInfo(0).IsName("Button");
        });
        // For example, a 0.8 s state clip leaves the Animator running for 0.8 s after the state is
        // entered, then disables it.
        float duration = animator.GetCurrentAnimatorStateInfo(0).length;
        yield return new WaitForSeconds(duration);
        animator.enabled = false;
    }
}
