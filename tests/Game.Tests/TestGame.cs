using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The tests share one game process, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game the way the Player does (stubs/Player: Session, UiPaths) against one server
/// stand-in for the whole test run, and drives it by the Player's paths ("AlertPanel/Buttons/Blue").
/// </summary>
public static class TestGame
{
    /// <summary>The server stand-in on a free loopback port; Start reloads its seed.</summary>
    public static readonly ServerStandIn.GameServer Server = new ServerStandIn.GameServer();

    static TestGame()
    {
        Server.Start(0);
    }

    /// <summary>
    /// A fresh game on a fresh seed, device (default: the seeded returning player) and PlayerPrefs,
    /// run until the start screen waits for a tap (the announcement still open).
    /// </summary>
    public static void Start(string device = Session.SEED_DEVICE)
    {
        Server.Answer = null;
        Server.LoadSeed(Path.Combine(AppContext.BaseDirectory, "seed.json"));
        File.Delete(PREFS);
        Relaunch(device);
    }

    private static readonly string PREFS = Path.Combine(Path.GetTempPath(), "game-tests-prefs-" + Environment.ProcessId + ".json");

    /// <summary>
    /// The game started again on the device, keeping its PlayerPrefs and the servers' state (as an
    /// app closed and opened again), run until the start screen waits for a tap.
    /// </summary>
    public static void Relaunch(string device = Session.SEED_DEVICE)
    {
        Session.Start(device, PREFS, Server.BaseUrl);
        Session.Settle(30f, () => Shows("TapToStartPanel"));
        Assert.True(Shows("TapToStartPanel"), "no start screen:\n" + Screen());
    }

    /// <summary>
    /// Start, close the announcement, tap to start, run until the main city shows; then, unless
    /// keepPopUps, close the first entry's pop-ups as a player does: the events carousel, and the
    /// day's check-in (claimed: the seeded player gets day 4's 300 article 45) with its rewards.
    /// </summary>
    public static void Login(string device = Session.SEED_DEVICE, bool keepPopUps = false)
    {
        Start(device);
        EnterMainCity(keepPopUps);
    }

    /// <summary>From the start screen (as Start or a restart leaves it) on, as Login does.</summary>
    public static void EnterMainCity(bool keepPopUps = false)
    {
        TapToStart();
        Assert.True(RunUntil(() => Shows("MainCityPanel")), "no main city:\n" + Screen());
        Session.Settle();
        if (keepPopUps)
        {
            return;
        }
        foreach (string button in new[] { "ActivityPanel/Confirm", "CheckInPanel/Confirm", "AwardPanel/Confirm" })
        {
            if (Shows(button))
            {
                Tap(button);
            }
        }
    }

    /// <summary>On the start screen (as Start, a restart or LogOut leaves it): closes the announcement and taps to start.</summary>
    public static void TapToStart()
    {
        Tap("AnnouncePanel/Button");
        Tap("TapToStartPanel");
    }

    /// <summary>Change account in the settings, confirmed: back to the start screen.</summary>
    public static void LogOut()
    {
        Tap("MainButtonPanel/Setting");
        Tap("MainSettingPanel/Account");
        Tap("AlertPanel/Buttons/Blue");
    }

    /// <summary>From now on the server stand-in notes the cmd of every request in the list returned (and answers as usual).</summary>
    public static List<string> RecordCommands()
    {
        var commands = new List<string>();
        Server.Answer = (path, args) => { lock (commands) commands.Add(args.GetValueOrDefault("cmd")); return null; };
        return commands;
    }

    /// <summary>Taps the object at path (it must be there and not under a modal layer), then runs until idle.</summary>
    public static void Tap(string path)
    {
        string error = UiPaths.Tap(path);
        Assert.True(error == null, error + "\n" + Screen());
        Session.Settle();
    }

    /// <summary>Holds the object at path pressed for that many seconds (a long press), then runs until idle.</summary>
    public static void Press(string path, float seconds)
    {
        string error = UiPaths.Press(path, seconds);
        Assert.True(error == null, error + "\n" + Screen());
        Session.Settle();
    }

    /// <summary>Sets the InputField at path, then runs until idle.</summary>
    public static void Type(string path, string text)
    {
        string error = UiPaths.Type(path, text);
        Assert.True(error == null, error + "\n" + Screen());
        Session.Settle();
    }

    /// <summary>Runs frames until done() or maxSeconds of game time; returns done().</summary>
    public static bool RunUntil(Func<bool> done, float maxSeconds = 30f)
    {
        return Session.RunUntil(done, maxSeconds);
    }

    public static bool Shows(string path)
    {
        return UiPaths.Find(path) != null;
    }

    /// <summary>The text at path; null when nothing is there.</summary>
    public static string Text(string path)
    {
        return UiPaths.Text(path);
    }

    /// <summary>The whole screen as the Player's show prints it.</summary>
    public static string Screen()
    {
        return UiPaths.Format(UiPaths.Snapshot());
    }

    /// <summary>What the game logged to standard error while steps ran.</summary>
    public static string ErrorLog(Action steps)
    {
        TextWriter stderr = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            steps();
        }
        finally
        {
            Console.SetError(stderr);
        }
        return log.ToString();
    }

    /// <summary>An error envelope as the servers send it.</summary>
    public static string Error(int code)
    {
        return "{\"ok\":false,\"error\":{\"errorCode\":" + code + ",\"errorMessage\":\"test\"}}";
    }
}
