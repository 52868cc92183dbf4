/*
 * Manages the UI views shown on the front canvas and the asset bundle groups their prefabs come
 * from. Views are built once per type from a prefab named by the type's static UI_RES_NAME field,
 * cached in two dictionaries and reused until disposed. Dialogs among them are also tracked so a
 * shared modal layer can sit behind the topmost modal one. Each Open method first makes sure its
 * bundle group is loaded, as recorded in _assetBundles, then shows its view, often after clearing
 * the others. The screen aspect checked in SetScreenSize sets the shrink flag that Instantiate and
 * ShowView use to fit stretched panels into a 1920-high area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using superGraphicRaycast;
using superFunction;
using textureFactory;

public class ViewManager
{
    /// <summary>
    /// One instance per view type. Instantiate adds entries, and only disposal in CloseView or
    /// RemoveView takes them out, so a closed but undisposed view is reused on the next show.
    /// </summary>
    private readonly Dictionary<Type, BaseView> _viewDict;
    /// <summary>
    /// Holds the same views keyed by their transform, and is kept in step with _viewDict on every
    /// add and remove.
    /// </summary>
    private readonly Dictionary<Transform, BaseView> _viewTransDict;
    /// <summary>
    /// Holds the dialogs now shown, keyed by the type they were shown as; UpdateModalLayer reads it
    /// to place the modal layer.
    /// </summary>
    private readonly Dictionary<Type, Dialog> _dialogs;
    /// <summary>
    /// Records the bundle groups marked loaded. The key is one of the constants below and the value
    /// repeats it, so IsLoaded only needs a non-empty value.
    /// </summary>
    private readonly Dictionary<string, string> _assetBundles;
    private Container _frontContainer;
    /// <summary>
    /// Set by SetScreenSize when the screen is taller than 16:9.
    /// </summary>
    private bool _isShrinkScreen;

    /// <summary>
    /// Keys for _assetBundles, one per group of bundles loaded together; they are not the bundle
    /// names passed to AssetBundleManager.
    /// </summary>
    private const string LOADINGVIEW_ASSETBUNDLE = "loadingview_assetbundle";
    private const string WORLDMAP_ASSETBUNDLE = "worldmap_assetbundle";
    private const string SUMMON_ASSETBUNDLE = "summon_assetbundle";
    private const string COMBAT_ASSETBUNDLE = "combat_assetbundle";
    private const string SHOP_ASSETBUNDLE = "shop_assetbundle";
    private const string MAINCITY_ASSETBUNDLE = "maincity_assetbundle";
    private const string MAINHERO_ASSETBUNDLE = "mainhero_assetbundle";
    private const string ARENA_ASSETBUNDLE = "arena_assetbundle";
    private const string STORY_ASSETBUNDLE = "story_assetbundle";
    private const string HERODETAIL_ASSETBUNDLE = "herodetail_assetbundle";

    public ViewManager()
    {
        _viewDict = new Dictionary<Type, BaseView>();
        _viewTransDict = new Dictionary<Transform, BaseView>();
        _assetBundles = new Dictionary<string, string>();
        _dialogs = new Dictionary<Type, Dialog>();
        // SetScreenSize already reads FrontContainer, so the container exists by the time the
        // raycast component is added to it.
        SetScreenSize();
        FrontContainer.gameObject.AddComponent<SuperGraphicRaycast>();
        // Any mouse-down reported on the game's main object clears open tips; the int argument is
        // ignored.
        SuperFunction.Instance.AddEventListener(
            Game.Mono.gameObject,
            "EVENT_MOUSE_DOWN",
            MouseDown
        );
    }

    void MouseDown(int index)
    {
        Game.TipsManager.RemoveTips();
    }

    public Container FrontContainer
    {
        get
        {
            // Created on first access by wrapping the scene object named FrontUICanvas, then
            // reused.
            if (_frontContainer == null)
            {
                GameObject container = GameObject.Find("FrontUICanvas");
                _frontContainer = Container.InstantiateWithGameObject<Container>(container);
            }

            return _frontContainer;
        }
    }

    public bool isShrinkScreen
    {
        get { return _isShrinkScreen; }
    }

    public void SetScreenSize()
    {
        // Compares height/width with 16:9 (1.7777778). A 1080x2340 portrait screen gives 2.1667 -
        // 1.7778 = 0.389 > 0.01, so every canvas scaler found matches width at a 1080x1920
        // reference and the shrink flag is set. A 1080x1920 screen gives 0 and a 1536x2048 screen
        // a negative value, so both match height at a 1600x1920 reference.
        if (((float)UnityEngine.Screen.height / UnityEngine.Screen.width - 1.7777778f) > 0.01f)
        {
            CanvasScaler[] scalers = UnityEngine.GameObject.FindObjectsOfType<CanvasScaler>();
            foreach (CanvasScaler scaler in scalers)
            {
                scaler.matchWidthOrHeight = 0f;
                scaler.referenceResolution = new Vector2(1080f, 1920f);
            }

            _isShrinkScreen = true;
        }
        else
        {
            CanvasScaler[] scalers = UnityEngine.GameObject.FindObjectsOfType<CanvasScaler>();
            foreach (CanvasScaler scaler in scalers)
            {
                scaler.matchWidthOrHeight = 1f;
                scaler.referenceResolution = new Vector2(1600f, 1920f);
            }
        }

        // The resulting front container height is only logged here; ShowView reads it again when
        // insetting panels.
        RectTransform rect = FrontContainer.GetComponent<RectTransform>();
        float height = rect.GetHeight();
        Log.Debug("FrontContainer Height", height);
    }

    /// <summary>
    /// Returns the cached instance of T or builds one from its prefab, then sets it active or
    /// inactive. It does not parent the view; ShowView does that.
    /// </summary>
    public T Instantiate<T>(bool activeGameObject = true) where T : BaseView
    {
        T view = GetView<T>();
        if (view == null)
        {
            // UI_RES_NAME is read as a public static field of T (GetValue(null)); a missing field
            // or an empty value throws before any prefab lookup.
            System.Reflection.FieldInfo fieldInfo = typeof(T).GetField("UI_RES_NAME");
            string res_name = fieldInfo == null ? null : fieldInfo.GetValue(null).ToString();
            if (String.IsNullOrEmpty(res_name))
                throw new Exception(String.Format("{0}: UI_RES_NAME field not found.", typeof(T).FullName));

            GameObject game_obj = PrefabUtils.GetGameObject(res_name);
            // A missing prefab and a failed wrap both end in the same exception below.
            view = game_obj ? Container.InstantiateWithGameObject<T>(game_obj) : null;
            if (!view)
                throw new Exception("InstantiatePrefab failed! " + typeof(T).FullName + "->" + res_name);


            // Both caches get the view; the GetView check above keeps the type key new for
            // Dictionary.Add.
            _viewDict.Add(typeof(T), view);
            _viewTransDict.Add(view.transform, view);
        }

        view.gameObject.SetActive(activeGameObject);
        if (isShrinkScreen)
        {
            RectTransform rect = view.GetComponent<RectTransform>();
            // On shrink screens a view stretched over its whole parent (anchors 0,0 to 1,1) has
            // its offsets zeroed so it fills the parent; ShowView may then inset it again.
            if (rect.anchorMin == Vector2.zero && rect.anchorMax == Vector2.one)
            {
                rect.offsetMax = Vector2.zero;
                rect.offsetMin = Vector2.zero;
            }
        }
        return view;
    }

    /// <summary>
    /// Instantiates or reuses T, hands it data, appends it to the front container and registers it
    /// as a dialog if it is one.
    /// </summary>
    public T ShowView<T>(object data = null, bool closeOthers = false, bool shrinkPanel = true) where T : BaseView
    {
        BaseView view = Instantiate<T>();
        view.data = data;
        FrontContainer.AddChild(view);

        if (isShrinkScreen)
        {
            if (shrinkPanel)
            {
                RectTransform rt = view.GetComponent<RectTransform>();
                if (rt.anchorMin == Vector2.zero && rt.anchorMax == Vector2.one)
                {
                    // Insets a stretched panel so it is 1920 high and centred. With a 2340-high
                    // container, (2340 - 1920) / 2 = 210, so the top edge moves down 210 and the
                    // bottom edge up 210.
                    float complementHeight = (FrontContainer.GetComponent<RectTransform>().GetHeight() - 1920f) / 2f;
                    rt.offsetMax = new Vector2(0, -complementHeight);
                    rt.offsetMin = new Vector2(0, complementHeight);
                }
                else
                {
                    // A panel that is not stretched is sized directly to the 1080x1920 reference.
                    rt.sizeDelta = new Vector2(1080f, 1920f);
                }
            }
        }

        // Runs after AddChild, so the dialog already has its child index when the modal layer is
        // placed.
        ShowModal<T>(view);

        return view as T;
    }

    /// <summary>
    /// Registers a dialog under T and repositions the modal layer. Views that are not dialogs, and
    /// a type already registered, leave everything unchanged.
    /// </summary>
    private void ShowModal<T>(BaseView instanceOfView) where T : BaseView
    {

        Dialog dialog = instanceOfView as Dialog;
        if (dialog == null)
        {
            return;
        }

        T modal = GetDialog<T>();
        if (modal != null)
        {
            return;
        }
        _dialogs.Add(typeof(T), dialog);
        UpdateModalLayer();
    }

    /// <summary>
    /// Closes every view child of the front container except those in exceptViews, then forgets all
    /// dialogs. It walks the children from last to first because closing can take a child out of
    /// the container and shift later indices.
    /// </summary>
    public void RemoveAllView(BaseView[] exceptViews = null)
    {
        for (int i = FrontContainer.transform.childCount - 1; i >= 0; i--)
        {
            Container container = FrontContainer.GetChildAt(i);
            if (exceptViews != null && exceptViews.Length > 0)
            {
                // Children listed in exceptViews, or carrying no BaseView, stay in place.
                if (container && !exceptViews.Contains(container))
                {
                    BaseView view = container.GetComponent<BaseView>();
                    if (view != null)
                    {
                        CloseView(view);
                    }
                }
            }
            else if (container)
            {
                BaseView view = container.GetComponent<BaseView>();
                if (view != null)
                {
                    CloseView(view);
                }
            }
        }

        // Each CloseView above already drops its own dialog; the clear also drops dialogs not
        // found among the children. The rebuild runs 0.2 seconds later and sees whatever dialogs
        // are registered by then, including ones shown right after this call.
        if (_dialogs.Count > 0)
        {
            _dialogs.Clear();
            Utils.SetTimeout(UpdateModalLayer, 0.2f);
        }
    }

    /// <summary>
    /// Removes T from both caches and destroys it whatever its dispose flag. t delays the destroy
    /// only for a view with no parent.
    /// </summary>
    public void RemoveView<T>(float t = 0f)
    {
        Type viewType = typeof(T);
        BaseView view;
        if (_viewDict.TryGetValue(viewType, out view))
        {
            _viewDict.Remove(viewType);
            _viewTransDict.Remove(view.transform);
            Transform parent = view.transform.parent;
            // A parented view is detached with disposal; a view with no parent is unloaded and
            // destroyed here directly.
            if (parent)
                view.RemoveFromParent(true, null);
            else
            {
                view.Unload();
                view.Destroy(t);
            }
            // If T was shown as a dialog, this drops it and schedules a modal layer rebuild.
            UpdateModalLayer(viewType);
        }
    }

    /// <summary>
    /// Only the view's runtime type is used; the lookup goes through the Type overload.
    /// </summary>
    public void CloseView(BaseView view, bool dispose = false, Action callback = null)
    {

        CloseView(view.GetType(), dispose, callback);
    }

    public void CloseView<T>(bool dispose = false, Action callback = null)
    {
        CloseView(typeof(T), dispose, callback);
    }

    /// <summary>
    /// Detaches the cached view of this type. It leaves the caches only when disposal is asked for
    /// here or set on the view itself; otherwise it stays cached and the next ShowView reattaches
    /// the same instance.
    /// </summary>
    public void CloseView(Type type, bool dispose = false, Action callback = null)
    {
        BaseView view;
        if (_viewDict.TryGetValue(type, out view))
        {
            var to_dispose = dispose || view.dispose;
            if (to_dispose)
            {
                _viewDict.Remove(type);
                _viewTransDict.Remove(view.transform);
            }
            view.RemoveFromParent(to_dispose, callback);
        }
        else
        {
            // With nothing to close, the callback still fires at once through SafeInvoke.
            Utils.SafeInvoke(callback);
        }

        // Runs whether or not a view was found, so a dialog registered under this type is dropped
        // either way.
        UpdateModalLayer(type);
    }

    /// <summary>
    /// Deregisters a closed dialog and rebuilds the modal layer 0.2 seconds later; types never
    /// registered as dialogs are ignored.
    /// </summary>
    private void UpdateModalLayer(Type type)
    {
        Dialog dialog;
        if (!_dialogs.TryGetValue(type, out dialog))
        {
            return;
        }

        _dialogs.Remove(type);
        Utils.SetTimeout(UpdateModalLayer, 0.2f);
    }

    /// <summary>
    /// Swaps T1 for T2 at the same sibling position. When T1 is not cached or has no parent,
    /// nothing happens and T2 is not shown. Example: T1 at index 3 is closed, T2 is appended at the
    /// end, then moved to index 3.
    /// </summary>
    public void ReplaceView<T1, T2>(object data = null)
        where T1 : BaseView
        where T2 : BaseView
    {
        BaseView current_view;
        if (_viewDict.TryGetValue(typeof(T1), out current_view) && current_view.Parent)
        {
            // The index is taken before closing, because closing detaches T1.
            var idx = current_view.Parent.GetChildIndex(current_view);
            CloseView(current_view);
            T2 new_view = ShowView<T2>(data, false, true);
            new_view.Parent.SetChildIndex(new_view, idx);
        }
    }

    /// <summary>
    /// Returns null when T is not cached or the cached object is not a T.
    /// </summary>
    public T GetView<T>() where T : BaseView
    {
        BaseView view;
        return _viewDict.TryGetValue(typeof(T), out view) ? view as T : null;
    }

    /// <summary>
    /// Returns the registered dialog for T, or null.
    /// </summary>
    public T GetDialog<T>() where T : BaseView
    {
        Dialog dialog;
        return _dialogs.TryGetValue(typeof(T), out dialog) ? dialog as T : null;
    }

    /// <summary>
    /// Detaches the shared ModalLayer first, so when no modal dialog is registered the layer stays
    /// off screen.
    /// </summary>
    protected void UpdateModalLayer()
    {
        ModalLayer.Instance.RemoveFromParent(false, null);

        // The topmost modal dialog wins; inserting the layer at that dialog's index puts it right
        // behind it.
        Dialog last_modal_layer = _dialogs.Values.Where((d) => d.IsModal).OrderBy((d) => FrontContainer.GetChildIndex(d.transform)).LastOrDefault();

        if (last_modal_layer == null)
        {
            return;
        }

        Log.Debug("lastModalLayer: ", last_modal_layer.name);

        int index = FrontContainer.GetChildIndex(last_modal_layer.transform);
        FrontContainer.AddChild(ModalLayer.Instance, index);
    }

    /// <summary>
    /// Goes back to the tap-to-start screen unless it is already active; otherwise every view is
    /// closed first.
    /// </summary>
    public void Logout()
    {
        TapToStartView tapToStartView = GetView<TapToStartView>();
        if (tapToStartView != null && tapToStartView.gameObject.activeSelf)
            return;

        RemoveAllView();

        OpenTapToStartView();
    }

    public void OpenTapToStartView()
    {
        // The view's prefab comes from the loading group, so that group is loaded before the view
        // is shown.
        loadLoadingViewAssetBundle(delegate
        {
            ShowView<TapToStartView>();
        });
    }

    /// <summary>
    /// Releases the loading group's textures, prefabs and bundles, and clears its mark so the next
    /// loadLoadingViewAssetBundle reloads everything.
    /// </summary>
    public void UnloadLoadingView()
    {
        TextureFactory.Instance.Dispose(false);
        Game.GameObjectFactory.Dispose("loadingpanel");
        Game.AssetBundleManager.Unload("loadingpanel");
        Game.AssetBundleManager.Unload("loadingui");
        GameUtil.UnloadUnusedAssets();
        Remove(LOADINGVIEW_ASSETBUNDLE);
    }

    /// <summary>
    /// Marks the group loaded only once its prefabs are ready: a second request during the load
    /// loads it too, and a load that breaks off stays unmarked, so the next request tries again.
    /// </summary>
    private void loadLoadingViewAssetBundle(Action callback)
    {
        if (IsLoaded(LOADINGVIEW_ASSETBUNDLE))
        {
            callback();
            return;
        }

        // The HUD covers the bundle load and is removed before the prefab initialisation that
        // follows.
        HUDView.Show();
        Game.AssetBundleManager.Load(GameConstant.LOADING_ASSETBUNDLES, delegate
        {
            HUDView.Remove();
            var bundle = Game.AssetBundleManager.GetAssetBundle("loadingpanel");
            var prefabs = bundle.AssetNames;
            Game.GameObjectFactory.InitializeAll(prefabs, delegate { Add(LOADINGVIEW_ASSETBUNDLE); callback(); });
        });
    }

    /// <summary>
    /// Opens the summon screen on top of the current views. isNewFocus becomes the view's data, and
    /// callback, if given, runs after the view is shown.
    /// </summary>
    public void OpenSummonView(bool isNewFocus, Action callback)
    {
        LoadSummonAssetBundle(delegate
        {
            Game.ViewManager.ShowView<SummonView>(isNewFocus);
            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// Drops the summon views from the caches first, so a later OpenSummonView builds new instances
    /// from the reloaded prefabs. Then it releases the summon group and clears its mark.
    /// </summary>
    public void UnloadSummonViews()
    {
        Game.ViewManager.RemoveView<SummonConfirmView>();
        Game.ViewManager.RemoveView<SummonDetailView>();
        Game.ViewManager.RemoveView<SummonHeroDialogView>();
        Game.ViewManager.RemoveView<SummonView>();

        TextureFactory.Instance.Dispose(false);
        Game.GameObjectFactory.Dispose("summon_panel");
        Game.AssetBundleManager.Unload("summon_panel");
        Game.AssetBundleManager.Unload("summon_texture");
        GameUtil.UnloadUnusedAssets();
        Remove(SUMMON_ASSETBUNDLE);
    }

    /// <summary>
    /// Uses the same load-then-mark pattern as loadLoadingViewAssetBundle for the summon group,
    /// whose prefabs come from the summon_panel bundle.
    /// </summary>
    private void LoadSummonAssetBundle(Action callback)
    {

        if (IsLoaded(SUMMON_ASSETBUNDLE))
        {

            callback();
            return;
        }

        HUDView.Show();
        Game.AssetBundleManager.Load(GameConstant.SUMMON_ASSETBUNDLES, delegate
        {
            HUDView.Remove();
            var bundle = Game.AssetBundleManager.GetAssetBundle("summon_panel");
            var prefabs = bundle.AssetNames;
            Game.GameObjectFactory.InitializeAll(prefabs, delegate { Add(SUMMON_ASSETBUNDLE); callback(); });
        });
    }

    /// <summary>
    /// Public loader for the combat group; unlike the other loaders it shows no HUD while loading.
    /// </summary>
    public void LoadCombatResources(Action callback)
    {
        if (IsLoaded(COMBAT_ASSETBUNDLE))
        {
            callback();
            return;
        }

        Game.AssetBundleManager.Load(GameConstant.BATTLE_ASSETBUNDLES, delegate
        {
            var bundle = Game.AssetBundleManager.GetAssetBundle("combat_panel");
            var prefabs = bundle.AssetNames;
            Game.GameObjectFactory.InitializeAll(prefabs, delegate { Add(COMBAT_ASSETBUNDLE); callback(); });
        });
    }

    /// <summary>
    /// Removes every combat-related view, then releases the combat_panel, effect_combat and
    /// combatui bundles and clears the combat mark.
    /// </summary>
    public void UnloadBattleResources()
    {
        Game.ViewManager.RemoveView<BattleMapView>();
        Game.ViewManager.RemoveView<BattlegroundView>();
        Game.ViewManager.RemoveView<BtlFaceView>();
        Game.ViewManager.RemoveView<CombatRoundView>();
        Game.ViewManager.RemoveView<CombatReportView>();
        Game.ViewManager.RemoveView<ExpUpView>();
        Game.ViewManager.RemoveView<HeroLevelUpConfirmView>();
        Game.ViewManager.RemoveView<HeroLevelUpedAttributeInfoView>();
        Game.ViewManager.RemoveView<LevelUpEffectView>();
        Game.ViewManager.RemoveView<DialogueView>();

        TextureFactory.Instance.Dispose(false);
        Game.GameObjectFactory.Dispose("combat_panel");
        Game.AssetBundleManager.Unload("combat_panel");

        Game.GameObjectFactory.Dispose("effect_combat");
        Game.AssetBundleManager.Unload("effect_combat");

        Game.AssetBundleManager.Unload("combatui");
        GameUtil.UnloadUnusedAssets();
        Remove(COMBAT_ASSETBUNDLE);
    }

    /// <summary>
    /// Once the shop group is ready, it shows the HUD again while products load, then clears all
    /// views and shows the shop.
    /// </summary>
    public void OpenShopView()
    {
        LoadShopAssetBundle(delegate
        {
            HUDView.Show();
            Payment.LoadProducts(delegate (Dictionary<int, List<Product>> products) {
                HUDView.Remove();
                Game.ViewManager.RemoveAllView();
                Game.ViewManager.ShowView<ShopView>();
            });
        });
    }

    private void LoadShopAssetBundle(Action callback)
    {
        if (IsLoaded(SHOP_ASSETBUNDLE))
        {
            callback();
            return;
        }

        HUDView.Show();
        Game.AssetBundleManager.Load(GameConstant.SHOP_ASSETBUNDLES, delegate
        {
            HUDView.Remove();
            var bundle = Game.AssetBundleManager.GetAssetBundle("shop_panel");
            var prefabs = bundle.AssetNames;
            Game.GameObjectFactory.InitializeAll(prefabs, delegate { Add(SHOP_ASSETBUNDLE); callback(); });
        });
    }

    /// <summary>
    /// Clears all views before the world map group loads, so the screen is empty while it loads;
    /// tuple becomes the view's data.
    /// </summary>
    public void OpenWorldMapView(Tuple<int, int> tuple = null)
    {
        RemoveAllView();
        LoadWorldMapAssetBundle(delegate
        {
            ShowView<WorldMapView>(tuple);
        });
    }

    private void LoadWorldMapAssetBundle(Action callback)
    {
        if (IsLoaded(WORLDMAP_ASSETBUNDLE))
        {
            callback();
            return;
        }

        HUDView.Show();
        Game.AssetBundleManager.Load(GameConstant.WORLDMAP_ASSETBUNDLES, delegate
        {
            HUDView.Remove();
            var bundle = Game.AssetBundleManager.GetAssetBundle("worldmap_panel");
            var prefabs = bundle.AssetNames;
            Game.GameObjectFactory.InitializeAll(prefabs, delegate { Add(WORLDMAP_ASSETBUNDLE); callback(); });
        });
    }

    /// <summary>
    /// Clearing happens inside the callback, so the current views stay up until the main hero group
    /// is ready.
    /// </summary>
    public void OpenMainHeroView()
    {
        LoadMainHeroAssetBundle(delegate
        {
            RemoveAllView();
            ShowView<MainHeroView>();
        });
    }

    private void LoadMainHeroAssetBundle(Action callback)
    {
        if (IsLoaded(MAINHERO_ASSETBUNDLE))
        {
            callback();
            return;
        }

        HUDView.Show();
        Game.AssetBundleManager.Load(GameConstant.MAINHERO_ASSETBUNDLES, delegate
        {
            HUDView.Remove();
            var bundle = Game.AssetBundleManager.GetAssetBundle("main_hero_panel");
            var prefabs = bundle.AssetNames;
            Game.GameObjectFactory.InitializeAll(prefabs, delegate { Add(MAINHERO_ASSETBUNDLE); callback(); });
        });
    }

    /// <summary>
    /// The main city group's prefabs come from the city_prefab bundle; clearing waits for the load,
    /// as in OpenMainHeroView.
    /// </summary>
    public void OpenMainCityView()
    {
        LoadMainCityAssetBundle(delegate
        {
            RemoveAllView();
            ShowView<MainCityView>();
        });
    }
    private void LoadMainCityAssetBundle(Action callback)
    {
        if (IsLoaded(MAINCITY_ASSETBUNDLE))
        {
            callback();
            return;
        }

        HUDView.Show();
        Game.AssetBundleManager.Load(GameConstant.CITY_ASSETBUNDLES, delegate
        {
            HUDView.Remove();
            var bundle = Game.AssetBundleManager.GetAssetBundle("city_prefab");
            var prefabs = bundle.AssetNames;
            Game.GameObjectFactory.InitializeAll(prefabs, delegate { Add(MAINCITY_ASSETBUNDLE); callback(); });
        });
    }

    /// <summary>
    /// The two main arena screens replace all current views; OpenArenaResultView shows its view
    /// over them.
    /// </summary>
    public void OpenArenaMainView() {
        LoadArenaAssetBundle(delegate {
            RemoveAllView();
            ShowView<ArenaMainView>();
        });
    }

    public void OpenArenaChooseView() {
        LoadArenaAssetBundle(delegate {
            RemoveAllView();
            ShowView<ArenaChooseView>();
        });
    }

    public void OpenArenaResultView() {
        LoadArenaAssetBundle(delegate
        {
            ShowView<ArenaResultView>();
        });
    }

    /// <summary>
    /// Loads the arena group; its prefabs come from arena_prefab.
    /// </summary>
    private void LoadArenaAssetBundle(Action callback) {
        if (IsLoaded(ARENA_ASSETBUNDLE)) {
            callback();
            return;
        }

        HUDView.Show();
        Game.AssetBundleManager.Load(GameConstant.ARENA_ASSETBUNDLES, delegate
        {
            HUDView.Remove();
            var bundle = Game.AssetBundleManager.GetAssetBundle("arena_prefab");
            var prefabs = bundle.AssetNames;
            Game.GameObjectFactory.InitializeAll(prefabs, delegate { Add(ARENA_ASSETBUNDLE); callback(); });
        });
    }

    /// <summary>
    /// Four story-group screens share LoadStoryAssetBundle. Each clears all views and shows its
    /// view, with the StoryVO as data where one is given.
    /// </summary>
    public void OpenStoryView(StoryVO vo)
    {
        LoadStoryAssetBundle(delegate
        {
            RemoveAllView();
            ShowView<StoryNewView>(vo);
        });
    }

    public void OpenTrainingTowerView(StoryVO vo){
        LoadStoryAssetBundle(delegate {
            RemoveAllView();
            ShowView<TrainingTowerView>(vo);
        });
    }

    public void OpenSpecialStoryView(){
        LoadStoryAssetBundle(delegate {
            RemoveAllView();
            ShowView<SpecialStoryView>();
        });
    }

    public void OpenSpecialHeroView(StoryVO vo) {
        LoadStoryAssetBundle(delegate {
            RemoveAllView();
            ShowView<SpecialStoryHeroView>(vo);
        });
    }

    private void LoadStoryAssetBundle(Action callback)
    {
        if (IsLoaded(STORY_ASSETBUNDLE))
        {
            callback();
            return;
        }

        HUDView.Show();
        Game.AssetBundleManager.Load(GameConstant.STORY_ASSETBUNDLES, delegate
        {
            HUDView.Remove();
            var bundle = Game.AssetBundleManager.GetAssetBundle("story_panel");
            var prefabs = bundle.AssetNames;
            Game.GameObjectFactory.InitializeAll(prefabs, delegate { Add(STORY_ASSETBUNDLE); callback(); });
        });
    }

    /// <summary>
    /// Hero detail opens above the current views; tuple becomes its data.
    /// </summary>
    public void OpenHeroDetailView(Tuple<FigureVO, int> tuple)
    {
        LoadHeroDetailAssetBundle(delegate
        {
            ShowView<HeroDetailView>(tuple);
        });
    }

    private void LoadHeroDetailAssetBundle(Action callback)
    {
        if (IsLoaded(HERODETAIL_ASSETBUNDLE))
        {
            callback();
            return;
        }

        HUDView.Show();
        Game.AssetBundleManager.Load(GameConstant.HERODETAIL_ASSETBUNDLES, delegate
        {
            HUDView.Remove();
            var bundle = Game.AssetBundleManager.GetAssetBundle("herodetail_panel");
            var prefabs = bundle.AssetNames;
            Game.GameObjectFactory.InitializeAll(prefabs, delegate { Add(HERODETAIL_ASSETBUNDLE); callback(); });
        });
    }

    /// <summary>
    /// Releases each group marked loaded among loading, shop, summon, world map, main hero, story
    /// and hero detail, with its panel prefabs and bundles, and clears each mark. Unmarked groups
    /// are skipped, so a second call only disposes textures and unloads unused assets again.
    /// </summary>
    public void Dispose()
    {
        TextureFactory.Instance.Dispose(false);
        if (IsLoaded(LOADINGVIEW_ASSETBUNDLE))
        {
            Game.GameObjectFactory.Dispose("loadingpanel");
            Game.AssetBundleManager.Unload("loadingpanel");
            Game.AssetBundleManager.Unload("loadingui");
            Remove(LOADINGVIEW_ASSETBUNDLE);
        }
        if (IsLoaded(SHOP_ASSETBUNDLE))
        {
            Game.GameObjectFactory.Dispose("shop_panel");
            Game.AssetBundleManager.Unload("shop_panel");
            Game.AssetBundleManager.Unload("shop");
            Remove(SHOP_ASSETBUNDLE);
        }
        if (IsLoaded(SUMMON_ASSETBUNDLE))
        {
            Game.GameObjectFactory.Dispose("summon_panel");
            Game.AssetBundleManager.Unload("summon_panel");
            Game.AssetBundleManager.Unload("summon_texture");
            Remove(SUMMON_ASSETBUNDLE);
        }
        if (IsLoaded(WORLDMAP_ASSETBUNDLE))
        {
            Game.GameObjectFactory.Dispose("worldmap_panel");
            Game.AssetBundleManager.Unload("worldmap_panel");
            Game.AssetBundleManager.Unload("worldmap");
            Remove(WORLDMAP_ASSETBUNDLE);
        }
        if (IsLoaded(MAINHERO_ASSETBUNDLE))
        {
            Game.GameObjectFactory.Dispose("main_hero_panel");
            Game.AssetBundleManager.Unload("main_hero_panel");
            Game.AssetBundleManager.Unload("main_hero_texture");
            Remove(MAINHERO_ASSETBUNDLE);
        }
        if (IsLoaded(STORY_ASSETBUNDLE))
        {
            Game.GameObjectFactory.Dispose("story_panel");
            Game.AssetBundleManager.Unload("story_panel");
            Game.AssetBundleManager.Unload("story_texture");
            Remove(STORY_ASSETBUNDLE);
        }

        if (IsLoaded(HERODETAIL_ASSETBUNDLE))
        {
            Game.GameObjectFactory.Dispose("herodetail_panel");
            Game.AssetBundleManager.Unload("herodetail_panel");
            Game.AssetBundleManager.Unload("herodetail_texture");
            Remove(HERODETAIL_ASSETBUNDLE);
        }

        GameUtil.UnloadUnusedAssets();
    }

    /// <summary>
    /// TryGetValue leaves bName null for an unknown key, so an unmarked group reports false.
    /// </summary>
    private bool IsLoaded(string bundleName)
    {
        string bName;
        _assetBundles.TryGetValue(bundleName, out bName);
        return !string.IsNullOrEmpty(bName);
    }

    /// <summary>
    /// Uses indexer assignment, so marking an already marked group does not throw.
    /// </summary>
    private void Add(string bundleName)
    {
        _assetBundles[bundleName] = bundleName;
    }

    private void Remove(string bundleName)
    {
        // Removing an unmarked key does nothing.
        _assetBundles.Remove(bundleName);
    }
}
