// Part of the Player (the host's side of the Unity stand-in): starts the game the way a device
// opens its start scene, and runs its frames. The tests use the same code.
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Session
{
    /// <summary>One frame of game time.</summary>
    public const float FRAME = 1f / 30f;

    /// <summary>The device of the server stand-in's seeded account (actor 10001, tutorial done).</summary>
    public const string SEED_DEVICE = "seed-device-0001";

    private static readonly Stopwatch _clock = Stopwatch.StartNew();
    private static double _lastStep;

    /// <summary>
    /// The device the game runs on, with its PlayerPrefs file; serverUrl (when given) becomes every
    /// server address of GameConfig.Channel and source (when given) its channel; then an empty
    /// start scene (CreateScene), whose first frame starts the game.
    /// The addresses count only before the game first talks to a server (GameService reads them
    /// once per process). A game already running is torn down first (as Game.Restart does).
    /// </summary>
    public static GameMain Start(string deviceId, string prefsFile, string serverUrl = null, GameConfig.Source? source = null)
    {
        if (Game.Mono is GameMain && Game.Mono != null)
        {
            Game.Restart();
            Host.Step(FRAME);
        }
        // Static, and not reset by the teardown: a game stopped while its HUD was up would keep
        // the next game's HUD from showing.
        typeof(HUDView).GetField("_count", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        // Payment keeps the products and promotions it loaded in statics (they outlive a restart,
        // as on a device): a new start forgets them, as a newly launched app would.
        foreach (FieldInfo field in typeof(Payment).GetFields(BindingFlags.NonPublic | BindingFlags.Static).Where(f => !f.IsLiteral))
        {
            field.SetValue(null, null);
        }

        Host.DeviceId = deviceId;
        PlayerPrefs.FilePath = prefsFile;
        ChannelConfig channel = GameConfig.Channel;
        if (serverUrl != null)
        {
            channel.userServer = channel.mainServer = channel.testServer = channel.announceServer =
                channel.resourceServer = channel.trackingServer = channel.battleLogServer = serverUrl.TrimEnd('/');
        }
        if (source.HasValue)
        {
            channel.source = source.Value;
        }
        NativeSdk.NativeActivity.Install();
        Host.Reset();
        return CreateScene();
    }

    /// <summary>
    /// The start scene, as the device's player loads it: BackUICanvas and FrontUICanvas (each with
    /// a Canvas and a CanvasScaler, sized as the scaler would for the screen) and the GameMain
    /// object, whose Start runs at the first frame.
    /// </summary>
    private static GameMain CreateScene()
    {
        CreateCanvas(GameConstant.BACK_UI_CANVAS);
        CreateCanvas(GameConstant.FRONT_UI_CANVAS);
        return new GameObject("GameMain").AddComponent<GameMain>();
    }

    private static void CreateCanvas(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<Canvas>();
        go.AddComponent<CanvasScaler>();
        // Tall screens match the 1080 width, the others the 1920 height (as ViewManager sets the
        // scalers).
        float aspect = (float)Screen.height / Screen.width;
        go.GetComponent<RectTransform>().sizeDelta = aspect - 1.7777778f > 0.01f
            ? new Vector2(1080f, 1080f * aspect)
            : new Vector2(1920f / aspect, 1920f);
    }

    /// <summary>
    /// True while a request of the game is in flight (its callback has not run).
    /// </summary>
    public static bool Busy
    {
        get { return Game.HttpManager != null && Game.HttpManager.pendingCount > 0; }
    }

    /// <summary>
    /// One frame: FRAME seconds of game time; while a request is in flight, game time follows the
    /// wall clock, so the game waits for its servers as long as a device would.
    /// </summary>
    public static void Step()
    {
        float dt = FRAME;
        if (Busy)
        {
            Thread.Sleep(2);
            dt = (float)Math.Min(FRAME, _clock.Elapsed.TotalSeconds - _lastStep);
        }
        _lastStep = _clock.Elapsed.TotalSeconds;
        Host.Step(dt);
    }

    /// <summary>
    /// Runs frames until done() is true or maxSeconds of game time have passed; returns done().
    /// </summary>
    public static bool RunUntil(Func<bool> done, float maxSeconds = 30f)
    {
        float end = Time.time + maxSeconds;
        while (!done())
        {
            if (Time.time >= end || Host.QuitRequested)
            {
                return done();
            }
            Step();
        }
        return true;
    }

    /// <summary>
    /// Runs frames until the game is idle (no request in flight and the screen unchanged for ten
    /// frames, and ready() when given) or maxSeconds of game time without a request in flight
    /// have passed.
    /// </summary>
    public static void Settle(float maxSeconds = 1f, Func<bool> ready = null)
    {
        string last = UiPaths.Format(UiPaths.Snapshot());
        int stable = 0;
        float idle = 0f;
        while (idle < maxSeconds && !Host.QuitRequested)
        {
            bool busy = Busy;
            Step();
            string now = UiPaths.Format(UiPaths.Snapshot());
            stable = now == last && !busy ? stable + 1 : 0;
            last = now;
            if (busy)
            {
                continue;
            }
            idle += FRAME;
            if (stable >= 10 && (ready == null || ready()))
            {
                return;
            }
        }
    }

    /// <summary>
    /// True when something on screen takes taps.
    /// </summary>
    public static bool Tappable()
    {
        return UiPaths.Snapshot().Any(line => line.Value.Contains("[tap]"));
    }
}
