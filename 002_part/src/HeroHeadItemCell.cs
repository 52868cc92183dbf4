using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// One row of five hero heads in the hero list (prefab "HeroHeadItemCell"). In formation the first
/// row gives its last place to the undo button (the last child of the row, after the heads).
/// MainHeroView clones the row without calling InitComponent again, so cellItems and undoButton
/// are public (copied with the clone).
/// uiComponents: objs[0..4] hero heads (HeroHeadItem), buttons[0] undo.
/// </summary>
public class HeroHeadItemCell : TableViewCell
{
    private const int ITEM_COUNT = 5;

    /// <summary>
    /// How far a row starts beside the list when it slides in.
    /// </summary>
    private const float SLIDE_DISTANCE = 1600f;

    public List<HeroHeadItem> cellItems = new List<HeroHeadItem>();

    public UIButton undoButton;

    public void InitComponent()
    {
        UIComponents components = GetComponent<UIComponents>();
        cellItems.Clear();
        for (int i = 0; i < ITEM_COUNT; i++)
        {
            HeroHeadItem item = components.objs[i].AddComponent<HeroHeadItem>();
            item.Initialize();
            cellItems.Add(item);
        }
        undoButton = components.buttons[0] as UIButton;
    }

    /// <summary>
    /// Heads beyond the row's data are hidden and lose their hero, so a lookup by hero id never
    /// finds them.
    /// </summary>
    public void UpdateHeroHeadItemCell(List<HeroHeadVO> datas, int row, bool isShowUndoButton)
    {
        bool showUndo = row == 0 && isShowUndoButton;
        undoButton.gameObject.SetActive(showUndo);
        for (int i = 0; i < cellItems.Count; i++)
        {
            HeroHeadItem item = cellItems[i];
            if (i < datas.Count)
            {
                item.gameObject.SetActive(true);
                item.UpdateHeroHead(datas[i]);
            }
            else
            {
                item.heroHeadVO = null;
                item.gameObject.SetActive(false);
            }
        }
    }

    public void SetShowTypeBySortType(string sortType)
    {
        foreach (HeroHeadItem item in cellItems)
        {
            if (item.heroHeadVO != null)
            {
                item.SetShowTypeBySortType(sortType);
            }
        }
    }

    /// <summary>
    /// Puts the row beside the list on the side it slides in from (direction 1: from the right).
    /// </summary>
    public void SetAnimationStartPos(int direction)
    {
        RectTransform rect = GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(SLIDE_DISTANCE * direction, rect.anchoredPosition.y);
    }

    public void PlayHeroHeadItemCellAnimation(int direction)
    {
        GetComponent<RectTransform>().DOAnchorPosX(0f, 0.3f, false);
    }
}
