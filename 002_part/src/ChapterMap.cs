/*
 * Represents one world's map page. Child i of the buttons object and child i of the masks object
 * both belong to chapter sn i + 1. Refresh hides every chapter button and then calls its callback
 * at once; WorldMapView uses that callback to call RefreshChapters for the current map.
 * RefreshChapters takes the map title from chapter sn 1 and sets up each chapter present in the
 * dictionary. Each such chapter's mask is hidden and its button shown, except the maxSn chapter,
 * which is revealed 0.5 s later with its opening animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class ChapterMap : CustomComponent
{
    private Image _mapImg;

    /// <summary>
    /// World名字
    /// </summary>
    public string mapTitleName;

    private GameObject _masks;
    private GameObject _buttons;

    protected override void InitComponent()
    {
        base.InitComponent();
        _mapImg = uiComponents.images[0];
        _masks = uiComponents.objs[0];
        _buttons = uiComponents.objs[1];
    }

    #region Public

    public void Refresh(int worldId, Action callback)
    {
        // worldId is not used, and the callback is invoked synchronously, so it must not be null.
        SetButtons();
        callback.Invoke();
    }

    private void SetButtons()
    {
        int count = _buttons.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            GameObject button = _buttons.transform.GetChild(i).gameObject;
            button.SetActive(false);
        }
    }

    public void RefreshChapters(Dictionary<int, ChapterVO> chapterVos, int maxSn)
    {
        int count = _buttons.transform.childCount;
        // The title comes only from chapter sn 1; if that chapter is absent, mapTitleName keeps
        // its previous value.
        if (chapterVos.ContainsKey(1))
        {
            mapTitleName = chapterVos[1].seriesName;
        }
        else
        {
            Log.Warn("Chapter is not find which sn is 1");
        }
        // Example: with 10 button children and chapters sn 1–6, buttons 0–5 are set up, and
        // buttons 6–9 stay hidden from SetButtons with their masks untouched.
        for (int i = 0; i < count; i++)
        {
            int sn = i + 1;
            if (!chapterVos.ContainsKey(sn))
            {
                continue;
            }
            ChapterVO vo = chapterVos[sn];
            ChapterButton button = getChapterButton(i);
            button.Initialize(vo);
            Image maskImage = GetMaskImage(i);
            if (maxSn == sn)
            {
                //正在显示新解锁章节， 更新逻辑过一会才执行，需要修正当前章节的地图关卡按钮静止状态
                Utils.SetTimeout(() => {
                    maskImage.gameObject.SetActive(false);
                    button.PlayOpenedAnimation();
                }, 0.5f);
            }
            else
            {
                maskImage.gameObject.SetActive(false);
                button.gameObject.SetActive(true);
            }
        }
    }

    private ChapterButton getChapterButton(int index)
    {
        // Each child of the buttons object must carry a Button component.
        Button button = _buttons.transform.GetChild(index).GetComponent<Button>();
        ChapterButton chapterButton = button.gameObject.GetComponent<ChapterButton>();
        if (chapterButton != null)
        {
            return chapterButton;
        }
        // The component is added only once and then reused; the parameterless Initialize is called
        // on the new instance before first use.
        chapterButton = button.gameObject.AddComponent<ChapterButton>();
        chapterButton.Initialize();
        return chapterButton;
    }

    private Image GetMaskImage(int index)
    {
        // The masks object needs at least as many children as there are buttons, in the same
        // order.
        return _masks.transform.GetChild(index).GetComponent<Image>();
    }
    #endregion

    public override void Clean()
    {
    }
}
