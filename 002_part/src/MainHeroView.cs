/*
 * Runs the hero management screen. It has one sortable hero grid in a TableView and five
 * sub-panels (team formation, upgrade, advance, merge, evolution), and the bottom buttons switch
 * between the panels with a sliding animation. OnEnter loads the achieved heroes and resets to the
 * formation panel. Switching to the upgrade, advance, merge or evolution panel filters that list
 * through the view model for the new view type, resets each hero's chosen flag and rebuilds the
 * grid. Grid rows hold five heroes, except the first row in formation view, which holds four.
 * Clicks on grid items either edit the team through HeroTeamView or pick the hero the active panel
 * works on. View-model events rebuild the list after a level-up, advance, merge or sort change.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainHeroView : BaseView, ITableViewDataSource
{
	public const string UI_RES_NAME = "MainHeroPanel";

	private HeroTeamView _heroTeamView;

	private HeroUpgradeView _heroUpgradeView;

	private HeroAdvanceView _heroAdvanceView;

	private HeroMergeView _heroMergeView;

	private HeroEvolutionView _heroEvolutionView;

	/// <summary>
	/// The sub-view that is on screen now; null until the first OnEnter. Every panel switch
	/// compares against it, hides it and replaces it.
	/// </summary>
	private HeroBaseView _currentSelectView;

	/// <summary>
	/// Decides how the list is filtered, whether team flags are applied, whether the undo button
	/// shows and whether the grid uses the four-item first row.
	/// </summary>
	private HeroViewType _currentViewType;

	private UIComponents _heroTeamPanel;

	private UIComponents _heroUpgradePanel;

	private UIComponents _heroAdvancePanel;

	private UIComponents _heroMergePanel;

	private UIComponents _heroEvolutionPanel;

	private UIComponents _heroInfoPanel;

	private UIComponents _heroListUIComponent;

	private UIComponents _heroBottomButton;

	private GameObject _topBG;

	private GameObject _clickMask;

	private UIButton _formationBtn;

	private UIButton _upgradeBtn;

	private UIButton _advanceBtn;

	private UIButton _mergeBtn;

	private UIButton _evolutionBtn;

	private HeroInfoComponent _heroInfoComponent;

	private ScrollRect _scrollView;

	private UIButton _sortButton;

	private UIButton _undoButton;

	private UIText _heroCountText;

	private UIText _heroListDescribeText;

	/// <summary>
	/// Passed to every grid cell built in GetCellForRowInTableView. RefreshHeroListView sets it to
	/// true only for the formation view.
	/// </summary>
	private bool _isShowUndoButton;

	/// <summary>
	/// The grid item and its data that are selected now. They are kept in pairs by
	/// SetClickHeroHeadBG. The item can be reused for another hero while the VO is still selected,
	/// so the two can point at different heroes.
	/// </summary>
	public HeroHeadItem currentClickHeroHeadItem;

	public HeroHeadVO currentClickHeroHeadVO;

	/// <summary>
	/// The full achieved-hero list loaded in OnEnter. _currentHeroListData is the filtered and
	/// sorted subset that the grid actually shows.
	/// </summary>
	private List<HeroHeadVO> _heroesData;

	private List<HeroHeadVO> _currentHeroListData;

	private MainHeroViewModel _viewModel;

	private int _rowCount;

	/// <summary>
	/// Fixed pixel height of every grid row, returned by GetHeightForRowInTableView.
	/// </summary>
	private const int heroHeadItemCellHeight = 200;

	private TableView _tableView;

	/// <summary>
	/// A template cell from the prefab. New grid cells are cloned from it, and its reuseIdentifier
	/// is the key used to ask the table for recycled cells.
	/// </summary>
	private HeroHeadItemCell _heroHeadItemCell;

	/// <summary>
	/// Holds the running list-entry animation so that OnExit can stop it.
	/// </summary>
	private IEnumerator _coroutine;

	/// <summary>
	/// Localization key of the current sort order. It is used both for the sort button label and
	/// for the order passed to the view model.
	/// </summary>
	public string heroSortType = "HERO_SORT_TYPE_STAR";

	public override void Init()
	{
		base.Init();
		// Init sets this base-class flag before building any components.
		dispose = true;
		InitComponent();
		_viewModel = Game.ViewModelManager.mainHeroViewModel;
		heroSortType = "HERO_SORT_TYPE_STAR";
	}

	private void InitComponent()
	{
		// The panel roots are read from fixed slots of the prefab's object list. Slots 1 to 8 are
		// read here and 9 and 10 at the end, so the prefab must keep this order.
		_heroTeamPanel = uiComponents.objs[1].GetComponent<UIComponents>();
		_heroUpgradePanel = uiComponents.objs[2].GetComponent<UIComponents>();
		_heroAdvancePanel = uiComponents.objs[3].GetComponent<UIComponents>();
		_heroMergePanel = uiComponents.objs[4].GetComponent<UIComponents>();
		_heroEvolutionPanel = uiComponents.objs[5].GetComponent<UIComponents>();
		_heroInfoPanel = uiComponents.objs[6].GetComponent<UIComponents>();
		_heroInfoComponent = _heroInfoPanel.gameObject.AddComponent<HeroInfoComponent>();
		_heroInfoComponent.Initialize();
		_heroListUIComponent = uiComponents.objs[7].GetComponent<UIComponents>();
		_heroBottomButton = uiComponents.objs[8].GetComponent<UIComponents>();
		_formationBtn = (_heroBottomButton.buttons[0] as UIButton);
        _formationBtn.buttonText.text = Game.LOC_TEXT("BTN_22");
		_upgradeBtn = (_heroBottomButton.buttons[1] as UIButton);
        _upgradeBtn.buttonText.text = Game.LOC_TEXT("BTN_23");
		_advanceBtn = (_heroBottomButton.buttons[2] as UIButton);
        _advanceBtn.buttonText.text = Game.LOC_TEXT("BTN_24");
		_mergeBtn = (_heroBottomButton.buttons[3] as UIButton);
        _mergeBtn.buttonText.text = Game.LOC_TEXT("BTN_25");
		_evolutionBtn = (_heroBottomButton.buttons[4] as UIButton);
        _evolutionBtn.buttonText.text = Game.LOC_TEXT("BTN_26");
		// Each sub-view wraps its own panel and is bound to the bottom button that opens it. The
		// same buttons get their click handlers later in AddListener.
		_heroTeamView = new HeroTeamView(_heroTeamPanel);
		_heroTeamView.BindButton(_formationBtn);
		_heroUpgradeView = new HeroUpgradeView(_heroUpgradePanel);
		_heroUpgradeView.BindButton(_upgradeBtn);
		_heroAdvanceView = new HeroAdvanceView(_heroAdvancePanel);
		_heroAdvanceView.BindButton(_advanceBtn);
		_heroMergeView = new HeroMergeView(_heroMergePanel);
		_heroMergeView.BindButton(_mergeBtn);
		_heroEvolutionView = new HeroEvolutionView(_heroEvolutionPanel);
		_heroEvolutionView.BindButton(_evolutionBtn);
		InitHeroListPanel();
		// Instantiated once per view. It is never shown itself and serves only as the clone source
		// in GetCellForRowInTableView.
		_heroHeadItemCell = PrefabUtils.Instantiate<HeroHeadItemCell>("HeroHeadItemCell");
		_heroHeadItemCell.InitComponent();
		_topBG = uiComponents.objs[9];
		_clickMask = uiComponents.objs[10];
	}

	private void InitHeroListPanel()
	{
		_scrollView = _heroListUIComponent.scrollRects[0];
        _heroCountText = (_heroListUIComponent.texts[0] as UIText);
		_heroListDescribeText = (_heroListUIComponent.texts[1] as UIText);
		// Hidden at start. RefreshHeroListView shows it only when the filtered list is empty.
		_heroListDescribeText.gameObject.SetActive(false);
		_sortButton = (_heroListUIComponent.buttons[0] as UIButton);
		_tableView = _scrollView.GetComponent<TableView>();
	}

	public override void OnEnter()
	{
		base.OnEnter();
		// Re-raises the main button bar with the hero tab as the active one.
		Game.ViewManager.ShowView<MainButtonView>(MainButtonType.MAIN_HERO);
		// The order matters: the mask is moved to the end first and the top background after it.
		// This leaves the background drawn on top and the input-blocking mask right below it.
		_clickMask.transform.SetAsLastSibling();
		_topBG.transform.SetAsLastSibling();
		_heroesData = _viewModel.GetAchievedHeroes();

        _sortButton.buttonText.text = Game.LOC_TEXT("MAIN_HERO_VIEW_09") + Game.LOC_TEXT(heroSortType);
		// Every entry starts in formation view, whichever panel was open when the screen was left.
		_currentViewType = HeroViewType.formation;
		_isShowUndoButton = true;
		// On a re-entry the panel left open is hidden before the team panel is shown. On the first
		// entry there is nothing to hide.
		if (_currentSelectView != null)
		{
			if (_currentSelectView != _heroTeamView)
			{
				_currentSelectView.Hide();
				_heroTeamView.Show();
				_currentSelectView = _heroTeamView;
			}
			else
			{
				_heroTeamView.Show();
				_currentSelectView = _heroTeamView;
			}
		}
		else
		{
			_currentSelectView = _heroTeamView;
			_currentSelectView.Show();
		}
		// The info panel shows the first achieved hero. With no heroes, null cannot convert to
		// long, so the call resolves to the FigureVO overload and passes a null figure.
		if (_heroesData.Count != 0)
		{
			RefreshHeroInfoPanel(_heroesData[0].instanceId);
		}
		else
		{
			RefreshHeroInfoPanel(null);
		}
	}

	public override void OnExit()
	{
		base.OnExit();
		// Kills every DOTween tween in the game, not only this view's, without completing them. So
		// pending OnComplete callbacks, such as the help tips queued by PlayTopAnimation, do not
		// run.
		DG.Tweening.DOTween.KillAll(false);
		// Leaving the screen is the point where team changes made here are handed to the view
		// model.
		_viewModel.UpdateHeroTeam();
		_heroInfoComponent.Clean();
		GameUtil.CleanHeroHeadWeaponSprites(base.gameObject);
		if (_coroutine != null)
		{
			Game.Mono.StopCoroutine(_coroutine);
		}
	}

	public override void AddListener()
	{
		base.AddListener();
		// The click handlers are assigned rather than added, so calling this again replaces them
		// instead of stacking them.
		UIEventTrigger.Get(_formationBtn).onClick = OnClickFormationView;
		UIEventTrigger.Get(_upgradeBtn).onClick = OnClickUpgradeView;
		UIEventTrigger.Get(_advanceBtn).onClick = OnClickAdvanceView;
		UIEventTrigger.Get(_mergeBtn).onClick = OnClickMergeView;
		UIEventTrigger.Get(_evolutionBtn).onClick = OnClickEvolutionView;
		UIEventTrigger.Get(_heroUpgradeView.upgradeButton).onClick = OnClickUpgradeConfirmButton;
		UIEventTrigger.Get(_heroAdvanceView.advanceButton).onClick = OnClickAdvanceConfirmButton;
		UIEventTrigger.Get(_heroMergeView.mergeConfirmButton).onClick = OnClickMergeConfirmButton;
		UIEventTrigger.Get(_heroEvolutionView.evolutionConfirmObj).onClick = OnClickEvolutionButton;
		UIEventTrigger.Get(_sortButton).onClick = OnClickSortButton;
		// All six view-model subscriptions are removed again in RemoveListener, and the pairs must
		// stay matched.
		_viewModel.TeamNameChanged += _heroTeamView.ChangeTeamName;
		_viewModel.ActorHeroChanged += ActorHeroChangedCallBack;
		_viewModel.ActorHeroLevelUp += ActorHeroLevelUpCallBack;
		_viewModel.SortHeroChanged += SortChangeCallBack;
		_viewModel.ActorHeroAdvance += AdvanceHeroCallBack;
		_viewModel.ActorHeroMerge += MergeHeroCallBack;
    }

	public override void RemoveListener()
	{
		base.RemoveListener();
		UIEventTrigger.Get(_formationBtn).onClick = null;
		UIEventTrigger.Get(_upgradeBtn).onClick = null;
		UIEventTrigger.Get(_advanceBtn).onClick = null;
		UIEventTrigger.Get(_mergeBtn).onClick = null;
		UIEventTrigger.Get(_evolutionBtn).onClick = null;
		UIEventTrigger.Get(_sortButton).onClick = null;
		_viewModel.TeamNameChanged -= _heroTeamView.ChangeTeamName;
		_viewModel.ActorHeroChanged -= ActorHeroChangedCallBack;
		_viewModel.ActorHeroLevelUp -= ActorHeroLevelUpCallBack;
		_viewModel.ActorHeroMerge -= MergeHeroCallBack;
		_viewModel.SortHeroChanged -= SortChangeCallBack;
		_viewModel.ActorHeroAdvance -= AdvanceHeroCallBack;
	}

	private void SortChangeCallBack(string sortType)
	{
		// Runs only when the order actually changes. A repeated pick of the same order rebuilds
		// nothing.
		if (heroSortType != sortType)
		{
			heroSortType = sortType;
            _sortButton.buttonText.text = Game.LOC_TEXT("MAIN_HERO_VIEW_09") + Game.LOC_TEXT(sortType);
			if (_currentViewType == HeroViewType.formation)
			{
				// In formation view the whole list is rebuilt against the current team, which also
				// clears the selection. The heads in the team slots are then redrawn for the new
				// sort order as well.
				RefreshHeroListByCurrentTeam(_heroTeamView.currentTeamVO.members);
				_heroTeamView.RefreshHeadInSlotBySortType();
			}
			else
			{
				// The other views keep their filtered list and only re-sort it and rebind the
				// table.
				RefreshHeroList(_currentHeroListData);
			}
		}
	}

	private void ActorHeroChangedCallBack(ActorHero ah)
	{
		RefreshHeroInfoPanel(ah.id);
	}

	private void OnClickFormationView(GameObject go)
	{
		// Clicking the button of the panel that is already open does nothing. The four other panel
		// handlers follow the same pattern.
		if (!(_currentSelectView == _heroTeamView))
		{
			// The outgoing panel's rect is taken before Hide so that PlayTopAnimation can slide it
			// out.
			RectTransform currentRect = _currentSelectView.uiComponents.GetComponent<RectTransform>();
			_currentSelectView.Hide();
			_currentSelectView = _heroTeamView;
			_currentViewType = HeroViewType.formation;
			_heroTeamView.Show();
			RectTransform targetRect = _currentSelectView.uiComponents.GetComponent<RectTransform>();
			// The hero shown in the info panel is re-read from game data by id. This way a change
			// made in another panel, such as a level-up, is shown when returning to the formation
			// view.
			if (_heroInfoComponent.figureDetailVo != null)
			{
				ActorHero actorHero = GameData.actor.GetActorHero(_heroInfoComponent.figureDetailVo.instanceId);
				FigureVO figureVO = FigureVO.TransformActorHero(actorHero);
				_heroInfoComponent.RefreshHeroInfo(figureVO);
			}
			PlayTopAnimation(currentRect, targetRect, 1);
			PlayHeroListAnimation(1);
		}
	}

	private void OnClickUpgradeView(GameObject go)
	{
		if (!(_currentSelectView == _heroUpgradeView))
		{
			RectTransform currentRect = _currentSelectView.uiComponents.GetComponent<RectTransform>();
			_currentSelectView.Hide();
			_currentSelectView = _heroUpgradeView;
			_heroUpgradeView.Show();
			_currentViewType = HeroViewType.upgrade;
			// The current team's members are passed along, but RefreshHeroListView uses them only
			// in formation view. Here it clears every chosen flag instead.
			RefreshHeroListView(_heroesData, _heroTeamView.currentTeamVO.members);
			// 0 means no hero is selected, so the upgrade panel opens empty.
			_heroUpgradeView.RefreshHeroUpgradeView(0L);
			RectTransform targetRect = _currentSelectView.uiComponents.GetComponent<RectTransform>();
            // The first-time help tip for levelling up is queued to show only after the slide-in
            // tween completes.
            PlayTopAnimation(currentRect, targetRect, 1, delegate
            {
                if (LocalHelpTips.CheckFirstHelpTips(GameConstant.HELP_LEVELUP))
                {
                    Game.ViewManager.ShowView<HelpTipsView>(new Tuple<string, Action>(GameConstant.HELP_LEVELUP, null), false);
                }
            });
			PlayHeroListAnimation(1);
		}
	}

	private void OnClickAdvanceView(GameObject go)
	{
		if (!(_currentSelectView == _heroAdvanceView))
		{
			RectTransform currentRect = _currentSelectView.uiComponents.GetComponent<RectTransform>();
			_currentSelectView.Hide();
			_currentSelectView = _heroAdvanceView;
			_heroAdvanceView.Show();
			_currentViewType = HeroViewType.advance;
			RefreshHeroListView(_heroesData, _heroTeamView.currentTeamVO.members);
			// RefreshHeroListView has just cleared the selection, so the advance panel opens in
			// its empty state here.
			if (currentClickHeroHeadVO == null)
			{
				_heroAdvanceView.RefreshAdvanceView(0L);
			}
			RectTransform targetRect = _currentSelectView.uiComponents.GetComponent<RectTransform>();
			PlayTopAnimation(currentRect, targetRect, 1, delegate
			{
				if (LocalHelpTips.CheckFirstHelpTips(GameConstant.HELP_RARITYUP))
				{
					Game.ViewManager.ShowView<HelpTipsView>(new Tuple<string, Action>(GameConstant.HELP_RARITYUP, null), false);
				}
			});
			PlayHeroListAnimation(1);
		}
	}

	private void OnClickMergeView(GameObject go)
	{
		if (!(_currentSelectView == _heroMergeView))
		{
			RectTransform currentRect = _currentSelectView.uiComponents.GetComponent<RectTransform>();
			_currentSelectView.Hide();
			_currentSelectView = _heroMergeView;
			_currentViewType = HeroViewType.merge;
			_heroMergeView.Show();
			RefreshHeroListView(_heroesData, _heroTeamView.currentTeamVO.members);
			if (currentClickHeroHeadVO == null)
			{
				_heroMergeView.RefreshMergeEmptyView();
			}
			RectTransform targetRect = _currentSelectView.uiComponents.GetComponent<RectTransform>();
            PlayTopAnimation(currentRect, targetRect, 1, delegate
			{
				if (LocalHelpTips.CheckFirstHelpTips(GameConstant.HELP_MERGEUP))
				{
					Game.ViewManager.ShowView<HelpTipsView>(new Tuple<string, Action>(GameConstant.HELP_MERGEUP, null), false);
				}
			});
			PlayHeroListAnimation(1);
		}
	}

	private void OnClickEvolutionView(GameObject go)
	{
		if (!(_currentSelectView == _heroEvolutionView))
		{
			RectTransform currentRect = _currentSelectView.uiComponents.GetComponent<RectTransform>();
			_currentSelectView.Hide();
			_heroEvolutionView.Show();
			_currentSelectView = _heroEvolutionView;
			_currentViewType = HeroViewType.evolution;
			// Unlike the upgrade and advance panels, the evolution panel itself is not reset here.
			// Only the list is rebuilt.
			RefreshHeroListView(_heroesData, _heroTeamView.currentTeamVO.members);
			RectTransform targetRect = _currentSelectView.uiComponents.GetComponent<RectTransform>();
			PlayTopAnimation(currentRect, targetRect, 1);
			PlayHeroListAnimation(1);
		}
	}

	private void OnClickSortButton(GameObject go)
	{
        // Opens the sort chooser with the current order. The choice comes back through
        // SortHeroChanged into SortChangeCallBack.
        Game.ViewManager.ShowView<HeroChooseSortOrderView>(heroSortType, false, true);
	}

	public void RefreshHeroListView(List<HeroHeadVO> datas, Dictionary<int, long> currentTeam = null)
	{
		// The filter result becomes the list behind the grid and every row lookup, and later
		// clicks index into it.
		_currentHeroListData = _viewModel.FilterHeroDataByHeroViewType(datas, _currentViewType);
		if (_currentViewType == HeroViewType.formation && currentTeam != null)
		{
			// A hero counts as chosen when its instance id is one of the team's slot values. For
			// example, members {1: 42, 2: 57} mark only the heroes with ids 42 and 57.
			foreach (HeroHeadVO currentHeroListDatum in _currentHeroListData)
			{
				if (currentTeam.ContainsValue(currentHeroListDatum.instanceId))
				{
					currentHeroListDatum.isChoose = true;
				}
				else
				{
					currentHeroListDatum.isChoose = false;
				}
			}
		}
		else
		{
			// The flags are cleared on the full input list, not only on the filtered subset, so no
			// team flag stays on a hero that is hidden by the filter.
			datas.ForEach(delegate(HeroHeadVO item)
			{
				item.isChoose = false;
			});
		}
		_heroListDescribeText.gameObject.SetActive(false);
		if (_currentHeroListData.Count == 0)
		{
			_heroListDescribeText.gameObject.SetActive(true);
		}
		// The undo button is turned off first. The switch below turns it back on only for the
		// formation view, which also keeps whatever text the empty hint already had.
		_isShowUndoButton = false;
		switch (_currentViewType)
		{
		case HeroViewType.formation:
            _isShowUndoButton = true;
			break;
		case HeroViewType.upgrade:
            _heroListDescribeText.text = Game.LOC_TEXT("MAIN_HERO_VIEW_18");
			break;
		case HeroViewType.advance:
            _heroListDescribeText.text = Game.LOC_TEXT("MAIN_HERO_VIEW_19");
			break;
		case HeroViewType.merge:
            _heroListDescribeText.text = Game.LOC_TEXT("MAIN_HERO_VIEW_20");
			break;
		case HeroViewType.evolution:
            _heroListDescribeText.text = Game.LOC_TEXT("MAIN_HERO_VIEW_21");
			break;
		default:
			_heroListDescribeText.gameObject.SetActive(value: false);
			break;
		}
        // The count label shows how many heroes are listed against the barracks capacity.
        _heroCountText.text = Game.LOC_TEXT("MAIN_HERO_VIEW_08", _currentHeroListData.Count, GameData.actor.barrackSize);
		// A normalized vertical position of 1 scrolls the list back to the top.
		_scrollView.verticalNormalizedPosition = 1f;
		RefreshHeroList(_currentHeroListData);
		// A rebuilt list drops any selected hero, since its grid item may no longer exist.
		if (currentClickHeroHeadVO != null)
		{
			currentClickHeroHeadVO.isClick = false;
			currentClickHeroHeadVO = null;
		}
	}

	public void RefreshHeroList(List<HeroHeadVO> datas)
	{
		// The return value is ignored, so the list passed in is the one that gets reordered. After
		// that the click flag is cleared on each entry.
		_viewModel.SortHeroList(datas, heroSortType);
		datas.ForEach(delegate(HeroHeadVO vo)
		{
			vo.isClick = false;
		});
		// Setting this view as the data source again makes the table read the sorted list through
		// the ITableViewDataSource methods at the end of this class.
		_tableView.dataSource = this;
	}

	public void PlayTopAnimation(RectTransform currentRect, RectTransform targetRect, int direction, Action callBack = null)
	{
		// With direction 1 the distance is 1350. The new panel is placed at x 1350 and both panels
		// move left by 1350 in 0.3 s: the old one off screen and the new one to x 0.
		float distance = direction * 1350;
		targetRect.anchoredPosition = new Vector2(0f, targetRect.anchoredPosition.y);
		currentRect.gameObject.SetActive(value: true);
		targetRect.gameObject.SetActive(value: false);
		targetRect.anchoredPosition = new Vector2(distance, targetRect.anchoredPosition.y);
		targetRect.gameObject.SetActive(value: true);
		currentRect.DOAnchorPosX(currentRect.anchoredPosition.x - distance, 0.3f, false);
		// The callback is tied to the incoming panel's tween, so it runs once that panel has
		// arrived.
		targetRect.DOAnchorPosX(targetRect.anchoredPosition.x - distance, 0.3f, false).OnComplete(delegate
		{
			Utils.SafeInvoke(callBack);
		});
	}

	public void PlayHeroListAnimation(int direction)
	{
		// The enumerator is kept in a field so that OnExit can stop it. Starting a new one only
		// overwrites the field.
		_coroutine = PlayChangeHeroListAnimation(direction);
		Game.Mono.StartCoroutine(_coroutine);
	}

	private IEnumerator PlayChangeHeroListAnimation(int direction, float timeSpan = 0f)
	{
		// The mask blocks clicks while the list is moving.
		_clickMask.gameObject.SetActive(value: true);
		RectTransform rect = _scrollView.GetComponent<RectTransform>();
		// The list is shifted 1600 pixels to the side, and the 0.01 s wait lets at least one frame
		// pass before the cells are collected.
		rect.anchoredPosition = new Vector2(rect.anchoredPosition.x + 1600 * direction, rect.anchoredPosition.y);
		yield return new WaitForSeconds(0.01f);
		HeroHeadItemCell[] cells = _scrollView.content.GetComponentsInChildren<HeroHeadItemCell>();
		// Each cell is put at its own start offset first. Then the list comes back into place, so
		// the cells, not the list, do the sliding.
		for (int k = 0; k < cells.Length; k++)
		{
			cells[k].SetAnimationStartPos(direction);
		}
		rect.anchoredPosition = new Vector2(rect.anchoredPosition.x - 1600 * direction, rect.anchoredPosition.y);
		for (int j = 0; j < cells.Length; j++)
		{
			// With direction 1 the cells start one after another from the first. Any other
			// direction starts them from the last cell.
			if (direction == 1)
			{
				cells[j].PlayHeroHeadItemCellAnimation(direction);
			}
			else
			{
				cells[cells.Length - j - 1].PlayHeroHeadItemCellAnimation(direction);
			}
			// The 0.05 s gap is per cell. For four cells the mask stays on for about 0.01 + 4 ×
			// 0.05 + 0.2 = 0.41 s.
			yield return new WaitForSeconds(0.05f);
		}
		yield return new WaitForSeconds(0.2f);
		_clickMask.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Rebuilds from the full achieved list, so the current view's filter applies again.
	/// </summary>
	public void RefreshHeroListByCurrentTeam(Dictionary<int, long> currentTeam)
	{
		RefreshHeroListView(_heroesData, currentTeam);
	}

	public void RefreshHeroListChooseState(long actorHeroId, bool isChoose)
	{
		// If the hero's row is realized as a grid cell, its item is updated directly. Otherwise
		// only the data entry changes, and the flag shows when the row is built.
		HeroHeadItem heroHeadItemByActorHeroId = GetHeroHeadItemByActorHeroId(actorHeroId);
		if (heroHeadItemByActorHeroId != null)
		{
			if (heroHeadItemByActorHeroId.heroHeadVO.instanceId == actorHeroId)
			{
				heroHeadItemByActorHeroId.isChoose = isChoose;
			}
		}
		else
		{
			for (int i = 0; i < _currentHeroListData.Count; i++)
			{
				if (_currentHeroListData[i].instanceId == actorHeroId)
				{
					_currentHeroListData[i].isChoose = isChoose;
				}
			}
		}
	}

	public void RefreshHeroListHeroHeadItem(HeroHeadVO heroHeadVO)
	{
		// Updates either the visible item or the list entry, the same way
		// RefreshHeroListChooseState does. An off-screen hero has its list entry replaced by the
		// given VO.
		long instanceId = heroHeadVO.instanceId;
		HeroHeadItem heroHeadItemByActorHeroId = GetHeroHeadItemByActorHeroId(instanceId);
		if (heroHeadItemByActorHeroId != null)
		{
			if (heroHeadItemByActorHeroId.heroHeadVO.instanceId == instanceId)
			{
				heroHeadItemByActorHeroId.UpdateHeroHead(heroHeadVO, 1, 0);
				heroHeadItemByActorHeroId.SetShowTypeBySortType(heroSortType);
			}
		}
		else
		{
			for (int i = 0; i < _currentHeroListData.Count; i++)
			{
				if (_currentHeroListData[i].instanceId == instanceId)
				{
					_currentHeroListData[i] = heroHeadVO;
				}
			}
		}
		// If the refreshed VO is the selected hero and it arrives with its click flag cleared, the
		// selection is dropped so the view stops pointing at it.
		if (currentClickHeroHeadVO != null && currentClickHeroHeadVO.instanceId == heroHeadVO.instanceId && !heroHeadVO.isClick)
		{
			currentClickHeroHeadVO = null;
			currentClickHeroHeadItem = null;
		}
	}

	private HeroHeadItem GetHeroHeadItemByActorHeroId(long actorHeroId)
	{
		HeroHeadItem result = null;
		int position = 0;
		// The loop runs to the end of the list, so a duplicated id resolves to its last position.
		for (int i = 0; i < _currentHeroListData.Count; i++)
		{
			if (_currentHeroListData[i].instanceId == actorHeroId)
			{
				position = i + 1;
			}
		}
		int row;
		if (_currentViewType == HeroViewType.formation)
		{
			// Same one-cell offset as the row count: in formation view the hero at list index 3
			// (position 4) sits in row ceil(5/5) = 1, the one at index 4 (position 5) in row
			// ceil(6/5) = 2. position is one-based and stays 0 when the id is not in the list.
			row = (int)Math.Ceiling((position + 1) / 5.0);
		}
		else
		{
			// Outside formation view, rows hold five heroes from the start. Position 7 maps to row
			// ceil(7/5) = 2, and a missing id gives row 0, so row - 1 becomes -1 below.
			row = (int)Math.Ceiling(position / 5.0);
		}
		HeroHeadItemCell cellAtRow = _tableView.GetCellAtRow(row - 1) as HeroHeadItemCell;
		if (cellAtRow != null)
		{
			// Only an item whose VO carries the id is returned, so null means the hero has no item
			// in the cell that was looked up.
			foreach (HeroHeadItem cellItem in cellAtRow.cellItems)
			{
				if (cellItem.heroHeadVO != null && cellItem.heroHeadVO.instanceId == actorHeroId)
				{
					result = cellItem;
				}
			}
		}
		return result;
	}

	private void OnClickUpgradeConfirmButton(GameObject go)
	{
		// An id of 0 means no hero is picked in the upgrade panel. The confirm dialog gets the
		// hero id and the target level as an object array.
		if (_heroUpgradeView.actorHeroId != 0)
		{
			Game.ViewManager.ShowView<HeroLevelUpConfirmView>(new object[] { _heroUpgradeView.actorHeroId, _heroUpgradeView.targetLevel }, false);
		}
	}

	private void ActorHeroLevelUpCallBack(ActorHero ah)
	{
		// After a level-up the upgrade panel is cleared and the list is rebuilt, which also drops
		// the selection.
		_heroUpgradeView.RefreshHeroUpgradeView(0L);
		RefreshHeroListView(_heroesData, _heroTeamView.currentTeamVO.members);
	}

	private void OnClickAdvanceConfirmButton(GameObject go)
	{
		// The guard checks the panel's hero id, but the dialog gets the instance id of the panel's
		// current VO.
		if (_heroAdvanceView.actorHeroId != 0)
		{
			Game.ViewManager.ShowView<HeroAdvanceConfirmView>(_heroAdvanceView.currentVO.instanceId);
		}
	}

	private void AdvanceHeroCallBack(ActorHero ah)
	{
		_heroAdvanceView.RefreshAdvanceView(0L);
		RefreshHeroListView(_heroesData, _heroTeamView.currentTeamVO.members);
	}

	private void OnClickMergeConfirmButton(GameObject go)
	{
		// A merge needs a target hero. The dialog receives the consumed-hero data together with
		// the target's instance id.
		if (_heroMergeView.targetHeroVO != null)
		{
			object[] param = new object[2]
			{
				_heroMergeView.consumeHeroVO,
				_heroMergeView.targetHeroVO.instanceId
			};
			Game.ViewManager.ShowView<MergeConfirmView>(param);
		}
	}

	private void MergeHeroCallBack(ActorHero ah)
	{
		_heroMergeView.MergeOverCallBack();
		RefreshHeroListView(_heroesData, _heroTeamView.currentTeamVO.members);
	}

	private void OnClickEvolutionButton(GameObject go)
	{
		// Only an alert with a localized message and one button label is shown. No evolution
		// request is made from this handler.
		AlertView alertView = Game.ViewManager.ShowView<AlertView>(null);
        alertView.SetContent(Game.LOC_TEXT("ARENA_MAIN_VIEW_01")).SetBlueLabel(Game.LOC_TEXT("BTN_01"));
	}

	private void OnClickHeroHeadItem(GameObject go)
	{
		HeroHeadItem heroHeadItem = go.GetComponent<HeroHeadItem>();
		// In formation view the info panel follows the clicked hero, unless that hero is already
		// the selected one. The click is then handled as a team edit.
		if (_currentViewType == HeroViewType.formation)
		{
			if (currentClickHeroHeadVO != heroHeadItem.heroHeadVO)
			{
				long instanceId = heroHeadItem.heroHeadVO.instanceId;
				RefreshHeroInfoPanel(instanceId);
			}
			ClickHeroHeadItemInFormationViewCallBack(heroHeadItem);
			return;
		}
		// Items marked as crossed out cannot be selected outside formation view.
		if (heroHeadItem.isCross)
		{
			return;
		}
		SetClickHeroHeadBG(heroHeadItem);
		// The panel is refreshed with whatever SetClickHeroHeadBG left selected, so clicking the
		// same hero twice clears the panel.
		ClickHeroHeadItemCallBack(currentClickHeroHeadVO);
	}

	private void OnLongClickHeroHeadItem(GameObject go)
	{
		HeroHeadItem heroHeadItem = go.GetComponent<HeroHeadItem>();
		ActorHero actorHero = GameData.actor.GetActorHero(heroHeadItem.heroHeadVO.instanceId);
		FigureVO figureVO = FigureVO.TransformActorHero(actorHero);
		// The number 2 goes to the detail view together with the figure data.
		Tuple<FigureVO, int> detailArgs = new Tuple<FigureVO, int>(figureVO, 2);
		Game.ViewManager.OpenHeroDetailView(detailArgs);
	}

	private void ClickHeroHeadItemInFormationViewCallBack(HeroHeadItem heroHeadItem)
	{
		long instanceId = heroHeadItem.heroHeadVO.instanceId;
		// When a team slot is selected, the clicked hero goes into that slot. A hero that is
		// already on the team is moved or swapped there, and a hero not on the team is added at
		// the slot's number. The slot selection is cleared afterwards.
		if (_heroTeamView.currentSlot != null)
		{
			HeroHeadSlot currentSlot = _heroTeamView.currentSlot;
			if (currentSlot.isEmpty)
			{
				if (heroHeadItem.isChoose)
				{
					_heroTeamView.ChangeTeamMember(currentSlot, heroHeadItem.heroHeadVO);
				}
				else
				{
					_heroTeamView.AddTeamMember(instanceId, currentSlot.slotSn);
				}
			}
			else
			{
				_heroTeamView.ChangeTeamMember(currentSlot, heroHeadItem.heroHeadVO);
			}
			_heroTeamView.currentSlot = null;
		}
		else
		{
			SetClickHeroHeadBG(heroHeadItem);
			// With no slot selected, a hero not on the team is added to the team if there is a
			// free slot, the selection is dropped at once and the hero is marked chosen. Otherwise
			// the hero just stays selected.
			if (_heroTeamView.currentTeamVO.members.Count < _heroTeamView.currentSlotCell.slots.Count && !heroHeadItem.isChoose)
			{
				_heroTeamView.AddTeamMember(instanceId);
				currentClickHeroHeadItem.isClick = false;
				currentClickHeroHeadItem = null;
				currentClickHeroHeadVO = null;
				RefreshHeroListChooseState(instanceId, isChoose: true);
			}
		}
	}

	private void ClickHeroHeadItemCallBack(HeroHeadVO currentHeroHeadVO)
	{
		if (currentHeroHeadVO != null)
		{
			if (currentHeroHeadVO.isCross)
			{
				return;
			}
			// Only the upgrade, advance and evolution panels react. The formation and merge views
			// fall into default and return.
			switch (_currentViewType)
			{
			default:
				return;
			case HeroViewType.upgrade:
				_heroUpgradeView.RefreshHeroUpgradeView(currentHeroHeadVO.instanceId);
				break;
			case HeroViewType.advance:
				_heroAdvanceView.RefreshAdvanceView(currentHeroHeadVO.instanceId);
				break;
			case HeroViewType.evolution:
				_heroEvolutionView.RefreshEvolutionView(currentHeroHeadVO.instanceId);
				break;
			}
		}
		else
		{
			// A null VO means the selection was just toggled off, so the active panel is reset
			// with id 0.
			switch (_currentViewType)
			{
			default:
				return;
			case HeroViewType.upgrade:
				_heroUpgradeView.RefreshHeroUpgradeView(0L);
				break;
			case HeroViewType.advance:
				_heroAdvanceView.RefreshAdvanceView(0L);
				break;
			case HeroViewType.evolution:
				_heroEvolutionView.RefreshEvolutionView(0L);
				break;
			}
		}
	}

	private void OnClickUndoButton(GameObject go)
	{
		HeroHeadSlot currentSlot = _heroTeamView.currentSlot;
		// The undo button acts according to what is selected. Nothing selected: the member in the
		// highest filled slot key from 4 down to 1 is removed, for example members {1: a, 3: b}
		// lose b. When both a hero and a slot are selected, nothing happens.
		if (currentClickHeroHeadVO == null && currentSlot == null)
		{
			if (_heroTeamView.currentTeamVO.members.Count > 0)
			{
				for (int slot = 4; slot > 0; slot--)
				{
					if (_heroTeamView.currentTeamVO.members.ContainsKey(slot))
					{
						long actorTeamHeroId = _heroTeamView.currentTeamVO.members[slot];
						_heroTeamView.RemoveTeamMember(actorTeamHeroId);
						return;
					}
				}
				return;
			}
			return;
		}
		if (currentClickHeroHeadVO != null && currentSlot == null)
		{
			// A selected hero that is not on the team is only deselected. One that is on the team
			// is removed first and then deselected.
			if (!currentClickHeroHeadVO.isChoose)
			{
				currentClickHeroHeadVO.isClick = false;
				RefreshHeroListHeroHeadItem(currentClickHeroHeadVO);
				currentClickHeroHeadVO = null;
			}
			else
			{
				long instanceId = currentClickHeroHeadVO.instanceId;
				_heroTeamView.RemoveTeamMember(instanceId);
				currentClickHeroHeadVO.isClick = false;
				RefreshHeroListHeroHeadItem(currentClickHeroHeadVO);
				currentClickHeroHeadVO = null;
			}
			return;
		}
		if (currentClickHeroHeadVO == null && currentSlot != null)
		{
			// A selected slot loses its hero if it holds one. Either way the slot selection is
			// cleared.
			if (!currentSlot.isEmpty)
			{
				long instanceId2 = currentSlot.heroHeadItem.heroHeadVO.instanceId;
				_heroTeamView.RemoveTeamMember(instanceId2);
				currentSlot.isClick = false;
				_heroTeamView.currentSlot = null;
			}
			else
			{
				currentSlot.isClick = false;
				_heroTeamView.currentSlot = null;
			}
		}
	}

	private void SetClickHeroHeadBG(HeroHeadItem heroHeadItem)
	{
		if (currentClickHeroHeadVO != null)
		{
			// When a different hero is clicked, the old highlight is cleared. This happens through
			// the stored item if it still shows the stored hero. If that item has been reused for
			// another row, only the old VO's flag is cleared.
			if (currentClickHeroHeadVO.instanceId != heroHeadItem.heroHeadVO.instanceId)
			{
				heroHeadItem.isClick = true;
				if (currentClickHeroHeadItem.heroHeadVO.instanceId == currentClickHeroHeadVO.instanceId)
				{
					currentClickHeroHeadItem.isClick = false;
				}
				else
				{
					currentClickHeroHeadVO.isClick = false;
				}
				currentClickHeroHeadItem = heroHeadItem;
				currentClickHeroHeadVO = heroHeadItem.heroHeadVO;
			}
			else
			{
				// Clicking the selected hero again toggles the selection off.
				currentClickHeroHeadItem.isClick = false;
				currentClickHeroHeadVO = null;
				currentClickHeroHeadItem = null;
			}
		}
		else
		{
			heroHeadItem.isClick = true;
			currentClickHeroHeadItem = heroHeadItem;
			currentClickHeroHeadVO = heroHeadItem.heroHeadVO;
		}
	}

	public void RefreshHeroInfoPanel(long actorHeroId)
	{
		// The hero is looked up by instance id and converted into the figure data that the info
		// component displays.
		ActorHero actorHero = GameData.actor.GetActorHero(actorHeroId);
		FigureVO figureVO = FigureVO.TransformActorHero(actorHero);
		_heroInfoComponent.RefreshHeroInfo(figureVO);
	}

	public void RefreshHeroInfoPanel(FigureVO figureVO)
	{
		_heroInfoComponent.RefreshHeroInfo(figureVO);
	}

	public int GetNumberOfRowsForTableView(TableView tableView)
	{
		if (_currentViewType == HeroViewType.formation)
		{
			// Formation view counts one extra cell because its first row holds only four heroes.
			// Nine heroes give ceil(10/5) = 2 rows in formation view and ceil(9/5) = 2 rows
			// elsewhere.
			_rowCount = (int)Math.Ceiling((_currentHeroListData.Count + 1) / 5.0);
		}
		else
		{
			_rowCount = (int)Math.Ceiling(_currentHeroListData.Count / 5.0);
		}
		return _rowCount;
	}

	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		return heroHeadItemCellHeight;
	}

	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
	{
		// A recycled cell is used when the table has one. Only newly cloned cells are parented
		// under the scroll content and get the undo handler, which they keep across reuse.
		HeroHeadItemCell heroHeadItemCell = tableView.GetReusableCell(_heroHeadItemCell.reuseIdentifier) as HeroHeadItemCell;
		if (heroHeadItemCell == null)
		{
			heroHeadItemCell = UnityEngine.Object.Instantiate(_heroHeadItemCell);
			heroHeadItemCell.transform.SetParent(_scrollView.content, false);
			heroHeadItemCell.transform.localScale = Vector3.one;
			heroHeadItemCell.gameObject.SetActive(value: true);
			UIEventTrigger.Get(heroHeadItemCell.undoButton).onClick = OnClickUndoButton;
		}
		// The table's row numbers start at 0, and GetCellDatasByRowNum takes a 1-based row, hence
		// row + 1.
		heroHeadItemCell.name = "heroHeadItemCell" + row;
		List<HeroHeadVO> cellDatasByRowNum = GetCellDatasByRowNum(row + 1);
		heroHeadItemCell.UpdateHeroHeadItemCell(cellDatasByRowNum, row, _isShowUndoButton);
		// Every item's click and long-click handlers are assigned again on every fill, since a
		// reused cell now shows other heroes.
		foreach (HeroHeadItem cellItem in heroHeadItemCell.cellItems)
		{
			UIEventTriggerInScrollRect.Get(cellItem).onClick = OnClickHeroHeadItem;
			UIEventTriggerInScrollRect.Get(cellItem).onLongClick = OnLongClickHeroHeadItem;
		}
		heroHeadItemCell.SetShowTypeBySortType(heroSortType);
		return heroHeadItemCell;
	}

	private List<HeroHeadVO> GetCellDatasByRowNum(int row)
	{
		List<HeroHeadVO> cellDatas = new List<HeroHeadVO>();
		if (_currentViewType == HeroViewType.formation)
		{
			// In formation view row 1 takes indices 0 to 3. A later row r starts at 5r - 6, so row
			// 2 holds indices 4 to 8 and row 3 holds 9 to 13.
			if (row == 1)
			{
				for (int i = 0; i < 4; i++)
				{
					if (i < _currentHeroListData.Count)
					{
						cellDatas.Add(_currentHeroListData[i]);
					}
				}
			}
			else
			{
				int startIndex = row * 5 - 5 - 1;
				for (int j = startIndex; j < startIndex + 5; j++)
				{
					if (j < _currentHeroListData.Count)
					{
						cellDatas.Add(_currentHeroListData[j]);
					}
				}
			}
		}
		else
		{
			// Other views start row r at 5r - 5. Indices past the end of the list are skipped, so
			// the last row can be short and a row beyond the data comes back empty.
			int startIndex = row * 5 - 5;
			for (int k = startIndex; k < startIndex + 5; k++)
			{
				if (k < _currentHeroListData.Count)
				{
					cellDatas.Add(_currentHeroListData[k]);
				}
			}
		}
		return cellDatas;
	}
}
