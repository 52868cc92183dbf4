using System.Collections.Generic;
using DG.Tweening;
using superFunction;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The entry behaviour of the start scene (FrontUICanvas, BackUICanvas and this object). Its Start
/// runs the start sequence: configuration, services, text styles, view managers, SDK, logo, the
/// loading bundles, then LoadingView, which goes on from there. Each frame it runs the timers and
/// sends EVENT_MOUSE_DOWN on its GameObject when the pointer goes down. Game.Restart tears the
/// game down at the next frame and starts it again at the one after.
/// </summary>
public class GameMain : MonoBehaviour
{
    private const string ACTIVITY_CLASS = "com.unity3d.player.UnityPlayerActivity";
    private const string LOGO_PREFAB = "LogoView";
    private const string BASE_PREFAB_BUNDLE = "base_prefab";

    /// <summary>
    /// Every bundle the game loads, for the teardown.
    /// </summary>
    private static readonly string[][] BUNDLE_GROUPS =
    {
        GameConstant.BASE_ASSETBUNDLES,
        GameConstant.LOADING_ASSETBUNDLES,
        GameConstant.PRELOAD_ASSETBUNDLES,
        new string[] { GameConstant.AB_PANEL },
        GameConstant.BATTLE_ASSETBUNDLES,
        GameConstant.SUMMON_ASSETBUNDLES,
        GameConstant.SHOP_ASSETBUNDLES,
        GameConstant.WORLDMAP_ASSETBUNDLES,
        GameConstant.MAINHERO_ASSETBUNDLES,
        GameConstant.CITY_ASSETBUNDLES,
        GameConstant.ARENA_ASSETBUNDLES,
        GameConstant.STORY_ASSETBUNDLES,
        GameConstant.HERODETAIL_ASSETBUNDLES
    };

    /// <summary>
    /// The objects of the start scene; everything else goes at a restart.
    /// </summary>
    private readonly List<GameObject> _sceneObjects = new List<GameObject>();
    private bool _restartRequested;
    private bool _startPending;

    /// <summary>
    /// Asks for a restart (Game.Restart).
    /// </summary>
    internal void Restart()
    {
        _restartRequested = true;
    }

    private void Start()
    {
        _sceneObjects.AddRange(SceneManager.GetActiveScene().GetRootGameObjects());
        StartGame();
    }

    private void Update()
    {
        if (_startPending)
        {
            _startPending = false;
            StartGame();
            return;
        }
        if (_restartRequested)
        {
            _restartRequested = false;
            TearDown();
            _startPending = true;
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            SuperFunction.Instance.DispatchEvent(gameObject, GameConstant.EVENT_MOUSE_DOWN);
        }
        Game.TimerManager.Update();
    }

    private void StartGame()
    {
        // 1. The channel configuration, before anything talks to a server.
        Log.Debug("Game start, channel:", GameConfig.Channel.name, GameConfig.Channel.version);

        // 2. This behaviour hosts the coroutines and the pointer-down event.
        Game.Mono = this;

        // 3. Services.
        Game.TimerManager = new TimerManager();
        Game.TipsManager = new TipsManager();
        Game.HttpManager = new HttpManager();
        Game.AssetBundleManager = new AssetBundleManager();
        Game.AssetManager = new AssetManager();
        Game.SoundManager = new SoundManager();
        Game.LanguageManager = new LanguageManager();

        // 4. The base bundles (fonts, shared prefabs) and the text styles, before any UIText wakes.
        Game.AssetBundleManager.Load(GameConstant.BASE_ASSETBUNDLES, () =>
        {
            DataHelper.LoadTextStyles();

            // 5. Views and view models.
            Game.ViewManager = new ViewManager();
            Game.ViewModelManager = new ViewModelManager();

            // 6. The SDK of the channel, with the receiver of the native SDK's answers.
            Game.sdk = SDKFactory.SDK;
            Game.activity = new AndroidJavaObject(ACTIVITY_CLASS);
            new GameObject(APIGame.GAME_OBJECT_NAME).AddComponent<APIGame>();
            Game.sdk.Initialize(ShowLogo);
        });
    }

    /// <summary>
    /// 7. The logo (prefab LogoView of the base_prefab bundle, whose prefabs stay available for
    /// the whole game: AlertPanel too, which the loading screen's update check may need before the
    /// panel bundle loads), then the loading screen.
    /// </summary>
    private void ShowLogo()
    {
        Game.GameObjectFactory.InitializeAll(Game.AssetBundleManager.GetAssetBundle(BASE_PREFAB_BUNDLE).AssetNames, () =>
        {
            LogoView logo = PrefabUtils.Instantiate<LogoView>(LOGO_PREFAB);
            logo.transform.SetParent(Game.ViewManager.FrontContainer.transform, false);
            logo.OnEnter(() => logo.OnExit(() =>
            {
                Destroy(logo.gameObject);
                ShowLoadingView();
            }));
        });
    }

    /// <summary>
    /// 8. The loading screen's bundles and prefabs; 9. LoadingView.
    /// </summary>
    private void ShowLoadingView()
    {
        Game.AssetBundleManager.Load(GameConstant.LOADING_ASSETBUNDLES, () =>
        {
            Game.GameObjectFactory.InitializeAll(Game.AssetBundleManager.GetAssetBundle(GameConstant.LOADING_PREFAB).AssetNames, () =>
            {
                Game.ViewManager.ShowView<LoadingView>();
            });
        });
    }

    /// <summary>
    /// Stops requests, coroutines, ticks, timers and tweens, drops the observers, destroys the views and
    /// every object made since the start, and unloads every bundle.
    /// </summary>
    private void TearDown()
    {
        Game.HttpManager.AbortAllRequests();
        StopAllCoroutines();
        TickUtil.StopAll();
        Game.TimerManager.ClearAllTimeout();
        Game.TimerManager.ClearAllInterval();
        DOTween.KillAll(false);
        SuperFunction.Instance.RemoveEventListener(gameObject, GameConstant.EVENT_MOUSE_DOWN);
        NotificationCenter.GetInstance().RemoveAllObservers();
        QueueAction.Instance.Clear();

        foreach (string canvasName in new string[] { GameConstant.FRONT_UI_CANVAS, GameConstant.BACK_UI_CANVAS })
        {
            GameObject canvas = GameObject.Find(canvasName);
            foreach (Transform child in canvas.transform)
            {
                DestroyObject(child.gameObject);
            }
        }
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            if (!_sceneObjects.Contains(root))
            {
                DestroyObject(root);
            }
        }

        Game.ViewManager.Dispose();
        foreach (string[] group in BUNDLE_GROUPS)
        {
            foreach (string bundleName in group)
            {
                Game.GameObjectFactory.Dispose(bundleName);
                Game.AssetBundleManager.Unload(bundleName);
            }
        }
    }

    /// <summary>
    /// Hidden at once (no more Update or coroutines), destroyed at the end of the frame.
    /// </summary>
    private static void DestroyObject(GameObject go)
    {
        go.SetActive(false);
        Destroy(go);
    }
}
