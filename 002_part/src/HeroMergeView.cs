using UnityEngine;

/// <summary>
/// Merge tab of the hero screen: a target hero and a second hero of the same kind that is used up
/// to raise the target's grade. A tap on a slot puts the hero picked in the list there (the
/// consumed hero must be another hero of the target's kind); a tap on a filled slot with nothing
/// picked empties it. The merge button (handled by MainHeroView) works once both are set.
/// uiComponents (panel): objs[0] target slot (HeroHeadSlot), objs[1] consumed slot (HeroHeadSlot),
/// texts[0] hint, texts[1] grade change, buttons[0] merge, buttons[1] help.
/// </summary>
public class HeroMergeView : HeroBaseView
{
    public HeroHeadVO targetHeroVO;

    public HeroHeadVO consumeHeroVO;

    public UIButton mergeConfirmButton;

    private HeroHeadSlot _targetSlot;
    private HeroHeadSlot _consumeSlot;
    private UIText _hintText;
    private UIText _gradeText;
    private UIButton _helpButton;

    public HeroMergeView(UIComponents uiComponents) : base(uiComponents)
    {
        heroViewType = HeroViewType.merge;
        _targetSlot = uiComponents.objs[0].AddComponent<HeroHeadSlot>();
        _targetSlot.Initialize();
        _consumeSlot = uiComponents.objs[1].AddComponent<HeroHeadSlot>();
        _consumeSlot.Initialize();
        _hintText = uiComponents.texts[0] as UIText;
        _gradeText = uiComponents.texts[1] as UIText;
        mergeConfirmButton = uiComponents.buttons[0] as UIButton;
        mergeConfirmButton.buttonText.text = Game.LOC_TEXT("HERO_MERGE_VIEW_002");
        _helpButton = uiComponents.buttons[1] as UIButton;
        UIEventTrigger.Get(_targetSlot).onClick = OnClickTargetSlot;
        UIEventTrigger.Get(_consumeSlot).onClick = OnClickConsumeSlot;
        UIEventTrigger.Get(_helpButton).onClick = OnClickHelp;
    }

    public void RefreshMergeEmptyView()
    {
        targetHeroVO = null;
        consumeHeroVO = null;
        RefreshSlots();
    }

    /// <summary>
    /// After a merge the consumed hero is gone and the target has changed, so both slots empty.
    /// </summary>
    public void MergeOverCallBack()
    {
        RefreshMergeEmptyView();
    }

    private void RefreshSlots()
    {
        _targetSlot.RefreshHeroHeadItem(targetHeroVO, HeroHeadItem.SHOW_TYPE_STAR, 0);
        _consumeSlot.RefreshHeroHeadItem(consumeHeroVO, HeroHeadItem.SHOW_TYPE_STAR, 0);
        _hintText.text = Game.LOC_TEXT(targetHeroVO == null ? "HERO_MERGE_VIEW_001" : "HERO_MERGE_VIEW_005");
        _gradeText.text = targetHeroVO == null ? string.Empty : "+" + targetHeroVO.grade + " → +" + (targetHeroVO.grade + 1);
        SetButtonEnabled(mergeConfirmButton, targetHeroVO != null && consumeHeroVO != null);
    }

    private void OnClickTargetSlot(GameObject go)
    {
        HeroHeadVO picked = TakePicked();
        targetHeroVO = picked;
        // A consumed hero of another kind (or the new target itself) no longer fits.
        if (consumeHeroVO != null && (picked == null || !Fits(consumeHeroVO)))
        {
            consumeHeroVO = null;
        }
        RefreshSlots();
    }

    private void OnClickConsumeSlot(GameObject go)
    {
        HeroHeadVO picked = TakePicked();
        if (picked == null || (targetHeroVO != null && Fits(picked)))
        {
            consumeHeroVO = picked;
            RefreshSlots();
        }
    }

    private bool Fits(HeroHeadVO consume)
    {
        return consume.prototypeId == targetHeroVO.prototypeId && consume.instanceId != targetHeroVO.instanceId;
    }

    /// <summary>
    /// The hero picked in the list, taken off the list's selection; null when none is picked.
    /// </summary>
    private HeroHeadVO TakePicked()
    {
        MainHeroView view = mainHeroView;
        HeroHeadVO picked = view.currentClickHeroHeadVO;
        if (picked != null)
        {
            picked.isClick = false;
            view.RefreshHeroListHeroHeadItem(picked);
        }
        return picked;
    }

    private void OnClickHelp(GameObject go)
    {
        Game.ViewManager.ShowView<HelpTipsView>(new Tuple<string, System.Action>(GameConstant.HELP_MERGEUP, null));
    }
}
