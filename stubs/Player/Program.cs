// Stand-in for the Unity player on a device: the Player. It starts the server stand-in in-process
// (unless --server names one), builds the start scene, runs frames, and takes commands from
// standard input: show, tap <path>, press <path> <seconds>, type <path> <text>, wait <seconds>,
// quit (paths: UiPaths.cs).
// After each command it runs frames until the game is idle or a second of game time has passed and
// prints what changed on screen. The game's log goes to standard error: errors only, all with --log.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
    private const string COMMANDS = "commands: show | tap <path> | press <path> <seconds> | type <path> <text> | wait <seconds> | quit";

    private const string USAGE =
        "usage: Player [--device ID] [--channel UNIC|BRALEZA] [--server URL] [--prefs FILE] [--log]\n" +
        "  --device   the device's id (default " + Session.SEED_DEVICE + ", the seeded returning player;\n" +
        "             any other id signs in as a new player)\n" +
        "  --channel  the sign-in channel (default: config.json's source)\n" +
        "  --server   use the servers at URL instead of starting the stand-in on config.json's port\n" +
        "  --prefs    the device's PlayerPrefs file (default: a new temporary file)\n" +
        "  --log      show the game's whole log on standard error\n" +
        COMMANDS;

    public static int Main(string[] args)
    {
        string device = Session.SEED_DEVICE;
        string server = null;
        string prefs = null;
        GameConfig.Source? source = null;
        bool log = false;
        for (int i = 0; i < args.Length; i++)
        {
            string value = i + 1 < args.Length ? args[i + 1] : null;
            switch (args[i])
            {
                case "--device": device = value; i++; break;
                case "--server": server = value; i++; break;
                case "--prefs": prefs = value; i++; break;
                case "--channel": source = (GameConfig.Source)Enum.Parse(typeof(GameConfig.Source), value, true); i++; break;
                case "--log": log = true; break;
                default: Console.WriteLine(USAGE); return 2;
            }
        }
        if (!log)
        {
            Console.SetError(new ErrorsOnly(Console.Error));
        }

        ServerStandIn.GameServer standIn = null;
        if (server == null)
        {
            int port = new Uri(GameConfig.Channel.mainServer).Port;
            standIn = new ServerStandIn.GameServer();
            standIn.Start(port);
            Console.WriteLine("Server stand-in on " + standIn.BaseUrl);
        }
        string prefsFile = prefs ?? Path.Combine(Path.GetTempPath(), "player-prefs-" + Guid.NewGuid().ToString("N") + ".json");
        Session.Start(device, prefsFile, server, source);
        Console.WriteLine("Device " + device + ", channel " + GameConfig.Channel.source + "; starting (" + COMMANDS + ")");
        Session.Settle(30f, Session.Tappable);
        Console.Write(UiPaths.Format(UiPaths.Snapshot()));

        string line;
        while (!Host.QuitRequested && (Console.IsInputRedirected || Prompt()) && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            if (!Run(line))
            {
                break;
            }
        }
        if (Host.QuitRequested)
        {
            Console.WriteLine("(the game quit)");
        }
        if (standIn != null)
        {
            standIn.Stop();
        }
        // Without --prefs, PlayerPrefs live in a new temporary file that is deleted here, so each
        // run starts with empty PlayerPrefs. On a device, Unity keeps PlayerPrefs between
        // launches; here they carry over only when --prefs names the same file on each run.
        if (prefs == null)
        {
            File.Delete(prefsFile);
        }
        return 0;
    }

    private static bool Prompt()
    {
        Console.Write("> ");
        return true;
    }

    /// <summary>
    /// Runs one command; false for quit.
    /// </summary>
    private static bool Run(string line)
    {
        string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        var before = UiPaths.Snapshot();
        int urls = Host.OpenedUrls.Count;
        string error = null;
        switch (parts[0])
        {
            case "quit":
                return false;
            case "show":
                Console.Write(UiPaths.Format(before));
                return true;
            case "tap" when parts.Length >= 2:
                error = UiPaths.Tap(line.Substring(4));
                break;
            case "press" when parts.Length == 3:
                float held;
                int cut = line.LastIndexOf(' ');
                if (!float.TryParse(line.Substring(cut + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out held))
                {
                    error = "press <path> <seconds>";
                    break;
                }
                error = UiPaths.Press(line.Substring(6, cut - 6), held);
                break;
            case "type" when parts.Length >= 2:
                error = UiPaths.Type(parts[1], parts.Length > 2 ? parts[2] : "");
                break;
            case "wait" when parts.Length == 2:
                float seconds;
                if (!float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    error = "wait <seconds>";
                    break;
                }
                float end = Time.time + seconds;
                Session.RunUntil(() => Time.time >= end, seconds + 1f);
                break;
            default:
                error = COMMANDS;
                break;
        }
        // A command that went through: frames until the game is idle.
        if (error == null)
        {
            Session.Settle();
        }
        string diff = UiPaths.Diff(before, UiPaths.Snapshot());
        // A page the game opens in the browser (Application.OpenURL).
        for (int i = urls; i < Host.OpenedUrls.Count; i++)
        {
            diff += "(opens " + Host.OpenedUrls[i] + ")\n";
        }
        Console.Write(error != null ? error + "\n" : diff.Length > 0 ? diff : "(no change)\n");
        return true;
    }

    /// <summary>
    /// Passes only the game's error and exception lines.
    /// </summary>
    private class ErrorsOnly : TextWriter
    {
        private readonly TextWriter _inner;

        public ErrorsOnly(TextWriter inner)
        {
            _inner = inner;
        }

        public override Encoding Encoding
        {
            get { return _inner.Encoding; }
        }

        public override void WriteLine(string value)
        {
            if (value != null && (value.StartsWith("[Error]") || value.StartsWith("[Exception]")))
            {
                _inner.WriteLine(value);
            }
        }

        public override void Write(char value)
        {
        }
    }
}
