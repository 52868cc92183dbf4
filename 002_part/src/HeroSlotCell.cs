using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The row of team slots in the formation tab; each child is one HeroHeadSlot, numbered from 1 in
/// child order.
/// </summary>
public class HeroSlotCell : CustomComponent
{
    public List<HeroHeadSlot> slots = new List<HeroHeadSlot>();

    protected override void InitComponent()
    {
        base.InitComponent();
        for (int i = 0; i < transform.childCount; i++)
        {
            HeroHeadSlot slot = transform.GetChild(i).gameObject.AddComponent<HeroHeadSlot>();
            slot.Initialize();
            slot.slotSn = i + 1;
            slots.Add(slot);
        }
    }
}
