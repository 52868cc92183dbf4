using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Formation tab of the hero screen: the current team of LocalTeams in four slots, its name (with
/// rename) and arrows to the other teams. Edits change the team in LocalTeams directly;
/// MainHeroViewModel.UpdateHeroTeam sends them when the screen closes. Slots: a tap picks a slot
/// (the next hero tapped in the list goes there), a tap on a second slot swaps the two, a tap
/// with a hero picked in the list puts that hero there.
/// uiComponents (panel): texts[0] team name, texts[1] team number, buttons[0] rename,
/// buttons[1] previous team, buttons[2] next team, objs[0] slot row (HeroSlotCell; each child is a
/// HeroHeadSlot).
/// </summary>
public class HeroTeamView : HeroBaseView
{
    public HeroTeamVO currentTeamVO;

    public HeroHeadSlot currentSlot;

    public HeroSlotCell currentSlotCell;

    private UIText _teamNameText;
    private UIText _teamNumText;
    private UIButton _renameButton;
    private UIButton _leftButton;
    private UIButton _rightButton;

    public HeroTeamView(UIComponents uiComponents) : base(uiComponents)
    {
        heroViewType = HeroViewType.formation;
        _teamNameText = uiComponents.texts[0] as UIText;
        _teamNumText = uiComponents.texts[1] as UIText;
        _renameButton = uiComponents.buttons[0] as UIButton;
        _renameButton.buttonText.text = Game.LOC_TEXT("MAIN_HERO_VIEW_01");
        _leftButton = uiComponents.buttons[1] as UIButton;
        _rightButton = uiComponents.buttons[2] as UIButton;
        currentSlotCell = uiComponents.objs[0].AddComponent<HeroSlotCell>();
        currentSlotCell.Initialize();

        UIEventTrigger.Get(_renameButton).onClick = OnClickRename;
        UIEventTrigger.Get(_leftButton).onClick = OnClickLeft;
        UIEventTrigger.Get(_rightButton).onClick = OnClickRight;
        foreach (HeroHeadSlot slot in currentSlotCell.slots)
        {
            UIEventTrigger.Get(slot).onClick = OnClickSlot;
        }
        currentTeamVO = LocalTeams.GetLocalTeams().currentTeam;
    }

    /// <summary>
    /// Shows the current team and rebuilds the hero list with its members marked.
    /// </summary>
    public override void Show()
    {
        base.Show();
        ShowCurrentTeam();
    }

    public override void Hide()
    {
        base.Hide();
        ClearCurrentSlot();
    }

    private void ShowCurrentTeam()
    {
        currentTeamVO = LocalTeams.GetLocalTeams().currentTeam;
        ClearCurrentSlot();
        RefreshTeam();
        mainHeroView.RefreshHeroListByCurrentTeam(currentTeamVO.members);
    }

    private void RefreshTeam()
    {
        LocalTeams localTeams = LocalTeams.GetLocalTeams();
        _teamNameText.text = currentTeamVO.name;
        _teamNumText.text = (localTeams.currentIndex + 1) + "/" + localTeams.teams.Count;
        RefreshSlots();
    }

    private void RefreshSlots()
    {
        foreach (HeroHeadSlot slot in currentSlotCell.slots)
        {
            long actorHeroId;
            if (currentTeamVO.members.TryGetValue(slot.slotSn, out actorHeroId))
            {
                slot.RefreshHeroHeadItem(HeroHeadVO.TransformActorHero(actorHeroId), HEROHEAD_STATE.IN_TEAM, 0);
                slot.heroHeadItem.SetShowTypeBySortType(mainHeroView.heroSortType);
            }
            else
            {
                slot.Empty();
            }
        }
    }

    public void RefreshHeadInSlotBySortType()
    {
        foreach (HeroHeadSlot slot in currentSlotCell.slots)
        {
            if (!slot.isEmpty)
            {
                slot.heroHeadItem.SetShowTypeBySortType(mainHeroView.heroSortType);
            }
        }
    }

    /// <summary>
    /// Puts the hero into the first free slot.
    /// </summary>
    public void AddTeamMember(long actorHeroId)
    {
        HeroHeadSlot slot = currentSlotCell.slots.Find(s => !currentTeamVO.members.ContainsKey(s.slotSn));
        if (slot != null)
        {
            AddTeamMember(actorHeroId, slot.slotSn);
        }
    }

    public void AddTeamMember(long actorHeroId, int slotSn)
    {
        currentTeamVO.members[slotSn] = actorHeroId;
        ClearCurrentSlot();
        RefreshSlots();
        mainHeroView.RefreshHeroListChooseState(actorHeroId, true);
    }

    public void RemoveTeamMember(long actorHeroId)
    {
        int slotSn = GetSlotSn(actorHeroId);
        if (slotSn == 0)
        {
            return;
        }
        currentTeamVO.members.Remove(slotSn);
        RefreshSlots();
        mainHeroView.RefreshHeroListChooseState(actorHeroId, false);
    }

    /// <summary>
    /// Puts the hero into the slot. A hero already in the team swaps places with the slot's hero;
    /// a hero from outside replaces it, and the replaced hero leaves the team.
    /// </summary>
    public void ChangeTeamMember(HeroHeadSlot slot, HeroHeadVO heroHeadVO)
    {
        long newId = heroHeadVO.instanceId;
        long oldId;
        bool slotTaken = currentTeamVO.members.TryGetValue(slot.slotSn, out oldId);
        int fromSn = GetSlotSn(newId);
        if (fromSn != 0)
        {
            currentTeamVO.members.Remove(fromSn);
            if (slotTaken)
            {
                currentTeamVO.members[fromSn] = oldId;
            }
        }
        else if (slotTaken)
        {
            mainHeroView.RefreshHeroListChooseState(oldId, false);
        }
        currentTeamVO.members[slot.slotSn] = newId;
        mainHeroView.RefreshHeroListChooseState(newId, true);
        ClearCurrentSlot();
        RefreshSlots();
    }

    /// <summary>
    /// MainHeroViewModel.TeamNameChanged: the rename dialog's new name.
    /// </summary>
    public void ChangeTeamName(int teamSn, string name)
    {
        if (currentTeamVO.sn == teamSn)
        {
            _teamNameText.text = name;
        }
    }

    private int GetSlotSn(long actorHeroId)
    {
        foreach (KeyValuePair<int, long> member in currentTeamVO.members)
        {
            if (member.Value == actorHeroId)
            {
                return member.Key;
            }
        }
        return 0;
    }

    private void ClearCurrentSlot()
    {
        if (currentSlot != null)
        {
            currentSlot.isClick = false;
            currentSlot = null;
        }
    }

    private void OnClickSlot(GameObject go)
    {
        HeroHeadSlot slot = go.GetComponent<HeroHeadSlot>();
        MainHeroView view = mainHeroView;
        if (view.currentClickHeroHeadVO != null)
        {
            // A hero picked in the list goes into the tapped slot.
            HeroHeadVO picked = view.currentClickHeroHeadVO;
            ChangeTeamMember(slot, picked);
            picked.isClick = false;
            view.RefreshHeroListHeroHeadItem(picked);
            return;
        }
        if (currentSlot == slot)
        {
            ClearCurrentSlot();
            return;
        }
        if (currentSlot != null)
        {
            SwapSlots(currentSlot, slot);
            ClearCurrentSlot();
            return;
        }
        currentSlot = slot;
        slot.isClick = true;
        if (!slot.isEmpty)
        {
            view.RefreshHeroInfoPanel(slot.heroHeadItem.heroHeadVO.instanceId);
        }
    }

    private void SwapSlots(HeroHeadSlot a, HeroHeadSlot b)
    {
        long idA;
        long idB;
        bool hasA = currentTeamVO.members.TryGetValue(a.slotSn, out idA);
        bool hasB = currentTeamVO.members.TryGetValue(b.slotSn, out idB);
        currentTeamVO.members.Remove(a.slotSn);
        currentTeamVO.members.Remove(b.slotSn);
        if (hasA)
        {
            currentTeamVO.members[b.slotSn] = idA;
        }
        if (hasB)
        {
            currentTeamVO.members[a.slotSn] = idB;
        }
        RefreshSlots();
    }

    private void ChangeTeam(int step)
    {
        LocalTeams localTeams = LocalTeams.GetLocalTeams();
        int count = localTeams.teams.Count;
        localTeams.SetCurrentIndex((localTeams.currentIndex + step + count) % count);
        ShowCurrentTeam();
    }

    private void OnClickLeft(GameObject go)
    {
        ChangeTeam(-1);
    }

    private void OnClickRight(GameObject go)
    {
        ChangeTeam(1);
    }

    private void OnClickRename(GameObject go)
    {
        Game.ViewManager.ShowView<ChangeTeamNameView>(currentTeamVO.sn);
    }
}
