/*
 * Drives the summon screen: a carousel of summon banners from the summon view model, with one
 * indicator dot per banner, a countdown to the shown banner's end and the summon cost. OnEnter
 * loads the banner list, builds the dots and draws the banner at _currentIndex. The arrow buttons
 * and horizontal swipes move that index with wrap-around, slide the banner image out and back in,
 * and redraw it mid-slide. The summon button opens the confirmation view directly for a first
 * summon and checks the actor's currency otherwise. A per-second tick updates the countdown and
 * reloads records once the banner has ended; the view model's end-of-summon event also triggers a
 * reload.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.EventSystems;


/// <summary>
/// 召唤主界面
/// </summary>
public class MainSummonView : BaseView
{
    public const string UI_RES_NAME = "MainSummonPanel";
    private UIButton _summonButton;
    private UIButton _leftButton;
    private UIButton _rightButton;
    private UIButton _infoButton;
    private UIButton _helpButton;
    private UIText _endTimeText;
    private UIText _titleText;
    private UIText _summonText;
    private UIText _freeText;
    private UIText _costAmountText;
    private Image _titleBG;
    private Image _summonFocusImage;
    private Image _currencyImage;
    private Image _currencyBG;
    private Image _background;
    private CanvasGroup _canvasGroup;
    private Transform _pointLayout;
    private GameObject _pointObj;
    /// <summary>
    /// Indicator dots keyed by banner index. Key 0 is the template object itself and the other keys
    /// hold clones, which are kept across visits and reused.
    /// </summary>
    private Dictionary<int, GameObject> _pointDic = new Dictionary<int, GameObject>();
    private List<SummonFocusVO> _vos;
    private SummonFocusVO _currentVo;
    private int _summonFocusCount;
    private int _currentIndex;
    private SummonViewModel _viewModel;
    private GameObject _currentPoint;
    /// <summary>
    /// Set for 0.4 seconds after each banner change so further clicks or swipes are ignored while
    /// the slide runs; the two 0.2-second tweens in MoveAnimation also total 0.4 seconds.
    /// </summary>
    private bool _isScrolling;
    private float _startTime;
    /// <summary>
    /// A swipe counts only if it ends less than delayTime seconds after it began and moves more
    /// than distance pixels horizontally.
    /// </summary>
    public float delayTime = 0.5f;
    public float distance = 100f;
    /// <summary>
    /// Pointer x positions recorded by OnBeginDrag and OnEndDrag and compared in OnEndDrag.
    /// </summary>
    public float _startPosX;
    public float _endPosX;
    public override void Init()
    {
        base.Init();
        _viewModel = Game.ViewModelManager.summonViewModel;
        InitComponents();

    }

    /// <summary>
    /// Binds widgets by fixed index in the prefab's component lists, so reordering those lists in
    /// the prefab changes which widget each field refers to. It also sets the two static button
    /// labels from localized text.
    /// </summary>
    void InitComponents()
    {
        //按钮组件获取
        _leftButton = uiComponents.buttons[0] as UIButton;
        _rightButton = uiComponents.buttons[1] as UIButton;
        _summonButton = uiComponents.buttons[2] as UIButton;
        _infoButton = uiComponents.buttons[3] as UIButton;
        _helpButton = uiComponents.buttons[4] as UIButton;
        //文字组件获取
        _summonText = uiComponents.texts[0] as UIText;
        _summonText.text = Game.LOC_TEXT("BTN_15");
        _costAmountText = uiComponents.texts[1] as UIText;
        _freeText = uiComponents.texts[2] as UIText;
        _freeText.text = Game.LOC_TEXT("BTN_58");
        _titleText = uiComponents.texts[3] as UIText;
        _endTimeText = uiComponents.texts[4] as UIText;
        //图片组件获取
        _currencyImage = uiComponents.images[0];
        _titleBG = uiComponents.images[1];
        _summonFocusImage = uiComponents.images[2];
        _currencyBG = uiComponents.images[3];
        _background = uiComponents.images[4];
        //点组件获取
        _pointLayout = uiComponents.objs[0].transform;
        _pointObj = uiComponents.objs[1];
        _canvasGroup = uiComponents.objs[2].GetComponent<CanvasGroup>();
    }

    public override void OnEnter()
    {

        base.OnEnter();
        Game.ViewManager.ShowView<MainButtonView>(MainButtonType.MAIN_SUMMON);
        Game.ViewManager.ShowView<SummonTopView>();
        SetBackground();
        Fade(1, 0.5f, () => { });
        //组合赋值
        _vos = _viewModel.GetAllSummonFocusVos();
        // _currentIndex is kept between visits, so entering again shows the last viewed banner, or
        // the first one when banners have ended since. At least one banner must exist.
        if (_currentIndex >= _vos.Count)
        {
            _currentIndex = 0;
        }
        _currentVo = _vos[_currentIndex];
        _summonFocusCount = _vos.Count;

        //货币相关
        List<Money> moneys = ConfigValue.GetSummonCost();
        // Only the first configured summon cost is shown; the same lookup is repeated in
        // EndSummonCallBack and OnClickSummonButton.
        Money moneyCost = moneys[0];
        UIUtils.SetSprite(_currencyImage, moneyCost.currency.resource.icon1);
        _costAmountText.text = moneyCost.amount.ToString();

        //创建召唤焦点数量
        CreatePoint(_summonFocusCount);
        // The dots must exist before this call, because RefreshPoint reads
        // _pointDic[_currentIndex] and lights its first child.
        RefreshPoint();
        RefreshCurrentSummonFocus();
    }

    protected void SetBackground()
    {
        UIUtils.SetOnceSprite(_background, "bg_09");
    }
    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_summonButton).onClick = OnClickSummonButton;
        UIEventTrigger.Get(_leftButton).onClick = OnClickLeftButton;
        UIEventTrigger.Get(_rightButton).onClick = OnClickRightButton;
        UIEventTrigger.Get(_infoButton).onClick = OnClickInfoButton;
        // Both drag callbacks are attached to the banner image, so only swipes that start on it
        // are measured.
        UIEventTrigger.Get(_summonFocusImage).onBeginDrag = OnBeginDrag;
        UIEventTrigger.Get(_helpButton).onClick = OnClickHelpButton;
        UIEventTrigger.Get(_summonFocusImage).onEndDrag = OnEndDrag;
        // This subscription must be removed again in RemoveListener; otherwise the view model
        // keeps a reference to this view and calls it after the view has closed.
        _viewModel.endSummonCallBack += EndSummonCallBack;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_summonButton).onClick = null;
        UIEventTrigger.Get(_leftButton).onClick = null;
        UIEventTrigger.Get(_rightButton).onClick = null;
        UIEventTrigger.Get(_infoButton).onClick = null;
        UIEventTrigger.Get(_helpButton).onClick = null;
        UIEventTrigger.Get(_summonFocusImage).onBeginDrag = null;
        UIEventTrigger.Get(_summonFocusImage).onEndDrag = null;
        _viewModel.endSummonCallBack -= EndSummonCallBack;
    }

    void OnBeginDrag(GameObject go, PointerEventData data)
    {
        // Swipe start time, which OnEndDrag compares with Time.time.
        _startTime = Time.time;
        _endPosX = 0;
        _startPosX = data.position.x;
    }

    /// <summary>
    /// Example: a drag from x=300 to x=450 in 0.3 seconds passes both checks (150 &gt; 100 and 0.3
    /// &lt; 0.5) and, because it moves right, shows the previous banner. The same drag over 0.6
    /// seconds is ignored.
    /// </summary>
    void OnEndDrag(GameObject go, PointerEventData data)
    {
        _endPosX = data.position.x;
        if (Math.Abs(_endPosX - _startPosX) <= distance)
        {
            return;
        }
        //滑动时间
        if (Time.time - _startTime >= delayTime)
        {
            return;
        }

        // Dragging right steps backward through the banners and dragging left steps forward,
        // matching the left and right arrow buttons.
        if (_endPosX - _startPosX > 0)
        {
            LeftChange();
        }
        else
        {
            RightChange();
        }

    }

    public override void OnExit()
    {
        base.OnExit();
        // Stops the countdown so RefreshTimeItem no longer runs while the view is closed;
        // RefreshTime restarts it on the next draw.
        TickUtil.StopPerSecondTick(RefreshTimeItem);
        UIUtils.SetLucidSprite(_summonFocusImage);
        UIUtils.SetLucidSprite(_background);
    }
    void EndSummonCallBack()
    {
        // After a summon ends, this reloads the actor's summon records and then rebuilds the
        // banner list and cost. It redraws the banner at the same index, including its
        // first-summon state; the dots are not rebuilt here.
        _viewModel.GetActorSummonRecords(() =>
            {
                //组合赋值
                _vos = _viewModel.GetAllSummonFocusVos();
                _currentVo = _vos[_currentIndex];
                _summonFocusCount = _vos.Count;

                //货币相关
                List<Money> moneys = ConfigValue.GetSummonCost();
                Money moneyCost = moneys[0];
                UIUtils.SetSprite(_currencyImage, moneyCost.currency.resource.icon1);
                _costAmountText.text = moneyCost.amount.ToString();

                RefreshCurrentSummonFocus();
            }
        );
    }
    /// <summary>
    /// 刷新界面中点的数量
    /// </summary>
    /// <param name="pointCount"></param>
    void CreatePoint(int pointCount)
    {
        // The template object serves as dot 0, so a single banner needs no clone.
        _pointDic[0] = _pointObj;
        for (int i = 1; i < pointCount; i++)
        {
            // Clones are created only for indices not yet present. Because the keys run from 0 to
            // Count-1, Count is the first missing index. Example: with 2 dots and 4 banners,
            // indices 2 and 3 are cloned; a later call with 3 banners reuses them and hides dot 3.
            if (i >= _pointDic.Count)
            {
                GameObject newPoint = GameObject.Instantiate<GameObject>(_pointObj, _pointLayout, false);
                _pointDic[i] = newPoint;
            }
        }
        foreach (KeyValuePair<int, GameObject> item in _pointDic)
        {
            if (item.Key < pointCount)
            {
                item.Value.gameObject.SetActive(true);
                if (item.Value.transform.childCount != 0)
                {
                    // Child 0 is the highlight. Every active dot is reset to unlit here, and
                    // RefreshPoint then lights the current one.
                    item.Value.transform.GetChild(0).gameObject.SetActive(false);
                }

            }
            else
            {
                item.Value.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 给当前界面重置点
    /// </summary>
    void RefreshPoint()
    {
        // Moves the highlight (child 0) from the previously lit dot to the dot at _currentIndex.
        // On the first call there is no previous dot to clear.
        if (_currentPoint == null)
        {
            _currentPoint = _pointDic[_currentIndex];
            _currentPoint.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            if (_currentPoint.transform.GetChild(0).gameObject.activeSelf)
            {
                _currentPoint.transform.GetChild(0).gameObject.SetActive(false);
            }
            _currentPoint = _pointDic[_currentIndex];
            _currentPoint.transform.GetChild(0).gameObject.SetActive(true);
        }

    }
    /// <summary>
    /// 刷新当前界面
    /// </summary>
    private void RefreshCurrentSummonFocus()
    {

        _titleText.text = _currentVo.titleName;
        // A gold title selects the second title background and a different text style; the sprite
        // and style are always switched together.
        if (_currentVo.isGoldTitle)
        {
            UIUtils.SetSprite(_titleBG, "summon_title_bg_02");
            _titleText.StyleName = "1_40_C014_4_C013";
        }
        else
        {
            UIUtils.SetSprite(_titleBG, "summon_title_bg_01");
            _titleText.StyleName = "1_40_C014_4_C005";
        }

        // With an empty image name, the previous banner's sprite stays in place.
        if (!string.IsNullOrEmpty(_currentVo.summonFocusImage))
        {
            textureFactory.SpriteFactory.SetSprite(_summonFocusImage, _currentVo.summonFocusImage);
        }
        //首次召唤信息
        _summonText.gameObject.SetActive(!_currentVo.isFirstSummon);
        _currencyBG.gameObject.SetActive(!_currentVo.isFirstSummon);
        _freeText.gameObject.SetActive(_currentVo.isFirstSummon);

        // Restarts the countdown for the banner just drawn.
        RefreshTime();
    }
    void OnClickLeftButton(GameObject go)
    {
        LeftChange();
    }

    void OnClickRightButton(GameObject go)
    {
        RightChange();
    }

    /// <summary>
    /// Steps forward and wraps from the last banner to the first; with 3 banners, index 2 goes to
    /// 0. The dot changes at once, while the title, image and countdown change in the callback at
    /// the slide's midpoint.
    /// </summary>
    void RightChange()
    {
        if (_isScrolling)
        {
            return;
        }
        _isScrolling = true;
        Utils.SetTimeout(() =>
        {
            _isScrolling = false;
        }, 0.4f);
        if (_currentIndex == _summonFocusCount - 1)
        {
            _currentIndex = 0;
        }
        else
        {
            _currentIndex++;
        }
        _currentVo = _vos[_currentIndex];
        RefreshPoint();
        MoveAnimation(-1, () =>
        {
            RefreshCurrentSummonFocus();
        });
    }
    /// <summary>
    /// Steps backward and wraps from the first banner to the last; with 3 banners, index 0 goes to
    /// 2.
    /// </summary>
    void LeftChange()
    {
        if (_isScrolling)
        {
            return;
        }
        _isScrolling = true;
        Utils.SetTimeout(() =>
        {
            _isScrolling = false;
        }, 0.4f);
        if (_currentIndex == 0)
        {
            _currentIndex = _summonFocusCount - 1;
        }
        else
        {
            _currentIndex--;
        }
        _currentVo = _vos[_currentIndex];
        RefreshPoint();
        MoveAnimation(1, () =>
        {
            RefreshCurrentSummonFocus();
        });
    }

    /// <summary>
    /// Slides the banner image to one side over 0.2 seconds and runs callBack when that finishes.
    /// It then places the image on the opposite side and slides it back to x=0 over another 0.2
    /// seconds. Example: on a 1080-pixel-wide screen with direction -1, the image moves to x=-1180,
    /// jumps to x=1180 and returns to 0.
    /// </summary>
    void MoveAnimation(int direction, Action callBack)
    {
        RectTransform focusImageRect = _summonFocusImage.GetComponent<RectTransform>();
        RectTransform titleBGRect = _titleBG.GetComponent<RectTransform>();

        float moveDistance = Screen.width + 100;

        Sequence sequence = DOTween.Sequence();
        float moveTime = 0.2f;
        sequence.Insert(0, focusImageRect.DOAnchorPosX(direction * moveDistance, moveTime).OnComplete(() =>
        {
            callBack();
            focusImageRect.gameObject.SetActive(false);
            focusImageRect.anchoredPosition = new Vector2(-direction * moveDistance, focusImageRect.anchoredPosition.y);
            focusImageRect.gameObject.SetActive(true);
        }));

        // Inserted at moveTime, so the return slide starts exactly when the outgoing slide ends.
        sequence.Insert(moveTime, focusImageRect.DOAnchorPosX(0, 0.2f));
    }
    void OnClickSummonButton(GameObject go)
    {
        // A first summon skips the currency check.
        if (_currentVo.isFirstSummon)
        {
            Game.ViewManager.ShowView<SummonConfirmView>(_currentVo);
        }
        else
        {
            List<Money> moneys = ConfigValue.GetSummonCost();
            Money moneyCost = moneys[0];
            UIUtils.SetSprite(_currencyImage, moneyCost.currency.resource.icon1);
            // Compares the actor's balance of the cost currency with the required amount. When the
            // balance is short, an alert appears whose blue button opens the shop.
            long have = GameData.actor.GetMoney(moneyCost.currency.id);
            if (have < moneyCost.amount)
            {
                AlertView alertView = Game.ViewManager.ShowView<AlertView>();
                alertView.SetContent(Game.LOC_TEXT_N("TIPS_STAMINA_VIEW_06", moneyCost.currency.name)).SetRedLabel(Game.LOC_TEXT("BTN_02")).SetBlueLabel(Game.LOC_TEXT_N("BTN_55")).SetBlueBtnHandler(
               () =>
               {
                   Game.ViewManager.OpenShopView();
               }
               );
            }
            else
            {
                Game.ViewManager.ShowView<SummonConfirmView>(_currentVo);
            }
        }
    }

    void OnClickInfoButton(GameObject go)
    {

        // The rates arrive asynchronously. The detail view opens in the callback and receives the
        // rates and the current banner as an object array.
        _viewModel.GetSummonFocusRates(_currentVo.focusId,
            (List<SummonRate> summonRates) =>
            {
                //概率显示界面
                Game.ViewManager.ShowView<SummonDetailView>(new object[] { summonRates, _currentVo });
            }
        );
    }

    void OnClickHelpButton(GameObject go)
    {
        // HELP_SUMMON selects the help content; the Action slot is left null.
        Game.ViewManager.ShowView<HelpTipsView>(new Tuple<string, Action>(GameConstant.HELP_SUMMON, null));
    }

    /// <summary>
    /// 刷新倒计时
    /// </summary>
    private void RefreshTime()
    {
        // Stopping first keeps a single per-second registration, since RefreshTime runs on every
        // banner change. The direct call fills in the text without waiting a second.
        TickUtil.StopPerSecondTick(RefreshTimeItem);
        RefreshTimeItem();
        TickUtil.TickPerSecond(RefreshTimeItem);
    }
    /// <summary>
    /// 刷新时间
    /// </summary>
    private void RefreshTimeItem()
    {
        long deltaTime = 0;
        long endTime = 0;

        endTime = _currentVo.endTime;

        // endTime is compared with the server clock in milliseconds.
        deltaTime = endTime - TimeUtil.ServerMilliseconds;

        // Once the banner has ended, the countdown shows zero and the records are requested again.
        // This happens on every tick while the shown banner's end time is past.
        if (deltaTime <= 0)
        {
            deltaTime = 0;
            _viewModel.GetActorSummonRecords(() =>
            {
                // Falls back to the first banner and rebuilds the dots and display from the
                // current _vos list.
                _currentIndex = 0;
                _currentVo = _vos[_currentIndex];
                _summonFocusCount = _vos.Count;
                CreatePoint(_vos.Count);
                RefreshPoint();
                RefreshCurrentSummonFocus();

            });
        }

        var countdown = TimeUtil.FormatCountdown(deltaTime);
        _endTimeText.text = Game.LOC_TEXT("MAIN_SUMMON_VIEW_01", countdown);
    }
}
