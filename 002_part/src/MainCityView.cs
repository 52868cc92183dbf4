/*
 * Builds the main city screen. It takes nine buttons from the UI component list by position,
 * labels them with localized text, and sends each click either to another view or to a view model
 * that loads data before a view opens. The button fields and _viewModel are set in Init, and
 * AddListener, RemoveListener and OnEnter all use them, so those three rely on Init having run
 * first. On entry the screen shows the top and main-button bars, runs the check-in and first-visit
 * checks, refreshes the red-point badges and starts the main background music. Mail and task
 * badges also refresh whenever the view model raises MailRedPoint or TaskRedPoint.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainCityView : BaseView {
    public const string UI_RES_NAME = "MainCityPanel";

    #region View ui elements
    UIButton _storyBtn;
    UIButton _weeklyAttackBtn;
    UIButton _arenaBtn;
    UIButton _mailBtn;
    UIButton _trainingTowerBtn;
    UIButton _chainChallengeBtn;
    UIButton _activityBtn;
    UIButton _articleBtn;
    UIButton _taskBtn;
    #endregion

    /// <summary>
    /// This is the shared instance from ViewModelManager and is not created here. Every badge
    /// check, the check-in and first-visit checks, and the two red-point event subscriptions go
    /// through it.
    /// </summary>
    MainCityViewModel _viewModel;

	public override void Init () {
        base.Init();
        InitComponent();
        _viewModel = Game.ViewModelManager.mainCityViewModel;
	}

    /// <summary>
    /// Buttons are read by index 0 to 8 from uiComponents.buttons, so the order of that list
    /// decides which field gets which button. If an entry is missing or is not a UIButton, the cast
    /// gives null and the buttonText access on the next line throws.
    /// </summary>
    void InitComponent() {
        // Init view elements
        _storyBtn = uiComponents.buttons[0] as UIButton;
        _storyBtn.buttonText.text = Game.LOC_TEXT("MAIN_CITY_VIEW_03");

        _weeklyAttackBtn = uiComponents.buttons[1] as UIButton;
        _weeklyAttackBtn.buttonText.text = Game.LOC_TEXT("MAIN_CITY_VIEW_04");

        _arenaBtn = uiComponents.buttons[2] as UIButton;
		_arenaBtn.buttonText.text = Game.LOC_TEXT("ARENA_TEXT_01");

        _mailBtn = uiComponents.buttons[3] as UIButton;
        _mailBtn.buttonText.text = Game.LOC_TEXT("MAIN_CITY_VIEW_05");

        _trainingTowerBtn = uiComponents.buttons[4] as UIButton;
        _trainingTowerBtn.buttonText.text = Game.LOC_TEXT("MAIN_CITY_VIEW_06");

        _chainChallengeBtn = uiComponents.buttons[5] as UIButton;
        _chainChallengeBtn.buttonText.text = Game.LOC_TEXT("CHAIN_CHALLENGE_01");

        _activityBtn = uiComponents.buttons[6] as UIButton;
        _activityBtn.buttonText.text = Game.LOC_TEXT("MAIN_CITY_VIEW_01");

        _articleBtn = uiComponents.buttons[7] as UIButton;
        _articleBtn.buttonText.text = Game.LOC_TEXT("MAIN_CITY_VIEW_07");

        _taskBtn = uiComponents.buttons[8] as UIButton;
        _taskBtn.buttonText.text = Game.LOC_TEXT("MAIN_CITY_VIEW_08");
    }

	/// <summary>
	/// The top and main-button bars are shown before any checks run, and the main-button bar is
	/// told it is in the MAIN_CITY context. The badge refresh happens on every entry, not only the
	/// first.
	/// </summary>
	public override void OnEnter () {
		base.OnEnter();

		Game.ViewManager.ShowView<MainTopView>();
		Game.ViewManager.ShowView<MainButtonView>(MainButtonType.MAIN_CITY);

        CheckCheckIn();

        // 检查是否初次进入主页
        _viewModel.FirstEnterMainCityCheck();

        // 检查红点
        CheckRedPoint();

        Game.SoundManager.PlayBGM ("bgm_main");
	}

    /// <summary>
    /// Click handlers are assigned with "=", so calling this again replaces the handlers instead of
    /// stacking them. The two view-model events use "+=" and must be paired with the "-=" in
    /// RemoveListener, or the view model keeps calling badge updates on this view.
    /// </summary>
    public override void AddListener () {
        base.AddListener();

        UIEventTrigger.Get(_storyBtn).onClick = OnClickStory;
        UIEventTrigger.Get(_mailBtn).onClick = OnMailBtnClicked;
        UIEventTrigger.Get(_trainingTowerBtn).onClick = OnClickTrainingTower;
        UIEventTrigger.Get(_taskBtn).onClick = OnClickTask;
        UIEventTrigger.Get(_weeklyAttackBtn).onClick = OnClickWeeklyBtn;
        UIEventTrigger.Get(_arenaBtn).onClick = OnClickArena;
        UIEventTrigger.Get(_articleBtn).onClick = OnClickArticle;
        UIEventTrigger.Get(_activityBtn).onClick = OnClickActivity;
        UIEventTrigger.Get(_chainChallengeBtn).onClick = OnClickChainChallenge;

        _viewModel.MailRedPoint += CheckMailRedPoint;
        _viewModel.TaskRedPoint += CheckTaskRedPoint;
    }

    public override void RemoveListener () {
        base.RemoveListener();

        UIEventTrigger.Get(_storyBtn).onClick = null;
        UIEventTrigger.Get(_mailBtn).onClick = null;
        UIEventTrigger.Get(_trainingTowerBtn).onClick = null;
        UIEventTrigger.Get(_taskBtn).onClick = null;
        UIEventTrigger.Get(_weeklyAttackBtn).onClick = null;
        UIEventTrigger.Get(_arenaBtn).onClick = null;
        UIEventTrigger.Get(_articleBtn).onClick = null;
        UIEventTrigger.Get(_activityBtn).onClick = null;
        UIEventTrigger.Get(_chainChallengeBtn).onClick = null;

        _viewModel.MailRedPoint -= CheckMailRedPoint;
        _viewModel.TaskRedPoint -= CheckTaskRedPoint;
    }

    #region Event handler
    void OnClickStory(GameObject go) {
        Game.ViewManager.OpenWorldMapView(new Tuple<int, int>(1, -1));
    }

    void OnClickArena(GameObject go) {
        ArenaViewModel viewModel = Game.ViewModelManager.arenaViewModel;
        // The arena dashboard is fetched first, and the view is chosen inside the callback. A
        // non-null matchInfo on the record opens the choose view; otherwise the main arena view
        // opens.
        viewModel.GetActorArenaDashboard(() => {
			if (viewModel.arenaDashboard.record.matchInfo != null) {
				Game.ViewManager.OpenArenaChooseView();
			} else {
                Game.ViewManager.OpenArenaMainView();
			}
        });
    }

    /// <summary>
    /// The null default lets this be called without a clicked GameObject.
    /// </summary>
    void OnMailBtnClicked(GameObject go = null) {
        Game.ViewModelManager.mainMailViewModel.OpenMainMail();
    }

    void OnClickTrainingTower(GameObject go = null) {
        // The training tower always opens at its first floor (sn 1).
        StoryVO storyVO = StoryVO.Initialize(GameConstant.CHAPTER_TYPE_TRAINING, 1);
        Game.ViewManager.OpenTrainingTowerView(storyVO);
    }
        
    void OnClickTask(GameObject go) {
        // TaskView is shown only from the callback, after OpenTask has finished its work.
        Game.ViewModelManager.taskViewModel.OpenTask(() => {
            Game.ViewManager.ShowView<TaskView>();
        });
    }

    void OnClickWeeklyBtn(GameObject go) {
        Game.ViewManager.OpenSpecialStoryView();
    }

    void OnClickArticle(GameObject go) {
        Game.ViewManager.ShowView<ArticleView>();
    }

    void OnClickActivity(GameObject go) {
        // When Utils.IsEmpty reports the returned event list as empty, an alert with a localized
        // message and a single blue button is shown instead of ActivityView.
        Game.ViewModelManager.activityViewModel.GetActivityData(delegate(List<ActorEvent> actorEvents) {
            if (Utils.IsEmpty(actorEvents)) {
                AlertView alertView = Game.ViewManager.ShowView<AlertView>();
                alertView.SetContent(Game.LOC_TEXT("MAIN_CITY_VIEW_02"))
                         .SetBlueLabel(Game.LOC_TEXT("BTN_01"));
            } else {
                Game.ViewManager.ShowView<ActivityView>();
            }
        });
    }

    void OnClickCheckIn(GameObject go) {
        Game.ViewManager.ShowView<CheckInView>();
    }

    void OnClickChainChallenge(GameObject go) {
        // Every view held by the manager is removed first, so ChainChallengeView opens without the
        // other views.
        Game.ViewManager.RemoveAllView();
        Game.ViewManager.ShowView<ChainChallengeView>();
    }
    #endregion
    
    /// <summary>
    /// This refreshes the story, special-story, mail and task badges. Each result arrives through a
    /// callback, which sets the matching button's redPoint.
    /// </summary>
    void CheckRedPoint() {
        CheckStoryRedPoint();
        CheckMailRedPoint();
        CheckTaskRedPoint();
    }

    /// <summary>
    /// One call covers two buttons: the story button and the weekly-attack button, which shows the
    /// special-story badge.
    /// </summary>
    void CheckStoryRedPoint() {
        _viewModel.CheckStoryRedPoint(delegate(bool isShow) {
            _storyBtn.redPoint = isShow;
        });

        _viewModel.CheckSpecialStoryRedPoint(delegate(bool isShow) {
            _weeklyAttackBtn.redPoint = isShow;
        });
    }

    /// <summary>
    /// This takes no parameters, which lets it be subscribed directly to MailRedPoint as well as
    /// called from CheckRedPoint.
    /// </summary>
    void CheckMailRedPoint() {
        _viewModel.CheckMailRedPoint(delegate(bool isShow) {
            _mailBtn.redPoint = isShow;
        });
    }

    void CheckTaskRedPoint() {
        _viewModel.CheckTaskRedPoint(delegate(bool isShow) {
            _taskBtn.redPoint = isShow;
        });
    }

    /// <summary>
    /// The check-in logic lives entirely in the view model. The screen only triggers it on entry.
    /// </summary>
    void CheckCheckIn() {
        _viewModel.CheckCheckIn();
    }
}
