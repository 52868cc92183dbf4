using UnityEngine;

/// <summary>
/// Evolution tab of the hero screen. Evolution is not open yet: the tab shows the hero picked in
/// the list and a note, and its confirm (handled by MainHeroView) only says so.
/// uiComponents (panel): objs[0] hero slot (HeroHeadSlot), objs[1] confirm button, texts[0] note.
/// </summary>
public class HeroEvolutionView : HeroBaseView
{
    public GameObject evolutionConfirmObj;

    private HeroHeadSlot _heroSlot;
    private UIText _noteText;

    public HeroEvolutionView(UIComponents uiComponents) : base(uiComponents)
    {
        heroViewType = HeroViewType.evolution;
        _heroSlot = uiComponents.objs[0].AddComponent<HeroHeadSlot>();
        _heroSlot.Initialize();
        evolutionConfirmObj = uiComponents.objs[1];
        _noteText = uiComponents.texts[0] as UIText;
        _noteText.text = Game.LOC_TEXT("MAIN_HERO_VIEW_22");
    }

    /// <summary>
    /// 0 empties the slot.
    /// </summary>
    public void RefreshEvolutionView(long actorHeroId)
    {
        HeroHeadVO vo = actorHeroId == 0 ? null : HeroHeadVO.TransformActorHero(actorHeroId);
        _heroSlot.RefreshHeroHeadItem(vo, HeroHeadItem.SHOW_TYPE_STAR, 0);
    }
}
