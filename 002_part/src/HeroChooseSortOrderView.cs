using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks the sort order of the hero list. data is the current sort type; a tap on another type
/// posts GAME_CONST.HERO_SORT_CHANGED with it; MainHeroViewModel raises SortHeroChanged and closes
/// this view.
/// uiComponents: buttons[0..7] one per sort type (in SORT_TYPES order), buttons[8] close,
/// objs[0] selected mark (moved onto the current type's button).
/// HeroSkillSortOrderView reuses this with its own types and answer.
/// </summary>
public class HeroChooseSortOrderView : Dialog
{
    public const string UI_RES_NAME = "HeroChooseSortOrderPanel";

    private static readonly string[] SORT_TYPES = {
        "HERO_SORT_TYPE_STAR", "HERO_SORT_TYPE_TOTAL_VALUE", "HERO_SORT_TYPE_HP", "HERO_SORT_TYPE_ATK",
        "HERO_SORT_TYPE_SPEED", "HERO_SORT_TYPE_DEF", "HERO_SORT_TYPE_RES", "HERO_SORT_TYPE_MOVE_TYPE"
    };

    protected virtual string[] SortTypes
    {
        get { return SORT_TYPES; }
    }

    private readonly List<UIButton> _typeButtons = new List<UIButton>();
    private UIButton _closeButton;
    private GameObject _selectedMark;

    public override void Init()
    {
        base.Init();
        for (int i = 0; i < SortTypes.Length; i++)
        {
            UIButton button = uiComponents.buttons[i] as UIButton;
            button.buttonText.text = Game.LOC_TEXT(SortTypes[i]);
            _typeButtons.Add(button);
        }
        _closeButton = uiComponents.buttons[SortTypes.Length] as UIButton;
        _selectedMark = uiComponents.objs[0];
    }

    public override void OnEnter()
    {
        base.OnEnter();
        int index = System.Array.IndexOf(SortTypes, (string)data);
        _selectedMark.SetActive(index >= 0);
        if (index >= 0)
        {
            _selectedMark.transform.SetParent(_typeButtons[index].transform, false);
        }
    }

    public override void AddListener()
    {
        base.AddListener();
        foreach (UIButton button in _typeButtons)
        {
            UIEventTrigger.Get(button).onClick = OnClickType;
        }
        UIEventTrigger.Get(_closeButton).onClick = OnClickClose;
        Game.SoundManager.Binder.BindGameObjectClickSound(_closeButton.gameObject, "audio_fd_button_cancel");
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        foreach (UIButton button in _typeButtons)
        {
            UIEventTrigger.Get(button).onClick = null;
        }
        UIEventTrigger.Get(_closeButton).onClick = null;
    }

    private void OnClickType(GameObject go)
    {
        int index = _typeButtons.FindIndex(button => button.gameObject == go);
        Answer(SortTypes[index]);
    }

    protected virtual void Answer(string sortType)
    {
        GameData.actor.Notify(GAME_CONST.HERO_SORT_CHANGED, sortType);
    }

    private void OnClickClose(GameObject go)
    {
        Close();
    }
}
