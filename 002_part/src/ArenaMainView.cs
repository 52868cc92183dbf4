/*
 * Drives the arena main panel from ArenaViewModel data. Init caches widgets by their index in
 * uiComponents and builds seven WinItem markers. OnEnter shows the companion views, reads the
 * arena status, refreshes the season display and slides the content in behind a click mask.
 * RefreshSeason chooses between the ended-season block and the active block; the active path
 * starts a per-second countdown that calls RefreshSeason again once the end time passes. The
 * combat button checks the local team, remaining attempts and costs before fetching opponents, and
 * OnExit stops the entry coroutine and the tick.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SRF;
using Spine.Unity;

public class ArenaMainView : BaseView
{
    public const string UI_RES_NAME = "ArenaMainPanel";

    private UIButton _helpButton;
    private UIButton _combatButton;
    private UIText _seasonTierText;
    private UIText _seasonText;
    private UIText _scoreAtkScoreText;
    private UIText _seasonCountDownText;
    private UIText _titleText;
    private UIText _winCountText;
    private UIText _currentAtkScoreText;
    private UIText _consumeAmountText;
    private Image _seasonTierImage;
    private Image _clickMask;
    private GameObject _seasonEndObj;
    private GameObject _heroLayout;
    private GameObject _winLayout;
    private GameObject _seasonTierObj;
    private GameObject _contentBG;
    private GameObject _content;
    private UIComponents _endUIComponents;
    private UIText _endSeasonStepText;
    private UIText _endSeasonText;
    private UIText _endSeasonEndText;
    private RectTransform _contentRect;
    /// <summary>
    /// Source of all arena data; it is set in Init, so Init must run before OnEnter or any refresh.
    /// </summary>
    private ArenaViewModel _viewModel;
    /// <summary>
    /// Hero ids for the season, where entry i is drawn under child i of _heroLayout.
    /// </summary>
    private int[] _seasonHeroes;
    private List<WinItem> _winItems = new List<WinItem>();
    /// <summary>
    /// Cleared while the opponent request is pending and set again only in its callback, so combat
    /// clicks are ignored until that callback runs.
    /// </summary>
    private bool _isCanClick = true;
    /// <summary>
    /// Count of win markers built in InitWinItems and the denominator of the win text, as in "3/7".
    /// </summary>
    private const int _winItemCount = 7;
    /// <summary>
    /// Read from the view model on each OnEnter; it decides the ended-season branch, the greyed
    /// tier and the tier click target.
    /// </summary>
    private int _status;
    /// <summary>
    /// Season end in server milliseconds, compared with TimeUtil.ServerMilliseconds.
    /// </summary>
    private long _endTime;
    private Coroutine _coroutine;

    public ArenaMainView()
    {

    }

    public override void Init()
    {
        base.Init();
        dispose = true;
        this._viewModel = Game.ViewModelManager.arenaViewModel;
        InitComponent();
    }

    private void InitComponent()
    {
        // Every widget is taken by its position in the uiComponents arrays, so these indexes must
        // match the order in the panel.
        _helpButton = uiComponents.buttons[0] as UIButton;
        _combatButton = uiComponents.buttons[1] as UIButton;
        _combatButton.buttonText.text = Game.LOC_TEXT("BTN_37");

        _seasonTierText = uiComponents.texts[0] as UIText;
        _seasonTierText.text = "0";
        _seasonText = uiComponents.texts[1] as UIText;
        _seasonText.text = Game.LOC_TEXT("ARENA_MAIN_VIEW_06");
        _scoreAtkScoreText = uiComponents.texts[2] as UIText;
        _scoreAtkScoreText.text = "0";
        _seasonCountDownText = uiComponents.texts[3] as UIText;
        // Placeholder text only; RefreshTimeItem replaces it with a countdown under a different
        // text key.
        _seasonCountDownText.text = Game.LOC_TEXT("ARENA_MAIN_VIEW_02", 100);
        _titleText = uiComponents.texts[4] as UIText;
        _titleText.text = Game.LOC_TEXT("ARENA_MAIN_VIEW_03");
        _winCountText = uiComponents.texts[5] as UIText;
        _winCountText.text = Game.LOC_TEXT("ARENA_MAIN_VIEW_04", string.Format("<color=#fff4b9ff>{0}/{1}</color>", 0, _winItemCount));
        _currentAtkScoreText = uiComponents.texts[6] as UIText;
        _currentAtkScoreText.text = Game.LOC_TEXT("ARENA_MAIN_VIEW_05", string.Format("<color=#fff4b9ff>{0}</color>", 0));

        _seasonTierImage = uiComponents.images[0];
        _clickMask = uiComponents.images[1];
        _seasonEndObj = uiComponents.objs[0];
        _heroLayout = uiComponents.objs[1];
        _winLayout = uiComponents.objs[2];
        _seasonTierObj = uiComponents.objs[3];
        _contentBG = uiComponents.objs[4];

        _content = uiComponents.objs[5];
        _contentRect = _content.GetComponent<RectTransform>();

        // The season-end block has its own UIComponents, so its texts are indexed apart from the
        // main panel's.
        _endUIComponents = _seasonEndObj.GetComponent<UIComponents>();
        _endSeasonStepText = _endUIComponents.texts[0] as UIText;
        _endSeasonText = _endUIComponents.texts[1] as UIText;
        _endSeasonText.text = Game.LOC_TEXT("ARENA_MAIN_VIEW_06");
        _endSeasonEndText = _endUIComponents.texts[2] as UIText;
        _endSeasonEndText.text = Game.LOC_TEXT("ARENA_MAIN_VIEW_016");

        InitWinItems();
    }

    private void InitWinItems()
    {
        // The first child of _winLayout is the template and becomes item 0; the loop clones it six
        // more times for seven items in all.
        WinItem template = _winLayout.transform.GetChild(0).gameObject.AddComponent<WinItem>();
        template.Initialize();
        _winItems.Add(template);
        for (int i = 0; i < _winItemCount - 1; ++i)
        {
            WinItem item = GameObject.Instantiate<WinItem>(template, _winLayout.transform, false);
            item.Initialize();
            _winItems.Add(item);
        }

        // Every marker starts at status 0 (tick hidden) until RefreshWinCount sets the real
        // values.
        for (int i = 0; i < _winItemCount; ++i)
        {
            _winItems[i].status = 0;
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();

        Game.ViewManager.ShowView<CombatTeamsView>();
        Game.ViewManager.ShowView<ArenaTopView>();
        Game.ViewManager.ShowView<MainButtonView>();

        // Read before RefreshSeason because the season branch and the tier greying both depend on
        // it.
        _status = _viewModel.GetArenaStatus();
        RefreshSeason();

        _clickMask.gameObject.SetActive(true);
        // Content starts 1600 units to the right; the coroutine waits 0.1 s, then tweens it to x =
        // 0 over 0.3 s and hides the mask only on completion, so clicks are blocked during the
        // slide.
        _contentRect.anchoredPosition = new Vector2(1600, 0);
        _coroutine = Game.Mono.StartCoroutine(PlayEnterAnimation());
    }

    private IEnumerator PlayEnterAnimation()
    {
        yield return new WaitForSeconds(0.1f);
        _contentRect.DOAnchorPosX(0, 0.3f).OnComplete(delegate() 
        {
            _clickMask.gameObject.SetActive(false);
            // The help tips open on their own only when CheckFirstHelpTips returns true for
            // HELP_ARENA.
            if (LocalHelpTips.CheckFirstHelpTips(GameConstant.HELP_ARENA))
            {
                Game.ViewManager.ShowView<HelpTipsView>(new Tuple<string, Action>(GameConstant.HELP_ARENA));
            }
        });
    }

    private void RefreshSeason()
    {
        _endTime = _viewModel.GetEndTime();
        // The season counts as ended if server time has passed _endTime or the status is settled,
        // settling or awarded; a passed end time shows the end block even while the status is
        // still active.
        if (TimeUtil.ServerMilliseconds > _endTime || _status == GameConstant.ACTOR_ARENA_STATUS_SETTLED || _status == GameConstant.ACTOR_ARENA_STATUS_SETTLING || _status == GameConstant.ACTOR_ARENA_STATUS_AWARDED)
        {
            _seasonEndObj.SetActive(true);
            _seasonTierObj.SetActive(false);
            _contentBG.SetActive(false);

            RefreshSeasonTier();
        }
        else
        {
            _seasonEndObj.SetActive(false);
            _seasonTierObj.SetActive(true);
            _contentBG.SetActive(true);

            // Apart from the tier, these refreshes run only for an active season; an ended season
            // keeps the values from the last refresh.
            RefreshBonusHeroes();
            RefreshTime();
            RefreshSeasonAtkScore();
            RefreshCurrentAtkScore();
            RefreshWinCount();
            RefreshSeasonTier();
        }
    }

    private void RefreshSeasonTier()
    {
        _seasonTierText.text = _viewModel.GetCurrentSeasonTier().ToString();
        _endSeasonStepText.text = _viewModel.GetCurrentSeasonTier().ToString();
        // These three graphics are greyed together when the status is NOT_IN and un-greyed
        // otherwise, and this is redone on each call, so a status change restores their colours.
        MaskableGraphic[] maskImages = new MaskableGraphic[]
        {
            _seasonTierImage.GetComponent<MaskableGraphic>(),
            _seasonTierText.GetComponent<MaskableGraphic>(),
            _seasonText.GetComponent<MaskableGraphic>()
        };
        if (_status == GameConstant.ACTOR_ARENA_STATUS_NOT_IN)
        {
            for (int i = 0; i < maskImages.Length; ++i)
            {
                UIUtils.GreyImage(maskImages[i]);
            }
        }
        else
        {
            for (int i = 0; i < maskImages.Length; ++i)
            {
                UIUtils.UnGreyImage(maskImages[i]);
            }
        }
    }

    private void RefreshSeasonAtkScore()
    {
        int atkScore = _viewModel.GetAttackScore();
        // "N0" adds group separators and no decimals, for example 12345 becomes "12,345" in a
        // culture that groups with commas.
        _scoreAtkScoreText.text = atkScore.ToString("N0");
    }
    private void RefreshCurrentAtkScore()
    {
        int currentAtkScore = _viewModel.GetCurrentAttackScore();
        _currentAtkScoreText.text = Game.LOC_TEXT("ARENA_MAIN_VIEW_05", string.Format("<color=#fff4b9ff>{0}</color>", currentAtkScore.ToString("N0")));
    }

    private void RefreshBonusHeroes()
    {
        _seasonHeroes = _viewModel.GetSeasonHeroes();
        // A null or empty list returns at once and leaves any skeletons already shown.
        if (_seasonHeroes == null || _seasonHeroes.Length <= 0)
        {
            return;
        }
        for (int i = 0; i < _seasonHeroes.Length; ++i)
        {
            Hero hero = DataHelper.GetHero(_seasonHeroes[i]);
            
            string animation = hero.resource.animation;

            // GetChild throws if _heroLayout has fewer children than there are season heroes.
            Transform parent = _heroLayout.transform.GetChild(i);
            GameObject go = parent.GetChild(0).gameObject;
            // The new component has no skeletonDataAsset yet, so UpdateSkeleton takes its loading
            // path.
            SkeletonGraphic newSkeleton = go.AddComponent<SkeletonGraphic>();

            UpdateSkeleton(animation, newSkeleton, delegate ()
            {
            });
        }
    }

    private void RefreshWinCount()
    {
        int winCount = _viewModel.GetCurrentWinCount();
        _winCountText.text = Game.LOC_TEXT("ARENA_MAIN_VIEW_04", string.Format("<color=#fff4b9ff>{0}/{1}</color>", winCount, _winItemCount));
        for (int i = 0; i < _winItemCount; ++i)
        {
            // Items below winCount get status 1 and the rest 0; with winCount 3, items 0 to 2 are
            // ticked and 3 to 6 cleared, and a count above 7 ticks all seven while the text shows,
            // for example, "9/7".
            if (i < winCount)
            {
                _winItems[i].status = 1;
            }
            else
            {
                _winItems[i].status = 0;
            }
        }
    }

    private void UpdateSkeleton(string skeletonName, SkeletonGraphic skeleton, Action callback)
    {
        // If the skeleton already holds this asset, it only fades in again; otherwise the asset is
        // loaded asynchronously and the skeleton is reset to loop "stand" before it is shown. Both
        // paths fade alpha from 0 to 1 over 0.5 s and then invoke the callback.
        string skeletonDataName = skeletonName + "_SkeletonData";
        if (skeleton.skeletonDataAsset != null && skeleton.skeletonDataAsset.name == skeletonDataName)
        {
            Color startColor = new Color(1f, 1f, 1f, 0f);
            skeleton.color = startColor;
            skeleton.DOFade(1f, 0.5f);
            Utils.SafeInvoke(callback);
            return;
        }
        
        Game.AssetManager.GetAsset<SkeletonDataAsset>(skeletonDataName, delegate (SkeletonDataAsset asset)
        {
            skeleton.Clear();
            skeleton.startingAnimation = "stand";
            skeleton.startingLoop = true;
            skeleton.skeletonDataAsset = asset;
            skeleton.Initialize(false);
            skeleton.SetMaterialDirty();
            skeleton.gameObject.SetActive(true);

            Color startColor = new Color(1f, 1f, 1f, 0f);
            skeleton.color = startColor;
            skeleton.DOFade(1f, 0.5f);
            Utils.SafeInvoke(callback);
        });
        
    }

    private void RefreshTime()
    {
        // Called once directly so the text is filled before the first tick arrives.
        RefreshTimeItem();
        TickUtil.TickPerSecond(RefreshTimeItem);
    }
    private void RefreshTimeItem()
    {
        long time = 0;

        time = _endTime - TimeUtil.ServerMilliseconds;

        // Remaining time is clamped at 0, and at zero RefreshSeason runs again, which now takes
        // the ended branch because server time has passed _endTime.
        if (time <= 0)
        {
            time = 0;
            RefreshSeason();
        }
        string content = TimeUtil.FormatCountdown(time);

        _seasonCountDownText.text = Game.LOC_TEXT("MAIN_SUMMON_VIEW_01", content);
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_helpButton).onClick = OnClickHelpButton;
        UIEventTrigger.Get(_combatButton).onClick = OnClickCombatButton;
        UIEventTrigger.Get(_seasonTierImage).onClick = OnClickSeasonTier;
    }
    public override void RemoveListener()
    {
        base.RemoveListener();
        // Clearing the handlers pairs with AddListener, so no clicks reach this view while it is
        // out of use.
        UIEventTrigger.Get(_helpButton).onClick = null;
        UIEventTrigger.Get(_combatButton).onClick = null;
        UIEventTrigger.Get(_seasonTierImage).onClick = null;
    }

    private void OnClickHelpButton(GameObject go)
    {
        Game.ViewManager.ShowView<HelpTipsView>(new Tuple<string, Action>(GameConstant.HELP_ARENA));
    }

    private void OnClickCombatButton(GameObject go)
    {
        if (!_isCanClick)
        {
            return;
        }
        CombatForm heroForm = LocalTeams.GetLocalTeams().GetCombatActorHeroForm();
        AlertView view;
        // A missing or empty combat team shows an alert and stops before any attempt or cost
        // check.
        if (heroForm == null || heroForm.form.Count <= 0)
        {
            view = Game.ViewManager.ShowView<AlertView>();
            view.SetTitle(Game.LOC_TEXT_N("SITE_TEXT_05"))
                .SetBlueLabel(Game.LOC_TEXT_N("BTN_01"));
            return;
        }

        int surplusArenaCount = _viewModel.GetArenaCount();
        // With no attempts left, the article cost is offered if the player holds enough, then the
        // money cost, and otherwise an alert links to the shop; every path returns without
        // fetching opponents.
        if (surplusArenaCount <= 0)
        {
            // 挑战次数用完了，弹出窗口
            // 消耗物资
            ObjectValue<Article> objectValue = ConfigValue.GetExchangeArenaCost();
            ActorArticle actorArticle = GameData.actor.GetActorArticle(objectValue.obj.id);
            if (actorArticle != null && actorArticle.amount >= objectValue.value)
            {
                Game.ViewManager.ShowView<ArenaConsumeArticleView>("article");
                return;
            }

            // 消耗晶钻
            Money money = ConfigValue.GetBuyArenaCost();
            long currencyCount = GameData.actor.GetMoney(money.currency.id);
            if (currencyCount >= money.amount)
            {
                Game.ViewManager.ShowView<ArenaConsumeArticleView>("money");
                return;
            }

            AlertView alertView = Game.ViewManager.ShowView<AlertView>();
            alertView.SetContent(Game.LOC_TEXT_N("TIPS_STAMINA_VIEW_06", money.currency.name))
                .SetRedLabel(Game.LOC_TEXT("BTN_02"))
                .SetBlueLabel(Game.LOC_TEXT_N("BTN_55"))
                .SetBlueBtnHandler(delegate () {
                    Game.ViewManager.OpenShopView();
                });
            return;
        }

        // Clicks are locked before the request, and the choose view opens only when the opponents
        // callback fires.
        _isCanClick = false;
        _viewModel.GetArenaOpponents(delegate () 
        {
            _isCanClick = true;
            Game.ViewManager.OpenArenaChooseView();
        });

    }

    private void OnClickSeasonTier(GameObject go)
    {
        // Players not taking part get a tips dialog; everyone else has all views removed before
        // ArenaStepView opens.
        if (_status == GameConstant.ACTOR_ARENA_STATUS_NOT_IN)
        {
            Game.ViewManager.ShowView<ArenaNoStepTipsView>();
            return;
        }
        Game.ViewManager.RemoveAllView();
        Game.ViewManager.ShowView<ArenaStepView>();
    }

    public override void OnExit()
    {
        base.OnExit();
        // Stops the entry coroutine started in OnEnter and unregisters the per-second countdown.
        Game.Mono.StopCoroutine(_coroutine);
        TickUtil.StopPerSecondTick(RefreshTimeItem);
    }

    private void UnloadSpineAnimations()
    {
        for (int i = 0, count = _heroLayout.transform.childCount; i < count; i++)
        {
            GameObject ownSpine = _heroLayout.transform.GetChild(i).GetChild(0).gameObject;
            SkeletonGraphic skeleton = ownSpine.GetComponent<SkeletonGraphic>();
            if (skeleton != null)
            {
                skeleton.skeletonDataAsset.Clear();
                skeleton.Clear();
                ownSpine.RemoveComponentIfExists<SkeletonGraphic>();
            }
        }
    }
}


public class WinItem : CustomComponent
{
    public Image tickImage;
    private int _status;
    /// <summary>
    /// Write-only; each assignment stores the value and applies it to the tick image at once.
    /// </summary>
    public int status 
    {
        set 
        {
            _status = value;
            SetStatus(_status);
        }
    }

    protected override void InitComponent()
    {
        base.InitComponent();

        tickImage = uiComponents.images[0];
    }

    private void SetStatus(int status)
    {
        // The tick is hidden first; status 1 and 2 each load a different sprite and show the image
        // only in the SetSprite callback, while 0 and any other value leave it hidden.
        tickImage.gameObject.SetActive(false);
        switch (status)
        {
            case 0:
                tickImage.gameObject.SetActive(false);
                break;
            case 1:
                UIUtils.SetSprite(tickImage, "fb_25", false, delegate() 
                {
                    tickImage.gameObject.SetActive(true);
                });
                break;
            case 2:
                UIUtils.SetSprite(tickImage, "icon_cross", false, delegate ()
                {
                    tickImage.gameObject.SetActive(true);
                });
                break;
            default:
                tickImage.gameObject.SetActive(false);
                break;
        }
    }
}
