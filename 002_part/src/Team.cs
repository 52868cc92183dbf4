/*
 * Shows a hero team across the GameObject's child slots. UpdateMembers fills child i with the hero
 * whose order key is i + 1 in the team's members dictionary. It adds and initializes a
 * HeroHeadSlot where one is missing and empties slots that have no member. Clicking a filled slot
 * opens the hero detail view for that hero.
 */
using System;
using System.Collections.Generic;
using SRF;
using UnityEngine;

public class Team : CustomComponent
{
    protected override void InitComponent()
    {
        base.InitComponent();

        // Click handlers are bound to the children present at init; a slot added later gets no
        // handler.
        IEnumerable<Transform> slots = gameObject.transform.GetChildren();
        foreach (var slot in slots) 
        {
            UIEventTrigger.Get(slot.gameObject).onClick = OnSlotBeClick;
        }
        
    }

    public void UpdateMembers(HeroTeamVO teamVo)
    {
        int count = gameObject.transform.childCount;
        int index = 0;
        Dictionary<int,long> members = teamVo.members;
        for (;index<count;index++)
        {
            var slot = gameObject.transform.GetChild(index).gameObject;
            HeroHeadSlot headSlot = slot.GetComponent<HeroHeadSlot>();
            // For example, 5 children with members at keys 1 and 3 fill children 0 and 2 and empty
            // the rest. A key larger than the child count is ignored.
            var order = index + 1;
            if (headSlot == null)
            {
                headSlot = slot.AddComponent<HeroHeadSlot>();
                headSlot.Initialize();
            }
            if (members.ContainsKey(order)) 
            {
                var heroHeadVO =HeroHeadVO.TransformActorHero(members[order]);
                headSlot.RefreshHeroHeadItem(heroHeadVO,HEROHEAD_STATE.IN_TEAM,0);
            }
            else {
                headSlot.Empty();
            }
        }
    }

    private static void OnSlotBeClick(GameObject go)
    {
        HeroHeadSlot headSlot = go.GetComponent<HeroHeadSlot>();
        if (headSlot == null)
        {
            // Clicks do nothing on a slot with no HeroHeadSlot, on an empty slot, or when the
            // actor no longer owns the hero.
            return;
        }
        if (headSlot.isEmpty)
        {
            return;
        }
        ActorHero actorHero = GameData.actor.GetActorHero(headSlot.heroHeadItem.heroHeadVO.instanceId);
        if (actorHero == null)
        {
            return;
        }
        FigureVO figureVO = FigureVO.TransformActorHero(actorHero);
        Tuple<FigureVO, int> tuple = new Tuple<FigureVO, int>(figureVO, 1);
        Game.ViewManager.OpenHeroDetailView(tuple);
    }
}
