/*
 * Drives the startup loading screen: on entry it shows a random background, starts the login music
 * and asks Hotfix for package versions. A new engine version shows an alert whose button opens the
 * returned link. Pending resource packages are downloaded with progress on the slider, after which
 * the game either restarts or continues loading; with nothing pending, loading starts at once.
 * Loading reloads data, waits for every preload asset bundle, then instantiates each asset of the
 * panel bundle, and after the last one reports back it opens the tap-to-start view and closes this
 * one.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LoadingView : BaseView
{
    public const string UI_RES_NAME = "LoadingPanel";
    private Slider _slider;
    private Text _sliderText;
    private Image _bgImage;
    private UIText _loadingText;
    private GameObject _loadObj;
    private bool _loadCompleted = false;
    private bool _checkHotFixCompleted = false;
    private bool _hotUpdateCompleted = false;

    /// <summary>
    /// Only the length is read, by RefreshBG, to bound the random index; the asset name is rebuilt
    /// from that index.
    /// </summary>
    private string[] loadingImages =
        {
            "loadingBG_1",
            "loadingBG_2",
            "loadingBG_3"
        };

    public override void Init()
    {
        base.Init();
        this.dispose = true;
        InitComponents();
        InitStaticalLabels();
    }

    /// <summary>
    /// Components are taken by index from the panel's uiComponents lists, so the prefab's ordering
    /// must match; the background stays hidden until its sprite has been set.
    /// </summary>
    private void InitComponents()
    {
        _slider = this.uiComponents.sliders[0];
        _sliderText = this.uiComponents.texts[0];
        _loadingText = this.uiComponents.texts[1] as UIText;
        _loadObj = this.uiComponents.objs[0];
        _bgImage = this.uiComponents.images[0];
        _bgImage.gameObject.SetActive(false);
    }

    private void InitStaticalLabels()
    {
        _loadingText.text = Game.LOC_TEXT("LOADING_VIEW_02");
    }

    public override void OnEnter()
    {
        base.OnEnter();
        RefreshBG();

        Log.Debug("loading view on enter .....");
        _loadObj.gameObject.SetActive(true);
        Game.SoundManager.PlayBGM("bgm_log_in", true, 0f);
        CheckHotfix();
    }

    private void RefreshBG()
    {
        // Random.Range with ints excludes the upper bound, so with three entries this gives 0 to
        // 2, and adding one gives 1 to 3, e.g. 2 becomes "loadingBG_3"; the image is shown only in
        // the sprite callback.
        var index = Random.Range(0, loadingImages.Length) + 1;
        var assetName = "loadingBG_" + index;
        UIUtils.SetSprite(_bgImage, assetName, true, () => { _bgImage.gameObject.SetActive(true); });
    }

    public override void AddListener()
    {
        base.AddListener();
    }


    public override void RemoveListener()
    {
        base.RemoveListener();
    }

    private void StartLoading()
    {
        DataHelper.Load(false);
        PreloadAsset();
    }


    private void PreloadAsset()
    {
        // The counter is shared by every load callback, so panels are preloaded only once the
        // callback count equals the number of preload bundles, whatever order the bundles finish
        // in.
        var count = 0;
        var onLoaded = new System.Action<AssetBundle>((ab) =>
        {
            count++;
            if (count == GameConstant.PRELOAD_ASSETBUNDLES.Length)
            {
                PreloadPanels();
            }
        });

        foreach (var ab in GameConstant.PRELOAD_ASSETBUNDLES)
        {
            Game.AssetBundleManager.Load(ab, onLoaded);
        }
    }

    private void PreloadPanels()
    {
        Game.AssetBundleManager.Load("panel", (ab) =>
        {
            // The slider runs from 0 to the asset count and moves up once per instantiated panel;
            // with 4 assets the fourth callback reaches 4, unloads the panel bundle and finishes
            // loading.
            var i = 0;
            var assetNames = ab.GetAllAssetNames();
            _slider.minValue = i;
            _slider.value = i;
            _slider.maxValue = assetNames.Length;

            var onPanelLoadComplete = new System.Action(() =>
            {
                i++;
                _slider.value = i;
                _sliderText.text = Game.LOC_TEXT("LOADING_VIEW_01");

                if (i == assetNames.Length)
                {
                    Game.AssetBundleManager.Unload("panel");
                    _loadCompleted = true;
                    OnLoadCompleted();
                }
            });

            assetNames.Each(an =>
            {
                gameObjectFactory.GameObjectFactory.Instance.Initialize(an, onPanelLoadComplete);
            });
        });
    }

    private void CheckHotfix()
    {
        Hotfix.CheckPackagesVersion((tuple) =>
        {
            var engineResource = tuple.First;
            var needHotfixPkgs = tuple.Second;

            // In this branch neither downloading nor loading starts; the alert's blue button opens
            // the returned uri.
            if (engineResource != null)
            {
                var alertView = Game.ViewManager.ShowView<AlertView>(null, false, true);
                alertView.SetContent(Game.LOC_TEXT("FOUND_NEW_VERSION")).
                    SetBlueLabel(Game.LOC_TEXT("BTN_12")).
                    SetBlueBtnHandler(() =>
                    {
                        Application.OpenURL(engineResource.uri);
                    });
            }
            else
            {
                if (!needHotfixPkgs.IsEmpty())
                {
                    bool restartRequired;
                    bool dataReloadRequired;
                    List<string> noUpdateRes;
                    Hotfix.FixedStatus(needHotfixPkgs, out restartRequired, out dataReloadRequired, out noUpdateRes);
                    Game.sdk.accountSdk.SetExtData("hotupdate");
                    StartDownloadPackages(needHotfixPkgs);
                }
                else
                {
                    StartLoading();
                }
            }
        });
    }

    /// <summary>
    /// 下载部分资源包
    /// </summary>
    /// <param name="resPkgs"></param>
    public void StartDownloadPackages(List<ResourcePackage> resPkgs)
    {
        Game.sdk.accountSdk.SetExtData("hotupdate_start");
        Log.Debug("资源更新：", resPkgs.Count);
        Hotfix.DownloadResourcePackages(
            resPkgs, 
            OnDownloadPackageProgress,
            OnDownloadAllCompleted);
    }
    
    /// <summary>
    /// index is zero-based, so the slider and label show one-based progress: index 2 of 5 shows 3
    /// of 5.
    /// </summary>
    private void OnDownloadPackageProgress(int total, int index, float singleProgress)
    {
        _slider.value = index + 1;
        _slider.maxValue = total;
        _sliderText.text = Game.LOC_TEXT("LOADING_TEXT_04",(index + 1),total);
    }
    
    private void OnDownloadAllCompleted(bool restartRequired, bool reloadDataRequired, IList<string> abNames)
    {
        // A restart skips StartLoading; otherwise an end tag is sent through the account SDK and
        // the normal load path continues.
        if (restartRequired)
        {
            Game.Restart();
        }
        else
        {
            Game.sdk.accountSdk.SetExtData("hotupdate_end_ok");
            StartLoading();
        }
    }

    /**
     * 开始游戏
     */
    private void OnLoadCompleted()
    {
        // The next view is shown before this one is closed, and then the notification manager
        // component is added to the shared event object.
        Game.ViewManager.ShowView<TapToStartView>(null, false, true);
        Game.ViewManager.CloseView<LoadingView>(false);
        SetNotifications();
    }

    private void SetNotifications()
    {
        LocalNotificationManager.eventGo.AddComponent<LocalNotificationManager>();
    }
}
