/*
 * Keeps one view model per type, created on first request and subscribed to the notifications it
 * lists. All the typed properties go through GetViewModel, so repeated reads return the same
 * instance. DestroyViewModel unsubscribes that instance and drops it from the cache, after which
 * the next read builds and subscribes a fresh one.
 */
using System;
using System.Collections.Generic;

public class ViewModelManager
{
    /// <summary>
    /// Keyed by the requested type. GetViewModel adds entries, and DestroyViewModel removes them by
    /// the instance's runtime type.
    /// </summary>
    private readonly Dictionary<Type, ViewModel> _viewModels = new Dictionary<Type, ViewModel>();

    public ViewModelManager()
    {
    }

    /// <summary>
    /// On a cache miss, creates T with its parameterless constructor and subscribes its
    /// HandleNotification to each name from InterestedNotifications before caching it. A hit
    /// returns the cached object without subscribing again.
    /// </summary>
    protected T GetViewModel<T>() where T : ViewModel, new()
    {
        ViewModel viewModel;
        var type = typeof(T);
        if (!_viewModels.TryGetValue(type, out viewModel))
        {
            viewModel = new T();
            Array.ForEach(viewModel.InterestedNotifications(), delegate (string nt) {
                NotificationCenter.GetInstance().AddObserver(nt, viewModel.HandleNotification);
            });
            _viewModels.Add(type, viewModel);
        }
        return viewModel as T;
    }

    /// <summary>
    /// Unsubscribes from the names InterestedNotifications returns now, so it must list the same
    /// names as at creation for every observer to be removed. The cache entry is found through
    /// GetType, which matches the key GetViewModel used for the concrete types these properties
    /// request.
    /// </summary>
    public void DestroyViewModel(ViewModel viewModel)
    {
        Array.ForEach(viewModel.InterestedNotifications(), delegate (string nt)
        {
            NotificationCenter.GetInstance().RemoveObserver(nt, viewModel.HandleNotification);
        });
        _viewModels.Remove(viewModel.GetType());
    }

    /// <summary>
    /// Each property below is a lazy accessor: the first read creates and subscribes the view
    /// model, and later reads return the same instance.
    /// </summary>
    public MainCityViewModel mainCityViewModel
    {
        get { return GetViewModel<MainCityViewModel>(); }
    }

    public MainHeroViewModel mainHeroViewModel
    {
        get { return GetViewModel<MainHeroViewModel>(); }
    }

    public StoryViewModel storyViewModel
    {
        get { return GetViewModel<StoryViewModel>(); }
    }

    public SiteViewModel siteViewModel
    {
        get { return GetViewModel<SiteViewModel>(); }
    }

    public SiteDetailViewModel siteDetailViewModel
    {
        get { return GetViewModel<SiteDetailViewModel>(); }
    }

    public CombatTeamsViewModel combatTeamsViewModel
    {
        get { return GetViewModel<CombatTeamsViewModel>(); }
    }

    public TrainingTowerViewModel trainingTowerViewModel
    {
        get { return GetViewModel<TrainingTowerViewModel>(); }
    }

    public HeroDetailViewModel heroDetailViewModel
    {
        get { return GetViewModel<HeroDetailViewModel>(); }
    }

    public TaskViewModel taskViewModel
    {
        get { return GetViewModel<TaskViewModel>(); }
    }

    public MainTopViewModel mainTopViewModel
    {
        get { return GetViewModel<MainTopViewModel>(); }
    }

    public SummonViewModel summonViewModel
    {
        get { return GetViewModel<SummonViewModel>(); }
    }

    public CombatSetViewModel combatSetViewModel
    {
        get { return GetViewModel<CombatSetViewModel>(); }
    }

    public BattleMapViewModel battleMapViewModel
    {
        get { return GetViewModel<BattleMapViewModel>(); }
    }

    public MainMailViewModel mainMailViewModel
    {
        get { return GetViewModel<MainMailViewModel>(); }
    }

    public GameSettingViewModel gameSettingViewModel
    {
        get { return GetViewModel<GameSettingViewModel>(); }
    }

    public WorldMapViewModel worldMapViewModel
    {
        get { return GetViewModel<WorldMapViewModel>(); }
    }

    public ArenaViewModel arenaViewModel
    {
        get { return GetViewModel<ArenaViewModel>(); }
    }

    public ShopViewModel shopViewModel
    {
        get { return GetViewModel<ShopViewModel>(); }
    }

    public ArticleViewModel articleViewModel
    {
        get { return GetViewModel<ArticleViewModel>(); }
    }

    public SpecialStoryViewModel specialStoryViewModel
    {
        get { return GetViewModel<SpecialStoryViewModel>(); }
    }

    public ActivityViewModel activityViewModel
    {
        get { return GetViewModel<ActivityViewModel>(); }
    }

    public CheckInViewModel checkInViewModel
    {
        get { return GetViewModel<CheckInViewModel>(); }
    }

    public ChainChallengeViewModel chainChallengeViewModel
    {
        get { return GetViewModel<ChainChallengeViewModel>(); }
    }
}
