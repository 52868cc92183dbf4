/*
 * Shows one chapter of a world's story map as a scrolling list of site rows. OnEnter reads a
 * StoryVO passed as view data, fetches the matching ChapterVO from the story view model, opens the
 * companion views and fills a pool of StoryItem rows. When the post-combat award, task and tip
 * popups have run in turn, the chapter is fetched again so newly opened sites appear, a jump to
 * the world map follows if a higher chapter opened, and one-time prompts may offer the next
 * difficulty. _worldId, _model and _sn together choose the chapter, and each refresh path reads
 * them; StoryItem draws one site row and reacts to taps.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 历史事件大本营
/// </summary>
public class StoryNewView : BaseView
{
    public const string UI_RES_NAME = "StoryNewPanel";

    private ScrollRect _scrollRect;
    private UIButton _modelBtn;

    private Image _background;
    private UIText _chapterTitleText;

    private StoryItem _storyItem;

    private GameObject _storyItemObj;

    /// <summary>
    /// Chapter type on screen. OnClickModelBtn only picks values from _mapTypes[_worldId], and
    /// UpdateModelBtn maps it to a button sprite and label.
    /// </summary>
    private int _model = 1;

    /// <summary>
    /// Chapter serial number within the current world and chapter type; it is reset to 1 whenever
    /// the chapter type changes.
    /// </summary>
    private int _sn = 1;
    private int _worldId;

    private bool _refreshEnable;

    // models
    private StoryViewModel _viewModel;

    // data
    private ChapterVO _chapterVO;
    private StoryVO _storyVo;

    /// <summary>
    /// For each world id, the ordered chapter types the model button cycles through, so world 1
    /// goes 1 → 2 → 3 → 1. A world id with no entry makes the indexer in OnClickModelBtn throw
    /// KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<int, List<int>> _mapTypes = new Dictionary<int, List<int>>
    {
        {1, new List<int> {1, 2, 3}},
        {2, new List<int> {21, 22, 23}}
    };

    /// <summary>
    /// Highest opened chapter sn captured on entry or on a difficulty switch. ShowNewOpenedChapter
    /// compares it with the refreshed value to detect that a new chapter opened.
    /// </summary>
    private int _maxOpenedSn;

    /// <summary>
    /// Pool of site rows. Slot 0 is the template row from the layout, and further rows are clones
    /// added by RefreshSites; rows are only hidden and reused, never removed.
    /// </summary>
    private readonly List<StoryItem> _storyItemList = new List<StoryItem>();

    public override void Init()
    {
        base.Init();
        dispose = true;
        InitComponent();
        _viewModel = Game.ViewModelManager.storyViewModel;
    }

    private void InitComponent()
    {
        _background = uiComponents.images[0];
        _modelBtn = uiComponents.buttons[0] as UIButton;
        _chapterTitleText = uiComponents.texts[0] as UIText;
        _scrollRect = uiComponents.scrollRects[0];
        _storyItemObj = uiComponents.objs[0];
        // StoryItem is added at runtime to the template object. That object is the first pooled
        // row, so it shows a site itself, and it is also the source Instantiate clones in
        // RefreshSites.
        _storyItem = _storyItemObj.AddComponent<StoryItem>();
        _storyItem.InitComponent();
        _storyItemList.Add(_storyItem);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // Direct cast: data must be a StoryVO, or this throws InvalidCastException; null data
        // fails on vo.worldId below.
        var vo = (StoryVO) data;
        _storyVo = vo;

        _worldId = vo.worldId;
        _model = vo.model;
        _sn = vo.sn;

        _chapterVO = _viewModel.GetChapterVo(_worldId, _model, _sn);
        // Baseline taken before the popups run; ShowNewOpenedChapter later compares the StoryVO's
        // refreshed value against it.
        _maxOpenedSn = _storyVo.openedChapterSn;

        // 显示队伍
        Game.ViewManager.ShowView<CombatTeamsView>(null, false, true);
        // 显示Head
        Game.ViewManager.ShowView<StoryNewHeadView>(_worldId, false, true);
        // 显示主UI按钮
        Game.ViewManager.ShowView<MainButtonView>(null, false, true);

        // The list is built from the current chapter before the popup chain starts, so it is
        // already on screen behind the popups.
        SetBackground();
        RefreshStoryView();
        // Starts the popup chain that ends in OnTasksShowEnd.
        OnCombatEnd(vo.awardVos, vo.tipList);
        ShowSiteDetail(vo.showDetail, vo.siteId);
    }

    private void SetBackground()
    {
        // World id 2 gives the sprite name "world_map_2".
        var fileName = string.Format("world_map_{0}", _worldId);
        UIUtils.SetOnceSprite(_background, fileName);
    }

    private void RefreshStoryView()
    {
        _chapterTitleText.text = _chapterVO.chapterName;
        UpdateModelBtn();
        RefreshSites();
    }

    /// <summary>
    /// 刷新显示
    /// </summary>
    private void RefreshSites()
    {
        // Hide every pooled row first, so rows left from a longer chapter shown earlier stay
        // hidden when this chapter has fewer sites.
        foreach (var si in _storyItemList)
        {
            si.gameObject.SetActive(false);
        }

        var siteVos = _chapterVO.siteVos;

        for (var i = 0; i < siteVos.Count; i++)
        {
            StoryItem item;
            // The pool is too short for index i, so the template is cloned. With a pool of 1 and 5
            // sites, indices 1 to 4 each add a clone and the pool ends with 5 rows.
            if (i > _storyItemList.Count - 1)
            {
                item = Instantiate(_storyItem);
                item.transform.SetParent(_scrollRect.content, false);
                item.transform.localScale = Vector3.one;
                item.gameObject.SetActive(false);
                // Binds the clone's own components and click handler before the clone is filled
                // and added to the pool.
                item.InitComponent();
                _storyItemList.Add(item);
            }
            else
            {
                item = _storyItemList[i];
            }

            var vo = siteVos[i];
            item.UpdateStoryItem(vo);
            // Visibility follows the site sn and not the status. With openedSiteSn 3, sites with
            // sn 1 to 3 are shown, and this overrides any SetActive(false) done inside
            // UpdateStoryItem.
            item.gameObject.SetActive(vo.sn <= _storyVo.openedSiteSn);
        }

        // Tween to normalized position 1 (the top of the list) with duration 0, so the jump is
        // immediate.
        _scrollRect.DOVerticalNormalizedPos(1, 0);
    }

    /// <summary>
    /// Updates the items with the refetched sites and reveals every open one. Assumes the pool
    /// already holds at least siteVos.Count items, which RefreshSites ensures for the same chapter.
    /// </summary>
    private void ShowNewOpenedSite()
    {
        var siteVos = _chapterVO.siteVos;

        for (var i = 0; i < siteVos.Count; i++)
        {
            var item = _storyItemList[i];
            item.UpdateStoryItem(siteVos[i]);
            // Unlike RefreshSites, visibility here comes from each site's refreshed status, so
            // sites the combat just opened appear.
            item.gameObject.SetActive(siteVos[i].status > GameConstant.ACTOR_SITE_STATUS_NOT_OPEN);
        }
        _scrollRect.DOVerticalNormalizedPos(1, 0);
    }

    public override void AddListener()
    {
        base.AddListener();
        // Assigning onClick replaces any handler the trigger held; RemoveListener clears it by
        // setting null.
        UIEventTrigger.Get(_modelBtn).onClick = OnClickModelBtn;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_modelBtn).onClick = null;
    }

    private void OnCombatEnd(List<AwardVO> vos, List<string> tips)
    {
        // Each popup starts in the previous one's completion callback: combat awards, then task
        // tips, then the tip strings, and last OnTasksShowEnd.
        GameUtil.ShowCombatAwards(vos, delegate
        {
            GameUtil.ShowTaskTips(() =>
            {
                GameUtil.ShowTips(tips, () => { OnTasksShowEnd(); });
            });
        });
    }

    private void OnTasksShowEnd()
    {
        // The chapter is fetched again because site statuses may have changed since entry. This
        // must come before ShowNewOpenedSite, which reads _chapterVO.siteVos.
        _chapterVO = _viewModel.GetChapterVo(_worldId, _model, _sn);
        ShowNewOpenedSite();
        ShowNewOpenedChapter();
        AlertNewTypeChapterOpenedTip();
    }

    private void ShowNewOpenedChapter()
    {
        // Only the two easy chapter types can lead to the world-map jump; other types return at
        // once.
        if (_model != GameConstant.CHAPTER_TYPE_BATTLE_EASY && _model != GameConstant.CHAPTER_TYPE_BATTLE_EASY2)
        {
            return;
        }
        Log.Debug("_maxOpenedSn === >", _maxOpenedSn);

        // Refreshes openedChapterSn on the StoryVO. With a baseline of 4 and a refreshed value of
        // 5, the world map opens at (worldId, 5); if the value is unchanged, nothing happens.
        _storyVo.UpdateOpenedChapterSn();

        Log.Debug("_maxOpenedSn === >", _storyVo.openedChapterSn);
        if (_maxOpenedSn >= _storyVo.openedChapterSn)
        {
            return;
        }
        Game.ViewManager.OpenWorldMapView(
            new Tuple<int, int>(_worldId, _storyVo.openedChapterSn));

    }



    /// <summary>
    /// 提示如果是 普通/困境 地图 开放了提示用户去地图查看新的章节已开启
    /// </summary>
    private void AlertNewTypeChapterOpenedTip()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key. The key steps from 0 (no tip yet) to 1
        // (first tip shown) to 2 (both shown), and at 2 the method returns at once.
        var playerPrefsInt = PlayerPrefs.GetInt("site_tip_pref");
        if (playerPrefsInt == 2)
        {
            return;
        }
        // First tip: world 1, chapter type 1, chapter 12, and only while the key is still 0. The
        // key is set to 1 before the alert opens, so the tip does not show again even if the red
        // button is chosen.
        if (playerPrefsInt == 0 && _worldId == 1 && _model == 1 && _sn == 12)
        {
            PlayerPrefs.SetInt("site_tip_pref", 1);
            var alertView = Game.ViewManager.ShowView<AlertView>(null, false, true);
            alertView.SetContent(Game.LOC_TEXT("SITE_TEXT_10"))
                .SetBlueLabel(Game.LOC_TEXT("BTN_01"))
                .SetRedLabel(Game.LOC_TEXT("BTN_02"))
                .SetBlueBtnHandler(delegate
                {
                    // The blue button moves the view to world 1, chapter type 2, chapter 1. It
                    // rebuilds _storyVo and the _maxOpenedSn baseline before redrawing, the same
                    // way OnClickModelBtn does.
                    _worldId = 1;
                    _model = 2;
                    _sn = 1;
                    _storyVo = StoryVO.Initialize(1, 2, 1);
                    _chapterVO = _viewModel.GetChapterVo(_worldId, _model, _sn);

                    _maxOpenedSn = _storyVo.openedChapterSn;

                    // 刷新
                    RefreshStoryView();
                });
        }

        // Second tip: needs the first tip already shown; after world 1 chapter 12 on difficulty 2,
        // offer to switch to difficulty 3.
        if (playerPrefsInt == 1 && _worldId == 1 && _model == 2 && _sn == 12)
        {
            // Setting the key to 2 makes each later call return at the first check.
            PlayerPrefs.SetInt("site_tip_pref", 2);
            var alertView = Game.ViewManager.ShowView<AlertView>(null, false, true);
            alertView.SetContent(Game.LOC_TEXT("SITE_TEXT_11"))
                .SetBlueLabel(Game.LOC_TEXT("BTN_01"))
                .SetRedLabel(Game.LOC_TEXT("BTN_02"))
                .SetBlueBtnHandler(delegate
                {
                    _worldId = 1;
                    _model = 3;
                    _sn = 1;
                    _storyVo = StoryVO.Initialize(1, 3, 1);
                    _chapterVO = _viewModel.GetChapterVo(_worldId, _model, _sn);

                    _maxOpenedSn = _storyVo.openedChapterSn;

                    // 刷新
                    RefreshStoryView();
                });
        }
    }

    #region Events


    private void OnClickModelBtn(GameObject go)
    {
        // Cycling example: with list {1, 2, 3} and _model 3, the index is 2 and 3 ≥ 3 wraps it to
        // 0, giving model 1. If _model is not in the list, FindIndex returns -1 and the next index
        // is 0.
        var modelList = _mapTypes[_worldId];

        var index = modelList.FindIndex(x => x == _model);
        index = index + 1 >= modelList.Count ? 0 : index + 1;
        _model = modelList[index];
        // The new difficulty starts at chapter 1.
        _storyVo = StoryVO.Initialize(_storyVo.worldId, _model, 1);
        UpdateModelBtn();

        _sn = 1;
        // _chapterVO must be fetched again after _sn and _model change, because RefreshStoryView
        // reads its name and sites.
        _chapterVO = _viewModel.GetChapterVo(_worldId, _model, _sn);

        RefreshStoryView();
    }

    #endregion


    private void UpdateModelBtn()
    {
        // GetComponentInChildren also searches the button's own object, so this takes the first
        // Image or UIText found in the button's hierarchy.
        var image = _modelBtn.transform.GetComponentInChildren<Image>();
        var uiText = _modelBtn.transform.GetComponentInChildren<UIText>();

        // Each pair of chapter types shares one look: easy, hard and lunatic. Any other value
        // leaves the sprite and label unchanged.
        switch (_model)
        {
            case GameConstant.CHAPTER_TYPE_BATTLE_EASY:
            case GameConstant.CHAPTER_TYPE_BATTLE_EASY2:
                UIUtils.SetSprite(image, "button_011");
                uiText.text = Game.LOC_TEXT("STORY_TEXT_01");
                break;
            case GameConstant.CHAPTER_TYPE_BATTLE_HARD:
            case GameConstant.CHAPTER_TYPE_BATTLE_HARD2:
                UIUtils.SetSprite(image, "button_05");
                uiText.text = Game.LOC_TEXT("STORY_TEXT_02");
                break;
            case GameConstant.CHAPTER_TYPE_BATTLE_LUNATIC:
            case GameConstant.CHAPTER_TYPE_BATTLE_LUNATIC2:
                UIUtils.SetSprite(image, "button_04");
                uiText.text = Game.LOC_TEXT("STORY_TEXT_03");
                break;
            default:
                Log.Debug(string.Empty);
                break;
        }
    }

    private void ShowSiteDetail(bool isShow, int siteId)
    {
        if (!isShow)
        {
            return;
        }
        Game.ViewManager.ShowView<SiteDetailView>(siteId, false, true);
    }

    public override void OnExit()
    {
        base.OnExit();
    }

}

/// <summary>
/// One row of the site list. InitComponent must run before UpdateStoryItem, because it assigns the
/// fields UpdateStoryItem writes into.
/// </summary>
public class StoryItem : TableViewCell
{
    public Image itemBG;
    public Image tip;
    public Image complete;

    public Image starImage;

    public Image staminaIcon;

    public UIText siteNameText;
    public UIText siteNumText;
    public UIText staminaCountText;
    public UIText levelText;

    public GameObject _weaponGroup;

    public SiteVO siteVO;

    public void InitComponent()
    {
        var uiComponents = GetComponent<UIComponents>();
        siteNameText = uiComponents.texts[0] as UIText;
        siteNumText = uiComponents.texts[1] as UIText;

        staminaCountText = uiComponents.texts[2] as UIText;

        levelText = uiComponents.texts[3] as UIText;

        tip = uiComponents.images[0];
        complete = uiComponents.images[1];

        staminaIcon = uiComponents.images[2];

        starImage = uiComponents.images[3];


        itemBG = uiComponents.images[4];

        _weaponGroup = uiComponents.objs[0];

        // The handler reads siteVO when the click happens, so it follows the latest
        // UpdateStoryItem call. A status above not-open opens the site detail; otherwise an alert
        // is shown.
        UIEventTriggerInScrollRect.Get(gameObject).onClick = delegate(GameObject go)
        {
            if (siteVO.status > GameConstant.ACTOR_SITE_STATUS_NOT_OPEN)
            {
                Game.ViewManager.ShowView<SiteDetailView>(siteVO.siteId, false, true);
            }
            else
            {
                var tipText = Game.LOC_TEXT("SITE_TEXT_09");
                var alertView = Game.ViewManager.ShowView<AlertView>(null, false, true);
                alertView.SetContent(tipText).SetBlueLabel(Game.LOC_TEXT("BTN_01"));
            }
        };
    }


    public void UpdateStoryItem(SiteVO vo)
    {
        siteVO = vo;
        siteNameText.text = vo.name;
        siteNumText.text = vo.description;

        // Both badges are reset first, so a reused row does not keep the badge of the site it
        // showed before.
        tip.gameObject.SetActive(false);
        complete.gameObject.SetActive(false);

        if (vo.status == GameConstant.ACTOR_SITE_STATUS_OPEN)
        {
            tip.gameObject.SetActive(true);
        }
        else if (vo.status == GameConstant.ACTOR_SITE_STATUS_PASS)
        {
            complete.gameObject.SetActive(true);
        }
        else if (vo.status == GameConstant.ACTOR_SITE_STATUS_NOT_OPEN)
        {
            // Hides the whole row for a not-open site; the callers in StoryNewView set the row's
            // active state again right after this call.
            gameObject.SetActive(false);
        }

        UpdateItemBG();
        UpdateCostLabel();
        UpdateEnemyLevelText();
        UpdateEnemyWeapons();
        UpdateEnemyStarIcon();
    }

    private void UpdateItemBG()
    {
        string fileName;
        // Site types 1 to 3 each have a background; any other type falls back to the type 1
        // background.
        switch (siteVO.type)
        {
            case 1:
                fileName = "fb_item_bg_2_1";
                break;
            case 2:
                fileName ="fb_item_bg_2_2";
                break;
            case 3:
                fileName = "fb_item_bg_2_3";
                break;
            default:
                fileName = "fb_item_bg_2_1";

                break;
        }

        UIUtils.SetTSSprite(itemBG, fileName);
    }

    private void UpdateCostLabel()
    {
        staminaCountText.text = siteVO.costVo.amount.ToString();
    }

    private void UpdateEnemyLevelText()
    {
        // Levels are capped for display: a maxEnemyLevel of 55 shows the label followed by "40+",
        // and 40 shows the label followed by "40".
        if (siteVO.maxEnemyLevel > 40)
        {
            levelText.text = Game.LOC_TEXT("ROLE_ATTRIBUTE_LEVEL_1") + 40 + "+";
        }
        else
        {
            levelText.text = Game.LOC_TEXT("ROLE_ATTRIBUTE_LEVEL_1") + siteVO.maxEnemyLevel;
        }
    }

    private void UpdateEnemyWeapons()
    {
        // Weapon icons reuse the group's children by index and clone child 0 when there are more
        // members than children; the group needs at least one child for that clone. With 3
        // children and 5 members, two clones are added; with 2 members, child 2 is hidden by the
        // loop below.
        var idx = 0;
        // The count is taken before the loop, so clones added during it are not part of the hide
        // pass.
        var count = _weaponGroup.transform.childCount;
        siteVO.members.ForEach(member =>
        {
            var weaponIcon = member.weaponIcon;
            var weaponObj = idx >= count ? Instantiate(_weaponGroup.transform.GetChild(0).gameObject , _weaponGroup.transform) : _weaponGroup.transform.GetChild(idx).gameObject;

            weaponObj.SetActive(true);
            var weaponImage = weaponObj.GetComponent<Image>() ?? weaponObj.AddComponent<Image>();

            UIUtils.SetOnceSprite(weaponImage, weaponIcon);
            ++idx;
        });

        while (idx < count)
        {
            var weaponObj = _weaponGroup.transform.GetChild(idx).gameObject;
            weaponObj.SetActive(false);
            idx++;
        }
    }

    /// <summary>
    /// 设置星级标签
    /// </summary>
    private void UpdateEnemyStarIcon()
    {
        // The sprite name comes from the star count; 3 stars gives "icon_star_3".
        UIUtils.SetSprite(starImage ,"icon_star_" + siteVO.maxEnemyStar);
    }
}
