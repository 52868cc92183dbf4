/*
 * Runs the world map screen on a horizontal ScrollRect, whose content child i holds map sn i + 1
 * as a ChapterMap. OnEnter reads the current map sn and the highest reached chapter sn from a
 * tuple and jumps to that map without animation. The arrows move one map at a time, and clicks are
 * ignored while _scrolling is set. Once a scroll ends, the current map and its neighbours are
 * refreshed, but only the current map fills its chapter statuses and the title. The controls group
 * fades out during animated scrolls and fades back in when they finish.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using DG.Tweening;

public class WorldMapView : BaseView
{
    public const string UI_RES_NAME = "WorldmapPanel";

    private ScrollRect _scrollRect;
    private Button _leftBtn;
    private Button _rightBtn;
    private Text _titleText;
    private CanvasGroup _controlsGroup;

    /// <summary>
    /// Map sn (the chapters' world id) maps to the chapter type shown on that map; only sn 1 and 2
    /// are listed, so any other map never reports as unlocked.
    /// </summary>
    private readonly Dictionary<int, int> _maps = new Dictionary<int, int>
    {
        { 1, 1 },
        { 2, 21 }
    };

    private WorldMapViewModel _viewModel;
    /// <summary>
    /// 当前章节的SN
    /// </summary>
    private int _sn;
    /// <summary>
    /// 当前世界的到达到最大的章节SN
    /// </summary>
    private int _chapterMaxSn;
    /// <summary>
    /// 正在滚动
    /// </summary>
    private bool _scrolling;
   
    public override void Init()
    {
        base.Init();
        dispose = true;
        _viewModel = Game.ViewModelManager.worldMapViewModel;
        InitComponent();
    }

    private void InitComponent()
    {
        _titleText = uiComponents.texts[0];
        _titleText.text = Game.LOC_TEXT("STORY_TEXT_06");
        _scrollRect = uiComponents.scrollRects[0];
        _leftBtn = uiComponents.buttons[0];
        _rightBtn = uiComponents.buttons[1];
        _controlsGroup = uiComponents.objs[1].GetComponent<CanvasGroup>();
    }

    #region 生命周期
    public override void OnEnter()
    {
        base.OnEnter();
        Game.ViewManager.ShowView<WorldMapHeadView>(null, false, true);
        Game.ViewManager.ShowView<MainButtonView>(null, false, true);
        // data must be a Tuple<int, int>: First is the map sn to show and Second is the highest
        // reached chapter sn. Any other type makes the cast throw.
        Tuple<int, int> tuple = (Tuple<int, int>)data;
        _sn = tuple.First;
        _chapterMaxSn = tuple.Second;
        // Without animation the controls aren't faded out here, but the completion below still
        // fades them in to full alpha.
        MoveContentRect(false);
        CheckChapter();
    }

    public override void OnExit()
    {
        base.OnExit();
        // Resetting alpha to 0 makes the controls fade in again on the next entry.
        _controlsGroup.alpha = 0;
    }
    #endregion

    #region 获取最新数据
    /// <summary>
    /// 移动视图到当前章节
    /// 一次移动一个章节
    /// </summary>
    private void MoveContentRect(bool animate = true)
    {
        _scrolling = true;
        // current records the target at the start; if _sn has changed by completion, the view
        // scrolls again to the new sn.
        int current = _sn;
        if (animate)
        {
            _controlsGroup.DOKill();
            _controlsGroup.DOFade(0, 0.1f);
        }
        // Example: with 3 maps, sn 1, 2 and 3 give positions 0, 0.5 and 1.
        float moveValue = (float)(_sn - 1) / (_scrollRect.content.childCount - 1);
        _scrollRect.DOHorizontalNormalizedPos(moveValue, animate ? 0.5f : 0f).OnComplete(() =>
        {
            if (current != _sn)
            {
                MoveContentRect();
            }
            else
            {
                // _scrolling stays true for 0.5 s after the last scroll, so arrow clicks stay
                // blocked briefly after arrival.
                Utils.SetTimeout(() =>
                {
                    _scrolling = false;
                }, 0.5f);
                _controlsGroup.DOKill();
                _controlsGroup.DOFade(1, 0.3f);
                // Refreshing only after the scroll lands keeps map updates off the moving content.
                InitializeCurrentChapter(_sn);
            }
        });
    }
    #endregion

    #region Listener
    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_leftBtn).onClick = ToPreChapter;
        UIEventTrigger.Get(_rightBtn).onClick = ToNextChapter;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_leftBtn).onClick = null;
        UIEventTrigger.Get(_rightBtn).onClick = null;
    }

    private void ToPreChapter(GameObject go)
    {
        if (_scrolling)
        {
            return;
        }
        // Maps start at sn 1, so the left arrow stops there.
        if (_sn - 1 <= 0)
        {
            return;
        }
        _sn--;
        RefreshMapTitle(_sn);
        MoveContentRect();
        CheckChapter();
    }

    private void ToNextChapter(GameObject go)
    {
        if (_scrolling)
        {
            return;
        }
        // The upper bound is the number of map children.
        if (_sn + 1 > _scrollRect.content.childCount)
        {
            return;
        }
        _sn++;
        RefreshMapTitle(_sn);
        MoveContentRect();
        CheckChapter();
    }
    #endregion

    #region 服务器数据
    private void CheckChapter()
    {
        _leftBtn.gameObject.SetActive(_sn - 1 > 0);
        _rightBtn.gameObject.SetActive(_scrollRect.content.childCount - _sn > 0);
        // This later call decides the right arrow, so it shows exactly when CheckMapStatus(_sn +
        // 1) is true. Any sn other than 1 or 2 gives false.
        _rightBtn.gameObject.SetActive(CheckMapStatus(_sn + 1));
    }

    private bool CheckMapStatus(int sn)
    {
        bool isUnlocked = false;
        int model;
        // A map counts as unlocked only when it is listed in _maps and its chapter sn 1 exists
        // with a status other than -1.
        if (_maps.TryGetValue(sn, out model))
        {
            Dictionary<int, ChapterVO> chapters = _viewModel.GetChapters(sn, model);
            ChapterVO firstChapter;
            if (chapters.TryGetValue(1, out firstChapter))
            {
                if (firstChapter.status != -1)
                {
                    isUnlocked = true;
                }
            }
        }
        return isUnlocked;
    }

    /// <summary>
    /// 刷新章节
    /// </summary>
    /// <param name="sn"></param>
    private void InitializeCurrentChapter(int sn, Action completeHandler = null)
    {
        // Example with 3 maps: sn 1 refreshes maps 1 and 2, while sn 2 refreshes 2, 1 and 3. The
        // neighbours only get their buttons hidden.
        List<int> mapIndices = new List<int> { sn };
        if (sn - 1 >= 1)
        {
            mapIndices.Add((sn - 1));
        }
        if (sn + 1 <= _scrollRect.content.childCount)
        {
            mapIndices.Add((sn + 1));
        }
        foreach (var item in mapIndices)
        {
            ChapterMap map = GetChapterMap(item - 1);
            int mapSn = item;
            map.Refresh(item, () => {
                // The comparison uses _sn at callback time, so only the map currently in view
                // loads its chapters and sets the title.
                if (mapSn == _sn)
                {
                    RefreshCurrentMapChaptersStatus(mapSn);
                    RefreshMapTitle(_sn);
                }
            });
        }
    }

    private void RefreshCurrentMapChaptersStatus(int sn)
    {
        var map = GetChapterMap(sn - 1);
        // The _maps indexer throws for any sn other than 1 or 2.
        Dictionary<int, ChapterVO> chapters = _viewModel.GetChapters(_sn, _maps[sn]);
        // The chapter whose sn equals _chapterMaxSn gets the delayed animated reveal on whichever
        // map is shown.
        map.RefreshChapters(chapters, _chapterMaxSn);
    }

    private void RefreshMapTitle(int sn)
    {
        ChapterMap map = GetChapterMap(sn - 1);
        // mapTitleName is set only by RefreshChapters, so an arrow click can show an earlier title
        // until InitializeCurrentChapter sets it again.
        _titleText.text = map.mapTitleName;
    }

    private ChapterMap GetChapterMap(int index)
    {
        GameObject target = _scrollRect.content.GetChild(index).gameObject;
        ChapterMap map = target.GetComponent<ChapterMap>();
        // The ChapterMap is added and initialized the first time its child is used, then reused
        // afterwards.
        return map != null ? map : target.AddComponent<ChapterMap>().Initialize() as ChapterMap;
    }

    #endregion
}
